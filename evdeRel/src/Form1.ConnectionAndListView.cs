/*
 * Handles the toolbar's connect and disconnect buttons for a drive reached through the sd link,
 * and fills the form from what the drive reports: axis names and presence, the navigation tree,
 * parameter group nodes and the per-axis status labels. A connect opens the link and checks the
 * drive mode, stopping in a boot-loader view when the drive reports one. Otherwise it reads type
 * registers per axis, builds the tree from ParDataSet and then calls Request_status_Refresh. The
 * eventLock field keeps a second button event out while one runs, and the handler re-enters itself
 * with the lock cleared to chain a disconnect and a reconnect. The m_axisN_existance flags set
 * here decide which axes the status refresh and the error-history table use, and listView1's
 * column widths are saved before its columns are rebuilt and loaded after.
 */
#define IBOOT2_FEC
#define BOOT_AND_SUART
using System;
using System.Drawing;
using System.Threading;
using System.Windows.Forms;
using System.Data;
using System.Xml.Serialization;
using Microsoft.Win32;
using driveLibUart;

namespace evdeRel
{
	public partial class Form1 : System.Windows.Forms.Form
	{
		/// <summary>
		/// Dispatches on the clicked button; any other button only passes through the lock. Several
		/// paths return early, leaving the UI in a boot-loader, offline or disconnected state.
		/// </summary>
		private void toolBar1_ButtonClick(object sender, System.Windows.Forms.ToolBarButtonClickEventArgs e)
		{
			int interface_present = 0;
			int drive_mode = 0;
			int aktiv_value;
			int return_value;
			int sub_index;
			System.Windows.Forms.TreeNode TreeNodeDrive = treeView1.Nodes[0];

			// A click that arrives while a connect is still running is dropped;
			// Application.DoEvents below can let such a click through.
			if (eventLock == 1)
				return;

			eventLock = 1;
			if (e.Button == connect) {

				progressBar1.Value = 0;
				// Fifteen steps leave room for the increments made during the connect; the bar is
				// set back to zero at the end.
				progressBar1.Maximum = 15;
				progressBar1.Step = 1;
				progressBar1.Visible = true;

				// An already connected link is left as it is.
				if (sd.status == (int)DriveStatus.REPLY_CONNECTED)
				{
					eventLock = 0;
					return;
				}

				try
				{
					// Copies the offline choice into the link before connecting; if that throws,
					// the form falls back to online mode.
					sd.offline = IsOffline;
				}
				catch
				{
					IsOffline = 0;
				}

				Application.DoEvents();
				// Status polling stays off while the connect and the register reads below use the
				// link. It is turned back on only for a normal drive or on disconnect.
				drive_status_pooling_disable = 1;

				return_value = sd.Connect(sd.interfaceName);
				Application.DoEvents();

				// Zero means the link opened. All three axes are presumed present until the
				// device-type reads below show otherwise.
				if (return_value == 0) {
					m_axis1_existance = 1;
					m_axis2_existance = 1;
					m_axis3_existance = 1;

					label1.ForeColor = SystemColors.ControlText;
					label2.ForeColor = SystemColors.ControlText;
					label3.ForeColor = SystemColors.ControlText;

					// The status text index is 1 online and 2 offline.
					statusBarPanel1.Text = GetIniString("statusBarPanel1", "STATUS_BAR", 1+IsOffline);
					statusBarPanel1.Icon = System.Drawing.Icon.FromHandle(((System.Drawing.Bitmap)(notify_imagelist.Images[1])).GetHicon());

					// Check interface typ
					RegistryKey rk1, rk2;

					// Finds the SERIALCOMM entry whose value is the chosen port name. A device
					// path starting with \Device\USBSER marks a USB link (interface_type 1); any
					// other path marks a plain serial link (0). If no entry matches, or the
					// machine has no serial port map, interface_type keeps its previous value.
					rk1 = Registry.LocalMachine.OpenSubKey("Hardware");
					rk2 = rk1?.OpenSubKey("DEVICEMAP");
					rk1?.Close();
					rk1 = rk2?.OpenSubKey("SERIALCOMM");
					rk2?.Close();
					string[] subkeys1 = rk1 == null ? new string[0] : rk1.GetValueNames();
					for (sub_index = 0; sub_index < subkeys1.Length; ++sub_index)
						if (rk1.GetValue(subkeys1[sub_index]).ToString().CompareTo(sd.interfaceName) == 0)
							if (subkeys1[sub_index].StartsWith(@"\Device\USBSER"))
								interface_type = 1;
							else
								interface_type = 0;
					rk1?.Close();

					return_value = 0;
				} else {
					// On failure the user may choose offline mode. The handler then calls itself
					// for a disconnect and then for a connect with IsOffline set, clearing
					// eventLock before each call so the guard at the top lets it through.
					if (MessageBox.Show(GetIniString("OFFLINE_MESSAGE", "MSGBOX"), GetIniString("OFFLINE_WINDOW", "MSGBOX"), MessageBoxButtons.OKCancel) == DialogResult.OK) {
						ToolBarButtonClickEventArgs ea = new ToolBarButtonClickEventArgs(disconnect);
						eventLock = 0;
						toolBar1_ButtonClick(sender, ea);
						eventLock = 1;
						IsOffline = 1;
						ToolBarButtonClickEventArgs ea2 = new ToolBarButtonClickEventArgs(connect);
						eventLock = 0;
						toolBar1_ButtonClick(sender, ea2);
						return;
					} else {
						// Cancel restores the disconnected look, with an empty Drive root node for
						// the next attempt.
						this.IsOffline = 0;
						sd.Disconnect();
						this.label1.ForeColor = SystemColors.ControlDark;
						this.label2.ForeColor = SystemColors.ControlDark;
						this.label3.ForeColor = SystemColors.ControlDark;
						drive_status_pooling_disable = 0;
						treeView1.Nodes.Clear();
						System.Windows.Forms.TreeNode TreeNodeDrive2 = new System.Windows.Forms.TreeNode("Drive", 0, 0);
						treeView1.Nodes.Add(TreeNodeDrive2);
						progressBar1.Value = 0;
						progressBar1_Check();
						eventLock = 0;
						return;
					}
				}
				// Register 0xE0 of axis 1 gives the drive mode, and a value outside 1 to 3 is read
				// once more. Modes 2 and 3 end the connect in a boot-loader view; any other value
				// goes on with a normal connect.
				return_value = sd.Read((byte)0xE0, ref drive_mode, 1, 0);
				if (drive_mode > 3 || drive_mode < 1) {
					return_value = sd.Read((byte)0xE0, ref drive_mode, 1, 0);
				}

				m_activity_indicator = 1;
				if (drive_mode == 2)
				{
					connect2boot = 0;
					this.label2.ForeColor = SystemColors.ControlDark;
					this.label3.ForeColor = SystemColors.ControlDark;
					treeView1.Nodes.Clear();
					System.Windows.Forms.TreeNode TreeNodeDrive2 = new System.Windows.Forms.TreeNode("Drive", 0, 0);
					treeView1.Nodes.Add(TreeNodeDrive2);
					progressBar1.Value = 0;
					progressBar1_Check();
					statusBarPanel1.Text = GetIniString("BOOTLOADER", "STATUS_BAR");
					drive_status_pooling_disable = 1;
					eventLock = 0;
					return;
				}
				else if (drive_mode == 3)
				{
					// On the first pass, mode 3 triggers a disconnect, waits
					// FIRMWARE_REBOOT_TIMEOUT milliseconds and reconnects with connect2boot set.
					// If the drive still reports mode 3 on that second run, the SSI boot-loader
					// view is shown and connect2boot is cleared for the next time.
					if (connect2boot == 0) {
						ToolBarButtonClickEventArgs ea = new ToolBarButtonClickEventArgs(disconnect);
						eventLock = 0;
						toolBar1_ButtonClick(sender, ea);
						eventLock = 1;
						Thread.Sleep(GetIniParamI("FIRMWARE_REBOOT_TIMEOUT"));
						connect2boot = 1;
						ToolBarButtonClickEventArgs ea2 = new ToolBarButtonClickEventArgs(connect);
						eventLock = 0;
						toolBar1_ButtonClick(sender, ea2);
						eventLock = 0;
						return;
					} else {
						connect2boot = 0;
						this.label2.ForeColor = SystemColors.ControlDark;
						this.label3.ForeColor = SystemColors.ControlDark;
						treeView1.Nodes.Clear();
						System.Windows.Forms.TreeNode TreeNodeDrive2 = new System.Windows.Forms.TreeNode("Drive", 0, 0);
						treeView1.Nodes.Add(TreeNodeDrive2);
						progressBar1.Value = 0;
						progressBar1_Check();
						statusBarPanel1.Text = GetIniString("SSIBOOTLOADER", "STATUS_BAR");
						drive_status_pooling_disable = 1;
						eventLock = 0;
						return;
					}
				}

				// From here a normal drive is assumed and status polling resumes.
				drive_status_pooling_disable = 0;

				// Load language ...., which also resets the axis names the drive may replace below
				LoadStrings();

				//drive device type
				string str1 = "";
				sub_index = 0;
				// Each axis name is built from up to three 4-character words, read from registers
				// 0x6C, 0x6D and 0x6E and joined in that order. A failed read, zero or 0x20202020
				// adds nothing, and if none of the three adds anything, the name set by
				// LoadStrings stays.
				return_value = sd.Read(0x6C, ref sub_index, 1, 0);
				m_activity_indicator = 1;
				if (return_value >= 0 && sub_index != (0x20202020) && sub_index != 0) str1 = Int2String(sub_index);
				// evdeRel - using errorNumber return;
				if (return_value <= -1000) {
					return_value /= 1000;
					return_value *= (-1);
					return_value &= 0xF;
				}
				if (return_value == 11) {
					this.label1.ForeColor = SystemColors.ControlDark;
					m_axis1_existance = 0;
				} else m_axis1_existance = 1;
				// Only the 0x6C read decides whether the axis is present; this read and the next
				// one only extend the name.
				return_value = sd.Read(0x6D, ref sub_index, 1, 0);
				m_activity_indicator = 1;
				if (return_value >= 0 && sub_index != (0x20202020) && sub_index != 0)
					if (str1.Length > 0) str1 += Int2String(sub_index);
					else str1 = Int2String(sub_index);

				return_value = sd.Read(0x6E, ref sub_index, 1, 0);
				m_activity_indicator = 1;
				if (return_value >= 0 && sub_index != (0x20202020) && sub_index != 0)
					if (str1.Length > 0) str1 += Int2String(sub_index);
					else str1 = Int2String(sub_index);

				if (str1.Length > 0) m_axis1_string = str1;

				str1 = "";
				// Axis 2 goes through the same steps as axis 1.
				return_value = sd.Read(0x6C, ref sub_index, 2, 0);
				m_activity_indicator = 1;
				if (return_value >= 0 && sub_index != (0x20202020) && sub_index != 0) str1 = Int2String(sub_index);
				// evdeRel - using errorNumber return;
				if (return_value <= -1000) {
					return_value /= 1000;
					return_value *= (-1);
					return_value &= 0xF;
				}
				if (return_value == 11) {
					this.label2.ForeColor = SystemColors.ControlDark;
					m_axis2_existance = 0;
				} else m_axis2_existance = 1;
				return_value = sd.Read(0x6D, ref sub_index, 2, 0);
				m_activity_indicator = 1;
				if (return_value >= 0 && sub_index != (0x20202020) && sub_index != 0)
					if (str1.Length > 0) str1 += Int2String(sub_index);
					else str1 = Int2String(sub_index);

				return_value = sd.Read(0x6E, ref sub_index, 2, 0);
				m_activity_indicator = 1;
				if (return_value >= 0 && sub_index != (0x20202020) && sub_index != 0)
					if (str1.Length > 0) str1 += Int2String(sub_index);
					else str1 = Int2String(sub_index);

				if (str1.Length > 0) m_axis2_string = str1;

				//drive device type
				str1 = "";
				// Axis 3 goes through the same steps.
				return_value = sd.Read(0x6C, ref sub_index, 3, 0);
				m_activity_indicator = 1;
				if (return_value >= 0 && sub_index != (0x20202020) && sub_index != 0) str1 = Int2String(sub_index);
				// evdeRel - using errorNumber return;
				if (return_value <= -1000) {
					return_value /= 1000;
					return_value *= (-1);
					return_value &= 0xF;
				}
				if (return_value == 11) {
					m_axis3_existance = 0;
					this.label3.ForeColor = SystemColors.ControlDark;
				} else m_axis3_existance = 1;
				return_value = sd.Read(0x6D, ref sub_index, 3, 0);
				m_activity_indicator = 1;
				if (return_value >= 0 && sub_index != (0x20202020) && sub_index != 0)
					if (str1.Length > 0) str1 += Int2String(sub_index);
					else str1 = Int2String(sub_index);

				return_value = sd.Read(0x6E, ref sub_index, 3, 0);
				m_activity_indicator = 1;
				if (return_value >= 0 && sub_index != (0x20202020) && sub_index != 0)
					if (str1.Length > 0) str1 += Int2String(sub_index);
					else str1 = Int2String(sub_index);

				if (str1.Length > 0) m_axis3_string = str1;

				label1.Text = m_axis1_string;
				label2.Text = m_axis2_string;
				label3.Text = m_axis3_string;

				// Toolbars of absent axes are left as they were; DisconnectAndCleenup is what
				// disables them.
				if (m_axis1_existance == 1) toolBar2.Enabled = true;
				if (m_axis2_existance == 1) toolBar5.Enabled = true;
				if (m_axis3_existance == 1) toolBar6.Enabled = true;


				//Set variable for sdrive.interface exsistance
				return_value = sd.Read(0xA0, ref sub_index, 1, 0);
				m_activity_indicator = 1;
				sdrive_interface_exsistance = 0;
				// A successful 0xA0 read marks the interface as present. It also sets
				// interface_present to 1, which later promotes Aktiv "6" parameters to "1".
				if (return_value <= -1000) {
					return_value /= 1000;
					return_value *= (-1);
					return_value &= 0xF;
				} else {
					interface_present = 1;
					sdrive_interface_exsistance = 1;
				}

				// Register 0xA4 decides whether menuItem39 is usable: an error return at or below
				// -1000 disables it.
				return_value = sd.Read(0xA4, ref sub_index, 1, 0);
				m_activity_indicator = 1;
				if (return_value <= -1000) {
					return_value /= 1000;
					return_value *= (-1);
					return_value &= 0xF;
					menuItem39.Enabled = false;
				} else {
					menuItem39.Enabled = true;
				}
				// cc is the image index of each fixed node and is advanced even when a node is
				// skipped, so every node type keeps its own image: settings 1, service 2, charting
				// 3, monitoring 4, terminal 5 and memory view 6.
				int cc = 1;
				progressBar1.Increment(1);
				progressBar1_Check();
				Application.DoEvents();
				OtreeNodeSettings = new TreeNode(treeNodeSettings, cc, cc);
				cc++;
				TreeNodeDrive.Nodes.Add(OtreeNodeSettings);
				// The service node appears only online and when its text is longer than four
				// characters; the same length test gates the error-history node below.
				if ((treeNodeService.Length>4) && (IsOffline==0)) {
					OtreeNodeService = new TreeNode(treeNodeService, cc, cc);
					TreeNodeDrive.Nodes.Add(OtreeNodeService);
				}
				cc++;
				OtreeNodeCharting = new TreeNode(treeNodeCharting, cc, cc);
				TreeNodeDrive.Nodes.Add(OtreeNodeCharting);
				cc++;
				if (IsOffline == 0) {
					OtreeNodeMonitoring = new TreeNode(treeNodeMonitoring, cc, cc);
					TreeNodeDrive.Nodes.Add(OtreeNodeMonitoring);
				}
				cc++;
				if (IsOffline == 0) {
					OtreeNodeTerminal = new TreeNode(treeNodeTerminal, cc, cc);
					TreeNodeDrive.Nodes.Add(OtreeNodeTerminal);
				}
				cc++;
				if (IsOffline == 0)
					TreeNodeDrive.Nodes.Add(new TreeNode(treeNodeMemoriview, cc, cc));
				if ((IsOffline == 0) && (treeNodeErrorHistory.Length>4)) {
					return_value = sd.Read(0xBC, ref sub_index, 1, 0);
					// The error-history node, with image 10, is added only when register 0xBC
					// reads above this threshold. RefreshErrorHistory checks the same value before
					// reading the history.
					if (sub_index > 1981091867) {
						OtreeNodeErrorHistory = new TreeNode(treeNodeErrorHistory, 10, 10);
						TreeNodeDrive.Nodes.Add(OtreeNodeErrorHistory);
					}
				}
				treeView1.ExpandAll();
				// ParDataSet is loaded only now, after the fixed nodes exist, so the group nodes
				// added below come after them.
				LoadSDOStruct(ParameterFile);
				evdeRel.XML_files.SDOParSet ds = ParDataSet;

				// Group nodes are added under the first child of treeView1.TopNode, not under the
				// local root captured at the start.
				TreeNodeDrive = treeView1.TopNode.Nodes[0];
				foreach (evdeRel.XML_files.SDOParSet.SDOParElRow drAboutParameter in ds.SDOParEl)
				{
					// With the interface present, Aktiv "6" rows are rewritten to "1" in
					// ParDataSet itself, so later readers of the data set see them as plain active
					// rows. A non-numeric Aktiv counts as 0 and is left unchanged.
					if (interface_present == 1)
					{
						try
						{
							aktiv_value = Int32.Parse(drAboutParameter.Aktiv);
						}
						catch (Exception)
						{
							aktiv_value = 0;
						}
						if (aktiv_value == 6)
							drAboutParameter.Aktiv = "1";
					}

					// compare with the last group node
					sub_index = TreeNodeDrive.Nodes.Count;
					if (sub_index > 0) {
						if ((drAboutParameter.Gruppe != TreeNodeDrive.Nodes[sub_index - 1].Text) && (drAboutParameter["Gruppe"].ToString().Length > 3))
							if (drAboutParameter.Aktiv == "1" || drAboutParameter.Aktiv == "5" || (sdrive_interface_exsistance == 1 && (drAboutParameter.Aktiv == "10" || drAboutParameter.Aktiv == "8" || drAboutParameter.Aktiv == "6"))) {
								System.Windows.Forms.TreeNode TreeNodeGroup = new System.Windows.Forms.TreeNode(drAboutParameter["Gruppe"].ToString(), 7, 7);
								TreeNodeDrive.Nodes.Add(TreeNodeGroup);
							}
					} else if (drAboutParameter["Gruppe"].ToString().Length > 3) {
						if (drAboutParameter.Aktiv == "1" || drAboutParameter.Aktiv == "5" || (sdrive_interface_exsistance == 1 && (drAboutParameter.Aktiv == "10" || drAboutParameter.Aktiv == "8" || drAboutParameter.Aktiv == "6"))) {
							System.Windows.Forms.TreeNode TreeNodeGroup = new System.Windows.Forms.TreeNode(drAboutParameter["Gruppe"].ToString(), 7, 7);
							TreeNodeDrive.Nodes.Add(TreeNodeGroup);
						}
					}
				}
				progressBar1.Increment(1);
				progressBar1_Check();
				Application.DoEvents();

				int drive_value = 0;
				// The replies from registers 0x01 to 0x03, 0xC8, 0xC6 and 0xBB are not used, so these
				// reads only give the drive a request.
				sd.Read(0x01, ref drive_value, 1, 0);
				m_activity_indicator = 1;
				progressBar1.Increment(1);
				progressBar1_Check();
				sd.Read(0x02, ref drive_value, 1, 0);
				m_activity_indicator = 1;
				progressBar1.Increment(1);
				progressBar1_Check();
				sd.Read(0x03, ref drive_value, 1, 0);
				m_activity_indicator = 1;
				progressBar1.Increment(1);
				progressBar1_Check();
				progressBar1.Increment(1);
				sd.Read(0xC8, ref drive_value, 1, 0);
				progressBar1.Increment(1);
				sd.Read(0xC6, ref drive_value, 1, 0);
				progressBar1.Increment(1);
				sd.Read(0xBB, ref drive_value, 1, 0);
				progressBar1.Increment(1);
				m_activity_indicator = 1;
				// Fills the per-axis status labels now that axis presence is known.
				Request_status_Refresh();
				progressBar1.Increment(1);
				progressBar1.Value = 0;
				progressBar1_Check();
			} else if (e.Button == disconnect) {
				// Disconnect clears offline mode, then runs treeView1_AfterSelect with no event
				// data to refresh the view.
				IsOffline = 0;
				DisconnectAndCleenup();
				eventLock = 0;
				treeView1_AfterSelect(sender, null);
				return;
			}
			eventLock = 0;
		}

