/*
 * Polls six configured drive channels through the parent Form1 on a timer and shows each reading
 * either as a row in a four-column list or on one of six meter controls. StartMonitor sets status
 * to 1, reads the display type and update period, builds and lays out the meters, and starts the
 * timer. Each tick reads channel names, axes and limits from the parent's settings, calls
 * MonitorGet once per channel and rebuilds the list. StopMonitor stops the timer and greys the
 * list. Window position, window size and list column widths are loaded when the form loads and
 * written to settings.xml when it closes in normal state.
 */
using System.Drawing;
using System;
using System.ComponentModel;
using System.Windows.Forms;
using driveLibUart;

namespace evdeRel
{
	/// <summary>
	/// Summary description for monitor.
	/// </summary>
	public class monitor : System.Windows.Forms.Form
	{
		/// <summary>
		/// Chooses the view in ShowMeters: 0 and 2 show the list, 1 shows the meters. StartMonitor
		/// sets it from MONITOR_Type_setting.
		/// </summary>
		private int m_Monitoring_type = 0;
		/// <summary>
		/// 1 while the timer is running and 0 otherwise. It makes StartMonitor and StopMonitor
		/// return early on repeat calls, and each tick shows a value only when it is 1.
		/// </summary>
		private int status;
		/// <summary>
		/// Owning Form1, which supplies settings, strings and drive reads. Only the constructor
		/// that takes a parent sets it, and every other method here depends on it.
		/// </summary>
		private Form1 m_parent;
		/// <summary>
		/// Six meters, created on the first StartMonitor and reused after that. Indices 0–2 form
		/// the top row and 3–5 the bottom row.
		/// </summary>
		private basMeterControl.Meter[] meters;
		private System.Windows.Forms.ListViewItem tmpItem;
		/// <summary>
		/// Timer period in milliseconds. It is the MONITOR_Update setting times 1000, with a floor
		/// of 1000.
		/// </summary>
		private int intervall;
		/// <summary>
		/// Widths of the four list columns. LoadPosition and listView1_MouseMove update them, each
		/// tick uses them to rebuild the columns, and SavePosition stores them.
		/// </summary>
		private int column1_size = 200;
		private int column2_size = 100;
		private int column3_size = 200;
		private int column4_size = 100;
		private System.Windows.Forms.ListView listView1;
		private System.Windows.Forms.Timer Monitortimer;

		/// <summary>
		/// Parameter number and axis last read by the tick for each channel. Only slots 0–5 are
		/// written here.
		/// </summary>
		private int[] parfeld = {1,1,1,1,1,1,1,1,1,1,1,1};
		private int[] axisfeld = {1,1,1,1,1,1,1,1,1,1,1,1};
		private System.Windows.Forms.ImageList imageList1;
		private System.Windows.Forms.ImageList imageList2;
		private System.Windows.Forms.ToolBar toolBar1;
		private System.Windows.Forms.ToolBarButton toolBarButton1;
		private System.Windows.Forms.ToolBarButton monitor_start;
		private System.Windows.Forms.ToolBarButton monitor_stop;
		private System.Windows.Forms.ToolBarButton monitor_settings;
		private System.Windows.Forms.Panel panel1;
		private System.Windows.Forms.Panel panel2;
		private bool onlyvalue = false;
		private System.ComponentModel.IContainer components;

		/// <summary>
		/// Leaves m_parent null, so LoadStrings and the monitoring methods need the constructor
		/// that takes a parent.
		/// </summary>
		public monitor()
		{
			InitializeComponent();
			status = 0;
		}
		/// <summary>
		/// Sets the title to the stopped-state text and localises the three toolbar tooltips from
		/// the MONITOR string group.
		/// </summary>
		public  void LoadStrings()
		{
			this.Text =	m_parent.GetIniString("StopString","MONITOR");
			monitor_start.ToolTipText = m_parent.GetIniString("monitor_start_tooltip","MONITOR");
			monitor_stop.ToolTipText = m_parent.GetIniString("monitor_stop_tooltip","MONITOR");
			monitor_settings.ToolTipText = m_parent.GetIniString("monitor_settings_tooltip","MONITOR");

		}
		




