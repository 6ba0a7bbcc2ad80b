/*
 * Fills the main form's list view from three typed data sets (parameters, settings and message
 * texts) and answers tree selections and two menu items. A tree selection goes through
 * treeView1_AfterSelect, which either builds a table in listView1 (drive config, memory view, one
 * parameter group through RefreshParameters, or one parameter's detail rows) or opens and focuses
 * a child window. In the detail table, the rows "Axis 1 value" to "Axis 3 value" are what
 * menuItem12_Click writes back and menuItem13_Click re-reads, and only while Edit_mode is NORMAL.
 * The shared eventLock field makes these three handlers return at once while one of them is
 * running, including when DoEvents pumps queued messages mid-loop. The remaining helpers scan a
 * data table row by row and return the first match, or null, 0 or "0" when nothing matches.
 */
using System;
using System.Drawing;
using System.Collections;
using System.ComponentModel;
using System.Windows.Forms;
using ListViewEx;
using System.Data;
using ZedGraph;
using EllaNex;
using driveLibUart;
using System.Drawing.Printing;

namespace evdeRel
{
	/// <summary>
	/// Summary description for Form1.
	/// </summary>
	public partial class Form1 : System.Windows.Forms.Form
	{
        /// <summary>
        /// Builds the table for one parameter group, with columns for number, name, three axis
        /// values, default, unit, range and short description. Each SDOParEl row whose Gruppe
        /// equals group and whose activity passes the filter below adds one row. The method does
        /// nothing while drive_status_pooling_disable is 1.
        /// </summary>
        private void RefreshParameters(string group)
        {
            if (drive_status_pooling_disable == 1)
                return;
            // group needs at least two characters for this index. A name whose second character is
            // not '-' is acted on only when it is the error-history node; any other such name
            // leaves the view untouched.
            if (group[1] != '-')
            {
                if (group == treeNodeErrorHistory)
                {
                    RefreshErrorHistory();
                    return;
                }                
            }            
            else
            {
                // Clears the help keywords that the detail view sets to "<name>.HTML", so they
                // don't stay on while a whole group is shown.
                helpProvider1.SetHelpKeyword(treeView1, "");
                helpProvider1.SetHelpKeyword(listView1, "");
                helpProvider1.SetHelpKeyword(textBox1, "");

                XML_files.SDOParSet.SDOParElDataTable dataTable1 = ParDataSet.SDOParEl;
                // ListViewColumnsSave runs before any column is added and ListViewColumnsLoad runs
                // after all nine are in place. Keep any new Columns.Add between the two calls.
                ListViewColumnsSave();
                listView1.Visible = true;
                listView1.View = View.Details;

                // Header texts come from the message data set, group MAIN. When a key is missing,
                // GetIniString returns null and the built-in text is used instead. The three axis
                // columns use m_axisN_string with no fallback.
                string tmp = GetIniString("Table_column1_text", "MAIN");
                if (tmp == null) tmp = "Para Nummer";
                listView1.Columns.Add(tmp, 80, HorizontalAlignment.Center);
                
                tmp = GetIniString("Table_column2_text", "MAIN");
                if (tmp == null) tmp = "ASCII-Name";
                listView1.Columns.Add(tmp, 100, HorizontalAlignment.Left);
                listView1.Columns.Add(m_axis1_string, 70, HorizontalAlignment.Center);
                listView1.Columns.Add(m_axis2_string, 70, HorizontalAlignment.Center);
                listView1.Columns.Add(m_axis3_string, 70, HorizontalAlignment.Center);
                tmp = GetIniString("Table_column6_text", "MAIN");
                if (tmp == null) tmp = "Default";
                listView1.Columns.Add(tmp, 50, HorizontalAlignment.Center);
                tmp = GetIniString("Table_column7_text", "MAIN");
                if (tmp == null) tmp = "Unit";
                listView1.Columns.Add(tmp, 50, HorizontalAlignment.Center);
                tmp = GetIniString("Table_column8_text", "MAIN");
                if (tmp == null) tmp = "Range";
                listView1.Columns.Add(tmp, 100, HorizontalAlignment.Center);
                tmp = GetIniString("Table_column9_text", "MAIN");
                if (tmp == null) tmp = "Shortdescription";
                listView1.Columns.Add(tmp, 200, HorizontalAlignment.Left);
                ListViewColumnsLoad();
                progressBar1.Visible = true;
                // The maximum is fixed at 20 instead of the number of rows in the group. Increment
                // stops at Maximum, so in a group with more than 20 shown rows the bar stays full
                // for the rest.
                progressBar1.Maximum = 20;
                progressBar1.Step = 1;

                progressBar1.Value = 0;

                foreach (XML_files.SDOParSet.SDOParElRow ro in dataTable1.Rows)
                    if (ro["Gruppe"].ToString() == group)
                    {
                        int val1 = 0;
                        int val2 = 0;

                        // The progress step and DoEvents come before the activity filter, so rows
                        // that are skipped still move the bar. DoEvents lets queued UI events run
                        // between rows; eventLock, set by the caller, keeps the guarded handlers
                        // out.
                        progressBar1.Increment(1);
                        progressBar1_Check();

                        System.Windows.Forms.Application.DoEvents();
                        string dt1;
                        System.Windows.Forms.ListViewItem lvi1 = new System.Windows.Forms.ListViewItem(ro.Parameter_Number);
                        // This must be false, or the item's own style overrides the per-subitem
                        // colours and fonts, such as blue italic for live values and grey for
                        // missing axes.
                        lvi1.UseItemStyleForSubItems = false;
                        lvi1.SubItems.Add(ro._ASCII_Name);
                        // The number is Parameter_Number without its first character, so "P105"
                        // gives 105. A non-numeric remainder throws here. The later (byte) cast
                        // keeps only the low eight bits, so 300 would be read as 44.
                        val2 = Int32.Parse(ro.Parameter_Number.Substring(1));

                        int actv;
                        string activity;
                        // Activity text that is not an integer counts as 0, which neither switch
                        // below accepts, so the row is skipped.
                        activity = GetParaMeterActivity(val2);
                        try
                        {
                            actv = Int32.Parse(activity);
                        }catch(Exception)
                        {
                            actv = 0;
                        }
                        // The accepted activity values depend on sdrive_interface_exsistance: when
                        // it is 1, 1, 5, 6, 8 and 10 are shown; otherwise only 1 and 5. For
                        // example, activity 6 is shown only when the flag is 1. The continue skips
                        // the rest of the row, so no item is added.
                        if (sdrive_interface_exsistance == 1)
                        switch (actv)
                        {
                            case 1:
                            case 5:
                            case 6:    
                            case 8:
                            case 10:
                                break;
                            default:
                                continue;
                        }
                        else
                        switch (actv)
                        {
                            case 1:
                            case 5:
                                break;
                            default:
                                continue;
                        }
                        
                        // Only the read depends on the axis flag; m_activity_indicator is set
                        // either way. When the axis is absent, a grey "-" takes the column. val1
                        // is not reset between axes, so each read overwrites the previous axis's
                        // value in place.
                        if (m_axis1_existance == 1)
                        sd.Read((byte)val2, ref val1, 1, 0);
                        m_activity_indicator = 1;
                        if (m_axis1_existance == 0)
                            lvi1.SubItems.Add("-", System.Drawing.Color.LightGray, lvi1.BackColor, new System.Drawing.Font("Arial", 8, System.Drawing.FontStyle.Italic));
                        else                                
                        if (ro.Datenformat.Equals("4 Char"))
                        {
                            char ch;
                            dt1 = "";
                            ch = (char)(val1 & 0xFF);
                            dt1 = new string(ch, 1);
                            ch = (char)((val1 >> 8) & 0xFF);
                            dt1 += ch;
                            ch = (char)((val1 >> 16) & 0xFF);
                            dt1 += ch;
                            ch = (char)((val1 >> 24) & 0xFF);
                            dt1 += ch;

                            lvi1.SubItems.Add(dt1, System.Drawing.Color.Blue, lvi1.BackColor, new System.Drawing.Font("Arial", 8, System.Drawing.FontStyle.Italic));
                        }
                        else
                        {
                            lvi1.SubItems.Add(val1.ToString(), System.Drawing.Color.Blue, lvi1.BackColor, new System.Drawing.Font("Arial", 8, System.Drawing.FontStyle.Italic));
                        }
                        // Same steps as axis 1, on axis 2.
                        if (m_axis2_existance == 1)                                 
                        sd.Read((byte)val2, ref val1, 2, 0);
                        m_activity_indicator = 1;
                        if (m_axis2_existance == 0)
                            lvi1.SubItems.Add("-", System.Drawing.Color.LightGray, lvi1.BackColor, new System.Drawing.Font("Arial", 8, System.Drawing.FontStyle.Italic));
                        else 
                        if (ro.Datenformat.Equals("4 Char"))
                        {
                            char ch;
                            dt1 = "";
                            ch = (char)(val1 & 0xFF);
                            dt1 = new string(ch, 1);
                            ch = (char)((val1 >> 8) & 0xFF);
                            dt1 += ch;
                            ch = (char)((val1 >> 16) & 0xFF);
                            dt1 += ch;
                            ch = (char)((val1 >> 24) & 0xFF);
                            dt1 += ch;
                            lvi1.SubItems.Add(dt1, System.Drawing.Color.Blue, lvi1.BackColor, new System.Drawing.Font("Arial", 8, System.Drawing.FontStyle.Italic));
                        }
                        else
                        {
                            lvi1.SubItems.Add(val1.ToString(), System.Drawing.Color.Blue, lvi1.BackColor, new System.Drawing.Font("Arial", 8, System.Drawing.FontStyle.Italic));
                        }
                        // Same steps as axis 1, on axis 3.
                        if (m_axis3_existance == 1)
                        sd.Read((byte)val2, ref val1, 3, 0);
                        m_activity_indicator = 1;
                        if (m_axis3_existance == 0)
                            lvi1.SubItems.Add("-", System.Drawing.Color.LightGray, lvi1.BackColor, new System.Drawing.Font("Arial", 8, System.Drawing.FontStyle.Italic));
                        else 
                        if (ro.Datenformat.Equals("4 Char"))
                        {
                            char ch;
                            dt1 = "";
                            ch = (char)(val1 & 0xFF);
                            dt1 = new string(ch, 1);
                            ch = (char)((val1 >> 8) & 0xFF);
                            dt1 += ch;
                            ch = (char)((val1 >> 16) & 0xFF);
                            dt1 += ch;
                            ch = (char)((val1 >> 24) & 0xFF);
                            dt1 += ch;
                            lvi1.SubItems.Add(dt1, System.Drawing.Color.Blue, lvi1.BackColor, new System.Drawing.Font("Arial", 8, System.Drawing.FontStyle.Italic));

                        }
                        else
                        {
                            lvi1.SubItems.Add(val1.ToString(), System.Drawing.Color.Blue, lvi1.BackColor, new System.Drawing.Font("Arial", 8, System.Drawing.FontStyle.Italic));
                        }
                        // A typed-row property throws when its cell is DBNull, so a missing
                        // default is shown as "-" instead of stopping the loop.
                        try
                        {
                            lvi1.SubItems.Add(ro.Default);
                        }
                        catch
                        {
                            lvi1.SubItems.Add("-");
                        }
                        lvi1.SubItems.Add(ro.Einheit);
                        lvi1.SubItems.Add(ro.Bereich);
                        lvi1.SubItems.Add(ro.Shortdescription);
                        listView1.Items.Add(lvi1);
                    }
                // Runs once after the whole group is listed. The progress bar is then reset to 0
                // and progressBar1_Check runs again.
                Request_status_Refresh();
                progressBar1.Value = 0;
                progressBar1_Check();
                
            }
        }

