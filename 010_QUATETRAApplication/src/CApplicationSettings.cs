using System;
using System.Xml;
using System.Drawing;
using System.Windows.Forms;
using QUATETRA.Common;
using QUATETRA.FileIO;

namespace QUATETRA.Application
{
	public class CApplicationSettings : CObject
	{
		private CVersion					m_version;
		private string						m_strCurrentConfiguration;
		private string						m_strCopyrightInformation;
		private CRecentFileList				m_recentFileList;
		private Icon						m_icon;
		private Bitmap						m_bitmap;
		/// <summary>
		/// Starts with an empty configuration path, so ToTitleString shows "untitled" until one is
		/// set; Icon and Bitmap stay null here.
		/// </summary>
		public CApplicationSettings()
		{
			try
			{
				Version						= new CVersion();
				CurrentConfiguration		= "";
				CopyrightInformation		= "";
				RecentFileList				= new CRecentFileList();
				XmlName						= "Settings";
			}
			catch(Exception ex)
			{
				MessageBox.Show("Please copy this information and report this incident to Contoso Systems Ltd.\n\n" + ex.Message + "\n" + ex.StackTrace, "Exception Caught.", MessageBoxButtons.OK, MessageBoxIcon.Stop);
			}
		}
		public CApplicationSettings(CApplicationSettings applicationSettings) : base(applicationSettings)
		{
			try
			{
				Version						= new CVersion(applicationSettings.Version);
				CurrentConfiguration		= applicationSettings.CurrentConfiguration;
				CopyrightInformation		= applicationSettings.CopyrightInformation;
				// A separate list is built from the source, so a later Add on one settings object
				// does not change the other's recent files.
				RecentFileList				= new CRecentFileList(applicationSettings.RecentFileList);
				// Icon and Bitmap are shared references rather than copies, so disposing either
				// one affects both settings objects.
				Icon						= applicationSettings.Icon;
				Bitmap						= applicationSettings.Bitmap;
				XmlName						= "Settings";
			}
			catch(Exception ex)
			{
				MessageBox.Show("Please copy this information and report this incident to Contoso Systems Ltd.\n\n" + ex.Message + "\n" + ex.StackTrace, "Exception Caught.", MessageBoxButtons.OK, MessageBoxIcon.Stop);
			}
		}
		public Bitmap Bitmap
		{
			get
			{
				return m_bitmap;
			}
			set
			{
				m_bitmap = value;
			}
		}
		public CVersion Version
		{
			get
			{
				return m_version;
			}
			set
			{
				m_version = value;
			}
		}
		public string CurrentConfiguration
		{
			get
			{
				return m_strCurrentConfiguration;
			}
			set
			{
				m_strCurrentConfiguration = value;
			}
		}
		public string CopyrightInformation
		{
			get
			{
				return m_strCopyrightInformation;
			}
			set
			{
				m_strCopyrightInformation = value;
			}
		}
		public CRecentFileList RecentFileList
		{
			get
			{
				return m_recentFileList;
			}
			set
			{
				m_recentFileList = value;
			}
		}
		public Icon Icon
		{
			get
			{
				return m_icon;
			}
			set
			{
				m_icon = value;
			}
		}
		public string ToTitleString()
		{
			// The title takes the form "Name Version - [file]", where file is the configuration
			// path after its last backslash or system separator, or "untitled" when no configuration
			// is set; "C:\data\run.cfg" and "/data/run.cfg" show as "run.cfg".
			string strTitle = Name;

			try
			{
				strTitle += " " + Version.ToString() + " - [";
				// LastIndexOfAny returns -1 when the path has no separator, so adding one gives
				// index 0 and "run.cfg" is kept whole.
				strTitle += (CurrentConfiguration == "" ? "untitled" : CurrentConfiguration.Substring(CurrentConfiguration.LastIndexOfAny(new char[] { '\\', System.IO.Path.DirectorySeparatorChar }) + 1));
				strTitle += "]";
			}
			catch(Exception ex)
			{
				MessageBox.Show("Please copy this information and report this incident to Contoso Systems Ltd.\n\n" + ex.Message + "\n" + ex.StackTrace, "Exception Caught.", MessageBoxButtons.OK, MessageBoxIcon.Stop);
				// On failure the caller gets an empty title rather than a partly built one.
				return "";
			}

			return strTitle;
		}
		protected override bool WriteData(XmlDocument doc, XmlNode node)
		{
			try
			{
				AddAttribute(doc, node, "Application", Name);
				AddAttribute(doc, node, "Version", Version.ToString());
				AddAttribute(doc, node, "Copyright", CopyrightInformation);

				// Only a failed recent-file write returns false; an exception from the attribute
				// writes above is reported but still ends in true.
				if (RecentFileList.Write(doc, node) == false)
				{
					return false;
				}
			}
			catch(Exception ex)
			{
				MessageBox.Show("Please copy this information and report this incident to Contoso Systems Ltd.\n\n" + ex.Message + "\n" + ex.StackTrace, "Exception Caught.", MessageBoxButtons.OK, MessageBoxIcon.Stop);
			}

			return true;
		}
		protected override bool ReadData(XmlNode node)
		{
			try
			{
				for (int nChild = 0; nChild < node.ChildNodes.Count; nChild++)
				{
					RecentFileList.Read(node.ChildNodes[nChild]);
				}
			}
			catch(Exception ex)
			{
				MessageBox.Show("Please copy this information and report this incident to Contoso Systems Ltd.\n\n" + ex.Message + "\n" + ex.StackTrace, "Exception Caught.", MessageBoxButtons.OK, MessageBoxIcon.Stop);
			}

			return true;
		}
	}
}
