/*
 * Holds the form's state fields, designer-built controls, constructor and disposal.
 * InitializeComponent wires each menu item, toolbar button, print component and form event to
 * handlers in the other part of the class. It also tags the toolbar buttons with the strings that
 * toolBar_ButtonClick dispatches on.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Microsoft.Win32;

namespace QUATETRA.Application
{
	/// <summary>
	/// Summary description for CSDIApplicationForm.
	/// </summary>
	public partial class CSDIApplicationForm : Form
	{
		/// <summary>
		/// These are the last window bounds seen in normal state. Load seeds them, LocationChanged
		/// and SizeChanged update them, and they are written to the registry at close.
		/// </summary>
		int m_iHeight;
		int m_iWidth;
		int m_iTop;
		int m_iLeft;
		private CApplicationSettings m_applicationSettings;
		private CSplashScreen m_splashScreen;
		private bool m_bModified;
		private bool m_bFirstTime;
		private string m_strPrintString;
		/// <summary>
		/// Reads over PrintString and is recreated for each print or preview. It is consumed across
		/// successive PrintPage calls.
		/// </summary>
		private System.IO.StringReader m_stringReader;
		private Font m_printFont;
		private string m_helpFilePath;

		protected System.Windows.Forms.MainMenu mainMenu;
		protected System.Windows.Forms.ToolBar toolBar;
		protected System.Windows.Forms.StatusBar statusBar;
		protected System.Windows.Forms.MenuItem menuFile;
		protected System.Windows.Forms.MenuItem menuView;
		protected System.Windows.Forms.MenuItem menuHelp;
		protected System.Windows.Forms.MenuItem menuHelpContents;
		protected System.Windows.Forms.MenuItem menuHelpIndex;
		protected System.Windows.Forms.MenuItem menuHelpSearch;
		protected System.Windows.Forms.MenuItem menuHelpSearchAboutSeparator;
		protected System.Windows.Forms.MenuItem menuHelpAbout;
		public System.Windows.Forms.MenuItem menuViewToolBar;
		protected System.Windows.Forms.MenuItem menuViewStatusBar;
		protected System.Windows.Forms.MenuItem menuFileNew;
		protected System.Windows.Forms.MenuItem menuFileOpen;
		protected System.Windows.Forms.MenuItem menuFileSave;
		protected System.Windows.Forms.MenuItem menuFileSaveAs;
		protected System.Windows.Forms.MenuItem menuFileSaveAsPrintPreviewSeparator;
		protected System.Windows.Forms.MenuItem menuFilePrintPreview;
		protected System.Windows.Forms.MenuItem menuFilePrint;
		protected System.Windows.Forms.MenuItem menuPrintRecentFileListSeparator;
		protected System.Windows.Forms.MenuItem menuFileRecentFile1;
		protected System.Windows.Forms.MenuItem menuFileRecentFile2;
		protected System.Windows.Forms.MenuItem menuFileRecentFile3;
		protected System.Windows.Forms.MenuItem menuFileRecentFile4;
		protected System.Windows.Forms.MenuItem menuFileRecentFileListExitSeparator;
		protected System.Windows.Forms.MenuItem menuFileExit;
		protected System.Windows.Forms.ImageList imlToolBar;
		protected System.Windows.Forms.SaveFileDialog sfdConfiguration;
		protected System.Drawing.Printing.PrintDocument printDocument;
		protected System.Windows.Forms.PrintDialog printDialog;
		protected System.Windows.Forms.Panel pnlAll;
		protected System.Windows.Forms.ToolBarButton tbbNew;
		protected System.Windows.Forms.ToolBarButton tbbOpen;
		protected System.Windows.Forms.ToolBarButton tbbSave;
		protected System.Windows.Forms.ToolBarButton tbbSavePrintSeparator;
		protected System.Windows.Forms.ToolBarButton tbbPrint;
		protected System.Windows.Forms.ToolBarButton tbbPrintAboutSeparator;
		protected System.Windows.Forms.ToolBarButton tbbAbout;
		protected System.Windows.Forms.OpenFileDialog ofdConfiguration;
		protected System.Windows.Forms.PrintPreviewDialog printPreviewDialog;
		private System.ComponentModel.IContainer components;

        /// <summary>
        /// When true, startup and close skip Settings.xml and the registry layout key, leaving
        /// persistence to a subclass.
        /// </summary>
        public bool CustomLayoutSerialization
        {
            get { return this.m_bCustomLayoutSerialization; }
            set { this.m_bCustomLayoutSerialization = value; }
        }

		/// <summary>
		/// Controls are created first, then the settings and splash that BeginConstruct uses.
		/// FirstTime is set so the first activation runs ProcessCommandLine. Empty PrintString and
		/// HelpFilePath mean nothing to print and help unavailable.
		/// </summary>
		public CSDIApplicationForm()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();

			this.ApplicationSettings = new CApplicationSettings();
			this.SplashScreen = new CSplashScreen();
			this.FirstTime = true;
			this.PrintString = "";
			this.HelpFilePath = "";
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			// Components are disposed only on an explicit Dispose call, not from finalization.
			if( disposing )
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose(disposing);
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
            this.components = new System.ComponentModel.Container();
            System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(CSDIApplicationForm));
            this.mainMenu = new System.Windows.Forms.MainMenu();
            this.menuFile = new System.Windows.Forms.MenuItem();
            this.menuFileNew = new System.Windows.Forms.MenuItem();
            this.menuFileOpen = new System.Windows.Forms.MenuItem();
            this.menuFileSave = new System.Windows.Forms.MenuItem();
            this.menuFileSaveAs = new System.Windows.Forms.MenuItem();
            this.menuFileSaveAsPrintPreviewSeparator = new System.Windows.Forms.MenuItem();
            this.menuFilePrintPreview = new System.Windows.Forms.MenuItem();
            this.menuFilePrint = new System.Windows.Forms.MenuItem();
            this.menuPrintRecentFileListSeparator = new System.Windows.Forms.MenuItem();
            this.menuFileRecentFile1 = new System.Windows.Forms.MenuItem();
            this.menuFileRecentFile2 = new System.Windows.Forms.MenuItem();
            this.menuFileRecentFile3 = new System.Windows.Forms.MenuItem();
            this.menuFileRecentFile4 = new System.Windows.Forms.MenuItem();
            this.menuFileRecentFileListExitSeparator = new System.Windows.Forms.MenuItem();
            this.menuFileExit = new System.Windows.Forms.MenuItem();
            this.menuView = new System.Windows.Forms.MenuItem();
            this.menuViewToolBar = new System.Windows.Forms.MenuItem();
            this.menuViewStatusBar = new System.Windows.Forms.MenuItem();
            this.menuHelp = new System.Windows.Forms.MenuItem();
            this.menuHelpContents = new System.Windows.Forms.MenuItem();
            this.menuHelpIndex = new System.Windows.Forms.MenuItem();
            this.menuHelpSearch = new System.Windows.Forms.MenuItem();
            this.menuHelpSearchAboutSeparator = new System.Windows.Forms.MenuItem();
            this.menuHelpAbout = new System.Windows.Forms.MenuItem();
            this.toolBar = new System.Windows.Forms.ToolBar();
            this.tbbNew = new System.Windows.Forms.ToolBarButton();
            this.tbbOpen = new System.Windows.Forms.ToolBarButton();
            this.tbbSave = new System.Windows.Forms.ToolBarButton();
            this.tbbSavePrintSeparator = new System.Windows.Forms.ToolBarButton();
            this.tbbPrint = new System.Windows.Forms.ToolBarButton();
            this.tbbPrintAboutSeparator = new System.Windows.Forms.ToolBarButton();
            this.tbbAbout = new System.Windows.Forms.ToolBarButton();
            this.imlToolBar = new System.Windows.Forms.ImageList(this.components);
            this.statusBar = new System.Windows.Forms.StatusBar();
            this.sfdConfiguration = new System.Windows.Forms.SaveFileDialog();
            this.printDocument = new System.Drawing.Printing.PrintDocument();
            this.printDialog = new System.Windows.Forms.PrintDialog();
            this.ofdConfiguration = new System.Windows.Forms.OpenFileDialog();
            this.pnlAll = new System.Windows.Forms.Panel();
            this.printPreviewDialog = new System.Windows.Forms.PrintPreviewDialog();
            this.SuspendLayout();
            // 
            // mainMenu
            // 
            this.mainMenu.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
            this.menuFile,
            this.menuView,
            this.menuHelp});
            // 
            // menuFile
            // 
            this.menuFile.Index = 0;
            this.menuFile.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
            this.menuFileNew,
            this.menuFileOpen,
            this.menuFileSave,
            this.menuFileSaveAs,
            this.menuFileSaveAsPrintPreviewSeparator,
            this.menuFilePrintPreview,
            this.menuFilePrint,
            this.menuPrintRecentFileListSeparator,
            this.menuFileRecentFile1,
            this.menuFileRecentFile2,
            this.menuFileRecentFile3,
            this.menuFileRecentFile4,
            this.menuFileRecentFileListExitSeparator,
            this.menuFileExit});
            this.menuFile.Text = "&File";
            // 
            // menuFileNew
            // 
            this.menuFileNew.Index = 0;
            this.menuFileNew.Shortcut = System.Windows.Forms.Shortcut.CtrlN;
            this.menuFileNew.Text = "&New";
            this.menuFileNew.Click += new System.EventHandler(this.menuFileNew_Click);
            // 
            // menuFileOpen
            // 
            this.menuFileOpen.Index = 1;
            this.menuFileOpen.Shortcut = System.Windows.Forms.Shortcut.CtrlO;
            this.menuFileOpen.Text = "&Open...";
            this.menuFileOpen.Click += new System.EventHandler(this.menuFileOpen_Click);
            // 
            // menuFileSave
            // 
            this.menuFileSave.Index = 2;
            this.menuFileSave.Shortcut = System.Windows.Forms.Shortcut.CtrlS;
            this.menuFileSave.Text = "&Save";
            this.menuFileSave.Click += new System.EventHandler(this.menuFileSave_Click);
            // 
            // menuFileSaveAs
            // 
            this.menuFileSaveAs.Index = 3;
            this.menuFileSaveAs.Text = "Save &As...";
            this.menuFileSaveAs.Click += new System.EventHandler(this.menuFileSaveAs_Click);
            // 
            // menuFileSaveAsPrintPreviewSeparator
            // 
            this.menuFileSaveAsPrintPreviewSeparator.Index = 4;
            this.menuFileSaveAsPrintPreviewSeparator.Text = "-";
            // 
            // menuFilePrintPreview
            // 
            this.menuFilePrintPreview.Index = 5;
            this.menuFilePrintPreview.Text = "P&rint Preview...";
            this.menuFilePrintPreview.Click += new System.EventHandler(this.menuFilePrintPreview_Click);
            // 
            // menuFilePrint
            // 
            this.menuFilePrint.Index = 6;
            this.menuFilePrint.Shortcut = System.Windows.Forms.Shortcut.CtrlP;
            this.menuFilePrint.Text = "&Print...";
            this.menuFilePrint.Click += new System.EventHandler(this.menuFilePrint_Click);
            // 
            // menuPrintRecentFileListSeparator
            // 
            this.menuPrintRecentFileListSeparator.Index = 7;
            this.menuPrintRecentFileListSeparator.Text = "-";
            // 
            // menuFileRecentFile1
            // 
            this.menuFileRecentFile1.Index = 8;
            this.menuFileRecentFile1.Text = "&1 RecentFile1";
            this.menuFileRecentFile1.Click += new System.EventHandler(this.menuFileRecentFile_Click);
            // 
            // menuFileRecentFile2
            // 
            this.menuFileRecentFile2.Index = 9;
            this.menuFileRecentFile2.Text = "&2 RecentFile2";
            this.menuFileRecentFile2.Click += new System.EventHandler(this.menuFileRecentFile_Click);
            // 
            // menuFileRecentFile3
            // 
            this.menuFileRecentFile3.Index = 10;
            this.menuFileRecentFile3.Text = "&3 RecentFile3";
            this.menuFileRecentFile3.Click += new System.EventHandler(this.menuFileRecentFile_Click);
            // 
            // menuFileRecentFile4
            // 
            this.menuFileRecentFile4.Index = 11;
            this.menuFileRecentFile4.Text = "&4 RecentFile4";
            this.menuFileRecentFile4.Click += new System.EventHandler(this.menuFileRecentFile_Click);
            // 
            // menuFileRecentFileListExitSeparator
            // 
            this.menuFileRecentFileListExitSeparator.Index = 12;
            this.menuFileRecentFileListExitSeparator.Text = "-";
            // 
            // menuFileExit
            // 
            this.menuFileExit.Index = 13;
            this.menuFileExit.Shortcut = System.Windows.Forms.Shortcut.AltF4;
            this.menuFileExit.Text = "E&xit";
            this.menuFileExit.Click += new System.EventHandler(this.menuFileExit_Click);
            // 
            // menuView
            // 
            this.menuView.Index = 1;
            this.menuView.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
            this.menuViewToolBar,
            this.menuViewStatusBar});
            this.menuView.Text = "&View";
            // 
            // menuViewToolBar
            // 
            this.menuViewToolBar.Checked = true;
            this.menuViewToolBar.Index = 0;
            this.menuViewToolBar.Text = "T&oolBar";
            this.menuViewToolBar.Click += new System.EventHandler(this.menuViewToolBar_Click);
            // 
            // menuViewStatusBar
            // 
            this.menuViewStatusBar.Checked = true;
            this.menuViewStatusBar.Index = 1;
            this.menuViewStatusBar.Text = "&StatusBar";
            this.menuViewStatusBar.Click += new System.EventHandler(this.menuViewStatusBar_Click);
            // 
            // menuHelp
            // 
            this.menuHelp.Index = 2;
            this.menuHelp.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
            this.menuHelpContents,
            this.menuHelpIndex,
            this.menuHelpSearch,
            this.menuHelpSearchAboutSeparator,
            this.menuHelpAbout});
            this.menuHelp.Text = "&Help";
            // 
            // menuHelpContents
            // 
            this.menuHelpContents.Index = 0;
            this.menuHelpContents.Shortcut = System.Windows.Forms.Shortcut.F1;
            this.menuHelpContents.Text = "C&ontents...";
            this.menuHelpContents.Click += new System.EventHandler(this.menuHelpContents_Click);
            // 
            // menuHelpIndex
            // 
            this.menuHelpIndex.Index = 1;
            this.menuHelpIndex.Shortcut = System.Windows.Forms.Shortcut.F2;
            this.menuHelpIndex.Text = "&Index...";
            this.menuHelpIndex.Click += new System.EventHandler(this.menuHelpIndex_Click);
            // 
            // menuHelpSearch
            // 
            this.menuHelpSearch.Index = 2;
            this.menuHelpSearch.Shortcut = System.Windows.Forms.Shortcut.F3;
            this.menuHelpSearch.Text = "&Search...";
            this.menuHelpSearch.Click += new System.EventHandler(this.menuHelpSearch_Click);
            // 
            // menuHelpSearchAboutSeparator
            // 
            this.menuHelpSearchAboutSeparator.Index = 3;
            this.menuHelpSearchAboutSeparator.Text = "-";
            // 
            // menuHelpAbout
            // 
            this.menuHelpAbout.Index = 4;
            this.menuHelpAbout.Text = "&About...";
            this.menuHelpAbout.Click += new System.EventHandler(this.menuHelpAbout_Click);
            // 
            // toolBar
            // 
            this.toolBar.Buttons.AddRange(new System.Windows.Forms.ToolBarButton[] {
            this.tbbNew,
            this.tbbOpen,
            this.tbbSave,
            this.tbbSavePrintSeparator,
            this.tbbPrint,
            this.tbbPrintAboutSeparator,
            this.tbbAbout});
            this.toolBar.DropDownArrows = true;
            this.toolBar.ImageList = this.imlToolBar;
            this.toolBar.Location = new System.Drawing.Point(0, 0);
            this.toolBar.Name = "toolBar";
            this.toolBar.ShowToolTips = true;
            this.toolBar.Size = new System.Drawing.Size(742, 28);
            this.toolBar.TabIndex = 0;
            this.toolBar.ButtonClick += new System.Windows.Forms.ToolBarButtonClickEventHandler(this.toolBar_ButtonClick);
            // 
            // tbbNew
            // 
            this.tbbNew.ImageIndex = 0;
            this.tbbNew.Tag = "New";
            this.tbbNew.ToolTipText = "New";
            // 
            // tbbOpen
            // 
            this.tbbOpen.ImageIndex = 1;
            this.tbbOpen.Tag = "Open";
            this.tbbOpen.ToolTipText = "Open";
            // 
            // tbbSave
            // 
            this.tbbSave.ImageIndex = 2;
            this.tbbSave.Tag = "Save";
            this.tbbSave.ToolTipText = "Save";
            // 
            // tbbSavePrintSeparator
            // 
            this.tbbSavePrintSeparator.Style = System.Windows.Forms.ToolBarButtonStyle.Separator;
            // 
            // tbbPrint
            // 
            this.tbbPrint.ImageIndex = 3;
            this.tbbPrint.Tag = "Print";
            this.tbbPrint.ToolTipText = "Print";
            // 
            // tbbPrintAboutSeparator
            // 
            this.tbbPrintAboutSeparator.Style = System.Windows.Forms.ToolBarButtonStyle.Separator;
            // 
            // tbbAbout
            // 
            this.tbbAbout.ImageIndex = 4;
            this.tbbAbout.Tag = "About";
            this.tbbAbout.ToolTipText = "About";
            // 
            // imlToolBar
            // 
            this.imlToolBar.ImageSize = new System.Drawing.Size(16, 16);
            this.imlToolBar.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imlToolBar.ImageStream")));
            this.imlToolBar.TransparentColor = System.Drawing.Color.Transparent;
            // 
            // statusBar
            // 
            this.statusBar.Location = new System.Drawing.Point(0, 501);
            this.statusBar.Name = "statusBar";
            this.statusBar.Size = new System.Drawing.Size(742, 22);
            this.statusBar.TabIndex = 1;
            this.statusBar.Text = "Ready";
            // 
            // sfdConfiguration
            // 
            this.sfdConfiguration.FileName = "doc1";
            this.sfdConfiguration.Filter = "All Files (*.*)|*.*";
            this.sfdConfiguration.InitialDirectory = "C:\\";
            this.sfdConfiguration.RestoreDirectory = true;
            this.sfdConfiguration.Title = "Save As";
            // 
            // printDocument
            // 
            this.printDocument.PrintPage += new System.Drawing.Printing.PrintPageEventHandler(this.printDocument_PrintPage);
            // 
            // printDialog
            // 
            this.printDialog.Document = this.printDocument;
            // 
            // ofdConfiguration
            // 
            this.ofdConfiguration.Filter = "All Files (*.*)|*.*";
            this.ofdConfiguration.InitialDirectory = "C:\\";
            this.ofdConfiguration.RestoreDirectory = true;
            this.ofdConfiguration.Title = "Open";
            // 
            // pnlAll
            // 
            this.pnlAll.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pnlAll.Location = new System.Drawing.Point(0, 28);
            this.pnlAll.Name = "pnlAll";
            this.pnlAll.Size = new System.Drawing.Size(742, 473);
            this.pnlAll.TabIndex = 2;
            // 
            // printPreviewDialog
            // 
            this.printPreviewDialog.AutoScrollMargin = new System.Drawing.Size(0, 0);
            this.printPreviewDialog.AutoScrollMinSize = new System.Drawing.Size(0, 0);
            this.printPreviewDialog.ClientSize = new System.Drawing.Size(400, 300);
            this.printPreviewDialog.Document = this.printDocument;
            this.printPreviewDialog.Enabled = true;
            this.printPreviewDialog.Icon = ((System.Drawing.Icon)(resources.GetObject("printPreviewDialog.Icon")));
            this.printPreviewDialog.Location = new System.Drawing.Point(721, 17);
            this.printPreviewDialog.MinimumSize = new System.Drawing.Size(375, 250);
            this.printPreviewDialog.Name = "printPreviewDialog";
            this.printPreviewDialog.TransparencyKey = System.Drawing.Color.Empty;
            this.printPreviewDialog.Visible = false;
            // 
            // CSDIApplicationForm
            // 
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
            this.ClientSize = new System.Drawing.Size(742, 523);
            this.Controls.Add(this.pnlAll);
            this.Controls.Add(this.statusBar);
            this.Controls.Add(this.toolBar);
            this.Menu = this.mainMenu;
            this.Name = "CSDIApplicationForm";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "CSDIApplicationForm";
            this.Closing += new System.ComponentModel.CancelEventHandler(this.CSDIApplicationForm_Closing);
            this.SizeChanged += new System.EventHandler(this.CSDIApplicationForm_SizeChanged);
            this.Load += new System.EventHandler(this.CSDIApplicationForm_Load);
            this.LocationChanged += new System.EventHandler(this.CSDIApplicationForm_LocationChanged);
            this.Activated += new System.EventHandler(this.CSDIApplicationForm_Activated);
            this.ResumeLayout(false);

		}
		#endregion

		/// <summary>
		/// Defaults to false, so built-in persistence is on unless a subclass sets it.
		/// </summary>
		private bool m_bCustomLayoutSerialization;
	}
}
