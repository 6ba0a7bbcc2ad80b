/*
 * Builds and starts the main window of a drive-service tool, turning a settings file and a string
 * table into a working form with a configured serial interface object. Each constructor docks the
 * toolbars, status bar and progress bar through a ToolBarManager. It then reads settings.xml from
 * the working directory into IniDataSet, writing a small default file when the read fails. Next it
 * walks the settings rows to set up sd, the parameter file, the message file and the help files,
 * and only then loads MessageDataSet. The G-MODE combo boxes, captions and tooltips are filled
 * after that loading. SdoMessage turns an SDO error number into a message box built from
 * string-table entries.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.IO;
using Microsoft.Win32;
using driveLibUart;
using rpaulo.toolbar;
using ListViewEx;
using ZedGraph;
using Label = System.Windows.Forms.Label;
using evdeRel.XML_files;


namespace evdeRel
{
	/// <summary>
	/// The program's main window.
	/// </summary>
	public partial class Form1 : System.Windows.Forms.Form
	{
        /// <summary>
        /// Reset to 0 by both constructors; nothing else in this file reads or changes it.
        /// </summary>
        private int m_activity_indicator;
		

        /// <summary>
        /// Filled by LoadStrings from the Axis1String, Axis2String and Axis3String entries of the
        /// MAIN group, and copied into label1 to label3 there.
        /// </summary>
        public string m_axis1_string;
        public string m_axis2_string;
        public string m_axis3_string;
        public int lastkstartstring;
		
		
		
		private MainMenu mainMenu1;
		private MenuItem menuItem1;
		private MenuItem menuItem2;
		private MenuItem menuItem3;
		private MenuItem menuItem4;
		private ToolBar toolBar1;
		private StatusBar statusBar1;
		private TreeView treeView1;
		private Splitter splitter1;
		private ListViewEx.ListViewEx listView1;
		private ImageList ILToolbar;
		private ImageList ILTreeView;
		private ImageList ILStatus;
		private StatusBarPanel statusBarPanel1;
		private StatusBarPanel statusBarPanel2;
		private ImageList ILListViewL;
		private ImageList ILListViewS;
		
		
		private MenuItem menuItem5;
		private MenuItem menuItem7;
		private MenuItem menuItem8;
		private MenuItem menuItem10;
		
		private ToolBarButton connect;
		private ToolBarButton disconnect;
		private ContextMenu contextMenu1;
		private MenuItem menuItem12;
		private MenuItem menuItem13;
		private TextBox textBox1;
		private ProgressBar progressBar1;
		private ComboBox comboBox1;
		private ToolBar toolBar2;
		private ToolBar toolBar3;
        private ToolBarButton FlashProgram;
        private ToolBarButton FlashRead;
		
		private ToolBar toolBar4;
		private ToolBarButton toolBarUP;
		private ToolBarButton toolBarDown;
		
		/// <summary>
		/// Serial SDO interface. Both constructors copy the three timeout settings and the
		/// interface name into it before calling DiscoveryIN.
		/// </summary>
		public driveLibUart.dnSDO sd = new driveLibUart.dnSDO();
		public dorvaRia.XML_files.xAxisScale xAxisDataSet = new dorvaRia.XML_files.xAxisScale();   
		public float chart_point_size = 0;   
		
		private ToolBarButton Refresh_;
		private ToolBarButton drive_enable;
		
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.HelpProvider helpProvider1;
		
        public int doingrefresh = 0;
		private int Edit_mode = 0;
        public bool Main_request_focus = false;
        public bool Multiview_request_focus = false;
        public bool MonitorView_request_focus = false;
        public bool TerminalView_request_focus = false;
		
		private bool detailView = false;
		
		// out of touch working
		public int IsOffline = 0;
		//Instance of About dialog box.
        private Form m_AboutBox = null;
        private Form m_AboutBoxClone = null;


		private Panel panelAxis1;
		private Label label1;
		private Label label2;
		private ToolBar toolBar5;
		private ComboBox comboBox2;
		private Label label3;
		private ToolBar toolBar6;
		private ComboBox comboBox3;
		private Panel panelAxis2;
		private Panel panelAxis3;
		private ToolTip toolTip1;
		private ToolBarButton drive_enable2;
		private ToolBarButton drive_enable3;
		private ToolBarButton drive_unbreak;
		private ToolBarButton drive_unbreak2;
		private ToolBarButton drive_unbreak3;
		private MenuItem menuItem14;
		private MenuItem menuItem15;
		private MenuItem menuItem16;
		private MenuItem menuItem17;
		private MenuItem menuItem18;
		private MenuItem menuItem19;
		/// <summary>
		/// These three settings are read at the end of the Form1(Form) constructor. The
		/// parameterless constructor reads only request_critical_section, so the other two stay 0
		/// there.
		/// </summary>
		private int request_critical_section;
		private int request_parameter_refresh;
		private int request_clear_params;
		private SaveFileDialog saveFileDialog1;
		private OpenFileDialog openFileDialog1;
		private OpenFileDialog openHexDialog;
		private MenuItem menuItem9;
        private MenuItem menuItem20;
		private MenuItem menuItem21;
		private MenuItem menuItem22;
		private int sdrive_interface_exsistance;
		private MenuItem menuItem23;

// Multiaxis configuration:
        public int m_axis1_existance = 1;
        /// <summary>
        /// All three axis flags start at 1; nothing in this file changes them.
        /// </summary>
        public int m_axis2_existance = 1;
        public int m_axis3_existance = 1;


		
	    private MenuItem menuItem24;
		public Analyse MultiView;
		public monitor MonitorView;
		public terminal TerminalView;
		private MenuItem menuItem25;
		private MenuItem menuItem26;
		private MenuItem menuItem27;
		private Timer deleyed_focus;
		private int drive_status_pooling_disable;
		private MenuItem menuItem28;
        public int m_old_list_val;
        public string m_old_selection;
        public Timer Chart_wait_trigger;
        private Timer delayed_status_refresh;
        public int rndVal = 0;
        public int offline = 0;
        public int connect2boot = 0;
        public int stopthemonitor = 0;
        public int completestring = 0;
        protected int eventLock = 0;
        protected int StatusEventLock = 0;

		private int interface_type;

		private ToolBarButton toolBarHelp;
		
		public string WorkingDirectory;
		/// <summary>
		/// Replaced with a fresh, empty set on every LoadSDOStruct call.
		/// </summary>
		public XML_files.SDOParSet ParDataSet;
		
		private int addr_prefix = 0;
		
        /// <summary>
        /// Holds the rows of settings.xml. The constructors match rows by IniParameterName and read
        /// their Value column.
        /// </summary>
        public XML_files.NewDataSet IniDataSet = new XML_files.NewDataSet();
		
		/// <summary>
		/// These are default tree captions. LoadStrings overwrites them with string-table text plus
		/// the offline suffix.
		/// </summary>
		private string treeNodeSettings = "Settings";
		private string treeNodeService = "Service functions";
		private string treeNodeMonitoring = "Monitoring";
		private string treeNodeMemoriview = "Memory View";
		private string treeNodeCharting = "Charting";
		private string treeNodeTerminal = "Terminal";
		private string treeNodeErrorHistory = "Errorhistory";
		

        /// <summary>
        /// Loaded from MessageFile after the settings loop. It stays empty if that path was never
        /// set or the read fails.
        /// </summary>
        public XML_files.NewDataSet MessageDataSet = new XML_files.NewDataSet();
		        
        /// <summary>
        /// Both paths are set only when a "Language directory" settings row exists. Only HelpFile
        /// is given to helpProvider1 here.
        /// </summary>
        public string HelpFile;
        public string HelpAppFile;

        public string ParameterFile;
        public string MessageFile;
        public string LangDirectory;

		private MenuItem menuItem29;
		private MenuItem menuItem30;
		private MenuItem menuItem31;
		private MenuItem menuItem32;
		private MenuItem menuItem33;
		private System.Drawing.Printing.PrintDocument printDocument1;
		private MenuItem Main_menuItem34;
		private ToolBarDockHolder holder_axis1;
		private ToolBarDockHolder holder_axis2;
		private ToolBarDockHolder holder_axis3;
		private ToolBarDockHolder holder_status_axis1;
		private ToolBarDockHolder holder_status_axis2;
		private ToolBarDockHolder holder_status_axis3;
		private MenuItem menuItem34;
		private MenuItem menuItem35;
		private MenuItem menuItem36;
		private MenuItem menuItem37;
		private Splitter splitter2;
		private RichTextBox richTextBox1;
		private ImageList notify_imagelist;
		private Label label6;
		private Label label7;
		private Timer DrivePresence;
		private Timer timer2;
		private Label label8;
		private MenuItem menuItem11;
		private MenuItem menuItem38;
		private PageSetupDialog pageSetupDialog1;
		private System.Timers.Timer gp_timer;
		private MenuItem menuItem39;
		private MenuItem menuItem40;
		private MenuItem menuItem41;
		private MenuItem menuItem6;
		private TreeNode OtreeNodeTerminal;
		private TreeNode OtreeNodeErrorHistory;

        /// <summary>
        /// Reads from the ParameterFile field rather than from the name argument, so ParameterFile
        /// must be set first. The constructors set that field to the same path they pass in.
        /// </summary>
        public void LoadSDOStruct(string name)
        {
            // Creating a new set on each call means a failed read leaves an empty set rather than
            // rows from an earlier file.
            ParDataSet = new XML_files.SDOParSet();
            
            // Any read error is swallowed, so callers get no signal that the parameter file failed
            // to load.
            try
            {
                ParDataSet.ReadXml(ParameterFile);
            }
            catch (Exception)
            {
            }
        }

        //  form caption
        public void LoadStrings()
        {

			// The suffix stays empty unless IsOffline is exactly 1. Then every tree caption below
			// gets the treeNodeOfflinetext entry appended; with a suffix " X", the Settings
			// caption becomes the treeNodeSettings text followed by " X".
			string offline_text = "";
			if(IsOffline == 1)
            offline_text      = GetIniString("treeNodeOfflinetext", "MAIN");
			
			
			// The form caption comes from the "form" entry and never gets the offline suffix.
			this.Text          = GetIniString("form", "MAIN");
			
			// Only the string fields are updated here; no TreeNode text is changed in this method.
			treeNodeSettings      =  GetIniString("treeNodeSettings", "MAIN") + offline_text;
			treeNodeService       =  GetIniString("treeNodeService" , "MAIN") + offline_text; 
			treeNodeMonitoring    =  GetIniString("treeNodeMonitoring", "MAIN") + offline_text;
			treeNodeMemoriview    =  GetIniString("treeNodeMemoriview","MAIN") + offline_text;
			treeNodeCharting      =  GetIniString("treeNodeCharting", "MAIN") + offline_text;     
			treeNodeTerminal      =  GetIniString("treeNodeTerminal", "MAIN") + offline_text;
			treeNodeErrorHistory  =  GetIniString("treeNodeErrorHistory", "MAIN") + offline_text;
	        
	        // menu items
			menuItem1.Text       = GetIniString("menuItem1", "MENU");
			// Each menu key is the field's own name in the MENU group. menuItem7, 10, 11, 17, 29,
			// 37 and Main_menuItem34 get no text here and keep whatever the designer gave them.
			menuItem2.Text       = GetIniString("menuItem2", "MENU");
			menuItem3.Text       = GetIniString("menuItem3", "MENU");
			menuItem4.Text       = GetIniString("menuItem4", "MENU");
			menuItem5.Text       = GetIniString("menuItem5", "MENU");
			menuItem6.Text       = GetIniString("menuItem6", "MENU");
			menuItem8.Text       = GetIniString("menuItem8", "MENU");
			menuItem9.Text       = GetIniString("menuItem9", "MENU");
			menuItem12.Text      = GetIniString("menuItem12","MENU");
			menuItem13.Text      = GetIniString("menuItem13","MENU");
			menuItem14.Text      = GetIniString("menuItem14","MENU");
			menuItem15.Text      = GetIniString("menuItem15","MENU");
			menuItem16.Text      = GetIniString("menuItem16","MENU");
			menuItem18.Text      = GetIniString("menuItem18","MENU");
			menuItem19.Text      = GetIniString("menuItem19","MENU");
			menuItem20.Text      = GetIniString("menuItem20","MENU");
			menuItem21.Text      = GetIniString("menuItem21","MENU");
			menuItem22.Text      = GetIniString("menuItem22","MENU");
			menuItem23.Text      = GetIniString("menuItem23","MENU");
			menuItem24.Text      = GetIniString("menuItem24","MENU");
			menuItem25.Text      = GetIniString("menuItem25","MENU");
			menuItem26.Text      = GetIniString("menuItem26","MENU");
			menuItem27.Text      = GetIniString("menuItem27","MENU");
			menuItem28.Text      = GetIniString("menuItem28","MENU");
			
			menuItem30.Text = GetIniString("menuItem30","MENU");
			menuItem31.Text = GetIniString("menuItem31","MENU");
			menuItem32.Text = GetIniString("menuItem32","MENU");
			menuItem33.Text = GetIniString("menuItem33","MENU");
			menuItem34.Text = GetIniString("menuItem34","MENU");
			menuItem35.Text = GetIniString("menuItem35","MENU");
			menuItem36.Text = GetIniString("menuItem36","MENU");
			menuItem38.Text = GetIniString("menuItem38","MENU");
			
			menuItem39.Text = GetIniString("menuItem39","MENU");
			menuItem40.Text = GetIniString("menuItem40","MENU");
			menuItem41.Text = GetIniString("menuItem41","MENU");
			
			
	        // toolbar
			connect.ToolTipText           = GetIniString("connect_tooltip", "TOOLBAR");		
            // Toolbar keys must match the string table exactly as spelled, for example
            // drive_unbrake_tooltip for drive_unbreak and toolBarHelp_tolltip for toolBarHelp.
            disconnect.ToolTipText        = GetIniString("disconnect_tooltip", "TOOLBAR");

            drive_enable.ToolTipText      = GetIniString("drive_enable_tooltip", "TOOLBAR");
            drive_unbreak.ToolTipText     = GetIniString("drive_unbrake_tooltip", "TOOLBAR");
            drive_enable2.ToolTipText     = GetIniString("drive_enable2_tooltip", "TOOLBAR");
            drive_unbreak2.ToolTipText    = GetIniString("drive_unbrake2_tooltip", "TOOLBAR");
            drive_enable3.ToolTipText     = GetIniString("drive_enable3_tooltip", "TOOLBAR");
            drive_unbreak3.ToolTipText    = GetIniString("drive_unbrake3_tooltip", "TOOLBAR");

            FlashProgram.ToolTipText      = GetIniString("FlashProgram_tooltip", "TOOLBAR");
            FlashRead.ToolTipText         = GetIniString("FlashRead_tooltip", "TOOLBAR");

            Refresh_.ToolTipText          = GetIniString("Refresh__tooltip", "TOOLBAR");


            toolBarUP.ToolTipText         = GetIniString("toolBarUP_tooltip", "TOOLBAR");
            toolBarDown.ToolTipText       = GetIniString("toolBarDown_tooltip", "TOOLBAR");
            toolBarHelp.ToolTipText       = GetIniString("toolBarHelp_tolltip", "TOOLBAR");
			
            statusBarPanel1.ToolTipText   = GetIniString("statusBarPanel1_tooltip", "STATUS_BAR");           
            statusBarPanel2.ToolTipText   = GetIniString("statusBarPanel2_tooltip", "STATUS_BAR");
			

			// Stored in public fields as well as shown on label1 to label3, so other code can
			// reuse the axis names.
			m_axis1_string = GetIniString("Axis1String", "MAIN"); 
			m_axis2_string = GetIniString("Axis2String", "MAIN"); 
			m_axis3_string = GetIniString("Axis3String", "MAIN"); 

            label1.Text = m_axis1_string;
            label2.Text = m_axis2_string;
            label3.Text = m_axis3_string;
        }

		private TreeNode OtreeNodeSettings;
		private TreeNode OtreeNodeService;
		private TreeNode OtreeNodeMonitoring;
		private TreeNode OtreeNodeCharting;
		public ToolBarManager toolBarManager;
		
		
        /// <summary>
        /// Builds the main window and keeps the supplied About box. Apart from the status bar
        /// holder's minimum width and borders and its last few settings reads, it runs the same
        /// startup as the parameterless constructor, so a change to one usually belongs in both.
        /// </summary>
        public Form1(Form abbox)
        {
            // The About box supplied by the caller is kept; m_AboutBoxClone is not set here.
            m_AboutBox = abbox;
			InitializeComponent();
            WorkingDirectory = Directory.GetCurrentDirectory();   
			// The form is both the manager's owner and its dock container, so all AddControl calls
			// dock onto this window.
			toolBarManager = new ToolBarManager( this, this );
			toolBar1.Text = "ConnectionBar";
			toolBar2.Text = "Drive Control";
			toolBar3.Text = "Firmware control";
			toolBar4.Text = "Edit";
		    
			m_activity_indicator = 0;
			// The docking order matters. toolBar4 is placed right of toolBar1 and toolBar3 right
			// of toolBar4, so toolBar1 must be added first. The progress bar is docked on top of
			// the status bar, so the status bar comes before it.
			ToolBarDockHolder holder = toolBarManager.AddControl( toolBar1, DockStyle.Top );
			holder = toolBarManager.AddControl( toolBar4, DockStyle.Top, toolBar1, DockStyle.Right  );
			holder = toolBarManager.AddControl( toolBar3, DockStyle.Top, toolBar4, DockStyle.Right );
			holder = toolBarManager.AddControl( statusBar1, DockStyle.Bottom );
			holder.ToolbarTitle = "StatusBar";
			// The status bar holder starts as wide as the tree view but at least 100. A 80-pixel
			// tree gives 100, and a 150-pixel tree keeps 150.
			holder.Width = treeView1.Width;
			if(holder.Width < 100) holder.Width = 100;
			// No borders are allowed on this holder, unlike the progress bar holder below, which
			// allows the bottom border.
			holder.AllowedBorders = AllowedBorders.None;
			statusBarPanel2.Width = 100;
			holder = toolBarManager.AddControl( progressBar1, DockStyle.Bottom, statusBar1, DockStyle.Top );
			progressBar1.Value = 0;
			holder.ToolbarTitle = "ProgressBar";
			holder.Width = treeView1.Width;
			holder.AllowedBorders = AllowedBorders.Bottom;

            // The settings path is built with a forward slash on the current directory, so it
            // depends on where the process was started.
            string pathSettings = WorkingDirectory + @"/settings.xml";
			
			//
			// Read the settings
			//
			try
			{
				// Any exception from the read, not only a missing file, leads to the defaults
				// below. The defaults are added to whatever rows the set already holds.
				this.IniDataSet.ReadXml(pathSettings);
			}
			catch(Exception e)
			{
				// settings file not found. Load defaults
				XML_files.NewDataSet.element1DataTable element1NewTable = (XML_files.NewDataSet.element1DataTable)IniDataSet.Tables[0];
				// The first default row is a COM1 Communication Interface in group COMM, built as
				// a raw row with column names.
				XML_files.NewDataSet.element1Row element1NewRow = (XML_files.NewDataSet.element1Row)element1NewTable.NewRow();
				element1NewRow["IniParameterName"] = "Communication Interface";
				element1NewRow["Value"] = "COM1";
				element1NewRow["Groupe"] = "COMM";
				element1NewRow["ValueI"] = 0;
				element1NewRow["ValueF"] = 0;
				// The default file has no Language file or Language directory row. With it,
				// MessageFile and the help paths stay unset, and MessageDataSet stays empty.
				IniDataSet.Tables[0].Rows.Add(element1NewRow);
				// set the SDO parameter file path
				IniDataSet.element1.Addelement1Row("SDO Parameter file", "SDOPar.xml", "INTERFACE", 0, (float)0.0);
				// write settings
				IniDataSet.WriteXml(pathSettings);
			}
			// parse settings for init files
			// special cases 
			// 
			// SERIAL DATA PARAMETERS
			// Set timeout
			// The serial timeouts are copied into sd before the interface row is processed, so
			// they are already set when DiscoveryIN runs in the loop below.
			sd.m_Connectio_timeout = GetIniParamI("Connect_Timeout");
			// Transmission timeout
			sd.m_Transmite_timeout = GetIniParamI("TX_Timeout");
			// Receive timeout
			sd.m_Receive_timeout = GetIniParamI("RX_Timeout");

			// parse the daga table
			foreach(evdeRel.XML_files.NewDataSet.element1Row iniRow in IniDataSet.element1)
			{
				// COMMUNICATION INTERFACE TYPE
				if (iniRow.IniParameterName == "Communication Interface")
				{
				    // Every row with this name is processed. If the table holds two, DiscoveryIN
				    // runs twice and the later row's name stays in sd and on statusBarPanel2.
				    sd.interfaceName = iniRow["Value"].ToString();
				    // set the label text
				    statusBarPanel2.Text = sd.interfaceName;
				    sd.DiscoveryIN();
				}
				// PARAMETER FILE
				if (iniRow.IniParameterName == "SDO Parameter file")
				{
					// The parameter file path is relative to the working directory and is loaded
					// at once, while the loop is still running.
					ParameterFile = WorkingDirectory + "/" + iniRow["Value"].ToString();
					LoadSDOStruct(ParameterFile);

				}
				// LANGUAGE FILE
				if (iniRow.IniParameterName == "Language file")
				{
					// Only the path is stored here. The message file is read after the loop, so
					// this row may appear anywhere in the table.
					MessageFile = WorkingDirectory + "/"  + iniRow["Value"].ToString();
					
				}
				if (iniRow.IniParameterName == "Language directory")
				{
					// The language directory is relative to the working directory. For a value L,
					// HelpFile is <cwd>/L/object.chm and HelpAppFile is <cwd>/L/help.chm.
					LangDirectory = iniRow["Value"].ToString();
					HelpFile = WorkingDirectory + "/" + LangDirectory + "/object.chm";
					HelpAppFile = WorkingDirectory + "/" + LangDirectory + "/help.chm";
					// set default open file
                    this.helpProvider1.HelpNamespace = HelpFile;
                    // The three controls get empty help keywords, so help for them opens the
                    // namespace file set just above.
                    this.helpProvider1.SetHelpKeyword(this.listView1, "");
                    this.helpProvider1.SetHelpKeyword(this.treeView1, "");
                    this.helpProvider1.SetHelpKeyword(this.textBox1, "");
				}
			}
			// load DSP strings
			try
			{
				// This runs after the loop so MessageFile is final. A null or bad path is caught,
				// and the string lookups below then have no entries to use.
				this.MessageDataSet.ReadXml(MessageFile);
			}
			catch(Exception ex)
			{
			}


			// event subscription for inplace editing listview
			listView1.SubItemClicked +=	new SubItemEventHandler(this.listView1_SubItemClicked);
			// Both in-place editing handlers are attached once per constructor run, so this form
			// instance never subscribes them twice.
			listView1.SubItemEndEditing +=	new SubItemEndEditingEventHandler(this.listView1_SubItemEndEditing);
			
			listView1.DoubleClickActivation = false;

            // Empty tooltips are registered for the three status labels; other code can replace
            // the text later.
            toolTip1.SetToolTip(label6, "");
            toolTip1.SetToolTip(label7, "");
            toolTip1.SetToolTip(label8, "");
			// load status bar
			statusBarPanel1.Text = GetIniString("statusBarPanel1", "STATUS_BAR", 0);
            // The first image in notify_imagelist becomes the panel icon through a new icon
            // handle.
            statusBarPanel1.Icon = Icon.FromHandle(((Bitmap)notify_imagelist.Images[0]).GetHicon());

            // All three axis status labels start with the same statusBarStatus entry 0.
            label6.Text = GetIniString("statusBarStatus", "STATUS_BAR", 0);
            label7.Text = GetIniString("statusBarStatus", "STATUS_BAR", 0);
            label8.Text = GetIniString("statusBarStatus", "STATUS_BAR", 0);
			
			// load descriptions for GMODE values
			foreach(evdeRel.XML_files.NewDataSet.element1Row mRow in MessageDataSet.element1)
			{
				// parsing a strintable
				if (mRow.IniParameterName == "G-MODE atribute")
				{
					// Each G-MODE row becomes "ValueI: Value". For example, ValueI 3 and Value
					// "Run" give "3: Run". All three combo boxes get the same list in table order.
					comboBox1.Items.Add(mRow.ValueI.ToString() +": "+mRow.Value);
					comboBox2.Items.Add(mRow.ValueI.ToString() +": "+mRow.Value);
					comboBox3.Items.Add(mRow.ValueI.ToString() +": "+mRow.Value);
				}
			}
			/// initial disable
			toolBar2.Enabled = false;
			// The drive-control toolbar and both extra axis toolbars start disabled; nothing in
			// this file enables them.
			toolBar5.Enabled = false;
			toolBar6.Enabled = false;

			// MAIN_ICON is treated as an icon file path.
			string tempicon = GetIniParamS("MAIN_ICON");
			Icon MainWindowIcon;
			
			
			// A missing or invalid icon file sets the local to null, so the window keeps its
			// designer icon.
			try
			{
			  MainWindowIcon = new Icon(tempicon);
			}
			catch(Exception e)
			{
			  MainWindowIcon = null;
			}
			if(MainWindowIcon != null) this.Icon = MainWindowIcon;
			// LoadStrings runs after MessageDataSet is loaded and the combo boxes are filled. It
			// also overwrites the tree caption fields and sets label1 to label3.
			LoadStrings();

			// These settings are read last, after all string and UI setup.
			request_critical_section = GetIniParamI("DRIVE_CONCURENT_REQUESTS");
			request_parameter_refresh = GetIniParamI("DRIVE_ACTION_PARAMETER_REFRESH");
			request_clear_params = GetIniParamI("CLEAR_PARAMETERS");
			
		}
        
        /// <summary>
        /// Designer and default constructor. It follows the same startup sequence as the
        /// constructor above, except that the status bar holder is at least 320 pixels wide and
        /// allows the bottom border, and only DRIVE_CONCURENT_REQUESTS is read at the end.
        /// </summary>
        public Form1()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
            WorkingDirectory = Directory.GetCurrentDirectory();
			
			toolBarManager = new ToolBarManager( this, this );
			toolBar1.Text = "ConnectionBar";
			toolBar2.Text = "Drive Control";
			toolBar3.Text = "Firmware control";
			toolBar4.Text = "Edit";
		    
			m_activity_indicator = 0;
			
			ToolBarDockHolder holder = toolBarManager.AddControl( toolBar1, DockStyle.Top );
			holder = toolBarManager.AddControl( toolBar4, DockStyle.Top, toolBar1, DockStyle.Right  );
			holder = toolBarManager.AddControl( toolBar3, DockStyle.Top, toolBar4, DockStyle.Right  );
			holder = toolBarManager.AddControl( statusBar1, DockStyle.Bottom );
			holder.ToolbarTitle = "StatusBar";
			holder.Width = treeView1.Width;
			// Here the minimum is 320 instead of 100. A 200-pixel tree gives 320.
			if(holder.Width < 320) holder.Width = 320;
			// This holder allows the bottom border, unlike the None used in the other constructor.
			holder.AllowedBorders = AllowedBorders.Bottom;
			statusBarPanel2.Width = 100;
			holder = toolBarManager.AddControl( progressBar1, DockStyle.Bottom, statusBar1, DockStyle.Top );
			progressBar1.Value = 0;
			holder.ToolbarTitle = "ProgressBar";
			holder.Width = treeView1.Width;
			holder.AllowedBorders = AllowedBorders.Bottom;
            string pathSettings = WorkingDirectory + @"/settings.xml";
			
			//
			// Read the settings
			//
			try
			{
				this.IniDataSet.ReadXml(pathSettings);
			}
			catch(Exception e)
			{
				// settings file not found. Load defaults
				XML_files.NewDataSet.element1DataTable element1NewTable = (XML_files.NewDataSet.element1DataTable)IniDataSet.Tables[0];
				XML_files.NewDataSet.element1Row element1NewRow = (XML_files.NewDataSet.element1Row)element1NewTable.NewRow();
				element1NewRow["IniParameterName"] = "Communication Interface";
				element1NewRow["Value"] = "COM1";
				element1NewRow["Groupe"] = "COMM";
				element1NewRow["ValueI"] = 0;
				element1NewRow["ValueF"] = 0;
				IniDataSet.Tables[0].Rows.Add(element1NewRow);
				// set the SDO parameter file path
				IniDataSet.element1.Addelement1Row("SDO Parameter file", "SDOPar.xml", "INTERFACE", 0, (float)0.0);
				// write settings
				IniDataSet.WriteXml(pathSettings);
			}
			// parse settings for init files
			// special cases 
			// 
			// SERIAL DATA PARAMETERS
			// Set timeout
			sd.m_Connectio_timeout = GetIniParamI("Connect_Timeout");
			// Transmission timeout
			sd.m_Transmite_timeout = GetIniParamI("TX_Timeout");
			// Receive timeout
			sd.m_Receive_timeout = GetIniParamI("RX_Timeout");

			// parse the daga table
			foreach(evdeRel.XML_files.NewDataSet.element1Row iniRow in IniDataSet.element1)
			{
				// COMMUNICATION INTERFACE TYPE
				if (iniRow.IniParameterName == "Communication Interface")
				{
				    sd.interfaceName = iniRow["Value"].ToString();
				    // set the label text
				    statusBarPanel2.Text = sd.interfaceName;
				    // The timeouts set above are already in sd when discovery runs for each
				    // interface row.
				    sd.DiscoveryIN();
				}
				// PARAMETER FILE
				if (iniRow.IniParameterName == "SDO Parameter file")
				{
					ParameterFile = WorkingDirectory + "/" + iniRow["Value"].ToString();
					LoadSDOStruct(ParameterFile);

				}
				// LANGUAGE FILE
				if (iniRow.IniParameterName == "Language file")
				{
					MessageFile = WorkingDirectory + "/"  + iniRow["Value"].ToString();
					
				}
				if (iniRow.IniParameterName == "Language directory")
				{
					LangDirectory = iniRow["Value"].ToString();
					HelpFile = WorkingDirectory + "/" + LangDirectory + "/object.chm";
					HelpAppFile = WorkingDirectory + "/" + LangDirectory + "/help.chm";
					// set default open file
                    this.helpProvider1.HelpNamespace = HelpFile;
                    this.helpProvider1.SetHelpKeyword(this.listView1, "");
                    this.helpProvider1.SetHelpKeyword(this.treeView1, "");
                    this.helpProvider1.SetHelpKeyword(this.textBox1, "");
				}
			}
			// load DSP strings
			try
			{
				this.MessageDataSet.ReadXml(MessageFile);
			}
			catch(Exception ex)
			{
			}


			// event subscription for inplace editing listview
			listView1.SubItemClicked +=	new SubItemEventHandler(this.listView1_SubItemClicked);
			listView1.SubItemEndEditing +=	new SubItemEndEditingEventHandler(this.listView1_SubItemEndEditing);
			
			listView1.DoubleClickActivation = false;

            toolTip1.SetToolTip(label6, "");
			toolTip1.SetToolTip(label7, "");
			toolTip1.SetToolTip(label8, "");
			// load status bar
			statusBarPanel1.Text = GetIniString("statusBarPanel1", "STATUS_BAR", 0);
            statusBarPanel1.Icon = Icon.FromHandle(((Bitmap)notify_imagelist.Images[0]).GetHicon());

			label6.Text = GetIniString("statusBarStatus", "STATUS_BAR", 0);
			label7.Text = GetIniString("statusBarStatus", "STATUS_BAR", 0);
			label8.Text = GetIniString("statusBarStatus", "STATUS_BAR", 0);
			
			// load descriptions for GMODE values
			foreach(evdeRel.XML_files.NewDataSet.element1Row mRow in MessageDataSet.element1)
			{
				// parsing a strintable
				if (mRow.IniParameterName == "G-MODE atribute")
				{
					comboBox1.Items.Add(mRow.ValueI.ToString() +": "+mRow.Value);
					comboBox2.Items.Add(mRow.ValueI.ToString() +": "+mRow.Value);
					comboBox3.Items.Add(mRow.ValueI.ToString() +": "+mRow.Value);
				}
			}
			/// initial disable
			toolBar2.Enabled = false;
			toolBar5.Enabled = false;
			toolBar6.Enabled = false;

			string tempicon = GetIniParamS("MAIN_ICON");
			Icon MainWindowIcon;
			
			
			try
			{
			  MainWindowIcon = new Icon(tempicon);
			}
			catch(Exception e)
			{
			  MainWindowIcon = null;
			}
			if(MainWindowIcon != null) this.Icon = MainWindowIcon;
			LoadStrings();

			// Only this request setting is read. request_parameter_refresh and
			// request_clear_params stay at 0 for forms built this way.
			request_critical_section = GetIniParamI("DRIVE_CONCURENT_REQUESTS");
		}
		
		
		// parse error message
		//
		// AS ZUSATZMESSAGE with first line = ADDRESS for instance - is optional
		private DialogResult SdoMessage(int errornumber, int parameter) => SdoMessage(errornumber, parameter, false, null);
		/// <summary>
		/// The shorter overloads default retry to false and the extra message to null.
		/// </summary>
		private DialogResult SdoMessage(int errornumber, int parameter, bool retry) => SdoMessage(errornumber, parameter, retry, null);
		/// <summary>
		/// Error numbers 2 to 12 use SDO_ERROR entry 12 by number directly. Any other number uses
		/// entry 123 with the number appended. For example, 5 shows entry 5, while 20 shows entry
		/// 123 followed by "20". Retry switches to an Abort/Retry/Ignore box with Retry as the
		/// default button. The result is returned so callers can act on the choice.
		/// </summary>
		private DialogResult SdoMessage(int errornumber, int parameter, bool retry, string zusatzmessage)
		{
			DialogResult MessageResult;
			string ErrorString;
			// Look from messages reference
				if (errornumber > 1 && errornumber < 13)
					ErrorString = GetIniString("SDO_ERROR", errornumber);
			else
						ErrorString = GetIniString("SDO_ERROR", 123) + errornumber;
			// If the lookup gives an empty string, the fixed text "Messages.xml" is shown instead.
			if (ErrorString == "")
				ErrorString = "Messages.xml";
			// The extra message goes above the error text, separated by CRLF.
			if (zusatzmessage != null)
				ErrorString = zusatzmessage + "\r\n" + ErrorString;
            // The caption joins SDO_ERROR_MSGBOX entry 0 with the ASCII name of the parameter
            // number.
            string MessageTitle = GetIniString("SDO_ERROR_MSGBOX", 0) + (GetParaMeterASCIIName(parameter));

			//We display the dialog box to advise the user of the error
			if (retry)
            MessageResult = MessageBox.Show (ErrorString,
                    MessageTitle,
                    MessageBoxButtons.AbortRetryIgnore,
                    MessageBoxIcon.Error,
                    MessageBoxDefaultButton.Button2,
                    MessageBoxOptions.DefaultDesktopOnly);
			else
            MessageResult = MessageBox.Show (ErrorString,
                    MessageTitle,
                    MessageBoxButtons.OK,
                    MessageBoxIcon.Error,
                    MessageBoxDefaultButton.Button1,
                    MessageBoxOptions.DefaultDesktopOnly);
			// The deleyed_focus timer starts only after the box is closed, so every message ends
			// by restarting it.
			deleyed_focus.Start();
			return MessageResult;
		}
		
		/// <summary>
		/// gp_elapsed starts at 0; this file does not read or change it.
		/// </summary>
		private int gp_elapsed = 0;

		/// <summary>
		/// Sets the form's own cursor. APPDefaultCursor must be called afterwards to restore it.
		/// </summary>
		private void APPWaitCursor()
		{
			Cursor = Cursors.WaitCursor;
		}

		private void APPDefaultCursor()
		{
			Cursor = Cursors.Default;
		}
	}
}
