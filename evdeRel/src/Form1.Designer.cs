namespace evdeRel
{
	public partial class Form1
	{
		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.Windows.Forms.TreeNode treeNodeDrive = new System.Windows.Forms.TreeNode("Drive", 0, 0);
			this.mainMenu1 = new System.Windows.Forms.MainMenu();
			this.menuItem1 = new System.Windows.Forms.MenuItem();
			this.menuItem8 = new System.Windows.Forms.MenuItem();
			this.menuItem9 = new System.Windows.Forms.MenuItem();
			this.menuItem7 = new System.Windows.Forms.MenuItem();
			this.menuItem34 = new System.Windows.Forms.MenuItem();
			this.menuItem35 = new System.Windows.Forms.MenuItem();
			this.menuItem36 = new System.Windows.Forms.MenuItem();
			this.menuItem10 = new System.Windows.Forms.MenuItem();
			this.menuItem30 = new System.Windows.Forms.MenuItem();
			this.menuItem2 = new System.Windows.Forms.MenuItem();
			this.menuItem5 = new System.Windows.Forms.MenuItem();
			this.menuItem6 = new System.Windows.Forms.MenuItem();
			this.menuItem11 = new System.Windows.Forms.MenuItem();
			this.menuItem14 = new System.Windows.Forms.MenuItem();
			this.menuItem40 = new System.Windows.Forms.MenuItem();
			this.menuItem41 = new System.Windows.Forms.MenuItem();
			this.menuItem3 = new System.Windows.Forms.MenuItem();
			this.menuItem21 = new System.Windows.Forms.MenuItem();
			this.menuItem22 = new System.Windows.Forms.MenuItem();
			this.menuItem20 = new System.Windows.Forms.MenuItem();
			this.menuItem27 = new System.Windows.Forms.MenuItem();
			this.menuItem23 = new System.Windows.Forms.MenuItem();
			this.menuItem24 = new System.Windows.Forms.MenuItem();
			this.menuItem25 = new System.Windows.Forms.MenuItem();
			this.menuItem26 = new System.Windows.Forms.MenuItem();
			this.menuItem15 = new System.Windows.Forms.MenuItem();
			this.menuItem16 = new System.Windows.Forms.MenuItem();
			this.menuItem18 = new System.Windows.Forms.MenuItem();
			this.menuItem19 = new System.Windows.Forms.MenuItem();
			this.menuItem31 = new System.Windows.Forms.MenuItem();
			this.menuItem28 = new System.Windows.Forms.MenuItem();
			this.menuItem29 = new System.Windows.Forms.MenuItem();
			this.menuItem39 = new System.Windows.Forms.MenuItem();
			this.menuItem37 = new System.Windows.Forms.MenuItem();
			this.Main_menuItem34 = new System.Windows.Forms.MenuItem();
			this.menuItem4 = new System.Windows.Forms.MenuItem();
			this.menuItem32 = new System.Windows.Forms.MenuItem();
			this.menuItem33 = new System.Windows.Forms.MenuItem();
			this.menuItem17 = new System.Windows.Forms.MenuItem();
			this.menuItem38 = new System.Windows.Forms.MenuItem();
			this.contextMenu1 = new System.Windows.Forms.ContextMenu();
			this.menuItem12 = new System.Windows.Forms.MenuItem();
			this.menuItem13 = new System.Windows.Forms.MenuItem();
			this.toolBar1 = new System.Windows.Forms.ToolBar();
			this.connect = new System.Windows.Forms.ToolBarButton();
			this.disconnect = new System.Windows.Forms.ToolBarButton();
			this.toolBar4 = new System.Windows.Forms.ToolBar();
			this.Refresh_ = new System.Windows.Forms.ToolBarButton();
			this.toolBarUP = new System.Windows.Forms.ToolBarButton();
			this.toolBarDown = new System.Windows.Forms.ToolBarButton();
			this.toolBarHelp = new System.Windows.Forms.ToolBarButton();
			this.toolBar3 = new System.Windows.Forms.ToolBar();
			this.FlashProgram = new System.Windows.Forms.ToolBarButton();
			this.FlashRead = new System.Windows.Forms.ToolBarButton();
			this.ILToolbar = new System.Windows.Forms.ImageList(this.components);
			this.ILTreeView = new System.Windows.Forms.ImageList(this.components);
			this.ILStatus = new System.Windows.Forms.ImageList(this.components);
			this.ILListViewL = new System.Windows.Forms.ImageList(this.components);
			this.ILListViewS = new System.Windows.Forms.ImageList(this.components);
			this.notify_imagelist = new System.Windows.Forms.ImageList(this.components);
			this.statusBar1 = new System.Windows.Forms.StatusBar();
			this.statusBarPanel1 = new System.Windows.Forms.StatusBarPanel();
			this.statusBarPanel2 = new System.Windows.Forms.StatusBarPanel();
			this.progressBar1 = new System.Windows.Forms.ProgressBar();
			this.treeView1 = new System.Windows.Forms.TreeView();
			this.splitter1 = new System.Windows.Forms.Splitter();
			this.listView1 = new ListViewEx.ListViewEx();
			this.textBox1 = new dorvaRia.myTextbox();
			this.splitter2 = new System.Windows.Forms.Splitter();
			this.richTextBox1 = new System.Windows.Forms.RichTextBox();
			this.panelAxis1 = new System.Windows.Forms.Panel();
			this.label1 = new System.Windows.Forms.Label();
			this.toolBar2 = new System.Windows.Forms.ToolBar();
			this.drive_enable = new System.Windows.Forms.ToolBarButton();
			this.drive_unbreak = new System.Windows.Forms.ToolBarButton();
			this.comboBox1 = new System.Windows.Forms.ComboBox();
			this.panelAxis2 = new System.Windows.Forms.Panel();
			this.label2 = new System.Windows.Forms.Label();
			this.toolBar5 = new System.Windows.Forms.ToolBar();
			this.drive_enable2 = new System.Windows.Forms.ToolBarButton();
			this.drive_unbreak2 = new System.Windows.Forms.ToolBarButton();
			this.comboBox2 = new System.Windows.Forms.ComboBox();
			this.panelAxis3 = new System.Windows.Forms.Panel();
			this.label3 = new System.Windows.Forms.Label();
			this.toolBar6 = new System.Windows.Forms.ToolBar();
			this.drive_enable3 = new System.Windows.Forms.ToolBarButton();
			this.drive_unbreak3 = new System.Windows.Forms.ToolBarButton();
			this.comboBox3 = new System.Windows.Forms.ComboBox();
			this.label6 = new System.Windows.Forms.Label();
			this.label7 = new System.Windows.Forms.Label();
			this.label8 = new System.Windows.Forms.Label();
			this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
			this.helpProvider1 = new System.Windows.Forms.HelpProvider();
			this.saveFileDialog1 = new System.Windows.Forms.SaveFileDialog();
			this.openFileDialog1 = new System.Windows.Forms.OpenFileDialog();
			this.openHexDialog = new System.Windows.Forms.OpenFileDialog();
			this.printDocument1 = new System.Drawing.Printing.PrintDocument();
			this.pageSetupDialog1 = new System.Windows.Forms.PageSetupDialog();
			this.deleyed_focus = new System.Windows.Forms.Timer(this.components);
			this.Chart_wait_trigger = new System.Windows.Forms.Timer(this.components);
			this.delayed_status_refresh = new System.Windows.Forms.Timer(this.components);
			this.DrivePresence = new System.Windows.Forms.Timer(this.components);
			this.timer2 = new System.Windows.Forms.Timer(this.components);
			this.gp_timer = new System.Timers.Timer();
			((System.ComponentModel.ISupportInitialize)(this.statusBarPanel1)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.statusBarPanel2)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.gp_timer)).BeginInit();
			this.listView1.SuspendLayout();
			this.panelAxis1.SuspendLayout();
			this.panelAxis2.SuspendLayout();
			this.panelAxis3.SuspendLayout();
			this.SuspendLayout();
			// 
			// mainMenu1
			// 
			this.mainMenu1.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
																					  this.menuItem1,
																					  this.menuItem2,
																					  this.menuItem3,
																					  this.menuItem23,
																					  this.menuItem15,
																					  this.menuItem31,
																					  this.menuItem4});
			// 
			// menuItem1
			// 
			this.menuItem1.Index = 0;
			this.menuItem1.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
																					  this.menuItem8,
																					  this.menuItem9,
																					  this.menuItem7,
																					  this.menuItem34,
																					  this.menuItem35,
																					  this.menuItem36,
																					  this.menuItem10,
																					  this.menuItem30});
			this.menuItem1.Text = "&File";
			// 
			// menuItem8
			// 
			this.menuItem8.Index = 0;
			this.menuItem8.Text = "Load parameters";
			this.menuItem8.Click += new System.EventHandler(this.UploadFile);
			// 
			// menuItem9
			// 
			this.menuItem9.Index = 1;
			this.menuItem9.Text = "Save parameters";
			this.menuItem9.Click += new System.EventHandler(this.SaveFile);
			// 
			// menuItem7
			// 
			this.menuItem7.Index = 2;
			this.menuItem7.Text = "-";
			// 
			// menuItem34
			// 
			this.menuItem34.Index = 3;
			this.menuItem34.Text = "Print";
			this.menuItem34.Click += new System.EventHandler(this.menuItem34_Click);
			// 
			// menuItem35
			// 
			this.menuItem35.Index = 4;
			this.menuItem35.Text = "Print preview";
			this.menuItem35.Click += new System.EventHandler(this.menuItem35_Click);
			// 
			// menuItem36
			// 
			this.menuItem36.Index = 5;
			this.menuItem36.Text = "Page setup";
			this.menuItem36.Click += new System.EventHandler(this.menuItem36_Click);
			// 
			// menuItem10
			// 
			this.menuItem10.Index = 6;
			this.menuItem10.Text = "-";
			// 
			// menuItem30
			// 
			this.menuItem30.Index = 7;
			this.menuItem30.Text = "Exit";
			this.menuItem30.Click += new System.EventHandler(this.menuItem30_Click);
			// 
			// menuItem2
			// 
			this.menuItem2.Index = 1;
			this.menuItem2.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
																					  this.menuItem5,
																					  this.menuItem6,
																					  this.menuItem11,
																					  this.menuItem14,
																					  this.menuItem40,
																					  this.menuItem41});
			this.menuItem2.Text = "&Drive";
			// 
			// menuItem5
			// 
			this.menuItem5.Index = 0;
			this.menuItem5.Text = "Connect";
			this.menuItem5.Click += new System.EventHandler(this.menuItem5_Click);
			// 
			// menuItem6
			// 
			this.menuItem6.Index = 1;
			this.menuItem6.Text = "Disconnect";
			this.menuItem6.Click += new System.EventHandler(this.menuItem6_Click_1);
			// 
			// menuItem11
			// 
			this.menuItem11.Index = 2;
			this.menuItem11.Text = "-";
			// 
			// menuItem14
			// 
			this.menuItem14.Index = 3;
			this.menuItem14.Shortcut = System.Windows.Forms.Shortcut.F5;
			this.menuItem14.Text = "Refresh";
			this.menuItem14.Click += new System.EventHandler(this.menuItem14_Click);
			// 
			// menuItem40
			// 
			this.menuItem40.Index = 4;
			this.menuItem40.Text = "Save in drive";
			this.menuItem40.Click += new System.EventHandler(this.menuItem40_Click);
			// 
			// menuItem41
			// 
			this.menuItem41.Index = 5;
			this.menuItem41.Text = "Restore";
			this.menuItem41.Click += new System.EventHandler(this.menuItem41_Click);
			// 
			// menuItem3
			// 
			this.menuItem3.Index = 2;
			this.menuItem3.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
																					  this.menuItem21,
																					  this.menuItem22,
																					  this.menuItem20,
																					  this.menuItem27});
			this.menuItem3.Text = "&View";
			// 
			// menuItem21
			// 
			this.menuItem21.Index = 0;
			this.menuItem21.Text = "Chart";
			this.menuItem21.Click += new System.EventHandler(this.menuItem21_Click);
			// 
			// menuItem22
			// 
			this.menuItem22.Index = 1;
			this.menuItem22.Text = "Monitor";
			this.menuItem22.Click += new System.EventHandler(this.menuItem22_Click);
			// 
			// menuItem20
			// 
			this.menuItem20.Index = 2;
			this.menuItem20.Text = "Terminal";
			this.menuItem20.Click += new System.EventHandler(this.menuItem20_Click);
			// 
			// menuItem27
			// 
			this.menuItem27.Index = 3;
			this.menuItem27.Shortcut = System.Windows.Forms.Shortcut.F6;
			this.menuItem27.Text = "Bring chart to front";
			this.menuItem27.Click += new System.EventHandler(this.menuItem27_Click);
			// 
			// menuItem23
			// 
			this.menuItem23.Index = 3;
			this.menuItem23.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
																					   this.menuItem24,
																					   this.menuItem25,
																					   this.menuItem26});
			this.menuItem23.Text = "&Chart";
			// 
			// menuItem24
			// 
			this.menuItem24.Index = 0;
			this.menuItem24.Text = "Start capture";
			this.menuItem24.Click += new System.EventHandler(this.ChartStart);
			// 
			// menuItem25
			// 
			this.menuItem25.Index = 1;
			this.menuItem25.Text = "Preview";
			this.menuItem25.Click += new System.EventHandler(this.ChartPreview);
			// 
			// menuItem26
			// 
			this.menuItem26.Index = 2;
			this.menuItem26.Text = "Refresh chart";
			this.menuItem26.Click += new System.EventHandler(this.ChartRefresh);
			// 
			// menuItem15
			// 
			this.menuItem15.Index = 4;
			this.menuItem15.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
																					   this.menuItem16,
																					   this.menuItem18,
																					   this.menuItem19});
			this.menuItem15.Text = "&Settings";
			// 
			// menuItem16
			// 
			this.menuItem16.Index = 0;
			this.menuItem16.Text = "General settings";
			this.menuItem16.Click += new System.EventHandler(this.GeneralSettings);
			// 
			// menuItem18
			// 
			this.menuItem18.Index = 1;
			this.menuItem18.Text = "Chart settings";
			this.menuItem18.Click += new System.EventHandler(this.ChartSettings);
			// 
			// menuItem19
			// 
			this.menuItem19.Index = 2;
			this.menuItem19.Text = "Monitoring settings";
			this.menuItem19.Click += new System.EventHandler(this.MonitoringSettings);
			// 
			// menuItem31
			// 
			this.menuItem31.Index = 5;
			this.menuItem31.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
																					   this.menuItem28,
																					   this.menuItem29,
																					   this.menuItem39,
																					   this.menuItem37,
																					   this.Main_menuItem34});
			this.menuItem31.Text = "&Firmware";
			// 
			// menuItem28
			// 
			this.menuItem28.Index = 0;
			this.menuItem28.Text = "Flash firmware";
			this.menuItem28.Click += new System.EventHandler(this.menuItem28_Click);
			// 
			// menuItem29
			// 
			this.menuItem29.Index = 1;
			this.menuItem29.Text = "-";
			// 
			// menuItem39
			// 
			this.menuItem39.Index = 2;
			this.menuItem39.Text = "Boot mode";
			this.menuItem39.Click += new System.EventHandler(this.BootModeSelect);
			// 
			// menuItem37
			// 
			this.menuItem37.Index = 3;
			this.menuItem37.Text = "Main mode";
			this.menuItem37.Click += new System.EventHandler(this.MainModeSelect);
			// 
			// Main_menuItem34
			// 
			this.Main_menuItem34.Index = 4;
			this.Main_menuItem34.Text = "SST mode";
			this.Main_menuItem34.Click += new System.EventHandler(this.menuItem34_Click_1);
			// 
			// menuItem4
			// 
			this.menuItem4.Index = 6;
			this.menuItem4.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
																					  this.menuItem32,
																					  this.menuItem33,
																					  this.menuItem17,
																					  this.menuItem38});
			this.menuItem4.Text = "&Help";
			// 
			// menuItem32
			// 
			this.menuItem32.Index = 0;
			this.menuItem32.Shortcut = System.Windows.Forms.Shortcut.F1;
			this.menuItem32.Text = "Object help";
			this.menuItem32.Click += new System.EventHandler(this.menuItem32_Click);
			// 
			// menuItem33
			// 
			this.menuItem33.Index = 1;
			this.menuItem33.Text = "Application help";
			this.menuItem33.Click += new System.EventHandler(this.menuItem33_Click);
			// 
			// menuItem17
			// 
			this.menuItem17.Index = 2;
			this.menuItem17.Text = "-";
			// 
			// menuItem38
			// 
			this.menuItem38.Index = 3;
			this.menuItem38.Text = "About";
			this.menuItem38.Click += new System.EventHandler(this.menuItem38_Click);
			// 
			// contextMenu1
			// 
			this.contextMenu1.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
																						 this.menuItem12,
																						 this.menuItem13});
			// 
			// menuItem12
			// 
			this.menuItem12.Index = 0;
			this.menuItem12.Text = "Write value";
			this.menuItem12.Click += new System.EventHandler(this.menuItem12_Click);
			// 
			// menuItem13
			// 
			this.menuItem13.Index = 1;
			this.menuItem13.Text = "Read value";
			this.menuItem13.Click += new System.EventHandler(this.menuItem13_Click);
			// 
			// toolBar1
			// 
			this.toolBar1.Buttons.AddRange(new System.Windows.Forms.ToolBarButton[] {
																						this.connect,
																						this.disconnect});
			this.toolBar1.Divider = false;
			this.toolBar1.Dock = System.Windows.Forms.DockStyle.None;
			this.toolBar1.DropDownArrows = true;
			this.toolBar1.ImageList = this.ILToolbar;
			this.toolBar1.Location = new System.Drawing.Point(0, 0);
			this.toolBar1.Name = "toolBar1";
			this.toolBar1.ShowToolTips = true;
			this.toolBar1.Size = new System.Drawing.Size(56, 28);
			this.toolBar1.TabIndex = 0;
			this.toolBar1.ButtonClick += new System.Windows.Forms.ToolBarButtonClickEventHandler(this.toolBar1_ButtonClick);
			// 
			// connect
			// 
			this.connect.ImageIndex = 0;
			this.connect.ToolTipText = "Connect";
			// 
			// disconnect
			// 
			this.disconnect.ImageIndex = 1;
			this.disconnect.ToolTipText = "Disconnect";
			// 
			// toolBar4
			// 
			this.toolBar4.Buttons.AddRange(new System.Windows.Forms.ToolBarButton[] {
																						this.Refresh_,
																						this.toolBarUP,
																						this.toolBarDown,
																						this.toolBarHelp});
			this.toolBar4.Divider = false;
			this.toolBar4.Dock = System.Windows.Forms.DockStyle.None;
			this.toolBar4.DropDownArrows = true;
			this.toolBar4.ImageList = this.ILToolbar;
			this.toolBar4.Location = new System.Drawing.Point(56, 0);
			this.toolBar4.Name = "toolBar4";
			this.toolBar4.ShowToolTips = true;
			this.toolBar4.Size = new System.Drawing.Size(104, 28);
			this.toolBar4.TabIndex = 1;
			this.toolBar4.ButtonClick += new System.Windows.Forms.ToolBarButtonClickEventHandler(this.Edit_toolbar_buttonClick);
			// 
			// Refresh_
			// 
			this.Refresh_.ImageIndex = 2;
			this.Refresh_.ToolTipText = "Refresh";
			// 
			// toolBarUP
			// 
			this.toolBarUP.ImageIndex = 5;
			this.toolBarUP.ToolTipText = "Load parameters";
			// 
			// toolBarDown
			// 
			this.toolBarDown.ImageIndex = 6;
			this.toolBarDown.ToolTipText = "Save parameters";
			// 
			// toolBarHelp
			// 
			this.toolBarHelp.ImageIndex = 7;
			this.toolBarHelp.ToolTipText = "Help";
			// 
			// toolBar3
			// 
			this.toolBar3.Buttons.AddRange(new System.Windows.Forms.ToolBarButton[] {
																						this.FlashProgram,
																						this.FlashRead});
			this.toolBar3.Divider = false;
			this.toolBar3.Dock = System.Windows.Forms.DockStyle.None;
			this.toolBar3.DropDownArrows = true;
			this.toolBar3.ImageList = this.ILToolbar;
			this.toolBar3.Location = new System.Drawing.Point(160, 0);
			this.toolBar3.Name = "toolBar3";
			this.toolBar3.ShowToolTips = true;
			this.toolBar3.Size = new System.Drawing.Size(56, 28);
			this.toolBar3.TabIndex = 2;
			this.toolBar3.ButtonClick += new System.Windows.Forms.ToolBarButtonClickEventHandler(this.FirmwareToolbar_ButtonClick);
			// 
			// FlashProgram
			// 
			this.FlashProgram.ImageIndex = 8;
			this.FlashProgram.ToolTipText = "Flash firmware";
			// 
			// FlashRead
			// 
			this.FlashRead.ImageIndex = 9;
			this.FlashRead.ToolTipText = "Compare checksum";
			// 
			// ILToolbar
			// 
			this.ILToolbar.ColorDepth = System.Windows.Forms.ColorDepth.Depth24Bit;
			this.ILToolbar.ImageSize = new System.Drawing.Size(16, 16);
			this.ILToolbar.TransparentColor = System.Drawing.Color.Transparent;
			// 
			// ILTreeView
			// 
			this.ILTreeView.ColorDepth = System.Windows.Forms.ColorDepth.Depth24Bit;
			this.ILTreeView.ImageSize = new System.Drawing.Size(16, 16);
			this.ILTreeView.TransparentColor = System.Drawing.Color.Transparent;
			// 
			// ILStatus
			// 
			this.ILStatus.ImageSize = new System.Drawing.Size(16, 16);
			this.ILStatus.TransparentColor = System.Drawing.Color.Transparent;
			// 
			// ILListViewL
			// 
			this.ILListViewL.ImageSize = new System.Drawing.Size(32, 32);
			this.ILListViewL.TransparentColor = System.Drawing.Color.Transparent;
			// 
			// ILListViewS
			// 
			this.ILListViewS.ImageSize = new System.Drawing.Size(16, 16);
			this.ILListViewS.TransparentColor = System.Drawing.Color.Transparent;
			// 
			// notify_imagelist
			// 
			this.notify_imagelist.ImageSize = new System.Drawing.Size(16, 16);
			this.notify_imagelist.TransparentColor = System.Drawing.Color.Transparent;
			// Blank images up to the highest index the code uses
			// (toolbar buttons 0..16, tree nodes 0..10, status icons 0..1).
			for (int i = 0; i <= 16; i++)
				this.ILToolbar.Images.Add(new System.Drawing.Bitmap(16, 16));
			for (int i = 0; i <= 10; i++)
				this.ILTreeView.Images.Add(new System.Drawing.Bitmap(16, 16));
			for (int i = 0; i <= 1; i++)
				this.notify_imagelist.Images.Add(new System.Drawing.Bitmap(16, 16));
			// 
			// statusBar1
			// 
			this.statusBar1.Dock = System.Windows.Forms.DockStyle.None;
			this.statusBar1.Location = new System.Drawing.Point(0, 498);
			this.statusBar1.Name = "statusBar1";
			this.statusBar1.Panels.AddRange(new System.Windows.Forms.StatusBarPanel[] {
																						  this.statusBarPanel1,
																						  this.statusBarPanel2});
			this.statusBar1.ShowPanels = true;
			this.statusBar1.Size = new System.Drawing.Size(320, 22);
			this.statusBar1.SizingGrip = false;
			this.statusBar1.TabIndex = 3;
			// 
			// statusBarPanel1
			// 
			this.statusBarPanel1.Text = "Disconnected";
			this.statusBarPanel1.Width = 210;
			// 
			// statusBarPanel2
			// 
			this.statusBarPanel2.Width = 100;
			// 
			// progressBar1
			// 
			this.progressBar1.Location = new System.Drawing.Point(0, 482);
			this.progressBar1.Name = "progressBar1";
			this.progressBar1.Size = new System.Drawing.Size(320, 16);
			this.progressBar1.TabIndex = 4;
			this.progressBar1.Click += new System.EventHandler(this.progressBar1_Click);
			// 
			// treeView1
			// 
			this.treeView1.Dock = System.Windows.Forms.DockStyle.Left;
			this.helpProvider1.SetShowHelp(this.treeView1, true);
			this.treeView1.HideSelection = false;
			this.treeView1.ImageIndex = 0;
			this.treeView1.ImageList = this.ILTreeView;
			this.treeView1.Location = new System.Drawing.Point(0, 0);
			this.treeView1.Name = "treeView1";
			this.treeView1.Nodes.AddRange(new System.Windows.Forms.TreeNode[] {
																				  treeNodeDrive});
			this.treeView1.SelectedImageIndex = 0;
			this.treeView1.Size = new System.Drawing.Size(240, 520);
			this.treeView1.TabIndex = 5;
			this.treeView1.MouseUp += new System.Windows.Forms.MouseEventHandler(this.treeView1_MouseUp);
			this.treeView1.Click += new System.EventHandler(this.treeView1_Click);
			this.treeView1.AfterSelect += new System.Windows.Forms.TreeViewEventHandler(this.treeView1_AfterSelect);
			this.treeView1.SizeChanged += new System.EventHandler(this.treeView1_SizeChanged);
			// 
			// splitter1
			// 
			this.splitter1.Location = new System.Drawing.Point(240, 0);
			this.splitter1.Name = "splitter1";
			this.splitter1.Size = new System.Drawing.Size(3, 520);
			this.splitter1.TabIndex = 6;
			this.splitter1.TabStop = false;
			this.splitter1.SplitterMoved += new System.Windows.Forms.SplitterEventHandler(this.splitter1_SplitterMoved);
			// 
			// listView1
			// 
			this.listView1.ContextMenu = this.contextMenu1;
			this.listView1.Controls.Add(this.textBox1);
			this.listView1.Dock = System.Windows.Forms.DockStyle.Top;
			this.listView1.FullRowSelect = true;
			this.listView1.GridLines = true;
			this.helpProvider1.SetShowHelp(this.listView1, true);
			this.listView1.HideSelection = false;
			this.listView1.LargeImageList = this.ILListViewL;
			this.listView1.Location = new System.Drawing.Point(243, 0);
			this.listView1.MultiSelect = false;
			this.listView1.Name = "listView1";
			this.listView1.Size = new System.Drawing.Size(517, 320);
			this.listView1.SmallImageList = this.ILListViewS;
			this.listView1.TabIndex = 7;
			this.listView1.View = System.Windows.Forms.View.Details;
			this.listView1.Click += new System.EventHandler(this.ListViewClick);
			this.listView1.SelectedIndexChanged += new System.EventHandler(this.listView1_SelectedIndexChanged);
			this.listView1.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.listView1_KeyPress);
			this.listView1.MouseMove += new System.Windows.Forms.MouseEventHandler(this.listView1_MouseMove);
			this.listView1.MouseHover += new System.EventHandler(this.listView1_MouseHover);
			// 
			// textBox1
			// 
			this.textBox1.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.helpProvider1.SetShowHelp(this.textBox1, true);
			this.textBox1.Location = new System.Drawing.Point(8, 32);
			this.textBox1.Name = "textBox1";
			this.textBox1.Size = new System.Drawing.Size(80, 20);
			this.textBox1.TabIndex = 0;
			this.textBox1.Visible = false;
			// 
			// splitter2
			// 
			this.splitter2.Dock = System.Windows.Forms.DockStyle.Top;
			this.splitter2.Location = new System.Drawing.Point(243, 320);
			this.splitter2.Name = "splitter2";
			this.splitter2.Size = new System.Drawing.Size(517, 3);
			this.splitter2.TabIndex = 8;
			this.splitter2.TabStop = false;
			// 
			// richTextBox1
			// 
			this.richTextBox1.Dock = System.Windows.Forms.DockStyle.Fill;
			this.richTextBox1.Location = new System.Drawing.Point(243, 323);
			this.richTextBox1.Name = "richTextBox1";
			this.richTextBox1.ReadOnly = true;
			this.richTextBox1.Size = new System.Drawing.Size(517, 197);
			this.richTextBox1.TabIndex = 9;
			this.richTextBox1.Text = "";
			// 
			// panelAxis1
			// 
			this.panelAxis1.Controls.Add(this.comboBox1);
			this.panelAxis1.Controls.Add(this.toolBar2);
			this.panelAxis1.Controls.Add(this.label1);
			this.panelAxis1.Location = new System.Drawing.Point(0, 28);
			this.panelAxis1.Name = "panelAxis1";
			this.panelAxis1.Size = new System.Drawing.Size(240, 56);
			this.panelAxis1.TabIndex = 10;
			this.panelAxis1.Paint += new System.Windows.Forms.PaintEventHandler(this.panelAxis1_Paint);
			// 
			// label1
			// 
			this.label1.Location = new System.Drawing.Point(4, 4);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(232, 16);
			this.label1.TabIndex = 0;
			this.label1.Text = "Axis 1";
			this.label1.Click += new System.EventHandler(this.label1_Click);
			// 
			// toolBar2
			// 
			this.toolBar2.Buttons.AddRange(new System.Windows.Forms.ToolBarButton[] {
																						this.drive_enable,
																						this.drive_unbreak});
			this.toolBar2.Divider = false;
			this.toolBar2.Dock = System.Windows.Forms.DockStyle.None;
			this.toolBar2.DropDownArrows = true;
			this.toolBar2.ImageList = this.ILToolbar;
			this.toolBar2.Location = new System.Drawing.Point(4, 24);
			this.toolBar2.Name = "toolBar2";
			this.toolBar2.ShowToolTips = true;
			this.toolBar2.Size = new System.Drawing.Size(56, 28);
			this.toolBar2.TabIndex = 1;
			this.toolBar2.ButtonClick += new System.Windows.Forms.ToolBarButtonClickEventHandler(this.Axis1_ButtonClick);
			// 
			// drive_enable
			// 
			this.drive_enable.ImageIndex = 3;
			this.drive_enable.Style = System.Windows.Forms.ToolBarButtonStyle.ToggleButton;
			this.drive_enable.ToolTipText = "Enable axis 1";
			// 
			// drive_unbreak
			// 
			this.drive_unbreak.ImageIndex = 4;
			this.drive_unbreak.ToolTipText = "Release brake axis 1";
			// 
			// comboBox1
			// 
			this.comboBox1.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.comboBox1.Enabled = false;
			this.comboBox1.Location = new System.Drawing.Point(64, 28);
			this.comboBox1.Name = "comboBox1";
			this.comboBox1.Size = new System.Drawing.Size(168, 21);
			this.comboBox1.TabIndex = 2;
			this.comboBox1.SelectedIndexChanged += new System.EventHandler(this.Axis1_Mode_Change);
			// 
			// panelAxis2
			// 
			this.panelAxis2.Controls.Add(this.comboBox2);
			this.panelAxis2.Controls.Add(this.toolBar5);
			this.panelAxis2.Controls.Add(this.label2);
			this.panelAxis2.Location = new System.Drawing.Point(240, 28);
			this.panelAxis2.Name = "panelAxis2";
			this.panelAxis2.Size = new System.Drawing.Size(240, 56);
			this.panelAxis2.TabIndex = 11;
			// 
			// label2
			// 
			this.label2.Location = new System.Drawing.Point(4, 4);
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size(232, 16);
			this.label2.TabIndex = 0;
			this.label2.Text = "Axis 2";
			// 
			// toolBar5
			// 
			this.toolBar5.Buttons.AddRange(new System.Windows.Forms.ToolBarButton[] {
																						this.drive_enable2,
																						this.drive_unbreak2});
			this.toolBar5.Divider = false;
			this.toolBar5.Dock = System.Windows.Forms.DockStyle.None;
			this.toolBar5.DropDownArrows = true;
			this.toolBar5.ImageList = this.ILToolbar;
			this.toolBar5.Location = new System.Drawing.Point(4, 24);
			this.toolBar5.Name = "toolBar5";
			this.toolBar5.ShowToolTips = true;
			this.toolBar5.Size = new System.Drawing.Size(56, 28);
			this.toolBar5.TabIndex = 1;
			this.toolBar5.ButtonClick += new System.Windows.Forms.ToolBarButtonClickEventHandler(this.Axis2_ButtonClick);
			// 
			// drive_enable2
			// 
			this.drive_enable2.ImageIndex = 3;
			this.drive_enable2.Style = System.Windows.Forms.ToolBarButtonStyle.ToggleButton;
			this.drive_enable2.ToolTipText = "Enable axis 2";
			// 
			// drive_unbreak2
			// 
			this.drive_unbreak2.ImageIndex = 4;
			this.drive_unbreak2.ToolTipText = "Release brake axis 2";
			// 
			// comboBox2
			// 
			this.comboBox2.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.comboBox2.Enabled = false;
			this.comboBox2.Location = new System.Drawing.Point(64, 28);
			this.comboBox2.Name = "comboBox2";
			this.comboBox2.Size = new System.Drawing.Size(168, 21);
			this.comboBox2.TabIndex = 2;
			this.comboBox2.SelectedIndexChanged += new System.EventHandler(this.Axis2_Mode_Change);
			// 
			// panelAxis3
			// 
			this.panelAxis3.Controls.Add(this.comboBox3);
			this.panelAxis3.Controls.Add(this.toolBar6);
			this.panelAxis3.Controls.Add(this.label3);
			this.panelAxis3.Location = new System.Drawing.Point(480, 28);
			this.panelAxis3.Name = "panelAxis3";
			this.panelAxis3.Size = new System.Drawing.Size(240, 56);
			this.panelAxis3.TabIndex = 12;
			// 
			// label3
			// 
			this.label3.Location = new System.Drawing.Point(4, 4);
			this.label3.Name = "label3";
			this.label3.Size = new System.Drawing.Size(232, 16);
			this.label3.TabIndex = 0;
			this.label3.Text = "Axis 3";
			// 
			// toolBar6
			// 
			this.toolBar6.Buttons.AddRange(new System.Windows.Forms.ToolBarButton[] {
																						this.drive_enable3,
																						this.drive_unbreak3});
			this.toolBar6.Divider = false;
			this.toolBar6.Dock = System.Windows.Forms.DockStyle.None;
			this.toolBar6.DropDownArrows = true;
			this.toolBar6.ImageList = this.ILToolbar;
			this.toolBar6.Location = new System.Drawing.Point(4, 24);
			this.toolBar6.Name = "toolBar6";
			this.toolBar6.ShowToolTips = true;
			this.toolBar6.Size = new System.Drawing.Size(56, 28);
			this.toolBar6.TabIndex = 1;
			this.toolBar6.ButtonClick += new System.Windows.Forms.ToolBarButtonClickEventHandler(this.Axis3_ButtonClick);
			// 
			// drive_enable3
			// 
			this.drive_enable3.ImageIndex = 3;
			this.drive_enable3.Style = System.Windows.Forms.ToolBarButtonStyle.ToggleButton;
			this.drive_enable3.ToolTipText = "Enable axis 3";
			// 
			// drive_unbreak3
			// 
			this.drive_unbreak3.ImageIndex = 4;
			this.drive_unbreak3.ToolTipText = "Release brake axis 3";
			// 
			// comboBox3
			// 
			this.comboBox3.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.comboBox3.Enabled = false;
			this.comboBox3.Location = new System.Drawing.Point(64, 28);
			this.comboBox3.Name = "comboBox3";
			this.comboBox3.Size = new System.Drawing.Size(168, 21);
			this.comboBox3.TabIndex = 2;
			this.comboBox3.SelectedIndexChanged += new System.EventHandler(this.Axis3_Mode_Change);
			// 
			// label6
			// 
			this.label6.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
			this.label6.Location = new System.Drawing.Point(0, 84);
			this.label6.Name = "label6";
			this.label6.Size = new System.Drawing.Size(240, 20);
			this.label6.TabIndex = 13;
			this.label6.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// label7
			// 
			this.label7.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
			this.label7.Location = new System.Drawing.Point(240, 84);
			this.label7.Name = "label7";
			this.label7.Size = new System.Drawing.Size(240, 20);
			this.label7.TabIndex = 14;
			this.label7.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.label7.Click += new System.EventHandler(this.label7_Click);
			// 
			// label8
			// 
			this.label8.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
			this.label8.Location = new System.Drawing.Point(480, 84);
			this.label8.Name = "label8";
			this.label8.Size = new System.Drawing.Size(240, 20);
			this.label8.TabIndex = 15;
			this.label8.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// printDocument1
			// 
			this.printDocument1.PrintPage += new System.Drawing.Printing.PrintPageEventHandler(this.printDocument1_PrintPage);
			// 
			// pageSetupDialog1
			// 
			this.pageSetupDialog1.Document = this.printDocument1;
			// 
			// deleyed_focus
			// 
			this.deleyed_focus.Interval = 200;
			this.deleyed_focus.Tick += new System.EventHandler(this.deleyed_focus_Tick);
			// 
			// Chart_wait_trigger
			// 
			this.Chart_wait_trigger.Interval = 500;
			this.Chart_wait_trigger.Tick += new System.EventHandler(this.Chart_wait_trigger_Tick);
			// 
			// DrivePresence
			// 
			this.DrivePresence.Enabled = true;
			this.DrivePresence.Interval = 1000;
			this.DrivePresence.Tick += new System.EventHandler(this.DrivePresenceTick);
			// 
			// gp_timer
			// 
			this.gp_timer.AutoReset = false;
			this.gp_timer.SynchronizingObject = this;
			this.gp_timer.Elapsed += new System.Timers.ElapsedEventHandler(this.gp_timer_Elapsed);
			// 
			// Form1
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(760, 520);
			this.Controls.Add(this.richTextBox1);
			this.Controls.Add(this.splitter2);
			this.Controls.Add(this.listView1);
			this.Controls.Add(this.splitter1);
			this.Controls.Add(this.treeView1);
			this.Controls.Add(this.label8);
			this.Controls.Add(this.label7);
			this.Controls.Add(this.label6);
			this.Controls.Add(this.panelAxis3);
			this.Controls.Add(this.panelAxis2);
			this.Controls.Add(this.panelAxis1);
			this.Controls.Add(this.progressBar1);
			this.Controls.Add(this.statusBar1);
			this.Controls.Add(this.toolBar3);
			this.Controls.Add(this.toolBar4);
			this.Controls.Add(this.toolBar1);
			this.Menu = this.mainMenu1;
			this.Name = "Form1";
			this.Text = "Drive set-up";
			this.Closing += new System.ComponentModel.CancelEventHandler(this.Form1_Closing);
			this.Load += new System.EventHandler(this.Form1_Load);
			this.Resize += new System.EventHandler(this.Form1_Resize);
			this.Paint += new System.Windows.Forms.PaintEventHandler(this.Form1_Paint);
			this.MouseUp += new System.Windows.Forms.MouseEventHandler(this.Form1_MouseUp);
			this.LocationChanged += new System.EventHandler(this.MainFormChanged);
			((System.ComponentModel.ISupportInitialize)(this.statusBarPanel1)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.statusBarPanel2)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.gp_timer)).EndInit();
			this.listView1.ResumeLayout(false);
			this.panelAxis1.ResumeLayout(false);
			this.panelAxis2.ResumeLayout(false);
			this.panelAxis3.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#endregion Windows Form Designer generated code
	}
}
