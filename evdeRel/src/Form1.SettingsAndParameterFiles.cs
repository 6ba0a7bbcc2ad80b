/*
 * Handles the main window's settings dialogs, the saving and loading of drive parameters, the
 * drive's mode-switch commands and the opening of the chart, terminal and monitor windows. Saving
 * reads each parameter of the axes picked in paraSaveDlg from sd and writes either a text file of
 * name/value lines under K-AXIS headers or an XML save_load data set; the extension of the chosen
 * name decides which. Loading goes the other way: text lines or XML rows are written back with
 * sd.Write, and paraLoadDlg picks a target axis wherever the file leaves it open. The save, load
 * and mode-switch handlers use the shared eventLock field as a busy flag, so a second event
 * arriving meanwhile returns at once, and they clear it again when they finish. Long loops call
 * Application.DoEvents so the progress bar repaints while the UI thread does the work.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.IO;
using System.Threading;
using System.Globalization;
using ZedGraph;
using System.Drawing.Drawing2D;
using System.Security.Permissions;
using Microsoft.Win32;
using driveLibUart;


namespace evdeRel
{
	/// <summary>
	/// Summary description for Form1.
	/// </summary>
	public partial class Form1 : System.Windows.Forms.Form
	{
		/// <summary>
		/// Sends the comboBox3 choice to parameter 32 of axis 3. Only one digit is read, after an
		/// optional leading minus: an item starting "-2" writes -2, and one starting "3" writes 3.
		/// </summary>
		private void Axis3_Mode_Change(object sender, System.EventArgs e)
		{
            int errann=0;            
            // Only when request_critical_section is above 1 does this handler take eventLock and
            // return early if it is already held; otherwise it runs even while another handler
            // holds the lock.
            if (request_critical_section > 1)
            {               
                if (eventLock == 1)
                    return;
                eventLock = 1;
            }
            String s = comboBox3.SelectedItem.ToString();
            if (s[0] == '-')
            {
                int n = int.Parse(s.Substring(1, 1));
                errann = sd.Write(32, -n, 3, 0);
                // A return of -8 or less is an error. Dividing by 1000, negating and keeping the
                // low four bits gives the code passed to SdoMessage: -12034 gives -12, then 12,
                // then 12, while -21000 gives -21, then 21, then 5.
                if (errann <= -8)
                {
                    errann /= 1000;
                    errann *= -1;
                    errann &= 0x0f;
                    Main_request_focus = true;
                    SdoMessage(errann, 32);
                }
                else
                {
                    // On success the lock is released before the tree view is refreshed, and the
                    // selected node is reloaded through treeView1_AfterSelect only in normal edit
                    // mode with a parameter refresh requested.
                    if (request_critical_section > 1)
                        eventLock = 0;
                    if (Edit_mode == (int) EditMode.NORMAL && request_parameter_refresh == 1)
                        treeView1_AfterSelect(sender, null);
                }                
            }
            else
            {
                // Without a minus sign the first character is the digit. The error and success
                // handling repeat the branch above.
                int n = int.Parse(s.Substring(0, 1));               
                errann= sd.Write(32, n, 3, 0);
                if (errann <= -8)
                {
                    errann /= 1000;
                    errann *= -1;
                    errann &= 0x0f;
                    Main_request_focus = true;
                    SdoMessage(errann, 32);
                }
                else
                {
                    if (request_critical_section > 1)
                        eventLock = 0;
                    if (Edit_mode == (int) EditMode.NORMAL && request_parameter_refresh == 1)
                        treeView1_AfterSelect(sender, null);
                }
                
            }            
            // If the last selection is longer than two characters and starts with "G-", its
            // parameters are reloaded with RefreshParameters after the write.
            if (m_old_selection.Length > 2)
            {
                if (m_old_selection[0] == 'G' && m_old_selection[1] == '-')
                    RefreshParameters(m_old_selection);
            }              
            // Released here as well, which also covers the error paths, where the lock stayed held
            // until now.
            if (request_critical_section > 1)
                eventLock = 0;
           
		}

        /// <summary>
        /// Opens Form2. On OK, the communication interface name is reread from the ini settings,
        /// the drive is disconnected, and the main window's toolbars, combo boxes, tree, labels and
        /// status bar are returned to their disconnected state.
        /// </summary>
        private void GeneralSettings(object sender, System.EventArgs e)
        {                           
            TreeNode rootNode = this.treeView1.Nodes[0];
            Form2 Frm2 = new Form2(this);
            try
            {
                DialogResult tmp = Frm2.ShowDialog(); 
                if (tmp == DialogResult.OK)
                {
                    sd.interfaceName = GetIniParamS("Communication Interface");
                    this.statusBarPanel2.Text = sd.interfaceName;
                    this.toolBar2.Enabled = false;
                    this.toolBar5.Enabled = false;
                    this.toolBar6.Enabled = false;
                    // The new interface name is stored in sd before sd.Disconnect is called, so
                    // the next connection uses the new interface.
                    sd.Disconnect();
                    // Cleared to 0 here. The mode-switch handlers below set it to 1 before they
                    // disconnect.
                    drive_status_pooling_disable = 0;
                    // Only the children of the root node are removed, so the root itself survives
                    // for the next connection.
                    rootNode.Nodes.Clear();
                    toolTip1.SetToolTip(this.label6, "");
                    toolTip1.SetToolTip(this.label7, "");
                    toolTip1.SetToolTip(this.label8, "");
                    statusBarPanel1.Text = GetIniString("statusBarPanel1", "STATUS_BAR", 0);
                    // The status icon is built from the first image of notify_imagelist through
                    // its icon handle.
                    statusBarPanel1.Icon = System.Drawing.Icon.FromHandle(((System.Drawing.Bitmap)(this.notify_imagelist.Images[0])).GetHicon());                   
                    label6.Text = GetIniString("statusBarStatus", "STATUS_BAR", 0);
                    label7.Text = GetIniString("statusBarStatus", "STATUS_BAR", 0);
                    label8.Text = GetIniString("statusBarStatus", "STATUS_BAR", 0);
                    comboBox1.Enabled = false;
                    comboBox2.Enabled = false;
                    comboBox3.Enabled = false;
                    progressBar1.Value = 0;
                    this.progressBar1_Check();
                    // Called with a null event argument so the selected-node view follows the
                    // emptied tree.
                    this.treeView1_AfterSelect(sender, null); 
                }
                if (tmp == DialogResult.Cancel)
                {
                }
            }
            finally
            {
                // Form2 is disposed whatever the dialog returned or threw.
                if (Frm2 != null)
                    Frm2.Dispose();

            }
		}
		
		/// <summary>
		/// Both OK and Cancel repaint an open MultiView window. Any other dialog result leaves it
		/// as it is.
		/// </summary>
		public void ChartSettings(object sender, System.EventArgs e)
		{	
            using ( ChartSettings ChartSettingsFrm= new ChartSettings(this))
            {
                DialogResult tmp = ChartSettingsFrm.ShowDialog();
                if (tmp == DialogResult.OK)
                    if ( MultiView != null )
                        MultiView.Refresh ();
                if (tmp == DialogResult.Cancel)
                    if ( MultiView != null )
                        MultiView.Refresh ();
            }
		}

		private void MainFormChanged(object sender, System.EventArgs e)
		{

		}

		private void Form1_Paint(object sender, System.Windows.Forms.PaintEventArgs e)
		{

		}

		/// <summary>
		/// The monitor is restarted once the dialog closes, whatever its result, provided a
		/// MonitorView window exists.
		/// </summary>
		public void MonitoringSettings(object sender, System.EventArgs e)
		{
            using( MonitoringSettings MonitoringSettingsFrm = new MonitoringSettings(this))
            {
                DialogResult tmp = MonitoringSettingsFrm.ShowDialog();
                if (tmp == DialogResult.OK)
                {

                }
                if (tmp == DialogResult.Cancel)
                {

                }
                if ( MonitorView != null )
                    MonitorView.StartMonitor ();
            }
		}

		/// <summary>
		/// Writes the chosen axes' parameters to a text file, one block per axis, each block
		/// starting with a K-AXIS header. Parameters with activity code 2, or 8 when
		/// sdrive_interface_exsistance is 1, are written with a leading ';', so a text upload skips
		/// them. Codes 1 and 4, and 6 with that flag, are written as plain "name value" lines. Any
		/// other code writes nothing.
		/// </summary>
		private void SaveTextFile( String  filename )
		{
            int index;			
			int n;
            int AxisMask = 1;
            paraSaveDlg paraSaveDlg = new paraSaveDlg(this);
            int[] AxisExport = new int[3]{ 0, 0, 0 };

            try
            {
                // Cancel returns before the file is created. With checkBox4 checked, all three
                // axes are exported and AxisMask stays 1. Otherwise only the axes checked in
                // checkBox1 to checkBox3 are exported, and AxisMask becomes 0.
                if (paraSaveDlg.ShowDialog() == DialogResult.OK)
                    if (paraSaveDlg.paraSaveDlg_checkBox4.Checked == false)
                    {
                        AxisMask = 0;
                        if (paraSaveDlg.paraSaveDlg_checkBox1.Checked)
                            AxisExport[0] = 1;
                        if (paraSaveDlg.paraSaveDlg_checkBox2.Checked)
                            AxisExport[1] = 1;
                        if (paraSaveDlg.paraSaveDlg_checkBox3.Checked)
                            AxisExport[2] = 1;
                    }
                    else
                    {
                        AxisExport[0] = 1;
                        AxisExport[1] = 1;
                        AxisExport[2] = 1;
                    }
                else
                    return;
            }
            finally
            {
                // The dialog is disposed before the export starts, and also on the early return.
                paraSaveDlg.Dispose();
            }
			
			n=0;
			progressBar1.Value=0;
			progressBar1.Visible=true;
			// The maximum allows three ticks per parameter row, one for each possible axis.
			progressBar1.Maximum= ParDataSet.SDOParEl.Count*3;
			StreamWriter sw = new StreamWriter(filename,false);
			for(int j=1;j<=3;j++)
			{
                if (AxisExport[j - 1] != 1)
                    AxisExport[j - 1] = 0;
                else
                {
                    // With all axes chosen, the plain "K-AXIS 2" header makes a text upload write
                    // straight to axis 2. Otherwise ";K-AXIS 2" is written, followed by the
                    // m_axisN_string text, and a text upload then asks for the target axis and
                    // shows that text.
                    if (AxisMask == 1)
                        sw.WriteLine("K-AXIS " + j.ToString());
                    else
                        switch (j)
                        {
                            case 1:
                                sw.WriteLine(";K-AXIS " + j.ToString()+ " " + m_axis1_string);
                                break;
                            case 2:
                                sw.WriteLine(";K-AXIS " + j.ToString() + " " + m_axis2_string);
                                break;
                            case 3:
                                sw.WriteLine(";K-AXIS " + j.ToString() + " " + m_axis3_string);
                                break;
                        }
                foreach (evdeRel.XML_files.SDOParSet.SDOParElRow r in ParDataSet.SDOParEl)
                {
                    // The first character of Parameter_Number is dropped and the rest parsed, so a
                    // value "x12" gives 12. That number is cast to a byte as the parameter index
                    // for the read.
                    index = int.Parse(r.Parameter_Number.Substring(1));
                    // n holds the value read from axis j for this parameter, and that value is
                    // written to the file.
                    sd.Read((byte)index, ref n, (byte)j, 0);
                    m_activity_indicator = 1;
                    String t = GetParaMeterActivity(index);
                    int i;
                    // A non-numeric activity string falls back to 0, which writes no line.
                    try
                    {
                        i = int.Parse(t);
                    }
                    catch (Exception)
                    {
                        i = 0;
                    }
                    if (i == 2 || (sdrive_interface_exsistance == 1 && i == 8))
                            sw.WriteLine(";" + r._ASCII_Name + " " + n);
                    else
                        switch (i)
                        {
                            case 1:
                            case 4:
                                sw.WriteLine(r._ASCII_Name + " " + n);
                                break;
                            default:
                                if (sdrive_interface_exsistance == 1 && i == 6)
                                    sw.WriteLine(r._ASCII_Name + " " + n);
                                break;
                        }
					// Each written or skipped row advances the bar and pumps messages so the
					// window repaints during the reads.
					progressBar1.Increment(1);
                    this.progressBar1_Check();
					Application.DoEvents();
                }
            }
			}
			sw.Close();
            progressBar1.Value = 0;
            this.progressBar1_Check();
		}

		/// <summary>
		/// Saves the parameters. A name with the extension .xml (any case) goes to XML; any other
		/// name goes to the text format.
		/// </summary>
		private void SaveFile(object sender, System.EventArgs e)
		{
			// Returns at once if another handler holds eventLock. The not-connected branch, both
			// dialog cancels and both save paths clear it again.
			if( eventLock == 1 )
				return;
			eventLock = 1;
			int index;
			int n;
			int j;
            string filename = "tmp.xml";

			String warnung_text;

			// Saving needs a connected drive, because every saved value is read from it with
			// sd.Read.
			if( sd.status != (int)DriveStatus.REPLY_CONNECTED )
			{
				warnung_text = GetIniString("PLEASE_CONNECT_DRIVE", "MSGBOX");
				MessageBox.Show(warnung_text," ",MessageBoxButtons.OK,MessageBoxIcon.Stop,System.Windows.Forms.MessageBoxDefaultButton.Button1,System.Windows.Forms.MessageBoxOptions.DefaultDesktopOnly);
				eventLock = 0;
			}
			else
			{                
				// The text filter is preselected, but the extension of the chosen name decides the
				// format, not the filter.
				saveFileDialog1.Filter = "txt files (*.txt)|*.txt|xml files (*.xml)|*.xml|All files (*.*)|*.*";
                saveFileDialog1.FilterIndex = 1;
                saveFileDialog1.AddExtension = true;
                saveFileDialog1.Title = GetIniString("DOWNLOAD_PARAMETERS", "MSGBOX");
				if( saveFileDialog1.ShowDialog() == System.Windows.Forms.DialogResult.Cancel )							
					eventLock = 0; 
				else
				{
					filename = saveFileDialog1.FileName;
                    // Any extension other than .xml, in any case, goes to SaveTextFile, which asks
                    // for the axes itself.
                    if( !Path.GetExtension( filename ).Equals( ".xml", StringComparison.OrdinalIgnoreCase ) )
                    {
                        SaveTextFile( filename );
                        eventLock = 0;
                        return;
                    }
                       
					// The axes are chosen as in SaveTextFile. Here AxisMask becomes each row's
					// Index: 0 when all axes are saved and -1 for a chosen subset. UploadFile uses
					// that value to decide whether to ask for a target axis.
					int AxisMask = 1;
                    paraSaveDlg paraSaveDlg = new paraSaveDlg ( this );
                    int[] AxisExport = new int[3]{0, 0, 0};

                    try
                    {
                        if (paraSaveDlg.ShowDialog() == DialogResult.OK)
                            if (paraSaveDlg.paraSaveDlg_checkBox4.Checked == false)
                            {
                                AxisMask = 0;
                                if (paraSaveDlg.paraSaveDlg_checkBox1.Checked)
                                    AxisExport[0] = 1;
                                if (paraSaveDlg.paraSaveDlg_checkBox2.Checked)
                                    AxisExport[1] = 1;
                                if (paraSaveDlg.paraSaveDlg_checkBox3.Checked)
                                    AxisExport[2] = 1;
                            }
                            else
                            {                            
                                AxisExport[0] = 1;
                                AxisExport[1] = 1;
                                AxisExport[2] = 1;
                            }
                        else
                        {
                            eventLock = 0;
                            return;
                        } 
                    }
                    finally
                    {
                        paraSaveDlg.Dispose();
                    }
                        
					
					// A single FileEntry header row, with fixed values and today's date, is
					// written ahead of the parameter rows.
					evdeRel.XML_files.save_load  save_load = new evdeRel.XML_files.save_load();

					evdeRel.XML_files.save_load.FileEntryRow row1 = save_load.FileEntry.NewFileEntryRow();
					row1.DateTime = DateTime.Now.Date;
					row1.Comment = " ";
					row1.DriveName = "Drive 1.0";
					row1.TimeBase = 0.0;
					row1.TimeOffset = 0;
					row1.DataPoints = 0;
					row1.User = "Operator";
					row1.Channel1scaling = 1;
					row1.Channel2scaling = 1;
					row1.Channel3scaling = 1;
					row1.Channel1Offset = 0.0;
					row1.Channel2Offset = 0.0;
					row1.Channel3Offset = 0.0;
					save_load.FileEntry.AddFileEntryRow(row1);
			
					n=0;
					progressBar1.Value=0;
					progressBar1.Visible=true;
					// Here the bar counts parameter rows. All selected axes of a row are read
					// before the bar advances.
					progressBar1.Maximum= ParDataSet.SDOParEl.Count;
					foreach( evdeRel.XML_files.SDOParSet.SDOParElRow r in ParDataSet.SDOParEl )
					{
						for(j=1; j<=3 ;j++)
						{
                            if (AxisExport[j - 1] != 1)
                                AxisExport[j - 1] = 0;
                            else
                            {
                                // The parameter number is taken after the first character of
                                // Parameter_Number, as in SaveTextFile.
                                index = int.Parse(r.Parameter_Number.Substring(1));
                                sd.Read((byte)index, ref n, (byte)j, 0);
                                m_activity_indicator = 1;
                                String tmp2 = GetParaMeterActivity(index);
                                int i;
                                try
                                {
                                    i = int.Parse(tmp2);
                                }
                                catch (Exception)
                                {
                                    i = 0;
                                }
                                // Each kept row records the axis, the parameter number and the
                                // value read. UploadFile writes only rows with ForceUpload true.
                                evdeRel.XML_files.save_load.ParaEntryRow row = save_load.ParaEntry.NewParaEntryRow();
                                row.Axis = j;
                                if (AxisMask == 1)
                                    row.Index = 0;
                                else
                                    row.Index = -1;
                                row.PraNumber = index;
                                row.Value = n;
                                row.ForceUpload = true;
                                row.Channel = 0;
                                // Codes 2, and 8 when sdrive_interface_exsistance is 1, are stored
                                // with ForceUpload false; these are the rows SaveTextFile writes
                                // with a leading ';'. Codes 1 and 4, and 6 with the flag, are
                                // stored with ForceUpload true. Any other code adds no row.
                                if( i  == 2 || (sdrive_interface_exsistance == 1 && i == 8))
                                {
                                    row.ForceUpload = false;
                                    save_load.ParaEntry.AddParaEntryRow(row);
                                }
                                else
                                    switch (i)
                                    {
                                        case 1:
                                        case 4:
                                            row.ForceUpload = true;
                                            save_load.ParaEntry.AddParaEntryRow(row);
                                            break;
                                        default:
                                            if (sdrive_interface_exsistance == 1 && i == 6)
                                            {
                                                row.ForceUpload = true;
                                                save_load.ParaEntry.AddParaEntryRow(row);
                                            }
                                            break;
                                    }
							}
						}
						progressBar1.Increment(1);
						this.progressBar1_Check();
						Application.DoEvents();
					}
					progressBar1.Value=0;
					this.progressBar1_Check();
					
					// Nothing is written to disk until every selected axis of every parameter has
					// been read.
					save_load.WriteXml(filename);
					eventLock = 0;
				}
			}
           
		}
        /// <summary>
        /// Replays a text parameter file against the drive, one line at a time. Header lines choose
        /// the axis, kept in mode. DELAY lines pause, and MSGBOX lines show a message. While an
        /// axis is set, lines starting with ';' are skipped and any other line is parsed as a name
        /// and a value and written to that axis. The caller holds eventLock; the Abort and Cancel
        /// paths that end in the loop clear it themselves.
        /// </summary>
        private void UploadTextFile(String filename)
        {
            bool sending_active = false;
            bool go = false;
            int index, n;
            int err_un;
            int number;
            DialogResult dr;
            int i = 0;
            int j = 0;
            int mode = 0;
            string line;
            string part;
            // The separators are space, comma, period, colon and carriage return. They split
            // headers and parameter lines into words.
            String seperators = " ,.:";
            seperators += (char)13;
            char[] sep = seperators.ToCharArray();
            StreamReader sr = new StreamReader(filename);
            // A first pass only counts the lines to size the progress bar. The file is then
            // reopened for the pass that does the work.
            while (( part = sr.ReadLine() )!= null)
            { j++; }
            sr.Close();

            sr = new StreamReader(filename);
            progressBar1.Value = 0;
            progressBar1.Visible = true;
            progressBar1.Maximum = j;
             // sending_active marks that the first line has still to be checked for a header.
             sending_active= true;
            while ((line = sr.ReadLine()) != null)
            {
                part = line;
                i++;
                // The do-while runs once per line, or twice when the first line is not a header.
                // The first time it processes a made-up ";K-AXIS 1", which brings up the axis
                // prompt, and go makes the second pass process the line itself. A continue jumps
                // to the while (go) test, so it ends the line unless go is still set.
                do
                {
                    if (sending_active)
                    {
                        line = line.ToUpper();
                        // The header test runs on the uppercased text, but the original line is
                        // put back. It is then uppercased again below, like every other line.
                        if (line.StartsWith("K-AXIS") || line.StartsWith(";K-AXIS"))
                        {
                            line = part;
                            sending_active = false;
                        }
                        else
                        {
                            line = ";K-AXIS 1";
                            sending_active = false;
                            go = true;
                        }
                    }
                    else
                        if (go)
                    {
                        line = part;
                        go = false;
                    }
                    // From here on, all matching is on the uppercased line. Parameter names
                    // therefore match r._ASCII_Name only where that name is stored in upper case,
                    // and MSGBOX and header texts are shown in upper case.
                    line = line.ToUpper();

                    // Lines shorter than three characters, including empty ones, are skipped
                    // without advancing the bar.
                    if (line.Length < 3)
                        continue;

                    if (line.StartsWith("K-AXIS"))
                    {
                        // "K-AXIS 2" sets the axis without a prompt; text after the number is
                        // ignored.
                        mode = int.Parse(line.Substring(6).Split(sep, StringSplitOptions.RemoveEmptyEntries)[0]);
                        continue;
                    } 
                    // "DELAY 500" parses " 500" as 500, starts gp_timer with that interval and
                    // pumps messages until gp_elapsed is no longer 0. A number that does not parse
                    // skips the line.
                    if (line.StartsWith("DELAY"))
                    {
                        int tout = 0;
                        try { tout = int.Parse(line.Substring(5)); }
                        catch (Exception) { continue; }
                        gp_elapsed = 0;
                        gp_timer.Interval = tout;
                        gp_timer.Start();
                        while (gp_elapsed == 0) Application.DoEvents();
                        continue;
                    }
                    if (line.StartsWith("MSGBOX"))
                    {
                        // The message text starts at the eighth character, after "MSGBOX" and one
                        // separator.
                        MessageBox.Show(line.Substring(7), "Status ", MessageBoxButtons.OK, MessageBoxIcon.Information, System.Windows.Forms.MessageBoxDefaultButton.Button1, System.Windows.Forms.MessageBoxOptions.DefaultDesktopOnly);
                        continue;
                    } 

                    // A header with a leading ';' asks for the axis. ";K-AXIS 2 Feed" preselects
                    // axis 2, parsed from the two characters " 2", and shows "FEED", the text from
                    // the eleventh character on. ";K-AXIS" alone preselects axis 1. OK sets mode
                    // from the chosen radio button. Cancel sets mode to 0, so the next line brings
                    // up a prompt again.
                    if (line.StartsWith(";K-AXIS"))
                    {
                        if (line.Length > 7)
                            mode = int.Parse(line.Substring(7, 2));
                        else
                            mode = 1;
                        paraLoadDlg paraLoadDlg;
                        paraLoadDlg = new paraLoadDlg(this);
                        try
                        {
                            if (line.Length > 10)
                                paraLoadDlg.paraLoadDlg_message2.Text = line.Substring(10);
                            else
                                paraLoadDlg.paraLoadDlg_message2.Text = "";
                            if (mode == 2)
                                paraLoadDlg.paraLoadDlg_radioButton2.Checked = true;
                            else
                            {
                                if (mode == 3)
                                    paraLoadDlg.paraLoadDlg_radioButton3.Checked = true;
                                else
                                    paraLoadDlg.paraLoadDlg_radioButton1.Checked = true;
                            }

                            if (paraLoadDlg.ShowDialog() == DialogResult.OK)
                                if (paraLoadDlg.paraLoadDlg_radioButton1.Checked == true)
                                    mode = 1;
                                else
                                    if (paraLoadDlg.paraLoadDlg_radioButton2.Checked == true)
                                        mode = 2;
                                    else
                                        mode = 3;
                            else
                                mode = 0;
                        }
                        finally
                        {
                            if (paraLoadDlg != null)
                                paraLoadDlg.Dispose();
                        }
                        continue;
                    }                                        
                    // With an axis chosen, each line not starting with ';' is looked up among the
                    // SDOParEl rows by its first word.
                    if (mode > 0)
                    {
                        if (!line.StartsWith(";"))
                            {
                                index = 0;
                            // The search stops at the first row whose ASCII name equals the first
                            // word. A word for which IsPxxString returns 0 or more already matches
                            // at the first row, and that return value is used as the parameter
                            // number.
                            foreach (evdeRel.XML_files.SDOParSet.SDOParElRow r in ParDataSet.SDOParEl)
                            {
                                String[] words = line.Split(sep);
                                if (words[0] == r._ASCII_Name || IsPxxString(words[0]) >= 0)
                                {
                                    index = 1;
                                    try
                                    {
                                        if (IsPxxString(words[0]) >= 0)
                                            number = IsPxxString(words[0]);
                                        else
                                            number = int.Parse(r.Parameter_Number.Substring(1));
                                        // A value can be binary after '#' ("#101" is 5), hex after
                                        // 0X ("0X1F" is 31, and "0x" also works because the line
                                        // is uppercased) or decimal. A missing value or bad digits
                                        // throw into the catch below.
                                        if (words[1].StartsWith("#"))
                                            n = Convert.ToInt32(words[1].Substring(1), 2);
                                        else
                                            if (words[1].StartsWith("0X"))
                                                n = int.Parse(words[1].Substring(2), NumberStyles.HexNumber);
                                            else
                                                n = int.Parse(words[1]);

                                        // Parameter numbers 162, 224 and 232 use the write
                                        // overload with the extra 8000 argument, followed by a
                                        // pause of FIRMWARE_REBOOT_TIMEOUT from the ini settings.
                                        // The write repeats while SdoMessage returns Retry. Abort
                                        // ends the load with the file closed and eventLock
                                        // cleared.
                                        do
                                        {
                                            switch (number)
                                            {
                                                case 162:
                                                case 224:
                                                case 232:
                                                    err_un = sd.Write((byte)number, n, (byte)mode, 0, 8000);
                                                    Thread.Sleep (GetIniParamI ("FIRMWARE_REBOOT_TIMEOUT"));
                                                    break;
                                                default:
                                                    err_un = sd.Write((byte)number, n, (byte)mode, 0);
                                                    break;
                                            }
                                            
                                        // The error code is decoded as in Axis3_Mode_Change, and
                                        // the message adds i, the count of lines read so far.
                                        if (err_un <= -8)
                                        {
                                            err_un /= 1000;
                                            err_un *= -1;
                                            err_un &= 0x0f;
                                            Main_request_focus = true;
                                            dr = SdoMessage(err_un, number, true,GetIniString("PARAMETER_ERROR_VALUE", "MSGBOX") + i);
                                            if ( dr == DialogResult.Abort)
                                            {
                                                progressBar1.Value = 0;
                                                progressBar1_Check();
                                                eventLock = 0;
                                                sr.Close();
                                                return;
                                            }
                                        }
                                        else
                                            dr = DialogResult.OK;
                                        } while( dr == DialogResult.Retry );
                                    }
                                    catch (Exception)
                                    {
                                        // Reached on a missing value or a bad number. Abort ends
                                        // the load. Otherwise the line is skipped; since index is
                                        // already 1, no "unknown" message follows.
                                        String warnung_text = GetIniString("PARAMETER_ERROR_VALUE", "MSGBOX");                                        
                                        Main_request_focus = true;
                                        dr = SdoMessage(123, 123, true, warnung_text + i);
                                        if (dr == DialogResult.Abort)
                                        {
                                            progressBar1.Value = 0;
                                            progressBar1_Check();
                                            eventLock = 0;
                                            sr.Close();
                                            return;
                                        }
                                        else
                                            break;
                                    }
                                    break;
                                }
                            }
                                // When no row matched, an OK/Cancel box with Cancel preselected
                                // names the line. Cancel ends the load. OK skips the line without
                                // advancing the bar.
                                if (index == 0)
                                {
                                    String warnung_text = GetIniString("PARAMETER_ERROR_VALUE", "MSGBOX");
                                    String warnung_title = GetIniString("PARAMETER_ERROR", "MSGBOX");
                                                                       
                                    dr = MessageBox.Show( warnung_text + i, "ERROR " + warnung_title, MessageBoxButtons.OKCancel, MessageBoxIcon.Stop, System.Windows.Forms.MessageBoxDefaultButton.Button2, System.Windows.Forms.MessageBoxOptions.DefaultDesktopOnly);
                                    if (dr == DialogResult.Cancel)
                                    {
                                        progressBar1.Value = 0;
                                        progressBar1_Check();
                                        eventLock = 0;
                                        sr.Close();
                                        return;
                                    }
                                    else
                                        continue;
                                }                                                                                  
                            }
                            else
                                n = 0;
                        }
                        else
                        {                           
                            // Reached when no axis is chosen. mode is set to 0 first, so the
                            // dialog always opens with radioButton3 preselected. Cancel closes the
                            // file and returns without touching eventLock, which UploadFile clears
                            // after the call. The line that raised the prompt is not written.
                            mode = 0;
                            paraLoadDlg paraLoadDlg;
                            paraLoadDlg = new paraLoadDlg ( this );
                            try
                            {
                                paraLoadDlg.paraLoadDlg_message2.Text = "-";
                                if (mode == 1)
                                    paraLoadDlg.paraLoadDlg_radioButton1.Checked = true;
                                else
                                    if (mode == 2)
                                    paraLoadDlg.paraLoadDlg_radioButton2.Checked = true;
                                else
                                    paraLoadDlg.paraLoadDlg_radioButton3.Checked = true;

                                if (paraLoadDlg.ShowDialog() == DialogResult.OK)
                                    if (paraLoadDlg.paraLoadDlg_radioButton1.Checked == true)
                                        mode = 1;
                                    else
                                        if (paraLoadDlg.paraLoadDlg_radioButton2.Checked == true)
                                            mode = 2;
                                        else
                                            mode = 3;
                                else
                                {
                                    sr.Close();
                                    return;
                                }
                            }
                            finally
                            {
                                if (paraLoadDlg != null)
                                    paraLoadDlg.Dispose();
                            }
                            continue;
                        }
                    // Only lines handled while an axis is chosen reach this point: written
                    // parameter lines, skipped ';' lines and lines whose value failed but were not
                    // aborted.
                    progressBar1.Increment(1);
                    progressBar1_Check();
                    Application.DoEvents();

                } while (go);
            }
            // After the last line the file is closed, the bar reset and eventLock cleared.
            sr.Close();
            progressBar1.Value = 0;
            progressBar1_Check();
            eventLock = 0;

        }
		/// <summary>
		/// Loads parameters from a file into the connected drive. Any non-XML name goes to
		/// UploadTextFile. An XML file is read into a save_load data set, and its ParaEntry rows
		/// are written with sd.Write.
		/// </summary>
		private void UploadFile(object sender, System.EventArgs e)
		{
			DialogResult dr;
            paraLoadDlg paraLoadDlg;
            int i;
            int err_un;
            int[] AxisImport = new int[3] { 0, 0, 0 };
			// Same busy check as SaveFile. The not-connected branch, the cancel, the text path, a
			// read failure, an Abort and the normal end each clear eventLock again.
			if( eventLock == 1 )
				return;
			eventLock = 1;
			String filename = "tmp.xml";
			String warnung_text;

			
			if( sd.status != (int)DriveStatus.REPLY_CONNECTED )
			{
				warnung_text = GetIniString("PLEASE_CONNECT_DRIVE", "MSGBOX");
				MessageBox.Show(warnung_text," ",MessageBoxButtons.OK,MessageBoxIcon.Stop,System.Windows.Forms.MessageBoxDefaultButton.Button1,System.Windows.Forms.MessageBoxOptions.DefaultDesktopOnly);
				eventLock = 0;
			}
			else
			{
				openFileDialog1.Filter = "txt files (*.txt)|*.txt|xml files (*.xml)|*.xml|All files (*.*)|*.*";
				openFileDialog1.FilterIndex = 1;
                openFileDialog1.AddExtension = true;
                openFileDialog1.Title = GetIniString("UPLOAD_PARAMETERS", "MSGBOX");
				if( openFileDialog1.ShowDialog() == System.Windows.Forms.DialogResult.Cancel )				
					eventLock = 0; 
				else
				{
					{
						filename = openFileDialog1.FileName;
                        if (!Path.GetExtension(filename).Equals(".xml", StringComparison.OrdinalIgnoreCase))
                        {
                            UploadTextFile(filename);
                            eventLock = 0;
                            return;
                        }
						// The new data set is cleared before ReadXml fills it.
						evdeRel.XML_files.save_load  load = new evdeRel.XML_files.save_load();
                        load.Clear();
                        try
                        {
                            // An unreadable XML file ends the load with the reader's message.
                            load.ReadXml(filename);
                        }
                        catch (System.Exception ex)
                        {
                            MessageBox.Show(ex.Message, GetIniString("PARAMETER_ERROR", "MSGBOX"), MessageBoxButtons.OK, MessageBoxIcon.Error, System.Windows.Forms.MessageBoxDefaultButton.Button1, System.Windows.Forms.MessageBoxOptions.DefaultDesktopOnly);
                            eventLock = 0;
                            return;
                        }

						
						progressBar1.Value = 0;
						progressBar1.Visible = true;
						// The bar gets one tick per ParaEntry row, whether or not the row is
						// written.
						progressBar1.Maximum = load.ParaEntry.Count;
						i = 0;
						foreach( evdeRel.XML_files.save_load.ParaEntryRow r in load.ParaEntry)
						{
							// Rows saved without "all axes" carry Index -1. The user is asked once
							// per source axis, and the answer is cached in AxisImport for the
							// remaining rows of that axis. Cancel leaves 0: the row is skipped, and the
							// next row of that axis asks again.
							if (r.Index == -1)
							{
								if (AxisImport[r.Axis-1] == 0)
								{	
									// The dialog shows the source axis number and preselects that
									// same axis as the target.
									i = r.Axis;
									paraLoadDlg = new paraLoadDlg ( this );
                                    try
                                    {
                                        paraLoadDlg.paraLoadDlg_message2.Text = i.ToString();
                                        if (i == 1)
                                            paraLoadDlg.paraLoadDlg_radioButton1.Checked = true;
                                        else
                                            if (i == 2)
                                            paraLoadDlg.paraLoadDlg_radioButton2.Checked = true;
                                        else
                                            paraLoadDlg.paraLoadDlg_radioButton3.Checked = true;

                                        dr = paraLoadDlg.ShowDialog();
                                        if (dr == DialogResult.OK)
                                            if (paraLoadDlg.paraLoadDlg_radioButton1.Checked == true)
                                                i = 1;
                                            else
                                                if (paraLoadDlg.paraLoadDlg_radioButton2.Checked == true)
                                                i = 2;
                                            else
                                                i = 3;
                                        else
                                            i = 0;
                                    }
                                    finally
                                    {
                                        if (paraLoadDlg != null)
                                            paraLoadDlg.Dispose();
                                    }
                                    
									// OK stores the chosen target axis, 1 to 3. Cancel stores 0.
									AxisImport[r.Axis-1] = i;
								}
								// A row with a chosen target becomes Index 0 and moves to that
								// axis, so a row from source axis 1 with target 3 is written to
								// axis 3. After a Cancel its Axis becomes 0 and its Index stays
								// -1.
								if (AxisImport[r.Axis-1] != 0)
									r.Index = 0;
								r.Axis = AxisImport[r.Axis-1];
							}
							// Rows saved with all axes already carry Index 0 and go to their
							// stored axis with no prompt. Only rows with ForceUpload true are
							// written, so rows SaveFile stored with ForceUpload false are skipped.
							if( r.Index == 0 )
							{
                                String tmp2 = GetParaMeterActivity( r.PraNumber );
                                int x;
                                try
                                {
                                    x = int.Parse(tmp2);
                                }
                                catch (Exception)
                                {
                                    x = 0;
                                }
								if( r.ForceUpload == true )
									do 
									{
                                        // Parameters 162, 224 and 232 get the same special write
                                        // and pause as in the text upload, and the same Retry and
                                        // Abort loop applies. Abort here returns with eventLock
                                        // cleared.
                                        switch (r.PraNumber)
                                        {
                                            case 162:
                                            case 224:
                                            case 232:
                                                err_un = sd.Write((byte)r.PraNumber, r.Value, (byte)r.Axis, 0, 8000);
                                                Thread.Sleep(GetIniParamI("FIRMWARE_REBOOT_TIMEOUT"));
                                                break;
                                            default:
                                                err_un = sd.Write((byte)r.PraNumber, r.Value, (byte)r.Axis, 0);
                                                break;
                                        }
										if (err_un <= -8)
											{
												err_un /= 1000;
												err_un *= -1;
												err_un &= 0x0f;
                                                Main_request_focus = true;
												dr = SdoMessage(err_un, r.PraNumber, true);
												if ( dr == DialogResult.Abort)
												{
													progressBar1.Value = 0;
													progressBar1_Check();
													eventLock = 0;
													return;
												}
											}
										else
											dr = DialogResult.OK;
									} while( dr == DialogResult.Retry );
							}
							progressBar1.Increment(1);
							this.progressBar1_Check();
							Application.DoEvents();
						}
						progressBar1.Value = 0;
						this.progressBar1_Check();
						eventLock = 0;
					}
				}
			}            
		}

		/// <summary>
		/// Writes 3 to parameter 224 of axis 1 and then reconnects. Status polling and parameter
		/// refresh are switched off before the write. After a 100 ms pause, DisconnectAndCleenup
		/// runs and eventLock is released. The UI thread then sleeps for BOOT_REBOOT_TIMEOUT_USB
		/// from the ini settings, and toolBar1_ButtonClick is called with the connect button.
		/// </summary>
		private void menuItem34_Click_1(object sender, System.EventArgs e)
		{
           // The event arguments for the connect button are built up front for the call at the
           // end.
           ToolBarButtonClickEventArgs buttonClick = new ToolBarButtonClickEventArgs(connect);

			// The connection is checked before eventLock, so this message appears even while
			// another handler is busy.
			if( sd.status != (int)DriveStatus.REPLY_CONNECTED )
			{
				String warnung_text = GetIniString("PLEASE_CONNECT_DRIVE", "MSGBOX");
                MessageBox.Show(warnung_text, " ", MessageBoxButtons.OK, MessageBoxIcon.Stop, System.Windows.Forms.MessageBoxDefaultButton.Button1, System.Windows.Forms.MessageBoxOptions.DefaultDesktopOnly);
				eventLock = 0;
			}
			else
			{		
				if( eventLock == 1 )
					return;
				eventLock = 1;     
				drive_status_pooling_disable = 1;
                request_parameter_refresh = 0;
				sd.Write(224, 3, 1, 0);
				System.Threading.Thread.Sleep(100);
				DisconnectAndCleenup();
				eventLock = 0;
                System.Threading.Thread.Sleep(GetIniParamI("BOOT_REBOOT_TIMEOUT_USB"));
                  toolBar1_ButtonClick(sender, buttonClick);
			}			
		}

		/// <summary>
		/// Follows the same sequence as menuItem34_Click_1, but writes the value 2 to parameter
		/// 224.
		/// </summary>
		private void BootModeSelect(object sender, System.EventArgs e)
		{
            ToolBarButtonClickEventArgs buttonClick = new ToolBarButtonClickEventArgs(connect);
			if( sd.status != (int)DriveStatus.REPLY_CONNECTED )
			{
				String warnung_text = GetIniString("PLEASE_CONNECT_DRIVE", "MSGBOX");
                MessageBox.Show(warnung_text, " ", MessageBoxButtons.OK, MessageBoxIcon.Stop, System.Windows.Forms.MessageBoxDefaultButton.Button1, System.Windows.Forms.MessageBoxOptions.DefaultDesktopOnly);
				eventLock = 0;
			}
			else
			{
				if( eventLock == 1 )
					return;
				eventLock = 1;     
				drive_status_pooling_disable = 1;
                request_parameter_refresh = 0;
				sd.Write (224,2,1,0);
				System.Threading.Thread.Sleep(100);
				DisconnectAndCleenup();
				eventLock = 0;
                System.Threading.Thread.Sleep(GetIniParamI("BOOT_REBOOT_TIMEOUT_USB"));
                toolBar1_ButtonClick(sender, buttonClick);
			}			
		}
		
		/// <summary>
		/// Follows the same sequence, but writes the value 1 and then pauses for
		/// FIRMWARE_REBOOT_TIMEOUT instead of BOOT_REBOOT_TIMEOUT_USB.
		/// </summary>
		private void MainModeSelect(object sender, System.EventArgs e)
		{
            ToolBarButtonClickEventArgs buttonClick = new ToolBarButtonClickEventArgs(connect);
			if( sd.status != (int)DriveStatus.REPLY_CONNECTED )
			{
				String warnung_text = GetIniString("PLEASE_CONNECT_DRIVE", "MSGBOX");
                MessageBox.Show(warnung_text, " ", MessageBoxButtons.OK, MessageBoxIcon.Stop, System.Windows.Forms.MessageBoxDefaultButton.Button1, System.Windows.Forms.MessageBoxOptions.DefaultDesktopOnly);
				eventLock = 0;
			}
			else
			{
				if( eventLock == 1 )
					return;
				eventLock = 1;     
				drive_status_pooling_disable = 1;
                request_parameter_refresh = 0;
				sd.Write (224,1,1,0);
				System.Threading.Thread.Sleep(100);
				DisconnectAndCleenup();
				eventLock = 0;
                System.Threading.Thread.Sleep(GetIniParamI("FIRMWARE_REBOOT_TIMEOUT"));
                toolBar1_ButtonClick(sender, buttonClick);
			}			
		}
		
		/// <summary>
		/// Creates the Analyse window once and reuses it afterwards, calling StartChart on every
		/// open. The focus flag is set and the deleyed_focus timer started; Form1_MouseUp also
		/// consumes that flag.
		/// </summary>
		private void menuItem21_Click(object sender, System.EventArgs e)
		{
			
			if( MultiView == null )
				MultiView = new Analyse( this );
			MultiView.StartChart();
            Multiview_request_focus = true;
			MultiView.Show();
			MultiView.Focus();
			MultiView.Activate();
			deleyed_focus.Start ();

		}

		/// <summary>
		/// Creates the terminal window once and reuses it. The title, the StartTerminal call and
		/// the focus request are applied on every open.
		/// </summary>
		private void menuItem20_Click(object sender, System.EventArgs e)
		{
            if (TerminalView == null)
                TerminalView = new terminal(this);
            TerminalView.Text = "Terminal";
            TerminalView_request_focus = true;
            TerminalView.StartTerminal();
            TerminalView.Show();
            TerminalView.Focus();
            TerminalView.Activate();
            deleyed_focus.Start();
		}

		/// <summary>
		/// Creates the monitor window once and reuses it. StartMonitor runs on every open, before
		/// the window is shown and its focus is requested.
		/// </summary>
		private void menuItem22_Click(object sender, System.EventArgs e)
		{
            if (MonitorView == null)
                MonitorView = new monitor(this);
            MonitorView.Text = "Monitoring";
            MonitorView.StartMonitor();
            MonitorView_request_focus = true;
            MonitorView.Show();
            MonitorView.Focus();
            MonitorView.Activate();
            deleyed_focus.Start();
		}

		/// <summary>
		/// Each pending focus request is served once and then cleared. Main_request_focus, which is
		/// set before SdoMessage calls, returns focus to this form. The three window flags focus
		/// their windows if those windows exist. When several flags are set, the Focus calls run in
		/// this order, and a later call takes focus from an earlier one.
		/// </summary>
		private void Form1_MouseUp(object sender, System.Windows.Forms.MouseEventArgs e)
		{

            if (Main_request_focus == true)
            {

                Main_request_focus = false;
                this.Focus();
            }
            if (Multiview_request_focus == true)
            {

                Multiview_request_focus = false;
                if (MultiView != null)
                    MultiView.Focus();
            }
            if (MonitorView_request_focus == true)
            {

                MonitorView_request_focus = false;
                if (MonitorView != null)
                    MonitorView.Focus();
            }
            if (TerminalView_request_focus == true)
            {

                TerminalView_request_focus = false;
                if (TerminalView != null)
                    TerminalView.Focus();
            }
		}
	}
}