		/// <summary>
		/// Returns the form to its unconnected state: axis toolbars disabled and unpushed, link
		/// closed, polling back on, and tree children, labels, tooltips, combos, list and
		/// description cleared. Request_status_Refresh calls it when a read fails.
		/// </summary>
		public void DisconnectAndCleenup()
		{
			System.Windows.Forms.TreeNode TreeNodeDrive = treeView1.Nodes[0];
			toolBar2.Enabled = false;
			toolBar5.Enabled = false;
			toolBar6.Enabled = false;
			drive_enable.Pushed = false;
			drive_enable2.Pushed = false;
			drive_enable3.Pushed = false;
			drive_enable.ImageIndex = 3;
			drive_enable2.ImageIndex = 3;
			drive_enable3.ImageIndex = 3;
			sd.Disconnect();
			drive_status_pooling_disable = 0;
			// Only the children of the first root node are removed; the root stays for the next
			// connect to fill.
			TreeNodeDrive.Nodes.Clear();
			toolTip1.SetToolTip(label6, "");
			toolTip1.SetToolTip(label7, "");
			toolTip1.SetToolTip(label8, "");
			statusBarPanel1.Text = GetIniString("statusBarPanel1", "STATUS_BAR", 0);
			statusBarPanel1.Icon = System.Drawing.Icon.FromHandle(((System.Drawing.Bitmap)(notify_imagelist.Images[0])).GetHicon());
			label6.Text = GetIniString("statusBarStatus", "STATUS_BAR", 0);
			label7.Text = GetIniString("statusBarStatus", "STATUS_BAR", 0);
			label8.Text = GetIniString("statusBarStatus", "STATUS_BAR", 0);
			comboBox1.Enabled = false;
			comboBox2.Enabled = false;
			comboBox3.Enabled = false;
			progressBar1.Value = 0;
			progressBar1_Check();
			// ListView.Clear also removes the columns, so the next view must rebuild them.
			listView1.Clear();
			richTextBox1.Clear();
		}

