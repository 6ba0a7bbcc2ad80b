/*
 * Polls six configured channels through the parent Form1 and shows them as rows in a list view or
 * as six Meter gauges. StartMonitor reads the display type and update interval from the parent's
 * ini parameters, builds the meters and starts Monitortimer. Each tick reads a parameter name and
 * axis per channel, calls MonitorGet and rebuilds the list. StopMonitor stops the timer and greys
 * the list. Position, size and column widths are read from the parent's settings on Load and
 * written back to settings.xml on Closing.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using basMeterControl;
using driveLibUart;
namespace evdeRel
{
	/// <summary>
	/// Zusammenfassung für Monitor.
	/// </summary>
	public class Errorhistory : System.Windows.Forms.Form
	{
		/// <summary>
		/// 1 while monitoring runs, 0 when stopped; StartMonitor and StopMonitor return early on a
		/// repeated call, and the tick shows numbers only when this is 1.
		/// </summary>
		private int status;
		/// <summary>
		/// Chooses the branch in ShowMeters and is read from MONITOR_Type_setting on each
		/// StartMonitor; in ShowMeters the value 2 takes the same path as 0.
		/// </summary>
		private int m_Monitoring_type=0;//0 zahlen, 1 anzeigen, 2 beide
		private       Form1 m_parent;
		/// <summary>
		/// Six gauges, null until the first StartMonitor; indices 0 to 2 form the top row and 3 to
		/// 5 the bottom row.
		/// </summary>
		private Meter[] meters;

		/// <summary>
		/// Column widths in pixels, used each time the tick rebuilds the columns, updated by
		/// listView1_MouseMove and saved under Monitor_Column1_size to Monitor_Column4_size.
		/// </summary>
		private int column1_size=200;
		private int column2_size=100;
		private int column3_size=200;
		private int column4_size=100;
		private ListViewItem tmpItem;
		/// <summary>
		/// Tick period in milliseconds, MONITOR_Update seconds times 1000, kept at 1000 or more.
		/// </summary>
		private int intervall;
		/// <summary>
		/// Set true at the end of each tick, but the tick sets it false again before its check, so
		/// the reading block runs on every tick.
		/// </summary>
		private bool onlyvalue=false;
		private System.Windows.Forms.ListView listView1;
		private System.Windows.Forms.Timer Monitortimer;
		private System.Windows.Forms.ImageList imageList1;
		private System.Windows.Forms.ImageList imageList2;
		private System.Windows.Forms.ToolBar toolBar1;
		private System.Windows.Forms.ToolBarButton toolBarButton1;
		private System.Windows.Forms.ToolBarButton monitor_start;
		private System.Windows.Forms.ToolBarButton monitor_stop;
		private System.Windows.Forms.ToolBarButton monitor_settings;
		private System.Windows.Forms.Panel panel1;
		private System.Windows.Forms.Panel panel2;

		private System.ComponentModel.IContainer components;
		/// <summary>
		/// Fills the caption and tooltips from the MONITOR section; the caption uses StopString
		/// because the window opens stopped. Needs m_parent, so only the parent constructor calls
		/// it.
		/// </summary>
		public void LoadStrings()
		{
			   Text = m_parent.GetIniString("StopString","MONITOR");
			   monitor_start.ToolTipText=m_parent.GetIniString("monitor_start_tooltip","MONITOR");
		       monitor_stop.ToolTipText=m_parent.GetIniString("monitor_stop_tooltip","MONITOR");
               monitor_settings.ToolTipText=m_parent.GetIniString("monitor_settings_tooltip","MONITOR"); 
		}
		/// <summary>
		/// Parameter number and axis per channel; the tick writes indices 0 to 5, and 6 to 11 keep
		/// their initial 1.
		/// </summary>
		private int[] parfeld=new int[12]{1,1,1,1,1,1,1,1,1,1,1,1};
		private int[] axisfeld=new int[12]{1,1,1,1,1,1,1,1,1,1,1,1};
		/// <summary>
		/// Leaves m_parent unset; the Load handler and the other settings code read through
		/// m_parent, which only the other constructor sets.
		/// </summary>
		public Errorhistory()
		{
			//
			// Erforderlich für die Windows Form-Designerunterstützung
			//

 			InitializeComponent();
			this.status=0;
		}
		/// <summary>
		/// The cast needs parent to be a Form1, otherwise it throws InvalidCastException.
		/// </summary>
		public Errorhistory(System.Windows.Forms.Form parent)
		{
			//
			// Erforderlich für die Windows Form-Designerunterstützung
			//

			 InitializeComponent();
			this.status=0;
			m_parent=(Form1)parent;
			LoadStrings();
		}

		/// <summary>
		/// Writes six rows to the parent's ini data set: POSITION holds Left and Top, SIZE holds
		/// width and height, and each column row holds its width with ValueF 0. Each key reuses its
		/// existing row or takes a new one.
		/// </summary>
		private void SavePosition()
		{
			string s=Name;
		    XML_files.NewDataSet.element1Row row=m_parent.GetIniParamRow(s+"_POSITION");
			if(row==null)
						row=m_parent.IniDataSet.element1.Newelement1Row();
					
			row.Value="empty";
			row.IniParameterName=s+"_POSITION";
			row.Groupe="INTERFACE";
			row.ValueI=Left;
			row.ValueF=Top;
			// A row from Newelement1Row stays Detached until added, while a row found by
			// GetIniParamRow is already in the table, so only new rows are added and no key is
			// stored twice.
			if(row.RowState == System.Data.DataRowState.Detached)
				   m_parent.IniDataSet.element1.Addelement1Row(row);
			row=m_parent.GetIniParamRow(s+"_SIZE");
			if(row==null)
				row=m_parent.IniDataSet.element1.Newelement1Row();
					
			row.Value="empty";
			row.IniParameterName=s+"_SIZE";
			row.Groupe="INTERFACE";
			row.ValueI=Size.Width;
			row.ValueF=Size.Height;
			if(row.RowState == System.Data.DataRowState.Detached)
				m_parent.IniDataSet.element1.Addelement1Row(row);
			row=m_parent.GetIniParamRow("Monitor_Column1_size");

			if(row==null)
				row=m_parent.IniDataSet.element1.Newelement1Row();
			row.Value="empty";
			row.IniParameterName="Monitor_Column1_size";
			row.Groupe="INTERFACE";
			row.ValueI=this.column1_size;
			row.ValueF=0;
			if(row.RowState == System.Data.DataRowState.Detached)
				m_parent.IniDataSet.element1.Addelement1Row(row);
			row=m_parent.GetIniParamRow("Monitor_Column2_size");

			if(row==null)
				row=m_parent.IniDataSet.element1.Newelement1Row();
			row.Value="empty";
			row.IniParameterName="Monitor_Column2_size";
			row.Groupe="INTERFACE";
			row.ValueI=this.column2_size;
			row.ValueF=0;
			if(row.RowState == System.Data.DataRowState.Detached)
				m_parent.IniDataSet.element1.Addelement1Row(row);
			row=m_parent.GetIniParamRow("Monitor_Column3_size");

			if(row==null)
				row=m_parent.IniDataSet.element1.Newelement1Row();
			row.Value="empty";
			row.IniParameterName="Monitor_Column3_size";
			row.Groupe="INTERFACE";
			row.ValueI=this.column3_size;
			row.ValueF=0;
			if(row.RowState == System.Data.DataRowState.Detached)
				m_parent.IniDataSet.element1.Addelement1Row(row);
			row=m_parent.GetIniParamRow("Monitor_Column4_size");

			if(row==null)
				row=m_parent.IniDataSet.element1.Newelement1Row();
			row.Value="empty";
			row.IniParameterName="Monitor_Column4_size";
			row.Groupe="INTERFACE";
			row.ValueI=this.column4_size;
			row.ValueF=0;
			if(row.RowState == System.Data.DataRowState.Detached)
				m_parent.IniDataSet.element1.Addelement1Row(row);
		   	// Saves the whole data set, not only these rows, to settings.xml in the parent's
		   	// working directory.
		   	m_parent.IniDataSet.WriteXml(m_parent.WorkingDirectory+"/settings.xml");

		}
		private void LoadPosition()
		{
			string s=Name;
			float y;
			// Position and size are applied only when the stored first value is above 0; a stored
			// X of 0, for example, keeps the designer location.
			if(m_parent.GetIniParamI(s+"_POSITION")>0)
			{
			  y=m_parent.GetIniParamF(s+"_POSITION");
			  Location= new System.Drawing.Point(m_parent.GetIniParamI(s+"_POSITION"),(int)y);
			}
			if(m_parent.GetIniParamI(s+"_SIZE")>0)
			{
			  y=m_parent.GetIniParamF(s+"_SIZE");
			  Size=new System.Drawing.Size(m_parent.GetIniParamI(s+"_SIZE"),(int)y);
			}
			// Column widths are taken without the above-zero check used for position and size.
			this.column1_size=m_parent.GetIniParamI("Monitor_Column1_size");
			this.column2_size=m_parent.GetIniParamI("Monitor_Column2_size");
			this.column3_size=m_parent.GetIniParamI("Monitor_Column3_size");
			this.column4_size=m_parent.GetIniParamI("Monitor_Column4_size");
		}
		/// <summary>
		/// Die verwendeten Ressourcen bereinigen.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			// The timer and both image lists were created with components, so disposing the
			// container releases them.
			if( disposing )
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Vom Windows Form-Designer generierter Code
		/// <summary>
		/// Erforderliche Methode für die Designerunterstützung.
		/// Der Inhalt der Methode darf nicht mit dem Code-Editor geändert werden.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(Errorhistory));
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
			// Errorhistory
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.AutoScroll = true;
			this.ClientSize = new System.Drawing.Size(739, 429);
			this.Controls.Add(this.panel2);
			this.Controls.Add(this.toolBar1);
			this.Controls.Add(this.panel1);
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.Name = "Errorhistory";
			this.Text = "Errorhistory";
			this.Resize += new System.EventHandler(this.Errorhistory_Resize);
			this.Closing += new System.ComponentModel.CancelEventHandler(this.Errorhistory_Closing);
			this.Load += new System.EventHandler(this.Errorhistory_Load);
			this.MouseUp += new System.Windows.Forms.MouseEventHandler(this.Errorhistory_MouseUp);
			this.Closed += new System.EventHandler(this.Errorhistory_Closed);
			this.panel2.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#endregion

		private void Monitortimer_Tick(object sender, System.EventArgs e)
		{
			int value=0;
			int parameter;
			int axis;
			int result;
			string keystring;

			// Resets the period on every tick, so after a 500 ms retry the next successful tick
			// returns to the configured interval.
			if(intervall<1000)
				intervall=1000;
			Monitortimer.Interval=intervall; 

			onlyvalue=false;
	        if(onlyvalue!=true)
			{
			value=0;
			axis=m_parent.GetIniParamI("MONITOR_Channel1");
			keystring=m_parent.GetIniParamS("MONITOR_Channel1");
			parameter=m_parent.GetParamNumber(keystring);
			// Parameter number and axis are passed as char; value is filled through ref and result
			// is the return code checked below.
			result=m_parent.MonitorGet((char)parameter,ref value,(char)axis,'\0');
			// On SDO_IGNORED the tick leaves list and meters untouched; if the parent has set
			// stopthemonitor the monitor stops and the flag is cleared, otherwise the next try
			// comes after 500 ms.
			if(result==(int) SDOReturnValue.SDO_IGNORED)
			{
				if(m_parent.stopthemonitor==1)
				{
					this.StopMonitor();
					m_parent.stopthemonitor=0;
				}
				Monitortimer.Interval=500;
				return;
			}
			// Clear removes columns as well as items, so the four columns are added again on each
			// tick with the current widths.
			listView1.Clear();
			listView1.View=View.Details;
			listView1.Columns.Add(m_parent.GetIniString("COLUMN1","MONITOR"),column1_size,HorizontalAlignment.Left);
			listView1.Columns.Add(m_parent.GetIniString("COLUMN2","MONITOR"),column2_size,HorizontalAlignment.Right);
			listView1.Columns.Add(m_parent.GetIniString("COLUMN3","MONITOR"),column3_size,HorizontalAlignment.Right);
			listView1.Columns.Add(m_parent.GetIniString("COLUMN4","MONITOR"),column4_size,HorizontalAlignment.Right);
			parfeld[0]=parameter;
			axisfeld[0]=axis;
			// The gauge gets the value even when the list shows "-".
			meters[0].NeedleVal=value;
		    meters[0].Text=m_parent.GetIniParamS("MONITOR_Channel1")+" "+axis.ToString();
			keystring=m_parent.GetIniParamS("MONITOR_Channel1");
			meters[0].ValueMax=m_parent.GetIniParamI("MONITOR_MAX_Channel1");
			meters[0].ValueMin=m_parent.GetIniParamI("MONITOR_MIN_Channel1");
			tmpItem=new System.Windows.Forms.ListViewItem(keystring);
			// Axis 1 to 3 adds that axis name; any other axis adds no sub-item, so value and unit
			// land one column to the left.
			switch(axis)
			{
				case 1: tmpItem.SubItems.Add(m_parent.m_axis1_string);
					break;
				case 2: tmpItem.SubItems.Add(m_parent.m_axis2_string);
					break;
				case 3: tmpItem.SubItems.Add(m_parent.m_axis3_string);
					break;
			}
			// A number is shown only while running and when MonitorGet returned 0.
			if((status==1)&&(result==0))
			   tmpItem.SubItems.Add(value.ToString());
			else
				tmpItem.SubItems.Add("-");
			tmpItem.SubItems.Add(m_parent.GetParaMeterUnit(parameter));
			listView1.Items.Add(tmpItem);
			// Reset so each channel starts from 0 instead of the previous channel's reading.
			value=0;
			// Channels 2 to 6 repeat the same steps into index 1 to 5, without the SDO_IGNORED
			// check.
			keystring=m_parent.GetIniParamS("MONITOR_Channel2");

			axis=m_parent.GetIniParamI("MONITOR_Channel2");
			parameter=m_parent.GetParamNumber(keystring);
			result=m_parent.MonitorGet((char)parameter,ref value,(char)axis,'\0');
			parfeld[1]=parameter;
			axisfeld[1]=axis;
			meters[1].NeedleVal=value;
		    meters[1].Text=keystring+" "+axis.ToString();
			meters[1].ValueMax=m_parent.GetIniParamI("MONITOR_MAX_Channel2");
			meters[1].ValueMin=m_parent.GetIniParamI("MONITOR_MIN_Channel2");
			tmpItem=new System.Windows.Forms.ListViewItem(keystring);
			switch(axis)
			{

				case 1: tmpItem.SubItems.Add(m_parent.m_axis1_string);
					break;
				case 2: tmpItem.SubItems.Add(m_parent.m_axis2_string);
					break;
				case 3: tmpItem.SubItems.Add(m_parent.m_axis3_string);
					break;
			}
			if((status==1)&&(result==0))
				tmpItem.SubItems.Add(value.ToString());
			else
				tmpItem.SubItems.Add("-");

			tmpItem.SubItems.Add(m_parent.GetParaMeterUnit(parameter));
			listView1.Items.Add(tmpItem);
			value=0;
			keystring=m_parent.GetIniParamS("MONITOR_Channel3");
			axis=m_parent.GetIniParamI("MONITOR_Channel3");
			parameter=m_parent.GetParamNumber(keystring);
			result=m_parent.MonitorGet((char)parameter,ref value,(char)axis,'\0');
			parfeld[2]=parameter;
			axisfeld[2]=axis;
			meters[2].NeedleVal=value;
		    meters[2].Text=keystring+" "+axis.ToString();
			meters[2].ValueMax=m_parent.GetIniParamI("MONITOR_MAX_Channel3");
			meters[2].ValueMin=m_parent.GetIniParamI("MONITOR_MIN_Channel3");
			tmpItem=new System.Windows.Forms.ListViewItem(keystring);
			switch(axis)
			{

				case 1: tmpItem.SubItems.Add(m_parent.m_axis1_string);
					break;
				case 2: tmpItem.SubItems.Add(m_parent.m_axis2_string);
					break;
				case 3: tmpItem.SubItems.Add(m_parent.m_axis3_string);
					break;
			}
			if((status==1)&&(result==0))
				tmpItem.SubItems.Add(value.ToString());
			else
				tmpItem.SubItems.Add("-");

			tmpItem.SubItems.Add(m_parent.GetParaMeterUnit(parameter));
			listView1.Items.Add(tmpItem);
			value=0;
			keystring=m_parent.GetIniParamS("MONITOR_Channel4");
			axis=m_parent.GetIniParamI("MONITOR_Channel4");
			parameter=m_parent.GetParamNumber(keystring);
			result=m_parent.MonitorGet((char)parameter,ref value,(char)axis,'\0');
			parfeld[3]=parameter;
			axisfeld[3]=axis;
			meters[3].NeedleVal=value;
		    meters[3].Text=keystring+" "+axis.ToString();
			meters[3].ValueMax=m_parent.GetIniParamI("MONITOR_MAX_Channel4");
			meters[3].ValueMin=m_parent.GetIniParamI("MONITOR_MIN_Channel4");
			tmpItem=new System.Windows.Forms.ListViewItem(keystring);
			switch(axis)
			{
				case 1: tmpItem.SubItems.Add(m_parent.m_axis1_string);
					break;
				case 2: tmpItem.SubItems.Add(m_parent.m_axis2_string);
					break;
				case 3: tmpItem.SubItems.Add(m_parent.m_axis3_string);
					break;
			}
			if((status==1)&&(result==0))
				tmpItem.SubItems.Add(value.ToString());
			else
				tmpItem.SubItems.Add("-");

			tmpItem.SubItems.Add(m_parent.GetParaMeterUnit(parameter));
			listView1.Items.Add(tmpItem);
			value=0;
			keystring=m_parent.GetIniParamS("MONITOR_Channel5");
			axis=m_parent.GetIniParamI("MONITOR_Channel5");
			parameter=m_parent.GetParamNumber(keystring);
			result=m_parent.MonitorGet((char)parameter,ref value,(char)axis,'\0');
			parfeld[4]=parameter;
			axisfeld[4]=axis;
			meters[4].NeedleVal=value;
		    meters[4].Text=keystring+" "+axis.ToString();
			meters[4].ValueMax=m_parent.GetIniParamI("MONITOR_MAX_Channel5");
			meters[4].ValueMin=m_parent.GetIniParamI("MONITOR_MIN_Channel5");
			tmpItem=new System.Windows.Forms.ListViewItem(keystring);
			switch(axis)
			{

				case 1: tmpItem.SubItems.Add(m_parent.m_axis1_string);
					break;
				case 2: tmpItem.SubItems.Add(m_parent.m_axis2_string);
					break;
				case 3: tmpItem.SubItems.Add(m_parent.m_axis3_string);
					break;
			}
			if((status==1)&&(result==0))
				tmpItem.SubItems.Add(value.ToString());
			else
				tmpItem.SubItems.Add("-");

			tmpItem.SubItems.Add(m_parent.GetParaMeterUnit(parameter));
			listView1.Items.Add(tmpItem);
			value=0;
			keystring=m_parent.GetIniParamS("MONITOR_Channel6");
			axis=m_parent.GetIniParamI("MONITOR_Channel6");
			parameter=m_parent.GetParamNumber(keystring);
			result=m_parent.MonitorGet((char)parameter,ref value,(char)axis,'\0');
			parfeld[5]=parameter;
			axisfeld[5]=axis;
			meters[5].NeedleVal=value;
		    meters[5].Text=keystring+" "+axis.ToString();
			meters[5].ValueMax=m_parent.GetIniParamI("MONITOR_MAX_Channel6");
			meters[5].ValueMin=m_parent.GetIniParamI("MONITOR_MIN_Channel6");
			tmpItem=new System.Windows.Forms.ListViewItem(keystring);
			switch(axis)
			{

				case 1: tmpItem.SubItems.Add(m_parent.m_axis1_string);
					break;
				case 2: tmpItem.SubItems.Add(m_parent.m_axis2_string);
					break;
				case 3: tmpItem.SubItems.Add(m_parent.m_axis3_string);
					break;
			}
			if((status==1)&&(result==0))
				tmpItem.SubItems.Add(value.ToString());
			else
				tmpItem.SubItems.Add("-");
			tmpItem.SubItems.Add(m_parent.GetParaMeterUnit(parameter));
			listView1.Items.Add(tmpItem);
			}
			onlyvalue=true;
		}
		/// <summary>
		/// With visible true, type 0 and 2 hide all six meters and show the list, and type 1 hides
		/// the list and shows the meters; with visible false, each type hides only what it would
		/// show. Needs meters to exist, so it follows StartMonitor.
		/// </summary>
		public void ShowMeters(bool visible)
		{
			int i;
			switch(m_Monitoring_type)
			{
				case 0:if(visible==true)
						{
							//alle Meters verstecken
						 for(i=0;i<6;i++)
							 meters[i].Hide();
							//listview anzeigen
							listView1.Show();
						}
						else
							listView1.Hide();
					break;
				case 1: if(visible==true)
						{

							//listview verstecken
							listView1.Hide();
							//alle Meters anzeigen
	                         for(i=0;i<6;i++)
							 meters[i].Show();

						}
						else//alle verstecken
						{							
	                      for(i=0;i<6;i++)
							  meters[i].Hide();
						}
					break;
				case 2: if(visible==true)
						{
							//alle Meters verstecken
							for(i=0;i<6;i++)
								 meters[i].Hide();

							//listview anzeigen
							listView1.Show();

						}
						else
						{	
							listView1.Hide();
							
						}
					break;
			}
		}
		/// <summary>
		/// The text colour is reset before the status check, so even a repeated start turns it
		/// black. Example: MONITOR_Update 2 gives 2000 ms, and 0 is raised to 1000 ms.
		/// </summary>
		public void StartMonitor()
		{
			listView1.ForeColor=Color.Black;
			if(status==1)
				return;
			status=1;
			onlyvalue=false;
			this.Text=m_parent.GetIniString("RunString","MONITOR");
			m_Monitoring_type=m_parent.GetIniParamI("MONITOR_Type_setting");//0 zahlen, 1 anzeigen, 2 beides
			intervall=m_parent.GetIniParamI("MONITOR_Update")*1000;//Update=1sec;
			if(intervall<1000)
				intervall=1000;
			Monitortimer.Interval=intervall;
			Monitortimer.Start();//Timer=get value
					
			// Gauges form two rows of three, each a quarter of the window width and a third of its
			// height. For an 800 by 600 window, width and height are both 200; top gauges sit at x
			// 100, 300, 500 and y 100, bottom ones at y 300.
			int width=this.Size.Width/4;
			int height=this.Size.Height/3;
            //Meters Construct
			if(meters==null)
				meters=new Meter[6];

			// Existing meters are reused on a later start and only get new layout and a range of
			// -100 to 100, which the tick then replaces with the MONITOR_MAX and MONITOR_MIN
			// values.
			for(int i=0;i<3;i++)
			{
				if(meters[i]==null)
					meters[i]=new Meter();
				meters[i].Location=new System.Drawing.Point(i*width+width/2,height/2);
				meters[i].Size=new System.Drawing.Size(width,height); 
				meters[i].ValueMax=100;
				meters[i].ValueMin=-100;
				meters[i].Hide();
			}
			for(int i=0;i<3;i++)
			{
				if(meters[i+3]==null)
					meters[i+3]=new Meter();
				meters[i+3].Location=new System.Drawing.Point(i*width+width/2,height*3/2);
				meters[i+3].Size=new System.Drawing.Size(width,height); 
				meters[i+3].ValueMax=100;
				meters[i+3].ValueMin=-100;
				meters[i+3].Hide();
			}

			// The meters join the form's controls on every start, then ShowMeters picks list or
			// gauges from m_Monitoring_type.
			Controls.AddRange(meters);	
			this.ShowMeters(true);
		}

		private void Errorhistory_Closed(object sender, System.EventArgs e)
		{
		   // Clears the parent's reference to this window once it has closed.
		   m_parent.MonitorView=null;
		}
		/// <summary>
		/// Greys the list even when already stopped; the caption and timer change only on an actual
		/// stop.
		/// </summary>
		public void StopMonitor()
		{
			listView1.ForeColor=Color.LightSlateGray;
			if(status==0)
				return;
			this.Text=m_parent.GetIniString("StopString","MONITOR");
			Monitortimer.Stop();
			status=0;

		}

		private void toolBar1_ButtonClick(object sender, System.Windows.Forms.ToolBarButtonClickEventArgs e)
		{
			if(e.Button==monitor_start)//start
				this.StartMonitor();
			if(e.Button==monitor_stop)//stop
				this.StopMonitor();
			if(e.Button==monitor_settings)//settings
			{
				// Monitoring is stopped before the parent opens its settings, so the tick does not
				// run while they change.
				this.StopMonitor();
				m_parent.MonitoringSettings(sender,null);
			}
		}

		private void Errorhistory_Load(object sender, System.EventArgs e)
		{
			LoadPosition();
		}

		private void Errorhistory_Closing(object sender, System.ComponentModel.CancelEventArgs e)
		{
			// Only a normal window state is saved, so maximised or minimised bounds never become
			// the stored position and size.
			if(this.WindowState==FormWindowState.Normal)
              SavePosition();//POSITION UND GRÖßE SPEICHERN	
		}

		private void Errorhistory_Resize(object sender, System.EventArgs e)
		{
			// Windows smaller than 50 pixels in either direction are not laid out.
			if(this.Size.Height<50 || this.Size.Width<50)
				return;
			int i;
			//Meters
			int width=this.Size.Width/4;
			int height=this.Size.Height/3;
            // The list takes the form height minus the toolbar and a 30-pixel margin.
            listView1.Height=this.Size.Height-toolBar1.Height-30;
			// Meters exist only after the first StartMonitor, so both the array and each element
			// are checked before the gauges get the same grid layout as in StartMonitor.
			if(meters!=null)
			{
			    for(i=0;i<3;i++)
				    {
					    if(meters[i]!=null)
					    {
					        meters[i].Location=new System.Drawing.Point(i*width+width/2,height/2);
							meters[i].Size=new System.Drawing.Size(width,height); 
						}
				    }
				for(i=0;i<3;i++)
				{
					if(meters[i+3]!=null)
					{
						meters[i+3].Location=new System.Drawing.Point(i*width+width/2,height*3/2);
						meters[i+3].Size=new System.Drawing.Size(width,height); 
					}
				}
            }
		}

		private void listView1_MouseUp(object sender, System.Windows.Forms.MouseEventArgs e)
		{
		}

		private void Errorhistory_MouseUp(object sender, System.Windows.Forms.MouseEventArgs e)
		{
		}

		private void listView1_MouseMove(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			// Copies the current column widths on every mouse move once the four columns exist, so
			// a drag by the user is kept for the next rebuild and for SavePosition.
			if(listView1.Columns.Count>=4)
			{
				column1_size=listView1.Columns[0].Width;
			    column2_size=listView1.Columns[1].Width;
				column3_size=listView1.Columns[2].Width;
				column4_size=listView1.Columns[3].Width;
			}
		}

		private void listView1_SelectedIndexChanged(object sender, System.EventArgs e)
		{
		
		}
	}
}
