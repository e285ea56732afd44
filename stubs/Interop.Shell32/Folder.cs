// Stands in for Shell32.Folder and Shell32.FolderItems of the Windows shell's type library
// (Interop.Shell32): a directory of the file system and the items it holds.
using System;
using System.Collections;
using System.IO;

namespace Shell32
{
	/// <summary>
	/// A directory of the file system.
	/// </summary>
	public class Folder
	{
		#region Member Variable(s)
		private string m_strPath;
		#endregion

		#region Constructors
		/// <summary>
		/// The folder of the given directory path.
		/// </summary>
		public Folder(string strPath)
		{
			m_strPath = strPath;
		}
		#endregion

		/// <summary>
		/// The folders and files in this directory.
		/// </summary>
		public FolderItems Items()
		{
			return new FolderItems(m_strPath);
		}
	}

	/// <summary>
	/// The items of a folder: its subdirectories, then its files, each sorted by name.
	/// </summary>
	public class FolderItems : IEnumerable
	{
		#region Member Variable(s)
		private string m_strPath;
		#endregion

		#region Constructors
		public FolderItems(string strPath)
		{
			m_strPath = strPath;
		}
		#endregion

		public IEnumerator GetEnumerator()
		{
			ArrayList items = new ArrayList();
			try
			{
				string [] strDirectories = Directory.GetDirectories(m_strPath);
				string [] strFiles = Directory.GetFiles(m_strPath);
				Array.Sort(strDirectories);
				Array.Sort(strFiles);
				foreach(string strItem in strDirectories) items.Add(new FolderItem(strItem));
				foreach(string strItem in strFiles) items.Add(new FolderItem(strItem));
			}
			// A folder that cannot be read holds no items, as in the shell.
			catch(UnauthorizedAccessException)
			{
			}
			catch(IOException)
			{
			}
			return items.GetEnumerator();
		}
	}
}