		private void listView1_KeyPress(object sender, System.Windows.Forms.KeyPressEventArgs e)
		{
		}
		
		/// <summary>
		/// With exactly one item selected, the text of its second column names the help page for
		/// the list, tree and text box. The item text after its first character gives the parameter
		/// number whose description fills richTextBox1; "x12" gives 12, and text that does not
		/// parse leaves the box empty.
		/// </summary>
		private void listView1_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			if (listView1.SelectedItems.Count == 1) {
				ListViewItem mySelectedItem = listView1.SelectedItems[0];
				helpProvider1.SetHelpKeyword(listView1, mySelectedItem.SubItems[1].Text + ".HTML");
				helpProvider1.SetHelpKeyword(treeView1, mySelectedItem.SubItems[1].Text + ".HTML");
				helpProvider1.SetHelpKeyword(textBox1, mySelectedItem.SubItems[1].Text + ".HTML");

				// show parameter description for GLOBAL parameter
				richTextBox1.Clear();
				try
				{
					richTextBox1.AppendText(GetParaMeterDescription(Int32.Parse(mySelectedItem.Text.Substring(1))));
				} catch(Exception) {
				}
			}
		}

		private void ListViewClick(Object sender, System.EventArgs e)
		{
		}

		/// <summary>
		/// A click on the monitoring, charting or terminal node, matched by its text, selects the
		/// stored node and calls treeView1_AfterSelect directly. The view is therefore rebuilt even
		/// when the node was already selected.
		/// </summary>
		private void treeView1_MouseUp(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			TreeNode theNode = treeView1.GetNodeAt(e.X, e.Y);

			if (theNode == null)
				return;

			if (theNode.Text == treeNodeMonitoring)
			{
				treeView1.SelectedNode = OtreeNodeMonitoring;
				treeView1_AfterSelect(sender, null);
			}
			if (theNode.Text == treeNodeCharting)
			{
				treeView1.SelectedNode = OtreeNodeCharting;
				treeView1_AfterSelect(sender, null);
			}
			if (theNode.Text == treeNodeTerminal)
			{
				treeView1.SelectedNode = OtreeNodeTerminal;
				treeView1_AfterSelect(sender, null);
			}
		}

