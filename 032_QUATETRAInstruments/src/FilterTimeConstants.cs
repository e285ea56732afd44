/*
 * Lists the filter time constants with fixed values 0 to 2, Unknown last.
 */
using System.Windows.Forms;

namespace QUATETRA.Instruments
{
    public enum FilterTimeConstants
    {
        Long = 0,
        Medium = 1,
        Unknown = 2
    }
}
