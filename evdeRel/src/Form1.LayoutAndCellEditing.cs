/*
 * Saves and restores the main window's layout in the settings dataset IniDataSet. It docks the
 * per-axis panels and status labels through toolBarManager, and it edits parameter cells in
 * listView1 by writing the typed value to the device and reading it back. Each setting is one
 * element1 row found by name, with ValueI and ValueF holding a pair of numbers. The Load*Position
 * methods set the holder_* fields that the Save*Position methods later read. Form1_Closing saves
 * everything and writes settings.xml last.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.Data;
using System.Data.SqlClient;
using System.Xml.Serialization;
using System.Xml.Xsl;
using System.Text;
using System.Diagnostics;
using System.Resources;
using rpaulo.toolbar;

using ZedGraph;
using Label = System.Windows.Forms.Label;

using driveLibUart;


using System.Globalization;	// For CultureInfo


using evdeRel.XML_files;



namespace evdeRel
{
	public partial class Form1 : System.Windows.Forms.Form
	{
		/// <summary>
		/// Upserts five INTERFACE rows (position, size, state and two splitter sizes) and writes
		/// the whole dataset to settings.xml. Each row is looked up by name and created only if
		/// absent, so repeated saves update the same rows rather than adding duplicates.
		/// </summary>
		private void SavePosition()
		{
			string AppName = this.Name;
			NewDataSet.element1Row MyRow;

			MyRow = GetIniParamRow(AppName + "_POSITION");
			if (MyRow == null)
				MyRow = IniDataSet.element1.Newelement1Row();
			MyRow.Value = "empty";
			MyRow.IniParameterName = AppName+"_POSITION";
			MyRow.Groupe = "INTERFACE";
			MyRow.ValueI = Left;
			MyRow.ValueF = Top;
			// A row from Newelement1Row stays Detached until it is added, so only newly created
			// rows are added here; rows that were found are already in the table and are changed
			// in place.
			if (MyRow.RowState == DataRowState.Detached)
				IniDataSet.element1.Addelement1Row(MyRow);

			MyRow = GetIniParamRow(AppName + "_SIZE");
			if (MyRow == null)
				MyRow = IniDataSet.element1.Newelement1Row();
			MyRow.Value = "empty";
			MyRow.IniParameterName = AppName+"_SIZE";
			MyRow.Groupe = "INTERFACE";
			MyRow.ValueI = Size.Width;
			MyRow.ValueF = Size.Height;
			if (MyRow.RowState == DataRowState.Detached)
				IniDataSet.element1.Addelement1Row(MyRow);

			MyRow = GetIniParamRow(AppName + "_STATE");
			if (MyRow == null)
				MyRow = IniDataSet.element1.Newelement1Row();
			MyRow.Value = "empty";
			MyRow.IniParameterName = AppName+"_STATE";
			MyRow.Groupe = "INTERFACE";
			// ValueI is set to 1 because LoadPosition applies an entry only when its ValueI is
			// positive; the window state itself is kept in ValueF.
			MyRow.ValueI = 1;
			MyRow.ValueF = (int) WindowState;
			if (MyRow.RowState == DataRowState.Detached)
				IniDataSet.element1.Addelement1Row(MyRow);

     		MyRow = GetIniParamRow(AppName + "_SLIDER");
			if (MyRow == null)
				MyRow = IniDataSet.element1.Newelement1Row();
			MyRow.Value = "empty";
			MyRow.IniParameterName = AppName+"_SLIDER";
			MyRow.Groupe = "INTERFACE";
			MyRow.ValueI = 1;
			MyRow.ValueF = treeView1.Width;
			if (MyRow.RowState == DataRowState.Detached)
				IniDataSet.element1.Addelement1Row(MyRow);

			MyRow = GetIniParamRow(AppName + "_SLIDER_HORIZONTAL");
			if (MyRow == null)
				MyRow = IniDataSet.element1.Newelement1Row();
			MyRow.Value = "empty";
			MyRow.IniParameterName = AppName+"_SLIDER_HORIZONTAL";
			MyRow.Groupe = "INTERFACE";
			MyRow.ValueI = 1;
			MyRow.ValueF = listView1.Height;
			if (MyRow.RowState == DataRowState.Detached)
				IniDataSet.element1.Addelement1Row(MyRow);

			// This writes the full dataset, so any rows changed earlier in memory are written to
			// the file as well.
			IniDataSet.WriteXml(WorkingDirectory +"/settings.xml");

		}

		/// <summary>
		/// Applies each saved entry only when its ValueI is greater than 0. For position and size,
		/// ValueI is the Left or Width value, so a saved Left of 0 or less leaves the form at its
		/// default location.
		/// </summary>
		private void LoadPosition()
		{
			string AppName = this.Name;

			if (GetIniParamI(AppName+"_POSITION") > 0)
			{
				// X comes from ValueI and Y from ValueF, which is cast back to int.
				Location = new System.Drawing.Point(GetIniParamI(AppName+"_POSITION"), (int) GetIniParamF(AppName+"_POSITION"));
			}
			if (GetIniParamI(AppName+"_SIZE") > 0)
			{
				Size = new System.Drawing.Size(GetIniParamI(AppName+"_SIZE"), (int) GetIniParamF(AppName+"_SIZE"));
			}
			if (GetIniParamI(AppName+"_STATE") > 0)
			{
				// ValueF holds the FormWindowState as a number, for example 2 restores Maximized.
				WindowState = (FormWindowState)(int) GetIniParamF(AppName+"_STATE");
			}

			if (GetIniParamI(AppName+"_SLIDER") > 0)
			{
				treeView1.Width = (int) GetIniParamF(AppName+"_SLIDER");
			}

			if (GetIniParamI(AppName+"_SLIDER_HORIZONTAL") > 0)
			{
				listView1.Height = (int) GetIniParamF(AppName+"_SLIDER_HORIZONTAL");
			}




		}



		/// <summary>
		/// Docks one axis panel through toolBarManager and gives it a title. Axis 1 goes below
		/// toolBar1, axis 2 to the right of panelAxis1, and axis 3 to the right of panelAxis2. It
		/// then restores the panel's floating-window location and keeps the returned holder for
		/// SaveAxisPosition.
		/// </summary>
		private void LoadAxisPosition(int axis)
		{
			System.Drawing.Point MyPoint = new System.Drawing.Point(0,0);

			ToolBarDockHolder MyToolBarDockHolder;

			switch(axis)
			{
				case 1:
					Panel control_1 = panelAxis1;
					string name_1 = "Axis1 Control";
					MyToolBarDockHolder = toolBarManager.AddControl (control_1, DockStyle.Top, toolBar1, DockStyle.Bottom);
					MyToolBarDockHolder.ToolbarTitle = name_1;

					break;

				case 2:
					Panel control_2 = panelAxis2;
					string name_2 = "Axis2 Control";
                        MyToolBarDockHolder = toolBarManager.AddControl(control_2, DockStyle.Top, panelAxis1, DockStyle.Right);

					MyToolBarDockHolder.ToolbarTitle = name_2;
					break;
				case 3:
					Panel control_3 = panelAxis3;
					string name_3 = "Axis3 Control";
					MyToolBarDockHolder = toolBarManager.AddControl (control_3, DockStyle.Top, panelAxis2, DockStyle.Right);
					MyToolBarDockHolder.ToolbarTitle = name_3;
					break;
				// Any axis number other than 1 to 3 docks panelAxis1 again, and its holder is
				// stored in holder_axis1.
				default:
					Panel control_d = panelAxis1;
					string name_d = "Axis1 Control";
					MyToolBarDockHolder = toolBarManager.AddControl (control_d, DockStyle.Top, panelAxis2, DockStyle.Right);
					MyToolBarDockHolder.ToolbarTitle = name_d;
					break;
			}


			/* Ermittlung der Position des Axis Fensters, je nach Zustand 'floating' oder 'docking' */

			if (GetIniParamI("WINDOW_AXIS"+axis.ToString()+"_LOCATION") > 0)
			{
				// The saved location is applied only when the stored X is positive; X is read from
				// ValueI and Y from ValueF, and the point is set on FloatForm.
				MyPoint.X = GetIniParamI("WINDOW_AXIS"+axis.ToString()+"_LOCATION");
				MyPoint.Y = (int) GetIniParamF("WINDOW_AXIS"+axis.ToString()+"_LOCATION");
				MyToolBarDockHolder.FloatForm.Location = MyPoint;
			}

			// SaveAxisPosition reads these fields, so this method must run for an axis before that
			// axis can be saved.
			switch(axis)
			{
				case 1 :
					holder_axis1 = MyToolBarDockHolder;
					break;
				case 2 :
					holder_axis2 = MyToolBarDockHolder;
					break;
				case 3 :
					holder_axis3 = MyToolBarDockHolder;
					break;
				default :
					holder_axis1 = MyToolBarDockHolder;
					break;
			}

		}

		/// <summary>
		/// Docks the status label for an axis (label6, label7 or label8) below the matching axis
		/// panel and restores its floating location. It uses the same rules as LoadAxisPosition,
		/// but with WINDOW_STATUS_AXIS keys and the holder_status_* fields.
		/// </summary>
		private void LoadStatusPosition(int axis)
		{
			System.Drawing.Point MyPoint = new System.Drawing.Point(0,0);

			ToolBarDockHolder MyToolBarDockHolder;

			Label label_x;
			string label_x_name;


			switch(axis)
			{
				case 1:
					label_x = label6;
					label_x_name = "Axis1 status";

					MyToolBarDockHolder = toolBarManager.AddControl (label_x, DockStyle.Top, panelAxis1, DockStyle.Bottom);
					MyToolBarDockHolder.ToolbarTitle = label_x_name;
					break;
				case 2:
					label_x = label7;
					label_x_name = "Axis2 status";
                    MyToolBarDockHolder = toolBarManager.AddControl(label_x, DockStyle.Top, panelAxis2, DockStyle.Bottom);
					MyToolBarDockHolder.ToolbarTitle = label_x_name;
					break;
				case 3:
					label_x = label8;
					label_x_name = "Axis3 status";
					MyToolBarDockHolder = toolBarManager.AddControl (label_x, DockStyle.Top, panelAxis3, DockStyle.Bottom);
					MyToolBarDockHolder.ToolbarTitle = label_x_name;
					break;
				default:
					label_x = label6;
					label_x_name = "Axis1 status";
					MyToolBarDockHolder = toolBarManager.AddControl (label_x, DockStyle.Top, panelAxis1, DockStyle.Bottom);
					MyToolBarDockHolder.ToolbarTitle = label_x_name;
					break;
			}

			/* Ermittlung der Position des Axis Fensters, je nach Zustand 'floating' oder 'docking' */

			if (GetIniParamI("WINDOW_STATUS_AXIS"+axis.ToString()+"_LOCATION") > 0)
			{
				// As with the axis panels, the location is restored only when the stored X is
				// positive.
				MyPoint.X = GetIniParamI("WINDOW_STATUS_AXIS"+axis.ToString()+"_LOCATION");
				MyPoint.Y = (int) GetIniParamF("WINDOW_STATUS_AXIS"+axis.ToString()+"_LOCATION");
				MyToolBarDockHolder.FloatForm.Location = MyPoint;
			}
			switch(axis)
			{
				case 1 :
					holder_status_axis1 = MyToolBarDockHolder;
					break;
				case 2 :
					holder_status_axis2 = MyToolBarDockHolder;
					break;
				case 3 :
					holder_status_axis3 = MyToolBarDockHolder;
					break;
				default :
					holder_status_axis1 = MyToolBarDockHolder;
					break;
			}
		}

		/// <summary>
		/// Stores the status window's floating location and dock style for one axis, using the
		/// holder that LoadStatusPosition set. The rows change only in memory; Form1_Closing writes
		/// settings.xml after calling this.
		/// </summary>
		private void SaveStatusPosition(int axis)
		{
			NewDataSet.element1Row MyRow;

			ToolBarDockHolder MyToolBarDockHolder;
			Form FloatForm;

			switch(axis)
			{
				case 1:
					FloatForm = holder_status_axis1.FloatForm;
					MyToolBarDockHolder = holder_status_axis1;
					break;
				case 2:
					FloatForm = holder_status_axis2.FloatForm;
					MyToolBarDockHolder = holder_status_axis2;
					break;
				case 3:
					FloatForm = holder_status_axis3.FloatForm;
					MyToolBarDockHolder = holder_status_axis3;
					break;
				default:
					FloatForm = holder_status_axis1.FloatForm;
					MyToolBarDockHolder = holder_status_axis1;
					break;
			}

			// The FloatForm location is saved whether the window is currently floating or docked.
			MyRow = GetIniParamRow("WINDOW_STATUS_AXIS"+axis.ToString()+"_LOCATION");
			if (MyRow == null)
				MyRow = IniDataSet.element1.Newelement1Row();
			MyRow.Value = "empty";
			MyRow.IniParameterName = "WINDOW_STATUS_AXIS"+axis.ToString()+"_LOCATION";
			MyRow.Groupe = "INTERFACE";
			MyRow.ValueI = FloatForm.Location.X;
			MyRow.ValueF = FloatForm.Location.Y;
			if (MyRow.RowState == DataRowState.Detached)
				IniDataSet.element1.Addelement1Row(MyRow);

			MyRow = GetIniParamRow("WINDOW_STATUS_AXIS"+axis.ToString()+"_DOCKSTYLE");
			if (MyRow == null)
				MyRow = IniDataSet.element1.Newelement1Row();
			MyRow.Value = "empty";
			MyRow.IniParameterName = "WINDOW_STATUS_AXIS"+axis.ToString()+"_DOCKSTYLE";
			MyRow.Groupe = "INTERFACE";
			// The dock style is stored as its enum number in ValueI, and ValueF is set to 0.
			MyRow.ValueI = (int) MyToolBarDockHolder.DockStyle;
			MyRow.ValueF = 0;
			if (MyRow.RowState == DataRowState.Detached)
				IniDataSet.element1.Addelement1Row(MyRow);
		}

		/// <summary>
		/// Does the same as SaveStatusPosition for the axis panel holders and WINDOW_AXIS keys,
		/// again only in memory.
		/// </summary>
		private void SaveAxisPosition(int axis)
		{
			NewDataSet.element1Row MyRow;

			ToolBarDockHolder MyToolBarDockHolder;
			Form FloatForm;

			switch(axis)
			{
				case 1:
					FloatForm = holder_axis1.FloatForm;
					MyToolBarDockHolder = holder_axis1;
					break;
				case 2:
					FloatForm = holder_axis2.FloatForm;
					MyToolBarDockHolder = holder_axis2;
					break;
				case 3:
					FloatForm = holder_axis3.FloatForm;
					MyToolBarDockHolder = holder_axis3;
					break;
				default:
					FloatForm = holder_axis1.FloatForm;
					MyToolBarDockHolder = holder_axis1;
					break;
			}

			MyRow = GetIniParamRow("WINDOW_AXIS"+axis.ToString()+"_LOCATION");
			if (MyRow == null)
				MyRow = IniDataSet.element1.Newelement1Row();
			MyRow.Value = "empty";
			MyRow.IniParameterName = "WINDOW_AXIS"+axis.ToString()+"_LOCATION";
			MyRow.Groupe = "INTERFACE";
			MyRow.ValueI = FloatForm.Location.X;
			MyRow.ValueF = FloatForm.Location.Y;
			if (MyRow.RowState == DataRowState.Detached)
				IniDataSet.element1.Addelement1Row(MyRow);

			MyRow = GetIniParamRow("WINDOW_AXIS"+axis.ToString()+"_DOCKSTYLE");
			if (MyRow == null)
				MyRow = IniDataSet.element1.Newelement1Row();
			MyRow.Value = "empty";
			MyRow.IniParameterName = "WINDOW_AXIS"+axis.ToString()+"_DOCKSTYLE";
			MyRow.Groupe = "INTERFACE";
			MyRow.ValueI = (int) MyToolBarDockHolder.DockStyle;
			MyRow.ValueF = 0;
			if (MyRow.RowState == DataRowState.Detached)
				IniDataSet.element1.Addelement1Row(MyRow);

		}



		/// <summary>
		/// Appends one default scale row without checking for an existing one, so each call adds
		/// another row. The row has tsIndex 0, triger 0 and MajorGridNum 9, column _0 is 0 and
		/// columns _1 to _19 are 1. It then writes the dataset to a file named XAxisValues, which
		/// has no extension.
		/// </summary>
		private void WriteDefaultXAxisScaleRow()
		{
			dorvaRia.XML_files.xAxisScale.xAxisScale_elRow MyScaleRow = (dorvaRia.XML_files.xAxisScale.xAxisScale_elRow)xAxisDataSet.xAxisScale_el.NewRow();

			MyScaleRow.tsIndex = 0;
			MyScaleRow.triger = 0;
			MyScaleRow.MajorGridNum = 9;
			MyScaleRow._0 = 0;
			MyScaleRow._1 = 1;
			MyScaleRow._2 = 1;
			MyScaleRow._3 = 1;
			MyScaleRow._4 = 1;
			MyScaleRow._5 = 1;
			MyScaleRow._6 = 1;
			MyScaleRow._7 = 1;
			MyScaleRow._8 = 1;
			MyScaleRow._9 = 1;
			MyScaleRow._10 = 1;
			MyScaleRow._11 = 1;
			MyScaleRow._12 = 1;
			MyScaleRow._13 = 1;
			MyScaleRow._14 = 1;
			MyScaleRow._15 = 1;
			MyScaleRow._16 = 1;
			MyScaleRow._17 = 1;
			MyScaleRow._18 = 1;
			MyScaleRow._19 = 1;

			xAxisDataSet.xAxisScale_el.AddxAxisScale_elRow(MyScaleRow);

			xAxisDataSet.WriteXml(WorkingDirectory +"/XAxisValues");
		}

		
		// Anwendung wird beendet
		private void Form1_Closing(object sender, System.ComponentModel.CancelEventArgs e)
		{ 
			// The child views are closed before any layout is saved.
			if (MultiView != null)
				MultiView.Close();
			if (MonitorView != null)
				MonitorView.Close();
			if (TerminalView != null)
				TerminalView.Close();

			/* Letzerer geöffneter Parametertree Zweig wird gespeichert */
			TreeNode PreviousNode = treeView1.SelectedNode;

			/* Axis-Fenster Position */
			SaveAxisPosition(1);
			// The three axis panels and three status windows are saved in turn, and each call
			// needs the holder set by its Load method.
			SaveAxisPosition(2);
			SaveAxisPosition(3);

			/* Status-Fenster Position */
			SaveStatusPosition(1);
			SaveStatusPosition(2);
			SaveStatusPosition(3);

			/* Window Eigenschaften */
			if ((int)WindowState == 0)
				SavePosition();

			/* Parameterzeilen des Treeview-Panels d.h. die in der ListView gewählte Ansicht */
			if (PreviousNode != null && PreviousNode.Parent != null && PreviousNode.Parent.Text == treeNodeSettings)
				ListViewColumnsSave();

			// SavePosition runs only when WindowState is 0 (Normal), so a minimized or maximized
			// window leaves the stored bounds unchanged. The list view columns are saved only when
			// the selected node's parent is the settings node. This final write also stores the
			// axis and status rows.
			IniDataSet.WriteXml(WorkingDirectory +"/settings.xml");
		}


		/// Handles a sub item click to start editing a parameter value for SDO's
		/// <param name="sender">The object that send the event</param>
		/// <param name="e">The arguments for the event that has happend</param>
		private void listView1_SubItemClicked(object sender, ListViewEx.SubItemEventArgs e)
		{
			// Rows whose text starts with "Axis" are editable in column 1. Rows with exactly nine
			// cells are editable only in columns 2 to 4, and each column is blocked when its axis
			// existence flag is 0.
			if (e.Item.Text.StartsWith("Axis") && e.SubItem == 1)
			{
				this.listView1.EditedItemIndex = e.Item.Index;
				this.listView1.StartEditing(this.textBox1, e.Item, e.SubItem);
			}
			// do not allow editing the cells that contain strings
			else if (e.Item.SubItems.Count == 9 && e.SubItem >= 2 &&  e.SubItem <= 4)
			{

				// Column 2 maps to axis 1, column 3 to axis 2 and column 4 to axis 3.
				switch (e.SubItem)
				{
					case 2:
						if (m_axis1_existance == 0)
							return;
						break;
					case 3:
						if (m_axis2_existance == 0)
							return;
						break;
					case 4:
						if (m_axis3_existance == 0)
							return;
						break;
					default:
						return;
				}



				// SubItemIndex is set only on this branch, and listView1_SubItemEndEditing turns
				// it into the device sub-index.
				this.listView1.EditedItemIndex = e.Item.Index;
				this.listView1.SubItemIndex = e.SubItem;
				this.listView1.StartEditing(this.textBox1, e.Item, e.SubItem);

			}
		}



		/// Event handler when sub item editing has ended
		/// <param name="sender">The object that send the event</param>
		/// <param name="e">The arguments for the event that has happend</param>
		private void listView1_SubItemEndEditing(object sender, ListViewEx.SubItemEndEditingEventArgs e)
		{
			// Parses the edited text, writes it to the device, reads the value back and shows what
			// the device reports. eventLock blocks re-entry while this runs, and each return path
			// shown resets it to 0.
			ListViewItem item;
			ListViewEx.ListViewEx lv = (ListViewEx.ListViewEx)sender;
			string sdo_adr;
			int parameter = 0;
			int ivalue = 0;
			int subitem = 0;
			int ResultCode;
			int charIndex;

			if (eventLock == 1)
				return;
			

			eventLock = 1;


			if (e.Cancel)
				eventLock = 0;
			else
			{
				// EditedItemIndex is the row chosen in listView1_SubItemClicked.
				item = lv.Items[lv.EditedItemIndex];

				/* liest Sdo-Nr ein */
				sdo_adr = item.SubItems[0].Text;					//Axis1: "I2 Operation display"
				// Only a row whose first cell is one prefix character followed by a bare integer
				// is a parameter written here; any other row (an "Axis" row) keeps the typed text.
				if (!System.Int32.TryParse(sdo_adr.Substring(1), out parameter))
				{
					eventLock = 0;
					return;
				}
				// The column becomes a sub-index by subtracting 1, for example column 2 (axis 1)
				// gives sub-index 1.
				subitem = lv.SubItemIndex - 1;



				try
				{
					// Input may be "#" plus binary digits, "0x" plus hex digits, or decimal, for
					// example "#101" gives 5 and "0x1F" gives 31.
					if (e.DisplayText.StartsWith("#"))
						ivalue = Convert.ToInt32(e.DisplayText.Substring(1),2);		// base 2
					else if (e.DisplayText.StartsWith("0x") == true)
						ivalue = int.Parse(e.DisplayText.Substring(2), System.Globalization.NumberStyles.HexNumber);
					else
						ivalue = System.Int32.Parse(e.DisplayText);

					/* Parameter Ascii */
					if (GetParaMeterFormat(parameter) == 0)
					{
						// For ASCII parameters the text is packed as up to four characters with
						// the lowest byte first, padded with spaces, even if it parsed as a
						// number. For example "AB" gives 0x20204241.
						ivalue =0;
						for (charIndex = 0; charIndex < 4; charIndex++)
							if (charIndex < e.DisplayText.Length)
								ivalue |= ((int)e.DisplayText[charIndex] << (8 * charIndex));
							else
								ivalue |= ((int)' ' << (8 * charIndex));
					}

				}
				catch (System.Exception)
				{
					/* Parameter Ascii */
					if (GetParaMeterFormat(parameter) == 0)
					{
						ivalue =0;
						for (charIndex = 0; charIndex < 4; charIndex++)
							if (charIndex < e.DisplayText.Length)
								ivalue |= ((int)e.DisplayText[charIndex] << (8 * charIndex));
							else
								ivalue |= ((int)' ' << (8 * charIndex));
					}
					else
					{
						// For a numeric parameter whose text does not parse (including empty
						// text), nothing is written. A message is shown and the cell is reset to
						// the value read from the device.
						Main_request_focus = true;
						SdoMessage(12, parameter);
						ResultCode = sd.Read((byte)parameter, ref ivalue, (byte) subitem, (byte) 0);
						m_activity_indicator = 1;
						if (ResultCode == (int) SDOReturnValue.SDO_NOT_OK)
							DisconnectAndCleenup();
						else
							e.DisplayText = ivalue.ToString();

						eventLock = 0;
						return;
					}
				}

				// Parameters 0xA2 and 0xE8 call Write with an extra argument of 6000, and every
				// other parameter uses the four-argument overload.
				switch (parameter)
				{
					// Trace/Measuring functions
					case 0xA2:	// Trace name
					case 0xE8:	// Measurement Name
						ResultCode = sd.Write((byte) parameter, ivalue, (byte) subitem, (byte) 0, 6000);
						break;
					default:
						ResultCode = sd.Write((byte) parameter, ivalue, (byte) subitem, (byte) 0);
						break;
				}
				// An error code is reduced to a message number: divide by 1000, negate, then keep
				// the low four bits. For example -5000 gives 5. The value is still read back
				// afterwards.
				if (ResultCode <= -8)
				{
					ResultCode /= 1000;
					ResultCode *= -1;
					ResultCode &= 0xF;

					Main_request_focus = true;
					SdoMessage(ResultCode, parameter);
				}

				// Parameter 0xE0 calls Read with an extra argument of 8000.
				switch(parameter)
				{
					// Trace/Measuring functions
					case 0xE0:
						ResultCode = sd.Read((byte) parameter, ref ivalue, (byte) subitem, (byte) 0, 8000);
						break;
					default:
						ResultCode = sd.Read((byte) parameter, ref ivalue, (byte) subitem, (byte) 0);
						break;
				}
				// Only a successful read updates the cell. Afterwards, SDO_NOT_OK disconnects, and
				// any other result requests a status refresh.
				if (ResultCode >= 0)
				{
					// Stands for alive between the Point-To-Point communication
					m_activity_indicator = 1;

					if (GetParaMeterFormat(parameter) > 0)
						if (item.Text.StartsWith("Axis"))
							e.DisplayText = ivalue.ToString("d");
						else	
							e.DisplayText = ivalue.ToString();

					/* Parameter Ascii */
					else
					{
						// Unpacks the four bytes lowest first, which reverses the packing done
						// before the write.
						char character = (char) (ivalue & 0xFF);
						string sivalue = new string(character, 1);
						character = (char) ((ivalue >> 8) & 0xFF);
						sivalue += character;
						character = (char) ((ivalue >> 16) & 0xFF);
						sivalue += character;
						character = (char) ((ivalue >> 24) & 0xFF);
						sivalue += character;
						e.DisplayText = sivalue;
					}
				}

				// Sdo control
				if (ResultCode == (int) SDOReturnValue.SDO_NOT_OK)
					DisconnectAndCleenup();
				else
					Request_status_Refresh();


				// The lock is released only after the write, read and status handling are
				// complete.
				eventLock = 0;
			}
		}






		/// <summary>
		/// Managed components are disposed only when disposing is true, and the base form is
		/// disposed in every case.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
				if (components != null) 
					components.Dispose();

			base.Dispose( disposing );
		}



	}
}
