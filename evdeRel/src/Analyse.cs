/*
 * Shows up to three recorded channels against time in the ZedGraph control lineChart2, with
 * lineChart1 alongside as the source of point counts, printed pages and exported values. The
 * parent Form1 supplies localized strings, the settings dataset, the working directory and the
 * capture commands. For each channel a checkbox chooses between round autoscaled limits and a
 * min/max pair picked from two aligned lists, and channels 2 and 3 can copy the limits of an
 * earlier channel. LoadChart rebuilds both charts and the three Y axes from a saved XML dataset,
 * and SaveChart writes that layout back. Window geometry and scaling choices are read from the
 * parent's settings on Load and written on Closing, together with the current chart.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using ZedGraph;
using Microsoft.Win32;

namespace evdeRel
{
	/// <summary>
	/// The CHART dispaly window
	/// </summary>
	public class Analyse : System.Windows.Forms.Form
	{
		/// <summary>
		/// Docks panel1, which holds the scaling controls, as a movable toolbar at the bottom of
		/// the form. It is created in the constructor that takes a parent.
		/// </summary>
		public rpaulo.toolbar.ToolBarManager toolBarManager;
		/// <summary>
		/// Owning main form, set only by the constructor that takes a parent. It supplies localized
		/// strings, settings rows, the working directory and the capture commands, so every member
		/// that reads it needs that constructor.
		/// </summary>
		private Form1 m_parent;
		/// <summary>
		/// Chart that the scaling controls act on. LoadChart rebuilds its pane with one Y axis and
		/// two Y2 axes, one axis per channel.
		/// </summary>
		public ZedGraph.ZedGraphControl lineChart2 = new ZedGraphControl();
        /// <summary>
        /// Ascending 1-2-5 series of round axis limits from 1 to 500,000,000, searched by
        /// GetClosestScale. It must stay ascending, because the search returns the first entry
        /// above the value.
        /// </summary>
        private double[] range = {1, 2, 5, 10, 20, 50, 100, 200, 500, 1000, 2000, 5000, 10000, 20000, 50000, 100000, 200000, 500000, 1000000, 2000000, 5000000, 10000000, 20000000, 50000000, 100000000, 200000000, 500000000 };

		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components;

		private System.Windows.Forms.MainMenu mainMenu1;
		private System.Windows.Forms.ToolBar toolBar1;
		private System.Windows.Forms.ToolBarButton start;
		private System.Windows.Forms.ToolBarButton stop;
		private System.Windows.Forms.ToolBarButton settings;
		private System.Windows.Forms.ImageList imageList2;
		private System.Windows.Forms.ToolBarButton preview;
		private System.Windows.Forms.ToolBarButton toolBarButton1;
		private System.Windows.Forms.MenuItem menuItem6;
		private System.Windows.Forms.MenuItem Chart_menuItem1;
        private System.Windows.Forms.MenuItem Chart_menuItem2;
		private System.Windows.Forms.MenuItem Chart_menuItem3;
		private System.Windows.Forms.MenuItem Chart_menuItem4;
		private System.Windows.Forms.MenuItem Chart_menuItem5;
		private System.Windows.Forms.MenuItem Chart_menuItem7;
		private System.Windows.Forms.ToolBarButton refresh;
		private System.Windows.Forms.ToolBarButton toolBarButton2;
		private System.Windows.Forms.ToolBarButton Autoscale;
		private System.Windows.Forms.MenuItem chart_print;
		private System.Drawing.Printing.PrintDocument printDocument1;
		private System.Windows.Forms.Panel panel1;
		/// <summary>
		/// Min lists, one per channel. After their leading non-numeric entries (automatic, or
		/// following an earlier channel) they hold the same numbers at the same indices as the max
		/// lists comboBox1–3, whose leading entries are dashes. A non-numeric selection makes
		/// double.Parse throw, and the handlers use that throw to choose autoscale or following.
		/// </summary>
		private System.Windows.Forms.ComboBox chart_comboBox1;
		private System.Windows.Forms.ComboBox chart_comboBox2;
		private System.Windows.Forms.ComboBox chart_comboBox3;
		private System.Windows.Forms.Label chart_label3;
		private System.Windows.Forms.Label chart_label4;
		private System.Windows.Forms.Label chart_label5;
		/// <summary>
		/// A checked box applies manual limits from the two lists of its channel, and an unchecked
		/// box applies round autoscale. Its state is saved as "true"/"false" in the settings, and
		/// in a chart file as the min list index or -1.
		/// </summary>
		private System.Windows.Forms.CheckBox chart_checkBox1;
		private System.Windows.Forms.CheckBox chart_checkBox2;
		private System.Windows.Forms.CheckBox chart_checkBox3;
		private System.Windows.Forms.PrintDialog printDialog1;
		private System.Windows.Forms.SaveFileDialog chart_saveFileDialog1;
		private System.Windows.Forms.OpenFileDialog chart_openFileDialog1;
		private System.Windows.Forms.MenuItem chart_export;
		/// <summary>
		/// Second chart, created by the constructor that takes a parent. Its point count drives
		/// SaveChart and ExportChart, and it supplies the exported values, the printed page and the
		/// time base and offset written to chart files.
		/// </summary>
		public EllaNex.EvvinexCharts.LineChart lineChart1;
		/// <summary>
		/// Max lists, aligned index by index with chart_comboBox1–3. Each one shares its
		/// SelectedIndexChanged handler with the min list of the same channel.
		/// </summary>
		private System.Windows.Forms.ComboBox comboBox3;
		private System.Windows.Forms.ComboBox comboBox2;
		private System.Windows.Forms.ComboBox comboBox1;
		private System.Windows.Forms.Label chart_o_label1;
		private System.Windows.Forms.Label chart_o_label2;
		private System.Windows.Forms.Label chart_o_label3;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.Label label3;
		private System.Windows.Forms.Button button1;

		/// <summary>
		/// default constructor
		/// </summary>
		public Analyse()
		{
			// Builds the designer controls only. It leaves m_parent and lineChart1 null and does
			// not add lineChart2 to the form.
			InitializeComponent();
		}

		/// <summary>
		/// Replaces the designer texts with strings from the parent's "CHART" section. It writes
		/// into the controls and reads m_parent, so it runs after InitializeComponent and after the
		/// parent is stored.
		/// </summary>
		public void LoadStrings()
		{		
            this.Text				  =       m_parent.GetIniString("form", "CHART");
            chart_label3.Text		  =       m_parent.GetIniString("chart_label3", "CHART");
            chart_label4.Text        =       m_parent.GetIniString("chart_label4", "CHART");
            chart_label5.Text        =       m_parent.GetIniString("chart_label5", "CHART");
            chart_o_label1.Text	  =       m_parent.GetIniString("chart_o_label1", "CHART");
            chart_o_label2.Text      =       m_parent.GetIniString("chart_o_label2", "CHART");
            chart_o_label3.Text      =       m_parent.GetIniString("chart_o_label3", "CHART");
            start.ToolTipText		  =       m_parent.GetIniString("start", "CHART");
			stop.ToolTipText          =       m_parent.GetIniString("stop", "CHART");
			preview.ToolTipText       =       m_parent.GetIniString("preview", "CHART");
			refresh.ToolTipText       =       m_parent.GetIniString("refresh", "CHART");
			Autoscale.ToolTipText     =       m_parent.GetIniString("Autoscale", "CHART");
			settings.ToolTipText      =       m_parent.GetIniString("settings", "CHART");
   
			Chart_menuItem1.Text	  =       m_parent.GetIniString("Chart_menuItem1", "CHART");
			Chart_menuItem2.Text      =       m_parent.GetIniString("Chart_menuItem2", "CHART");
			Chart_menuItem3.Text      =       m_parent.GetIniString("Chart_menuItem3", "CHART");
			Chart_menuItem4.Text      =       m_parent.GetIniString("Chart_menuItem4", "CHART");
			Chart_menuItem5.Text      =       m_parent.GetIniString("Chart_menuItem5", "CHART");
			Chart_menuItem7.Text      =       m_parent.GetIniString("Chart_menuItem7", "CHART");
   
			chart_export.Text		  =       m_parent.GetIniString("chart_export", "CHART");
			chart_print.Text		  =       m_parent.GetIniString("chart_print", "CHART");

			// Only the leading non-numeric entries are localized, picked by the third argument
			// 0–2. Their positions do not change, so the handlers that test SelectedIndex 0, 1 or
			// 2 keep working after translation.
			chart_comboBox1.Items[0]  =  m_parent.GetIniString("Dependant_scaling_label", "CHART", 0);
			chart_comboBox2.Items[0]  =  m_parent.GetIniString("Dependant_scaling_label", "CHART", 0);
			chart_comboBox3.Items[0]  =  m_parent.GetIniString("Dependant_scaling_label", "CHART", 0);
			chart_comboBox2.Items[1]  =  m_parent.GetIniString("Dependant_scaling_label", "CHART", 1);
			chart_comboBox3.Items[1]  =  m_parent.GetIniString("Dependant_scaling_label", "CHART", 1);
			chart_comboBox3.Items[2]  =  m_parent.GetIniString("Dependant_scaling_label", "CHART", 2);

			// button1 runs ZoomOutAll but takes its text from the key Autoscale_Button_big.
			button1.Text		  =  m_parent.GetIniString("Autoscale_Button_big", "CHART");
			
		}

/// <summary>
/// ContextMenuBuilder handler for lineChart2. ZedGraph passes its default menu; the items are
/// matched by their English default texts and renamed from the "CHART_POPUP" section, and the three
/// zoom and scale reset entries are removed.
/// </summary>
void MyContextMenuBuilder( ZedGraphControl sender, ContextMenuStrip menu, System.Drawing.Point mousePt, ZedGraphControl.ContextMenuObjectState objState )
{
	int count;
		
	// An exception ends the pass and is ignored, leaving the items visited so far renamed or
	// removed.
	try
	{
      // Walks from the last item down, so removing an item shifts only entries that were already
      // visited.
      for ( count = menu.Items.Count-1; count >= 0; count-- )
      {
        System.Windows.Forms.ToolStripItem item = menu.Items[ count ];
        // change the language of the context menu
        // Copy
        if ( item.Text == "Copy" )
          item.Text = m_parent.GetIniString("COPY", "CHART_POPUP");
        // Save Image As...
        else if ( item.Text == "Save Image As..." )
          item.Text = m_parent.GetIniString("SAVEAS", "CHART_POPUP");
        // Page Setup...
        else if ( item.Text == "Page Setup..." )
          item.Text = m_parent.GetIniString("PAGESETUP", "CHART_POPUP");
        // Print...
        else if ( item.Text == "Print..." )
          item.Text = m_parent.GetIniString("PRINT", "CHART_POPUP");
        // Show Point Values
        else if ( item.Text == "Show Point Values" )
          item.Text = m_parent.GetIniString("SHOWPV", "CHART_POPUP");
        // UnZoom
        else if ( item.Text == "Un-Zoom" )
					{
          item.Text = m_parent.GetIniString("UNZOOM", "CHART_POPUP");
				// Renamed and then removed. Of the matched items, only Copy, Save Image As, Page
				// Setup, Print and Show Point Values stay in the menu.
				menu.Items.Remove(item);
					}
					// ZoomAll
        else if ( item.Text == "Undo All Zoom/Pan" )
					{
          item.Text = m_parent.GetIniString("ZOOM", "CHART_POPUP");
				menu.Items.Remove(item);
					}
        else if ( item.Text == "Set Scale to Default" )
					{
          item.Text = m_parent.GetIniString("SETSCALE", "CHART_POPUP");
				menu.Items.Remove(item);
					}
        else     
          continue; // any other item keeps its text
      }
	}
	catch( Exception ex )
	{
	}
}

		/// <summary>
		/// custom constructor
		/// creates the toolbar and set strings acc. to the language
		/// </summary>
		public Analyse(System.Windows.Forms.Form parent)
		{
			// Runs first because every later step uses the designer controls.
			this.InitializeComponent();
			// The cast throws InvalidCastException when the parent is not a Form1.
			this.m_parent			  =       (Form1)parent;
			this.lineChart1			  =       new EllaNex.EvvinexCharts.LineChart();
			this.lineChart1.DrawLegend=       true;
			this.lineChart1.DrawGrid  =       true;
			this.lineChart1.DrawClicks=       true;
            // Dock Fill, set below, replaces the location and size given here with the fill
            // layout.
            this.Controls.Add(lineChart2);
            lineChart2.Location     = new Point(10, 10);
            lineChart2.Size         = new Size(100, 100);
            lineChart2.Dock         = System.Windows.Forms.DockStyle.Fill;

			this.toolBarManager		  =       new rpaulo.toolbar.ToolBarManager(this,this);

			// Moves panel1 and its scaling controls into a dockable holder at the bottom. The
			// holder title stays English because LoadStrings does not touch it.
			rpaulo.toolbar.ToolBarDockHolder toolbar= this.toolBarManager.AddControl(this.panel1,DockStyle.Bottom);
			toolbar.ToolbarTitle      =       "Chart scaling";

			// Reads m_parent, so it must follow the assignment above.
			this.LoadStrings();	

			// Hook into the ContextMenuBuilder event to implement custom menus
			lineChart2.ContextMenuBuilder += new ZedGraphControl.ContextMenuBuilderEventHandler( MyContextMenuBuilder );

		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			// Only managed disposal releases the designer container, which holds the toolbar image
			// list.
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(Analyse));
			System.Configuration.AppSettingsReader configurationAppSettings = new System.Configuration.AppSettingsReader();
			this.mainMenu1 = new System.Windows.Forms.MainMenu();
			this.Chart_menuItem3 = new System.Windows.Forms.MenuItem();
			this.Chart_menuItem4 = new System.Windows.Forms.MenuItem();
			this.Chart_menuItem5 = new System.Windows.Forms.MenuItem();
			this.chart_export = new System.Windows.Forms.MenuItem();
			this.chart_print = new System.Windows.Forms.MenuItem();
			this.menuItem6 = new System.Windows.Forms.MenuItem();
			this.Chart_menuItem7 = new System.Windows.Forms.MenuItem();
			this.Chart_menuItem1 = new System.Windows.Forms.MenuItem();
			this.Chart_menuItem2 = new System.Windows.Forms.MenuItem();
			this.toolBar1 = new System.Windows.Forms.ToolBar();
			this.start = new System.Windows.Forms.ToolBarButton();
			this.stop = new System.Windows.Forms.ToolBarButton();
			this.toolBarButton1 = new System.Windows.Forms.ToolBarButton();
			this.preview = new System.Windows.Forms.ToolBarButton();
			this.refresh = new System.Windows.Forms.ToolBarButton();
			this.toolBarButton2 = new System.Windows.Forms.ToolBarButton();
			this.Autoscale = new System.Windows.Forms.ToolBarButton();
			this.settings = new System.Windows.Forms.ToolBarButton();
			this.imageList2 = new System.Windows.Forms.ImageList(this.components);
			this.printDocument1 = new System.Drawing.Printing.PrintDocument();
			this.panel1 = new System.Windows.Forms.Panel();
			this.button1 = new System.Windows.Forms.Button();
			this.chart_o_label2 = new System.Windows.Forms.Label();
			this.chart_o_label1 = new System.Windows.Forms.Label();
			this.chart_checkBox1 = new System.Windows.Forms.CheckBox();
			this.chart_label5 = new System.Windows.Forms.Label();
			this.chart_label4 = new System.Windows.Forms.Label();
			this.chart_label3 = new System.Windows.Forms.Label();
			this.chart_comboBox2 = new System.Windows.Forms.ComboBox();
			this.chart_comboBox1 = new System.Windows.Forms.ComboBox();
			this.chart_comboBox3 = new System.Windows.Forms.ComboBox();
			this.chart_checkBox2 = new System.Windows.Forms.CheckBox();
			this.chart_checkBox3 = new System.Windows.Forms.CheckBox();
			this.chart_o_label3 = new System.Windows.Forms.Label();
			this.comboBox1 = new System.Windows.Forms.ComboBox();
			this.comboBox2 = new System.Windows.Forms.ComboBox();
			this.comboBox3 = new System.Windows.Forms.ComboBox();
			this.label1 = new System.Windows.Forms.Label();
			this.label2 = new System.Windows.Forms.Label();
			this.label3 = new System.Windows.Forms.Label();
			this.printDialog1 = new System.Windows.Forms.PrintDialog();
			this.chart_saveFileDialog1 = new System.Windows.Forms.SaveFileDialog();
			this.chart_openFileDialog1 = new System.Windows.Forms.OpenFileDialog();
			this.panel1.SuspendLayout();
			this.SuspendLayout();
			// 
			// mainMenu1
			// 
			this.mainMenu1.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
																					  this.Chart_menuItem3,
																					  this.Chart_menuItem1});
			// 
			// Chart_menuItem3
			// 
			this.Chart_menuItem3.Index = 0;
			this.Chart_menuItem3.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
																							this.Chart_menuItem4,
																							this.Chart_menuItem5,
																							this.chart_export,
																							this.chart_print,
																							this.menuItem6,
																							this.Chart_menuItem7});
			this.Chart_menuItem3.Text = "File";
			// 
			// Chart_menuItem4
			// 
			this.Chart_menuItem4.Index = 0;
			this.Chart_menuItem4.Text = "Open";
			this.Chart_menuItem4.Click += new System.EventHandler(this.Chart_menuItem4_Click);
			// 
			// Chart_menuItem5
			// 
			this.Chart_menuItem5.Index = 1;
			this.Chart_menuItem5.Text = "Save";
			this.Chart_menuItem5.Click += new System.EventHandler(this.Chart_menuItem5_Click);
			// 
			// chart_export
			// 
			this.chart_export.Index = 2;
			this.chart_export.Text = "Export_excel";
			this.chart_export.Click += new System.EventHandler(this.menuItem1_Click);
			// 
			// chart_print
			// 
			this.chart_print.Index = 3;
			this.chart_print.Text = "Print";
			this.chart_print.Click += new System.EventHandler(this.chart_print_Click);
			// 
			// menuItem6
			// 
			this.menuItem6.Index = 4;
			this.menuItem6.Text = "-";
			// 
			// Chart_menuItem7
			// 
			this.Chart_menuItem7.Index = 5;
			this.Chart_menuItem7.Text = "Exit";
			this.Chart_menuItem7.Click += new System.EventHandler(this.Chart_menuItem7_Click);
			// 
			// Chart_menuItem1
			// 
			this.Chart_menuItem1.Index = 1;
			this.Chart_menuItem1.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
																							this.Chart_menuItem2});
			this.Chart_menuItem1.Text = "View";
			// 
			// Chart_menuItem2
			// 
			this.Chart_menuItem2.Index = 0;
			this.Chart_menuItem2.Shortcut = System.Windows.Forms.Shortcut.F6;
			this.Chart_menuItem2.Text = "Bring Main Window to front";
			this.Chart_menuItem2.Click += new System.EventHandler(this.menuItem2_Click);
			// 
			// toolBar1
			// 
			this.toolBar1.Buttons.AddRange(new System.Windows.Forms.ToolBarButton[] {
																						this.start,
																						this.stop,
																						this.toolBarButton1,
																						this.preview,
																						this.refresh,
																						this.toolBarButton2,
																						this.Autoscale,
																						this.settings});
			this.toolBar1.DropDownArrows = true;
			this.toolBar1.ImageList = this.imageList2;
			this.toolBar1.Location = new System.Drawing.Point(0, 0);
			this.toolBar1.Name = "toolBar1";
			this.toolBar1.ShowToolTips = true;
			this.toolBar1.Size = new System.Drawing.Size(832, 28);
			this.toolBar1.TabIndex = 10;
			this.toolBar1.ButtonClick += new System.Windows.Forms.ToolBarButtonClickEventHandler(this.toolBar1_ButtonClick);
			// 
			// start
			// 
			this.start.ImageIndex = 0;
			this.start.ToolTipText = "Start Chart Capturing";
			// 
			// stop
			// 
			this.stop.ImageIndex = 1;
			this.stop.ToolTipText = "Stop waiting for trigger";
			// 
			// toolBarButton1
			// 
			this.toolBarButton1.Style = System.Windows.Forms.ToolBarButtonStyle.Separator;
			// 
			// preview
			// 
			this.preview.ImageIndex = 3;
			this.preview.ToolTipText = "Preview Chart";
			// 
			// refresh
			// 
			this.refresh.ImageIndex = 2;
			this.refresh.ToolTipText = "Refresh chart";
			// 
			// toolBarButton2
			// 
			this.toolBarButton2.Style = System.Windows.Forms.ToolBarButtonStyle.Separator;
			// 
			// Autoscale
			// 
			this.Autoscale.ImageIndex = 5;
			this.Autoscale.ToolTipText = "Autoscale";
			// 
			// settings
			// 
			this.settings.ImageIndex = 4;
			this.settings.ToolTipText = "Chart Settings";
			// 
			// imageList2
			// 
			this.imageList2.ImageSize = new System.Drawing.Size(16, 16);
			this.imageList2.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageList2.ImageStream")));
			this.imageList2.TransparentColor = System.Drawing.Color.Transparent;
			// 
			// printDocument1
			// 
			this.printDocument1.PrintPage += new System.Drawing.Printing.PrintPageEventHandler(this.printDocument1_PrintPage);
			// 
			// panel1
			// 
			this.panel1.Controls.Add(this.button1);
			this.panel1.Controls.Add(this.chart_o_label2);
			this.panel1.Controls.Add(this.chart_o_label1);
			this.panel1.Controls.Add(this.chart_checkBox1);
			this.panel1.Controls.Add(this.chart_label5);
			this.panel1.Controls.Add(this.chart_label4);
			this.panel1.Controls.Add(this.chart_label3);
			this.panel1.Controls.Add(this.chart_comboBox2);
			this.panel1.Controls.Add(this.chart_comboBox1);
			this.panel1.Controls.Add(this.chart_comboBox3);
			this.panel1.Controls.Add(this.chart_checkBox2);
			this.panel1.Controls.Add(this.chart_checkBox3);
			this.panel1.Controls.Add(this.chart_o_label3);
			this.panel1.Controls.Add(this.comboBox1);
			this.panel1.Controls.Add(this.comboBox2);
			this.panel1.Controls.Add(this.comboBox3);
			this.panel1.Controls.Add(this.label1);
			this.panel1.Controls.Add(this.label2);
			this.panel1.Controls.Add(this.label3);
			this.panel1.Location = new System.Drawing.Point(56, 224);
			this.panel1.Name = "panel1";
			this.panel1.Size = new System.Drawing.Size(600, 104);
			this.panel1.TabIndex = 11;
			// 
			// button1
			// 
			this.button1.Location = new System.Drawing.Point(504, 8);
			this.button1.Name = "button1";
			this.button1.Size = new System.Drawing.Size(88, 24);
			this.button1.TabIndex = 23;
			this.button1.Text = "Reset Zoom";
			this.button1.Click += new System.EventHandler(this.button1_Click);
			// 
			// chart_o_label2
			// 
			this.chart_o_label2.Location = new System.Drawing.Point(336, 40);
			this.chart_o_label2.Name = "chart_o_label2";
			this.chart_o_label2.Size = new System.Drawing.Size(56, 23);
			this.chart_o_label2.TabIndex = 22;
			this.chart_o_label2.Text = "max";
			this.chart_o_label2.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// chart_o_label1
			// 
			this.chart_o_label1.Location = new System.Drawing.Point(336, 8);
			this.chart_o_label1.Name = "chart_o_label1";
			this.chart_o_label1.Size = new System.Drawing.Size(56, 23);
			this.chart_o_label1.TabIndex = 21;
			this.chart_o_label1.Text = "max";
			this.chart_o_label1.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// chart_checkBox1
			// 
			this.chart_checkBox1.Location = new System.Drawing.Point(144, 7);
			this.chart_checkBox1.Name = "chart_checkBox1";
			this.chart_checkBox1.Size = new System.Drawing.Size(16, 24);
			this.chart_checkBox1.TabIndex = 19;
			this.chart_checkBox1.EnabledChanged += new System.EventHandler(this.chart_checkBox1_EnabledChanged);
			this.chart_checkBox1.CheckedChanged += new System.EventHandler(this.chart_checkBox1_CheckedChanged);
			// 
			// chart_label5
			// 
			this.chart_label5.Location = new System.Drawing.Point(8, 72);
			this.chart_label5.Name = "chart_label5";
			this.chart_label5.Size = new System.Drawing.Size(128, 23);
			this.chart_label5.TabIndex = 15;
			this.chart_label5.Text = "Channel3 scale";
			this.chart_label5.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// chart_label4
			// 
			this.chart_label4.Location = new System.Drawing.Point(8, 40);
			this.chart_label4.Name = "chart_label4";
			this.chart_label4.Size = new System.Drawing.Size(128, 23);
			this.chart_label4.TabIndex = 14;
			this.chart_label4.Text = "Channel2 scale";
			this.chart_label4.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// chart_label3
			// 
			this.chart_label3.Location = new System.Drawing.Point(8, 8);
			this.chart_label3.Name = "chart_label3";
			this.chart_label3.Size = new System.Drawing.Size(128, 23);
			this.chart_label3.TabIndex = 13;
			this.chart_label3.Text = "Channel1 scale";
			this.chart_label3.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// chart_comboBox2
			// 
			this.chart_comboBox2.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.chart_comboBox2.Enabled = false;
			this.chart_comboBox2.Items.AddRange(new object[] {
																 "Channel auto",
																 "Channel1 dep.",
																 "0",
																 "1",
																 "10",
																 "20",
																 "50",
																 "100",
																 "200",
																 "500",
																 "1.000",
																 "2.000",
																 "5.000",
																 "10.000",
																 "20.000",
																 "50.000",
																 "100.000",
																 "200.000",
																 "500.000",
																 "1.000.000",
																 "2.000.000",
																 "5.000.000",
																 "10.000.000",
																 "20.000.000",
																 "50.000.000",
																 "100.000.000",
																 "200.000.000",
																 "500.000.000",
																 "-1",
																 "-10",
																 "-20",
																 "-50",
																 "-100",
																 "-200",
																 "-500",
																 "-1.000",
																 "-2.000",
																 "-5.000",
																 "-10.000",
																 "-20.000",
																 "-50.000",
																 "-100.000",
																 "-200.000",
																 "-500.000",
																 "-1.000.000",
																 "-2.000.000",
																 "-5.000.000",
																 "-10.000.000",
																 "-20.000.000",
																 "-50.000.000",
																 "-100.000.000",
																 "-200.000.000",
																 "-500.000.000"});
			this.chart_comboBox2.Location = new System.Drawing.Point(232, 40);
			this.chart_comboBox2.Name = "chart_comboBox2";
			this.chart_comboBox2.Size = new System.Drawing.Size(96, 21);
			this.chart_comboBox2.TabIndex = 6;
			this.chart_comboBox2.SelectedIndexChanged += new System.EventHandler(this.chart_comboBox2_SelectedIndexChanged);
			// 
			// chart_comboBox1
			// 
			this.chart_comboBox1.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.chart_comboBox1.Enabled = false;
			this.chart_comboBox1.Items.AddRange(new object[] {
																 "Channel auto",
																 "0",
																 "1",
																 "10",
																 "20",
																 "50",
																 "100",
																 "200",
																 "500",
																 "1.000",
																 "2.000",
																 "5.000",
																 "10.000",
																 "20.000",
																 "50.000",
																 "100.000",
																 "200.000",
																 "500.000",
																 "1.000.000",
																 "2.000.000",
																 "5.000.000",
																 "10.000.000",
																 "20.000.000",
																 "50.000.000",
																 "100.000.000",
																 "200.000.000",
																 "500.000.000",
																 "-1",
																 "-10",
																 "-20",
																 "-50",
																 "-100",
																 "-200",
																 "-500",
																 "-1.000",
																 "-2.000",
																 "-5.000",
																 "-10.000",
																 "-20.000",
																 "-50.000",
																 "-100.000",
																 "-200.000",
																 "-500.000",
																 "-1.000.000",
																 "-2.000.000",
																 "-5.000.000",
																 "-10.000.000",
																 "-20.000.000",
																 "-50.000.000",
																 "-100.000.000",
																 "-200.000.000",
																 "-500.000.000"});
			this.chart_comboBox1.Location = new System.Drawing.Point(232, 8);
			this.chart_comboBox1.Name = "chart_comboBox1";
			this.chart_comboBox1.Size = new System.Drawing.Size(96, 21);
			this.chart_comboBox1.TabIndex = 5;
			this.chart_comboBox1.DropDown += new System.EventHandler(this.chart_comboBox1_DropDown);
			this.chart_comboBox1.SelectedIndexChanged += new System.EventHandler(this.chart_comboBox1_SelectedIndexChanged);
			// 
			// chart_comboBox3
			// 
			this.chart_comboBox3.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.chart_comboBox3.Enabled = false;
			this.chart_comboBox3.Items.AddRange(new object[] {
																 "Channel auto",
																 "Channel1 dep.",
																 "Channel2 dep.",
																 "0",
																 "1",
																 "10",
																 "20",
																 "50",
																 "100",
																 "200",
																 "500",
																 "1.000",
																 "2.000",
																 "5.000",
																 "10.000",
																 "20.000",
																 "50.000",
																 "100.000",
																 "200.000",
																 "500.000",
																 "1.000.000",
																 "2.000.000",
																 "5.000.000",
																 "10.000.000",
																 "20.000.000",
																 "50.000.000",
																 "100.000.000",
																 "200.000.000",
																 "500.000.000",
																 "-1",
																 "-10",
																 "-20",
																 "-50",
																 "-100",
																 "-200",
																 "-500",
																 "-1.000",
																 "-2.000",
																 "-5.000",
																 "-10.000",
																 "-20.000",
																 "-50.000",
																 "-100.000",
																 "-200.000",
																 "-500.000",
																 "-1.000.000",
																 "-2.000.000",
																 "-5.000.000",
																 "-10.000.000",
																 "-20.000.000",
																 "-50.000.000",
																 "-100.000.000",
																 "-200.000.000",
																 "-500.000.000"});
			this.chart_comboBox3.Location = new System.Drawing.Point(232, 72);
			this.chart_comboBox3.Name = "chart_comboBox3";
			this.chart_comboBox3.Size = new System.Drawing.Size(96, 21);
			this.chart_comboBox3.TabIndex = 12;
			this.chart_comboBox3.SelectedIndexChanged += new System.EventHandler(this.chart_comboBox3_SelectedIndexChanged);
			// 
			// chart_checkBox2
			// 
			this.chart_checkBox2.Location = new System.Drawing.Point(144, 39);
			this.chart_checkBox2.Name = "chart_checkBox2";
			this.chart_checkBox2.Size = new System.Drawing.Size(16, 24);
			this.chart_checkBox2.TabIndex = 20;
			this.chart_checkBox2.EnabledChanged += new System.EventHandler(this.chart_checkBox2_EnabledChanged);
			this.chart_checkBox2.CheckedChanged += new System.EventHandler(this.chart_checkBox2_CheckedChanged);
			// 
			// chart_checkBox3
			// 
			this.chart_checkBox3.Location = new System.Drawing.Point(144, 72);
			this.chart_checkBox3.Name = "chart_checkBox3";
			this.chart_checkBox3.Size = new System.Drawing.Size(16, 24);
			this.chart_checkBox3.TabIndex = 20;
			this.chart_checkBox3.EnabledChanged += new System.EventHandler(this.chart_checkBox3_EnabledChanged);
			this.chart_checkBox3.CheckedChanged += new System.EventHandler(this.chart_checkBox3_CheckedChanged);
			// 
			// chart_o_label3
			// 
			this.chart_o_label3.Location = new System.Drawing.Point(336, 72);
			this.chart_o_label3.Name = "chart_o_label3";
			this.chart_o_label3.Size = new System.Drawing.Size(56, 23);
			this.chart_o_label3.TabIndex = 22;
			this.chart_o_label3.Text = "max";
			this.chart_o_label3.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// comboBox1
			// 
			this.comboBox1.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.comboBox1.Enabled = false;
			this.comboBox1.Items.AddRange(new object[] {
														   "----------------",
														   "0",
														   "1",
														   "10",
														   "20",
														   "50",
														   "100",
														   "200",
														   "500",
														   "1.000",
														   "2.000",
														   "5.000",
														   "10.000",
														   "20.000",
														   "50.000",
														   "100.000",
														   "200.000",
														   "500.000",
														   "1.000.000",
														   "2.000.000",
														   "5.000.000",
														   "10.000.000",
														   "20.000.000",
														   "50.000.000",
														   "100.000.000",
														   "200.000.000",
														   "500.000.000",
														   "-1",
														   "-10",
														   "-20",
														   "-50",
														   "-100",
														   "-200",
														   "-500",
														   "-1.000",
														   "-2.000",
														   "-5.000",
														   "-10.000",
														   "-20.000",
														   "-50.000",
														   "-100.000",
														   "-200.000",
														   "-500.000",
														   "-1.000.000",
														   "-2.000.000",
														   "-5.000.000",
														   "-10.000.000",
														   "-20.000.000",
														   "-50.000.000",
														   "-100.000.000",
														   "-200.000.000",
														   "-500.000.000"});
			this.comboBox1.Location = new System.Drawing.Point(400, 8);
			this.comboBox1.Name = "comboBox1";
			this.comboBox1.Size = new System.Drawing.Size(96, 21);
			this.comboBox1.TabIndex = 13;
			this.comboBox1.SelectedIndexChanged += new System.EventHandler(this.chart_comboBox1_SelectedIndexChanged);
			// 
			// comboBox2
			// 
			this.comboBox2.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.comboBox2.Enabled = false;
			this.comboBox2.Items.AddRange(new object[] {
														   "---------------",
														   "--------------",
														   "0",
														   "1",
														   "10",
														   "20",
														   "50",
														   "100",
														   "200",
														   "500",
														   "1.000",
														   "2.000",
														   "5.000",
														   "10.000",
														   "20.000",
														   "50.000",
														   "100.000",
														   "200.000",
														   "500.000",
														   "1.000.000",
														   "2.000.000",
														   "5.000.000",
														   "10.000.000",
														   "20.000.000",
														   "50.000.000",
														   "100.000.000",
														   "200.000.000",
														   "500.000.000",
														   "-1",
														   "-10",
														   "-20",
														   "-50",
														   "-100",
														   "-200",
														   "-500",
														   "-1.000",
														   "-2.000",
														   "-5.000",
														   "-10.000",
														   "-20.000",
														   "-50.000",
														   "-100.000",
														   "-200.000",
														   "-500.000",
														   "-1.000.000",
														   "-2.000.000",
														   "-5.000.000",
														   "-10.000.000",
														   "-20.000.000",
														   "-50.000.000",
														   "-100.000.000",
														   "-200.000.000",
														   "-500.000.000"});
			this.comboBox2.Location = new System.Drawing.Point(400, 40);
			this.comboBox2.Name = "comboBox2";
			this.comboBox2.Size = new System.Drawing.Size(96, 21);
			this.comboBox2.TabIndex = 14;
			this.comboBox2.SelectedIndexChanged += new System.EventHandler(this.chart_comboBox2_SelectedIndexChanged);
			// 
			// comboBox3
			// 
			this.comboBox3.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.comboBox3.Enabled = false;
			this.comboBox3.Items.AddRange(new object[] {
														   "----------------",
														   "----------------",
														   "----------------",
														   "0",
														   "1",
														   "10",
														   "20",
														   "50",
														   "100",
														   "200",
														   "500",
														   "1.000",
														   "2.000",
														   "5.000",
														   "10.000",
														   "20.000",
														   "50.000",
														   "100.000",
														   "200.000",
														   "500.000",
														   "1.000.000",
														   "2.000.000",
														   "5.000.000",
														   "10.000.000",
														   "20.000.000",
														   "50.000.000",
														   "100.000.000",
														   "200.000.000",
														   "500.000.000",
														   "-1",
														   "-10",
														   "-20",
														   "-50",
														   "-100",
														   "-200",
														   "-500",
														   "-1.000",
														   "-2.000",
														   "-5.000",
														   "-10.000",
														   "-20.000",
														   "-50.000",
														   "-100.000",
														   "-200.000",
														   "-500.000",
														   "-1.000.000",
														   "-2.000.000",
														   "-5.000.000",
														   "-10.000.000",
														   "-20.000.000",
														   "-50.000.000",
														   "-100.000.000",
														   "-200.000.000",
														   "-500.000.000"});
			this.comboBox3.Location = new System.Drawing.Point(400, 72);
			this.comboBox3.Name = "comboBox3";
			this.comboBox3.Size = new System.Drawing.Size(96, 21);
			this.comboBox3.TabIndex = 15;
			this.comboBox3.SelectedIndexChanged += new System.EventHandler(this.chart_comboBox3_SelectedIndexChanged);
			// 
			// label1
			// 
			this.label1.Location = new System.Drawing.Point(168, 8);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(56, 23);
			this.label1.TabIndex = 22;
			this.label1.Text = "min";
			this.label1.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// label2
			// 
			this.label2.Location = new System.Drawing.Point(168, 40);
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size(56, 23);
			this.label2.TabIndex = 22;
			this.label2.Text = "min";
			this.label2.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// label3
			// 
			this.label3.Location = new System.Drawing.Point(168, 72);
			this.label3.Name = "label3";
			this.label3.Size = new System.Drawing.Size(56, 23);
			this.label3.TabIndex = 22;
			this.label3.Text = "min";
			this.label3.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// printDialog1
			// 
			this.printDialog1.Document = this.printDocument1;
			// 
			// Analyse
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.AutoScroll = true;
			this.ClientSize = new System.Drawing.Size(832, 485);
			this.Controls.Add(this.panel1);
			this.Controls.Add(this.toolBar1);
			this.Enabled = ((bool)(configurationAppSettings.GetValue("Analyse.Enabled", typeof(bool))));
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.MaximizeBox = ((bool)(configurationAppSettings.GetValue("Analyse.MaximizeBox", typeof(bool))));
			this.Menu = this.mainMenu1;
			this.MinimizeBox = ((bool)(configurationAppSettings.GetValue("Analyse.MinimizeBox", typeof(bool))));
			this.MinimumSize = new System.Drawing.Size(100, 100);
			this.Name = "Analyse";
			this.ShowInTaskbar = ((bool)(configurationAppSettings.GetValue("Analyse.ShowInTaskbar", typeof(bool))));
			this.TopMost = ((bool)(configurationAppSettings.GetValue("Analyse.TopMost", typeof(bool))));
			this.Resize += new System.EventHandler(this.Analyse_Resize);
			this.Closing += new System.ComponentModel.CancelEventHandler(this.Analyse_Closing);
			this.Load += new System.EventHandler(this.Analyse_Load);
			this.LocationChanged += new System.EventHandler(this.Analyse_LocationChanged);
			this.Closed += new System.EventHandler(this.Analyse_Closed);
			this.Activated += new System.EventHandler(this.Analyse_Activated);
			this.Paint += new System.Windows.Forms.PaintEventHandler(this.Analyse_Paint);
			this.panel1.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#endregion Windows Form Designer generated code

		#region form handling / size stuff
		/// <summary>
		/// Load handler. The lists are reset, the stored geometry and scaling choices are restored,
		/// and then the chart saved on the last close is read.
		/// </summary>
		private void Analyse_Load(object sender, System.EventArgs e)
		{
			// The lists are still disabled from the designer, so their handlers return at once and
			// no scaling is applied yet.
			this.chart_comboBox1.SelectedIndex    =  0;
			this.chart_comboBox2.SelectedIndex    =  0;
			this.chart_comboBox3.SelectedIndex    =  0;
			this.comboBox1.SelectedIndex          =  0;
			this.comboBox2.SelectedIndex          =  0;
			this.comboBox3.SelectedIndex          =  0;
			// Restores geometry and per-channel choices from the parent's settings before the
			// chart file is read.
			this.LoadPosition();

			try
			{
			// A missing or unreadable file already makes LoadChart return without change. Any
			// other exception is ignored, and the form opens with an empty chart.
			this.LoadChart(sender, this.m_parent.WorkingDirectory + "/chart.xml");
			}
			catch
			{}
		}
		/// <summary>
		/// Writes five rows in the group "INTERFACE", keyed by the form's Name ("Analyse" from the
		/// designer), for example "Analyse_POSITION" and "AnalyseCHANNEL1_SETTINGS". The geometry
		/// rows hold X/Y and width/height in ValueI/ValueF. The channel rows hold the checkbox
		/// state in Value and the min and max list indices in ValueI and ValueF. The whole settings
		/// dataset is then written to settings.xml.
		/// </summary>
		private void SavePosition()
		{
			string name;
			evdeRel.XML_files.NewDataSet.element1Row item;
			name                                  =   Name;
			// An existing row is updated in place, and a missing one is created from the table.
			item                                  =   this.m_parent.GetIniParamRow(name + "_POSITION");
			if(item == null)
				item                                  =   this.m_parent.IniDataSet.element1.Newelement1Row();
			// Value is fixed text here; the numbers are in ValueI and ValueF. Example: a window at
			// (120, 80) stores ValueI 120 and ValueF 80.
			item.Value                            =   "empty";
			item.IniParameterName                 =   name + "_POSITION";
			item.Groupe                           =   "INTERFACE";
			item.ValueI                           =   Location.X;
			item.ValueF                           =   Location.Y;
			// A row fresh from Newelement1Row is not yet in the table and is added here; rows
			// already in the table are skipped.
			if(item.RowState == System.Data.DataRowState.Detached)
				this.m_parent.IniDataSet.element1.Addelement1Row(item);

			item                                  =   this.m_parent.GetIniParamRow(name + "_SIZE");
			if(item == null)
				item                                  =   this.m_parent.IniDataSet.element1.Newelement1Row();
			item.Value                            =   "empty";
			item.IniParameterName                 =   name + "_SIZE";
			item.Groupe                           =   "INTERFACE";
			item.ValueI                           =   Size.Width;
			item.ValueF                           =   Size.Height;
			if(item.RowState == System.Data.DataRowState.Detached)
				this.m_parent.IniDataSet.element1.Addelement1Row(item);

			item                                  =   this.m_parent.GetIniParamRow(name + "CHANNEL1_SETTINGS");
			if(item == null)
				item                                  =   this.m_parent.IniDataSet.element1.Newelement1Row();
			if(chart_checkBox1.Checked)
				item.Value                            = "true";
			else
				item.Value                            = "false";

			item.IniParameterName                 =   name + "CHANNEL1_SETTINGS";
			item.Groupe                           =   "INTERFACE";
			// Indices are stored, not values, so LoadPosition restores the lists by position and
			// depends on the list order staying the same.
			item.ValueI                           =   this.chart_comboBox1.SelectedIndex;
			item.ValueF                           =   this.comboBox1.SelectedIndex;
			if(item.RowState == System.Data.DataRowState.Detached)
				this.m_parent.IniDataSet.element1.Addelement1Row(item);

			item                                  =   this.m_parent.GetIniParamRow(name + "CHANNEL2_SETTINGS");
			if(item == null)
				item                                  =   this.m_parent.IniDataSet.element1.Newelement1Row();
			if(chart_checkBox2.Checked)
				item.Value                            = "true";
			else
				item.Value                            = "false";

			item.IniParameterName                 =   name + "CHANNEL2_SETTINGS";
			item.Groupe                           =   "INTERFACE";
			item.ValueI                           =   this.chart_comboBox2.SelectedIndex;
			item.ValueF                           =   this.comboBox2.SelectedIndex;
			if(item.RowState == System.Data.DataRowState.Detached)
				this.m_parent.IniDataSet.element1.Addelement1Row(item);

			item                                  =   this.m_parent.GetIniParamRow(name + "CHANNEL3_SETTINGS");
			if(item == null)
				item                                  =   this.m_parent.IniDataSet.element1.Newelement1Row();
			if(chart_checkBox3.Checked)
				item.Value                            = "true";
			else
				item.Value                            = "false";

			item.IniParameterName                 =   name + "CHANNEL3_SETTINGS";
			item.Groupe                           =   "INTERFACE";
			item.ValueI                           =   this.chart_comboBox3.SelectedIndex;
			item.ValueF                           =   this.comboBox3.SelectedIndex;
			if(item.RowState == System.Data.DataRowState.Detached)
				this.m_parent.IniDataSet.element1.Addelement1Row(item);



			// Writes the full dataset, including rows that belong to other windows, into the
			// working directory.
			this.m_parent.IniDataSet.WriteXml(this.m_parent.WorkingDirectory + "/settings.xml");
		}
		/// <summary>
		/// Reverse of SavePosition, called from Analyse_Load.
		/// </summary>
		private void LoadPosition()
		{
			string name;
			name    = Name;
            		
			// The position is restored only when the stored X is above zero. An X of 0 or less
			// keeps the designer location, and Y is not checked.
			if(this.m_parent.GetIniParamI(name + "_POSITION") > 0)
			{

				Location    = new System.Drawing.Point(this.m_parent.GetIniParamI(name + "_POSITION"),(int)m_parent.GetIniParamF(name + "_POSITION"));
			}
			// The size likewise needs a positive stored width.
			if(this.m_parent.GetIniParamI(name + "_SIZE") > 0)
			{

				Size    = new System.Drawing.Size(this.m_parent.GetIniParamI(name + "_SIZE"),(int)m_parent.GetIniParamF(name + "_SIZE"));
			}

			string tmp;
			tmp     = m_parent.GetIniParamS(name + "CHANNEL1_SETTINGS");
			// A channel row is applied only when GetIniParamS returns a string for its key.
			if(tmp != null)
			{

				// The indices are set before the checkbox while the lists are still disabled, so
				// their handlers return. Checking the box afterwards enables the lists and applies
				// the restored range in one pass. If the box already has the stored state, no
				// CheckedChanged fires.
				this.chart_comboBox1.SelectedIndex          =  m_parent.GetIniParamI(name + "CHANNEL1_SETTINGS");
				this.comboBox1.SelectedIndex          =  (int)m_parent.GetIniParamF(name + "CHANNEL1_SETTINGS");
				// Any text that does not start with "true" unchecks the box.
				if(tmp.StartsWith("true"))
					this.chart_checkBox1.Checked          =  true;
				else
					this.chart_checkBox1.Checked          =  false;
			}

			tmp     = m_parent.GetIniParamS(name + "CHANNEL2_SETTINGS");
			if(tmp != null)
			{

				this.chart_comboBox2.SelectedIndex          =  m_parent.GetIniParamI(name + "CHANNEL2_SETTINGS");
				this.comboBox2.SelectedIndex          =  (int)m_parent.GetIniParamF(name + "CHANNEL2_SETTINGS");
				if(tmp.StartsWith("true"))
					this.chart_checkBox2.Checked          =  true;
				else
					this.chart_checkBox2.Checked          =  false;
			}

			tmp     = m_parent.GetIniParamS(name + "CHANNEL3_SETTINGS");
			if(tmp != null)
			{

				this.chart_comboBox3.SelectedIndex          =  m_parent.GetIniParamI(name + "CHANNEL3_SETTINGS");
				this.comboBox3.SelectedIndex          =  (int)m_parent.GetIniParamF(name + "CHANNEL3_SETTINGS");
				if(tmp.StartsWith("true"))
					this.chart_checkBox3.Checked          =  true;
				else
					this.chart_checkBox3.Checked          =  false;
			}


		}
		private void Analyse_Closed(object sender, System.EventArgs e)
		{
			// Clears the parent's MultiView reference once this window has closed.
			this.m_parent.MultiView   =   null;
		}

		/// <summary>
		/// maximize the chart windows an make it visible
		/// </summary>
		public void StartChart()
		{
			this.toolBar1.Show();
			this.lineChart1.Dock        =       System.Windows.Forms.DockStyle.Fill;
			this.lineChart1.Visible     =       true;
			this.lineChart2.Dock        =       System.Windows.Forms.DockStyle.Fill;
			this.lineChart2.Visible     =       true;
			// The pane title is set to a single blank character.
			this.lineChart2.GraphPane.Title.Text=" ";
		}
		private void Analyse_Resize(object sender, System.EventArgs e)
		{
			// lineChart1 takes half the client width and the full height. Invalidate(true) also
			// repaints the child controls.
			this.lineChart1.Size        =   new System.Drawing.Size(this.ClientSize.Width/2, this.ClientSize.Height);
			this.Invalidate(true);
		}
		private void Analyse_LocationChanged(object sender, System.EventArgs e)
		{
			// The location, paint and activation handlers each redraw lineChart1 so that it
			// follows the form.
			this.lineChart1.Refresh();
		}
		private void Analyse_Paint(object sender, System.Windows.Forms.PaintEventArgs e)
		{
			this.lineChart1.Refresh();
		}



		private void menuItem2_Click(object sender, System.EventArgs e)
		{
            // Menu item with the F6 shortcut. It gives input focus to the parent form.
            this.m_parent.Focus();
		}
		private void Analyse_Activated(object sender, System.EventArgs e)
		{
			this.lineChart1.Refresh();
		}
		#endregion form handling / size stuff
		#region ZedGraph
		/// <summary>
		///  Update is neccessary after adding, deleting Ads or changing something in the Graph
		/// </summary>
		public void lineChart2Refresh()
		{
			// AxisChange recomputes every axis whose limits are still automatic, and the control
			// is then redrawn. Callers run this after changing scales or curves.
			this.lineChart2.AxisChange();
			this.lineChart2.Update();
			this.lineChart2.Refresh();

			try
			{
			// The channel labels take the curve names. With fewer than three curves the indexing
			// throws, the exception is ignored, and every assignment after the failing one is
			// skipped, including the min and max labels.
			this.chart_label3.Text        =   this.lineChart2.GraphPane.CurveList[0].Label.Text;
			this.chart_label4.Text        =   this.lineChart2.GraphPane.CurveList[1].Label.Text;
			this.chart_label5.Text        =   this.lineChart2.GraphPane.CurveList[2].Label.Text;
			// label1–3 show the texts stored under the keys chart_label3–5, and the o_labels
			// re-read their own keys.
			this.label1.Text = m_parent.GetIniString("chart_label3", "CHART");
			this.label2.Text = m_parent.GetIniString("chart_label4", "CHART");
			this.label3.Text = m_parent.GetIniString("chart_label5", "CHART");
			this.chart_o_label1.Text = m_parent.GetIniString("chart_o_label1", "CHART");
			this.chart_o_label2.Text = m_parent.GetIniString("chart_o_label2", "CHART");
			this.chart_o_label3.Text = m_parent.GetIniString("chart_o_label3", "CHART");
			}
			catch(Exception ex)
			{
				
			}

		}
		public void UdateAxisNames()
		{
			// Curve names become the parent's three axis strings, and the refresh then copies them
			// into the channel labels. The pane must already hold three curves, because nothing
			// here catches an out-of-range index.
			ZedGraph.GraphPane myPane = this.lineChart2.GraphPane;


            myPane.CurveList[0].Label.Text = this.m_parent.m_axis1_string;
            myPane.CurveList[1].Label.Text = this.m_parent.m_axis2_string;
            myPane.CurveList[2].Label.Text = this.m_parent.m_axis3_string;

			lineChart2Refresh();
		}
		public double GetClosestScale(double val)
		{
			// Returns the first entry strictly greater than val, so a value already on the series
			// moves up one step. Examples: 37 gives 50, 50 gives 100, 0 or any negative value
			// gives 1, and anything from 500,000,000 up gives the last entry, 500,000,000.
			for(int i = 0; i < this.range.GetLength(0);i++)
				if(range[i] > val)
					return range[i];
			return range[range.Length-1];
		}
		/// <summary>
		/// Lets ZedGraph fit the axis to the data, then replaces the result with round limits from
		/// range. When the fitted Min is below zero the limits are symmetric about zero with five
		/// major steps on each side. Otherwise Min is 0 with ten steps. Example: auto limits -37..12
		/// become -50..50 with step 10. Auto limits 3..37 become 0..50 with step 5.
		/// </summary>
		public void ChartAutoscaleAxis(ZedGraph.Scale sc)
		{
			// The auto flags are set before AxisChange so that ZedGraph fits this axis to the
			// data. The minor step stays automatic here, unlike in ChartAutoscale.
			sc.MaxAuto = true;
			sc.MinAuto = true;
			sc.MajorStepAuto = true;
			sc.MinorStepAuto = true;
			// AxisChange refits every automatic axis of the pane, not only sc.
			this.lineChart2.AxisChange();

			// A fitted Min of exactly 0 takes the non-negative branch. This method only sets the
			// limits, so callers redraw afterwards.
			if(sc.Min < 0)
				if(Math.Abs(sc.Min) > Math.Abs(sc.Max))
				{
					sc.Min  = -this.GetClosestScale(Math.Abs(sc.Min));
					sc.Max  =  Math.Abs(sc.Min);
					sc.MajorStep =  Math.Abs(sc.Min) / 5;
				}
				else 
				{
					sc.Max  =  this.GetClosestScale(Math.Abs(sc.Max));
					sc.Min  =  -sc.Max;
					sc.MajorStep =  sc.Max / 5;
				}
			else 
			{
				sc.Min  =  0;
				sc.Max  =  this.GetClosestScale(Math.Abs(sc.Max));
				sc.MajorStep =  sc.Max / 10;
			}


		}
		/// <summary>
		/// Applies the rounding of ChartAutoscaleAxis to all three Y axes at once, with grace
		/// cleared and a minor step of one fifth of the major step. It then sets the X range from
		/// the first curve and redraws. It needs the two Y2 axes built by LoadChart and at least
		/// one curve with points.
		/// </summary>
		public void ChartAutoscale()
		{
			ZedGraph.GraphPane myPane = this.lineChart2.GraphPane;
			
			myPane.YAxis.Scale.MaxAuto = true;
			myPane.YAxis.Scale.MinAuto = true;
			myPane.YAxis.Scale.MajorStepAuto = true;
			myPane.YAxis.Scale.MinorStepAuto = true;
			// Zero grace makes the fitted limits hug the data, with no extra margin, before they
			// are rounded up from range.
			myPane.YAxis.Scale.MaxGrace = 0.0;
			myPane.YAxis.Scale.MinGrace = 0.0;

            myPane.Y2Axis.Scale.MaxAuto = true;
			myPane.Y2Axis.Scale.MinAuto = true;
			myPane.Y2Axis.Scale.MajorStepAuto = true;
			myPane.Y2Axis.Scale.MinorStepAuto = true;
			myPane.Y2Axis.Scale.MaxGrace = 0.0;
			myPane.Y2Axis.Scale.MinGrace = 0.0;

            myPane.Y2AxisList[1].Scale.MaxAuto = true;
			myPane.Y2AxisList[1].Scale.MinAuto = true;
			myPane.Y2AxisList[1].Scale.MajorStepAuto = true;
			myPane.Y2AxisList[1].Scale.MinorStepAuto = true;
			myPane.Y2AxisList[1].Scale.MaxGrace= 0.0;
			myPane.Y2AxisList[1].Scale.MinGrace =0.0;

			// One AxisChange fits all three axes, and the rounding below reads those fitted
			// limits.
			this.lineChart2.AxisChange();

			if(myPane.YAxis.Scale.Min < 0)
				if(Math.Abs(myPane.YAxis.Scale.Min) > Math.Abs(myPane.YAxis.Scale.Max))
				{
					// Example: fitted -120..80 gives Min -200, Max 200, major step 40 and minor
					// step 8.
					myPane.YAxis.Scale.Min  = -this.GetClosestScale(Math.Abs(myPane.YAxis.Scale.Min));
					myPane.YAxis.Scale.Max  =  Math.Abs(myPane.YAxis.Scale.Min);
					myPane.YAxis.Scale.MajorStep =  Math.Abs(myPane.YAxis.Scale.Min) / 5;
					myPane.YAxis.Scale.MinorStep =  myPane.YAxis.Scale.MajorStep / 5;
				}
				else 
				{
					myPane.YAxis.Scale.Max  =  this.GetClosestScale(Math.Abs(myPane.YAxis.Scale.Max));
					myPane.YAxis.Scale.Min  =  -myPane.YAxis.Scale.Max;
					myPane.YAxis.Scale.MajorStep =  myPane.YAxis.Scale.Max / 5;
					myPane.YAxis.Scale.MinorStep =  myPane.YAxis.Scale.MajorStep / 5;
				}
			else 
			{
				// Example: fitted 300..730 gives 0..1000 with major step 100 and minor step 20.
				myPane.YAxis.Scale.Min  =  0;
				myPane.YAxis.Scale.Max  =  this.GetClosestScale(Math.Abs(myPane.YAxis.Scale.Max));
				myPane.YAxis.Scale.MajorStep =  myPane.YAxis.Scale.Max / 10;
				myPane.YAxis.Scale.MinorStep =  myPane.YAxis.Scale.MajorStep / 5;
			}

			// The same rules for the first Y2 axis, which carries channel 2.
			if(myPane.Y2Axis.Scale.Min < 0)
				if(Math.Abs(myPane.Y2Axis.Scale.Min) > Math.Abs(myPane.Y2Axis.Scale.Max))
				{
					myPane.Y2Axis.Scale.Min  = -this.GetClosestScale(Math.Abs(myPane.Y2Axis.Scale.Min));
					myPane.Y2Axis.Scale.Max  =  Math.Abs(myPane.Y2Axis.Scale.Min);
					myPane.Y2Axis.Scale.MajorStep =  Math.Abs(myPane.Y2Axis.Scale.Min) / 5;
					myPane.Y2Axis.Scale.MinorStep =  myPane.Y2Axis.Scale.MajorStep / 5;
				}
				else 
				{
					myPane.Y2Axis.Scale.Max  =  this.GetClosestScale(Math.Abs(myPane.Y2Axis.Scale.Max));
					myPane.Y2Axis.Scale.Min  =  -myPane.Y2Axis.Scale.Max;
					myPane.Y2Axis.Scale.MajorStep =  myPane.Y2Axis.Scale.Max / 5;
					myPane.Y2Axis.Scale.MinorStep =  myPane.Y2Axis.Scale.MajorStep / 5;
				}
			else 
			{
				myPane.Y2Axis.Scale.Min  =  0;
				myPane.Y2Axis.Scale.Max  =  this.GetClosestScale(Math.Abs(myPane.Y2Axis.Scale.Max));
				myPane.Y2Axis.Scale.MajorStep =  myPane.Y2Axis.Scale.Max / 10;
				myPane.Y2Axis.Scale.MinorStep =  myPane.Y2Axis.Scale.MajorStep / 5;
			}

			// The same rules for the second Y2 axis, which carries channel 3.
			if(myPane.Y2AxisList[1].Scale.Min < 0)
				if(Math.Abs(myPane.Y2AxisList[1].Scale.Min) > Math.Abs(myPane.Y2AxisList[1].Scale.Max))
				{
					myPane.Y2AxisList[1].Scale.Min  = -this.GetClosestScale(Math.Abs(myPane.Y2AxisList[1].Scale.Min));
					myPane.Y2AxisList[1].Scale.Max  =  Math.Abs(myPane.Y2AxisList[1].Scale.Min);
					myPane.Y2AxisList[1].Scale.MajorStep =  Math.Abs(myPane.Y2AxisList[1].Scale.Min) / 5;
					myPane.Y2AxisList[1].Scale.MinorStep =  myPane.Y2AxisList[1].Scale.MajorStep / 5;
				}
				else 
				{
					myPane.Y2AxisList[1].Scale.Max  =  this.GetClosestScale(Math.Abs(myPane.Y2AxisList[1].Scale.Max));
					myPane.Y2AxisList[1].Scale.Min  =  -myPane.Y2AxisList[1].Scale.Max;
					myPane.Y2AxisList[1].Scale.MajorStep =  myPane.Y2AxisList[1].Scale.Max / 5;
					myPane.Y2AxisList[1].Scale.MinorStep =  myPane.Y2AxisList[1].Scale.MajorStep / 5;
				}
			else 
			{
				myPane.Y2AxisList[1].Scale.Min  =  0;
				myPane.Y2AxisList[1].Scale.Max  =  this.GetClosestScale(Math.Abs(myPane.Y2AxisList[1].Scale.Max));
				myPane.Y2AxisList[1].Scale.MajorStep =  myPane.Y2AxisList[1].Scale.Max / 10;
				myPane.Y2AxisList[1].Scale.MinorStep =  myPane.Y2AxisList[1].Scale.MajorStep / 5;
			}

			// The X limits are the X values of the first curve's first and last points, not a
			// search for the smallest and largest X.
			myPane.XAxis.Scale.Min = myPane.CurveList[0].Points[0].X;
			myPane.XAxis.Scale.Max = myPane.CurveList[0].Points[myPane.CurveList[0].Points.Count-1].X;
           
			this.lineChart2Refresh();
		}
		private void toolBar1_ButtonClick(object sender, System.Windows.Forms.ToolBarButtonClickEventArgs e)
		{
            // Each test compares against one button, so a click matches at most one block. Every
            // button except stop returns without action while the parent's Chart_wait_trigger is
            // enabled, and stop goes straight to StopTrigger.
            if(e.Button == this.start)
			{
				if(this.m_parent.Chart_wait_trigger.Enabled == true)	// already sampling ?
					return;
                this.m_parent.ChartStart(sender, null);
			}

            if(e.Button == this.stop)
				this.m_parent.StopTrigger();

			if(e.Button == this.preview)
			{
				if(this.m_parent.Chart_wait_trigger.Enabled == true)	// aready sampling ?
					return;
				this.m_parent.ChartPreview(sender, null);
			}

			if(e.Button == this.refresh)
			{
				if(this.m_parent.Chart_wait_trigger.Enabled == true)	// already sampling ?
					return;
				this.m_parent.ChartRefresh(sender, null);
			}
		
			if(e.Button == this.Autoscale)
			{
				if(this.m_parent.Chart_wait_trigger.Enabled == true)	// aready sampling ?
					return;
				// All axes are rounded first. Unchecking the boxes then disables the min/max
				// lists, and each box that was checked refits its own axis again through
				// CheckedChanged.
				this.ChartAutoscale();
				chart_checkBox1.Checked = false;
				chart_checkBox2.Checked = false;
				chart_checkBox3.Checked = false;
			}

			if(e.Button == this.settings)
			{
				if(this.m_parent.Chart_wait_trigger.Enabled == true)	// aready sampling ?
					return;
				this.m_parent.ChartSettings(sender, null);
			}
		}

		private void Chart_menuItem7_Click(object sender, System.EventArgs e)
		{
			// Close raises Closing, which saves the settings and the chart.
			Close();
		}
    
		private void chart_print_Click(object sender, System.EventArgs e)
		{
			// Prints through printDocument1 only when the dialog is confirmed.
			if (printDialog1.ShowDialog() == DialogResult.OK)
				printDocument1.Print();
		}
		private void printDocument1_PrintPage(object sender, System.Drawing.Printing.PrintPageEventArgs e)
		{
			// The page shows lineChart1 drawn on the printer graphics; HasMorePages is never set,
			// so one page is printed.
			this.lineChart1.Print(e.Graphics);
		}

		/// <summary>
		/// When checked, the box enables both lists and applies their range through the shared
		/// handler. The lists are enabled first because that handler returns while chart_comboBox1
		/// is disabled. When unchecked, the box refits the Y axis, redraws and then disables the
		/// lists.
		/// </summary>
		public void chart_checkBox1_CheckedChanged(object sender, System.EventArgs e)
		{
			ZedGraph.GraphPane myPane = this.lineChart2.GraphPane;
			
			if(this.chart_checkBox1.Checked == true)
			{
				this.chart_comboBox1.Enabled    =  true;
				this.comboBox1.Enabled          =  true;
				this.chart_comboBox1_SelectedIndexChanged(sender, e);
			}
			else
			{
				this.ChartAutoscaleAxis(myPane.YAxis.Scale);
				lineChart2Refresh();
				this.chart_comboBox1.Enabled    =  false;
				this.comboBox1.Enabled          =  false;
			}
		}

		public void chart_checkBox2_CheckedChanged(object sender, System.EventArgs e)
		{
			ZedGraph.GraphPane myPane = this.lineChart2.GraphPane;

			if(this.chart_checkBox2.Checked == true)
			{
				this.chart_comboBox2.Enabled    =  true;
				// The handler runs before comboBox2 is enabled, which works because it tests only
				// chart_comboBox2.Enabled.
				this.chart_comboBox2_SelectedIndexChanged(sender, e);
				this.comboBox2.Enabled          =  true;
			}
			else
			{
				// Channel 2 refits the first Y2 axis in the same way.
				this.ChartAutoscaleAxis(myPane.Y2Axis.Scale);
                lineChart2Refresh();
				this.chart_comboBox2.Enabled    =  false;
				this.comboBox2.Enabled          =  false;
			}


		}

		public void chart_checkBox3_CheckedChanged(object sender, System.EventArgs e)
		{
			ZedGraph.GraphPane myPane = this.lineChart2.GraphPane;

			if(this.chart_checkBox3.Checked == true)
			{
				this.chart_comboBox3.Enabled    =  true;
				this.chart_comboBox3_SelectedIndexChanged(sender, e);
				this.comboBox3.Enabled          =  true;
			}
			else
			{
				// Mono disables and re-enables every window around a modal dialog, which lands
				// here before the first capture has made the third axis.
				if (myPane.Y2AxisList[1] != null)
					this.ChartAutoscaleAxis(myPane.Y2AxisList[1].Scale);
                lineChart2Refresh();
				this.chart_comboBox3.Enabled    =  false;
				this.comboBox3.Enabled          =  false;
      			}
        }
        /// <summary>
        /// Disabling the box disables both of its lists. Re-enabling replays CheckedChanged, so the
        /// axis gets the manual range or the autoscale that the checkbox shows.
        /// </summary>
        private void chart_checkBox1_EnabledChanged(object sender, System.EventArgs e)
        {
			if(this.chart_checkBox1.Enabled == false)
			{
				this.chart_comboBox1.Enabled    =  false;
				this.comboBox1.Enabled          =  false;
			}
			else
				this.chart_checkBox1_CheckedChanged(sender, e);

        }

        private void chart_checkBox2_EnabledChanged(object sender, System.EventArgs e)
        {
			if(this.chart_checkBox2.Enabled == false)
			{
				this.chart_comboBox2.Enabled    =  false;
				this.comboBox2.Enabled          =  false;
			}
			else
				this.chart_checkBox2_CheckedChanged(sender, e);
		}

        private void chart_checkBox3_EnabledChanged(object sender, System.EventArgs e)
        {
			if(this.chart_checkBox3.Enabled == false)
			{
				this.chart_comboBox3.Enabled    =  false;
				this.comboBox3.Enabled          =  false;
      }
			else
				this.chart_checkBox3_CheckedChanged(sender, e);
		}

        /// <summary>
        /// Shared by chart_comboBox1 and comboBox1. Reads both selections as numbers and sets the Y
        /// axis to min..max with ten major and fifty minor steps; for example 0..200 gives steps 20
        /// and 4. A non-numeric selection makes Parse throw, and the catch autoscales the axis
        /// instead.
        /// </summary>
        private void chart_comboBox1_SelectedIndexChanged(object sender, System.EventArgs e)
        {
			ZedGraph.GraphPane myPane = this.lineChart2.GraphPane;
			double min,max;

			// While the checkbox is off the lists are disabled, and any change of selection is
			// ignored.
			if(this.chart_comboBox1.Enabled == false)
				return;

			try
			{
				min = double.Parse(this.chart_comboBox1.SelectedItem.ToString());
				max = double.Parse(this.comboBox1.SelectedItem.ToString());
				// The min list (chart_comboBox1) and max list (comboBox1) have the same item at
				// every index. Positive values rise with the index and negative values fall, so
				// the larger neighbour of min is the next item for min >= 0 and the one before
				// otherwise. Example: min "100" (index 6) with max "50" or "-50" gives max =
				// Items[7] = "200".
				if(max <= min)
					if(min >= 0)
					{
						max = double.Parse(this.comboBox1.Items[this.chart_comboBox1.SelectedIndex + 1].ToString());
						// Setting comboBox1.SelectedIndex raises this same handler again before
						// the outer call continues. The nested call already sees max above min and
						// applies the range, and the outer call then sets the same values.
						this.comboBox1.SelectedIndex = this.chart_comboBox1.SelectedIndex + 1;
					}
					else
					{
						// Example: min "-100" (index 31) with max "-200" gives Items[30], which is
						// "-50".
						max = double.Parse(this.comboBox1.Items[this.chart_comboBox1.SelectedIndex - 1].ToString());
						this.comboBox1.SelectedIndex = this.chart_comboBox1.SelectedIndex - 1;
					}
				
				myPane.YAxis.Scale.Min        =               min;
				myPane.YAxis.Scale.Max        =               max;
				myPane.YAxis.Scale.MajorStep  =   (max - min)/10;
				myPane.YAxis.Scale.MinorStep  =   ((max - min)/10)/5;
			}
			catch(Exception ex)
			{
				this.ChartAutoscaleAxis(myPane.YAxis.Scale);
				// Channels 2 and 3 whose min list is at index 1 (follow channel 1) are replayed so
				// that they copy the new Y limits.
				if(this.chart_comboBox2.SelectedIndex == 1)
					this.chart_comboBox2_SelectedIndexChanged(sender, null);
				if(this.chart_comboBox3.SelectedIndex == 1)
					this.chart_comboBox3_SelectedIndexChanged(sender, null);

				lineChart2Refresh();
				return;
			}

			if(this.chart_comboBox2.SelectedIndex == 1)
				this.chart_comboBox2_SelectedIndexChanged(sender, null);
			if(this.chart_comboBox3.SelectedIndex == 1)
				this.chart_comboBox3_SelectedIndexChanged(sender, null);

			lineChart2Refresh();
		}

        /// <summary>
        /// The same scheme for channel 2 on the first Y2 axis. In the catch, min index 0 autoscales
        /// the axis and index 1 copies the Y axis limits and major step. A numeric min with a dash
        /// max leaves the axis unchanged.
        /// </summary>
        private void chart_comboBox2_SelectedIndexChanged(object sender, System.EventArgs e)
        {
			ZedGraph.GraphPane myPane = this.lineChart2.GraphPane;
			double min,max;

			if(this.chart_comboBox2.Enabled == false)
				return;

			// Fewer than two Y2 axes means LoadChart has not built the chart yet.
			if(myPane.Y2AxisList.Count < 2)
				return;

			try
			{
				min = double.Parse(this.chart_comboBox2.SelectedItem.ToString());
				max = double.Parse(this.comboBox2.SelectedItem.ToString());
				if(max <= min)
					if(min >= 0)
					{
						max = double.Parse(this.comboBox2.Items[this.chart_comboBox2.SelectedIndex + 1].ToString());
						this.comboBox2.SelectedIndex = this.chart_comboBox2.SelectedIndex + 1;
					}
					else
					{
						max = double.Parse(this.comboBox2.Items[this.chart_comboBox2.SelectedIndex - 1].ToString());
						this.comboBox2.SelectedIndex = this.chart_comboBox2.SelectedIndex - 1;
					}

				myPane.Y2Axis.Scale.Min        =               min;
				myPane.Y2Axis.Scale.Max        =               max;
				myPane.Y2Axis.Scale.MajorStep  =   (max - min)/10;
				myPane.Y2Axis.Scale.MinorStep  =   ((max - min)/10)/5;
			}
			catch(Exception ex)
			{
				if(this.chart_comboBox2.SelectedIndex == 0)
					this.ChartAutoscaleAxis(myPane.Y2Axis.Scale);
				else if(this.chart_comboBox2.SelectedIndex == 1)
				{
					myPane.Y2Axis.Scale.Min             =  myPane.YAxis.Scale.Min;
					myPane.Y2Axis.Scale.Max             =  myPane.YAxis.Scale.Max;
					myPane.Y2Axis.Scale.MajorStep       =  myPane.YAxis.Scale.MajorStep;
				}
				// On this path channel 3 is replayed when it follows channel 1. On the success
				// path below it is replayed when it follows channel 2.
				if(this.chart_comboBox3.SelectedIndex == 1)
					this.chart_comboBox3_SelectedIndexChanged(sender, null);
				lineChart2Refresh();
				return;
			}
			// The replay of channel 3 redraws by itself, so the redraw here runs only when channel
			// 3 is not replayed.
			if(this.chart_comboBox3.SelectedIndex == 2)
				this.chart_comboBox3_SelectedIndexChanged(sender, null);
			else
				lineChart2Refresh();
		}

        private void chart_comboBox3_SelectedIndexChanged(object sender, System.EventArgs e)
        {
			// Parsing and the neighbour fix happen in the first try, and the limits are written in
			// a second one. For non-numeric selections, index 0 autoscales the third axis, 1
			// copies the Y axis and 2 copies the first Y2 axis, each with its major step. Any
			// other case keeps the axis as it is.
			ZedGraph.GraphPane myPane = this.lineChart2.GraphPane;
			double min,max;

			if(this.chart_comboBox3.Enabled == false)
				return;

			if(myPane.Y2AxisList.Count < 2)
				return;

			try
			{
				min = double.Parse(this.chart_comboBox3.SelectedItem.ToString());
				max = double.Parse(this.comboBox3.SelectedItem.ToString());
				if(max <= min)
					if(min >= 0)
					{
						max = double.Parse(this.comboBox3.Items[this.chart_comboBox3.SelectedIndex + 1].ToString());
						this.comboBox3.SelectedIndex = this.chart_comboBox3.SelectedIndex + 1;
					}
					else
					{
						max = double.Parse(this.comboBox3.Items[this.chart_comboBox3.SelectedIndex - 1].ToString());
						this.comboBox3.SelectedIndex = this.chart_comboBox3.SelectedIndex - 1;
					}
			}
			catch(Exception ex)
			{
				if(this.chart_comboBox3.SelectedIndex == 0)
					this.ChartAutoscaleAxis(myPane.Y2AxisList[1].Scale);
				else if(this.chart_comboBox3.SelectedIndex == 1)
				{
					myPane.Y2AxisList[1].Scale.Min        =  myPane.YAxis.Scale.Min;
					myPane.Y2AxisList[1].Scale.Max        =  myPane.YAxis.Scale.Max;
					myPane.Y2AxisList[1].Scale.MajorStep  =  myPane.YAxis.Scale.MajorStep;
				}
				else if(this.chart_comboBox3.SelectedIndex == 2)
				{
					myPane.Y2AxisList[1].Scale.Min        =  myPane.Y2Axis.Scale.Min;
					myPane.Y2AxisList[1].Scale.Max        =  myPane.Y2Axis.Scale.Max;
					myPane.Y2AxisList[1].Scale.MajorStep  =  myPane.Y2Axis.Scale.MajorStep;
				}
				lineChart2Refresh();
				return;
			}
			try
			{
				myPane.Y2AxisList[1].Scale.Min        =               min;
				myPane.Y2AxisList[1].Scale.Max        =               max;
				myPane.Y2AxisList[1].Scale.MajorStep  =   (max - min)/10;
				myPane.Y2AxisList[1].Scale.MinorStep  =   ((max - min)/10)/5;
			}
			catch(Exception ex)
			{
			}
			lineChart2Refresh();
		}

		#endregion ZedGraph
		#region charts
		private void SaveChart(object sender, string path)
		{
			// Builds a save_load dataset with one FileEntry row and one ParaEntry row per point of
			// each active channel, then writes it as XML to path in the layout that LoadChart
			// reads back.
			int chart_points;		// index of the last data point
			// The point count comes from lineChart1. Each saved curve of lineChart2 must hold at
			// least this many points plus one.
			chart_points    =  this.lineChart1.GetnDataPoints() - 1;

			int i,j;
			int axis,pra_num;
			string para_name;
			float tmpf;


			evdeRel.XML_files.save_load  chartxml  = new evdeRel.XML_files.save_load();
			evdeRel.XML_files.save_load.FileEntryRow hFE  = chartxml.FileEntry.NewFileEntryRow();


			// Only the date is stored; the time of day is dropped.
			hFE.DateTime             = System.DateTime.Now.Date;
			hFE.Comment              = " ";
			hFE.DriveName            = "Drive 1.0";

			hFE.TimeBase             = this.lineChart1.time_scale;
			hFE.TimeOffset           = this.lineChart1.time_offset;

			// Stores the min list index when manual scaling is on and -1 otherwise. LoadChart
			// restores a channel only when the value is 0 or more.
			if(chart_checkBox1.Checked == true)
				hFE.Channel1scaling      = this.chart_comboBox1.SelectedIndex;
			else
				hFE.Channel1scaling      = -1;
			try
			{
				tmpf                       = 0;

			}
			catch(Exception ex)
			{
				tmpf                     = 0;
			}
			// The channel offsets are written as 0.
			hFE.Channel1Offset       = tmpf;


			if(chart_checkBox2.Checked == true)
				hFE.Channel2scaling      = this.chart_comboBox2.SelectedIndex;
			else
				hFE.Channel2scaling      = -1;
			try
			{
				tmpf                       = 0;

			}
			catch(Exception ex)
			{
				tmpf                     = 0;
			}
			hFE.Channel2Offset       = tmpf;


			if(chart_checkBox3.Checked == true)
				hFE.Channel3scaling      = this.chart_comboBox3.SelectedIndex;
			else
				hFE.Channel3scaling      = -1;

			try
			{
				tmpf                       = 0;

			}
			catch(Exception ex)
			{
				tmpf                     = 0;
			}
			hFE.Channel3Offset       = tmpf;
			hFE.DataPoints           = chart_points;
			hFE.User                 = "Operator";
			chartxml.FileEntry.AddFileEntryRow(hFE);

			evdeRel.XML_files.save_load.ParaEntryRow hPE;
			ZedGraph.CurveItem curve;
			// Curves are added in channel order and absent channels have none, so channel i is
			// the curve after those of the lower channels that were saved.
			int n = 0;
			for(i = 1; i <= 3; i++)    // channel number
			{
				// The axis number and parameter name come from the parent's CHARTChannel1–3
				// settings. A name starting with "_OFF" means that channel has no curve.
				axis                =   m_parent.GetIniParamI("CHARTChannel" + i.ToString());
				para_name           =   m_parent.GetIniParamSS("CHARTChannel" + i.ToString());

				if(para_name.StartsWith("_OFF"))
					continue;	// skip
				else
					pra_num             =   m_parent.GetParamNumber(para_name);
				{
					curve               =   lineChart2.GraphPane.CurveList[n++];


					for(j = 0;j <= chart_points; j++)
					{
						hPE                 =   chartxml.ParaEntry.NewParaEntryRow();
						hPE.Axis            =   axis;
						hPE.Channel         =   i;
						hPE.Index           =   j;
						hPE.PraNumber       =   pra_num;
						// The cast truncates toward zero: 12.7 is stored as 12 and -3.9 as -3.
						hPE.Value           =   (int)curve.Points[j].Y;

						hPE.ForceUpload     = false;
						chartxml.ParaEntry.AddParaEntryRow(hPE);
					}
				}
			}

			chartxml.WriteXml(path);

		}

		private void Chart_menuItem5_Click(object sender, System.EventArgs e)
		{
			 // Asks for a target file, with the XML filter preselected, and saves the chart there.
			 // Cancel leaves everything unchanged.
			 chart_saveFileDialog1.Filter = "xml files (*.xml)|*.xml|txt files (*.txt)|*.txt|All files (*.*)|*.*";
			 chart_saveFileDialog1.FilterIndex = 1 ;
			chart_saveFileDialog1.AddExtension = true;
			if(chart_saveFileDialog1.ShowDialog() == DialogResult.Cancel) 
				return;

			SaveChart(sender,chart_saveFileDialog1.FileName);
		}


		private void LoadChart(object sender, string str)
		{
			// Reads a save_load file and rebuilds both charts. lineChart1 gets the series arrays;
			// lineChart2 gets cleared curves and axes, three new Y axes and one curve per channel
			// present. Autoscale and the stored manual scaling are then applied. Returns without
			// change when the file cannot be read or has no FileEntry or ParaEntry rows.
			string path;
			// str is reused below for the parameter unit, so the path is kept in its own variable.
			path  =  str;
			{
				string channel_name = null;
				string channel2_name = null;
				string channel3_name = null;
				string name;

				ZedGraph.PointPairList list1                =   new ZedGraph.PointPairList();
				ZedGraph.PointPairList list2                =   new ZedGraph.PointPairList();
				ZedGraph.PointPairList list3                =   new ZedGraph.PointPairList();

				evdeRel.XML_files.save_load chartxml  = new evdeRel.XML_files.save_load();

				chartxml.Clear();
				try
				{
					chartxml.ReadXml(path);
				}
				catch(Exception ex)
				{
					return;
				}

				if(chartxml.FileEntry.Count == 0)
					return;
				if(chartxml.ParaEntry.Count == 0)
					return;

				evdeRel.XML_files.save_load.FileEntryRow File_row;
				// Only the first FileEntry row is used.
				File_row                       =   chartxml.FileEntry[0];
				int chart_poi;
				// DataPoints holds the last index, so the arrays below get one slot more.
				chart_poi                      =   File_row.DataPoints;

				int time_base;
				time_base                      =   (int)File_row.TimeBase;

				int time_offset;
				time_offset                    =   File_row.TimeOffset;

				double resolution;              // milliseconds per measurement value
				// Time bases of 10 and up shift one bit further. Examples: time base 3 gives 8 ×
				// 62.5 / 1000 = 0.5 with time_scale 3, and time base 10 gives 2048 × 62.5 / 1000 =
				// 128 with time_scale 11.
				if(time_base >= 10)
				{
					resolution                     =   (1 << (time_base+ 1)) * 62.5/1000;
					this.lineChart1.time_scale     =   time_base+1;
				}
				else
				{
					resolution                     =   (1 << time_base)* 62.5/1000;
					this.lineChart1.time_scale     =   time_base;
				}
				this.lineChart1.time_offset    =   time_offset;

				double[] x_axes                =   new double[chart_poi+1];
				double[] y1_axes               =   new double[chart_poi+1];
				double[] y2_axes               =   new double[chart_poi+1];
				double[] y3_axes               =   new double[chart_poi+1];


				// The parent fills x_axes and returns axis_values. Their first value, last value
				// and first difference set the X axis below, which needs at least two entries.
				float[] axis_values            =   m_parent.ChartGenerateXAxis(ref x_axes, resolution, time_base, time_offset, chart_poi, 1);

				foreach(evdeRel.XML_files.save_load.ParaEntryRow row in chartxml.ParaEntry)
				{
					// Rows with a channel other than 1–3 are ignored.
					switch(row.Channel)
					{
						case 1:
							// Each row's Index must be at most DataPoints, or the array write
							// throws. Points are appended to the list in the order of the rows in
							// the file.
							y1_axes[row.Index]   =   row.Value;
							list1.Add(x_axes[row.Index],y1_axes[row.Index]);
							// The curve name comes from the first row of the channel only. The
							// axis string is chosen by row.Axis 1–3 (empty otherwise), followed by
							// the parameter name and the unit in brackets; for example axis text
							// "A", name "P" and unit "U" give "A P[U]".
							if(channel_name == null)
							{
								str         =   this.m_parent.GetParaMeterUnit(row.PraNumber);
								switch(row.Axis)
								{
									case 1:
										name         =   this.m_parent.m_axis1_string;
										break;
									case 2:
										name         =   this.m_parent.m_axis2_string;
										break;
									case 3:
										name         =   this.m_parent.m_axis3_string;
										break;
									default:
										name         =   "";
										break;
								}
								channel_name =   name + " "  +  m_parent.GetParaMeterASCIIName(row.PraNumber) + "[" + str  + "]";
							}
							break;
						case 2:
							y2_axes[row.Index]   =   row.Value;
							list2.Add(x_axes[row.Index],y2_axes[row.Index]);
							if(channel2_name == null)
							{
								str         =   this.m_parent.GetParaMeterUnit(row.PraNumber);
								switch(row.Axis)
								{
									case 1:
										name         =   this.m_parent.m_axis1_string;
										break;
									case 2:
										name         =   this.m_parent.m_axis2_string;
										break;
									case 3:
										name         =   this.m_parent.m_axis3_string;
										break;
									default:
										name         =   "";
										break;
								}
								channel2_name =   name + " "  +  m_parent.GetParaMeterASCIIName(row.PraNumber) + "[" + str  + "]";
							}
							break;
						case 3:
							y3_axes[row.Index]   =   row.Value;
							list3.Add(x_axes[row.Index],y3_axes[row.Index]);
							if(channel3_name == null)
							{
								str         =   this.m_parent.GetParaMeterUnit(row.PraNumber);
								switch(row.Axis)
								{
									case 1:
										name         =   this.m_parent.m_axis1_string;
										break;
									case 2:
										name         =   this.m_parent.m_axis2_string;
										break;
									case 3:
										name         =   this.m_parent.m_axis3_string;
										break;
									default:
										name         =   "";
										break;
								}
								channel3_name =   name + " "  +  m_parent.GetParaMeterASCIIName(row.PraNumber) + "[" + str  + "]";
							}
							break;
					}
				}

				// lineChart1 drops its old series and takes the new X values before the series are
				// added further down.
				this.lineChart1.RemoveSeries();
				this.lineChart1.SetXValues(x_axes);
				this.lineChart1.XLabel        = "Time[ms]";
				this.lineChart1.SetYMinMax(-1,1);
				this.lineChart1.LegendSizeX    = 250;
				this.lineChart1.LegendAlpha    = 170;

				this.lineChart1.LegPosition      =   EllaNex.EvvinexCharts.LegendPosition.right;


				GraphPane myPane                 =   this.lineChart2.GraphPane;

				// Clearing the axis lists removes every previous axis. The one Y axis and two Y2
				// axes added next are what ChartAutoscale and the channel handlers address as
				// YAxis, Y2Axis and Y2AxisList[1].
				myPane.CurveList.Clear();
				myPane.YAxisList.Clear();
				myPane.Y2AxisList.Clear();

				myPane.XAxis.MajorGrid.IsVisible     =       true;
				myPane.XAxis.Title.Text              =       m_parent.GetIniString("Time_Axis_label", "CHART");
				myPane.XAxis.Scale.Min               =       axis_values[0];
				myPane.XAxis.Scale.Max               =       axis_values[axis_values.Length - 1];
				myPane.XAxis.Scale.MajorStep         =       axis_values[1] - axis_values[0];

				ZedGraph.YAxis yAxis                =   new YAxis( "Axis 1");
				// After this call myPane.YAxis refers to the new axis, the first entry of
				// YAxisList.
				myPane.YAxisList.Add(yAxis);
				myPane.YAxis.MajorTic.IsOpposite    =   false;
				myPane.YAxis.MinorTic.IsOpposite    =   false;
				myPane.YAxis.MajorGrid.IsZeroLine   =   false;
				myPane.YAxis.Scale.Align            =   ZedGraph.AlignP.Inside;
				myPane.YAxis.MajorGrid.IsVisible    =   true;
				myPane.YAxis.Title.Text             =   "Axis 1";
				myPane.YAxis.Title.IsVisible        =   true;

				ZedGraph.Y2Axis Y2axis              =   new Y2Axis( "Axis 2");
				myPane.Y2AxisList.Add(Y2axis);
				Y2axis.MajorTic.IsInside      =       false;
				Y2axis.MinorTic.IsInside      =       false;
				Y2axis.MajorTic.IsOpposite    =       false;
				Y2axis.MinorTic.IsOpposite    =       false;
				Y2axis.MajorGrid.IsZeroLine   =       false;
				Y2axis.MajorGrid.IsVisible    =       false;
				Y2axis.MinorGrid.IsVisible    =    false;
				Y2axis.Scale.Align            = ZedGraph.AlignP.Inside;
				Y2axis.IsVisible              =       true;

				ZedGraph.Y2Axis Y2axis3              =   new Y2Axis( "Axis 3");
				myPane.Y2AxisList.Add(Y2axis3);
				Y2axis3.MajorTic.IsInside      =       false;
				Y2axis3.MinorTic.IsInside      =       false;
				Y2axis3.MajorTic.IsOpposite    =       false;
				Y2axis3.MinorTic.IsOpposite    =       false;
				Y2axis3.MajorGrid.IsZeroLine   =       false;
				Y2axis3.MajorGrid.IsVisible    =       false;
				Y2axis3.MinorGrid.IsVisible    =    false;
				Y2axis3.Scale.Align            = ZedGraph.AlignP.Inside;
				Y2axis3.IsVisible              =       true;



				// The chart area, the pane and the master pane all take the form's background
				// color.
				myPane.Chart.Fill          =   new ZedGraph.Fill( this.BackColor);
				this.lineChart2.MasterPane.Fill     =   new ZedGraph.Fill( this.BackColor);
				myPane.Fill                =   new ZedGraph.Fill( this.BackColor);
				// Curves are added only for channels that had rows, so the index in the curve list
				// can differ from the channel number.
				if(channel_name !=  null)
				{
					this.lineChart1.AddSeries(channel_name,Color.Blue,1.5f, false,true,EllaNex.EvvinexCharts.TickMark.Undefined, y1_axes);
					ZedGraph.LineItem myCurve = myPane.AddCurve(channel_name,
						list1, Color.Red, ZedGraph.SymbolType.Circle);
					myCurve.Symbol.Size = this.m_parent.chart_point_size;
					myCurve.Symbol.Fill = new ZedGraph.Fill(Color.Red);
					myPane.YAxis.Title.Text     =   channel_name;
				}
				if(channel2_name !=  null)
				{
					this.lineChart1.AddSeries(channel2_name,Color.Red,1.55f,true,true,EllaNex.EvvinexCharts.TickMark.Outside,y2_axes);
					ZedGraph.LineItem myCurve2 = myPane.AddCurve(channel2_name,
						list2, Color.Green,ZedGraph.SymbolType.Circle);
					myCurve2.Symbol.Size = this.m_parent.chart_point_size;
					myCurve2.Symbol.Fill = new ZedGraph.Fill(Color.Green);
					myPane.Y2Axis.Title.Text     =   channel2_name;
					// Channel 2 is drawn against Y2AxisList[0], the axis that chart_comboBox2
					// scales.
					myCurve2.IsY2Axis             = true;
					myCurve2.YAxisIndex           = 0;
				}

				if(channel3_name !=  null)
				{
					this.lineChart1.AddSeries(channel3_name,Color.Green,1.55f,true,true,EllaNex.EvvinexCharts.TickMark.Undefined,y3_axes);
					ZedGraph.LineItem myCurve3 = myPane.AddCurve(channel3_name,
						list3, Color.Blue,ZedGraph.SymbolType.Circle);
					myCurve3.Symbol.Size = this.m_parent.chart_point_size;
					myCurve3.Symbol.Fill = new ZedGraph.Fill(Color.Blue);
					myPane.Y2AxisList[1].Title.Text     =   channel3_name;
					// Channel 3 is drawn against Y2AxisList[1], the axis that chart_comboBox3
					// scales.
					myCurve3.IsY2Axis             = true;
					myCurve3.YAxisIndex           = 1;


				}
				// All three Y axes and the X range are refitted to the loaded data first, so the
				// manual scaling restored below stays.
				this.ChartAutoscale();

                // The list indices are restored before the checkboxes, so that checking a box
                // applies the restored range.
                if(File_row.Channel1scaling >= 0)
					this.chart_comboBox1.SelectedIndex    =  File_row.Channel1scaling;

                if(File_row.Channel2scaling >= 0)
					this.chart_comboBox2.SelectedIndex    =  File_row.Channel2scaling;

                if(File_row.Channel3scaling >= 0)
					this.chart_comboBox3.SelectedIndex    =  File_row.Channel3scaling;
				if(File_row.Channel1scaling >= 0)
					this.chart_checkBox1.Checked          =  true;
				else
					this.chart_checkBox1.Checked          =  false;
				if(File_row.Channel2scaling >= 0)
					this.chart_checkBox2.Checked          =  true;
				else
					this.chart_checkBox2.Checked          =  false;

				if(File_row.Channel3scaling >= 0)
					this.chart_checkBox3.Checked          =  true;
				else
					this.chart_checkBox3.Checked          =  false;

				// Setting Checked to its current value raises no event, so the three handlers are
				// called directly to put each axis into the state its checkbox shows. Where the
				// event did fire, the handler runs a second time with the same result.
				chart_checkBox1_CheckedChanged(sender,null);
				chart_checkBox2_CheckedChanged(sender,null);
				chart_checkBox3_CheckedChanged(sender,null);

                this.lineChart1.Refresh();
			}
		}
		private void Chart_menuItem4_Click(object sender, System.EventArgs e)
		{
			 // Asks for a chart file and loads it through LoadChart. Cancel leaves the current
			 // chart as it is.
			 chart_openFileDialog1.Filter = "xml files (*.xml)|*.xml|txt files (*.txt)|*.txt|All files (*.*)|*.*";
			 chart_openFileDialog1.FilterIndex = 1 ;
			chart_openFileDialog1.AddExtension = true;
			if(chart_openFileDialog1.ShowDialog() == DialogResult.Cancel) 
				return;

			LoadChart(sender,chart_openFileDialog1.FileName);


		}

		private void ExportChart(object sender, string path)
		{
			// Writes one export row per point index, holding the X value and the three series
			// values of lineChart1, to path.
			int chart_points;		// index of the last data point
			chart_points    =  this.lineChart1.GetnDataPoints() - 1;

			int i;

			evdeRel.XML_files.export  chartxml  = new evdeRel.XML_files.export();


			for(i = 0; i <= chart_points; i++)
			{
				evdeRel.XML_files.export.excel_elRow excel_row  = chartxml.excel_el.Newexcel_elRow();
				excel_row.x     =   this.lineChart1.GetXData(i);
				excel_row.channel1 = this.lineChart1.GetYData(0,i);
				excel_row.channel2 = this.lineChart1.GetYData(1,i);
				excel_row.channel3 = this.lineChart1.GetYData(2,i);
				chartxml.excel_el.Addexcel_elRow(excel_row);
			}


			chartxml.WriteXml(path);

		}
		private void menuItem1_Click(object sender, System.EventArgs e)
		{
			 // Shares the save dialog and its filter with the Save menu item.
			 chart_saveFileDialog1.Filter = "xml files (*.xml)|*.xml|txt files (*.txt)|*.txt|All files (*.*)|*.*";
			 chart_saveFileDialog1.FilterIndex = 1 ;
			chart_saveFileDialog1.AddExtension = true;
			if(chart_saveFileDialog1.ShowDialog() == DialogResult.Cancel) 
				return;

			ExportChart(sender,chart_saveFileDialog1.FileName);
		}
		#endregion charts
		private void Analyse_Closing(object sender, System.ComponentModel.CancelEventArgs e)
		{
			// The settings and the chart are saved only in the Normal window state; closing while
			// minimised or maximised stores neither. SaveChart failures are ignored, while
			// SavePosition is not wrapped in a try.
			if(WindowState == System.Windows.Forms.FormWindowState.Normal)
			{
				SavePosition();
				try
				{
					// This is the file that Analyse_Load reads back on the next start.
					this.SaveChart(sender,this.m_parent.WorkingDirectory + "/chart.xml");
				}
				catch(Exception ex)
				{}
			}
        }

        private void button1_Click(object sender, System.EventArgs e)
        {
			// Undoes every zoom and pan step on the pane.
			this.lineChart2.ZoomOutAll(this.lineChart2.GraphPane);

         
        }

        private void chart_comboBox1_DropDown(object sender, System.EventArgs e)
        {
		}
	}
}
