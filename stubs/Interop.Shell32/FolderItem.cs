// Stands in for Shell32.FolderItem of the Windows shell's type library (Interop.Shell32):
// one item (folder or file) of the file system, with the members QUATETRA.Datasets reads.
using System;
using System.IO;

namespace Shell32
{
	/// <summary>
	/// A folder or file of the file system, named by its full path.
	/// </summary>
	public class FolderItem
	{
		#region Member Variable(s)
		private string m_strPath;
		#endregion

		#region Constructors
		/// <summary>
		/// The item of the given full path.
		/// </summary>
		public FolderItem(string strPath)
		{
			m_strPath = strPath;
		}
		#endregion

		#region Public Accessor(s)
		/// <summary>
		/// The full path of the item.
		/// </summary>
		public string Path
		{
			get {return m_strPath;}
		}

		/// <summary>
		/// The name shown for the item: the last part of its path, or the whole path of a drive.
		/// </summary>
		public string Name
		{
			get
			{
				string strName = System.IO.Path.GetFileName(m_strPath.TrimEnd(System.IO.Path.DirectorySeparatorChar));
				return (strName == "") ? m_strPath : strName;
			}
		}

		/// <summary>
		/// True for a directory, and for an archive that the shell opens as a folder.
		/// </summary>
		public bool IsFolder
		{
			get {return Directory.Exists(m_strPath) || IsBrowsable;}
		}

		/// <summary>
		/// True while the item exists in the file system.
		/// </summary>
		public bool IsFileSystem
		{
			get {return Directory.Exists(m_strPath) || File.Exists(m_strPath);}
		}

		/// <summary>
		/// True for an archive file (.zip, .cab) that the shell browses in place as a folder.
		/// </summary>
		public bool IsBrowsable
		{
			get
			{
				string strExtension = System.IO.Path.GetExtension(m_strPath).ToLower();
				return File.Exists(m_strPath) && (strExtension == ".zip" || strExtension == ".cab");
			}
		}

		/// <summary>
		/// The Folder of a directory; null for any other item.
		/// </summary>
		public object GetFolder
		{
			get {return Directory.Exists(m_strPath) ? new Folder(m_strPath) : null;}
		}
		#endregion
	}
}
