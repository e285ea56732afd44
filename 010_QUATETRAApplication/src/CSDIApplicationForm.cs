/*
 * Provides a single-document main-window framework. Menus and toolbar buttons drive New, Open,
 * Save, Print and Help, while the document work itself is left to virtual hooks that a subclass
 * overrides: NewConfiguration, OpenConfiguration, SaveConfiguration, GetPrintString and the
 * command-line hooks. The Modified flag records unsaved changes and rewrites the title on every
 * set. It also gates a Yes/No/Cancel save prompt before the current document is replaced or the
 * window closes. Application settings hold the current file path and a recent-file list that backs
 * four File menu slots. Startup calls BeginConstruct and then EndConstruct, and window bounds go
 * to a per-user registry key at close unless CustomLayoutSerialization is set.
 */
using System;
using System.Drawing;
using System.Drawing.Printing;
using System.ComponentModel;
using System.Windows.Forms;
using System.IO;
using Microsoft.Win32;
using QUATETRA.Common;
using QUATETRA.FileIO;

namespace QUATETRA.Application
{
	/// <summary>
	/// Summary description for CSDIApplicationForm.
	/// </summary>
	public partial class CSDIApplicationForm : Form
	{
		#region Properties
		protected CApplicationSettings ApplicationSettings
		{
			get {return m_applicationSettings;}
			set {m_applicationSettings = value;}
		}
	
		protected CSplashScreen SplashScreen
		{
			get {return m_splashScreen;}
			set {m_splashScreen = value;}
		}

		protected bool FirstTime
		{
			get {return m_bFirstTime;}
			set {m_bFirstTime = value;}
		}

		protected string PrintString
		{
			get {return m_strPrintString;}
			set {m_strPrintString = value;}
		}

		protected Font PrintFont
		{
			get {return m_printFont;}
			set {m_printFont = value;}
		}

		protected string HelpFilePath
		{
			get {return m_helpFilePath;}
			set {m_helpFilePath = value;}
		}

		/// <summary>
		/// Rebuilds the top-level menu with File, View and Help in that order. It is virtual so a
		/// subclass can insert its own menus. Any exception is shown in a stop box and not
		/// rethrown.
		/// </summary>
		protected virtual void UpdateMainMenu()
		{
			try
			{
				mainMenu.MenuItems.Clear();
				mainMenu.MenuItems.Add(menuFile);
				mainMenu.MenuItems.Add(menuView);
				mainMenu.MenuItems.Add(menuHelp);
			}
			catch (Exception exception)
			{
				MessageBox.Show("Please copy this information and report this incident to Example Instruments, Inc.\n\n" + exception.ToString(), "Exception Caught.", MessageBoxButtons.OK, MessageBoxIcon.Stop);
			}
		}