		/// <summary>
		/// The parent must be a Form1, or the cast throws InvalidCastException. LoadStrings runs
		/// after InitializeComponent because it writes to the toolbar buttons.
		/// </summary>
		public monitor(System.Windows.Forms.Form parent)
		{
			
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
			status = 0;
			



			m_parent = (Form1)parent;
			LoadStrings();
		}
		/// <summary>
		/// Stores six rows under the INTERFACE group: position, size and the four column widths.
		/// Position and size rows keep left/top or width/height in ValueI/ValueF, while column rows
		/// keep the width in ValueI and 0 in ValueF.
		/// </summary>
		private void SavePosition()
		{
			string tmp = this.Name ;
			evdeRel.XML_files.NewDataSet.element1Row ifr = 	m_parent.GetIniParamRow(tmp + "_POSITION") ;
			// A missing key gets a new row, which stays Detached until it is added below. The
			// RowState check therefore adds only new rows and does not duplicate existing keys.
			if(ifr==null)ifr=	m_parent.IniDataSet.element1.Newelement1Row();
			ifr.Value = "empty";
			ifr.IniParameterName = tmp + "_POSITION";
			ifr.Groupe = "INTERFACE";
			ifr.ValueI = this.Left;
			ifr.ValueF = this.Top;
			if( ifr.RowState == System.Data.DataRowState.Detached)
				m_parent.IniDataSet.element1.Addelement1Row(ifr);
			ifr = 	  m_parent.GetIniParamRow(tmp + "_SIZE");
			if(ifr==null)	ifr=	 m_parent.IniDataSet.element1.Newelement1Row();
			ifr.Value = "empty";
			ifr.IniParameterName = tmp + "_SIZE";
			ifr.Groupe = "INTERFACE";
			ifr.ValueI = this.Size.Width;
			ifr.ValueF = this.Size.Height;
			if( ifr.RowState == System.Data.DataRowState.Detached)
				m_parent.IniDataSet.element1.Addelement1Row(ifr);
			ifr = 	  m_parent.GetIniParamRow("Monitor_Column1_size");
			if(ifr==null)ifr=	 m_parent.IniDataSet.element1.Newelement1Row();
			ifr.Value = "empty";
			ifr.IniParameterName = "Monitor_Column1_size";
			ifr.Groupe = "INTERFACE";
			ifr.ValueI = column1_size;
			ifr.ValueF = 0;
			if( ifr.RowState == System.Data.DataRowState.Detached)
				m_parent.IniDataSet.element1.Addelement1Row(ifr);
			ifr = 	  m_parent.GetIniParamRow("Monitor_Column2_size");
			if(ifr==null)ifr=	 m_parent.IniDataSet.element1.Newelement1Row();
			ifr.Value = "empty";
			ifr.IniParameterName = "Monitor_Column2_size";
			ifr.Groupe = "INTERFACE";
			ifr.ValueI = column2_size;
			ifr.ValueF = 0;
			if( ifr.RowState == System.Data.DataRowState.Detached)
				m_parent.IniDataSet.element1.Addelement1Row(ifr);
			ifr = 	  m_parent.GetIniParamRow("Monitor_Column3_size");
			if(ifr==null)ifr=	 m_parent.IniDataSet.element1.Newelement1Row();
			ifr.Value = "empty";
			ifr.IniParameterName = "Monitor_Column3_size";
			ifr.Groupe = "INTERFACE";
			ifr.ValueI = column3_size;
			ifr.ValueF = 0;
			if( ifr.RowState == System.Data.DataRowState.Detached)
				m_parent.IniDataSet.element1.Addelement1Row(ifr);
			ifr = 	  m_parent.GetIniParamRow("Monitor_Column4_size");
			if(ifr==null)ifr=	 m_parent.IniDataSet.element1.Newelement1Row();
			ifr.Value = "empty";
			ifr.IniParameterName = "Monitor_Column4_size";
			ifr.Groupe = "INTERFACE";
			ifr.ValueI = column4_size;
			ifr.ValueF = 0;
			if( ifr.RowState == System.Data.DataRowState.Detached)				 
				m_parent.IniDataSet.element1.Addelement1Row(ifr);
		
		
			// Writes the whole IniDataSet, including rows other than the ones set here.
			m_parent.IniDataSet.WriteXml(m_parent.WorkingDirectory+"/settings.xml");
		
		}
	
