/*
 * Handles the main form's chart capture, menu commands, timers and list-view tooltips. ChartStart
 * reads the chart settings from the INI data, packs them into integers and writes them to the
 * drive through sd, then starts Chart_wait_trigger, which polls the drive until a capture is ready
 * and then previews or refreshes the chart. Most drive-touching handlers share the eventLock
 * guard: each returns at once if it is set, and must clear it on every exit path. The
 * *_request_focus flags are set here and consumed by deleyed_focus_Tick, and m_activity_indicator
 * lets DrivePresenceTick skip a status poll while other drive traffic is happening.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Threading;
using driveLibUart;

namespace evdeRel {
    public partial class Form1 : System.Windows.Forms.Form {
        public void ChartStart(object sender, EventArgs e) {
            string[] keys = { "CHARTChannel1", "CHARTChannel2", "CHARTChannel3", "CHART_Triger_value" };
            string name;
            int settings, number;
            byte triggerAxis = 1;
            if (eventLock == 1) return ;
            eventLock = 1;
            // Capture is switched off (code 250, value 0) before any channel or trigger settings
            // are written, and is switched back on with value 1 only after all of them are sent.
            sd.Write((byte)250, 0, (byte)1, (byte)0);
            for (byte axis = 1; axis <= 3; ++axis) {
                // Each key whose axis number equals the current axis adds one byte to settings.
                // Key i goes in byte i, so channels 1 to 3 and the trigger source can all be
                // mapped to one axis. Numbers 5, 7, 9 and 3 would give 0x03090705.
                settings = 0;
                // channels 1..3 and the trigger source, one byte each
                for (int i = 0; i < 4; ++i) {
                    if (GetIniParamI(keys[i]) != axis) continue;
                    // An axis that does not exist aborts the whole start, so eventLock must be
                    // cleared here or every later guarded handler would return at once.
                    if ((axis == 2 && m_axis2_existance == 0) || (axis == 3 && m_axis3_existance == 0)) {
                        Multiview_request_focus = true;
                        SdoMessage(11, 246);
                        eventLock = 0;
                        return ;
                    }
                    if (i == 3) triggerAxis = axis;
                    name = GetIniParamS(keys[i]);
                    if (name.StartsWith("_OFF_")) continue;
                    number = GetParamNumber(name);
                    // Key 0 assigns the whole number without a mask, which also clears anything
                    // left from the previous axis. Later keys are masked to their own byte.
                    if (i == 0) settings = number;
                    else settings |= (int)(((long)number << (8 * i)) & (0xffL << (8 * i)));
                }
                sd.Write((byte)246, settings, axis, (byte)0);
            }
            // The trigger level goes to triggerAxis, which stays 1 unless the trigger-source key
            // matched a later axis in the loop above.
            settings = GetIniParamI("CHART_Triger_level");
            sd.Write((byte)247, settings, triggerAxis, (byte)0);
            // Bit 0 holds the polarity (0 only for "negative"). Bit 1 is set when the trigger
            // source is switched off.
            if (GetIniParamS("CHART_Triger_polarity") == "negative") settings = 0; else settings = 1;
            if (GetIniParamS("CHART_Triger_value").StartsWith("_OFF")) settings |= 2;
            int timeBase = GetIniParamI("CHART_Time_base");
            int nPoints = ChartGetnPoints(timeBase);
            // Bits 8 to 15 hold the time base, shifted up by one from 10 upward. For example, 9 is
            // sent as 9 and 12 as 13.
            if (timeBase >= 10) settings |= ((timeBase + 1) << 8) & 0xff00;
            else settings |= (timeBase << 8) & 0xff00;
            // Bits 16 and up hold a start offset from 512, minus the pre-trigger share of nPoints.
            // With nPoints 400, case 2 gives 312. Case 0 is fixed at 511, and any other value
            // leaves these bits zero.
            switch (GetIniParamI("CHART_Triger_point")) {
            case 0:
                settings |= 511 << 16;
                break;
            case 1:
                settings |= (512 - nPoints / 4) << 16;
                break;
            case 2:
                settings |= (512 - nPoints / 2) << 16;
                break;
            case 3:
                settings |= (512 - nPoints * 3 / 4) << 16;
                break;
            case 4:
                settings |= (512 - nPoints) << 16;
                break;
            }
            sd.Write((byte)248, settings, triggerAxis, (byte)0);
            sd.Write((byte)249, 0, (byte)1, (byte)0);
            sd.Write((byte)250, 1, (byte)1, (byte)0);
            statusBarPanel1.Text = GetIniString("WAIT_TRIGGER", "CHART", 0);
            Chart_wait_trigger.Start();
            eventLock = 0;
        }
        private void Chart_wait_trigger_Tick(object sender, EventArgs e) {
            int state = 0;
            if (eventLock == 1) return ;
            eventLock = 1;
            // State 1 means the capture is ready. States 2 and 3 only change the status text, and
            // any other state changes nothing, so the timer keeps polling.
            sd.Read((byte)254, ref state, (byte)1, (byte)0);
            // Marks drive traffic so the next DrivePresenceTick skips its status poll.
            m_activity_indicator = 1;
            if (state == 1) {
                statusBarPanel1.Text = GetIniString("WAIT_TRIGGER", "CHART", 3);
                Chart_wait_trigger.Stop();
                // The lock is released before ChartPreview or ChartRefresh is called, so it is not
                // held while they run.
                eventLock = 0;
                if (GetIniParamI("CHART_AUTO_PREVIEW") > 0) ChartPreview(sender, null);
                else ChartRefresh(sender, null);
            } else {
                if (state == 2) statusBarPanel1.Text = GetIniString("WAIT_TRIGGER", "CHART", 1);
                else if (state == 3) statusBarPanel1.Text = GetIniString("WAIT_TRIGGER", "CHART", 2);
                eventLock = 0;
            }
        }
        public void StopTrigger() {
            if (eventLock == 1) return ;
            eventLock = 1;
            Chart_wait_trigger.Stop();
            sd.Write((byte)250, 0, (byte)1, (byte)0);
            // The status text index is 1 plus IsOffline.
            statusBarPanel1.Text = GetIniString("statusBarPanel1", "STATUS_BAR", 1 + IsOffline);
            eventLock = 0;
        }
        private void menuItem14_Click(object sender, EventArgs e) {
            // Menu items like this one reuse the toolbar handlers by building the click arguments
            // for the matching button.
            Edit_toolbar_buttonClick(sender, new ToolBarButtonClickEventArgs(Refresh_));
        }
        private void menuItem27_Click(object sender, EventArgs e) {
            if (MultiView != null) MultiView.Focus();
        }
        private void deleyed_focus_Tick(object sender, EventArgs e) {
            // Works as a one-shot timer. The requests are handled in the order main form,
            // multiview, monitor, terminal, and each flag is cleared before use. The terminal also
            // gets its command line activated.
            deleyed_focus.Stop();
            if (Main_request_focus) {
                Main_request_focus = false;
                base.Focus();
            }
            if (Multiview_request_focus) {
                Multiview_request_focus = false;
                if (MultiView != null) MultiView.Focus();
            }
            if (MonitorView_request_focus) {
                MonitorView_request_focus = false;
                if (MonitorView != null) MonitorView.Focus();
            }
            if (TerminalView_request_focus) {
                TerminalView_request_focus = false;
                if (TerminalView != null) {
                    TerminalView.Focus();
                    TerminalView.CommandLine();
                }
            }
        }
        private void menuItem28_Click(object sender, EventArgs e) {
            FirmwareToolbar_ButtonClick(sender, new ToolBarButtonClickEventArgs(FlashProgram));
        }
        private void menuItem32_Click(object sender, EventArgs e) {
            Help.ShowHelp(this, HelpFile);
        }
        private void menuItem33_Click(object sender, EventArgs e) {
            Help.ShowHelp(this, HelpAppFile);
        }
        private void menuItem30_Click(object sender, EventArgs e) {
            base.Close();
        }
        private void menuItem34_Click(object sender, EventArgs e) {
            listView1.FitToPage = true;
            listView1.Print();
        }
        private void printDocument1_PrintPage(object sender, System.Drawing.Printing.PrintPageEventArgs e) {
            Bitmap bitmap;
            // The bitmap is created at the list view's size and then disposed along with the
            // graphics.
            Graphics graphics = listView1.CreateGraphics();
            Size size = listView1.Size;
            bitmap = new Bitmap(size.Width, size.Height, graphics);
            bitmap.Dispose();
            graphics.Dispose();
        }
        private void Form1_Load(object sender, EventArgs e) {
            this.Text = GetIniString("form", "MAIN");
            // Restores the main form's position first, then axis panels 1 to 3, then status panels
            // 1 to 3.
            LoadPosition();
            LoadAxisPosition(1);
            LoadAxisPosition(2);
            LoadAxisPosition(3);
            LoadStatusPosition(1);
            LoadStatusPosition(2);
            LoadStatusPosition(3);
            chart_point_size = GetIniParamF("CHART_POINT_SIZE");
        }
        private void menuItem5_Click(object sender, EventArgs e) {
            toolBar1_ButtonClick(sender, new ToolBarButtonClickEventArgs(connect));
        }
        private void progressBar1_Check() {
            // Shows the wait cursor whenever the progress bar is above zero.
            if (progressBar1.Value > 0) APPWaitCursor(); else APPDefaultCursor();
        }
        private void listView1_MouseHover(object sender, EventArgs e) {
        }
        private void listView1_MouseMove(object sender, MouseEventArgs e) {
            ListViewItem item;
            // Finds the column under the mouse. Cells that do not parse as an integer clear the
            // tooltip.
            int column = listView1.GetSubItemAt(e.X, e.Y, out item);
            if (item != null) {
                string text = item.SubItems[column].Text;
                int value;
                try {
                    value = int.Parse(text);
                }
                catch (Exception) {
                    toolTip1.SetToolTip(listView1, "");
                    return ;
                }
                // For rows whose text starts with "P", columns 2 to 4 show the value in binary and
                // hex. For example, 10 gives "#1010", a new line, then "0xa". A negative value
                // goes through its 32-bit hex form, so -1 shows 32 ones.
                if (column >= 2 && column <= 4 && item.Text.StartsWith("P")) {
                    text = item.SubItems[column].Text;
                    try {
                        value = int.Parse(text);
                    }
                    catch (Exception) {
                        toolTip1.SetToolTip(listView1, "");
                        return ;
                    }
                    text = value.ToString("x");
                    text = "#" + Convert.ToString(Convert.ToInt32(text, 16), 2) + "\n\r";
                    text = text + "0x" + value.ToString("x");
                    toolTip1.SetToolTip(listView1, text);
                    return ;
                }
                // In the error history view, columns repeat in groups of five (2/7/12, 3/8/13,
                // 4/9/14). Only the time and status columns get text, and any parse failure clears
                // the tooltip.
                if (treeView1.SelectedNode.Text == treeNodeErrorHistory) {
                    try {
                        if (column == 2 || column == 7 || column == 12) {
                            toolTip1.SetToolTip(listView1, GetIniString("ErrorHistory_Time_enabled", "MAIN"));
                            return ;
                        }
                        if (column == 3 || column == 8 || column == 13) {
                            text = item.SubItems[column].Text;
                            value = int.Parse(text);
                            // A status of 0 uses entry 99. Otherwise each set bit adds its own
                            // line. For example, 5 gives "STATUS: 5(0x5)" followed by lines for
                            // Bit0 and Bit2.
                            if (value == 0) text = GetIniString("I-STATUS", 99);
                            else {
                                text = "STATUS: " + value.ToString() + "(0x" + value.ToString("x") + ")";
                                for (int bit = 0; bit < 32; bit++) {
                                    // Each set bit adds one line.
                                    if ((value & (1 << bit)) != 0)
                                        text = text + "\n\rBit" + bit.ToString() + ": " + GetIniString("I-STATUS", bit);
                                }
                            }
                            toolTip1.SetToolTip(listView1, text);
                            return ;
                        }
                        if (column == 4 || column == 9 || column == 14) {
                            text = item.SubItems[column].Text;
                            value = int.Parse(text);
                            toolTip1.SetToolTip(listView1, "");
                            return ;
                        }
                        toolTip1.SetToolTip(listView1, "");
                    }
                    catch (Exception) {
                        toolTip1.SetToolTip(listView1, "");
                        return ;
                    }
                    return ;
                }
            }
            toolTip1.SetToolTip(listView1, "");
        }
        private void menuItem36_Click(object sender, EventArgs e) {
            listView1.FitToPage = true;
            listView1.PageSetup();
        }
        private void menuItem35_Click(object sender, EventArgs e) {
            listView1.FitToPage = true;
            listView1.PrintPreview();
        }
        private void progressBar1_Click(object sender, EventArgs e) {
        }
        private void treeView1_SizeChanged(object sender, EventArgs e) {
            try {
                // The usable width is clamped to 100 to 500 and split 70/30 between the two status
                // panels. For example, 300 gives 210 and 90, and the status bar gets 340. Any
                // exception is swallowed, leaving whatever widths were already set.
                int width = treeView1.Width - toolBarManager.GetHolder(statusBar1).DockPadding.Left;
                if (width < 100) width = 100;
                if (width > 500) width = 500;
                statusBarPanel1.Width = (int)(width * 0.7);
                statusBarPanel2.Width = (int)(width * 0.3);
                statusBar1.Width = width + 40;
                toolBarManager.GetHolder(progressBar1).Width = width + toolBarManager.GetHolder(progressBar1).DockPadding.Left;
                toolBarManager.GetHolder(statusBar1).Width = width + toolBarManager.GetHolder(statusBar1).DockPadding.Left;
            }
            catch (Exception) {
            }
        }
        private void DrivePresenceTick(object sender, EventArgs e) {
            int polling = GetIniParamI("DRIVE_STATUS_POLLING");
            // Polls status only when connected, when polling is enabled in the INI data, when it
            // is not paused by a save or restore, and when no other drive access happened since
            // the last tick. The indicator is then reset for the next interval.
            if (sd.status == (int)DriveStatus.REPLY_CONNECTED && polling == 1 && drive_status_pooling_disable == 0 && m_activity_indicator == 0) Request_status_Refresh();
            m_activity_indicator = 0;
        }
        private void menuItem38_Click(object sender, EventArgs e) {
            if (m_AboutBox != null) {
                // Each click shows a new clone of the stored about box, and the field keeps only
                // the most recent clone.
                m_AboutBoxClone = (Form)ControlFactory.CloneCtrl(m_AboutBox);
                m_AboutBoxClone.Show();
            }
        }
        private void gp_timer_Elapsed(object sender, System.Timers.ElapsedEventArgs e) {
            // Only sets a flag for other code to read.
            gp_elapsed = 1;
        }
        private void menuItem40_Click(object sender, EventArgs e) {
            int result;
            string st = GetIniString("PARAMETERS_SAVED", "MSGBOX", 1);
            if (eventLock == 1) return ;
            eventLock = 1;
            // Status polling is paused for the whole save, including the reconnect, and resumed
            // before the result is shown.
            drive_status_pooling_disable = 1;
            request_parameter_refresh = 0;
            // Code 162 with value 1 is sent with an 8000 timeout. For interface type 1, the link
            // is dropped after 200 ms, the handler waits the configured reboot time, then
            // reconnects to the same interface name. Other interface types just wait.
            result = sd.Write((byte)162, 1, (byte)1, (byte)0, 8000);
            if (interface_type == 1) {
                Thread.Sleep(200);
                sd.Disconnect();
            }
            Thread.Sleep(GetIniParamI("FIRMWARE_REBOOT_TIMEOUT"));
            if (interface_type == 1) sd.Connect(sd.interfaceName);
            drive_status_pooling_disable = 0;
            // Results of -8 or lower carry an error code: divide by 1000, negate, keep 4 bits. For
            // example, -3005 gives 3 and -12000 gives 12, while -8 truncates to 0.
            if (result <= -8) {
                result /= 1000;
                result *= -1;
                result &= 15;
                Multiview_request_focus = true;
                SdoMessage(result, 162);
            } else {
                Main_request_focus = true;
                MessageBox.Show(st, " ", MessageBoxButtons.OK, MessageBoxIcon.Information, MessageBoxDefaultButton.Button2, MessageBoxOptions.DefaultDesktopOnly);
            }
            eventLock = 0;
        }
        private void menuItem41_Click(object sender, EventArgs e) {
            if (eventLock == 1) return ;
            eventLock = 1;
            DialogResult answer;
            int result;
            string st = GetIniString("ARE_YOU_SHOURE", "MSGBOX", 2);
            answer = MessageBox.Show(st, " ", MessageBoxButtons.OKCancel, MessageBoxIcon.Question, MessageBoxDefaultButton.Button2, MessageBoxOptions.DefaultDesktopOnly);
            // Cancel only releases the lock. OK runs the same sequence as saving, but with value
            // 2.
            if (answer == DialogResult.Cancel) eventLock = 0;
            else {
                drive_status_pooling_disable = 1;
                request_parameter_refresh = 0;
                result = sd.Write((byte)162, 2, (byte)1, (byte)0, 8000);
                if (interface_type == 1) {
                    Thread.Sleep(200);
                    sd.Disconnect();
                }
                Thread.Sleep(GetIniParamI("FIRMWARE_REBOOT_TIMEOUT"));
                if (interface_type == 1) sd.Connect(sd.interfaceName);
                drive_status_pooling_disable = 0;
                st = GetIniString("PARAMETERS_RESTORED", "MSGBOX", 1);
                if (result <= -8) {
                    result /= 1000;
                    result *= -1;
                    result &= 15;
                    Main_request_focus = true;
                    SdoMessage(result, 162);
                } else {
                    Main_request_focus = true;
                    MessageBox.Show(st, " ", MessageBoxButtons.OK, MessageBoxIcon.Information, MessageBoxDefaultButton.Button2, MessageBoxOptions.DefaultDesktopOnly);
                }
                eventLock = 0;
            }
        }
        public string GetVersion() {
            return "1.20";
        }
        private void label7_Click(object sender, EventArgs e) {
        }
        private void panelAxis1_Paint(object sender, PaintEventArgs e) {
        }
        private void menuItem6_Click_1(object sender, EventArgs e) {
            toolBar1_ButtonClick(sender, new ToolBarButtonClickEventArgs(disconnect));
        }
        private void label1_Click(object sender, EventArgs e) {
        }
        private string sec2hour(int sec) {
            // Splits seconds into zero-padded hours, minutes and seconds. For example, 3725 gives
            // "01:02:05", and hours above 99 print more digits.
            int hours = sec / 60 / 60;
            int minutes = (sec - hours * 60 * 60) / 60;
            int seconds = sec - hours * 60 * 60 - minutes * 60;
            return hours.ToString("00") + ":" + minutes.ToString("00") + ":" + seconds.ToString("00");
        }
    }
}
