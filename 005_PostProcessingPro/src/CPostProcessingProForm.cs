/*
 * Hosts the main window of a post-processing program. At construction it copies files over from an
 * older system folder, loads calculations, calc sets, tools, data sets, action sets and units from
 * the system data path, and fills the available-directories tree. Directories added from that tree
 * go into a processing list, which a tree view mirrors: a Starting ActionSet row, one row per
 * source with four fixed child rows, then an Ending ActionSet row, so a top-level row index minus
 * one is the list index. Menus and dialogs edit a source's settings by writing both the tree text
 * and the list entry. Starting a run sets Status, which sets Processing, refreshes every control
 * through UpdateControls and hands the list and collections to a CProcess that reports back
 * through DisplayMessage.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using Microsoft.Win32;
using QUATETRA.ActionSets;
using QUATETRA.Application;
using QUATETRA.Calculations;
using QUATETRA.Common;
using QUATETRA.Datasets;
using QUATETRA.FileIO;
using QUATETRA.Filters;
using QUATETRA.Process;
using QUATETRA.Reports;
using QUATETRA.Tools;
using QUATETRA.Units;

namespace PostProcessingPro
{
	/// <summary>
	/// Summary description for CPostProcessingProForm.
	/// </summary>
	public class CPostProcessingProForm : CSDIApplicationForm
	{
		#region Constants

		/// <summary>
		/// Serves as the settings name, as the last part of the registry key path used by the
		/// system-folder methods, and as the base name of the help file beside the executable.
		/// </summary>
		private const	string		APPLICATION_TITLE			= "Post Processing Pro";
		private const	string		COMPANY_NAME				= "WelreNor";
		private const	string		VERSION_MAJOR				= "1";
		private const	string		VERSION_MINOR				= "10";
		private const	string		VERSION_REVISION			= "0";
		private const	string		VERSION_BETA				= "";

		/// <summary>
		/// Registry value name under the application's key; DoUpdateSystemFolder reads it and
		/// MarkSystemFolderUpdated sets it to 1 once the old system folder has been copied.
		/// </summary>
		private const	string		SYSTEMFOLDER_UPDATED_KEY	= "SystemFolderUpdated";

		/// <summary>
		/// Indices into the toolbar image list, which the processing tree also uses.
		/// UpdateProcessingList picks a row's icon with them, and two ApplyToAll handlers reuse
		/// DATA_SET_IMAGE_INDEX and CALC_SET_IMAGE_INDEX in arithmetic to reach child rows.
		/// </summary>
		private const	int			ACTION_SET_IMAGE_INDEX		= 7;
		private const	int			CONFIGURATION_IMAGE_INDEX	= 14;
		private const	int			CALC_SET_IMAGE_INDEX		= 6;
		private const	int			DATA_SET_IMAGE_INDEX		= 5;

		#endregion
		#region Member Variables

		/// <summary>
		/// Cleared by the /noremote switch; remote drives show in the directory tree only when both
		/// this flag and the ShowRemoteDrives setting are true.
		/// </summary>
		private		bool						m_bShowRemoteDrives2		= true;
		private		CCalculations				m_calculations				= null;
		private		CFilterCollection			m_filters					= null;
		private		CUserDefinedCalculationCollection	m_userDefinedCalculations	= null;
		private		CToolCollection				m_tools						= null;
		/// <summary>
		/// Held through the ProcessingList property, whose setter rebuilds the tree view, so a new
		/// list should be assigned through the property and not to this field.
		/// </summary>
		private		CProcessingNodeCollection	m_processingList			= null;
		private		CUnits						m_units						= null;
		private		CDatasetCollection			m_datasets					= null;
		private		CActionSetCollection		m_actionSets				= null;
		private		CActionReferenceCollection	m_actionReferences			= null;
		/// <summary>
		/// Holds the text of every finished run; each start handler appends the output window's
		/// text to it after processing returns, and the log report can replace it.
		/// </summary>
		private		string						m_strProcessingLog			= null;
		/// <summary>
		/// Set through Processing or Status so the controls are refreshed; statusBar_DrawItem reads
		/// it to colour the status panel.
		/// </summary>
		private		bool						m_bProcessing				= false;
		/// <summary>
		/// Starts as Ready; only the Status setter changes it, and it keeps Processing in step with
		/// it.
		/// </summary>
		private		PostProcessingProStatus		m_status					= PostProcessingProStatus.Ready;
		/// <summary>
		/// Created on the first run and reused afterwards, so the stop handler talks to the same
		/// object that ran the last process.
		/// </summary>
		private		CProcess					m_process					= null;
		/// <summary>
		/// Set by the /x and /online switches; ProcessCommandLine closes the window after any runs
		/// it starts when this is true.
		/// </summary>
		private		bool						m_bExitAfterProcessing		= false;
		/// <summary>
		/// Set by /online; while true the full-processing run passes false for its last logging
		/// flag.
		/// </summary>
		private		bool						m_bOnlineProcessing			= false;

		#endregion
		#region Properties

		#region Calculations

		/// <summary>
		/// 
		/// </summary>
		private CCalculations Calculations
		{
			get
			{
				return m_calculations;
			}
			set
			{
				m_calculations = value;
			}
		}

		#endregion
		#region ActionSets

		/// <summary>
		/// 
		/// </summary>
		private CActionReferenceCollection ActionReferences
		{
			get
			{
				return m_actionReferences;
			}
			set
			{
				m_actionReferences = value;
			}
		}

		#endregion
		#region ActionSets

		/// <summary>
		/// 
		/// </summary>
		private CActionSetCollection ActionSets
		{
			get
			{
				return m_actionSets;
			}
			set
			{
				m_actionSets = value;
			}
		}

		#endregion
		#region Datasets

		/// <summary>
		/// 
		/// </summary>
		private CDatasetCollection Datasets
		{
			get
			{
				return m_datasets;
			}
			set
			{
				m_datasets = value;
			}
		}

		#endregion
		#region Filters

		/// <summary>
		/// 
		/// </summary>
		private CFilterCollection Filters
		{
			get
			{
				return m_filters;
			}
			set
			{
				m_filters = value;
			}
		}

		#endregion
		#region Process

		/// <summary>
		/// 
		/// </summary>
		private CProcess Process
		{
			get
			{
				return m_process;
			}
			set
			{
				m_process = value;
			}
		}

		#endregion
		#region Processing

		/// <summary>
		/// 
		/// </summary>
		private bool Processing
		{
			get
			{
				return m_bProcessing;
			}
			// The setter refreshes control states, so setting this flag alone is enough to lock or
			// unlock the window.
			set
			{
				m_bProcessing = value;
				UpdateControls();
			}
		}

		#endregion
		#region ProcessingList

		/// <summary>
		/// 
		/// </summary>
		private CProcessingNodeCollection ProcessingList
		{
			get
			{
				return m_processingList;
			}
			// Each assignment rebuilds the whole tree view from the new list, so expand states
			// come from each node's Expanded flag and not from the old tree.
			set
			{
				m_processingList = value;
				UpdateProcessingList();
			}
		}

		#endregion
		#region Tools

		/// <summary>
		/// 
		/// </summary>
		public CToolCollection Tools
		{
			get
			{
				return m_tools;
			}
			set
			{
				m_tools = value;
			}
		}

		#endregion
		#region Units

		/// <summary>
		/// 
		/// </summary>
		private CUnits Units
		{
			get
			{
				return m_units;
			}
			set
			{
				m_units = value;
			}
		}

		#endregion
		#region UserDefinedCalculations

		/// <summary>
		/// 
		/// </summary>
		public CUserDefinedCalculationCollection UserDefinedCalculations
		{
			get
			{
				return m_userDefinedCalculations;
			}
			set
			{
				m_userDefinedCalculations = value;
			}
		}

		#endregion

		#endregion
		#region Internal Member Variables

		#region PostProcessingProApplicationSettings

		/// <summary>
		/// 
		/// </summary>
		public CPostProcessingProApplicationSettings PostProcessingProApplicationSettings
		{
			get
			{
				// The constructor always stores a CPostProcessingProApplicationSettings in
				// ApplicationSettings, so this cast holds once construction has passed that point.
				return (CPostProcessingProApplicationSettings)ApplicationSettings;
			}
			set
			{
				ApplicationSettings = value;
			}
		}

		#endregion
		#region ProcessingLog

		/// <summary>
		/// 
		/// </summary>
		private string ProcessingLog
		{
			get
			{
				return m_strProcessingLog;
			}
			set
			{
				m_strProcessingLog = value;
			}
		}

		#endregion
		#region Status

		/// <summary>
		/// 
		/// </summary>
		private PostProcessingProStatus Status
		{
			get
			{
				return m_status;
			}
			set
			{
				m_status = value;
				// Processing and ProcessingActions both set Processing to true, so either kind of
				// run locks the same controls; Ready unlocks them.
				switch (value)
				{
					case PostProcessingProStatus.Processing:

						Processing						= true;
						sbpStatus.Text					= "Processing";
						break;

					case PostProcessingProStatus.ProcessingActions:
						
						Processing						= true;
						sbpStatus.Text					= "Processing Actions";
						break;
					
					case PostProcessingProStatus.Ready:

						Processing						= false;
						sbpStatus.Text					= "Ready";
						break;
				}

				// Invalidating the status bar makes it raise DrawItem again, which repaints the
				// owner-drawn colour panel red or green for the new Processing value.
				statusBar.Invalidate();
			}
		}

		#endregion

		#endregion

		#region Controls

		private System.Windows.Forms.Panel pnlOutputWindow;
		private System.Windows.Forms.Splitter splHorizontal;
		private System.Windows.Forms.Panel pnlTop;
		private System.Windows.Forms.Panel pnlProcessingList;
		private System.Windows.Forms.Button btnCollapseAll;
		private System.Windows.Forms.Button btnExpandAll;
		private System.Windows.Forms.Panel pnlAvailableDirectories;
		private System.Windows.Forms.Label lblAvailableDirectories;
		private System.Windows.Forms.RichTextBox rtbOutputWindow;
		private System.Windows.Forms.Label lblOutputWindow;
		private System.Windows.Forms.TreeView tvwProcessingList;
		private System.Windows.Forms.ContextMenu ctxActionSet;
		private System.Windows.Forms.ContextMenu ctxFilter;
		private System.Windows.Forms.ContextMenu ctxConfiguration;
		private System.Windows.Forms.ContextMenu ctxDestination;
		private System.Windows.Forms.ContextMenu ctxSource;
		private System.Windows.Forms.MenuItem ctxConfigurationSelectConfiguration;
		private System.Windows.Forms.OpenFileDialog ofdCASConfiguration;
		private System.Windows.Forms.MenuItem ctxConfigurationDefault;
		private System.Windows.Forms.MenuItem ctxConfigurationApplyToAll;
		private System.Windows.Forms.MenuItem ctxConfigurationCASConfigurationPro;
		private System.Windows.Forms.MenuItem ctxActionSetDefault;
		private System.Windows.Forms.MenuItem ctxActionSetAvailableActionSets;
		private System.Windows.Forms.MenuItem ctxActionSetApplyToAll;
		private System.Windows.Forms.MenuItem ctxDestinationDefault;
		private System.Windows.Forms.MenuItem ctxDestinationSelectDestination;
		private System.Windows.Forms.MenuItem ctxDestinationApplyToAll;
		private System.Windows.Forms.MenuItem ctxFilterDefault;
		private System.Windows.Forms.MenuItem ctxFilterAvailableFilter;
		private System.Windows.Forms.MenuItem ctxFilterApplyToAll;
		private System.Windows.Forms.MenuItem ctxSourceDelete;
		private System.Windows.Forms.MenuItem menuConfigure;
		private System.Windows.Forms.MenuItem menuConfigureDataSetDefinitions;
		private System.Windows.Forms.MenuItem menuConfigureFilterDefinitions;
		private System.Windows.Forms.MenuItem menuConfigureActionSetDefinitions;
		private System.Windows.Forms.MenuItem menuConfigureCASConfigurationPro;
		private System.Windows.Forms.MenuItem menuConfigureCalculationReferences;
		private System.Windows.Forms.MenuItem menuToolsOptions;
		private System.Windows.Forms.MenuItem menuItem5;
		private System.Windows.Forms.MenuItem menuItem7;
		private System.Windows.Forms.MenuItem menuReports;
		private System.Windows.Forms.MenuItem menuTools;
		private System.Windows.Forms.MenuItem menuConfigureUserDefinedCalculations;
		private System.Windows.Forms.MenuItem menuReportsNodeReports;
		private System.Windows.Forms.MenuItem menuReportsPostProcessingProLog;
		private System.Windows.Forms.MenuItem menuReportsDataSetsReport;
		private System.Windows.Forms.MenuItem menuReportsFiltersReport;
		private System.Windows.Forms.MenuItem menuReportsActionSetsReport;
		private System.Windows.Forms.MenuItem menuToolsCAS;
		private System.Windows.Forms.MenuItem menuToolsDSPPlot;
		private System.Windows.Forms.MenuItem menuToolsCASDataPresenterPro;
		private System.Windows.Forms.MenuItem menuItem6;
		private System.Windows.Forms.MenuItem menuToolsEditTools;
		private System.Windows.Forms.MenuItem menuToolsParameterNames;
		private System.Windows.Forms.MenuItem menuToolsUnitConversions;
		private System.Windows.Forms.MenuItem menuProcess;
		private System.Windows.Forms.MenuItem menuProcessStartProcessing;
		private System.Windows.Forms.MenuItem menuProcessStopProcessing;
		private System.Windows.Forms.MenuItem menuItem14;
		private System.Windows.Forms.MenuItem menuProcessStartActionsOnly;
		private System.Windows.Forms.MenuItem menuProcessStopActionsOnly;
		private System.Windows.Forms.MenuItem menuItem2;
		private System.Windows.Forms.MenuItem menuViewExpandProcessingList;
		private System.Windows.Forms.MenuItem menuViewCollapseProcessingList;
		private QUATETRA.Datasets.CDatasetTree dtAvailableDirectories;
		private System.Windows.Forms.ContextMenu ctxOutputWindow;
		private System.Windows.Forms.MenuItem ctxOutputWindowClear;
		private System.Windows.Forms.StatusBarPanel sbpStatus;
		private System.Windows.Forms.StatusBarPanel sbpColor;
		private System.Windows.Forms.Label lblProcessingList;
		private System.Windows.Forms.ToolBarButton tbbDataSets;
		private System.Windows.Forms.ToolBarButton tbbFilters;
		private System.Windows.Forms.ToolBarButton tbbUserDefinedCalculations;
		private System.Windows.Forms.ToolBarButton tbbCASConfigurationPro;
		private System.Windows.Forms.ToolBarButton tbbSeparator1;
		private System.Windows.Forms.ToolBarButton tbbProcess;
		private System.Windows.Forms.ToolBarButton tbbProcessActions;
		private System.Windows.Forms.ToolBarButton tbbSeparator2;
		private System.Windows.Forms.ToolBarButton tbbStop;
		private System.Windows.Forms.ToolBarButton tbbActionSets;
		private System.Windows.Forms.Splitter splVerticalLeft;
		private System.Windows.Forms.Button btnRemove;
		private System.Windows.Forms.Button btnAdd;
		private System.Windows.Forms.ImageList imlStatusBar;
		private System.Windows.Forms.MenuItem ctxSourceNodeReports;
		private System.Windows.Forms.FolderBrowserDialog fbdDestination;
		private System.Windows.Forms.MenuItem menuConfigureSeparator1;
		private System.Windows.Forms.HelpProvider helpProvider1;
		private System.ComponentModel.IContainer components;

		#endregion

		#region Construction

		/// <summary>
		/// 
		/// </summary>
		public CPostProcessingProForm() : base()
		{
			// The order below matters: Filters needs Calculations, ActionSets needs
			// ActionReferences, the directory tree needs Datasets, and ProcessingList must exist
			// before anything calls UpdateControls. Any exception stops the remaining steps and is
			// shown in a message box, so the form can still open partly set up.
			try
			{
				//
				// Copy System Files to Data Directory
				//	-move from QUATETRA
				//
				bool bUpdated	= UpdateSystemFolder();


				//
				// Required for Windows Form Designer support
				//
				InitializeComponent();

				//
				// Setup Common Data
				//
				ApplicationSettings								= new CPostProcessingProApplicationSettings();
				// The version parts go into the shared settings object, which other dialogs such
				// as the options form read.
				ApplicationSettings.Name						= APPLICATION_TITLE;
				ApplicationSettings.Version.Major				= VERSION_MAJOR;
				ApplicationSettings.Version.Minor				= VERSION_MINOR;
				ApplicationSettings.Version.Revision			= VERSION_REVISION;
				ApplicationSettings.Version.Build				= VERSION_BETA;
				ApplicationSettings.Icon						= Icon;
				ApplicationSettings.Bitmap						= new Bitmap(GetType(),"Bitmaps.SplashScreen.JPG");
				ApplicationSettings.CopyrightInformation		= "©2003-2018, A && D Technology, Inc.";

				System.Reflection.Assembly	Executing			= typeof(CPostProcessingProForm).Assembly;
				System.Reflection.Assembly	This				= System.Reflection.Assembly.GetExecutingAssembly();
				
				object[] attributes								= Executing.GetCustomAttributes(typeof(System.Reflection.AssemblyCopyrightAttribute),true);
				if (attributes.Length > 0)
				{
					ApplicationSettings.CopyrightInformation	= ((System.Reflection.AssemblyCopyrightAttribute)attributes[0]).Copyright;
				}

				// Set before BeginConstruct and before any control update, because UpdateControls
				// and UpdateProcessingList read ProcessingList and would throw on null.
				ProcessingList									= new CProcessingNodeCollection();

				//
				// Begin Construction by Base Class
				//
				BeginConstruct();


				//
				// Setup Calculations
				//
				SplashScreen.Status								= "Loading Calculations...";
				Calculations									= new CCalculations();
				// A failed load only shows a message; Calculations is still used afterwards with
				// whatever the load left in it.
				if (Calculations.Load(new CPPPSystem32Path().Path + "QUATETRA.Calculations.xml") != true)
				{
					MessageBox.Show(this,"Error reading calculations file","File Error",MessageBoxButtons.OK,MessageBoxIcon.Error);
				}
				else
				{
					// bUpdated is true only when files were copied over from the old folder at
					// startup; the calculations are then saved straight back to the same file.
					if (bUpdated)
					{
						Calculations.Save(new CPPPSystem32Path().Path + "QUATETRA.Calculations.xml");
					}
				}
				// Refresh runs whether or not the load succeeded.
				Calculations.Refresh();


				//
				// Setup CalcSets
				//
				SplashScreen.Status								= "Loading CalcSets...";
				Filters											= new CFilterCollection();
				// The calc sets are linked to the calculations before loading, so the load can
				// resolve its references against them.
				Filters.CalculationReferences					= Calculations;
				if (Filters.Load(new CPPPSystem32Path().Path + "QUATETRA.CalcSets.xml") != true)
				{
					MessageBox.Show(this,"Error reading filters file","File Error",MessageBoxButtons.OK,MessageBoxIcon.Error);
				}					

				//
				// Hide CAS Configuration Pro
				//
				menuConfigureCASConfigurationPro.Visible	= false;
				// These menu items and toolbar buttons are hidden but still wired to their
				// handlers; the toolbar dispatcher and the double-click handler can still reach
				// some of the same code.
				menuConfigureCalculationReferences.Visible	= false;
				menuConfigureSeparator1.Visible				= false;
				menuConfigureUserDefinedCalculations.Visible= false;
				menuProcessStartActionsOnly.Visible			= false;
				menuItem14.Visible							= false;
				tbbCASConfigurationPro.Visible				= false;
				tbbUserDefinedCalculations.Visible			= false;
				tbbProcessActions.Visible					= false;
				ctxConfigurationCASConfigurationPro.Visible	= false;
				menuToolsCAS.Visible						= false;
				menuToolsDSPPlot.Visible					= false;
				menuToolsCASDataPresenterPro.Visible		= false;


				//
				// Setup Tools
				//
				SplashScreen.Status								= "Loading Tools...";
				// The tools load result is not checked; UpdateTools then lists whatever was loaded
				// in the Tools menu.
				Tools											= new CToolCollection();
				Tools.Load(new CPPPSystem32Path().Path + "Tools.xml");
				UpdateTools();


				//
				// Setup DataSets
				//
				SplashScreen.Status								= "Loading DataSets...";
				Datasets										= new CDatasetCollection();
				// As with the other files, a failed load shows a message and construction goes on
				// with the collection as it stands.
				if (Datasets.Load(new CPPPSystem32Path().Path + "QUATETRA.DataSets.xml") != true)
				{
					MessageBox.Show(this,"Error reading DataSets file","File Error",MessageBoxButtons.OK,MessageBoxIcon.Error);
				}					
				// The action references are built and refreshed before the action sets load, so
				// the load below can use them.
				ActionReferences								= new CActionReferenceCollection();
				ActionReferences.Refresh();


				//
				// Setup ActionSets
				//
				SplashScreen.Status								= "Loading ActionSets...";
				ActionSets										= new CActionSetCollection();
				// Unlike the calculation and calc set loads, ActionSets.Load and Units.Load take
				// no file path here.
				ActionSets.ActionReferences						= ActionReferences;
				if (ActionSets.Load() != true)
				{
					MessageBox.Show(this,"Error reading ActionSets file","File Error",MessageBoxButtons.OK,MessageBoxIcon.Error);
				}

				
				//
				// Setup Units
				//
				SplashScreen.Status								= "Loading Units...";
				// Units are passed into the CalcSet, ActionSet and user-defined calculation
				// dialogs and into every processing run.
				Units											= new CUnits();
				if (Units.Load() != true)
				{
					MessageBox.Show(this,"Error reading units file","File Error",MessageBoxButtons.OK,MessageBoxIcon.Error);
				}


				//
				// Update Available Directories
				//
				dtAvailableDirectories.DatasetCollection			= Datasets;
				// The tree is given the loaded data sets and the remote-drive choice, then filled;
				// /noremote later sets ShowRemoteDrives to false again and refills it.
				dtAvailableDirectories.ShowRemoteDrives				= PostProcessingProApplicationSettings.ShowRemoteDrives && m_bShowRemoteDrives2;
				dtAvailableDirectories.UpdateAll();


				//
				// Load ProcessingLog
				//
				SplashScreen.Status								= "Loading Processing Log...";
				// The log starts empty on every launch; OpenPostProcessingLog, which reads a saved
				// log, is not called here.
				ProcessingLog									= "";


				//
				// Setup Help Provider
				//
				helpProvider1.HelpNamespace						= Application.StartupPath+"\\"+APPLICATION_TITLE+".chm";
				


				//
				// Setup Data
				//
				Processing										= false;
				// Setting Status to Ready also sets Processing to false, sets the status text and
				// repaints the colour panel.
				Status											= PostProcessingProStatus.Ready;

				// End Construction by Base Class
				EndConstruct();

			}
			catch(Exception exception)
			{
				// This message box has no owner, because the form may not be fully built when the
				// exception is thrown.
				MessageBox.Show("Please copy this information and report this incident to WelreNor, Inc.\n\n" + exception.Message + "\n" + exception.StackTrace,"Exception Caught.",MessageBoxButtons.OK,MessageBoxIcon.Error);
			}

		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			// Only the designer container is disposed here; the loaded collections are left to the
			// garbage collector.
			if( disposing )
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}


		#endregion
		#region Designer Code (Do Not Modify)

		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(CPostProcessingProForm));
			QUATETRA.Datasets.CDatasetCollection dataset1 = new QUATETRA.Datasets.CDatasetCollection();
			this.pnlOutputWindow = new System.Windows.Forms.Panel();
			this.lblOutputWindow = new System.Windows.Forms.Label();
			this.rtbOutputWindow = new System.Windows.Forms.RichTextBox();
			this.ctxOutputWindow = new System.Windows.Forms.ContextMenu();
			this.ctxOutputWindowClear = new System.Windows.Forms.MenuItem();
			this.splHorizontal = new System.Windows.Forms.Splitter();
			this.pnlTop = new System.Windows.Forms.Panel();
			this.pnlProcessingList = new System.Windows.Forms.Panel();
			this.btnRemove = new System.Windows.Forms.Button();
			this.btnAdd = new System.Windows.Forms.Button();
			this.btnCollapseAll = new System.Windows.Forms.Button();
			this.btnExpandAll = new System.Windows.Forms.Button();
			this.lblProcessingList = new System.Windows.Forms.Label();
			this.tvwProcessingList = new System.Windows.Forms.TreeView();
			this.splVerticalLeft = new System.Windows.Forms.Splitter();
			this.pnlAvailableDirectories = new System.Windows.Forms.Panel();
			this.dtAvailableDirectories = new QUATETRA.Datasets.CDatasetTree();
			this.lblAvailableDirectories = new System.Windows.Forms.Label();
			this.ctxActionSet = new System.Windows.Forms.ContextMenu();
			this.ctxActionSetDefault = new System.Windows.Forms.MenuItem();
			this.ctxActionSetAvailableActionSets = new System.Windows.Forms.MenuItem();
			this.ctxActionSetApplyToAll = new System.Windows.Forms.MenuItem();
			this.ctxFilter = new System.Windows.Forms.ContextMenu();
			this.ctxFilterDefault = new System.Windows.Forms.MenuItem();
			this.ctxFilterAvailableFilter = new System.Windows.Forms.MenuItem();
			this.ctxFilterApplyToAll = new System.Windows.Forms.MenuItem();
			this.ctxConfiguration = new System.Windows.Forms.ContextMenu();
			this.ctxConfigurationDefault = new System.Windows.Forms.MenuItem();
			this.ctxConfigurationSelectConfiguration = new System.Windows.Forms.MenuItem();
			this.ctxConfigurationCASConfigurationPro = new System.Windows.Forms.MenuItem();
			this.ctxConfigurationApplyToAll = new System.Windows.Forms.MenuItem();
			this.ctxDestination = new System.Windows.Forms.ContextMenu();
			this.ctxDestinationDefault = new System.Windows.Forms.MenuItem();
			this.ctxDestinationSelectDestination = new System.Windows.Forms.MenuItem();
			this.ctxDestinationApplyToAll = new System.Windows.Forms.MenuItem();
			this.ctxSource = new System.Windows.Forms.ContextMenu();
			this.ctxSourceNodeReports = new System.Windows.Forms.MenuItem();
			this.ctxSourceDelete = new System.Windows.Forms.MenuItem();
			this.ofdCASConfiguration = new System.Windows.Forms.OpenFileDialog();
			this.menuConfigure = new System.Windows.Forms.MenuItem();
			this.menuConfigureDataSetDefinitions = new System.Windows.Forms.MenuItem();
			this.menuConfigureFilterDefinitions = new System.Windows.Forms.MenuItem();
			this.menuConfigureActionSetDefinitions = new System.Windows.Forms.MenuItem();
			this.menuConfigureCASConfigurationPro = new System.Windows.Forms.MenuItem();
			this.menuConfigureSeparator1 = new System.Windows.Forms.MenuItem();
			this.menuConfigureUserDefinedCalculations = new System.Windows.Forms.MenuItem();
			this.menuConfigureCalculationReferences = new System.Windows.Forms.MenuItem();
			this.menuToolsOptions = new System.Windows.Forms.MenuItem();
			this.menuReports = new System.Windows.Forms.MenuItem();
			this.menuReportsNodeReports = new System.Windows.Forms.MenuItem();
			this.menuItem5 = new System.Windows.Forms.MenuItem();
			this.menuReportsPostProcessingProLog = new System.Windows.Forms.MenuItem();
			this.menuItem7 = new System.Windows.Forms.MenuItem();
			this.menuReportsDataSetsReport = new System.Windows.Forms.MenuItem();
			this.menuReportsFiltersReport = new System.Windows.Forms.MenuItem();
			this.menuReportsActionSetsReport = new System.Windows.Forms.MenuItem();
			this.menuTools = new System.Windows.Forms.MenuItem();
			this.menuToolsEditTools = new System.Windows.Forms.MenuItem();
			this.menuToolsParameterNames = new System.Windows.Forms.MenuItem();
			this.menuToolsUnitConversions = new System.Windows.Forms.MenuItem();
			this.menuItem6 = new System.Windows.Forms.MenuItem();
			this.menuToolsCAS = new System.Windows.Forms.MenuItem();
			this.menuToolsDSPPlot = new System.Windows.Forms.MenuItem();
			this.menuToolsCASDataPresenterPro = new System.Windows.Forms.MenuItem();
			this.menuProcess = new System.Windows.Forms.MenuItem();
			this.menuProcessStartProcessing = new System.Windows.Forms.MenuItem();
			this.menuProcessStartActionsOnly = new System.Windows.Forms.MenuItem();
			this.menuItem14 = new System.Windows.Forms.MenuItem();
			this.menuProcessStopProcessing = new System.Windows.Forms.MenuItem();
			this.menuProcessStopActionsOnly = new System.Windows.Forms.MenuItem();
			this.menuItem2 = new System.Windows.Forms.MenuItem();
			this.menuViewExpandProcessingList = new System.Windows.Forms.MenuItem();
			this.menuViewCollapseProcessingList = new System.Windows.Forms.MenuItem();
			this.sbpStatus = new System.Windows.Forms.StatusBarPanel();
			this.sbpColor = new System.Windows.Forms.StatusBarPanel();
			this.tbbDataSets = new System.Windows.Forms.ToolBarButton();
			this.tbbFilters = new System.Windows.Forms.ToolBarButton();
			this.tbbActionSets = new System.Windows.Forms.ToolBarButton();
			this.tbbUserDefinedCalculations = new System.Windows.Forms.ToolBarButton();
			this.tbbCASConfigurationPro = new System.Windows.Forms.ToolBarButton();
			this.tbbSeparator1 = new System.Windows.Forms.ToolBarButton();
			this.tbbProcess = new System.Windows.Forms.ToolBarButton();
			this.tbbProcessActions = new System.Windows.Forms.ToolBarButton();
			this.tbbSeparator2 = new System.Windows.Forms.ToolBarButton();
			this.tbbStop = new System.Windows.Forms.ToolBarButton();
			this.imlStatusBar = new System.Windows.Forms.ImageList(this.components);
			this.fbdDestination = new System.Windows.Forms.FolderBrowserDialog();
			this.helpProvider1 = new System.Windows.Forms.HelpProvider();
			this.pnlAll.SuspendLayout();
			this.pnlOutputWindow.SuspendLayout();
			this.pnlTop.SuspendLayout();
			this.pnlProcessingList.SuspendLayout();
			this.pnlAvailableDirectories.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.sbpStatus)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.sbpColor)).BeginInit();
			this.SuspendLayout();
			// 
			// mainMenu
			// 
			this.mainMenu.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
            this.menuConfigure,
            this.menuProcess,
            this.menuReports,
            this.menuTools});
			// 
			// toolBar
			// 
			this.toolBar.Buttons.AddRange(new System.Windows.Forms.ToolBarButton[] {
            this.tbbSeparator1,
            this.tbbDataSets,
            this.tbbFilters,
            this.tbbActionSets,
            this.tbbUserDefinedCalculations,
            this.tbbCASConfigurationPro,
            this.tbbSeparator2,
            this.tbbProcess,
            this.tbbProcessActions,
            this.tbbStop});
			this.toolBar.ButtonSize = new System.Drawing.Size(23, 22);
			this.toolBar.Size = new System.Drawing.Size(742, 28);
			this.toolBar.ButtonClick += new System.Windows.Forms.ToolBarButtonClickEventHandler(this.toolBar_Click);
			// 
			// statusBar
			// 
			this.statusBar.Location = new System.Drawing.Point(0, 480);
			this.statusBar.Panels.AddRange(new System.Windows.Forms.StatusBarPanel[] {
            this.sbpStatus,
            this.sbpColor});
			this.statusBar.ShowPanels = true;
			this.statusBar.DrawItem += new System.Windows.Forms.StatusBarDrawItemEventHandler(this.statusBar_DrawItem);
			// 
			// menuView
			// 
			this.menuView.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
            this.menuItem2,
            this.menuViewExpandProcessingList,
            this.menuViewCollapseProcessingList});
			// 
			// menuHelp
			// 
			this.menuHelp.Index = 6;
			this.menuHelpContents.Click += new System.EventHandler(this.menuHelpContents_Click);
			this.menuHelpIndex.Click += new System.EventHandler(this.menuHelpIndex_Click);
			this.menuHelpSearch.Click += new System.EventHandler(this.menuHelpSearch_Click);
			// 
			// menuFilePrintPreview
			// 
			this.menuFilePrintPreview.Visible = false;
			// 
			// imlToolBar
			// 
			this.imlToolBar.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imlToolBar.ImageStream")));
			this.imlToolBar.Images.SetKeyName(0, "");
			this.imlToolBar.Images.SetKeyName(1, "");
			this.imlToolBar.Images.SetKeyName(2, "");
			this.imlToolBar.Images.SetKeyName(3, "");
			this.imlToolBar.Images.SetKeyName(4, "");
			this.imlToolBar.Images.SetKeyName(5, "");
			this.imlToolBar.Images.SetKeyName(6, "");
			this.imlToolBar.Images.SetKeyName(7, "");
			this.imlToolBar.Images.SetKeyName(8, "");
			this.imlToolBar.Images.SetKeyName(9, "");
			this.imlToolBar.Images.SetKeyName(10, "");
			this.imlToolBar.Images.SetKeyName(11, "");
			this.imlToolBar.Images.SetKeyName(12, "");
			this.imlToolBar.Images.SetKeyName(13, "");
			this.imlToolBar.Images.SetKeyName(14, "4.bmp");
			// 
			// sfdConfiguration
			// 
			this.sfdConfiguration.DefaultExt = "*.PPPConfiguration.xml";
			this.sfdConfiguration.FileName = "";
			this.sfdConfiguration.Filter = "Post Processing Pro Files (*.PPPConfiguration.xml)|*.PPPConfiguration.xml|All F" +
				"iles (*.*)|*.*";
			// 
			// printDialog
			// 
			this.printDialog.AllowPrintToFile = false;
			// 
			// pnlAll
			// 
			this.pnlAll.Controls.Add(this.pnlTop);
			this.pnlAll.Controls.Add(this.splHorizontal);
			this.pnlAll.Controls.Add(this.pnlOutputWindow);
			this.pnlAll.Location = new System.Drawing.Point(0, 28);
			this.pnlAll.Size = new System.Drawing.Size(742, 452);
			// 
			// ofdConfiguration
			// 
			this.ofdConfiguration.DefaultExt = "*.ppp";
			this.ofdConfiguration.Filter = "Post Processing Pro Files (*.PPPConfiguration.xml)|*.PPPConfiguration.xml|All F" +
				"iles (*.*)|*.*";
			// 
			// pnlOutputWindow
			// 
			this.pnlOutputWindow.Controls.Add(this.lblOutputWindow);
			this.pnlOutputWindow.Controls.Add(this.rtbOutputWindow);
			this.pnlOutputWindow.Dock = System.Windows.Forms.DockStyle.Bottom;
			this.pnlOutputWindow.Location = new System.Drawing.Point(0, 324);
			this.pnlOutputWindow.Name = "pnlOutputWindow";
			this.pnlOutputWindow.Padding = new System.Windows.Forms.Padding(0, 20, 0, 0);
			this.pnlOutputWindow.Size = new System.Drawing.Size(742, 128);
			this.pnlOutputWindow.TabIndex = 0;
			// 
			// lblOutputWindow
			// 
			this.lblOutputWindow.Location = new System.Drawing.Point(4, 4);
			this.lblOutputWindow.Name = "lblOutputWindow";
			this.lblOutputWindow.Size = new System.Drawing.Size(120, 16);
			this.lblOutputWindow.TabIndex = 2;
			this.lblOutputWindow.Text = "Output Window";
			// 
			// rtbOutputWindow
			// 
			this.rtbOutputWindow.ContextMenu = this.ctxOutputWindow;
			this.rtbOutputWindow.Cursor = System.Windows.Forms.Cursors.Default;
			this.rtbOutputWindow.Dock = System.Windows.Forms.DockStyle.Fill;
			this.rtbOutputWindow.Font = new System.Drawing.Font("Courier New", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.rtbOutputWindow.Location = new System.Drawing.Point(0, 20);
			this.rtbOutputWindow.Name = "rtbOutputWindow";
			this.rtbOutputWindow.ReadOnly = true;
			this.rtbOutputWindow.Size = new System.Drawing.Size(742, 108);
			this.rtbOutputWindow.TabIndex = 0;
			this.rtbOutputWindow.Text = "";
			this.rtbOutputWindow.WordWrap = false;
			this.rtbOutputWindow.Enter += new System.EventHandler(this.rtbOutputWindow_Enter);
			this.rtbOutputWindow.Leave += new System.EventHandler(this.rtbOutputWindow_Leave);
			// 
			// ctxOutputWindow
			// 
			this.ctxOutputWindow.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
            this.ctxOutputWindowClear});
			// 
			// ctxOutputWindowClear
			// 
			this.ctxOutputWindowClear.Index = 0;
			this.ctxOutputWindowClear.Text = "Clear";
			this.ctxOutputWindowClear.Click += new System.EventHandler(this.ctxOutputWindowClear_Click);
			// 
			// splHorizontal
			// 
			this.splHorizontal.Dock = System.Windows.Forms.DockStyle.Bottom;
			this.splHorizontal.Location = new System.Drawing.Point(0, 321);
			this.splHorizontal.Name = "splHorizontal";
			this.splHorizontal.Size = new System.Drawing.Size(742, 3);
			this.splHorizontal.TabIndex = 1;
			this.splHorizontal.TabStop = false;
			// 
			// pnlTop
			// 
			this.pnlTop.Controls.Add(this.pnlProcessingList);
			this.pnlTop.Controls.Add(this.splVerticalLeft);
			this.pnlTop.Controls.Add(this.pnlAvailableDirectories);
			this.pnlTop.Dock = System.Windows.Forms.DockStyle.Fill;
			this.pnlTop.Location = new System.Drawing.Point(0, 0);
			this.pnlTop.Name = "pnlTop";
			this.pnlTop.Size = new System.Drawing.Size(742, 321);
			this.pnlTop.TabIndex = 2;
			// 
			// pnlProcessingList
			// 
			this.pnlProcessingList.Controls.Add(this.btnRemove);
			this.pnlProcessingList.Controls.Add(this.btnAdd);
			this.pnlProcessingList.Controls.Add(this.btnCollapseAll);
			this.pnlProcessingList.Controls.Add(this.btnExpandAll);
			this.pnlProcessingList.Controls.Add(this.lblProcessingList);
			this.pnlProcessingList.Controls.Add(this.tvwProcessingList);
			this.pnlProcessingList.Dock = System.Windows.Forms.DockStyle.Fill;
			this.pnlProcessingList.Location = new System.Drawing.Point(268, 0);
			this.pnlProcessingList.Name = "pnlProcessingList";
			this.pnlProcessingList.Padding = new System.Windows.Forms.Padding(0, 20, 0, 0);
			this.pnlProcessingList.Size = new System.Drawing.Size(474, 321);
			this.pnlProcessingList.TabIndex = 2;
			// 
			// btnRemove
			// 
			this.btnRemove.Location = new System.Drawing.Point(4, 52);
			this.btnRemove.Name = "btnRemove";
			this.btnRemove.Size = new System.Drawing.Size(75, 23);
			this.btnRemove.TabIndex = 5;
			this.btnRemove.Text = "<-- &Remove";
			this.btnRemove.Click += new System.EventHandler(this.btnRemove_Click);
			// 
			// btnAdd
			// 
			this.btnAdd.Location = new System.Drawing.Point(4, 24);
			this.btnAdd.Name = "btnAdd";
			this.btnAdd.Size = new System.Drawing.Size(75, 23);
			this.btnAdd.TabIndex = 4;
			this.btnAdd.Text = "&Add -->";
			this.btnAdd.Click += new System.EventHandler(this.btnAdd_Click);
			// 
			// btnCollapseAll
			// 
			this.btnCollapseAll.Location = new System.Drawing.Point(228, 4);
			this.btnCollapseAll.Name = "btnCollapseAll";
			this.btnCollapseAll.Size = new System.Drawing.Size(16, 16);
			this.btnCollapseAll.TabIndex = 3;
			this.btnCollapseAll.Text = "-";
			this.btnCollapseAll.Click += new System.EventHandler(this.btnCollapseAll_Click);
			// 
			// btnExpandAll
			// 
			this.btnExpandAll.Location = new System.Drawing.Point(208, 4);
			this.btnExpandAll.Name = "btnExpandAll";
			this.btnExpandAll.Size = new System.Drawing.Size(16, 16);
			this.btnExpandAll.TabIndex = 2;
			this.btnExpandAll.Text = "+";
			this.btnExpandAll.Click += new System.EventHandler(this.btnExpandAll_Click);
			// 
			// lblProcessingList
			// 
			this.lblProcessingList.Location = new System.Drawing.Point(84, 4);
			this.lblProcessingList.Name = "lblProcessingList";
			this.lblProcessingList.Size = new System.Drawing.Size(120, 16);
			this.lblProcessingList.TabIndex = 1;
			this.lblProcessingList.Text = "Directories To Process";
			// 
			// tvwProcessingList
			// 
			this.tvwProcessingList.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
						| System.Windows.Forms.AnchorStyles.Left) 
						| System.Windows.Forms.AnchorStyles.Right)));
			this.tvwProcessingList.HideSelection = false;
			this.tvwProcessingList.ImageIndex = 0;
			this.tvwProcessingList.ImageList = this.imlToolBar;
			this.tvwProcessingList.Location = new System.Drawing.Point(84, 20);
			this.tvwProcessingList.Name = "tvwProcessingList";
			this.tvwProcessingList.SelectedImageIndex = 0;
			this.tvwProcessingList.Size = new System.Drawing.Size(390, 301);
			this.tvwProcessingList.TabIndex = 0;
			this.tvwProcessingList.AfterCollapse += new System.Windows.Forms.TreeViewEventHandler(this.tvwProcessingList_AfterCollapse);
			this.tvwProcessingList.AfterExpand += new System.Windows.Forms.TreeViewEventHandler(this.tvwProcessingList_AfterExpand);
			this.tvwProcessingList.AfterSelect += new System.Windows.Forms.TreeViewEventHandler(this.tvwProcessingList_AfterSelect);
			this.tvwProcessingList.DoubleClick += new System.EventHandler(this.tvwProcessingList_DoubleClick);
			this.tvwProcessingList.Enter += new System.EventHandler(this.tvwProcessingList_Enter);
			this.tvwProcessingList.Leave += new System.EventHandler(this.tvwProcessingList_Leave);
			this.tvwProcessingList.MouseDown += new System.Windows.Forms.MouseEventHandler(this.tvwProcessingList_MouseDown);
			// 
			// splVerticalLeft
			// 
			this.splVerticalLeft.Location = new System.Drawing.Point(264, 0);
			this.splVerticalLeft.Name = "splVerticalLeft";
			this.splVerticalLeft.Size = new System.Drawing.Size(4, 321);
			this.splVerticalLeft.TabIndex = 1;
			this.splVerticalLeft.TabStop = false;
			// 
			// pnlAvailableDirectories
			// 
			this.pnlAvailableDirectories.Controls.Add(this.dtAvailableDirectories);
			this.pnlAvailableDirectories.Controls.Add(this.lblAvailableDirectories);
			this.pnlAvailableDirectories.Dock = System.Windows.Forms.DockStyle.Left;
			this.pnlAvailableDirectories.Location = new System.Drawing.Point(0, 0);
			this.pnlAvailableDirectories.Name = "pnlAvailableDirectories";
			this.pnlAvailableDirectories.Padding = new System.Windows.Forms.Padding(0, 20, 0, 0);
			this.pnlAvailableDirectories.Size = new System.Drawing.Size(264, 321);
			this.pnlAvailableDirectories.TabIndex = 0;
			// 
			// dtAvailableDirectories
			// 
			this.dtAvailableDirectories.DatasetCollection = dataset1;
			this.dtAvailableDirectories.Dock = System.Windows.Forms.DockStyle.Fill;
			this.dtAvailableDirectories.HideSelection = false;
			this.dtAvailableDirectories.ImageIndex = 0;
			this.dtAvailableDirectories.Location = new System.Drawing.Point(0, 20);
			this.dtAvailableDirectories.Name = "dtAvailableDirectories";
			this.dtAvailableDirectories.SelectedImageIndex = 0;
			this.dtAvailableDirectories.ShowDataSets = true;
			this.dtAvailableDirectories.ShowFileSystem = true;
			this.dtAvailableDirectories.ShowRemoteDrives = false;
			this.dtAvailableDirectories.Size = new System.Drawing.Size(264, 301);
			this.dtAvailableDirectories.TabIndex = 3;
			this.dtAvailableDirectories.AfterSelect += new System.Windows.Forms.TreeViewEventHandler(this.dtAvailableDirectories_AfterSelect);
			// 
			// lblAvailableDirectories
			// 
			this.lblAvailableDirectories.Location = new System.Drawing.Point(4, 4);
			this.lblAvailableDirectories.Name = "lblAvailableDirectories";
			this.lblAvailableDirectories.Size = new System.Drawing.Size(192, 16);
			this.lblAvailableDirectories.TabIndex = 2;
			this.lblAvailableDirectories.Text = "Available Directories";
			// 
			// ctxActionSet
			// 
			this.ctxActionSet.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
            this.ctxActionSetDefault,
            this.ctxActionSetAvailableActionSets,
            this.ctxActionSetApplyToAll});
			// 
			// ctxActionSetDefault
			// 
			this.ctxActionSetDefault.Index = 0;
			this.ctxActionSetDefault.Text = "&Default (None)";
			this.ctxActionSetDefault.Click += new System.EventHandler(this.ctxActionSetDefault_Click);
			// 
			// ctxActionSetAvailableActionSets
			// 
			this.ctxActionSetAvailableActionSets.Index = 1;
			this.ctxActionSetAvailableActionSets.Text = "&Available ActionSets...";
			this.ctxActionSetAvailableActionSets.Click += new System.EventHandler(this.ctxActionSetAvailableActionSets_Click);
			// 
			// ctxActionSetApplyToAll
			// 
			this.ctxActionSetApplyToAll.Index = 2;
			this.ctxActionSetApplyToAll.Text = "A&pply To All";
			this.ctxActionSetApplyToAll.Click += new System.EventHandler(this.ctxActionSetApplyToAll_Click);
			// 
			// ctxFilter
			// 
			this.ctxFilter.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
            this.ctxFilterDefault,
            this.ctxFilterAvailableFilter,
            this.ctxFilterApplyToAll});
			// 
			// ctxFilterDefault
			// 
			this.ctxFilterDefault.Index = 0;
			this.ctxFilterDefault.Text = "&Default";
			this.ctxFilterDefault.Click += new System.EventHandler(this.ctxFilterDefault_Click);
			// 
			// ctxFilterAvailableFilter
			// 
			this.ctxFilterAvailableFilter.Index = 1;
			this.ctxFilterAvailableFilter.Text = "&Available CalcSets...";
			this.ctxFilterAvailableFilter.Click += new System.EventHandler(this.ctxFilterAvailableFilter_Click);
			// 
			// ctxFilterApplyToAll
			// 
			this.ctxFilterApplyToAll.Index = 2;
			this.ctxFilterApplyToAll.Text = "A&pply To All";
			this.ctxFilterApplyToAll.Click += new System.EventHandler(this.ctxFilterApplyToAll_Click);
			// 
			// ctxConfiguration
			// 
			this.ctxConfiguration.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
            this.ctxConfigurationDefault,
            this.ctxConfigurationSelectConfiguration,
            this.ctxConfigurationCASConfigurationPro,
            this.ctxConfigurationApplyToAll});
			// 
			// ctxConfigurationDefault
			// 
			this.ctxConfigurationDefault.Index = 0;
			this.ctxConfigurationDefault.Text = "&Default";
			this.ctxConfigurationDefault.Click += new System.EventHandler(this.ctxConfigurationDefault_Click);
			// 
			// ctxConfigurationSelectConfiguration
			// 
			this.ctxConfigurationSelectConfiguration.Index = 1;
			this.ctxConfigurationSelectConfiguration.Text = "&Select Configuration...";
			this.ctxConfigurationSelectConfiguration.Click += new System.EventHandler(this.ctxConfigurationSelectConfiguration_Click);
			// 
			// ctxConfigurationCASConfigurationPro
			// 
			this.ctxConfigurationCASConfigurationPro.Index = 2;
			this.ctxConfigurationCASConfigurationPro.Text = "&CAS Configuration Pro...";
			this.ctxConfigurationCASConfigurationPro.Click += new System.EventHandler(this.ctxConfigurationCASConfigurationPro_Click);
			// 
			// ctxConfigurationApplyToAll
			// 
			this.ctxConfigurationApplyToAll.Index = 3;
			this.ctxConfigurationApplyToAll.Text = "A&pply To All";
			this.ctxConfigurationApplyToAll.Click += new System.EventHandler(this.ctxConfigurationApplyToAll_Click);
			// 
			// ctxDestination
			// 
			this.ctxDestination.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
            this.ctxDestinationDefault,
            this.ctxDestinationSelectDestination,
            this.ctxDestinationApplyToAll});
			// 
			// ctxDestinationDefault
			// 
			this.ctxDestinationDefault.Index = 0;
			this.ctxDestinationDefault.Text = "&Default (.\\Post)";
			this.ctxDestinationDefault.Click += new System.EventHandler(this.ctxDestinationDefault_Click);
			// 
			// ctxDestinationSelectDestination
			// 
			this.ctxDestinationSelectDestination.Index = 1;
			this.ctxDestinationSelectDestination.Text = "&Select Destination...";
			this.ctxDestinationSelectDestination.Click += new System.EventHandler(this.ctxDestinationSelectDestination_Click);
			// 
			// ctxDestinationApplyToAll
			// 
			this.ctxDestinationApplyToAll.Index = 2;
			this.ctxDestinationApplyToAll.Text = "A&pply To All";
			this.ctxDestinationApplyToAll.Click += new System.EventHandler(this.ctxDestinationApplyToAll_Click);
			// 
			// ctxSource
			// 
			this.ctxSource.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
            this.ctxSourceNodeReports,
            this.ctxSourceDelete});
			// 
			// ctxSourceNodeReports
			// 
			this.ctxSourceNodeReports.Index = 0;
			this.ctxSourceNodeReports.Text = "&Node Reports...";
			this.ctxSourceNodeReports.Click += new System.EventHandler(this.ctxSourceNodeReports_Click);
			// 
			// ctxSourceDelete
			// 
			this.ctxSourceDelete.Index = 1;
			this.ctxSourceDelete.Text = "&Delete";
			this.ctxSourceDelete.Click += new System.EventHandler(this.ctxSourceDelete_Click);
			// 
			// ofdCASConfiguration
			// 
			this.ofdCASConfiguration.DefaultExt = "*.CASConfiguration.xml";
			this.ofdCASConfiguration.Filter = "CAS Configurations (*.CASConfiguration.xml)|*.CASConfiguration.xml|Old CAS Conf" +
				"igurations (*.cpf)|*.cpf";
			this.ofdCASConfiguration.RestoreDirectory = true;
			this.ofdCASConfiguration.Title = "Select Configuration";
			// 
			// menuConfigure
			// 
			this.menuConfigure.Index = 2;
			this.menuConfigure.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
            this.menuConfigureDataSetDefinitions,
            this.menuConfigureFilterDefinitions,
            this.menuConfigureActionSetDefinitions,
            this.menuConfigureCASConfigurationPro,
            this.menuConfigureSeparator1,
            this.menuConfigureUserDefinedCalculations,
            this.menuConfigureCalculationReferences});
			this.menuConfigure.Text = "&Configure";
			// 
			// menuConfigureDataSetDefinitions
			// 
			this.menuConfigureDataSetDefinitions.Index = 0;
			this.menuConfigureDataSetDefinitions.Text = "&DataSet Definitions...";
			this.menuConfigureDataSetDefinitions.Click += new System.EventHandler(this.menuConfigureDataSetDefinitions_Click);
			// 
			// menuConfigureFilterDefinitions
			// 
			this.menuConfigureFilterDefinitions.Index = 1;
			this.menuConfigureFilterDefinitions.Text = "&CalcSet Definitions...";
			this.menuConfigureFilterDefinitions.Click += new System.EventHandler(this.menuConfigureFilterDefinitions_Click);
			// 
			// menuConfigureActionSetDefinitions
			// 
			this.menuConfigureActionSetDefinitions.Index = 2;
			this.menuConfigureActionSetDefinitions.Text = "&ActionSet Definitions...";
			this.menuConfigureActionSetDefinitions.Click += new System.EventHandler(this.menuConfigureActionSetDefinitions_Click);
			// 
			// menuConfigureCASConfigurationPro
			// 
			this.menuConfigureCASConfigurationPro.Index = 3;
			this.menuConfigureCASConfigurationPro.Text = "CA&S Configuration...";
			this.menuConfigureCASConfigurationPro.Click += new System.EventHandler(this.menuConfigureCASConfigurationPro_Click);
			// 
			// menuConfigureSeparator1
			// 
			this.menuConfigureSeparator1.Index = 4;
			this.menuConfigureSeparator1.Text = "-";
			// 
			// menuConfigureUserDefinedCalculations
			// 
			this.menuConfigureUserDefinedCalculations.Index = 5;
			this.menuConfigureUserDefinedCalculations.Text = "&User Defined Calculations...";
			this.menuConfigureUserDefinedCalculations.Click += new System.EventHandler(this.menuConfigureUserDefinedCalculations_Click);
			// 
			// menuConfigureCalculationReferences
			// 
			this.menuConfigureCalculationReferences.Index = 6;
			this.menuConfigureCalculationReferences.Text = "Ca&lculation References...";
			this.menuConfigureCalculationReferences.Click += new System.EventHandler(this.menuConfigureCalculationReferences_Click);
			// 
			// menuToolsOptions
			// 
			this.menuToolsOptions.Index = 3;
			this.menuToolsOptions.Text = "&Options...";
			this.menuToolsOptions.Click += new System.EventHandler(this.menuToolsOptions_Click);
			// 
			// menuReports
			// 
			this.menuReports.Index = 4;
			this.menuReports.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
            this.menuReportsNodeReports,
            this.menuItem5,
            this.menuReportsPostProcessingProLog,
            this.menuItem7,
            this.menuReportsDataSetsReport,
            this.menuReportsFiltersReport,
            this.menuReportsActionSetsReport});
			this.menuReports.Text = "&Reports";
			// 
			// menuReportsNodeReports
			// 
			this.menuReportsNodeReports.Index = 0;
			this.menuReportsNodeReports.Text = "&Node Reports...";
			this.menuReportsNodeReports.Click += new System.EventHandler(this.menuReportsNodeReports_Click);
			// 
			// menuItem5
			// 
			this.menuItem5.Index = 1;
			this.menuItem5.Text = "-";
			// 
			// menuReportsPostProcessingProLog
			// 
			this.menuReportsPostProcessingProLog.Index = 2;
			this.menuReportsPostProcessingProLog.Text = "P&ost Processing Pro Log...";
			this.menuReportsPostProcessingProLog.Click += new System.EventHandler(this.menuReportsPostProcessingProLog_Click);
			// 
			// menuItem7
			// 
			this.menuItem7.Index = 3;
			this.menuItem7.Text = "-";
			// 
			// menuReportsDataSetsReport
			// 
			this.menuReportsDataSetsReport.Index = 4;
			this.menuReportsDataSetsReport.Text = "Data S&ets Report...";
			this.menuReportsDataSetsReport.Click += new System.EventHandler(this.menuReportsDataSetsReport_Click);
			// 
			// menuReportsFiltersReport
			// 
			this.menuReportsFiltersReport.Index = 5;
			this.menuReportsFiltersReport.Text = "Ca&lc Sets Report...";
			this.menuReportsFiltersReport.Click += new System.EventHandler(this.menuReportsFiltersReport_Click);
			// 
			// menuReportsActionSetsReport
			// 
			this.menuReportsActionSetsReport.Index = 6;
			this.menuReportsActionSetsReport.Text = "&ActionSets Report...";
			this.menuReportsActionSetsReport.Click += new System.EventHandler(this.menuReportsActionSetsReport_Click);
			// 
			// menuTools
			// 
			this.menuTools.Index = 5;
			this.menuTools.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
            this.menuToolsEditTools,
            this.menuToolsParameterNames,
            this.menuToolsUnitConversions,
            this.menuToolsOptions});
			this.menuTools.Text = "&Tools";
			// 
			// menuToolsEditTools
			// 
			this.menuToolsEditTools.Index = 0;
			this.menuToolsEditTools.Text = "&Available Tools...";
			this.menuToolsEditTools.Click += new System.EventHandler(this.menuToolsEditTools_Click);
			// 
			// menuToolsParameterNames
			// 
			this.menuToolsParameterNames.Index = 1;
			this.menuToolsParameterNames.Text = "Parameter &Names...";
			this.menuToolsParameterNames.Click += new System.EventHandler(this.menuToolsParameterNames_Click);
			// 
			// menuToolsUnitConversions
			// 
			this.menuToolsUnitConversions.Index = 2;
			this.menuToolsUnitConversions.Text = "&Unit Conversions...";
			this.menuToolsUnitConversions.Click += new System.EventHandler(this.menuToolsUnitConversions_Click);
			// 
			// menuItem6
			// 
			this.menuItem6.Index = -1;
			this.menuItem6.Text = "-";
			// 
			// menuToolsCAS
			// 
			this.menuToolsCAS.Index = -1;
			this.menuToolsCAS.Text = "";
			// 
			// menuToolsDSPPlot
			// 
			this.menuToolsDSPPlot.Index = -1;
			this.menuToolsDSPPlot.Text = "";
			// 
			// menuToolsCASDataPresenterPro
			// 
			this.menuToolsCASDataPresenterPro.Index = -1;
			this.menuToolsCASDataPresenterPro.Text = "";
			// 
			// menuProcess
			// 
			this.menuProcess.Index = 3;
			this.menuProcess.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
            this.menuProcessStartProcessing,
            this.menuProcessStartActionsOnly,
            this.menuItem14,
            this.menuProcessStopProcessing});
			this.menuProcess.Text = "&Process";
			// 
			// menuProcessStartProcessing
			// 
			this.menuProcessStartProcessing.Index = 0;
			this.menuProcessStartProcessing.Shortcut = System.Windows.Forms.Shortcut.F5;
			this.menuProcessStartProcessing.Text = "&Start Processing";
			this.menuProcessStartProcessing.Click += new System.EventHandler(this.menuProcessStartProcessing_Click);
			// 
			// menuProcessStartActionsOnly
			// 
			this.menuProcessStartActionsOnly.Index = 1;
			this.menuProcessStartActionsOnly.Shortcut = System.Windows.Forms.Shortcut.AltF5;
			this.menuProcessStartActionsOnly.Text = "Start &Actions Only";
			this.menuProcessStartActionsOnly.Click += new System.EventHandler(this.menuProcessStartActionsOnly_Click);
			// 
			// menuItem14
			// 
			this.menuItem14.Index = 2;
			this.menuItem14.Text = "-";
			// 
			// menuProcessStopProcessing
			// 
			this.menuProcessStopProcessing.Index = 3;
			this.menuProcessStopProcessing.Shortcut = System.Windows.Forms.Shortcut.CtrlZ;
			this.menuProcessStopProcessing.Text = "St&op Processing";
			this.menuProcessStopProcessing.Click += new System.EventHandler(this.menuProcessStopProcessing_Click);
			// 
			// menuProcessStopActionsOnly
			// 
			this.menuProcessStopActionsOnly.Index = -1;
			this.menuProcessStopActionsOnly.Text = "Stop Actio&ns Only";
			this.menuProcessStopActionsOnly.Click += new System.EventHandler(this.menuProcessStopActionsOnly_Click);
			// 
			// menuItem2
			// 
			this.menuItem2.Index = 2;
			this.menuItem2.Text = "-";
			// 
			// menuViewExpandProcessingList
			// 
			this.menuViewExpandProcessingList.Index = 3;
			this.menuViewExpandProcessingList.Text = "&Expand Directories To Process";
			this.menuViewExpandProcessingList.Click += new System.EventHandler(this.menuViewExpandProcessingList_Click);
			// 
			// menuViewCollapseProcessingList
			// 
			this.menuViewCollapseProcessingList.Index = 4;
			this.menuViewCollapseProcessingList.Text = "Coll&apse Directories To Process";
			this.menuViewCollapseProcessingList.Click += new System.EventHandler(this.menuViewCollapseProcessingList_Click);
			// 
			// sbpStatus
			// 
			this.sbpStatus.AutoSize = System.Windows.Forms.StatusBarPanelAutoSize.Spring;
			this.sbpStatus.Name = "sbpStatus";
			this.sbpStatus.Text = "Ready";
			this.sbpStatus.Width = 625;
			// 
			// sbpColor
			// 
			this.sbpColor.Name = "sbpColor";
			this.sbpColor.Style = System.Windows.Forms.StatusBarPanelStyle.OwnerDraw;
			// 
			// tbbDataSets
			// 
			this.tbbDataSets.ImageIndex = 5;
			this.tbbDataSets.Name = "tbbDataSets";
			this.tbbDataSets.Tag = "DataSet Definition";
			this.tbbDataSets.ToolTipText = "DataSet Definitions";
			// 
			// tbbFilters
			// 
			this.tbbFilters.ImageIndex = 6;
			this.tbbFilters.Name = "tbbFilters";
			this.tbbFilters.Tag = "Filter Definition";
			this.tbbFilters.ToolTipText = "CalcSet Definitions";
			// 
			// tbbActionSets
			// 
			this.tbbActionSets.ImageIndex = 7;
			this.tbbActionSets.Name = "tbbActionSets";
			this.tbbActionSets.Tag = "ActionSet Definition";
			this.tbbActionSets.ToolTipText = "ActionSet Definitions";
			// 
			// tbbUserDefinedCalculations
			// 
			this.tbbUserDefinedCalculations.ImageIndex = 8;
			this.tbbUserDefinedCalculations.Name = "tbbUserDefinedCalculations";
			this.tbbUserDefinedCalculations.Tag = "User Defined Calculations";
			this.tbbUserDefinedCalculations.ToolTipText = "User Defined Calculations";
			// 
			// tbbCASConfigurationPro
			// 
			this.tbbCASConfigurationPro.ImageIndex = 9;
			this.tbbCASConfigurationPro.Name = "tbbCASConfigurationPro";
			this.tbbCASConfigurationPro.Tag = "CAS Configuration Pro";
			this.tbbCASConfigurationPro.ToolTipText = "CAS Configuration Pro";
			// 
			// tbbSeparator1
			// 
			this.tbbSeparator1.Name = "tbbSeparator1";
			this.tbbSeparator1.Style = System.Windows.Forms.ToolBarButtonStyle.Separator;
			// 
			// tbbProcess
			// 
			this.tbbProcess.ImageIndex = 10;
			this.tbbProcess.Name = "tbbProcess";
			this.tbbProcess.Tag = "Start Processing";
			this.tbbProcess.ToolTipText = "Start Processing";
			// 
			// tbbProcessActions
			// 
			this.tbbProcessActions.ImageIndex = 11;
			this.tbbProcessActions.Name = "tbbProcessActions";
			this.tbbProcessActions.Tag = "Start Processing Actions";
			this.tbbProcessActions.ToolTipText = "Process Actions Only";
			// 
			// tbbSeparator2
			// 
			this.tbbSeparator2.Name = "tbbSeparator2";
			this.tbbSeparator2.Style = System.Windows.Forms.ToolBarButtonStyle.Separator;
			// 
			// tbbStop
			// 
			this.tbbStop.ImageIndex = 12;
			this.tbbStop.Name = "tbbStop";
			this.tbbStop.Tag = "Stop Processing";
			this.tbbStop.ToolTipText = "Stop Processing";
			// 
			// imlStatusBar
			// 
			this.imlStatusBar.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imlStatusBar.ImageStream")));
			this.imlStatusBar.TransparentColor = System.Drawing.Color.Transparent;
			this.imlStatusBar.Images.SetKeyName(0, "");
			// 
			// helpProvider1
			// 
			this.helpProvider1.HelpNamespace = "";
			// 
			// CPostProcessingProForm
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(742, 502);
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.Name = "CPostProcessingProForm";
			this.Text = "CPostProcessingProForm";
			this.Closing += new System.ComponentModel.CancelEventHandler(this.CPostProcessingProForm_Closing);
			this.Load += new System.EventHandler(this.CPostProcessingProForm_Load);
			this.pnlAll.ResumeLayout(false);
			this.pnlOutputWindow.ResumeLayout(false);
			this.pnlTop.ResumeLayout(false);
			this.pnlProcessingList.ResumeLayout(false);
			this.pnlAvailableDirectories.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.sbpStatus)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.sbpColor)).EndInit();
			this.ResumeLayout(false);
			this.PerformLayout();

		}


		#endregion
		#region Designer

		#region Main

		/// <summary>
		/// The main entry point for the application.
		/// </summary>
		[STAThread]
		static void Main() 
		{
			// Any exception that escapes the form is swallowed, so the process ends without a
			// message.
			try
			{
				// Visual styles are enabled before the form is created so its controls use them.
				System.Windows.Forms.Application.EnableVisualStyles();
				System.Windows.Forms.Application.DoEvents();
				// The constructor does all the loading; Run then shows the form and runs its
				// message loop until the form closes.
				System.Windows.Forms.Application.Run(new CPostProcessingProForm());
			}
			catch {}
		}

		#endregion

		#endregion

		#region Class Methods

		#region UpdateTools

		/// <summary>
		/// 
		/// </summary>
		private void UpdateTools()
		{
			//
			// Populate Tools Menu
			//

			try
			{
				// Every item is inserted at position 0, so the final order is the reverse of the
				// insert order. With tools A and B the menu reads A, B, Available Tools,
				// separator, Unit Conversions, Parameter Names, separator, Options.
				menuTools.MenuItems.Clear();
				menuTools.MenuItems.Add(0,menuToolsOptions);
				menuTools.MenuItems.Add(0,new MenuItem("-"));
				menuTools.MenuItems.Add(0,menuToolsParameterNames);
				menuTools.MenuItems.Add(0,menuToolsUnitConversions);		
				menuTools.MenuItems.Add(0,new MenuItem("-"));
				menuTools.MenuItems.Add(0,menuToolsEditTools);		
				// The loop runs from the last tool to the first so that, after inserting at the
				// top, the tools appear in their collection order.
				for (int nIndex = Tools.Count - 1; nIndex >= 0; nIndex--)
				{
					MenuItem	mi		= new MenuItem(Tools[nIndex].Name);
					// Every tool item shares one handler, which finds its tool by the item's
					// caption.
					mi.Click		+= new EventHandler(this.menuToolsTool_Click);
					menuTools.MenuItems.Add(0,mi);
				}
			}
			catch(Exception exception)
			{
				MessageBox.Show(this,"Please copy this information and report this incident to WelreNor, Inc.\n\n" + exception.ToString(),"Exception Caught!",MessageBoxButtons.OK,MessageBoxIcon.Error);
			}

		}

		#endregion

		#endregion
		#region GUI Code

		#region UpdateControls

		/// <summary>
		/// 
		/// </summary>
		private void UpdateControls()
		{
			try 
			{
				// Add needs a selected directory-tree node other than the DataSets root, and is
				// off during a run.
				btnAdd.Enabled					= !Processing && dtAvailableDirectories.SelectedNode != null && dtAvailableDirectories.SelectedNode.Text != "DataSets";
				// Remove needs a selected row whose index lies strictly between the first row
				// (Starting ActionSet) and the last row (Ending ActionSet).
				btnRemove.Enabled				= !Processing && tvwProcessingList.SelectedNode != null && tvwProcessingList.SelectedNode.Index > 0 && tvwProcessingList.SelectedNode.Index < tvwProcessingList.Nodes.Count - 1;

				// Each top-level menu is disabled while either kind of run is going on, so no
				// dialog can change the collections in use.
				menuFile.Enabled				= !Processing; 
				// Print is on only when one of the two printable panes holds the focus;
				// GetPrintString uses the same two panes.
				menuFilePrint.Enabled			= tvwProcessingList.ContainsFocus || rtbOutputWindow.ContainsFocus;
				menuFilePrintPreview.Enabled	= menuFilePrint.Enabled;


				menuView.Enabled				= !Processing; 
				menuConfigure.Enabled			= !Processing; 
				menuReports.Enabled				= !Processing; 
				menuTools.Enabled				= !Processing; 
				menuHelp.Enabled				= !Processing;

				// The list reports whether any of its nodes can be expanded or collapsed; the
				// buttons copy these values here, but lines further down set them again from
				// Processing alone.
				menuViewExpandProcessingList.Enabled				= ProcessingList.IsExpandable;
				btnExpandAll.Enabled								= menuViewExpandProcessingList.Enabled;
				menuViewCollapseProcessingList.Enabled				= ProcessingList.IsCollapsable;
				btnCollapseAll.Enabled								= menuViewCollapseProcessingList.Enabled;

				// A run can start only from Ready and when there is something to do: at least one
				// source, or a starting or ending ActionSet other than "None". An empty list with
				// a starting ActionSet of "X" still enables Start.
				menuProcessStartProcessing.Enabled					= Status == PostProcessingProStatus.Ready && (ProcessingList.Count > 0 || ProcessingList.StartingActionSet != "None" || ProcessingList.EndingActionSet != "None");
				tbbProcess.Enabled									= menuProcessStartProcessing.Enabled;
				menuProcessStopProcessing.Enabled					= Status == PostProcessingProStatus.Processing;
				tbbStop.Enabled										= menuProcessStopProcessing.Enabled;
				menuProcessStartActionsOnly.Enabled					= Status == PostProcessingProStatus.Ready && (ProcessingList.Count > 0 || ProcessingList.StartingActionSet != "None" || ProcessingList.EndingActionSet != "None");
				// Stop Actions Only follows the actions-only status, as Stop Processing follows
				// the full-processing status.
				menuProcessStopActionsOnly.Enabled					= Status == PostProcessingProStatus.ProcessingActions;

				tbbNew.Enabled									= !Processing;
				tbbOpen.Enabled									= !Processing;
				tbbSave.Enabled									= !Processing;
				tbbPrint.Enabled								= menuFilePrint.Enabled && !Processing;
				tbbAbout.Enabled								= !Processing;

				lblAvailableDirectories.Enabled					= !Processing;
				dtAvailableDirectories.Enabled					= !Processing;
				
				lblProcessingList.Enabled						= !Processing;
				// These two assignments come after the ones from IsExpandable and IsCollapsable,
				// so the values set here are the ones that stay.
				btnExpandAll.Enabled							= !Processing;
				btnCollapseAll.Enabled							= !Processing;
				tvwProcessingList.Enabled						= !Processing;
			}
			catch(Exception exception)
			{
				MessageBox.Show(this,"Please copy this information and report this incident to WelreNor, Inc.\n\n" + exception.ToString(),"Exception Caught!",MessageBoxButtons.OK,MessageBoxIcon.Error);
			}
		}
		
		#endregion
		#region UpdateProcessingList

		/// <summary>
		/// 
		/// </summary>
		private void UpdateProcessingList()
		{
			try 
			{
				tvwProcessingList.BeginUpdate();
				// Mono collapses each node it removes: the list keeps the state the user left.
				tvwProcessingList.AfterCollapse -= new System.Windows.Forms.TreeViewEventHandler(this.tvwProcessingList_AfterCollapse);
				tvwProcessingList.Nodes.Clear();
				tvwProcessingList.AfterCollapse += new System.Windows.Forms.TreeViewEventHandler(this.tvwProcessingList_AfterCollapse);
				// Row 0 is always the starting ActionSet, so source rows begin at index 1 and list
				// entry n sits at tree row n + 1.
				tvwProcessingList.Nodes.Add(new TreeNode("Starting ActionSet: " + ProcessingList.StartingActionSet,ACTION_SET_IMAGE_INDEX,ACTION_SET_IMAGE_INDEX));

				// The four child rows are added in a fixed order: 0 Configuration, 1 CalcSet, 2
				// Destination, 3 ActionSet. The ApplyToAll handlers reach them by these positions.
				for (int nIndex = 0; nIndex < ProcessingList.Count; nIndex++)
				{
					TreeNode node	= new TreeNode(ProcessingList[nIndex].Name,DATA_SET_IMAGE_INDEX,DATA_SET_IMAGE_INDEX);
					node.Nodes.Add(new TreeNode("Configuration: " + ProcessingList[nIndex].Configuration,CONFIGURATION_IMAGE_INDEX,CONFIGURATION_IMAGE_INDEX));
					node.Nodes.Add(new TreeNode("CalcSet: " + ProcessingList[nIndex].Filter,CALC_SET_IMAGE_INDEX,CALC_SET_IMAGE_INDEX));
					node.Nodes.Add(new TreeNode("Destination: " + ProcessingList[nIndex].Destination,DATA_SET_IMAGE_INDEX,DATA_SET_IMAGE_INDEX));
					node.Nodes.Add(new TreeNode("ActionSet: " + ProcessingList[nIndex].ActionSet,ACTION_SET_IMAGE_INDEX,ACTION_SET_IMAGE_INDEX));
					// The saved expand state is applied to the node before it is added to the
					// tree.
					if (ProcessingList[nIndex].Expanded)
					{
						node.Expand();
					}
					tvwProcessingList.Nodes.Add(node);
				}
	
				// The ending ActionSet is always the last row, which is why handlers treat
				// Nodes.Count - 1 as the end of the source rows.
				tvwProcessingList.Nodes.Add(new TreeNode("Ending ActionSet: " + ProcessingList.EndingActionSet,ACTION_SET_IMAGE_INDEX,ACTION_SET_IMAGE_INDEX));

				tvwProcessingList.EndUpdate();
			}
			catch(Exception exception)
			{
				MessageBox.Show(this,"Please copy this information and report this incident to WelreNor, Inc.\n\n" + exception.ToString(),"Exception Caught!",MessageBoxButtons.OK,MessageBoxIcon.Error);
			}
		}
		
		#endregion

		#region tvw_Events

		#region btnExpandAll_Click

		/// <summary>
		/// 
		/// </summary>
		private void btnExpandAll_Click(object sender, System.EventArgs e)
		{
			try
			{
				// The button reuses the View menu handler and passes null for both arguments,
				// which that handler does not read.
				menuViewExpandProcessingList_Click(null,null);
			}
			catch(Exception exception)
			{
				MessageBox.Show(this,"Please copy this information and report this incident to WelreNor, Inc.\n\n" + exception.ToString(),"Exception Caught!",MessageBoxButtons.OK,MessageBoxIcon.Error);
			}
		}

		#endregion
		#region btnCollapseAll_Click

		/// <summary>
		/// 
		/// </summary>
		private void btnCollapseAll_Click(object sender, System.EventArgs e)
		{
			try
			{
				menuViewCollapseProcessingList_Click(null,null);
			}
			catch(Exception exception)
			{
				MessageBox.Show(this,"Please copy this information and report this incident to WelreNor, Inc.\n\n" + exception.ToString(),"Exception Caught!",MessageBoxButtons.OK,MessageBoxIcon.Error);
			}
		}

		#endregion
		#region tvwProcessingList_MouseDown

		/// <summary>
		/// Handle right-mouse click to select context menu for appropriate node
		/// </summary>
		private void tvwProcessingList_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			try
			{
				// Only a right click changes the context menu; the tree shows whichever menu was
				// assigned last.
				if (e.Button == MouseButtons.Right)
				{
					// Clicking a row first makes it the selected node, so the context menu
					// handlers act on the row under the mouse and not on an earlier selection.
					if (tvwProcessingList.GetNodeAt(e.X,e.Y) != null)
					{
						//
						// Select the node associated with the right-click
						//
						tvwProcessingList.SelectedNode	= tvwProcessingList.GetNodeAt(e.X,e.Y);


						//
						// Select the context menu associated with the selected item
						//	-the text before the first ':' ("CalcSet", "C" of "C:\Data"); a source
						//	 path without a drive ("/data") has no ':' and is kept whole
						//
						string[]	strTokens	= tvwProcessingList.SelectedNode.Text.Split(new char[]{':'});

						// Child rows start with a fixed label. "Starting ActionSet: X" splits to
						// "Starting ActionSet" and gets the ActionSet menu. A source row such as
						// "C:\Data" splits to "C", matches no case and falls through to the source
						// menu.
						switch (strTokens[0])
						{
							case "ActionSet":
				
								tvwProcessingList.ContextMenu	= ctxActionSet;
								break;

							case "Configuration":
								
								tvwProcessingList.ContextMenu	= ctxConfiguration;
								break;

							case "Destination":
								
								tvwProcessingList.ContextMenu	= ctxDestination;
								break;

							case "Ending ActionSet":
								
								tvwProcessingList.ContextMenu	= ctxActionSet;
								break;

							case "CalcSet":
								
								tvwProcessingList.ContextMenu	= ctxFilter;
								break;

							case "Starting ActionSet":
								
								tvwProcessingList.ContextMenu	= ctxActionSet;
								break;

							default:
		
								tvwProcessingList.ContextMenu	= ctxSource;
								break;
						}
					}
					else
					{
						//
						// Remove Context Menu
						//
						tvwProcessingList.ContextMenu	= null;
					}
				}
			}
			catch(Exception exception)
			{
				MessageBox.Show(this,"Please copy this information and report this incident to WelreNor, Inc.\n\n" + exception.ToString(),"Exception Caught!",MessageBoxButtons.OK,MessageBoxIcon.Error);
			}
		}

		#endregion

		#region ctxActionSetDefault_Click

		/// <summary>
		/// 
		/// </summary>
		private void ctxActionSetDefault_Click(object sender, System.EventArgs e)
		{
			try
			{
				// The target is chosen by the row text: the starting and ending rows change the
				// list-wide values, and any child row changes its source's entry.
				if (tvwProcessingList.SelectedNode.Text.IndexOf("Starting ActionSet") >= 0)
				{
					tvwProcessingList.SelectedNode.Text										= "Starting ActionSet: None";
					ProcessingList.StartingActionSet										= "None";
				}
				else if (tvwProcessingList.SelectedNode.Text.IndexOf("Ending ActionSet") >= 0)
				{
					tvwProcessingList.SelectedNode.Text										= "Ending ActionSet: None";
					ProcessingList.EndingActionSet											= "None";
				}
				else if (tvwProcessingList.SelectedNode.Parent != null)
				{
					tvwProcessingList.SelectedNode.Text										= "ActionSet: None";
					// The child's parent row index minus one gives the list entry; for the first
					// source row, index 1, that is entry 0.
					ProcessingList[tvwProcessingList.SelectedNode.Parent.Index - 1].ActionSet	= "None";
				}

				Modified													= true;
			}
			catch(Exception exception)
			{
				MessageBox.Show(this,"Please copy this information and report this incident to WelreNor, Inc.\n\n" + exception.ToString(),"Exception Caught!",MessageBoxButtons.OK,MessageBoxIcon.Error);
			}
		}

		#endregion
		#region ctxActionSetAvailableActionSets_Click

		/// <summary>
		/// 
		/// </summary>
		private void ctxActionSetAvailableActionSets_Click(object sender, System.EventArgs e)
		{
			try
			{
				//
				// Get Selected Node
				//
				TreeNode selectedNode							= tvwProcessingList.SelectedNode;
				// Double-click also calls this handler with no menu open, so the selected node is
				// checked here.
				if (selectedNode == null)
				{
					return;
				}

				//
				// Get CProcessingNode That Contains Node
				//
				CProcessingNode node							= new CProcessingNode("temp");
				// For the starting and ending rows there is no parent, so the throwaway "temp"
				// node is kept and only the list-wide values are changed below.
				if (selectedNode.Parent != null)
				{
					node										= ProcessingList[selectedNode.Parent.Index - 1];
					if (node == null)
					{
						return;
					}
				}

				//
				// Find Intial Processing Node
				//
				string	strSelectedActionSet					= "None";
				if (selectedNode.Text.IndexOf("Starting ActionSet") >= 0)
				{
					strSelectedActionSet						= ProcessingList.StartingActionSet;
				}
				else if (selectedNode.Text.IndexOf("Ending ActionSet") >= 0)
				{
					strSelectedActionSet						= ProcessingList.EndingActionSet;
				}
				else
				{
					strSelectedActionSet						= node.ActionSet;
				}


				//
				// Get Intial Processing Node
				//
				CAvailableActionSetsForm	form				= new CAvailableActionSetsForm(Icon,ActionSets,ActionReferences,Filters,Calculations,Units);
				// Only OK applies the selection. The same text tests as above decide whether it
				// goes to the starting value, the ending value or the source's ActionSet.
				if (form.ShowDialog(this) == DialogResult.OK)
				{
					if (selectedNode.Text.IndexOf("Starting ActionSet") >= 0)
					{
						ProcessingList.StartingActionSet		= form.SelectedDefinition;
					}
					else if (selectedNode.Text.IndexOf("Ending ActionSet") >= 0)
					{
						ProcessingList.EndingActionSet			= form.SelectedDefinition;
					}
					else
					{
						node.ActionSet							= form.SelectedDefinition;
					}

					// The tree is rebuilt from the list, and controls are refreshed because a
					// changed starting or ending ActionSet can enable or disable Start.
					UpdateProcessingList();
					Modified									= true;
					UpdateControls();
				}
			}
			catch(Exception exception)
			{
				MessageBox.Show(this,"Please copy this information and report this incident to WelreNor, Inc.\n\n" + exception.ToString(),"Exception Caught!",MessageBoxButtons.OK,MessageBoxIcon.Error);
			}
		}
		#endregion
		#region ctxActionSetApplyToAll_Click

		/// <summary>
		/// 
		/// </summary>
		private void ctxActionSetApplyToAll_Click(object sender, System.EventArgs e)
		{
			try
			{
				// Rows 1 to Count - 2 are the source rows; the first and last rows are skipped.
				for (int nIndex = 1; nIndex < tvwProcessingList.Nodes.Count - 1; nIndex++)
				{
					// Child row 3 is the ActionSet row; it gets the selected row's full text,
					// label included.
					tvwProcessingList.Nodes[nIndex].Nodes[3].Text								= tvwProcessingList.SelectedNode.Text;
				}

				for (int nIndex = 0; nIndex < ProcessingList.Count; nIndex++)
				{
					// The value after the first colon and its following space is copied: in
					// "ActionSet: Nightly" the colon is at 9, so the copy starts at 11 and gives
					// "Nightly".
					ProcessingList[nIndex].ActionSet											= tvwProcessingList.SelectedNode.Text.Substring(tvwProcessingList.SelectedNode.Text.IndexOf(":")+2);
				}

				Modified																		= true;
			}
			catch(Exception exception)
			{
				MessageBox.Show(this,"Please copy this information and report this incident to WelreNor, Inc.\n\n" + exception.ToString(),"Exception Caught!",MessageBoxButtons.OK,MessageBoxIcon.Error);
			}
		}

		#endregion

		#region ctxConfigurationApplyToAll_Click

		/// <summary>
		/// 
		/// </summary>
		private void ctxConfigurationApplyToAll_Click(object sender, System.EventArgs e)
		{
			try
			{
				// As for ActionSets, only the source rows between the first and last rows are
				// changed.
				for (int nIndex = 1; nIndex < tvwProcessingList.Nodes.Count - 1; nIndex++)
				{
					// Child row 0 is the Configuration row.
					tvwProcessingList.Nodes[nIndex].Nodes[0].Text								= tvwProcessingList.SelectedNode.Text;
				}

				for (int nIndex = 0; nIndex < ProcessingList.Count; nIndex++)
				{
					// Only the first colon counts, so a path keeps its drive letter: in
					// "Configuration: C:\cfg.xml" the colon is at 13 and the copy starts at 15,
					// giving "C:\cfg.xml".
					ProcessingList[nIndex].Configuration										= tvwProcessingList.SelectedNode.Text.Substring(tvwProcessingList.SelectedNode.Text.IndexOf(":")+2);
				}

				Modified																		= true;
			}
			catch(Exception exception)
			{
				MessageBox.Show(this,"Please copy this information and report this incident to WelreNor, Inc.\n\n" + exception.ToString(),"Exception Caught!",MessageBoxButtons.OK,MessageBoxIcon.Error);
			}
		}

		#endregion
		#region ctxConfigurationDefault_Click

		/// <summary>
		/// 
		/// </summary>
		private void ctxConfigurationDefault_Click(object sender, System.EventArgs e)
		{
			// This handler has no try block of its own; it expects a child row of a source to be
			// selected, as the context menu gives.
			tvwProcessingList.SelectedNode.Text											= "Configuration: Default";
			ProcessingList[tvwProcessingList.SelectedNode.Parent.Index - 1].Configuration	= "Default";
			Modified																	= true;
		}

		#endregion
		#region ctxConfigurationSelectConfiguration_Click

		/// <summary>
		/// 
		/// </summary>
		private void ctxConfigurationSelectConfiguration_Click(object sender, System.EventArgs e)
		{
			try
			{
				// A cancelled dialog changes nothing and leaves Modified as it was.
				if (ofdCASConfiguration.ShowDialog(this) == DialogResult.OK)
				{
					tvwProcessingList.SelectedNode.Text											= "Configuration: " + ofdCASConfiguration.FileName;
					// The full file path goes into the entry; GetConfigurationReport later looks
					// for its report in the same folder.
					ProcessingList[tvwProcessingList.SelectedNode.Parent.Index - 1].Configuration	= ofdCASConfiguration.FileName;
					Modified																	= true;
				}
			}
			catch(Exception exception)
			{
				MessageBox.Show(this,"Please copy this information and report this incident to WelreNor, Inc.\n\n" + exception.ToString(),"Exception Caught!",MessageBoxButtons.OK,MessageBoxIcon.Error);
			}
		}		

		#endregion
		#region ctxConfigurationCASConfigurationPro_Click

		/// <summary>
		/// 
		/// </summary>
		private void ctxConfigurationCASConfigurationPro_Click(object sender, System.EventArgs e)
		{
			try
			{
				// Only reports that the tool is unavailable; nothing in the list changes.
				MessageBox.Show(this,"CAS Configuration Pro is currently unavailable",ApplicationSettings.Name,MessageBoxButtons.OK,MessageBoxIcon.Information);
			}
			catch(Exception exception)
			{
				MessageBox.Show(this,"Please copy this information and report this incident to WelreNor, Inc.\n\n" + exception.ToString(),"Exception Caught!",MessageBoxButtons.OK,MessageBoxIcon.Error);
			}
		}

		#endregion

		#region ctxDestinationApplyToAll_Click

		/// <summary>
		/// 
		/// </summary>
		private void ctxDestinationApplyToAll_Click(object sender, System.EventArgs e)
		{
			try
			{
				// Only the source rows between the starting and ending rows are changed.
				for (int nIndex = 1; nIndex < tvwProcessingList.Nodes.Count - 1; nIndex++)
				{
					// DATA_SET_IMAGE_INDEX is 5, so 5 - 3 = 2 picks child row 2, the Destination
					// row.
					tvwProcessingList.Nodes[nIndex].Nodes[DATA_SET_IMAGE_INDEX - 3].Text		= tvwProcessingList.SelectedNode.Text;
				}

				for (int nIndex = 0; nIndex < ProcessingList.Count; nIndex++)
				{
					// As in the other ApplyToAll handlers, the text after ": " becomes the value,
					// so "Destination: D:\Out" gives "D:\Out".
					ProcessingList[nIndex].Destination											= tvwProcessingList.SelectedNode.Text.Substring(tvwProcessingList.SelectedNode.Text.IndexOf(":")+2);
				}

				Modified																		= true;
			}
			catch(Exception exception)
			{
				MessageBox.Show(this,"Please copy this information and report this incident to WelreNor, Inc.\n\n" + exception.ToString(),"Exception Caught!",MessageBoxButtons.OK,MessageBoxIcon.Error);
			}
		}

		#endregion
		#region ctxDestinationDefault_Click

		/// <summary>
		/// 
		/// </summary>
		private void ctxDestinationDefault_Click(object sender, System.EventArgs e)
		{
			try
			{
				// ".\Post" is the relative default; the report methods test for exactly this text
				// and then use a Post folder under the source.
				tvwProcessingList.SelectedNode.Text											= "Destination: .\\Post";
				ProcessingList[tvwProcessingList.SelectedNode.Parent.Index - 1].Destination	= ".\\Post";
				Modified																	= true;
			}
			catch(Exception exception)
			{
				MessageBox.Show(this,"Please copy this information and report this incident to WelreNor, Inc.\n\n" + exception.ToString(),"Exception Caught!",MessageBoxButtons.OK,MessageBoxIcon.Error);
			}
		}

		#endregion
		#region ctxDestinationSelectDestination_Click

		/// <summary>
		/// 
		/// </summary>
		private void ctxDestinationSelectDestination_Click(object sender, System.EventArgs e)
		{
			// The wait cursor is set before the try so the reset after the try also runs when an
			// exception is shown.
			this.Cursor = Cursors.WaitCursor;

			try
			{
				//
				// Updated for relaive destination
				//
				CProcessingNode	node		= ProcessingList[tvwProcessingList.SelectedNode.Parent.Index - 1];
				// The dialog opens at the resolved destination if it exists, and otherwise at the
				// source folder itself.
				string			strPath		= node.GetFullDestination();
				
				// If neither folder exists, the user is told the source is invalid and no dialog
				// is shown.
				if (Directory.Exists(strPath) == false)
				{
					strPath													= node.Name;
					if (Directory.Exists(strPath) == false)
					{
						MessageBox.Show(this,"The selected source directory is not valid.","Invalid Source Directory",MessageBoxButtons.OK,MessageBoxIcon.Error);
						return;
					}
				}

				
				//
				// Show folder browser
				//
				fbdDestination.SelectedPath									= strPath;
				// On OK the chosen path is stored as an absolute destination; Modified is set
				// after the try whether or not OK was pressed.
				if (fbdDestination.ShowDialog(this) == DialogResult.OK)
				{
					tvwProcessingList.SelectedNode.Text						= "Destination: " + fbdDestination.SelectedPath;
					ProcessingList[tvwProcessingList.SelectedNode.Parent.Index - 1].Destination	= fbdDestination.SelectedPath;
				}
			}
			catch(Exception exception)
			{
				MessageBox.Show(this,"Please copy this information and report this incident to WelreNor, Inc.\n\n" + exception.ToString(),"Exception Caught!",MessageBoxButtons.OK,MessageBoxIcon.Error);
			}

			this.Cursor = Cursors.Default;
			Modified = true;
		}		
		
		#endregion

		#region ctxFilterApplyToAll_Click

		/// <summary>
		/// 
		/// </summary>
		private void ctxFilterApplyToAll_Click(object sender, System.EventArgs e)
		{
			try
			{
				// Only the source rows are changed.
				for (int nIndex = 1; nIndex < tvwProcessingList.Nodes.Count - 1; nIndex++)
				{
					// CALC_SET_IMAGE_INDEX is 6, so 6 - 5 = 1 picks child row 1, the CalcSet row.
					tvwProcessingList.Nodes[nIndex].Nodes[CALC_SET_IMAGE_INDEX - 5].Text		= tvwProcessingList.SelectedNode.Text;
				}

				for (int nIndex = 0; nIndex < ProcessingList.Count; nIndex++)
				{
					ProcessingList[nIndex].Filter												= tvwProcessingList.SelectedNode.Text.Substring(tvwProcessingList.SelectedNode.Text.IndexOf(":")+2);
				}

				Modified																		= true;
			}
			catch(Exception exception)
			{
				MessageBox.Show(this,"Please copy this information and report this incident to WelreNor, Inc.\n\n" + exception.ToString(),"Exception Caught!",MessageBoxButtons.OK,MessageBoxIcon.Error);
			}
		}

		#endregion
		#region ctxFilterAvailableFilter_Click

		/// <summary>
		/// 
		/// </summary>
		private void ctxFilterAvailableFilter_Click(object sender, System.EventArgs e)
		{
			try
			{
				//
				// Get Selected Node
				//
				TreeNode selectedNode											= tvwProcessingList.SelectedNode;
				if (selectedNode == null)
				{
					return;
				}


				//
				// Get CProcessingNode That Contains Node
				//
				CProcessingNode node											= ProcessingList[selectedNode.Parent.Index - 1];
				// The list entry comes from the parent row, so this handler needs a child row; on
				// a top-level row Parent is null and the exception is shown by the catch.
				if (node == null)
				{
					return;
				}


				//
				// Get Intial Processing Node
				//
				CAvailableFiltersForm	form									= new CAvailableFiltersForm(Icon,Filters,Calculations,Units);
				// Only OK applies the chosen CalcSet; the tree is then rebuilt from the list.
				if (form.ShowDialog(this) == DialogResult.OK)
				{
					node.Filter													= form.SelectedDefinition;

					UpdateProcessingList();
					Modified													= true;
				}
			}
			catch(Exception exception)
			{
				MessageBox.Show(this,"Please copy this information and report this incident to WelreNor, Inc.\n\n" + exception.ToString(),"Exception Caught!",MessageBoxButtons.OK,MessageBoxIcon.Error);
			}
		}

		#endregion
		#region ctxFilterDefault_Click

		/// <summary>
		/// 
		/// </summary>
		private void ctxFilterDefault_Click(object sender, System.EventArgs e)
		{
			try
			{
				// "Default" is the value the CalcSet report treats as using the configuration's
				// own calc set.
				tvwProcessingList.SelectedNode.Text									= "CalcSet: Default";
				ProcessingList[tvwProcessingList.SelectedNode.Parent.Index - 1].Filter	= "Default";
				Modified															= true;
			}
			catch(Exception exception)
			{
				MessageBox.Show(this,"Please copy this information and report this incident to WelreNor, Inc.\n\n" + exception.ToString(),"Exception Caught!",MessageBoxButtons.OK,MessageBoxIcon.Error);
			}
		}

		#endregion

		#region ctxSourceDelete_Click

		/// <summary>
		/// 
		/// </summary>
		private void ctxSourceDelete_Click(object sender, System.EventArgs e)
		{
			try
			{
				// Collapsed while its list entry is there: Mono collapses a node it removes, and
				// AfterCollapse finds the entry by the node's index.
				tvwProcessingList.SelectedNode.Collapse();
				// The entry is found by the row text, which for a source row is the source path
				// itself.
				ProcessingList.Delete(tvwProcessingList.SelectedNode.Text);
				// The row is removed directly instead of rebuilding the tree, so the other rows
				// keep their current expand state.
				tvwProcessingList.Nodes.Remove(tvwProcessingList.SelectedNode);
				Modified							= true;
			}
			catch(Exception exception)
			{
				MessageBox.Show(this,"Please copy this information and report this incident to WelreNor, Inc.\n\n" + exception.ToString(),"Exception Caught!",MessageBoxButtons.OK,MessageBoxIcon.Error);
			}
		}
		
		#endregion
		
		#endregion
		#region Menu_Events

		#region View

		#region menuViewExpandProcessingList_Click

		/// <summary>
		/// 
		/// </summary>
		private void menuViewExpandProcessingList_Click(object sender, System.EventArgs e)
		{
			try
			{
				// The button handlers call this with null arguments; neither argument is read.
				this.Cursor							= Cursors.WaitCursor;

				tvwProcessingList.BeginUpdate();
				// ExpandAll raises AfterExpand for each source row, which stores the Expanded flag
				// in the list so a later rebuild keeps it.
				tvwProcessingList.ExpandAll();
				tvwProcessingList.EndUpdate();

				UpdateControls();

				this.Cursor							= Cursors.Default;
			}
			catch(Exception exception)
			{
				MessageBox.Show(this,"Please copy this information and report this incident to WelreNor, Inc.\n\n" + exception.ToString(),"Exception Caught!",MessageBoxButtons.OK,MessageBoxIcon.Error);
			}
		}

		#endregion
		#region menuViewCollapseProcessingList_Click

		/// <summary>
		/// 
		/// </summary>
		private void menuViewCollapseProcessingList_Click(object sender, System.EventArgs e)
		{
			try
			{
				this.Cursor							= Cursors.WaitCursor;

				tvwProcessingList.BeginUpdate();
				tvwProcessingList.CollapseAll();
				tvwProcessingList.EndUpdate();

				UpdateControls();

				this.Cursor							= Cursors.Default;
			}
			catch(Exception exception)
			{
				MessageBox.Show(this,"Please copy this information and report this incident to WelreNor, Inc.\n\n" + exception.ToString(),"Exception Caught!",MessageBoxButtons.OK,MessageBoxIcon.Error);
			}
		}

		#endregion

		#endregion

		#region Configure

		#region menuConfigureDataSetDefinitions_Click

		/// <summary>
		/// 
		/// </summary>
		private void menuConfigureDataSetDefinitions_Click(object sender, System.EventArgs e)
		{
			try
			{
				this.Cursor									= Cursors.WaitCursor;

				// The data set dialog edits Datasets in place; the set is saved and the directory
				// tree refilled whether the dialog was accepted or not.
				CDatasetDefinitionForm	form				= new CDatasetDefinitionForm(Icon,Datasets);
				form.ShowDialog(this);
				// Datasets.Save takes no path, unlike the calc set and action set saves.
				Datasets.Save();
				dtAvailableDirectories.UpdateAll();

				this.Cursor									= Cursors.Default;
			}
			catch(Exception exception)
			{
				MessageBox.Show(this,"Please copy this information and report this incident to WelreNor, Inc.\n\n" + exception.ToString(),"Exception Caught!",MessageBoxButtons.OK,MessageBoxIcon.Error);
			}
		}

		#endregion
		#region menuConfigureFilterDefinitions_Click

		/// <summary>
		/// 
		/// </summary>
		private void menuConfigureFilterDefinitions_Click(object sender, System.EventArgs e)
		{
			this.Cursor										= Cursors.WaitCursor;

			try
			{
				// The CalcSet dialog works on the shared Filters collection, so its edits are
				// saved to the calc sets file whatever the dialog result.
				CFilterDefinitionForm	form				= new CFilterDefinitionForm(Icon,Filters,Calculations,Units);
				form.ShowDialog(this);
				Filters.Save(new CPPPSystem32Path().Path + "QUATETRA.CalcSets.xml");
			}
			catch(Exception exception)
			{
				MessageBox.Show(this,"Please copy this information and report this incident to WelreNor, Inc.\n\n" + exception.ToString(),"Exception Caught!",MessageBoxButtons.OK,MessageBoxIcon.Error);
			}

			this.Cursor										= Cursors.Default;
		}

		#endregion
		#region menuConfigureActionSetDefinitions_Click

		/// <summary>
		/// 
		/// </summary>
		private void menuConfigureActionSetDefinitions_Click(object sender, System.EventArgs e)
		{
			this.Cursor										= Cursors.WaitCursor;

			try
			{
				// The ActionSet dialog gets every shared collection it may need, and the action
				// sets are saved after it closes.
				CActionSetDefinitionForm	form			= new CActionSetDefinitionForm(Icon,ActionSets,ActionReferences,Filters,Calculations,Units);
				form.ShowDialog(this);
				ActionSets.Save(new CPPPSystem32Path().Path + "QUATETRA.ActionSets.xml");
			}
			catch(Exception exception)
			{
				MessageBox.Show(this,"Please copy this information and report this incident to WelreNor, Inc.\n\n" + exception.ToString(),"Exception Caught!",MessageBoxButtons.OK,MessageBoxIcon.Error);
			}

			this.Cursor										= Cursors.Default;
		}

		#endregion
		#region menuConfigureCASConfigurationPro_Click

		/// <summary>
		/// 
		/// </summary>
		private void menuConfigureCASConfigurationPro_Click(object sender, System.EventArgs e)
		{
			try
			{
				// Only reports that the tool is unavailable; the toolbar button and menu item that
				// lead here are hidden in the constructor.
				MessageBox.Show(this,"CAS Configuration Pro is currently not available.","CAS Configuration Pro",MessageBoxButtons.OK,MessageBoxIcon.Asterisk);
			}
			catch(Exception exception)
			{
				MessageBox.Show(this,"Please copy this information and report this incident to WelreNor, Inc.\n\n" + exception.ToString(),"Exception Caught!",MessageBoxButtons.OK,MessageBoxIcon.Error);
			}

		}

		#endregion
		#region menuConfigureUserDefinedCalculations_Click

		/// <summary>
		/// 
		/// </summary>
		private void menuConfigureUserDefinedCalculations_Click(object sender, System.EventArgs e)
		{
			this.Cursor										= Cursors.WaitCursor;

			try
			{
				// This dialog takes its collections through properties, not constructor arguments;
				// UserDefinedCalculations is then saved to its own file.
				CUserDefinedCalculationsForm form	= new CUserDefinedCalculationsForm();
				form.Icon							= Icon;
				form.Units							= Units;
				form.CalculationsComponent			= Calculations;
				form.ShowDialog(this);
				UserDefinedCalculations.Save(new CPPPSystem32Path().Path + "QUATETRA.UserDefinedCalculations.xml");
			}
			catch(Exception exception)
			{
				MessageBox.Show(this,"Please copy this information and report this incident to WelreNor, Inc.\n\n" + exception.ToString(),"Exception Caught!",MessageBoxButtons.OK,MessageBoxIcon.Error);
			}

			this.Cursor										= Cursors.Default;
		}

		#endregion
		#region menuConfigureCalculationReferences_Click

		/// <summary>
		/// 
		/// </summary>
		private void menuConfigureCalculationReferences_Click(object sender, System.EventArgs e)
		{
			this.Cursor										= Cursors.WaitCursor;

			try
			{
				// The references dialog edits the references of Calculations; a Refresh then runs
				// before the save so the saved file holds the refreshed state.
				CCalculationReferencesForm	form			= new CCalculationReferencesForm(Icon,Calculations.References);
				form.ShowDialog(this);

				Calculations.Refresh();
				Calculations.Save(new CPPPSystem32Path().Path + "QUATETRA.Calculations.xml");
			}
			catch(Exception exception)
			{
				MessageBox.Show(this,"Please copy this information and report this incident to WelreNor, Inc.\n\n" + exception.ToString(),"Exception Caught!",MessageBoxButtons.OK,MessageBoxIcon.Error);
			}

			this.Cursor										= Cursors.Default;
		}

		#endregion

		#endregion
		#region Tools

		#region menuToolsOptions_Click

		/// <summary>
		/// 
		/// </summary>
		private void menuToolsOptions_Click(object sender, System.EventArgs e)
		{
			this.Cursor									= Cursors.WaitCursor;

			try
			{
				// Current values go into the options dialog. ProcessAsStartUpData is kept in the
				// processing list, so it is saved with the configuration rather than with the
				// application settings.
				CLogOptionsForm form					= new CLogOptionsForm(	ApplicationSettings.Name,
																				PostProcessingProApplicationSettings.Version,
																				PostProcessingProApplicationSettings.DataDirectoryAction,
																				ProcessingList.ProcessAsStartUpData,
																				PostProcessingProApplicationSettings.ShowRemoteDrives,
																				PostProcessingProApplicationSettings.LogOnlineWithRealtime);
				form.Icon								= Icon;
				if (form.ShowDialog(this) == DialogResult.OK)
				{
					// On OK each value goes back where it came from. The directory tree is not
					// refilled here, so a changed ShowRemoteDrives is not applied to it now.
					PostProcessingProApplicationSettings.DataDirectoryAction	= form.SelectedAction;
					PostProcessingProApplicationSettings.ShowRemoteDrives		= form.ShowRemoteDrives;
					ProcessingList.ProcessAsStartUpData							= form.ProcessAsStartUpData;
					PostProcessingProApplicationSettings.LogOnlineWithRealtime	= form.LogOnlineWithRealtime;
				}
			}
			catch(Exception exception)
			{
				MessageBox.Show(this,"Please copy this information and report this incident to WelreNor, Inc.\n\n" + exception.ToString(),"Exception Caught!",MessageBoxButtons.OK,MessageBoxIcon.Error);
			}

			this.Cursor										= Cursors.Default;
		}

		#endregion

		#region menuToolsEditTools_Click

		/// <summary>
		/// 
		/// </summary>
		private void menuToolsEditTools_Click(object sender, System.EventArgs e)
		{
			this.Cursor						= Cursors.WaitCursor;

			try
			{

				// After the tools dialog closes, the tools are saved and the Tools menu is rebuilt
				// so renamed, added or removed tools show at once.
				CToolsForm form				= new CToolsForm(Icon,Tools);
				form.ShowDialog(this);
				Tools.Save(new CPPPSystem32Path().Path + "Tools.xml");
				UpdateTools();
			}
			catch(Exception exception)
			{
				MessageBox.Show("Please copy this information and report this incident to WelreNor, Inc.\n\n" + exception.Message + "\n" + exception.StackTrace,"Exception Caught.",MessageBoxButtons.OK,MessageBoxIcon.Error);
			}

			this.Cursor						= Cursors.Default;
		}

		#endregion
		#region menuToolsTool_Click

		/// <summary>
		/// 
		/// </summary>
		private void menuToolsTool_Click(object sender, System.EventArgs e)
		{
			this.Cursor					= Cursors.WaitCursor;

			try
			{
				// The sender is the clicked tool item, since UpdateTools wires every tool item to
				// this handler.
				MenuItem	selectedMenu	= (MenuItem)sender;
				// The tool is found by the item's caption, which is the tool's Name.
				CTool		tool			= Tools.Find(selectedMenu.Text);
				if (tool == null)
				{
					MessageBox.Show("Tool is undefined and will be removed from the list.","System Error",MessageBoxButtons.OK,MessageBoxIcon.Warning);
					UpdateTools();
				}

				// A tool whose file is missing only gets a warning naming the path; the tool is
				// launched only when the file exists.
				if (new FileInfo(tool.Path).Exists == false)
				{
					MessageBox.Show(this,"The file " + tool.Path + " does not exist.\nPlease redirect the tool: " + tool.Name,APPLICATION_TITLE,MessageBoxButtons.OK,MessageBoxIcon.Warning);
				}
				else
				{
					tool.Launch();
				}
			}
			catch(Exception exception)
			{
				MessageBox.Show("Please copy this information and report this incident to WelreNor, Inc.\n\n" + exception.Message + "\n" + exception.StackTrace,"Exception Caught.",MessageBoxButtons.OK,MessageBoxIcon.Error);
			}

			this.Cursor					= Cursors.Default;
		}

		#endregion

		#region Tools

		#region menuToolsParameterNames_Click

		/// <summary>
		/// 
		/// </summary>
		private void menuToolsParameterNames_Click(object sender, System.EventArgs e)
		{
			this.Cursor						= Cursors.WaitCursor;

			try
			{
				CCalculationAliasForm	form	= new CCalculationAliasForm();
				form.Icon						= Icon;
				form.Calculations				= Calculations;
	
				form.ShowDialog(this);

				Calculations.Save(new CPPPSystem32Path().Path + "QUATETRA.Calculations.xml");
			}
			catch(Exception exception)
			{
				MessageBox.Show("Please copy this information and report this incident to WelreNor, Inc.\n\n" + exception.Message + "\n" + exception.StackTrace,"Exception Caught.",MessageBoxButtons.OK,MessageBoxIcon.Error);
			}

			this.Cursor						= Cursors.Default;
		}
		

		#endregion
		#region menuToolsUnitConversions_Click

		/// <summary>
		/// 
		/// </summary>
		private void menuToolsUnitConversions_Click(object sender, System.EventArgs e)
		{
			this.Cursor									= Cursors.WaitCursor;

			try
			{
				CUnitsForm form							= new CUnitsForm(Icon,Units);
				form.ShowDialog(this);
				Units.Save();
			}
			catch(Exception exception)
			{
				MessageBox.Show("Please copy this information and report this incident to WelreNor, Inc.\n\n" + exception.Message + "\n" + exception.StackTrace,"Exception Caught.",MessageBoxButtons.OK,MessageBoxIcon.Error);
			}

			this.Cursor									= Cursors.Default;
		}

		#endregion

		#endregion

		#endregion

		#region Process

		#region menuProcessStartProcessing_Click

		/// <summary>
		/// 
		/// </summary>
		private void menuProcessStartProcessing_Click(object sender, System.EventArgs e)
		{
			this.Cursor											= Cursors.WaitCursor;

			try
			{
				// The output window is cleared first, so after the run it holds only this run's
				// messages, which are then added to the log.
				rtbOutputWindow.Text							= "";

				// The same CProcess is kept for later runs and for the stop handler.
				if (Process == null)
				{
					Process										= new CProcess();
				}

				// Status is set before the run so the controls lock and Stop is the only process
				// command left enabled.
				Status											= PostProcessingProStatus.Processing;
				// True only for a run started without /online while the LogOnlineWithRealtime
				// setting is on.
				bool bVerboseLoggingWhenOnline					= (m_bOnlineProcessing == false && PostProcessingProApplicationSettings.LogOnlineWithRealtime == true);
				// The run is synchronous on the UI thread; each DisplayMessage callback calls
				// DoEvents, which lets clicks such as Stop be handled during the run.
				Process.PostProcess(ProcessingList,PostProcessingProApplicationSettings.DataDirectoryAction,Filters,Calculations,ActionSets,bVerboseLoggingWhenOnline,Units,new CProcess.MessageDisplayer(this.DisplayMessage));

				// Reached only when PostProcess returns normally; Status then goes back to Ready
				// and unlocks the controls.
				Status											= PostProcessingProStatus.Ready;

				// Appending the output window text keeps every run of this session in the log, one
				// after another.
				ProcessingLog									+= rtbOutputWindow.Text;
			}
			catch(Exception exception)
			{
				MessageBox.Show(this,"Please copy this information and report this incident to WelreNor, Inc.\n\n" + exception.ToString(),"Exception Caught!",MessageBoxButtons.OK,MessageBoxIcon.Error);
			}

			// A full garbage collection runs after each run, whether it ended normally or with an
			// exception.
			GC.Collect();

			this.Cursor											= Cursors.Default;
		}

		#endregion
		#region menuProcessStopProcessing_Click

		/// <summary>
		/// 
		/// </summary>
		private void menuProcessStopProcessing_Click(object sender, System.EventArgs e)
		{
			try
			{
				// Stop Processing is enabled only while Status is Processing, which is set after
				// Process has been created, so Process is set when this runs.
				Process.StopProcessing(new CProcess.MessageDisplayer(this.DisplayMessage));
				Status											= PostProcessingProStatus.Ready;
				this.Cursor										= Cursors.Default;

				GC.Collect();
			}
			catch(Exception exception)
			{
				MessageBox.Show(this,"Please copy this information and report this incident to WelreNor, Inc.\n\n" + exception.ToString(),"Exception Caught!",MessageBoxButtons.OK,MessageBoxIcon.Error);
			}
		}

		#endregion
		#region menuProcessStartActionsOnly_Click

		/// <summary>
		/// 
		/// </summary>
		private void menuProcessStartActionsOnly_Click(object sender, System.EventArgs e)
		{
			this.Cursor								= Cursors.WaitCursor;

			try
			{
				rtbOutputWindow.Text				= "";

				// Status is set before the process object is created, so the controls lock first.
				Status								= PostProcessingProStatus.ProcessingActions;

				// The same CProcess object serves both kinds of run.
				if (Process == null)
				{
					Process							= new CProcess();
				}

				// Only the list, calc sets, calculations, action sets and units are passed; the
				// data directory action is not part of an actions-only run.
				Process.ProcessActionsOnly(ProcessingList,Filters,Calculations,ActionSets,Units,new CProcess.MessageDisplayer(this.DisplayMessage));

				GC.Collect();

				Status								= PostProcessingProStatus.Ready;

				ProcessingLog						+= rtbOutputWindow.Text;
			}
			catch(Exception exception)
			{
				MessageBox.Show(this,"Please copy this information and report this incident to WelreNor, Inc.\n\n" + exception.ToString(),"Exception Caught!",MessageBoxButtons.OK,MessageBoxIcon.Error);
			}

			this.Cursor								= Cursors.Default;
		}

		#endregion
		#region menuProcessStopActionsOnly_Click

		/// <summary>
		/// 
		/// </summary>
		private void menuProcessStopActionsOnly_Click(object sender, System.EventArgs e)
		{
			try
			{
				// Writes a message and returns Status to Ready; no call is made on Process here.
				DisplayMessage("Processing Actrions Only Stopped");
				Status							= PostProcessingProStatus.Ready;
			}
			catch(Exception exception)
			{
				MessageBox.Show(this,"Please copy this information and report this incident to WelreNor, Inc.\n\n" + exception.ToString(),"Exception Caught!",MessageBoxButtons.OK,MessageBoxIcon.Error);
			}
		}
		

		#endregion

		#region DisplayMessage

		/// <summary>
		/// 
		/// </summary>
		private void DisplayMessage(string strMessage)
		{
			// Each message gets the short date padded to 12 characters and the long time padded to
			// 14, so the text columns line up; an 8-character date gets four padding spaces.
			try
			{
				//
				// Prepend Date/Time
				//
				strMessage		=  DateTime.Now.ToShortDateString().PadRight(12,' ') + DateTime.Now.ToLongTimeString().PadRight(14,' ') + strMessage + "\n";

				//
				// Write To Output Window
				//
				rtbOutputWindow.AppendText(strMessage);
				// Scrolling to the caret after AppendText keeps the newest line in view.
				rtbOutputWindow.ScrollToCaret();
				// DoEvents handles queued window messages, so the window repaints and stays
				// clickable while a synchronous run calls back here.
				Application.DoEvents();
			}
			catch(Exception exception)
			{
				MessageBox.Show(this,"Please copy this information and report this incident to WelreNor, Inc.\n\n" + exception.ToString(),"Exception Caught!",MessageBoxButtons.OK,MessageBoxIcon.Error);
			}
		}

		/// <summary>
		/// 
		/// </summary>
		private void DisplayMessage(string strMessage,int iIndentLevel)
		{
			// Works like the one-argument overload but indents the message before the timestamp is
			// added.
			try
			{
				//
				// Indent, then prepend Date/Time
				//
				for (int nIndex = 0; nIndex < iIndentLevel; nIndex++)
				{
					// Each indent level adds four spaces, so level 2 gives eight spaces between
					// the timestamp columns and the text.
					strMessage	= "    " + strMessage;
				}
				strMessage		=  DateTime.Now.ToShortDateString().PadRight(12,' ') + DateTime.Now.ToLongTimeString().PadRight(14,' ') + strMessage + "\n";

				//
				// Write To Output Window
				//
				rtbOutputWindow.AppendText(strMessage);
				rtbOutputWindow.ScrollToCaret();
				Application.DoEvents();
			}
			catch(Exception exception)
			{
				MessageBox.Show(this,"Please copy this information and report this incident to WelreNor, Inc.\n\n" + exception.ToString(),"Exception Caught!",MessageBoxButtons.OK,MessageBoxIcon.Error);
			}
		}

		#endregion

		#endregion

		#region Reports

		#region menuReportsPostProcessingProLog_Click

		/// <summary>
		/// 
		/// </summary>
		private void menuReportsPostProcessingProLog_Click(object sender, System.EventArgs e)
		{
			this.Cursor										= Cursors.WaitCursor;

			try
			{
				// The log is shown in the report form; whatever text the form holds when it closes
				// becomes the new log.
				CReportForm	form						= new CReportForm(Icon,"Processing Log",ProcessingLog,true);
				form.ShowDialog(this);
				ProcessingLog							= form.Report;
			}
			catch(Exception exception)
			{
				MessageBox.Show(this,"Please copy this information and report this incident to WelreNor, Inc.\n\n" + exception.ToString(),"Exception Caught!",MessageBoxButtons.OK,MessageBoxIcon.Error);
			}

			this.Cursor										= Cursors.Default;
		}		
		
		#endregion
		#region menuReportsDataSetsReport_Click

		/// <summary>
		/// 
		/// </summary>
		private void menuReportsDataSetsReport_Click(object sender, System.EventArgs e)
		{
			this.Cursor										= Cursors.WaitCursor;

			try
			{
				// The report dialog gets the application name in its title and one report built
				// from the data sets.
				CDynamicReportsForm	form					= new CDynamicReportsForm(Icon,ApplicationSettings.Name + " Setup Reports");
				form.AddReport(CDatasetCollection.REPORT_TITLE,CDatasetCollection.GenerateReport(Datasets));
				form.ShowDialog(this);
			}
			catch(Exception exception)
			{
				MessageBox.Show(this,"Please copy this information and report this incident to WelreNor, Inc.\n\n" + exception.ToString(),"Exception Caught!",MessageBoxButtons.OK,MessageBoxIcon.Error);
			}

			this.Cursor										= Cursors.Default;
		}

		#endregion
		#region menuReportsFiltersReport_Click

		/// <summary>
		/// 
		/// </summary>
		private void menuReportsFiltersReport_Click(object sender, System.EventArgs e)
		{
			this.Cursor										= Cursors.WaitCursor;

			try
			{
				CDynamicReportsForm	form					= new CDynamicReportsForm(Icon,ApplicationSettings.Name + " Setup Reports");
				// Same pattern as the data sets report, for the calc sets.
				form.AddReport("CalcSets Report",CFilterCollection.GenerateReport(Filters));
				form.ShowDialog(this);
			}
			catch(Exception exception)
			{
				MessageBox.Show(this,"Please copy this information and report this incident to WelreNor, Inc.\n\n" + exception.ToString(),"Exception Caught!",MessageBoxButtons.OK,MessageBoxIcon.Error);
			}

			this.Cursor										= Cursors.Default;
		}

		#endregion
		#region menuReportsActionSetsReport_Click

		/// <summary>
		/// 
		/// </summary>
		private void menuReportsActionSetsReport_Click(object sender, System.EventArgs e)
		{
			this.Cursor										= Cursors.WaitCursor;

			try
			{
				CDynamicReportsForm	form					= new CDynamicReportsForm(Icon,ApplicationSettings.Name + " Setup Reports");
				// Same pattern again, for the ActionSets.
				form.AddReport(CActionSetCollection.REPORT_TITLE,CActionSetCollection.GenerateReport(ActionSets));
				form.ShowDialog(this);
			}
			catch(Exception exception)
			{
				MessageBox.Show(this,"Please copy this information and report this incident to WelreNor, Inc.\n\n" + exception.ToString(),"Exception Caught!",MessageBoxButtons.OK,MessageBoxIcon.Error);
			}

			this.Cursor										= Cursors.Default;
		}

		#endregion
		#region menuReportsNodeReports_Click

		/// <summary>
		/// 
		/// </summary>
		private void menuReportsNodeReports_Click(object sender, System.EventArgs e)
		{
			try
			{
				// Rejects no selection and the first and last top-level rows. Any child row, or a
				// top-level row between them, names a source.
				if (tvwProcessingList.SelectedNode == null ||
					(tvwProcessingList.SelectedNode.Parent == null && (tvwProcessingList.SelectedNode.Index <= 0 || tvwProcessingList.SelectedNode.Index >= tvwProcessingList.Nodes.Count - 1)))
				{
					MessageBox.Show(this,"Please select a directory from the directories to process window.",ApplicationSettings.Name,MessageBoxButtons.OK,MessageBoxIcon.Information);
					return;
				}

				this.Cursor								= Cursors.WaitCursor;

				int	nIndex							= 0;
				// A source row gives its own index and a child row gives its parent's; either way
				// the list entry is that index minus one.
				if (tvwProcessingList.SelectedNode.Parent == null)
				{
					nIndex						= tvwProcessingList.SelectedNode.Index;
				}
				else
				{
					nIndex						= tvwProcessingList.SelectedNode.Parent.Index;
				}
				
				// The six reports are built once, when the form opens. Show is modeless, so the
				// form stays open beside the main window.
				CDynamicReportsForm form			= new CDynamicReportsForm();
				form.Text							= "Reports for node: " + ProcessingList[nIndex - 1].Name;
				form.AddReport("Source Configuration Report",GetConfigurationReport(ProcessingList[nIndex - 1],true));
				form.AddReport("Destination Configuration Report",GetConfigurationReport(ProcessingList[nIndex - 1],false));
				form.AddReport("Source Data Summary Report",GetDataSummaryReport(ProcessingList[nIndex - 1],true));
				form.AddReport("Destination Data Summary Report",GetDataSummaryReport(ProcessingList[nIndex - 1],false));
				form.AddReport("CalcSet Report",GetCalculationSetReport(ProcessingList[nIndex - 1]));
				form.AddReport("ActionSet Report",GetActionSetReport(ProcessingList[nIndex - 1]));
				form.Show();
			}
			catch(Exception exception)
			{
				MessageBox.Show(this,"Please copy this information and report this incident to WelreNor, Inc.\n\n" + exception.ToString(),"Exception Caught!",MessageBoxButtons.OK,MessageBoxIcon.Error);
			}

			this.Cursor										= Cursors.Default;
		}

		#region Private Methods

		#region GetDataSummaryReport

		/// <summary>
		/// 
		/// </summary>
		private string GetDataSummaryReport(CProcessingNode node,bool bUseSource)
		{
			// The path is the source folder with a trailing separator; the destination form adds
			// Post for the relative default or uses the absolute destination.
			try
			{
				//
				// Configure Path
				//
				string strPath			= node.Name;

				// Tack on the "\"
				if (strPath.EndsWith("\\") == false)
				{
					// "C:\Data" becomes "C:\Data\", so the file name can be added directly.
					strPath				+= "\\";
				}

				// Use Destination
				if (bUseSource == false)
				{
					// Relative Destination
					if (node.Destination == ".\\Post")
					{
						// With Destination ".\Post" and source "C:\Data" the folder is
						// "C:\Data\Post\".
						strPath			+= "Post\\";
					}
					// Absolute Destination
					else
					{
						// Any other destination is taken as a full folder path: "D:\Out" becomes
						// "D:\Out\" and the source is no longer used.
						strPath			= node.Destination;

						// Tack on the "\"
						if (strPath.EndsWith("\\") == false)
						{
							strPath		+= "\\";
						}
					}
				}

				// Tack on the Report Name
				strPath					+= "datasum.rpt";


				// A missing file gives a readable message that is shown in place of the report.
				if (new FileInfo(strPath).Exists == false)
				{
					return "Data summary report does not exist.";
				}
				else
				{
					// The whole report file is read into one string.
					return new StreamReader(strPath).ReadToEnd();
				}
			}
			catch(Exception exception)
			{
				MessageBox.Show("Please copy this information and report this incident to WelreNor, Inc.\n\n" + exception.Message + "\n" + exception.StackTrace,"Exception Caught.",MessageBoxButtons.OK,MessageBoxIcon.Error);
			}

			// Reached only after an exception has been shown.
			return "ERROR";
		}
		
		#endregion
		#region GetConfigurationReport

		/// <summary>
		/// 
		/// </summary>
		private string GetConfigurationReport(CProcessingNode node,bool bUseSource)
		{
			try
			{
				//
				// Configure Path
				//
				string strPath						= node.Configuration;

				// "Default" means the report sits with the data, found the same way as the data
				// summary; any other value is a path to a configuration file.
				if (node.Configuration == "Default")
				{
					// Use Source
					strPath							= node.Name;

					// Configure Tail
					if (strPath.EndsWith("\\") == false)
					{
						strPath						+= "\\";
					}
			
					// Use Destination
					if (bUseSource == false)
					{
						// Relative Destination
						if (node.Destination == ".\\Post")
						{
							// Source "C:\Data" with the relative default gives
							// "C:\Data\Post\cas.rpt" for the destination form.
							strPath					+= "Post\\";
						}
						// Absolute Destination
						else
						{
							// An absolute destination replaces the source folder entirely before
							// "cas.rpt" is added.
							strPath					= node.Destination;

							// Tack on the "\"
							if (strPath.EndsWith("\\") == false)
							{
								strPath				+= "\\";
							}
						}
					}
				}
				else
				{
					// This is for the old CAS configuration files: the folder of the file, with
					// its separator, takes the report name
					strPath						= strPath.Substring(0,strPath.LastIndexOfAny(new char[]{'\\',Path.DirectorySeparatorChar})+1);
				}

				// Tack on the Report Name
				strPath								+= "cas.rpt";

				// In the non-default case the report is read from the configuration file's folder:
				// "D:\cfg\run.cpf" gives "D:\cfg\cas.rpt", the same for source and destination. A
				// path with no separator leaves only "cas.rpt".
				if (new FileInfo(strPath).Exists == false)
				{
					return "Configuration report does not exist.";
				}
				else
				{
					return new StreamReader(strPath).ReadToEnd();
				}
			}
			catch(Exception exception)
			{
				MessageBox.Show("Please copy this information and report this incident to WelreNor, Inc.\n\n" + exception.Message + "\n" + exception.StackTrace,"Exception Caught.",MessageBoxButtons.OK,MessageBoxIcon.Error);
			}

			return "ERROR";
		}
		
		#endregion
		#region GetCalculationSetReport

		/// <summary>
		/// 
		/// </summary>
		private string GetCalculationSetReport(CProcessingNode node)
		{
			try
			{
				// The default CalcSet is not looked up, since its details are in the configuration
				// report.
				if (node.Filter == "Default")
				{
					return "Using the default CalcSet - check the configuration report for details.";
				}
				else
				{
					// The CalcSet is looked up by name in the loaded collection; a name that is
					// not there gives a message instead of a report.
					CFilter	calcset					= Filters.Find(node.Filter);
					if (calcset == null)
					{
						return "The filter associated with this node was not found.";
					}
					else
					{
						CReports	reports			= new CReports();
						return CFilter.GenerateReport(calcset,true);
					}
				}
			}
			catch(Exception exception)
			{
				MessageBox.Show("Please copy this information and report this incident to WelreNor, Inc.\n\n" + exception.Message + "\n" + exception.StackTrace,"Exception Caught.",MessageBoxButtons.OK,MessageBoxIcon.Error);
			}

			return "ERROR";
		}
		
		#endregion
		#region GetActionSetReport

		/// <summary>
		/// 
		/// </summary>
		private string GetActionSetReport(CProcessingNode node)
		{
			try
			{
				// Both an empty value and "None" mean no ActionSet; "None" is what the Default
				// menu item stores.
				if (node.ActionSet == "" || node.ActionSet == "None")
				{
					return "No ActionSet is associated with this node.";
				}
				else
				{
					// The ActionSet is looked up by name; a missing name gives a message instead
					// of a report.
					CActionSet	actionset				= ActionSets.Find(node.ActionSet);
					if (actionset == null)
					{
						return "The ActionSet associated with this node was not found.";
					}
					else
					{
						CReports	reports			= new CReports();
						return CActionSet.GenerateReport(actionset,true);
					}
				}
			}
			catch(Exception exception)
			{
				MessageBox.Show("Please copy this information and report this incident to WelreNor, Inc.\n\n" + exception.Message + "\n" + exception.StackTrace,"Exception Caught.",MessageBoxButtons.OK,MessageBoxIcon.Error);
			}

			return "ERROR";
		}
		
		#endregion
		
		#endregion

		#endregion
		#endregion
		#region Help

		#region menuHelpContents_Click

		/// <summary>
		/// 
		/// </summary>
		protected override void menuHelpContents_Click(object sender, System.EventArgs e)
		{
			// The help path was set in the constructor to a file named after the title, next to
			// the executable.
			Help.ShowHelp(this,helpProvider1.HelpNamespace);
		}

		#endregion
		#region menuHelpIndex_Click

		/// <summary>
		/// 
		/// </summary>
		protected override void menuHelpIndex_Click(object sender, System.EventArgs e)
		{
			// Opens the index of the same help file.
			Help.ShowHelpIndex(this,helpProvider1.HelpNamespace);
		}

		#endregion
		#region menuHelpSearch_Click

		/// <summary>
		/// 
		/// </summary>
		protected override void menuHelpSearch_Click(object sender, System.EventArgs e)
		{
			// Opens the search page of the same help file.
			Help.ShowHelp(this,helpProvider1.HelpNamespace,HelpNavigator.Find,"");
		}

		#endregion

		#endregion

		#endregion
		#region Event Handlers

		#region CPostProcessingProForm_Load

		/// <summary>
		/// 
		/// </summary>
		private void CPostProcessingProForm_Load(object sender, System.EventArgs e)
		{
		}

		#endregion
		#region CPostProcessingProForm_Closing

		/// <summary>
		/// 
		/// </summary>
		private void CPostProcessingProForm_Closing(object sender, System.ComponentModel.CancelEventArgs e)
		{
		}

		#endregion

		#region PostProcessingProLog

		#region OpenPostProcessingLog

		/// <summary>
		/// Opens the post processing log
		/// </summary>
		private void OpenPostProcessingLog()
		{
			try
			{
				// The log lives in the system data path; if the file is missing the current log is
				// kept.
				FileInfo file	= new FileInfo(new CPPPSystem32Path().Path + "Log.txt");
				if (file.Exists == false)
				{
					return;
				}
			
				// The whole file replaces the log text.
				FileStream fs	= file.OpenRead();
				StreamReader sr = new StreamReader(fs);

				ProcessingLog	= sr.ReadToEnd();
	
				sr.Close();
				fs.Close();
			}
			catch(Exception exception)
			{
				MessageBox.Show(this,"Please copy this information and report this incident to WelreNor, Inc.\n\n" + exception.ToString(),"Exception Caught!",MessageBoxButtons.OK,MessageBoxIcon.Error);
			}
		}
		#endregion
		#region SavePostProcessingLog

		/// <summary>
		/// Saves the post processing log
		/// </summary>
		private void SaveProcessingLog()
		{
			try
			{	
				FileStream fs;
				// The folder is created if needed; an existing file is opened for writing,
				// otherwise a new one is made.
				FileInfo file = new FileInfo(new CPPPSystem32Path().Path + "Log.txt");
				if (file.Directory.Exists == false)
				{
					file.Directory.Create();
				}

				if (file.Exists == true)
				{
					fs = file.OpenWrite();
				}
				else
				{
					fs = file.Create();
				}

				StreamWriter				sw = new StreamWriter(fs);
			
				// Characters are filtered one by one: newline becomes a line break, tab four
				// spaces, and only characters from space to 'z' are kept. Carriage returns, '{',
				// '|', '}', '~' and any non-ASCII text are dropped.
				for (int nIndex = 0; nIndex < ProcessingLog.Length; nIndex++)
				{
					if (ProcessingLog[nIndex] == '\n')
					{
						sw.WriteLine();
					}
					else if (ProcessingLog[nIndex] == '\t')
					{
						sw.Write("    ");
					}
					else if (ProcessingLog[nIndex] >= ' ' && ProcessingLog[nIndex] <= 'z')
					{
						// Characters outside these cases are skipped, so "a\tb" is written as "a
						// b".
						sw.Write(ProcessingLog[nIndex]);
					}
				}

				sw.Close();
				fs.Close();

				// An empty log still creates or opens the file above; it is deleted here after
				// being closed.
				if (ProcessingLog == "")
				{
					file.Delete();
				}
			}
			catch(Exception exception)
			{
				MessageBox.Show(this,"Please copy this information and report this incident to WelreNor, Inc.\n\n" + exception.ToString(),"Exception Caught!",MessageBoxButtons.OK,MessageBoxIcon.Error);
			}
		}
		#endregion

		#endregion

		#region Output Window

		#region Clear

		/// <summary>
		/// 
		/// </summary>
		private void ctxOutputWindowClear_Click(object sender, System.EventArgs e)
		{
			// Clears only the window; the log already holds the text of finished runs.
			rtbOutputWindow.Clear();
		}
		#endregion

		#endregion
		#region Processing List

		#region CPostProcessingProForm_NewConfiguration

		/// <summary>
		/// 
		/// </summary>
		protected override void NewConfiguration()
		{
			// Assigning through the property rebuilds the tree as an empty list with only its
			// starting and ending rows.
			ProcessingList					= new CProcessingNodeCollection();
		}
		
		#endregion
		#region CPostProcessingProForm_OpenConfiguration

		/// <summary>
		/// 
		/// </summary>
		protected override void OpenConfiguration(string strFileName)
		{
			// The file is loaded into a new collection before it replaces the current one.
			CProcessingNodeCollection	temp	= new CProcessingNodeCollection();
			temp.Load(strFileName);
			ProcessingList						= temp;

			// Controls are refreshed because the new list can change what Start and the expand
			// buttons allow.
			UpdateControls();
		}
		
		#endregion
		#region CPostProcessingProForm_SaveConfiguration

		/// <summary>
		/// 
		/// </summary>
		protected override void SaveConfiguration(string strFileName)
		{
			// The list, with its starting and ending ActionSets and per-source settings, is saved
			// as the configuration.
			ProcessingList.Save(strFileName);
		}
		#endregion

		#endregion
		#region Tool Bar

		#region CPostProcessingProForm_ToolBarClick

		/// <summary>
		/// 
		/// </summary>
		private void toolBar_Click(object sender, System.Windows.Forms.ToolBarButtonClickEventArgs e)
		{
			// Dispatches on the Tag each button got in the designer; a tag with no matching case
			// does nothing.
			switch (e.Button.Tag.ToString())
			{
				case "DataSet Definition":

					menuConfigureDataSetDefinitions_Click(null,null);
					break;

				case "Filter Definition":

					menuConfigureFilterDefinitions_Click(null,null);
					break;

				case "ActionSet Definition":

					menuConfigureActionSetDefinitions_Click(null,null);
					break;

				case "User Defined Calculations":

					menuConfigureUserDefinedCalculations_Click(null,null);
					break;

				case "CAS Configuration Pro":

					menuConfigureCASConfigurationPro_Click(null,null);
					break;

				case "Start Processing":

					menuProcessStartProcessing_Click(null,null);
					break;

				case "Process Actions Only":

					menuProcessStartActionsOnly_Click(null,null);
					break;

				case "Stop Processing":

					menuProcessStopProcessing_Click(null,null);
					break;
			}
		}

		#endregion

		#endregion
		#region Processing List TreeView Handlers

		/// <summary>
		/// 
		/// </summary>
		private void tvwProcessingList_AfterExpand(object sender, System.Windows.Forms.TreeViewEventArgs e)
		{
			// Only source rows have children, so only they raise this event; their index minus one
			// is the list entry.
			ProcessingList[e.Node.Index - 1].Expanded			= true;
		}

		/// <summary>
		/// 
		/// </summary>
		private void tvwProcessingList_AfterCollapse(object sender, System.Windows.Forms.TreeViewEventArgs e)
		{
			// The same index mapping as AfterExpand; UpdateProcessingList unhooks this handler
			// while it clears the tree.
			ProcessingList[e.Node.Index - 1].Expanded			= false;
		}


		/// <summary>
		/// 
		/// </summary>
		private void ctxSoureRestoreDefaults_Click(object sender, System.EventArgs e)
		{
			Modified		= true;
		}
		#endregion

		#region ProcessCommandLine

		/// <summary>
		/// Overrides the ProcessCommandLine in the CSDIApplicationForm and extends the command line processing
		/// </summary>
		protected override void ProcessCommandLine()
		{
			//
			// Process the command line
			//
			bool			bProcessFlag			= false;
			// The switches fill a one-source list, and /l loads a configuration file instead.
			// Either /s or /l sets the process flag; without one of them no run starts.
			bool			bLoadConfigurationFile	= false;
			m_bExitAfterProcessing					= false;
			m_bOnlineProcessing						= false;
			int				iOnlineProcess			= 0;

			// The one node from the command line is added to its own list first, so switches after
			// /s still change the same node.
			CProcessingNode				processingNode	= new CProcessingNode();
			CProcessingNodeCollection	processingList	= new CProcessingNodeCollection();
			processingList.Add(processingNode);

			// Element 0 is the executable path, so parsing starts at 1.
			string[]		arstrCmdLine	= Environment.GetCommandLineArgs();
			for (int nIndex = 1; nIndex < arstrCmdLine.Length; nIndex++)
			{
				// Switches are case-insensitive. Each switch with a value reads the next argument
				// and skips it with nIndex++, so "/s C:\Data /cs Fast" sets the source, then the
				// CalcSet.
				switch (arstrCmdLine[nIndex].ToLower())
				{
					case "/a":		// Specifies the ActionSet of the processing node

							// This value sets the single node's ActionSet, not the list's starting
							// or ending ActionSet.
							processingNode.ActionSet			= arstrCmdLine[nIndex+1];
							nIndex++;
							break;

					case "/c":		// Specifies the Configuration of the processing node

							processingNode.Configuration		= arstrCmdLine[nIndex+1];
							nIndex++;
							break;

					case "/d":		// Specifies the Destination of the processing node

							processingNode.Destination			= arstrCmdLine[nIndex+1];
							nIndex++;
							break;

					case "/ea":		// Specifies the ActionSet for the ending ActionSet in the processing list
						
							processingList.EndingActionSet		= arstrCmdLine[nIndex+1];
							nIndex++;
							break;

					case "/cs":		// Specifies the Filter of the processing node

							processingNode.Filter				= arstrCmdLine[nIndex+1];
							nIndex++;
							break;			
	
					case "/l"	:	// Specifies the CPostProcessingProConfiguration to load before processing

							// The file is loaded through OpenConfiguration, which installs the
							// list at once; the command-line list is then used only with /online.
							OpenConfiguration(arstrCmdLine[nIndex+1]);
							nIndex++;
							bLoadConfigurationFile				= true;
							bProcessFlag						= true;
							break;

					case "/s":		// Specifies the Source of the processing node

							// The source is the only per-node switch that sets the process flag.
							processingNode.Name					= arstrCmdLine[nIndex+1];
							nIndex++;
							bProcessFlag						= true;
							break;
						
					case "/sa":		// Specifies the ActionSet for the starting ActionSet in the processing list
						
							processingList.StartingActionSet	= arstrCmdLine[nIndex+1];
							nIndex++;
							break;						

					case "/pp":		// Start processing as soon as the application is loaded
					
							// 1 starts full processing and 2 starts actions only; when both
							// appear, the one given last wins.
							iOnlineProcess						= 1;
							break;

					case "/pa":		// Start processing actions only as soon as the application is loaded
					
							iOnlineProcess						= 2;
							break;

					case "/x":		// Exit after processing

							m_bExitAfterProcessing				= true;
							break;

					case "/online":	// Configure to process online

							m_bOnlineProcessing					= true;
							break;

					case "/noremote":	// Don't allow remote drive selection

							// Clearing this flag keeps remote drives hidden at later points that
							// check it.
							m_bShowRemoteDrives2				= false;
							// The tree was filled in the constructor, before the command line is
							// read here: the flag is handed on to it now.
							dtAvailableDirectories.ShowRemoteDrives	= false;
							dtAvailableDirectories.UpdateAll();
							break;
				}
			}

			// Nothing below runs unless /s or /l was given, even when /pp, /pa or /online were.
			if (bProcessFlag == true)
			{
				// The setting is saved here so the online override below lasts only for this run
				// and is not kept.
				DataDirectoryActions	originalAction			= PostProcessingProApplicationSettings.DataDirectoryAction;

				if (m_bOnlineProcessing == true)
				{
					// Online mode writes the results into the source folder with Overwrite, the
					// default configuration and the "Online" CalcSet. It always runs full
					// processing and then closes.
					PostProcessingProApplicationSettings.DataDirectoryAction	= DataDirectoryActions.Overwrite;
					processingNode.Destination													= processingNode.Name;
					processingNode.Configuration												= "Default";
					processingNode.Filter														= "Online";
					iOnlineProcess																= 1;
					m_bExitAfterProcessing														= true;
				}

				// Don't set the processing list if they are processing the current configuration
				if (bLoadConfigurationFile == false || m_bOnlineProcessing == true)
				{
					// The command-line list is used unless a configuration file was loaded; online
					// mode uses it even then.
					ProcessingList							= processingList;
				}

				// Processing runs here, inside the command-line handling, so the window is still
				// busy until it ends.
				if (iOnlineProcess == 1)
				{
					menuProcessStartProcessing_Click(null,null);
				}
				else if (iOnlineProcess == 2)
				{
					menuProcessStartActionsOnly_Click(null,null);
				}

				// Restored whether or not a run started, so the saved settings keep the user's own
				// choice.
				PostProcessingProApplicationSettings.DataDirectoryAction						= originalAction;
			}

			// /x alone, with no source, still closes the window.
			if (m_bExitAfterProcessing == true)
			{
				Close();
			}
		}

		#endregion

		#region dtAvailableDirectories_Click

		/// <summary>
		/// 
		/// </summary>
		private void dtAvailableDirectories_Click(object sender, System.EventArgs e)
		{
			UpdateControls();
		}
		
		#endregion
		#region tvwProcessingList_Enter / Leave

		/// <summary>
		/// 
		/// </summary>
		private void tvwProcessingList_Enter(object sender, System.EventArgs e)
		{
			// The print item and tool tip are relabelled to show which pane will print;
			// GetPrintString chooses by focus the same way.
			UpdateControls();

			menuFilePrint.Text				= "&Print Processing List";
			tbbPrint.ToolTipText			= "Print Processing List";
		}

		/// <summary>
		/// 
		/// </summary>
		private void tvwProcessingList_Leave(object sender, System.EventArgs e)
		{
			UpdateControls();
		}

		/// <summary>
		/// 
		/// </summary>
		private void rtbOutputWindow_Leave(object sender, System.EventArgs e)
		{
			UpdateControls();
		}
	
		/// <summary>
		/// 
		/// </summary>
		private void rtbOutputWindow_Enter(object sender, System.EventArgs e)
		{
			UpdateControls();

			// Same relabelling for the output window.
			menuFilePrint.Text				= "&Print Output window";
			tbbPrint.ToolTipText			= "Print Output Window";
		}

		/// <summary>
		/// 
		/// </summary>
		private void tvwProcessingList_DoubleClick(object sender, System.EventArgs e)
		{
			try
			{
				//
				// Bail out if nothing is selected
				//
				if (tvwProcessingList.SelectedNode == null)
				{
					// The dispatch runs on the row text, so every row type opens its matching
					// dialog.
					return;
				}


				//
				// Dispatch on the text of the selected node
				//
				string	strText		= tvwProcessingList.SelectedNode.Text;
				// The tests run in order, so the first matching word wins. Both "Starting
				// ActionSet" and "Ending ActionSet" reach the ActionSet dialog, which handles
				// both.
				if (strText.IndexOf("Configuration") >= 0)
				{
					ctxConfigurationSelectConfiguration_Click(null,null);
				}
				else if (strText.IndexOf("CalcSet") >= 0)
				{
					ctxFilterAvailableFilter_Click(null,null);
				}
				else if (strText.IndexOf("Destination") >= 0)
				{
					ctxDestinationSelectDestination_Click(null,null);
				}
				else if (strText.IndexOf("ActionSet") >= 0)
				{
					ctxActionSetAvailableActionSets_Click(null,null);
				}
			}
			catch(Exception exception)
			{
				MessageBox.Show(this,"Please copy this information and report this incident to WelreNor, Inc.\n\n" + exception.ToString(),"Exception Caught!",MessageBoxButtons.OK,MessageBoxIcon.Error);
			}
		}

		#endregion

		#region GetPrintString

		/// <summary>
		/// 
		/// </summary>
		protected override void GetPrintString()
		{
			// PrintString stays empty when neither pane has the focus.
			PrintString								= "";
			
			// The output window prints its plain text in its own font.
			if (rtbOutputWindow.Focused == true)
			{
				printDocument.DocumentName			= ApplicationSettings.Name + " - Output Window";
				PrintString							= rtbOutputWindow.Text;
				PrintFont							= rtbOutputWindow.Font;
			}
			else if (tvwProcessingList.Focused == true)
			{
				printDocument.DocumentName			= ApplicationSettings.Name + " - Processing List";

				// Each top-level row is printed, then its child rows, each indented by eight
				// spaces.
				for (int nDataset = 0; nDataset < tvwProcessingList.Nodes.Count; nDataset++)
				{
					PrintString	+= tvwProcessingList.Nodes[nDataset].Text + "\n";
					for (int nDirectory = 0; nDirectory < tvwProcessingList.Nodes[nDataset].Nodes.Count; nDirectory++)
					{
						PrintString	+= "        " + tvwProcessingList.Nodes[nDataset].Nodes[nDirectory].Text + "\n";
					}
				}

				PrintFont							= tvwProcessingList.Font;
			}
		}

		#endregion

		#region btnAdd_Click

		/// <summary>
		/// 
		/// </summary>
		private void btnAdd_Click(object sender, System.EventArgs e)
		{
			//
			// Create Directory List
			//
			ArrayList	lstNewItems		= new  ArrayList();


			//
			// Test for Root Drive
			//
			if (dtAvailableDirectories.SelectedNode.Text == "DataSets")
			{
				// The DataSets root itself adds nothing; UpdateControls also disables Add for it.
				return;
			}
			
			// Under the DataSets root, a data set row adds all its directories, and a deeper row
			// adds its own text. A file-system row adds its full path with the doubled separator
			// after the drive removed, so "C:\" plus "Data" gives "C:\Data".
			if (dtAvailableDirectories.GetRootNode(dtAvailableDirectories.SelectedNode).Text	== "DataSets")
			{
				if (dtAvailableDirectories.SelectedNode.Parent != null && dtAvailableDirectories.SelectedNode.Parent.Text == "DataSets")
				{
					// The data set is found by its row text among the loaded data sets.
					CDataset	dataset		= Datasets.Find(dtAvailableDirectories.SelectedNode.Text);
					if (dataset.Directories.Count <= 0)
					{
						MessageBox.Show(this,"The DataSet: " + dataset.Name + " is empty.\nNo directories will be added.","DataSet Is Empty",MessageBoxButtons.OK,MessageBoxIcon.Information);
					}

					// An empty data set adds nothing after the message, so the count check below
					// skips the refresh.
					for (int nIndex = 0; nIndex < dataset.Directories.Count; nIndex++)
					{
						lstNewItems.Add(dataset.Directories[nIndex].ToString());
					}
				}
				else
				{
					// A row deeper under DataSets adds its own text as the source path.
					lstNewItems.Add(dtAvailableDirectories.SelectedNode.Text);
				}
			}
			else
			{
				// The drive node text already ends in a separator ("C:\", "/"), so the path
				// separator joined after it is dropped.
				lstNewItems.Add(dtAvailableDirectories.SelectedNode.FullPath.Replace(Path.DirectorySeparatorChar + dtAvailableDirectories.PathSeparator,Path.DirectorySeparatorChar.ToString()));
			}


			//
			// Add Selected Directories
			//
			for (int nIndex = 0; nIndex < lstNewItems.Count; nIndex++)
			{
				// Each new source starts from the node's own defaults; only its name is set here.
				CProcessingNode	node	= new CProcessingNode(lstNewItems[nIndex].ToString());
				ProcessingList.Add(node);
			}
			
			
			//
			// Update The Tree View if Something was added
			//
			if (lstNewItems.Count > 0)
			{
				// The tree is rebuilt so the new sources get their four child rows.
				Modified	= true;
				UpdateProcessingList();
			}

		}
		

		#endregion
		#region btnRemove_Click

		/// <summary>
		/// 
		/// </summary>
		private void btnRemove_Click(object sender, System.EventArgs e)
		{
			// The selected row index minus one is the list entry; UpdateControls allows Remove
			// only for rows between the first and last.
			ProcessingList.Delete(tvwProcessingList.SelectedNode.Index - 1);
			UpdateProcessingList();
			Modified	= true;
		}

		#endregion

		#region dtAvailableDirectories_AfterSelect

		/// <summary>
		/// 
		/// </summary>
		private void dtAvailableDirectories_AfterSelect(object sender, System.Windows.Forms.TreeViewEventArgs e)
		{
			// Selection in either tree decides whether Add and Remove are enabled.
			UpdateControls();
		}
		
		#endregion
		#region tvwProcessingList_AfterSelect

		/// <summary>
		/// 
		/// </summary>
		private void tvwProcessingList_AfterSelect(object sender, System.Windows.Forms.TreeViewEventArgs e)
		{
			UpdateControls();
		}
		
		#endregion

		#region ctxSourceNodeReports_Click

		/// <summary>
		/// 
		/// </summary>
		private void ctxSourceNodeReports_Click(object sender, System.EventArgs e)
		{
			// The context menu item runs the same report code as the Reports menu, on the row just
			// selected by right click.
			menuReportsNodeReports_Click(sender,e);
		}
		
		#endregion

		#region UpdateMainMenu

		/// <summary>
		/// 
		/// </summary>
		protected override void UpdateMainMenu()
		{
			try
			{
				// The menus are rebuilt in a fixed order: File, View, Configure, Process, Reports,
				// Tools, Help.
				mainMenu.MenuItems.Clear();
				mainMenu.MenuItems.Add(menuFile);
				mainMenu.MenuItems.Add(menuView);
				mainMenu.MenuItems.Add(menuConfigure);
				mainMenu.MenuItems.Add(menuProcess);
				mainMenu.MenuItems.Add(menuReports);
				mainMenu.MenuItems.Add(menuTools);
				mainMenu.MenuItems.Add(menuHelp);
			}
			catch(Exception exception)
			{
				MessageBox.Show(this,"Please copy this information and report this incident to WelreNor, Inc.\n\n" + exception.ToString(),"Exception Caught!",MessageBoxButtons.OK,MessageBoxIcon.Error);
			}
		}
	
		#endregion

		#region statusBar_DrawItem

		/// <summary>
		/// 
		/// </summary>
		private void statusBar_DrawItem(object sender, System.Windows.Forms.StatusBarDrawItemEventArgs sbdevent)
		{
			try
			{
				// Only the owner-drawn panel raises this event; it is red while either kind of run
				// is going on and green otherwise.
				sbdevent.Graphics.FillRectangle(Processing == true ? Brushes.Red : Brushes.Green,sbdevent.Bounds);
			}
			catch(Exception exception)
			{
				MessageBox.Show(this,"Please copy this information and report this incident to WelreNor, Inc.\n\n" + exception.ToString(),"Exception Caught!",MessageBoxButtons.OK,MessageBoxIcon.Error);
			}
		}

		#endregion

		#region LoadLayout()

		/// <summary>
		/// 
		/// </summary>
		protected override void LoadLayout(RegistryKey subkey)
		{
			// The stored widths use the current sizes as fallbacks, so a missing value leaves the
			// layout unchanged.
			base.LoadLayout(subkey);

			pnlAvailableDirectories.Width								= int.Parse(subkey.GetValue("Vertical",pnlAvailableDirectories.Width).ToString());
		    pnlOutputWindow.Height										= int.Parse(subkey.GetValue("Horizontal",pnlOutputWindow.Height).ToString());
		}

		#endregion
		#region SaveLayout()

		/// <summary>
		/// 
		/// </summary>
		protected override void SaveLayout(RegistryKey subkey)
		{
			base.SaveLayout(subkey);

			// The splitter positions are saved as the left panel's width and the output panel's
			// height, under the names LoadLayout reads.
			subkey.SetValue("Vertical",pnlAvailableDirectories.Width);
			subkey.SetValue("Horizontal",pnlOutputWindow.Height);
		}

		#endregion
		
		#endregion

		#endregion

		#region Change System Folder
		/// <summary>
		/// Deletes all the files in the directory passed in using recursion
		/// </summary>
		protected void DeleteSystemFolder(string strFolder)
		{
			// Expects a folder path ending in "\", since names are added straight onto it.
			if (Directory.Exists(strFolder) == false)
			{
				return;
			}

			try
			{
				string	strTemp;
				string	strDir;
				string	strFile;

				// Subfolders are emptied and removed first, so the final non-recursive
				// Directory.Delete finds the folder empty.
				foreach(string strDirectoryName in Directory.GetDirectories(strFolder))
				{
					// Only the last name part is kept and added to the parent path with a trailing
					// "\", the form the recursive call expects.
					strDir	= strDirectoryName.Substring(strDirectoryName.LastIndexOf("\\")+1);
					strTemp = strFolder+strDir+"\\";
					DeleteSystemFolder(strTemp);
				}

				// Files in this folder are deleted by rebuilding each path from the folder and the
				// file name.
				foreach(string strFilePath in Directory.GetFiles(strFolder))
				{
					strFile = strFilePath.Substring(strFilePath.LastIndexOf("\\")+1);
					strTemp = strFolder+strFile;
					File.Delete(strTemp);
				}
				// Any failure leaves the rest of the folder in place, since the catch below
				// ignores every exception.
				Directory.Delete(strFolder,false);
			}
			catch
			{
			}
		}


		/// <summary>
		/// 
		/// </summary>
		protected void CopySystemFiles(string strSrc,string strDest)
		{
			// Both paths are expected to end in "\", since names are added straight onto them.
			if (Directory.Exists(strSrc) == false)
			{
				return;
			}
			string	src;
			string	strDir;
			string	strDest2;
			string	dest;

			// The old system path is compared in lower case, with its trailing separator, to each
			// subfolder found.
			string	strNewSystemPath		= new CPPPSystem32Path().OldPath.ToLower();

			try
			{
				// The destination is created before any copy, so subfolders and files have
				// somewhere to go.
				if (Directory.Exists(strDest) == false)
				{
					Directory.CreateDirectory(strDest);
				}
				

				foreach(string strDirectoryName in Directory.GetDirectories(strSrc))
				{
					// A subfolder that is the old system path is copied into the new system path,
					// not under the destination.
					if (strDirectoryName.ToLower() + "\\" == strNewSystemPath)
					{
						src			= strDirectoryName + "\\";
						// All other subfolders keep their names under the destination;
						// "C:\Old\Sub" under "D:\New\" goes to "D:\New\Sub\".
						dest		= new CPPPSystem32Path().Path;
					}
					else
					{
						strDir		= strDirectoryName.Substring(strDirectoryName.LastIndexOf("\\")+1);
						src			= strSrc + strDir + "\\";
						dest		= strDest + strDir + "\\";
					}
					CopySystemFiles(src,dest);
				}

				foreach(string strFilePath in Directory.GetFiles(strSrc))
				{
					// Only the file name is kept, then joined to the source and destination
					// folders.
					strDir			= strFilePath.Substring(strFilePath.LastIndexOf("\\")+1);
					// QUATETRA assemblies are not copied; all other files overwrite any existing
					// copies.
					if (AssemblyDll.IsQUATETRAAssembly(strDir) == false)
					{
						src			= strSrc+strDir;
						strDest2	= strDest+strDir;
						// A failure stops the copy at this level without a message, because the
						// catch below ignores every exception.
						File.Copy(src,strDest2,true);
					}
				}
			}
			catch
			{
			}
		}

		/// <summary>
		/// 
		/// </summary>
		protected void MarkSystemFolderUpdated()
		{
			try
			{
				// CreateSubKey opens the key or creates it under the current user, so this works
				// on first run.
				RegistryKey	subKeyThis						= Registry.CurrentUser.CreateSubKey("SOFTWARE\\" + COMPANY_NAME + "\\" + APPLICATION_TITLE);
				subKeyThis.SetValue(SYSTEMFOLDER_UPDATED_KEY,1);
				subKeyThis.Close();
			}
			catch
			{
			}
		}

		/// <summary>
		/// Determine if the system folder needs to be updated
		/// </summary>
		/// <returns></returns>
		protected bool DoUpdateSystemFolder()
		{
			// A missing key means the folder is updated.
			bool			bUpdate			= true;
			string			strRegistryKey	= "SOFTWARE\\" + COMPANY_NAME + "\\" + APPLICATION_TITLE;
			// Read-only open; a null result leaves bUpdate true.
			RegistryKey		subKeyExists	= Registry.CurrentUser.OpenSubKey(strRegistryKey);
			if (subKeyExists != null)
			{
				try
				{
					// A stored 1 means already done, so no update; 0 means update. A missing value
					// makes the int cast throw, which the catch also turns into an update.
					bUpdate			= !Convert.ToBoolean((int)subKeyExists.GetValue(SYSTEMFOLDER_UPDATED_KEY));
				}
				catch
				{
					bUpdate			= true;
				}
			}

			return bUpdate;
		}

		/// <summary>
		/// 
		/// </summary>
		protected bool UpdateSystemFolder()
		{
			// Returns true only when the old folder existed and a copy was tried; the constructor
			// then saves the calculations once.
			bool	bRet			= false;
			if (DoUpdateSystemFolder() == true)
			{
				//
				// Try to update
				//
				string SourcePath;
				string DestPath;			
				// The source is the old folder; if it does not exist nothing is copied and bRet
				// stays false.
				SourcePath		= new CPPPSystem32Path().OldOBMENOPath;
				if (Directory.Exists(SourcePath))
				{
					DestPath	= new CPPPSystem32Path().Path;

					try
					{
						CopySystemFiles(SourcePath,DestPath);
					}
					catch {}

					// Set even if the copy failed, since copy errors are ignored inside
					// CopySystemFiles.
					bRet	= true;
				}

				//
				// Mark the folder as updated even when the system folder doesn't exist...
				//
				MarkSystemFolderUpdated();
			}
		
			try
			{
				// The system data path is created on every start, whether or not an update was
				// needed.
				new CPPPSystem32Path().CreatePath();
			}
			catch(System.Exception)
			{
				MessageBox.Show(this,"Error creating application data directory!","Create Path Error",MessageBoxButtons.OK,MessageBoxIcon.Error);
			}

			// This flag only says whether files were copied; creating the path does not change it.
			return bRet;
		}
		#endregion

	}
}