        /// <summary>
        /// Dispatches on the selected tree node. The root "Drive" node gets a config table,
        /// children of Drive set Edit_mode and may open a child window, members of the Settings
        /// node get a group table, and parameter nodes (image 8 with detailView set) get a detail
        /// table. Each early return below clears eventLock first. A new return that skips this
        /// would leave every guarded handler blocked.
        /// </summary>
        private void treeView1_AfterSelect(object sender, System.Windows.Forms.TreeViewEventArgs e)
        {
            if (eventLock == 1)
                return;
            eventLock = 1;

            TreeNode tmp = treeView1.SelectedNode;
            // A fixed placeholder is stored first. Only the settings-group branch replaces it with
            // the node text, so after any other selection it keeps the placeholder.
            m_old_selection = "Fehler hh";
            if (tmp == null)
                tmp = treeView1.TopNode;
            
            // This compares with the literal "Monitoring", not treeNodeMonitoring. The meters are
            // hidden for every node whose text differs from that literal.
            if (tmp.Text != "Monitoring")
                ShowMeters(false);


            // Only a root node titled "Drive" matches. It lists two settings rows from IniDataSet,
            // and the column headers are looked up without a group.
            if (tmp.Text == "Drive" && tmp.Parent == null)
            {
                helpProvider1.SetHelpKeyword(listView1, "");
                helpProvider1.SetHelpKeyword(treeView1, "");
                helpProvider1.SetHelpKeyword(textBox1, "");
                Edit_mode = (int) EditMode.NORMAL;

                
                ListViewColumnsSave();

                listView1.Visible = true;
                listView1.View = View.Details;

                string tmp1 = GetIniString("Config_parameter", "MAIN");
                listView1.Columns.Add(tmp1, 200, HorizontalAlignment.Left);
                tmp1 = GetIniString("Value", "MAIN");
                listView1.Columns.Add(tmp1, 100, HorizontalAlignment.Center);
                
                System.Windows.Forms.ListViewItem lvi3 = new System.Windows.Forms.ListViewItem("Communication Interface");
                lvi3.SubItems.Add(GetIniParamS("Communication Interface"));
                listView1.Items.Add(lvi3);

                lvi3 = new System.Windows.Forms.ListViewItem("SDO Parameter file");
                lvi3.SubItems.Add(GetIniParamS("SDO Parameter file"));
                listView1.Items.Add(lvi3);
                eventLock = 0;
                return;
            }
            // Children of Drive are matched against the treeNode* names in a fixed order, and the
            // first equal one wins. The Settings and Service branches only set Edit_mode and the
            // list's visibility; they add no rows here.
            if (tmp.Parent.Text == "Drive")
            {
                if (tmp.Text == treeNodeSettings)
                {
                    helpProvider1.SetHelpKeyword(listView1, "");
                    helpProvider1.SetHelpKeyword(treeView1, "");
                    helpProvider1.SetHelpKeyword(textBox1, "");
                    Edit_mode = (int) EditMode.NORMAL;                    
                    ListViewColumnsSave();
                    listView1.Visible = true;
                }
                else
                if (tmp.Text == treeNodeService)
                {
                    helpProvider1.SetHelpKeyword(listView1, "");
                    helpProvider1.SetHelpKeyword(treeView1, "");
                    helpProvider1.SetHelpKeyword(textBox1, "");
                    Edit_mode = (int) EditMode.MACHINE;
                    ListViewColumnsSave();
                    listView1.Visible = true;

                }
                else
                if (tmp.Text == treeNodeMonitoring)
                {
                    // The view state is reset only when request_clear_params is 1. The monitor
                    // window is opened in either case.
                    if (request_clear_params == 1)
                    {
                        helpProvider1.SetHelpKeyword(listView1, "");
                        helpProvider1.SetHelpKeyword(treeView1, "");
                        helpProvider1.SetHelpKeyword(textBox1, "");
                        Edit_mode = (int) EditMode.ENGINEER;
                        ListViewColumnsSave();
                        listView1.Visible = false;
                    }


                    // The monitor window is created once and reused; a minimized one is restored.
                    // The focus flag is set before the monitor is started, shown and activated,
                    // and deleyed_focus is started last.
                    if (MonitorView == null)
                        MonitorView = new monitor(this);
                    else
                        if (MonitorView.WindowState == System.Windows.Forms.FormWindowState.Minimized)
                            MonitorView.WindowState = System.Windows.Forms.FormWindowState.Normal;
                    MonitorView_request_focus = true;
                    MonitorView.StartMonitor();
                    MonitorView.Show();
                    MonitorView.Select();
                    MonitorView.Focus();
                    MonitorView.Activate();
                    deleyed_focus.Start();
                }
                else
                    if (tmp.Text == treeNodeMemoriview)
                    {

                        helpProvider1.SetHelpKeyword(listView1, "");
                        helpProvider1.SetHelpKeyword(treeView1, "");
                        helpProvider1.SetHelpKeyword(textBox1, "");
                        string filename;
                        int val;
                        XML_files.memoryView memoryViewXMLorg = null;
                        // The file is read from WorkingDirectory. If reading fails, the columns
                        // stay empty and the lock is released before anything is written.
                        filename = WorkingDirectory + @"/memoryview.xml";

                        val = 0;
                         memoryViewXMLorg = new XML_files.memoryView();
                        Edit_mode = (int) EditMode.EVVINEX_ONLY;
                        ListViewColumnsSave();
                        listView1.Visible = true;
                        listView1.View = View.Details;
                        listView1.Columns.Add("Description", 100, HorizontalAlignment.Left);
                        listView1.Columns.Add("Address", 100, HorizontalAlignment.Center);
                        listView1.Columns.Add("Value", 100, HorizontalAlignment.Center);
                        listView1.Columns.Add("Long Description", 300, HorizontalAlignment.Left);
                        ListViewColumnsLoad();

                        try
                        {
                            memoryViewXMLorg.ReadXml(filename);
                        }
                        catch (Exception)
                        {
                            eventLock = 0;
                            return;
                        }
                        progressBar1.Value = 0;
                        // Here the bar's maximum equals the number of rows, so it fills exactly
                        // once.
                        progressBar1.Maximum = memoryViewXMLorg.memoryElement.Rows.Count;
                        progressBar1.Step = 1;
                        progressBar1.Visible = true;
                        // These two writes on axis 1 come before the loop. Inside it, each row
                        // first writes its Location with 0xf2 and then reads the value with 0xf3.
                        // Keep that order, because the value read belongs to the location just
                        // written.
                        sd.Write(0xf5, 255, 1, 0);
                        sd.Write(0xf4, 1, 1, 0);
                        foreach (XML_files.memoryView.memoryElementRow row in memoryViewXMLorg.memoryElement)
                        {
                            System.Windows.Forms.ListViewItem lvi1 = new System.Windows.Forms.ListViewItem(row.Description);
                            sd.Write(0xf2, row.Location, 1, 0);
                            // The read status is not checked, so a failed read shows the previous
                            // entry's value.
                            sd.Read(0xf3, ref val, 1, 0);
                            m_activity_indicator = 1;
                            // Both cells are lower-case hex with a "0x" prefix. For example,
                            // Location 4096 is shown as "0x1000".
                            lvi1.SubItems.Add("0x" + row.Location.ToString("x"));
                            lvi1.SubItems.Add("0x" + val.ToString("x"));
                            lvi1.SubItems.Add(row.LongDesc);
                            progressBar1.Increment(1);
                            progressBar1_Check();

                            System.Windows.Forms.Application.DoEvents();
                            listView1.Items.Add(lvi1);
                        }
                        progressBar1.Value = 0;
                        progressBar1_Check();
                    }
                    else
                        if (tmp.Text == treeNodeCharting)
                        {
                            if (request_clear_params == 1)
                            {
                                helpProvider1.SetHelpKeyword(listView1, "");
                                helpProvider1.SetHelpKeyword(treeView1, "");
                                helpProvider1.SetHelpKeyword(textBox1, "");
                                Edit_mode = (int) EditMode.MONITOR;
                                ListViewColumnsSave();
                            }

                            // Unlike the monitor and terminal branches, the minimized check also
                            // runs on a newly created window. Otherwise it is reused and focused
                            // the same way.
                            if (MultiView == null)
                                MultiView = new Analyse(this);
                            if (MultiView.WindowState == System.Windows.Forms.FormWindowState.Minimized)
                                MultiView.WindowState = System.Windows.Forms.FormWindowState.Normal;
                            Multiview_request_focus = true;

                            MultiView.StartChart();
                            MultiView.Show();
                            MultiView.Focus();
                            MultiView.Activate();
                            deleyed_focus.Start();
                        }
                        else
                            if (tmp.Text == treeNodeTerminal)
                            {
                                // The terminal gets the same steps as the monitor: an optional
                                // view reset, create once or restore from minimized, then start,
                                // show, focus and start deleyed_focus.
                                if (request_clear_params == 1)
                                {
                                    helpProvider1.SetHelpKeyword(listView1, "");
                                    helpProvider1.SetHelpKeyword(treeView1, "");
                                    helpProvider1.SetHelpKeyword(textBox1, "");
                                    Edit_mode = (int) EditMode.IO;
                                    listView1.Visible = true;
                                    ListViewColumnsSave();
                                }

                                if (TerminalView == null)
                                    TerminalView = new terminal(this);
                                else
                                    if (TerminalView.WindowState == System.Windows.Forms.FormWindowState.Minimized)
                                        TerminalView.WindowState = System.Windows.Forms.FormWindowState.Normal;
                                TerminalView_request_focus = true;
                                TerminalView.StartTerminal();
                                TerminalView.Show();
                                TerminalView.Focus();
                                TerminalView.Activate();
                                deleyed_focus.Start();
                            }
                            else if (tmp.Text == treeNodeErrorHistory)
                            {                                
                                RefreshErrorHistory();                               
                            }
                            else
                            {
                                // Any other child of Drive only sets NORMAL mode and shows the
                                // list without adding rows.
                                Edit_mode = (int) EditMode.NORMAL;
                                listView1.Visible = true;
                                ListViewColumnsSave();
                            }
            }
            else if (tmp.Parent.Text == treeNodeSettings)
            {
                // A member of the Settings node is taken as a group name. m_old_selection is set
                // after RefreshParameters has finished, so it holds the last group that was
                // listed.
                richTextBox1.Clear();
                Edit_mode = (int) EditMode.NORMAL;
                RefreshParameters(tmp.Text);
                m_old_selection = tmp.Text;
            }
            else if (tmp.ImageIndex == 8&&detailView) //Parameter Dialog clicked
            {
                // Builds the detail table: first one row per parameter column, then a "-" row,
                // then one row per axis. A parameter whose activity fails the filter keeps its
                // column rows but gets no separator or axis rows.
                richTextBox1.Clear();
                XML_files.SDOParSet.SDOParElDataTable dataTable1 = ParDataSet.SDOParEl;
                int j;
                ListViewColumnsSave();

                listView1.Visible = true;
                listView1.View = View.Details;
                Edit_mode = (int) EditMode.NORMAL;
                listView1.Columns.Add("Description", 150, HorizontalAlignment.Left);
                listView1.Columns.Add("Value", 400, HorizontalAlignment.Left);

                // Matching is by exact _ASCII_Name against the node text. If several rows have
                // that name, each one appends its own block.
                foreach (XML_files.SDOParSet.SDOParElRow ro in dataTable1.Rows)                                    
                    if (ro._ASCII_Name == tmp.Text)
                    {
                        helpProvider1.SetHelpKeyword(listView1, tmp.Text + ".HTML");
                        helpProvider1.SetHelpKeyword(treeView1, tmp.Text + ".HTML");
                        helpProvider1.SetHelpKeyword(textBox1, tmp.Text + ".HTML");
                        System.Windows.Forms.ListViewItem lvi1;
                        // Each column gives one row: the column name, then the cell as text, where
                        // DBNull shows as an empty string.
                        for (j = 0; j < ro.ItemArray.Length; j++)
                        {
                            lvi1 = new System.Windows.Forms.ListViewItem(dataTable1.Columns[j].ToString());
                            lvi1.SubItems.Add(ro[j].ToString());
                            listView1.Items.Add(lvi1);                            
                        }
                        lvi1 = new System.Windows.Forms.ListViewItem("-");
                        listView1.Items.Add(lvi1);
                        // menuItem12_Click and menuItem13_Click take the axis from characters 4
                        // and 5 of this text: "Axis 1 value" gives " 1", which parses as 1.
                        // Renaming these rows would break both handlers.
                        lvi1 = new System.Windows.Forms.ListViewItem("Axis 1 value");
                                                lvi1.UseItemStyleForSubItems = false;
                        string dt2;
                        dt2 = ro.Parameter_Number;
                        int val2,val1;
                        val2 = Int32.Parse(dt2.Substring(1));
                        val1 = 0;
                        int actv, res;
                        string activity;
                        activity = GetParaMeterActivity(val2);
                        try
                        {
                            actv = Int32.Parse(activity);
                        }
                        catch (Exception)
                        {
                            actv = 0;
                        }
                        // This is the same activity filter as in RefreshParameters. Here continue
                        // moves on to the next SDOParEl row, leaving the rows already added for
                        // this one in place.
                        if (sdrive_interface_exsistance == 1)
                            switch (actv)
                            {
                                case 1:
                                case 5:
                                case 6:
                                case 8:
                                case 10:
                                    break;
                                default:
                                    continue;
                            }
                        else
                            switch (actv)
                            {
                                case 1:
                                case 5:
                                    break;
                                default:
                                    continue;
                            }        
                        // Unlike the group table, all three axes are read whatever the
                        // m_axisN_existance flags say.
                        res=sd.Read((byte)val2, ref val1, 1, 0);
                        m_activity_indicator = 1;
                        // A zero result shows the value, and anything else shows "Error:" with the
                        // code. The first else belongs to the format test and the second to res ==
                        // 0, so adding braces must keep that pairing.
                        if (res == 0)
                            if (ro.Datenformat.Equals("4 Char"))
                            {
                                char ch;
                                dt2 = "";
                                ch = (char)(val1 & 0xFF);
                                dt2 = new string(ch, 1);
                                ch = (char)((val1 >> 8) & 0xFF);
                                dt2 += ch;
                                ch = (char)((val1 >> 16) & 0xFF);
                                dt2 += ch;
                                ch = (char)((val1 >> 24) & 0xFF);
                                dt2 += ch;

                                lvi1.SubItems.Add(dt2, System.Drawing.Color.Blue, lvi1.BackColor, new System.Drawing.Font("Arial", 8, System.Drawing.FontStyle.Italic));
                            }
                            else
                                lvi1.SubItems.Add(val1.ToString(), System.Drawing.Color.Blue, lvi1.BackColor, new System.Drawing.Font("Arial", 8, System.Drawing.FontStyle.Italic));
                        else 
                            lvi1.SubItems.Add("Error:" + res.ToString());

                        listView1.Items.Add(lvi1);
                        lvi1 = new System.Windows.Forms.ListViewItem("Axis 2 value");                        
                        lvi1.UseItemStyleForSubItems = false;
                        // Same steps as axis 1, on axis 2. val1 still holds the axis 1 value if
                        // this read does not change it.
                        res = sd.Read((byte)val2, ref val1, 2, 0);
                        m_activity_indicator = 1;
                        if (res == 0)
                            if (ro.Datenformat.Equals("4 Char"))
                            {
                                char ch;
                                dt2 = "";
                                ch = (char)(val1 & 0xFF);
                                dt2 = new string(ch, 1);
                                ch = (char)((val1 >> 8) & 0xFF);
                                dt2 += ch;
                                ch = (char)((val1 >> 16) & 0xFF);
                                dt2 += ch;
                                ch = (char)((val1 >> 24) & 0xFF);
                                dt2 += ch;
                                lvi1.SubItems.Add(dt2, System.Drawing.Color.Blue, lvi1.BackColor, new System.Drawing.Font("Arial", 8, System.Drawing.FontStyle.Italic));
                            }
                            else
                                lvi1.SubItems.Add(val1.ToString(), System.Drawing.Color.Blue, lvi1.BackColor, new System.Drawing.Font("Arial", 8, System.Drawing.FontStyle.Italic));
                        else
                            lvi1.SubItems.Add("Error:" + res.ToString());
                        listView1.Items.Add(lvi1);
                        lvi1 = new System.Windows.Forms.ListViewItem("Axis 3 value");
                        lvi1.UseItemStyleForSubItems = false;
                        // Same steps as axis 1, on axis 3.
                        res = sd.Read((byte)val2, ref val1, 3, 0);
                        m_activity_indicator = 1;
                        if (res == 0)
                            if (ro.Datenformat.Equals("4 Char"))
                            {
                                char ch;
                                dt2 = "";
                                ch = (char)(val1 & 0xFF);
                                dt2 = new string(ch, 1);
                                ch = (char)((val1 >> 8) & 0xFF);
                                dt2 += ch;
                                ch = (char)((val1 >> 16) & 0xFF);
                                dt2 += ch;
                                ch = (char)((val1 >> 24) & 0xFF);
                                dt2 += ch;
                                lvi1.SubItems.Add(dt2, System.Drawing.Color.Blue, lvi1.BackColor, new System.Drawing.Font("Arial", 8, System.Drawing.FontStyle.Italic));
                            }
                            else
                                lvi1.SubItems.Add(val1.ToString(), System.Drawing.Color.Blue, lvi1.BackColor, new System.Drawing.Font("Arial", 8, System.Drawing.FontStyle.Italic));
                        else
                            lvi1.SubItems.Add("Error:" + res.ToString());
                        listView1.Items.Add(lvi1);
                    }

                Request_status_Refresh();
            }
            else
            {
                // Any other node only sets NORMAL mode and shows the list.
                Edit_mode = (int) EditMode.NORMAL;
                listView1.Visible = true;
                ListViewColumnsSave();
            }
            eventLock = 0;
        }