		private void treeView1_Click(object sender, System.EventArgs e)
		{

		}

		/// <summary>
		/// Stores listView1's column widths in IniDataSet and settings.xml, then clears the list.
		/// Nine columns means the parameter view and uses the PARA_COLUMN_SIZE keys; any other
		/// count goes to the error-history keys.
		/// </summary>
		private void ListViewColumnsSave()
		{
			ListView lvSender = this.listView1;
			if (listView1.Columns.Count != 9) {
				ListViewColumnsSaveErrorHistory();	// Error history
			} else {
				int i;
				int j;
				if (lvSender.Columns.Count > 3) {
					for (i = 0; i < lvSender.Columns.Count; i++) {
						// write coumn size to initialisation file
						evdeRel.XML_files.NewDataSet.element1Row iniRow = GetIniParamRow("PARA_COLUMN_SIZE" + i.ToString());
						if (iniRow == null)
							iniRow = IniDataSet.element1.Newelement1Row();
						j = lvSender.Columns[i].Width;
						iniRow.Value = "empty";
						iniRow.IniParameterName = "PARA_COLUMN_SIZE" + i.ToString();
						iniRow.Groupe = "INTERFACE";
						// ValueI 1 marks the stored width as valid, because ListViewColumnsLoad
						// reads ValueF only when ValueI is above zero.
						iniRow.ValueI = 1;
						iniRow.ValueF = j;

						// A row that was not found is new and still detached, so it is added once;
						// rows that were found are updated in place.
						if (iniRow.RowState == System.Data.DataRowState.Detached)
							IniDataSet.element1.Addelement1Row(iniRow);
					}
					IniDataSet.WriteXml(WorkingDirectory + "/settings.xml");
				}
			}
			lvSender.Clear();
		}

