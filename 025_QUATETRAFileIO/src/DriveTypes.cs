/*
 * Drive kinds numbered like System.IO.DriveType, zero to six.
 */
namespace QUATETRA.FileIO
{
	public enum DriveTypes : int
	{
		Unknown		= 0,
		Invalid		= 1,
		Removable	= 2,
		Fixed		= 3,
		Remote		= 4,
		CDROM		= 5,
		RAMDisk		= 6,
	}
}