		/// <summary>
		/// Position is applied only when the stored X value is above 0, so a stored left of 0 also
		/// discards the stored top. Size is applied only when the stored width is above 0. The
		/// column widths are taken without any check.
		/// </summary>
		private void LoadPosition()
		{
		

			string str = this.Name ;
			float y;
			if(m_parent.GetIniParamI(str + "_POSITION") >0)
			{
				y=m_parent.GetIniParamF(str + "_POSITION");
				this.Location = new System.Drawing.Point(m_parent.GetIniParamI(str + "_POSITION"), (int)y);
			}
			if(m_parent.GetIniParamI(str + "_SIZE")>0)
			{
				y=m_parent.GetIniParamF(str + "_SIZE");
				this.Size = new System.Drawing.Size(m_parent.GetIniParamI(str + "_SIZE"), (int)y);
			}
			this.column1_size=m_parent.GetIniParamI("Monitor_Column1_size");
			this.column2_size=m_parent.GetIniParamI("Monitor_Column2_size");
			this.column3_size=m_parent.GetIniParamI("Monitor_Column3_size");
			this.column4_size=m_parent.GetIniParamI("Monitor_Column4_size");
		
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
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
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(monitor));
			this.listView1 = new System.Windows.Forms.ListView();
			this.Monitortimer = new System.Windows.Forms.Timer(this.components);
			this.imageList1 = new System.Windows.Forms.ImageList(this.components);
			this.imageList2 = new System.Windows.Forms.ImageList(this.components);
			this.toolBar1 = new System.Windows.Forms.ToolBar();
			this.monitor_start = new System.Windows.Forms.ToolBarButton();
			this.monitor_stop = new System.Windows.Forms.ToolBarButton();
			this.toolBarButton1 = new System.Windows.Forms.ToolBarButton();
			this.monitor_settings = new System.Windows.Forms.ToolBarButton();
			this.panel1 = new System.Windows.Forms.Panel();
			this.panel2 = new System.Windows.Forms.Panel();
			this.panel2.SuspendLayout();
			this.SuspendLayout();
			// 
			// listView1
			// 
			this.listView1.Dock = System.Windows.Forms.DockStyle.Fill;
			this.listView1.Font = new System.Drawing.Font("Microsoft Sans Serif", 15.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.listView1.HoverSelection = true;
			this.listView1.Location = new System.Drawing.Point(0, 0);
			this.listView1.Name = "listView1";
			this.listView1.Size = new System.Drawing.Size(739, 401);
			this.listView1.TabIndex = 9;
			this.listView1.MouseUp += new System.Windows.Forms.MouseEventHandler(this.listView1_MouseUp);
			this.listView1.MouseMove += new System.Windows.Forms.MouseEventHandler(this.listView1_MouseMove);
			this.listView1.SelectedIndexChanged += new System.EventHandler(this.listView1_SelectedIndexChanged);
			// 
			// Monitortimer
			// 
			this.Monitortimer.Tick += new System.EventHandler(this.Monitortimer_Tick);
			// 
			// imageList1
			// 
			this.imageList1.ImageSize = new System.Drawing.Size(16, 16);
			this.imageList1.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageList1.ImageStream")));
			this.imageList1.TransparentColor = System.Drawing.Color.Transparent;
			// 
			// imageList2
			// 
			this.imageList2.ImageSize = new System.Drawing.Size(16, 16);
			this.imageList2.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageList2.ImageStream")));
			this.imageList2.TransparentColor = System.Drawing.Color.Transparent;
			// 
			// toolBar1
			// 
			this.toolBar1.Buttons.AddRange(new System.Windows.Forms.ToolBarButton[] {
																						this.monitor_start,
																						this.monitor_stop,
																						this.toolBarButton1,
																						this.monitor_settings});
			this.toolBar1.DropDownArrows = true;
			this.toolBar1.ImageList = this.imageList2;
			this.toolBar1.Location = new System.Drawing.Point(0, 0);
			this.toolBar1.Name = "toolBar1";
			this.toolBar1.ShowToolTips = true;
			this.toolBar1.Size = new System.Drawing.Size(739, 28);
			this.toolBar1.TabIndex = 11;
			this.toolBar1.ButtonClick += new System.Windows.Forms.ToolBarButtonClickEventHandler(this.toolBar1_ButtonClick);
			// 
			// monitor_start
			// 
			this.monitor_start.ImageIndex = 0;
			this.monitor_start.ToolTipText = "Start Monitoring";
			// 
			// monitor_stop
			// 
			this.monitor_stop.ImageIndex = 1;
			this.monitor_stop.ToolTipText = "Stop monitoring";
			// 
			// toolBarButton1
			// 
			this.toolBarButton1.Style = System.Windows.Forms.ToolBarButtonStyle.Separator;
			// 
			// monitor_settings
			// 
			this.monitor_settings.ImageIndex = 4;
			this.monitor_settings.ToolTipText = "Monitor Settings";
			// 
			// panel1
			// 
			this.panel1.Location = new System.Drawing.Point(0, 0);
			this.panel1.Name = "panel1";
			this.panel1.Size = new System.Drawing.Size(696, 76);
			this.panel1.TabIndex = 12;
			// 
			// panel2
			// 
			this.panel2.Controls.Add(this.listView1);
			this.panel2.Dock = System.Windows.Forms.DockStyle.Fill;
			this.panel2.Location = new System.Drawing.Point(0, 28);
			this.panel2.Name = "panel2";
			this.panel2.Size = new System.Drawing.Size(739, 401);
			this.panel2.TabIndex = 13;
			// 
			// monitor
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.AutoScroll = true;
			this.ClientSize = new System.Drawing.Size(739, 429);
			this.Controls.Add(this.panel2);
			this.Controls.Add(this.toolBar1);
			this.Controls.Add(this.panel1);
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.Name = "monitor";
			this.Text = "monitor";
			this.Resize += new System.EventHandler(this.monitor_Resize);
			this.Closing += new System.ComponentModel.CancelEventHandler(this.monitor_Closing);
			this.Load += new System.EventHandler(this.monitor_Load);
			this.MouseUp += new System.Windows.Forms.MouseEventHandler(this.monitor_MouseUp);
			this.Closed += new System.EventHandler(this.monitor_Closed);
			this.panel2.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#endregion

		/// <summary>
		/// The interval is reset first because the SDO_IGNORED path below sets it to 500. The next
		/// normal tick then returns to the configured period, never below 1000 ms.
		/// </summary>
		private void Monitortimer_Tick(object sender, System.EventArgs e)
		{
			int value;
			int para;
			int axis;
			string str;
			if (intervall < 1000)
				intervall=1000;
			Monitortimer.Interval = intervall;


			onlyvalue=false;
			if(onlyvalue)
			{

			}


			else
			{
	
			
				value=0;
			
				// The same key holds both an integer, used as the axis, and a string, a parameter
				// name turned into a number by GetParamNumber. Both are narrowed to char for
				// MonitorGet.
				axis=m_parent.GetIniParamI("MONITOR_Channel1");
				str=m_parent.GetIniParamS("MONITOR_Channel1");
				para = m_parent.GetParamNumber(str);
				int result = m_parent.MonitorGet((char)para,ref value, (char)axis, '\0');
				// Only channel 1 is checked for SDO_IGNORED. In that case the list and meters stay
				// unchanged, monitoring stops if the parent has raised stopthemonitor (and the
				// flag is cleared), and the read is retried in 500 ms.
				if(result==(int) SDOReturnValue.SDO_IGNORED)
				{
					if(m_parent.stopthemonitor == 1)
					{
						StopMonitor();
						m_parent.stopthemonitor = 0;
					}
					Monitortimer.Interval=500;
					return;
				}
				// Clear also removes the columns, so the four columns are added again with the
				// saved widths on every tick.
				listView1.Clear();
				listView1.View=System.Windows.Forms.View.Details;
				listView1.Columns.Add(m_parent.GetIniString("COLUMN1","MONITOR"),column1_size,HorizontalAlignment.Left);
				listView1.Columns.Add(m_parent.GetIniString("COLUMN2","MONITOR"),column2_size,HorizontalAlignment.Right);
				listView1.Columns.Add(m_parent.GetIniString("COLUMN3","MONITOR"),column3_size,HorizontalAlignment.Right);
				listView1.Columns.Add(m_parent.GetIniString("COLUMN4","MONITOR"),column4_size,HorizontalAlignment.Right);
				parfeld[0]=para;
				axisfeld[0]=axis;
				this.meters[0].NeedleVal = value;
				this.meters[0].Text = m_parent.GetIniParamS("MONITOR_Channel1") +" "+ axis;
				this.meters[0].ValueMax = m_parent.GetIniParamI("MONITOR_MAX_Channel1");
				this.meters[0].ValueMin = m_parent.GetIniParamI("MONITOR_MIN_Channel1");
				tmpItem = new System.Windows.Forms.ListViewItem(m_parent.GetIniParamS("MONITOR_Channel1"));
				// An axis outside 1–3 adds no axis subitem, so that row's value and unit each
				// appear one column to the left.
				switch(axis)
				{
					case 1:	tmpItem.SubItems.Add(m_parent.m_axis1_string);break;
					case 2:	tmpItem.SubItems.Add(m_parent.m_axis2_string);break;
					case 3:	tmpItem.SubItems.Add(m_parent.m_axis3_string);break;
				}
				// A value is printed only while running and when MonitorGet returned 0. Otherwise
				// "-" is shown, although the meter needle still receives value.
				if(status == 1 && (result == 0))				tmpItem.SubItems.Add(value.ToString());
				else						tmpItem.SubItems.Add("-");
				tmpItem.SubItems.Add(m_parent.GetParaMeterUnit(para));
				listView1.Items.Add(tmpItem);
				

				// Channels 2–6 follow the same steps but have no SDO_IGNORED check, so any nonzero
				// result shows only "-".
				value=0;
				str=m_parent.GetIniParamS("MONITOR_Channel2");
				axis=m_parent.GetIniParamI("MONITOR_Channel2");
				para = m_parent.GetParamNumber(str);
				result = m_parent.MonitorGet((char)para,ref value,(char)axis, '\0');
				parfeld[1]=para;
				axisfeld[1]=axis;
				this.meters[1].NeedleVal = value;
				this.meters[1].Text = str +" "+ axis;
				this.meters[1].ValueMax = m_parent.GetIniParamI("MONITOR_MAX_Channel2");
				this.meters[1].ValueMin = m_parent.GetIniParamI("MONITOR_MIN_Channel2");
				tmpItem = new System.Windows.Forms.ListViewItem(str);
				switch(axis)
				{
					case 1:	tmpItem.SubItems.Add(m_parent.m_axis1_string);break;
					case 2:	tmpItem.SubItems.Add(m_parent.m_axis2_string);break;
					case 3:	tmpItem.SubItems.Add(m_parent.m_axis3_string);break;
				}

				if(status == 1 && (result== 0))				tmpItem.SubItems.Add(value.ToString());
				else						tmpItem.SubItems.Add("-");
				tmpItem.SubItems.Add(m_parent.GetParaMeterUnit(para));
				listView1.Items.Add(tmpItem);


				value=0;
				str=m_parent.GetIniParamS("MONITOR_Channel3");
				axis=m_parent.GetIniParamI("MONITOR_Channel3");
				para = m_parent.GetParamNumber(str);
				result = m_parent.MonitorGet((char)para,ref value,(char)axis, '\0');
				parfeld[2]=para;
				axisfeld[2]=axis;
				this.meters[2].NeedleVal = value;
				this.meters[2].Text = str +" "+ axis;
				this.meters[2].ValueMax = m_parent.GetIniParamI("MONITOR_MAX_Channel3");
				this.meters[2].ValueMin = m_parent.GetIniParamI("MONITOR_MIN_Channel3");
				tmpItem = new System.Windows.Forms.ListViewItem(str);
				switch(axis)
				{
					case 1:	tmpItem.SubItems.Add(m_parent.m_axis1_string);break;
					case 2:	tmpItem.SubItems.Add(m_parent.m_axis2_string);break;
					case 3:	tmpItem.SubItems.Add(m_parent.m_axis3_string);break;
				}

				if(status == 1 && (result== 0))				tmpItem.SubItems.Add(value.ToString());
				else						tmpItem.SubItems.Add("-");
				tmpItem.SubItems.Add(m_parent.GetParaMeterUnit(para));
				listView1.Items.Add(tmpItem);


				value=0;
				str=m_parent.GetIniParamS("MONITOR_Channel4");
				axis=m_parent.GetIniParamI("MONITOR_Channel4");
				para = m_parent.GetParamNumber(str);
				result = m_parent.MonitorGet((char)para,ref value,(char)axis, '\0');
				parfeld[3]=para;
				axisfeld[3]=axis;
				this.meters[3].NeedleVal = value;
				this.meters[3].Text = str +" "+ axis;
				this.meters[3].ValueMax = m_parent.GetIniParamI("MONITOR_MAX_Channel4");
				this.meters[3].ValueMin = m_parent.GetIniParamI("MONITOR_MIN_Channel4");
				tmpItem = new System.Windows.Forms.ListViewItem(str);
				switch(axis)
				{
					case 1:	tmpItem.SubItems.Add(m_parent.m_axis1_string);break;
					case 2:	tmpItem.SubItems.Add(m_parent.m_axis2_string);break;
					case 3:	tmpItem.SubItems.Add(m_parent.m_axis3_string);break;
				}
				if(status == 1 && (result== 0))				tmpItem.SubItems.Add(value.ToString());
				else						tmpItem.SubItems.Add("-");
				tmpItem.SubItems.Add(m_parent.GetParaMeterUnit(para));
				listView1.Items.Add(tmpItem);

				
				value=0;
				str=m_parent.GetIniParamS("MONITOR_Channel5");
				axis=m_parent.GetIniParamI("MONITOR_Channel5");
				para = m_parent.GetParamNumber(str);
				result =m_parent.MonitorGet((char)para,ref value,(char)axis, '\0');
				parfeld[4]=para;
				axisfeld[4]=axis;
				this.meters[4].NeedleVal = value;
				this.meters[4].Text = str +" "+ axis;
				this.meters[4].ValueMax = m_parent.GetIniParamI("MONITOR_MAX_Channel5");
				this.meters[4].ValueMin = m_parent.GetIniParamI("MONITOR_MIN_Channel5");
				tmpItem = new System.Windows.Forms.ListViewItem(str);
				switch(axis)
				{
					case 1:	tmpItem.SubItems.Add(m_parent.m_axis1_string);break;
					case 2:	tmpItem.SubItems.Add(m_parent.m_axis2_string);break;
					case 3:	tmpItem.SubItems.Add(m_parent.m_axis3_string);break;
				}
				if(status == 1 && (result==0))				tmpItem.SubItems.Add(value.ToString());
				else						tmpItem.SubItems.Add("-");
				tmpItem.SubItems.Add(m_parent.GetParaMeterUnit(para));
				listView1.Items.Add(tmpItem);
		
				
				value=0;
			
				axis=m_parent.GetIniParamI("MONITOR_Channel6");
				str=m_parent.GetIniParamS("MONITOR_Channel6");
				para = m_parent.GetParamNumber(str);
				result =m_parent.MonitorGet((char)para,ref value, (char)axis, '\0');
				parfeld[5]=para;
				axisfeld[5]=axis;
				this.meters[5].NeedleVal = value;
				this.meters[5].Text = str +" "+ axis;
				this.meters[5].ValueMax = m_parent.GetIniParamI("MONITOR_MAX_Channel6");
				this.meters[5].ValueMin = m_parent.GetIniParamI("MONITOR_MIN_Channel6");
				tmpItem = new System.Windows.Forms.ListViewItem(str);
				switch(axis)
				{
					case 1:	tmpItem.SubItems.Add(m_parent.m_axis1_string);break;
					case 2:	tmpItem.SubItems.Add(m_parent.m_axis2_string);break;
					case 3:	tmpItem.SubItems.Add(m_parent.m_axis3_string);break;
				}
				if(status == 1 && (result == 0 ) )				tmpItem.SubItems.Add(value.ToString());
				else						tmpItem.SubItems.Add("-");
				tmpItem.SubItems.Add(m_parent.GetParaMeterUnit(para));
				listView1.Items.Add(tmpItem);
			
			





				
			}
			onlyvalue=true;
		}
		/// <summary>
		/// With visible true, the view chosen by m_Monitoring_type is shown and the other is
		/// hidden. With false, only the chosen view is hidden. Types 0 and 2 behave the same and
		/// other values do nothing. Meters must already exist, which StartMonitor ensures.
		/// </summary>
		public void ShowMeters(bool visible)
		{
			int i;
			switch(m_Monitoring_type)
			{
				case 0:
					if(visible)
					{ for( i = 0; i < 6; i++)this.meters[i].Hide();	listView1.Show();	}
					else
						listView1.Hide();
					break;
				case 1:
					if(visible)
					{
						listView1.Hide();
						for( i = 0; i < 6; i++)this.meters[i].Show();
					}
					else
					{for( i = 0; i < 6; i++)this.meters[i].Hide();}
					break;
				case 2:
					if(visible)
					{ for( i = 0; i < 6; i++)this.meters[i].Hide();	listView1.Show();	}
					else
						listView1.Hide();
					break;
			
			}

		}
		/// <summary>
		/// The list text turns black even when monitoring is already running, and the method then
		/// returns before anything else changes.
		/// </summary>
		public void StartMonitor()
		{

			this.listView1.ForeColor= System.Drawing.Color.Black;

			if(status == 1)return;
			status = 1;
			onlyvalue=false;
			this.Text = m_parent.GetIniString("RunString","MONITOR");
			m_Monitoring_type = m_parent.GetIniParamI("MONITOR_Type_setting");
			// MONITOR_Update is in seconds, so 2 gives 2000 ms, with a floor of 1000 ms.
			intervall = m_parent.GetIniParamI("MONITOR_Update")*1000;	
			if (intervall < 1000)
				intervall=1000;
			this.Monitortimer.Interval = intervall;
			this.Monitortimer.Start();
			// Meters sit on a grid of quarter-width by third-height cells, each centred half a
			// cell in. For an 800×600 form, cells are 200×200, the top row is at y=100 and x=100,
			// 300, 500, and the bottom row is at y=300.
			int widht = this.Size.Width/4;
			int height = this.Size.Height/3;
			int i ;
			// The array and meters are created only once, so a later start keeps the same controls
			// and resets their position, size and ±100 range.
			if(meters == null) meters = new basMeterControl.Meter[6];
			for(i=0;i<3;i++)
			{
				if(this.meters[i] == null)	meters[i] = new basMeterControl.Meter();
				this.meters[i].Location = new System.Drawing.Point( i*widht +widht/2, height/2);
				this.meters[i].Size = new System.Drawing.Size(widht,height);
				this.meters[i].ValueMax = 100;
				this.meters[i].ValueMin = -100;
				this.meters[i].Hide();
			}
			for(i=0;i<3;i++)
			{
				if(this.meters[i+3] == null)	meters[i+3] = new basMeterControl.Meter();
				this.meters[i+3].Location = new System.Drawing.Point( i*widht +widht/2, height*3/2);
				this.meters[i+3].Size = new System.Drawing.Size(widht,height);
				this.meters[i+3].ValueMax = 100;
				this.meters[i+3].ValueMin = -100;
				this.meters[i+3].Hide();
			}
			this.panel2.Controls.AddRange(this.meters);
			ShowMeters(true);

		

		

		}
		/// <summary>
		/// Clears the parent's reference to this window once it has closed.
		/// </summary>
		private void monitor_Closed(object sender, System.EventArgs e)
		{
			m_parent.MonitorView = null;

		}
		/// <summary>
		/// The list is greyed even when already stopped. Stopping halts the timer and resets
		/// status, but the meters stay visible.
		/// </summary>
		public void StopMonitor()
		{
		
			this.listView1.ForeColor= System.Drawing.Color.LightSlateGray;
			if(status == 0)return;
		
			this.Text = m_parent.GetIniString("StopString","MONITOR");
			this.Monitortimer.Stop();
			status = 0;



		}

		/// <summary>
		/// The settings button stops monitoring before opening the parent's settings dialog and
		/// does not restart it afterwards.
		/// </summary>
		private void toolBar1_ButtonClick(object sender, System.Windows.Forms.ToolBarButtonClickEventArgs e)
		{
			if(e.Button == this.monitor_start)StartMonitor();
			if(e.Button == this.monitor_stop)StopMonitor();
			if(e.Button == this.monitor_settings)
			{

				StopMonitor();
				m_parent.MonitoringSettings(sender,null);
			}
		}

		private void monitor_Load(object sender, System.EventArgs e)
		{
			this.LoadPosition();
		
		
		
		
		}

		/// <summary>
		/// Bounds are saved only in Normal state, so minimised or maximised bounds are never
		/// stored.
		/// </summary>
		private void monitor_Closing(object sender, System.ComponentModel.CancelEventArgs e)
		{
			if(this.WindowState == FormWindowState.Normal)
				SavePosition();

		}




		/// <summary>
		/// Sizes under 50 pixels in either direction are ignored. Otherwise the list height is the
		/// form height minus the toolbar and 30 pixels, and existing meters are moved to the same
		/// grid that StartMonitor uses.
		/// </summary>
		private void monitor_Resize(object sender, System.EventArgs e)
		{
			if (this.Size.Height < 50) return;
			if (this.Size.Width < 50) return;
			int widht = this.Size.Width/4;
			int height = this.Size.Height/3;
			int i ;
			this.listView1.Height = this.Size.Height - this.toolBar1.Height-30;
			if(meters != null)
			{
				for(i=0;i<3;i++)
				{
					if(this.meters[i] != null)
					{
						this.meters[i].Location = new System.Drawing.Point( i*widht +widht/2, height/2);
						this.meters[i].Size = new System.Drawing.Size(widht,height);
					}
				}
				for(i=0;i<3;i++)
				{
					if(this.meters[i+3] != null)
					{
						this.meters[i+3].Location = new System.Drawing.Point( i*widht +widht/2, height*3/2);
						this.meters[i+3].Size = new System.Drawing.Size(widht,height);
					}
				}
			}

		}

		private void listView1_MouseUp(object sender, System.Windows.Forms.MouseEventArgs e)
		{

		}

		private void monitor_MouseUp(object sender, System.Windows.Forms.MouseEventArgs e)
		{

		
		
		}

		/// <summary>
		/// Copies the current column widths, for example after a header drag, so the next rebuild
		/// and SavePosition keep them. The count check skips this before the first successful tick
		/// has added the columns.
		/// </summary>
		private void listView1_MouseMove(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			if(listView1.Columns.Count >= 4)
			{
				column1_size= listView1.Columns[0].Width;
				column2_size= listView1.Columns[1].Width;
				column3_size= listView1.Columns[2].Width;
				column4_size= listView1.Columns[3].Width;
			}
		}

		private void listView1_SelectedIndexChanged(object sender, System.EventArgs e)
		{

		}
	}
}