        /// <summary>
        /// Writes the value of the selected "Axis n value" row to axis n of the parameter shown in
        /// the detail table. This happens only in NORMAL mode. Every other mode just releases the
        /// lock.
        /// </summary>
        private void menuItem12_Click(object sender, System.EventArgs e)
        {
            
            if (eventLock == 1)
                return;
            eventLock=1;
            switch (Edit_mode)
            {
                case (int) EditMode.NORMAL:
                    // A new ListViewItem already has one subitem, the item itself. A count of 1
                    // therefore means no row with that label was found, or the label row has no
                    // value. If several rows match, the last one wins.
                    System.Windows.Forms.ListViewItem tmp1 = new System.Windows.Forms.ListViewItem();
                    foreach (System.Windows.Forms.ListViewItem lvi1 in listView1.Items)
                        if (lvi1.Text == "Para# Nummer")
                            tmp1 = lvi1;
                    if (tmp1.SubItems.Count <= 1)
                    {
                        eventLock = 0;
                        return;
                    }
                    string dt2 = tmp1.SubItems[1].Text;
                    if (dt2 != null)
                    {
                        // The value cell must be one letter followed by digits: "P105" gives 105.
                        // Anything else throws, which is not caught here.
                        int val2 = Int32.Parse(dt2.Substring(1));
                        if (listView1.SelectedItems.Count != 1)
                        {
                            eventLock = 0;
                            return;
                        }

                        System.Windows.Forms.ListViewItem lvi1 = listView1.SelectedItems[0];
                        if (lvi1.Text.StartsWith("Axis"))
                        {
                            string tmp;
                            // The axis is parsed from characters 4 and 5, so the selected row's
                            // text needs at least six characters. "Axis 2 value" gives " 2", which
                            // parses as 2.
                            tmp = lvi1.Text.Substring(4, 2);

                            int target = Int32.Parse(tmp);
                            tmp = lvi1.SubItems[1].Text;
                            int int_value = 0;

                            // For a "4 Char" parameter the cell holds text, so the parse fails and
                            // nothing is written.
                            try
                            {
                                int_value = Int32.Parse((tmp));
                            }
                            catch
                            {
                                eventLock = 0;
                                return;
                            }
                            int err_code;
                            // Parameters 0xA2 and 0xE8 use the overload with the extra 4000
                            // argument; all others use the plain one.
                            switch (val2)
                            {
                                case 0xA2:
                                case 0xE8:
                                    err_code = sd.Write((byte)val2, int_value, (byte)target, 0, 4000);
                                    break;
                                default:
                                    err_code = sd.Write((byte)val2, int_value, (byte)target, 0);
                                    break;
                            }
                            // Results of -1000 or below are decoded to a small code. For example,
                            // -3000 becomes -3, then 3, then 3 & 0xF = 3. Integer division
                            // truncates, so -1999 gives 1. The decoded value is then also compared
                            // with SDO_NOT_OK, so a code equal to it shows a second message.
                            if (err_code <= -1000)
                            {
                                err_code /= 1000;
                                err_code *= -1;
                                err_code &= 0xF;
                                Main_request_focus = true;
                                SdoMessage(err_code, val2);
                            }
                            if (err_code == (int) SDOReturnValue.SDO_NOT_OK)
                            {
                                Main_request_focus = true;
                                SdoMessage(2, val2);
                            }
                        }
                    }
                    break;
                case (int) EditMode.MACHINE:
                    break;
                case (int) EditMode.ENGINEER:
                    break;
                case (int) EditMode.EVVINEX_ONLY:
                    break;
                case (int) EditMode.MONITOR:
                    break;
                case (int) EditMode.IO:
                    break;
                default:
                    break;
            }
            eventLock = 0;
        }