		/// <summary>
		/// Applies saved widths to columns that already exist, so it must run after they are built;
		/// columns without a stored row keep their default width.
		/// </summary>
		private void ListViewColumnsLoad()
		{
			ListView lvSender = this.listView1;
			if (listView1.Columns.Count != 9) 
				ListViewColumnsLoadErrorHistory();	// error history
			else {
				for (int i = 0; i < lvSender.Columns.Count; i++) {
					// read coulmn size from initialisation file
					if (GetIniParamI("PARA_COLUMN_SIZE" + i.ToString()) > 0) {
						lvSender.Columns[i].Width = (int) GetIniParamF("PARA_COLUMN_SIZE" + i.ToString());
					}
				}
			}
		}

		/// <summary>
		/// Same save for the error-history layout. A list with three columns or fewer saves nothing
		/// but is still cleared.
		/// </summary>
		private void ListViewColumnsSaveErrorHistory()
		{
			// Error History
			ListView lvSender = this.listView1;
			if (lvSender.Columns.Count > 3) {
				for (int i = 0; i < lvSender.Columns.Count; i++) {
					// write coumn size to initialisation file
					evdeRel.XML_files.NewDataSet.element1Row iniRow = GetIniParamRow("PARA_COLUMN_SIZE_ERROR_HISTORY" + i.ToString());
					if (iniRow == null)
						iniRow = IniDataSet.element1.Newelement1Row();
					int j = lvSender.Columns[i].Width;
					iniRow.Value = "empty";
					iniRow.IniParameterName = "PARA_COLUMN_SIZE_ERROR_HISTORY" + i.ToString();
					iniRow.Groupe = "INTERFACE";
					iniRow.ValueI = 1;
					iniRow.ValueF = j;

					if (iniRow.RowState == System.Data.DataRowState.Detached)
						IniDataSet.element1.Addelement1Row(iniRow);
				}
				IniDataSet.WriteXml(WorkingDirectory + "/settings.xml");
			}
			lvSender.Clear();
		}