		/// <summary>
		/// Shows the splash screen with the current settings, then pumps messages through DoEvents
		/// so the splash paints before the slower loading below. It must be followed by
		/// EndConstruct, which hides and disposes the splash.
		/// </summary>
		protected void BeginConstruct()
		{
			Cursor.Current = Cursors.AppStarting;

			SplashScreen.ApplicationSettings = ApplicationSettings;
			SplashScreen.Show();
			
			System.Windows.Forms.Application.DoEvents();

            // Settings.xml is read from the CPPPSystem32Path directory only when layout
            // persistence is not custom. The cast requires the settings object to be a
            // CXmlSerialize.
            if (!CustomLayoutSerialization)
            {
                // directory for the program must already include trailing slash.
                ((CXmlSerialize)ApplicationSettings).Load(new CPPPSystem32Path().Path + "Settings.xml");
            }

			menuHelpAbout.Text = "About " + ApplicationSettings.Name + "...";

			// Removing and re-adding the separator and the About button moves them to the end of
			// the toolbar, after any buttons a subclass has already added.
			toolBar.Buttons.Remove(tbbPrintAboutSeparator);
			toolBar.Buttons.Remove(tbbAbout);
			toolBar.Buttons.Add(tbbPrintAboutSeparator);
			toolBar.Buttons.Add(tbbAbout);

			UpdateMainMenu();

			// Any argument beyond the program path at index 0 sends startup to the subclass hook,
			// and the restore-last-file prompt is skipped.
			if (Environment.GetCommandLineArgs().Length > 1)
			{
				PreProcessCommandLine();
			}
			else
			{
				// Offers the newest entry, index 0, for reopening. A file that no longer exists is
				// dropped from the list instead of being opened.
				if (ApplicationSettings.RecentFileList.Count > 0)
				{
					string strFileName = ApplicationSettings.RecentFileList[0];
					if (MessageBox.Show(this, "Restore Last File:\n" + ApplicationSettings.RecentFileList[0] + "?", ApplicationSettings.Name, MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
					{
						FileInfo fileInfo = new FileInfo(strFileName);
						if (!fileInfo.Exists)
						{
							MessageBox.Show(strFileName + " no longer exists and will be removed from the file list.", ApplicationSettings.Name, MessageBoxButtons.OK, MessageBoxIcon.Information);
							ApplicationSettings.RecentFileList.Delete(strFileName);
						}
						else
						{
							OpenConfiguration(strFileName);

							// most recently used file
							ApplicationSettings.RecentFileList.Add(strFileName);
							ApplicationSettings.CurrentConfiguration = strFileName;
							// Cleared after OpenConfiguration so that changes made while loading
							// do not count as unsaved; the setter also refreshes the title.
							Modified = false;
						}
					}
				}
			}

			// Runs in every branch, so menu slots stay in step even after an entry was deleted.
			UpdateRecentFileList();
		}

		/// <summary>
		/// Clears Modified so that anything set during subclass construction is not treated as
		/// unsaved. The null check makes a second call harmless.
		/// </summary>
		protected void EndConstruct()
		{
			Modified = false;

			if (SplashScreen != null)
			{
				SplashScreen.Hide();
				SplashScreen.Dispose();
				SplashScreen = null;
			}

			Cursor.Current = Cursors.Default;
		}

		protected bool Modified
		{
			get {return this.m_bModified;}
			// The setter always calls UpdateTitle, so even assigning the same value rewrites the
			// caption.
			set {this.m_bModified = value; UpdateTitle();}
		}

		/// <summary>
		/// Shows up to four recent entries, with slot n visible when Count exceeds n-1. For
		/// example, Count 2 shows slots 1 and 2 and hides 3 and 4, and the separator is hidden when
		/// the list is empty. The "&amp;n path" text is parsed back in menuFileRecentFile_Click.
		/// </summary>
		protected void UpdateRecentFileList()
		{
			menuFileRecentFileListExitSeparator.Visible = ApplicationSettings.RecentFileList.Count > 0;
			menuFileRecentFile1.Visible = ApplicationSettings.RecentFileList.Count > 0;
			if (menuFileRecentFile1.Visible)
			{
				menuFileRecentFile1.Text = "&1 " + ApplicationSettings.RecentFileList[0];
			}
			menuFileRecentFile2.Visible = ApplicationSettings.RecentFileList.Count > 1;
			if (menuFileRecentFile2.Visible)
			{
				menuFileRecentFile2.Text = "&2 " + ApplicationSettings.RecentFileList[1];
			}
			menuFileRecentFile3.Visible = ApplicationSettings.RecentFileList.Count > 2;
			if (menuFileRecentFile3.Visible)
			{
				menuFileRecentFile3.Text = "&3 " + ApplicationSettings.RecentFileList[2];
			}
			menuFileRecentFile4.Visible = ApplicationSettings.RecentFileList.Count > 3;
			if (menuFileRecentFile4.Visible)
			{
				menuFileRecentFile4.Text = "&4 " + ApplicationSettings.RecentFileList[3];
			}
		}

		/// <summary>
		/// The caption comes from the settings' title string, with "*" appended while changes are
		/// unsaved.
		/// </summary>
		protected void UpdateTitle()
		{
			this.Text = ApplicationSettings.ToTitleString();

			if (Modified)
			{
				this.Text = this.Text + "*";
			}
		}
		#endregion
		#region Event Handlers
		#region File Menu
		protected void menuFileExit_Click(object sender, EventArgs e)
		{
			Close();
		}

		/// <summary>
		/// Cancel aborts the command. Yes saves first through menuFileSave_Click, which falls back
		/// to Save As for an untitled document.
		/// </summary>
		private void menuFileNew_Click(object sender, EventArgs e)
		{
			if (Modified)
			{
				DialogResult dialogResult = MessageBox.Show(this, "Save changes to the current configuration?", ApplicationSettings.Name, MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question);
				switch(dialogResult)
				{
					case DialogResult.No: break;
					case DialogResult.Yes: menuFileSave_Click(sender, e); break;
                    case DialogResult.Cancel: return;
					default: break;
				}
			}
		
			NewConfiguration();

			// An empty path marks the new document as untitled, so the next Save goes through Save
			// As.
			ApplicationSettings.CurrentConfiguration = "";
			Modified = false;
		}

		protected virtual void NewConfiguration()
		{
		}

		protected virtual void OpenConfiguration(string strFileName)
		{
		}

		protected virtual void SaveConfiguration(string strFileName)
		{
		}

		/// <summary>
		/// Uses the same save prompt as New. The chosen file is then loaded, made current and added
		/// to the recent list.
		/// </summary>
		private void menuFileOpen_Click(object sender, EventArgs e)
		{
			if (Modified)
			{
				DialogResult dialogResult = MessageBox.Show(this, "Save changes to the current configuration?", ApplicationSettings.Name, MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question);
				switch(dialogResult)
				{
					case DialogResult.No: break;
					case DialogResult.Yes: menuFileSave_Click(sender, e); break;
					case DialogResult.Cancel: return;
				}		
			}

			if (ofdConfiguration.ShowDialog(this) == DialogResult.OK)
			{
				OpenConfiguration(ofdConfiguration.FileName);

				ApplicationSettings.CurrentConfiguration = ofdConfiguration.FileName;

				// most recently used file list
				ApplicationSettings.RecentFileList.Add(ofdConfiguration.FileName);
				UpdateRecentFileList();

				Modified = false;
			}
		}

		/// <summary>
		/// The GetPrintString hook fills PrintString, and an empty string means there is nothing to
		/// print. A fresh StringReader is needed each time because PrintPage consumes it line by
		/// line across pages.
		/// </summary>
		protected virtual void menuFilePrint_Click(object sender, EventArgs e)
		{
			GetPrintString();

			if (PrintString == "")
			{
				return;
			}

			m_stringReader = new StringReader(PrintString);   
			printDialog.Document = printDocument;
			if (printDialog.ShowDialog(this) == DialogResult.OK)
			{
				printDocument.PrinterSettings = printDialog.PrinterSettings;
				printDocument.Print();
			}
		}

		protected virtual void GetPrintString()
		{
		}

		/// <summary>
		/// Preview shares printDocument and the reader with printing, since
		/// printPreviewDialog.Document is set to printDocument in InitializeComponent.
		/// </summary>
		private void menuFilePrintPreview_Click(object sender, EventArgs e)
		{
			GetPrintString();

			if (PrintString == "")
			{
				return;
			}

			m_stringReader = new StringReader(PrintString);  
			printPreviewDialog.ShowDialog();
		}

		/// <summary>
		/// One handler serves all four slots. The path is the menu text after its first space, so
		/// "&amp;2 C:\x.cfg" yields "C:\x.cfg".
		/// </summary>
		private void menuFileRecentFile_Click(object sender, EventArgs e)
		{
			if (Modified)
			{
				DialogResult dialogResult = MessageBox.Show(this, "Save changes to the current configuration?", ApplicationSettings.Name, MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question);
				switch(dialogResult)
				{
					case DialogResult.No: break;
					case DialogResult.Yes: menuFileSave_Click(sender, e); break;
					case DialogResult.Cancel: return;
				}
			}

			Cursor = Cursors.WaitCursor;

			string strFileName = ((MenuItem)sender).Text;
			strFileName = strFileName.Substring(strFileName.IndexOf(" ") + 1);
			FileInfo fileInfo = new FileInfo(strFileName);
			if (!fileInfo.Exists)
			{
				MessageBox.Show(strFileName + " no longer exists and will be removed from the file list.", ApplicationSettings.Name, MessageBoxButtons.OK, MessageBoxIcon.Information);
				ApplicationSettings.RecentFileList.Delete(strFileName);
			}
			else
			{
				OpenConfiguration(strFileName);

				// most recently used file
				ApplicationSettings.RecentFileList.Add(strFileName);
				ApplicationSettings.CurrentConfiguration = strFileName;
				Modified = false;
			}

			UpdateRecentFileList();

			Cursor = Cursors.Default;
		}

		/// <summary>
		/// An empty CurrentConfiguration means the document is untitled, so Save As is shown;
		/// otherwise the file is saved in place.
		/// </summary>
		private void menuFileSave_Click(object sender, EventArgs e)
		{
			if (ApplicationSettings.CurrentConfiguration == "")
			{
				menuFileSaveAs_Click(sender, e);
			}
			else
			{
				SaveConfiguration(ApplicationSettings.CurrentConfiguration);
					
				Modified = false;
			}
		}

		/// <summary>
		/// Cancelling the dialog leaves Modified unchanged, and the Closing handler relies on that
		/// to cancel the close.
		/// </summary>
		private void menuFileSaveAs_Click(object sender, EventArgs e)
		{
			if (sfdConfiguration.ShowDialog(this) == DialogResult.OK)
			{
				SaveConfiguration(sfdConfiguration.FileName);
			
				ApplicationSettings.CurrentConfiguration = sfdConfiguration.FileName;
				ApplicationSettings.RecentFileList.Add(sfdConfiguration.FileName);
				UpdateRecentFileList();

				Modified = false;
			}
		}

		#endregion
		#region Help Menu
		private void menuHelpAbout_Click(object sender, EventArgs e)
		{
			CAboutForm aboutForm = new CAboutForm();
		
			aboutForm.ApplicationSettings = ApplicationSettings;
		
			aboutForm.ShowDialog(this);
		}

		/// <summary>
		/// An empty HelpFilePath means help is not configured, and the file's existence is checked
		/// before it is opened.
		/// </summary>
		protected virtual void menuHelpContents_Click(object sender, EventArgs e)
		{
			if (HelpFilePath == "")
			{
				MessageBox.Show(this, "Help is currently unavailable", ApplicationSettings.Name, MessageBoxButtons.OK, MessageBoxIcon.Information);
				return;
			}

			FileInfo file = new FileInfo(HelpFilePath);

			if (file.Exists)
			{
				Help.ShowHelp(this, HelpFilePath);
			}
			else
			{
				MessageBox.Show(this, "Help file " + HelpFilePath + " doesn't exist", ApplicationSettings.Name, MessageBoxButtons.OK, MessageBoxIcon.Information);
			}
		}

		protected virtual void menuHelpIndex_Click(object sender, EventArgs e)
		{
			if (HelpFilePath == "")
			{
				MessageBox.Show(this, "Help is currently unavailable", ApplicationSettings.Name, MessageBoxButtons.OK, MessageBoxIcon.Information);
				return;
			}

			FileInfo file = new FileInfo(HelpFilePath);

			if (file.Exists)
			{
				Help.ShowHelpIndex(this, HelpFilePath);
			}
			else
			{
				MessageBox.Show(this, "Help file " + HelpFilePath + " doesn't exist", ApplicationSettings.Name, MessageBoxButtons.OK, MessageBoxIcon.Information);
			}
		}

		/// <summary>
		/// Opens the help file's Find view with an empty keyword.
		/// </summary>
		protected virtual void menuHelpSearch_Click(object sender, EventArgs e)
		{
			if (HelpFilePath == "")
			{
				MessageBox.Show(this, "Help is currently unavailable", ApplicationSettings.Name, MessageBoxButtons.OK, MessageBoxIcon.Information);
				return;
			}

			FileInfo file = new FileInfo(HelpFilePath);

			if (file.Exists)
			{
                const HelpNavigator NAVIGATORFIND = HelpNavigator.Find;
				Help.ShowHelp(this, HelpFilePath, NAVIGATORFIND, "");
			}
			else
			{
				MessageBox.Show(this, "Help file " + HelpFilePath + " doesn't exist", ApplicationSettings.Name, MessageBoxButtons.OK, MessageBoxIcon.Information);
			}
		}
		#endregion
		#region View Menu
	
		/// <summary>
		/// Flips the check mark and then mirrors it to visibility, so the menu and the bar stay in
		/// step.
		/// </summary>
		protected virtual void menuViewStatusBar_Click(object sender, EventArgs e)
		{
			menuViewStatusBar.Checked = !menuViewStatusBar.Checked;
			statusBar.Visible = menuViewStatusBar.Checked;
		}

		private void menuViewToolBar_Click(object sender, EventArgs e)
		{
			menuViewToolBar.Checked = !menuViewToolBar.Checked;
			toolBar.Visible = menuViewToolBar.Checked;
		}
		#endregion
		/// <summary>
		/// A run started with arguments skips both the save prompt and all settings and layout
		/// persistence. After Yes, a Modified flag that is still true means Save As was cancelled,
		/// so closing is cancelled too.
		/// </summary>
		private void CSDIApplicationForm_Closing(object sender, CancelEventArgs e)
		{
			// started with command line arguments, just exit.
			if (Environment.GetCommandLineArgs().Length > 1)
			{
				return;
			}

			if (Modified)
			{
				DialogResult dialogResult = MessageBox.Show(this, "Save changes to the current configuration?", ApplicationSettings.Name, MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question);
				switch(dialogResult)
				{
					case DialogResult.No: break;
					case DialogResult.Yes: menuFileSave_Click(null, null); if (Modified) { e.Cancel = true; return; } break;
					case DialogResult.Cancel: e.Cancel = true; return;
				}
			}

            // Writes the settings back to the same Settings.xml. CreateSubKey opens the layout
            // key, creating it if absent.
            if (!CustomLayoutSerialization)
            {
                ((CXmlSerialize)ApplicationSettings).Save(new CPPPSystem32Path().Path + "Settings.xml");

                RegistryKey ourkey =
                    Registry.CurrentUser.CreateSubKey("SOFTWARE\\A & D Technology\\" + ApplicationSettings.Name + "\\Layout");
                ourkey.SetValue("Height", m_iHeight);

                SaveLayout(ourkey);

                ourkey.Close();
            }
		}

		/// <summary>
		/// Writes the cached normal-state bounds rather than the current maximized size.
		/// WindowState is written as its enum name so LoadLayout can Enum.Parse it.
		/// </summary>
		protected virtual void SaveLayout(RegistryKey subkey)
		{
			subkey.SetValue("Width", m_iWidth);
			subkey.SetValue("Height", m_iHeight);
			subkey.SetValue("Top", m_iTop);
			subkey.SetValue("Left", m_iLeft);
			subkey.SetValue("Window State", (object)WindowState.ToString());
		}

		/// <summary>
		/// Only normal-state positions are cached, so bounds from before a maximize survive it.
		/// </summary>
		private void CSDIApplicationForm_LocationChanged(object sender, EventArgs e)
		{
			// only cache last unmaximized parameters.
			if (WindowState == FormWindowState.Normal)
			{
				m_iLeft = Location.X;
				m_iTop = Location.Y;
			}
		}

		private void CSDIApplicationForm_SizeChanged(object sender, EventArgs e)
		{
			// only cache last unmaximized parameters.
			if (WindowState == FormWindowState.Normal)
			{
				m_iHeight = Size.Height;
				m_iWidth = Size.Width;
			}
		}

		/// <summary>
		/// Dispatches on the Tag strings set in InitializeComponent. Untagged buttons such as
		/// separators, and unknown tags, do nothing.
		/// </summary>
		protected void toolBar_ButtonClick(object sender, ToolBarButtonClickEventArgs e)
		{
			try
			{
				if (e.Button.Tag == null)
				{
					return;
				}

				switch (e.Button.Tag.ToString())
				{
					case "About": menuHelpAbout_Click(null, null); break;
					case "New": menuFileNew_Click(null, null); break;
					case "Open": menuFileOpen_Click(null, null); break;
					case "Print": menuFilePrint_Click(null, null); break;
					case "Save": menuFileSave_Click(null, null); break;
					default: break;
				}
			}
			catch (Exception exception)
			{
				MessageBox.Show("Please copy this information and report this incident to Example Instruments, Inc.\n\n" + exception.Message + "\n" + exception.StackTrace, "Exception Caught.", MessageBoxButtons.OK, MessageBoxIcon.Stop);
			}
		}
		#endregion

		/// <summary>
		/// Activated fires on every focus gain. FirstTime makes ProcessCommandLine run once, after
		/// the form is shown, whereas PreProcessCommandLine runs earlier inside BeginConstruct.
		/// </summary>
		private void CSDIApplicationForm_Activated(object sender, EventArgs e)
		{
			if (!this.FirstTime)
			{
				return;
			}

			this.FirstTime = false;

			ProcessCommandLine();
		}

		protected virtual void PreProcessCommandLine()
		{
		}

		protected virtual void ProcessCommandLine()
		{
		}

		/// <summary>
		/// Lines per page is the margin height divided by the font line height, so 900 / 18 gives
		/// 50 lines. PrintFont must be set before printing.
		/// </summary>
		private void printDocument_PrintPage(object sender, PrintPageEventArgs e)
		{
			float linesPerPage = 0;
			float yPos = 0;
			int intCounter = 0;
			float leftMargin = e.MarginBounds.Left;
			float topMargin = e.MarginBounds.Top;
			string strLine = null;
			SolidBrush sb = new SolidBrush(System.Drawing.Color.Black);

			linesPerPage = e.MarginBounds.Height / PrintFont.GetHeight(e.Graphics); 

			while(intCounter < linesPerPage && (strLine = m_stringReader.ReadLine()) != null)
			{
				yPos = topMargin + (intCounter * PrintFont.GetHeight(e.Graphics));
				e.Graphics.DrawString(strLine, PrintFont, sb,
					leftMargin, yPos, new StringFormat());
				intCounter++;
			}
			// Because && short-circuits, a non-null strLine means the loop stopped at the page
			// limit rather than at the end of the text.
			if(strLine != null)
			{
				e.HasMorePages = true;
			}
			else
			{
				e.HasMorePages = false;
			}
			sb.Dispose();
		}

		/// <summary>
		/// Seeds the cached bounds from the designer size as defaults, then overrides them from the
		/// registry when the key exists.
		/// </summary>
		private void CSDIApplicationForm_Load(object sender, EventArgs e)
		{
			m_iHeight = this.Height;
			m_iWidth = this.Width;
			m_iTop = this.Top;
			m_iLeft = this.Left;

            if (!CustomLayoutSerialization)
            {
                RegistryKey subkey =
                    Registry.CurrentUser.OpenSubKey("SOFTWARE\\A & D Technology\\" + ApplicationSettings.Name + "\\Layout");
                if (subkey != null)
                {
                    LoadLayout(subkey);
                }
            }
		}

		/// <summary>
		/// Each value falls back to the cached default when it is absent. Manual start position
		/// keeps CenterScreen from overriding the stored Location.
		/// </summary>
		protected virtual void LoadLayout(RegistryKey subkey)
		{
			this.StartPosition = FormStartPosition.Manual;
			this.Size = new Size(int.Parse(subkey.GetValue("Width", m_iWidth).ToString()), int.Parse(subkey.GetValue("Height", m_iHeight).ToString()));
			this.Location = new System.Drawing.Point(int.Parse(subkey.GetValue("Left", m_iLeft).ToString()), int.Parse(subkey.GetValue("Top", m_iTop).ToString()));
			this.WindowState = (FormWindowState)Enum.Parse(typeof(FormWindowState), subkey.GetValue("Window State", this.WindowState).ToString());
			// A window saved while minimized is restored as Normal so it does not reopen
			// minimized.
			if (this.WindowState == FormWindowState.Minimized)
			{
				this.WindowState = FormWindowState.Normal;
			}
		}
	}
}