        /// <summary>
        /// Re-reads the axis named by the selected "Axis n" row and, if the read returns 0, puts
        /// the new decimal value in its value cell. On any other result the cell keeps its old
        /// text. This acts only in NORMAL mode, and its label row is looked up as "Para Nummer".
        /// </summary>
        private void menuItem13_Click(object sender, System.EventArgs e)
        {
            
            if (eventLock == 1)
                return;
            eventLock=1;
            switch (Edit_mode)
            {
                case (int) EditMode.NORMAL:
                    System.Windows.Forms.ListViewItem tmp1 = new System.Windows.Forms.ListViewItem();
                    foreach (System.Windows.Forms.ListViewItem lvi1 in listView1.Items)
                        if (lvi1.Text == "Para Nummer")
                            tmp1 = lvi1;
                    if (tmp1.SubItems.Count <= 1)
                    {
                        eventLock = 0;
                        return;
                    }
                    string dt2 = tmp1.SubItems[1].Text;
                    if (dt2 != null)
                    {
                        int val2 = Int32.Parse(dt2.Substring(1));
                        if (listView1.SelectedItems.Count != 1)
                        {
                            eventLock = 0;
                            return;
                        }

                        System.Windows.Forms.ListViewItem lvi1 = listView1.SelectedItems[0];
                        if (lvi1.Text.StartsWith("Axis"))
                        {
                            // The axis comes from characters 4 and 5, the same way as in
                            // menuItem12_Click.
                            int target = Int32.Parse(lvi1.Text.Substring(4, 2));
                            
                            
                            int int_value = 0;
                            int res;
                            res=sd.Read((byte)val2,ref int_value, (byte)target, 0);
                            m_activity_indicator = 1;
                            if(res==0)                            
                            lvi1.SubItems[1].Text = int_value.ToString();                            
                            
                        }
                    }
                    break;
                case (int) EditMode.MACHINE:
                    break;
                case (int) EditMode.ENGINEER:
                    break;
                case (int) EditMode.EVVINEX_ONLY:
                    break;
                case (int) EditMode.MONITOR:
                    break;
                case (int) EditMode.IO:
                    break;
                default:
                    break;
            }
            eventLock = 0;
        }

