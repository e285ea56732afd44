using System;
using System.Xml;
using System.Collections;
using System.Windows.Forms;
using System.Diagnostics;
using QUATETRA.FileIO;

namespace QUATETRA.Application
{
	/// <summary>
	/// CRecentFiles keeps track of the most recent files loaded by XmlSerialize objects. If a file is on the list,
	/// it is the first entry in the list.
	/// </summary>
	public class CRecentFileList : CXmlSerialize
	{
		/// <summary>
		/// Once a fifth name is added, the oldest entry is dropped.
		/// </summary>
		private const int			MAX_FILES					= 4;
		private ArrayList			m_alstFiles;

		/// <summary>
		/// CRecentFiles constructor.
		/// </summary>
		public CRecentFileList()
		{
			try
			{
				Files						= new ArrayList();
				XmlName						= "RecentFiles";
			}
			catch(Exception ex)
			{
				MessageBox.Show("Please copy this information and report this incident to Contoso Systems Ltd.\n\n" + ex.Message + "\n" + ex.StackTrace, "Exception Caught.", MessageBoxButtons.OK, MessageBoxIcon.Stop);
			}
		}
		/// <summary>
		/// CRecentFiles constructor.
		/// </summary>
		/// <param name="recentFileList">Object that contains default values.</param>
		public CRecentFileList(CRecentFileList recentFileList)
		{
			try
			{
				Files						= new ArrayList();
				for (int nIndex = 0; nIndex < recentFileList.Count; nIndex++)
				{
					// Names are added oldest first so that Add leaves the copy in the same order
					// as the source.
					Add(recentFileList[recentFileList.Count - nIndex - 1]);
				}
			}
			catch(Exception ex)
			{
				MessageBox.Show("Please copy this information and report this incident to Contoso Systems Ltd.\n\n" + ex.Message + "\n" + ex.StackTrace, "Exception Caught.", MessageBoxButtons.OK, MessageBoxIcon.Stop);
			}
		}
		/// <summary>
		/// This adds a file name to the list. If the file name already exists, it is removed from the list before
		/// placing it at the top. At most MAX_FILES files are allowed in the list.
		/// </summary>
		/// <param name="strFileName">File name to add to the list.</param>
		public void Add(string strFileName)
		{
			try
			{
				// Removing an existing name first keeps each name in the list once and moves it to
				// the newest position.
				if (Files.Contains(strFileName) == true)
				{
					Files.Remove(strFileName);
				}
				Files.Add(strFileName);

				// Files is kept oldest first, so trimming from index 0 discards the least recent
				// names.
				while (Count > MAX_FILES)
				{
					Files.RemoveAt(0);
				}

				XmlName						= "RecentFiles";
			}
			catch(Exception ex)
			{
				MessageBox.Show("Please copy this information and report this incident to Contoso Systems Ltd.\n\n" + ex.Message + "\n" + ex.StackTrace, "Exception Caught.", MessageBoxButtons.OK, MessageBoxIcon.Stop);
			}
		}
		/// <summary>
		/// This contains the number of file names in the list.
		/// </summary>
		public int Count
		{
			get
			{
				return Files.Count;
			}
		}
		/// <summary>
		/// This deletes a name from the file name list.
		/// </summary>
		public void Delete (string strFileName)
		{
			try
			{
				if (Files.Contains(strFileName) == true)
				{
					Files.Remove(strFileName);
				}
			}
			catch(Exception ex)
			{
				MessageBox.Show("Please copy this information and report this incident to Contoso Systems Ltd.\n\n" + ex.Message + "\n" + ex.StackTrace, "Exception Caught.", MessageBoxButtons.OK, MessageBoxIcon.Stop);
			}
		}
		/// <summary>
		/// This contains the array list that contains the recent files.
		/// </summary>
		private ArrayList Files
		{
			get
			{
				return m_alstFiles;
			}
			set
			{
				m_alstFiles = value;
			}
		}
		/// <summary>
		/// This gets file names from a recent file list.
		/// </summary>
		/// <param name="index">Index (0 - the most recently loaded) of the file to get.</param>
		public string this[int index]
		{
			// Index 0 is the newest name, stored at the end of Files; an index out of range gives
			// an empty string rather than an exception.
			get
			{
				try
				{
					if (index < 0 || index >= Count)
					{
						return "";
					}
				}
				catch(Exception ex)
				{
					MessageBox.Show("Please copy this information and report this incident to Contoso Systems Ltd.\n\n" + ex.Message + "\n" + ex.StackTrace, "Exception Caught.", MessageBoxButtons.OK, MessageBoxIcon.Stop);
					return "";
				}

				// With three names stored, index 0 reads Files[2] and index 2 reads Files[0].
				return Files[Count - index - 1].ToString();
			}
		}

		protected override bool WriteData(XmlDocument doc, XmlNode node)
		{
			try
			{
				// Writing runs from the oldest entry to the newest, so reading the nodes back
				// through Add rebuilds the same order.
				for (int nIndex = Count - 1; nIndex >= 0; nIndex--)
				{
					XmlNode nodeChild		= doc.CreateElement("RecentFile");
					AddAttribute(doc, nodeChild, "Path", this[nIndex]);
					node.AppendChild(nodeChild);
				}
			}
			catch(Exception ex)
			{
				MessageBox.Show("Please copy this information and report this incident to Contoso Systems Ltd.\n\n" + ex.Message + "\n" + ex.StackTrace, "Exception Caught.", MessageBoxButtons.OK, MessageBoxIcon.Stop);
				return false;
			}

			return true;
		}
		protected override bool ReadData(XmlNode node)
		{
			try
			{
				for (int nChild = 0; nChild < node.ChildNodes.Count; nChild++)
				{
					if(node.ChildNodes[nChild].Name == "RecentFile")
					{
						string strPath		= GetAttribute(node.ChildNodes[nChild], "Path", "");
						// Entries with a missing or empty Path attribute are skipped, and reading
						// into a list that already holds names adds to it, with duplicates moved
						// up rather than repeated.
						if(strPath != "")
						{
							Add(strPath);
						}
					}
				}
			}
			catch(Exception ex)
			{
				MessageBox.Show("Please copy this information and report this incident to Contoso Systems Ltd.\n\n" + ex.Message + "\n" + ex.StackTrace, "Exception Caught.", MessageBoxButtons.OK, MessageBoxIcon.Stop);
				return false;
			}

			return true;
		}
	}
}