		private void ListViewColumnsLoadErrorHistory()
		{
			ListView lvSender = this.listView1;
			for (int i = 0; i < lvSender.Columns.Count; i++) {
				// read coulmn size from initialisation file
				if (GetIniParamI("PARA_COLUMN_SIZE_ERROR_HISTORY" + i.ToString()) > 0) {
					lvSender.Columns[i].Width = (int) GetIniParamF("PARA_COLUMN_SIZE_ERROR_HISTORY" + i.ToString());
				}
			}
		}

		/// <summary>
		/// Builds the error-history table: a block of five columns for each present axis plus a
		/// closing 300-pixel column, then eleven rows read from history slots 0x200 to 0x20A.
		/// Nothing happens if register 0xBC fails or reads at or below the threshold also used for
		/// the tree node.
		/// </summary>
		private void RefreshErrorHistory()
		{
			int[] axis = { 0, 0, 0, 0 };
			int[] axis_offset = { 0, 0, 0 };
			int return_value;
			int axis_count;
			int value = 0;
			int i;
			int k;
			int axis_number;
			string strValue;
			ListViewItem lvtemp;
			return_value = sd.Read(0xBC, ref value, 1, 0);
			if (return_value < 0 || value <= 1981091867) return;
			helpProvider1.SetHelpKeyword(listView1, "");
			helpProvider1.SetHelpKeyword(treeView1, "");
			helpProvider1.SetHelpKeyword(textBox1, "");
			// The save picks its key set by the column count of the list still shown, not by the
			// edit mode.
			Edit_mode = (int) EditMode.REPORTS;
			ListViewColumnsSave();

			listView1.Visible = false;
			listView1.View = System.Windows.Forms.View.Details;
			// Each present axis adds a 10-pixel spacer and its name, time, status and error
			// columns, and its number goes into the next free slot of axis. With axes 1 and 3
			// present, axis becomes {1, 3, 0, 0}, and the zero ends the loop below. One, two or
			// three axes give 6, 11 or 16 columns, never nine, so ListViewColumnsLoad takes the
			// error-history keys.
			axis_count = 0;
			if (m_axis1_existance == 1) {
				listView1.Columns.Add("", 10, HorizontalAlignment.Right);
				listView1.Columns.Add(m_axis1_string, 100, HorizontalAlignment.Right);
				strValue = GetIniString("ErrorHistory_Time1", "MAIN");
				// A missing language entry falls back to the built-in English header.
				if (strValue == null) strValue = "Time";
				listView1.Columns.Add(strValue, 100, HorizontalAlignment.Right);
				strValue = GetIniString("ErrorHistory_Status1", "MAIN");
				if (strValue == null) strValue = "I-STATUS";
				listView1.Columns.Add(strValue, 100, HorizontalAlignment.Right);
				strValue = GetIniString("ErrorHistory_Derror1", "MAIN");
				if (strValue == null) strValue = "I-DERROR";
				listView1.Columns.Add(strValue, 100, HorizontalAlignment.Right);

				axis[axis_count] = 1;
				axis_count += 1;
			}
			if (m_axis2_existance == 1) {
				listView1.Columns.Add("", 10, HorizontalAlignment.Right);
				listView1.Columns.Add(m_axis2_string, 100, HorizontalAlignment.Right);
				strValue = GetIniString("ErrorHistory_Time2", "MAIN");
				if (strValue == null) strValue = "Time";
				listView1.Columns.Add(strValue, 100, HorizontalAlignment.Right);
				strValue = GetIniString("ErrorHistory_Status2", "MAIN");
				if (strValue == null) strValue = "I-STATUS";
				listView1.Columns.Add(strValue, 100, HorizontalAlignment.Right);
				strValue = GetIniString("ErrorHistory_Derror2", "MAIN");
				if (strValue == null) strValue = "I-DERROR";
				listView1.Columns.Add(strValue, 100, HorizontalAlignment.Right);

				axis[axis_count] = 2;
				axis_count += 1;
			}
			if (m_axis3_existance == 1) {
				listView1.Columns.Add("", 10, HorizontalAlignment.Right);
				listView1.Columns.Add(m_axis3_string, 100, HorizontalAlignment.Right);
				strValue = GetIniString("ErrorHistory_Time3", "MAIN");
				if (strValue == null) strValue = "Time";
				listView1.Columns.Add(strValue, 100, HorizontalAlignment.Right);
				strValue = GetIniString("ErrorHistory_Status3", "MAIN");
				if (strValue == null) strValue = "I-STATUS";
				listView1.Columns.Add(strValue, 100, HorizontalAlignment.Right);
				strValue = GetIniString("ErrorHistory_Derror3", "MAIN");
				if (strValue == null) strValue = "I-DERROR";
				listView1.Columns.Add(strValue, 100, HorizontalAlignment.Right);

				axis[axis_count] = 3;
				axis_count += 1;
			}
			listView1.Columns.Add("", 300, HorizontalAlignment.Right);

			ListViewColumnsLoad();
			listView1.Visible = true;

			progressBar1.Value = 0;
			progressBar1.Maximum = 30;
			progressBar1.Step = 1;
			progressBar1.Visible = true;
			axis_count = 0;
			// Each row holds one history slot for every present axis, with subitems in column
			// order. The item text fills axis 1's spacer and a grey struck-out cell fills each
			// later spacer. Then come the name, time, status and error cells, and finally one
			// empty cell for the closing column.
			for (i = 0x200; i < 0x200 + 11; i++) {
				lvtemp = new ListViewItem("");
				lvtemp.UseItemStyleForSubItems = false;
				k = 0;
				axis_number = axis[k];
				while (axis_number > 0) {
					if (k > 0) {
						lvtemp.SubItems.Add("", Color.LightGray, lvtemp.BackColor, new System.Drawing.Font("Arial", 8, System.Drawing.FontStyle.Strikeout));
					}

					// Write stack pointer
					sd.Write(0xF9, i, (byte)axis_number, 0);
					// 0xFB is read after 0xF9 has been set to slot i, and gives that slot's time
					// value, or zero for an empty slot.
					return_value = sd.Read(0xFB, ref value, (byte)axis_number, 0);

					lvtemp.SubItems.Add("", Color.Blue, Color.WhiteSmoke, new System.Drawing.Font("Arial", 8, System.Drawing.FontStyle.Regular));
					// Slot 0x200 is the current-time row. Only the first listed axis shows its
					// time, labelled with ErrorHistory_Time_akt, and the value is kept in
					// axis_offset[0]; other axes get blank cells.
					if (i == 0x200) {
						if (k == 0) {
							axis_offset[k] = value; // Write to time mem
							lvtemp.SubItems.Add(sec2hour(value), Color.Blue, Color.WhiteSmoke, new System.Drawing.Font("Arial", 8, System.Drawing.FontStyle.Bold));
							lvtemp.SubItems.Add(GetIniString("ErrorHistory_Time_akt", "MAIN"), Color.Blue, Color.WhiteSmoke, new System.Drawing.Font("Arial", 8, System.Drawing.FontStyle.Bold));
						}
						else {
							lvtemp.SubItems.Add("", Color.Black, Color.WhiteSmoke, new System.Drawing.Font("Arial", 8, System.Drawing.FontStyle.Regular));
							lvtemp.SubItems.Add("", Color.Black, Color.WhiteSmoke, new System.Drawing.Font("Arial", 8, System.Drawing.FontStyle.Regular));
						}
						lvtemp.SubItems.Add("", Color.Black, Color.WhiteSmoke, new System.Drawing.Font("Arial", 8, System.Drawing.FontStyle.Regular));
					} 
					else {
						// A zero time marks an empty slot, which shows dashes. Otherwise the
						// status (0xFC) and error number (0xFD) are read for the same slot and
						// axis.
						if (value == 0) {
							lvtemp.SubItems.Add("-", Color.Black, Color.WhiteSmoke, new System.Drawing.Font("Arial", 8, System.Drawing.FontStyle.Regular));
							lvtemp.SubItems.Add("-", Color.Black, Color.WhiteSmoke, new System.Drawing.Font("Arial", 8, System.Drawing.FontStyle.Regular));
							lvtemp.SubItems.Add("-", Color.Black, Color.WhiteSmoke, new System.Drawing.Font("Arial", 8, System.Drawing.FontStyle.Regular));
						} 
						else {
							lvtemp.SubItems.Add(sec2hour(value), Color.Black, Color.WhiteSmoke, new System.Drawing.Font("Arial", 8, System.Drawing.FontStyle.Regular));
							// read error status
							return_value = sd.Read(0xFC, ref value, (byte)axis_number, 0);
							lvtemp.SubItems.Add(value.ToString(), Color.Black, Color.WhiteSmoke, new System.Drawing.Font("Arial", 8, System.Drawing.FontStyle.Regular));
							// read error number
							return_value = sd.Read(0xFD, ref value, (byte)axis_number, 0);
							lvtemp.SubItems.Add(value.ToString(), Color.Black, Color.WhiteSmoke, new System.Drawing.Font("Arial", 8, System.Drawing.FontStyle.Regular));
						}
					}
					progressBar1.Increment(1);
					progressBar1_Check();
					Application.DoEvents();
					// axis has four slots, so k can reach the terminating zero even when all three
					// axes are present.
					k++; axis_number = axis[k];
				}

				lvtemp.SubItems.Add("", Color.Blue, lvtemp.BackColor, new System.Drawing.Font("Arial", 8, System.Drawing.FontStyle.Regular));

				listView1.Items.Add(lvtemp);
			}
			progressBar1.Value = 0;
			progressBar1_Check();
		}