        private void Form1_Resize(object sender, EventArgs e)
        {
            // The splitter handler is reused with null event args, so it must not use them.
            // Invalidate(true) also repaints the child controls.
            splitter1_SplitterMoved(sender, null);
            this.Invalidate(true);
        }
        
        /// <summary>
        /// Returns the first IniDataSet row with exactly this name, or null if there is none.
        /// </summary>
        public XML_files.NewDataSet.element1Row GetIniParamRow(string str)
        {
            foreach (XML_files.NewDataSet.element1Row ro in this.IniDataSet.element1)
                if (ro.IniParameterName == str)
                {
                    return ro;
                }
            return null;
        }

        /// <summary>
        /// The settings row of that name; a missing one is made (in group, Value "empty", 0, 0)
        /// and added, as SavePosition does. Used by the settings windows before they store a value.
        /// </summary>
        public XML_files.NewDataSet.element1Row MakeIniParamRow(string str, string group)
        {
            XML_files.NewDataSet.element1Row row = GetIniParamRow(str);
            if (row != null)
                return row;
            // The new row stays detached until Addelement1Row, so every field is set before it
            // joins the table.
            row = IniDataSet.element1.Newelement1Row();
            row.IniParameterName = str;
            row.Value = "empty";
            row.Groupe = group;
            row.ValueI = 0;
            row.ValueF = 0;
            IniDataSet.element1.Addelement1Row(row);
            return row;
        }

        /// <summary>
        /// Returns the Value of the first IniDataSet row with this name, or null if there is none.
        /// </summary>
        public string GetIniParamS(string str)
        {
            foreach (XML_files.NewDataSet.element1Row ro in this.IniDataSet.element1)
                if (ro.IniParameterName == str)
                {
                    return ro.Value;
                }
            return null;
        }
        /// <summary>
        /// Returns the first row's Value only up to its first space, comma, period, colon or
        /// carriage return. For example, "ab,cd" gives "ab", and a Value that starts with a
        /// delimiter gives "".
        /// </summary>
        public string GetIniParamSS(string str)
        {
            string delimStr = " ,.:\r";
            char[] delimiter = delimStr.ToCharArray();            
            foreach (XML_files.NewDataSet.element1Row ro in this.IniDataSet.element1)
                if (ro.IniParameterName == str)
                {
                    return ro.Value.Split(delimiter)[0];
                }
            return null;
        }
        /// <summary>
        /// The GetIniString overloads search MessageDataSet, not IniDataSet. Rows with a null name
        /// are skipped, and the first match's Value or null is returned.
        /// </summary>
        public string GetIniString(string str)
        {
            XML_files.NewDataSet.element1DataTable dataTable1;
            dataTable1 = this.MessageDataSet.element1;
            foreach (XML_files.NewDataSet.element1Row ro in dataTable1)            
                if (ro.IniParameterName!=null&&ro.IniParameterName == str)
                {
                    return ro.Value;
                }
            return null;
        }
        /// <summary>
        /// Name and Groupe must both match. RefreshParameters uses this overload with group MAIN
        /// for its column headers.
        /// </summary>
        public string GetIniString(string str, string group)
        {
            XML_files.NewDataSet.element1DataTable dataTable1 = this.MessageDataSet.element1;
            foreach (XML_files.NewDataSet.element1Row ro in dataTable1)
            {
                if (ro.IniParameterName != null && ro.Groupe==group && ro.IniParameterName == str)
                {
                    return ro.Value;
                }
            }
            return null;
        }
        /// <summary>
        /// The name must match and ValueI must equal valI, in any group.
        /// </summary>
        public string GetIniString(string str,int valI)
        {
            XML_files.NewDataSet.element1DataTable dataTable1 = this.MessageDataSet.element1;
            foreach (XML_files.NewDataSet.element1Row ro in dataTable1)
            {
                if (ro.IniParameterName != null && (ro.IniParameterName == str) && (ro.ValueI==valI))
                {
                    return ro.Value;
                }
            }
            return null;
        }
        /// <summary>
        /// The nested ifs act as one condition: the name, ValueI and Groupe must all match.
        /// </summary>
        public string GetIniString(string str, string group, int valI)
        {
            XML_files.NewDataSet.element1DataTable dataTable1 = this.MessageDataSet.element1;
            foreach (XML_files.NewDataSet.element1Row ro in dataTable1)
            {
                if (ro.IniParameterName != null)
                if ((ro.IniParameterName == str) && (ro.ValueI == valI))
                if (ro.Groupe == group)
                {
                    return ro.Value;
                }
            }
            return null;
        }
        