		/// <summary>
		/// The four bytes of v as characters, low byte first, the same unpacking as the "4 Char"
		/// cells of RefreshParameters. 0x41424344 gives "DCBA".
		/// </summary>
		public string Int2String(int v)
		{
			string str = "";
			for (int i = 0; i < 4; i++)
				str += (char)((v >> (8 * i)) & 0xFF);
			return str;
		}

		/// <summary>
		/// Reads I-STATUS and I-DERROR of every present axis into its status label and tooltip and
		/// enables the axis' mode combo again. Offline there is no drive to ask, so nothing is
		/// read. A failed link ends in DisconnectAndCleenup, as in the other readers.
		/// </summary>
		public void Request_status_Refresh()
		{
			if (IsOffline == 1)
				return;
			// Parameter numbers are looked up by name and cast to the byte register index that
			// sd.Read takes.
			int status_par = GetParamNumber("I-STATUS");
			int error_par = GetParamNumber("I-DERROR");
			int[] existance = { m_axis1_existance, m_axis2_existance, m_axis3_existance };
			System.Windows.Forms.Label[] labels = { label6, label7, label8 };
			ComboBox[] combos = { comboBox1, comboBox2, comboBox3 };
			for (int i = 0; i < 3; i++)
			{
				if (existance[i] != 1)
					continue;
				int status = 0;
				int error = 0;
				// A failed status read skips the error read. On either failure the return below
				// leaves any later axes unread.
				int res = sd.Read((byte)status_par, ref status, (byte)(i + 1), 0);
				if (res != (int) SDOReturnValue.SDO_NOT_OK)
					res = sd.Read((byte)error_par, ref error, (byte)(i + 1), 0);
				m_activity_indicator = 1;
				if (res == (int) SDOReturnValue.SDO_NOT_OK)
				{
					DisconnectAndCleenup();
					return;
				}
				// Error 0 shows text index 1; any other value shows text index 2 followed by the
				// number.
				if (error == 0)
					labels[i].Text = GetIniString("statusBarStatus", "STATUS_BAR", 1);
				else
					labels[i].Text = GetIniString("statusBarStatus", "STATUS_BAR", 2) + error.ToString();
				// Same text as the status cells of the error history get in listView1_MouseMove.
				string text;
				// The tooltip lists each set bit with its I-STATUS text: status 5 gives "STATUS:
				// 5(0x5)", followed by lines for Bit0 and Bit2.
				if (status == 0)
					text = GetIniString("I-STATUS", 99);
				else
				{
					text = "STATUS: " + status.ToString() + "(0x" + status.ToString("x") + ")";
					for (int bit = 0; bit < 32; bit++)
						if ((status & (1 << bit)) > 0)
							text = text + "\n\rBit" + bit.ToString() + ": " + GetIniString("I-STATUS", bit);
				}
				toolTip1.SetToolTip(labels[i], text);
				// The mode combo is enabled only for an axis that answered both reads.
				combos[i].Enabled = true;
			}
		}
	}
}