        /// <summary>
        /// Searches IniDataSet by name and ValueI, and returns the first Value or null.
        /// </summary>
        public string GetIniParamS(string str, int valI)
        {
            foreach (XML_files.NewDataSet.element1Row ro in this.IniDataSet.element1)
                if ((ro.IniParameterName == str)&&(ro.ValueI==valI))
                {
                    return ro.Value;
                }
            return null;
        }
        /// <summary>
        /// ValueF is compared with exact float equality, so a stored value must equal valF bit for
        /// bit to match.
        /// </summary>
        public string GetIniParamS(string str, float valF)
        {
            foreach (XML_files.NewDataSet.element1Row ro in this.IniDataSet.element1)
                if ((ro.IniParameterName == str) && (ro.ValueF == valF))
                {
                    return ro.Value;
                }
            return null;
        }

        /// <summary>
        /// Returns 0 when the name is missing, which can't be told apart from a stored 0.
        /// </summary>
        public int GetIniParamI(string str)
        {
            foreach (XML_files.NewDataSet.element1Row ro in this.IniDataSet.element1)
                if (ro.IniParameterName == str)
                {
                    return ro.ValueI;
                }
            return 0;
        }
        /// <summary>
        /// Matches by name and exact ValueF, and returns ValueI or 0.
        /// </summary>
        public int GetIniParamI(string str, float valF)
        {
            foreach (XML_files.NewDataSet.element1Row ro in this.IniDataSet.element1)
                if ((ro.IniParameterName == str) && (ro.ValueF == valF))
                {
                    return ro.ValueI;
                }
            return 0;
        }
        /// <summary>
        /// Returns the first row's ValueF, or 0 when the name is missing.
        /// </summary>
        public float GetIniParamF(string str)
        {
            foreach (XML_files.NewDataSet.element1Row ro in this.IniDataSet.element1)
                if (ro.IniParameterName == str)
                {
                    return ro.ValueF;
                }
            return 0.0F;
        }
        public float GetIniParamI(string str, int valI)
        {            
            return 0.0F;
        }
      
        

        /// <summary>
        /// This is a linear scan. Each row's Parameter_Number is parsed from its second character
        /// on, so a row that isn't numeric there throws and ends the search.
        /// </summary>
        public XML_files.SDOParSet.SDOParElRow GetParam(int par)
        {
            XML_files.SDOParSet.SDOParElDataTable dataTable1 = ParDataSet.SDOParEl;
            foreach (XML_files.SDOParSet.SDOParElRow ro in dataTable1)
                {                    
                    if (par == Int32.Parse(ro.Parameter_Number.Substring(1)))
                    {
                        return ro;
                    }
                }

            return null;
        }
        /// <summary>
        /// The name is cut at its first space, comma, period, colon or carriage return, then
        /// matched exactly (case-sensitive) against _ASCII_Name. For example, "ab.c" looks up "ab".
        /// </summary>
        public XML_files.SDOParSet.SDOParElRow GetParam(string name)
        {
            XML_files.SDOParSet.SDOParElDataTable dataTable1 = ParDataSet.SDOParEl;
            string delimStr = " ,.:\r";
            char[] delimiter = delimStr.ToCharArray();
            string[] strgl = name.Split(delimiter);
            foreach (XML_files.SDOParSet.SDOParElRow ro in dataTable1)
            {
                if (strgl[0] == ro._ASCII_Name)
                {
                    return ro;
                }
            }
            return null;
        }

        /// <summary>
        /// Get Sercos Parameter Number using its name
        /// </summary>
        /// <param name="name">String with NAME of Sercos Paremeter</param>
        /// <returns>Sercos P-Parameter-Number of sercos parameter with</returns>
        public int GetParamNumber(string name)
        {
            XML_files.SDOParSet.SDOParElRow row;

            // An unknown name gives 0. A known one gives its Parameter_Number without the first
            // character, so "P105" gives 105.
            row = GetParam(name);
            if (row != null)
            {
                return Int32.Parse(row.Parameter_Number.Substring(1));
            }
            return 0;
        }
        /// <summary>
        /// Accepts "P" or "p" followed by an integer and returns its absolute value when below 256;
        /// otherwise it returns -1. For example, "p12" gives 12, "P-5" gives 5, "P256" gives -1,
        /// "P" gives -1, and "Px" fails to convert and gives -1.
        /// </summary>
        public int IsPxxString(string pxx)
        {
            if (pxx.Length <= 1)
                return -1;
            string tmp = pxx.ToUpper();
            if (tmp[0] != 'P')
                return -1;
            try
            {
                int value = Convert.ToInt32(tmp.Substring(1));
                if (value < 0)
                    value *= -1;
                if (value >= 256)
                    return -1;
                return value;
            }
            catch
            {
                return -1;
            }
        }



        /// <summary>
        /// Get Sercos Parameter using an index (Hashtable)
        /// </summary>
        /// <param name="index">array index of NAME of Sercos Paremeter</param>
        /// <returns>the row of a Sercos Paremeter with</returns>
        public XML_files.SDOParSet.SDOParElRow GetParamIdexed(int index)
        {
            // Only the upper bound is checked: an index at or past Count gives null.
            if (index >= ParDataSet.SDOParEl.Count)
                return null;

            return ParDataSet.SDOParEl[index];
        }

        public string GetParaMeterUnit(int par)
        {
            XML_files.SDOParSet.SDOParElRow row;

            row = GetParam(par);
            // An unknown parameter number has no unit, counts as numeric and is hidden.
            if (row == null)
                return "";
            return row.Einheit;
        }
        /// <summary>
        /// Returns 0 when Datenformat starts with "4 Char" and 1 for every other format, including
        /// an unknown parameter.
        /// </summary>
        public int GetParaMeterFormat(int par)
        {
            XML_files.SDOParSet.SDOParElRow row;

            row = GetParam(par);
            if (row == null)
                return 1;
            if (row.Datenformat.StartsWith("4 Char"))
                return 0;
            return 1;
        }
        /// <summary>
        /// Returns the Aktiv text, or "0" when the parameter is unknown or its Aktiv cell is null.
        /// Callers parse this and drop activity 0 in their filters.
        /// </summary>
        public string GetParaMeterActivity(int par)
        {
            XML_files.SDOParSet.SDOParElRow row;

            row = GetParam(par);
            if(row == null || row.IsAktivNull())
                return "0";
            return row.Aktiv;
        }

    }
}
