/*
 * Handles three jobs for the main form: checking or flashing a drive firmware image read from a
 * hex file, resizing the status-bar area when the splitter moves, and the per-axis enable, unbreak
 * and operating-mode controls. All handlers share the form field eventLock as a re-entry guard;
 * the firmware handler always takes it, while the axis handlers take it only when
 * request_critical_section is above 1. Every drive access goes through sd.Write/sd.Read, and in
 * the axis handlers the third argument is 1, 2 or 3, matching the handler's axis number. A write
 * result of -8 or below is turned into a small code and passed to SdoMessage together with the
 * index that was written. Flashing runs in a fixed order: classify the file, verify its checksum,
 * request and confirm the reboot state, reconnect, probe the loader with VER, erase, send LOAD,
 * stream the lines, restart the drive and reconnect.
 */
using System;
using System.Threading;
using System.Windows.Forms;
using System.IO;
using System.IO.Ports;

using evdeRel;
using rpaulo;
using driveLibUart;

namespace evdeRel
{
	public partial class Form1 : System.Windows.Forms.Form
	{
        /// <summary>
        /// Click handler for the firmware toolbar; FlashRead compares a checksum read from the
        /// drive with one computed from the file, and FlashProgram flashes the file. The hex file
        /// is read twice: once here to classify it and count its lines, and again during
        /// programming to send it. Every early return sets eventLock back to 0; a path that skipped
        /// this would leave the handler locked against later clicks.
        /// </summary>
        private void FirmwareToolbar_ButtonClick(Object sender, System.Windows.Forms.ToolBarButtonClickEventArgs e)
        {
            DialogResult res;
            string hex_line, start_prefix, msgBoxMessage;

            StreamReader hex_file;

            // 255 matches no case in the switches below, so it only survives when the file is
            // empty and the loop never runs; act_line then also stays 0.
            int blockKind = 255;
            
            
            // Re-entry guard: a click that arrives while a flash is still running, for example
            // through Application.DoEvents in the loops below, is ignored.
            if (eventLock == 1)
                return;
            eventLock = 1;


            // Both checks must pass: the link status must be REPLY_CONNECTED and the form must not
            // be in offline mode.
            if (sd.status != (int)DriveStatus.REPLY_CONNECTED || IsOffline == 1)
            {
                msgBoxMessage = GetIniString("PLEASE_CONNECT_DRIVE", "MSGBOX");
                string caption = GetIniString("FIRMWARE_MSGBOX", "MSGBOX", 0);
                MessageBox.Show(msgBoxMessage, caption,
                            MessageBoxButtons.OK, MessageBoxIcon.Error,
                            MessageBoxDefaultButton.Button1, MessageBoxOptions.RightAlign);

                eventLock = 0;
                return;
            }


            //for readind .hex from file
            this.openHexDialog.Filter = "txt files (*.txt)|*.txt|Hex files (*.hex)|*.hex|All files (*.*)|*.*";
            // FilterIndex is 1-based, so 2 selects the "Hex files (*.hex)" entry of the filter
            // string above.
            this.openHexDialog.FilterIndex = 2;
            this.openHexDialog.AddExtension = true;


            DialogResult result1 = openHexDialog.ShowDialog();
            if (result1 == DialogResult.Cancel)
            {
                eventLock = 0;
                return;
            }

            // The path is kept in hexstring because the file is opened again for streaming and is
            // also passed to FirmwareCheksum.
            string hexstring = openHexDialog.FileName;
            hex_file = new StreamReader(hexstring);

            int act_line = 0;

            string caption2;

            // The caption is chosen by which button raised the click; any other button gets the
            // generic caption (index 0).
            if (e.Button == FlashRead)
                caption2 = GetIniString("FIRMWARE_MSGBOX", "MSGBOX", 1);
            else if (e.Button == FlashProgram)
                caption2 = GetIniString("FIRMWARE_MSGBOX", "MSGBOX", 2);
            else
                caption2 = GetIniString("FIRMWARE_MSGBOX", "MSGBOX", 0);


            // Only the first pass does any work; every later pass just counts lines, so act_line
            // ends equal to the number of lines in the file and later sets the progress bar range.
            while ((hex_line = hex_file.ReadLine()) != null)
            {
                // act_line++ == 0 is true only on the first line, and it increments the counter
                // even on that pass.
                if (act_line++ == 0)	//test the first line
                {
                    // The first line is checked against a fixed serial-number prefix before any
                    // configured prefix, and blockKind 10 is kept whenever it matches.
                    start_prefix = ":02000004000E";
                    blockKind = 10;
                    if (hex_line.StartsWith(start_prefix))
                    {
                        res = MessageBox.Show("Seriennummer schreiben..", caption2,
                            MessageBoxButtons.OKCancel, MessageBoxIcon.Information,
                            MessageBoxDefaultButton.Button1, MessageBoxOptions.RightAlign);
                        if (res == DialogResult.Cancel)
                        {
                            eventLock = 0;
                            hex_file.Close();
                            return;
                        }
                    }
                    else
                    {
                        // Each file kind takes its prefix and its blockKind from the same ini key,
                        // read once as a string and once as an integer. The later switches treat
                        // blockKind 0, 1, 2 and 3 as boot, main, SST boot and SST main, so the ini
                        // values must match those numbers.
                        start_prefix = GetIniParamS("HEX_BOOT_START");
                        blockKind = GetIniParamI("HEX_BOOT_START");
                        if (hex_line.StartsWith(start_prefix))
                        {
                            msgBoxMessage = GetIniString("FIRMWARE_INFO", "MSGBOX", 0);
                            res = MessageBox.Show(msgBoxMessage, caption2,
                                MessageBoxButtons.OKCancel, MessageBoxIcon.Information,
                                MessageBoxDefaultButton.Button1, MessageBoxOptions.RightAlign);
                            if (res == DialogResult.Cancel)
                            {
                                eventLock = 0;
                                hex_file.Close();
                                return;
                            }
                        }
                        else
                        {
                            start_prefix = GetIniParamS("HEX_MAIN_START");
                            blockKind = GetIniParamI("HEX_MAIN_START");
                            if (hex_line.StartsWith(start_prefix))
                            {
                                msgBoxMessage = GetIniString("FIRMWARE_INFO", "MSGBOX", 1);
                                res = MessageBox.Show(msgBoxMessage, caption2,
                                    MessageBoxButtons.OKCancel, MessageBoxIcon.Information,
                                    MessageBoxDefaultButton.Button1, MessageBoxOptions.RightAlign);
                                if (res == DialogResult.Cancel)
                                {
                                    eventLock = 0;
                                    hex_file.Close();
                                    return;
                                }
                            }
                            else
                            {
                                start_prefix = GetIniParamS("HEX_BOOT_SST_START");
                                blockKind = GetIniParamI("HEX_BOOT_SST_START");
                                if (hex_line.StartsWith(start_prefix))
                                {
                                    // SST images are recognised by their first two lines. The
                                    // extra ReadLine is paired with act_line++ so the line count
                                    // stays correct after the loop.
                                    act_line++;
                                    string temp_line = hex_file.ReadLine();

                                    // A file that ends after the first line has no second line
                                    // (null), so it is not an SST boot image.
                                    if (temp_line != null && temp_line.StartsWith(GetIniParamS("HEX_BOOT_SST_2START")))
                                    {
                                        blockKind = GetIniParamI("HEX_BOOT_SST_2START");
                                        msgBoxMessage = GetIniString("FIRMWARE_INFO", "MSGBOX", 2);
                                        res = MessageBox.Show(msgBoxMessage, caption2,
                                            MessageBoxButtons.OKCancel, MessageBoxIcon.Information,
                                            MessageBoxDefaultButton.Button1, MessageBoxOptions.RightAlign);
                                        if (res == DialogResult.Cancel)
                                        {
                                            eventLock = 0;
                                            hex_file.Close();
                                            return;
                                        }
                                        // continue skips the main-SST test and the error below;
                                        // the loop then only goes on counting the remaining lines.
                                        continue;
                                    }
                                }

                                // Reached when the first line is not an SST boot start, or when
                                // its second line did not match; blockKind is overwritten here in
                                // either case.
                                start_prefix = GetIniParamS("HEX_MAIN_SST_START");
                                blockKind = GetIniParamI("HEX_MAIN_SST_START");
                                if (hex_line.StartsWith(start_prefix))
                                {
                                    act_line++;
                                    string temp_line = hex_file.ReadLine();

                                    if (temp_line != null && temp_line.StartsWith(GetIniParamS("HEX_MAIN_SST_2START")))
                                    {
                                        blockKind = GetIniParamI("HEX_MAIN_SST_2START");
                                        msgBoxMessage = GetIniString("FIRMWARE_INFO", "MSGBOX", 3);
                                        res = MessageBox.Show(msgBoxMessage, caption2,
                                            MessageBoxButtons.OKCancel, MessageBoxIcon.Information,
                                            MessageBoxDefaultButton.Button1, MessageBoxOptions.RightAlign);
                                        if (res == DialogResult.Cancel)
                                        {
                                            eventLock = 0;
                                            hex_file.Close();
                                            return;
                                        }
                                        continue;
                                    }
                                }

                                // No known prefix matched the first line, so the file is rejected
                                // before anything is sent to the drive.
                                msgBoxMessage = GetIniString("FIRMWARE_ERROR", "MSGBOX", 1);
                                MessageBox.Show(msgBoxMessage, caption2,
                                MessageBoxButtons.OK, MessageBoxIcon.Error,
                                MessageBoxDefaultButton.Button1, MessageBoxOptions.RightAlign);

                                eventLock = 0;
                                hex_file.Close();
                                return;
                            }
                        }
                    }
                }
            }

            // The reader is closed here; the programming path opens a new StreamReader on the same
            // path.
            hex_file.Close();


            int checksum_red = 0;
            int checksum_computar = 0;
            int checksum_adr = 0;

            // FirmwareCheksum gets the path, the line count and the file kind, and returns the
            // computed value through checksum_computar. If it fails, nothing is sent to the drive.
            if (!FirmwareCheksum(hexstring, act_line, ref checksum_computar, blockKind))
            {
                string error_message;
                error_message = GetIniString("FIRMWARE_ERROR", "MSGBOX", 2);
                MessageBox.Show(error_message, caption2,
                    MessageBoxButtons.OK, MessageBoxIcon.Error,
                    MessageBoxDefaultButton.Button1, MessageBoxOptions.RightAlign);

                eventLock = 0;
                return;
            }

            if (e.Button == FlashRead)
            {
                // Each file kind reads its checksum from its own address. The boot, main and SST
                // addresses come from the ini file; the serial-number image uses a fixed address.
                switch (blockKind)
                {
                    case 0: // boot
                        checksum_adr = GetIniParamI("HEX_BOOT_CHEKSUM_ADR");
                        break;
                    case 1: // main image
                        checksum_adr = GetIniParamI("HEX_MAIN_CHEKSUM_ADR");
                        // Adding 16777216 (1 << 24) sets bit 24 of the configured main-image
                        // address before it is written to the drive.
                        checksum_adr += 16777216;
                        break;
                    case 2:	// sst boot
                        checksum_adr = GetIniParamI("HEX_BOOT_SST_CHEKSUM_ADR");
                        break;
                    case 3:	// sst main
                        checksum_adr = GetIniParamI("HEX_MAIN_SST_CHEKSUM_ADR");
                        break;
                    case 10:
                        // Used only for blockKind 10; this address does not come from the ini
                        // file.
                        checksum_adr = 917536; //SERIAL_NUMBER_ADR
                        break;
                    default:
                        checksum_adr = 0;
                        break;
                }

                // Order matters: index 242 receives the address, a write of -1 to 245 follows, and
                // only then is index 243 read into checksum_red.
                sd.Write(242, checksum_adr, 1, 0);
                sd.Write(245, -1, 1, 0);
                sd.Read(243, ref checksum_red, 1, 0);

                // Set after drive traffic, as after every other exchange in this handler.
                m_activity_indicator = 1;

                //Display result
                if (checksum_red == checksum_computar)
                {
                    // Equal values give the information message (FIRMWARE_ERROR entry 3); a
                    // mismatch gives the error message (entry 4), both under caption entry 1.
                    string message = GetIniString("FIRMWARE_ERROR", "MSGBOX", 3);
                    string caption = GetIniString("FIRMWARE_MSGBOX", "MSGBOX", 1);
                    MessageBox.Show(message, caption,
                    MessageBoxButtons.OK, MessageBoxIcon.Information,
                    MessageBoxDefaultButton.Button1, MessageBoxOptions.RightAlign);
                }
                else
                {
                    string message = GetIniString("FIRMWARE_ERROR", "MSGBOX", 4);
                    string caption = GetIniString("FIRMWARE_MSGBOX", "MSGBOX", 1);
                    MessageBox.Show(message, caption,
                    MessageBoxButtons.OK, MessageBoxIcon.Error,
                    MessageBoxDefaultButton.Button1, MessageBoxOptions.RightAlign);
                }

                eventLock = 0;
            }
            else
            {
                // k takes two roles: it is the poll counter of the reboot check, and later it
                // flags a failed upload with 1. It starts at 0, so a path that never sets it
                // counts as success.
                int k = 0, boot_stat = 0, alt_reboot_type = 0;

                if (e.Button == FlashProgram)
                {
                    // Monitoring, status polling and parameter refresh are switched off before the
                    // drive is asked to change state, so they do not use the link during flashing.
                    stopthemonitor = 1;
                    drive_status_pooling_disable = 1;
                    request_parameter_refresh = 0;

                    // request reboot state
                    switch (blockKind)
                    {
                        // Boot, main and serial-number images need value 2 at index 224; SST
                        // images need 3. If the drive already reports the target value,
                        // alt_reboot_type is set to 1 and no write is made.
                        case 0: // boot
                            sd.Read(224, ref boot_stat, 1, 0);
                            m_activity_indicator = 1;

                            // Example: reading boot_stat 2 for a main image sets alt_reboot_type
                            // to 1, which later skips the USB disconnect and reconnect.
                            if (boot_stat == 2)
                            {
                                alt_reboot_type = 1;
                            }
                            else
                            {
                                sd.Write(224, 2, 1, 0);
                                statusBarPanel1.Text = GetIniString("REBOOT", "STATUS_BAR", 2);
                            }
                            break;

                        case 1: // main
                            sd.Read(224, ref boot_stat, 1, 0);
                            m_activity_indicator = 1;

                            if (boot_stat == 2)
                            {
                                alt_reboot_type = 1;
                            }
                            else
                            {
                                sd.Write(224, 2, 1, 0);
                                statusBarPanel1.Text = GetIniString("REBOOT", "STATUS_BAR", 2);
                            }
                            break;

                        case 10: // serial number
                            sd.Read(224, ref boot_stat, 1, 0);
                            m_activity_indicator = 1;

                            if (boot_stat == 2)
                            {
                                alt_reboot_type = 1;
                            }
                            else
                            {
                                sd.Write(224, 2, 1, 0);
                                statusBarPanel1.Text = GetIniString("REBOOT", "STATUS_BAR", 2);
                            }
                            break;

                            
                        // The SST cases differ from the cases above only in the target value 3 and
                        // the status bar string index 3.
                        case 2: // sst boot
                            sd.Read(224, ref boot_stat, 1, 0);
                            m_activity_indicator = 1;

                            if (boot_stat == 3)
                            {
                                alt_reboot_type = 1;
                            }
                            else
                            {
                                sd.Write(224, 3, 1, 0);
                                statusBarPanel1.Text = GetIniString("REBOOT", "STATUS_BAR", 3);
                            }
                            break;
                        
                        case 3:	// sst main
                            sd.Read(224, ref boot_stat, 1, 0);
                            m_activity_indicator = 1;

                            if (boot_stat == 3)
                            {
                                alt_reboot_type = 1;
                            }
                            else
                            {
                                sd.Write(224, 3, 1, 0);
                                statusBarPanel1.Text = GetIniString("REBOOT", "STATUS_BAR", 3);
                            }
                            break;
                    }

                    drive_status_pooling_disable = 1;
                    request_parameter_refresh = 0;

                    // On interface_type 1, the link is dropped 200 ms after the write, but only if
                    // a state change was actually requested.
                    if (interface_type == 1 && alt_reboot_type == 0)
                    {
                        Thread.Sleep(200);
                        sd.Disconnect();
                    }

                    // The wait time depends on the interface and comes from the ini file; the wait
                    // happens whether or not a write was made.
                    if (interface_type == 1)
                        Thread.Sleep(GetIniParamI("BOOT_REBOOT_TIMEOUT_USB"));
                    else
                        Thread.Sleep(GetIniParamI("BOOT_REBOOT_TIMEOUT"));


                    // Reconnects to the same interfaceName that was used before the disconnect.
                    if (interface_type == 1 && alt_reboot_type == 0)
                        sd.Connect(sd.interfaceName);

                    // k-start after reboot
                    for (k = 0; k < 4; k++)
                    {
                        // Polls index 224 up to 4 times, 1 s apart, until it shows the value
                        // requested above. When no poll matches, the loop ends with k equal to 4.
                        sd.Read(224, ref boot_stat, 1, 0);

                        m_activity_indicator = 1;

                        // The grouping matches the request step: blockKind 0, 1 and 10 wait for 2,
                        // and blockKind 2 and above wait for 3.
                        if (blockKind < 2 || blockKind == 10)
                        {
                            if (boot_stat == 2)
                                break;
                        }
                        else if (blockKind >= 2 && boot_stat == 3)
                            break;

                        System.Threading.Thread.Sleep(1000);
                    }


                    // k is 4 only when all four polls missed. The status bar text is set twice;
                    // the second line overwrites the first with the ini string.
                    if (k >= 4) //Failed
                    {
                        statusBarPanel1.Text = "K-START FAILED";
                        statusBarPanel1.Text = GetIniString("KSTARTFAILED", "STATUS_BAR");

                        string caption = GetIniString("FIRMWARE_MSGBOX", "MSGBOX", 0);
                        MessageBox.Show(statusBarPanel1.Text, caption,
                                        MessageBoxButtons.OK, MessageBoxIcon.Error,
                                        MessageBoxDefaultButton.Button1, MessageBoxOptions.RightAlign);
                        eventLock = 0;
                        return;

                    }

                    // A disconnect followed by a connect is done by calling the toolbar handler
                    // with those buttons. eventLock is cleared only around each nested call and
                    // set back to 1 right after it.
                    ToolBarButtonClickEventArgs e2 = new ToolBarButtonClickEventArgs(disconnect);

                    eventLock = 0;
                    toolBar1_ButtonClick(sender, e2);
                    eventLock = 1;
                    IsOffline = 0;

                    // connect2boot is 1 only while the connect call runs, and is cleared right
                    // after it returns.
                    connect2boot = 1;
                    //connect
                    ToolBarButtonClickEventArgs e3 = new ToolBarButtonClickEventArgs(connect);

                    eventLock = 0;
                    toolBar1_ButtonClick(sender, e3);
                    eventLock = 1;

                    connect2boot = 0;

                    //Check version
                    int ackEachLine = 1;
                    bool isOldFirmware = true;
                    // A reply to VER that holds "ion" marks a loader that streams lines without a
                    // per-line handshake (ackEachLine 0). Replies with only "B" or "V" still clear
                    // isOldFirmware but keep line-by-line acknowledgement.
                    if (SendRecString("VER\r\n", "ion", 105, 500, false))
                    {
                        isOldFirmware = false;
                        ackEachLine = 0;
                    }
                    else
                    {
                        // Up to three VER requests can be sent. Either reply may clear
                        // isOldFirmware, and ackEachLine stays 1 in both cases.
                        if (SendRecString("VER\r\n", "B", 105, 500, false))
                            isOldFirmware = false;
                        if (SendRecString("VER\r\n", "V", 105, 500, false))
                            isOldFirmware = false;
                    }


                    // For kinds 0 to 3, blockKind also picks the ERASE status string; the
                    // serial-number image uses fixed text.
                    if (blockKind != 10)
                        statusBarPanel1.Text = GetIniString("ERASE", "STATUS_BAR", blockKind);
                    else
                        statusBarPanel1.Text = "Lösche Seriennummer";

                    // The erase command depends only on the image kind: both boot kinds send ERASE
                    // BOOT, both main kinds send ERASE BLOCK1, and the serial-number image sends
                    // ERASE BLOCKFE.
                    switch (blockKind)
                    {
                        case 0:
                        case 2:
                            msgBoxMessage = "ERASE BOOT\r\n";
                            break;
                        case 1:
                        case 3:
                            msgBoxMessage = "ERASE BLOCK1\r\n";
                            break;
                        case 10:
                            msgBoxMessage = "ERASE BLOCKFE\r\n";
                            break;
                        default:
                            msgBoxMessage = null;
                            break;
                    }

                    bool stat = false;


                    // Old firmware blocks here until "OK" arrives or the erase timeout runs out.
                    // Newer firmware only gets the command sent, and its "OK" is looked for in the
                    // progress loop below.
                    if (isOldFirmware)
                        stat = SendRecString(msgBoxMessage, "OK", 0, GetIniParamI("FIRMWARE_ERASE_TIMEOUT"), isOldFirmware);
                    else
                        SendString(msgBoxMessage);



                    progressBar1.Value = 0;
                    progressBar1.Maximum = 10;
                    progressBar1.Step = 1;
                    progressBar1.Visible = true;

                    // The erase timeout is split into 10 steps. Example: 8000 ms gives 800 ms per
                    // step, so the bar fills in about 8 s. For old firmware all 10 steps always
                    // run, even though stat is already known.
                    int wait_back = GetIniParamI("FIRMWARE_ERASE_TIMEOUT") / 10;

                    for (int i = 10; i > 0; i--)
                    {
                        progressBar1.Value += 1;
                        progressBar1_Check();
                        Thread.Sleep(wait_back);
                        Application.DoEvents();

                        // Newer firmware polls for "OK" after each step. Setting i to 0 ends the
                        // loop early once the reply has arrived.
                        if (!isOldFirmware && WaitFor("OK", 2))
                        {
                            stat = true;
                            i = 0;
                        }
                    }

                    // A failed erase returns before any data is sent, and leaves monitoring and
                    // polling switched off.
                    if (!stat)
                    {
                        eventLock = 0;
                        statusBarPanel1.Text = GetIniString("ERASEFAILED", "STATUS_BAR");

                        string caption = GetIniString("FIRMWARE_MSGBOX", "MSGBOX", 0);
                        MessageBox.Show(statusBarPanel1.Text, caption,
                                        MessageBoxButtons.OK, MessageBoxIcon.Error,
                                        MessageBoxDefaultButton.Button1, MessageBoxOptions.RightAlign);
                        return;
                    }

                    statusBarPanel1.Text = GetIniString("BOOTLOADER", "STATUS_BAR");

                    progressBar1.Value = 10;
                    progressBar1_Check();


                    statusBarPanel1.ToolTipText = "";
                    statusBarPanel2.ToolTipText = "";


                    Thread.Sleep(200);
                    Application.DoEvents();

                    statusBarPanel1.Text = GetIniString("LOADFLASH", "STATUS_BAR");

                    progressBar1.Value = 0;
                    progressBar1_Check();


                    Thread.Sleep(200);
                    Application.DoEvents();



                    // The LOAD command must be answered with "DATA" within 5000 ms before any line
                    // is sent. Otherwise the handler returns with only the tooltips restored.
                    if (SendRecString("LOAD\r\n", "DATA", 0, 5000, isOldFirmware))
                        statusBarPanel1.Text = GetIniString("LOADFINISHED", "STATUS_BAR");
                    else
                    {
                        eventLock = 0;
                        statusBarPanel1.ToolTipText = GetIniString("statusBarPanel1_tooltip", "STATUS_BAR");
                        statusBarPanel2.ToolTipText = GetIniString("statusBarPanel2_tooltip", "STATUS_BAR");
                        return;
                    }

                    int curline = 0;

                    // The same file is read again from its start; act_line from the first pass
                    // sets the range of the progress bar.
                    hex_file = new StreamReader(hexstring);
                    k = 0;

                    progressBar1.Value = 0;
                    progressBar1.Maximum = act_line;
                    progressBar1.Step = 1;
                    progressBar1.Visible = true;

                    while ((hex_line = hex_file.ReadLine()) != null)
                    {
                        Application.DoEvents();
                        curline++;
                        progressBar1.Value += 1;
                        progressBar1_Check();

                        // The end-of-file record triggers the drive's own checksum pass, and the
                        // drive confirms with "END". On a missed reply the record is sent once
                        // more; a second miss fails the upload.
                        if (hex_line.StartsWith(":00000001F"))
                        {
                            statusBarPanel1.Text = GetIniString("FLASH_CALC_CHECKSUM", "STATUS_BAR");

                            if (SendRecString(hex_line + "\r\n", "END", 234, 5000, isOldFirmware))
                                statusBarPanel1.Text = GetIniString("FLASH_DONE", "STATUS_BAR");
                            else if (SendRecString(hex_line + "\r\n", "END", 234, 5000, isOldFirmware))
                                statusBarPanel1.Text = GetIniString("FLASH_DONE", "STATUS_BAR");
                            else
                            {
                                k = 1;
                                break;
                            }
                        }
                        else if (curline > 1)
                        {
                            if (ackEachLine == 0)
                            {
                                if (curline % 500 == 1)
                                    SendRecString(hex_line + "\r\n", "EDN", 46, 0, isOldFirmware);
                                else
                                    SendString(hex_line + "\r\n");
                                statusBarPanel1.Text = GetIniString("FLASHLINE", "STATUS_BAR")
                                                        + curline.ToString() + "/" + act_line.ToString();
                            }
                            else if (SendRecString(hex_line + "\r\n", "EDN", 46, 500, isOldFirmware))
                                statusBarPanel1.Text = GetIniString("FLASHLINE", "STATUS_BAR")
                                                        + curline.ToString() + "/" + act_line.ToString();
                            else
                            {
                                k = 1;
                                break;
                            }
                        }
                        else if (isOldFirmware)
                            SendRecString(hex_line + "\r\n", "EDN", 46, 0, isOldFirmware);
                        else
                            SendString(hex_line + "\r\n");
                    }
                }

                // The tooltips cleared before the erase are restored on both the success path and
                // the failure path.
                statusBarPanel1.ToolTipText = GetIniString("statusBarPanel1_tooltip", "STATUS_BAR");
                statusBarPanel2.ToolTipText = GetIniString("statusBarPanel2_tooltip", "STATUS_BAR");

                if (k == 0)
                {
                    // On success, value 1 is written to index 224, and on interface_type 1 the
                    // link is dropped 200 ms later. After a fixed 3000 ms wait, a second 10-step
                    // wait uses FIRMWARE_REBOOT_TIMEOUT / 10 per step.
                    Thread.Sleep(200);
                    progressBar1.Value = 0;
                    progressBar1_Check();
                    Application.DoEvents();

                    //k - start
                    sd.Write(224, 1, 1, 0);

                    if (interface_type == 1)
                    {
                        Thread.Sleep(200);
                        sd.Disconnect();
                    }

                    Thread.Sleep(3000);
                    statusBarPanel1.Text = GetIniString("BOOTING", "STATUS_BAR");

                    progressBar1.Value = 0;
                    progressBar1.Maximum = 10;
                    progressBar1.Step = 1;
                    progressBar1.Visible = true;


                    int wait_back = GetIniParamI("FIRMWARE_REBOOT_TIMEOUT") / 10;

                    for (int i = 10; i > 0; i--)
                    {
                        progressBar1.Value += 1;
                        progressBar1_Check();
                        Thread.Sleep(wait_back);
                        Application.DoEvents();
                    }



                    // The disconnect and connect clicks are repeated as after the reboot request,
                    // this time without connect2boot.
                    ToolBarButtonClickEventArgs e2 = new ToolBarButtonClickEventArgs(disconnect);

                    eventLock = 0;
                    toolBar1_ButtonClick(sender, e2);
                    eventLock = 1;
                    IsOffline = 0;

                    //connect
                    ToolBarButtonClickEventArgs e3 = new ToolBarButtonClickEventArgs(connect);

                    eventLock = 0;
                    // eventLock is not set back to 1 after this call; the final assignment below
                    // clears it anyway.
                    toolBar1_ButtonClick(sender, e3);
                }
                else
                    statusBarPanel1.Text = GetIniString("FIRMWARE_TIMEOUT", "FIRMWARE");

                // For FlashRead, hex_file was already closed above. For programming, this closes
                // the second reader.
                eventLock = 0;
                hex_file.Close();
            }
        }

		/// <summary>
		/// Sizes the status-bar and progress-bar holders to the tree view width, less the status
		/// bar holder's left padding.
		/// </summary>
		private void splitter1_SplitterMoved(object sender, System.Windows.Forms.SplitterEventArgs e)
		{
			int ret;

			ret = treeView1.Width - toolBarManager.GetHolder(statusBar1).DockPadding.Left;

			// The width is clamped to 100..500. Example: a width of 620 with padding 20 gives 600,
			// which is clamped to 500.
			if (ret < 100)
				ret = 100;

			if (ret > 500)
				ret = 500;

			// The two panels split the width 70/30. Example: 300 gives 210 and 90, and the status
			// bar becomes 340.
			statusBarPanel1.Width = (int)(ret * 0.7);
			statusBarPanel2.Width = (int)(ret * 0.3);

			// Both holders add their own left padding back, so their content area matches the
			// computed width.
			statusBar1.Width = ret + 40;
			toolBarManager.GetHolder(progressBar1).Width = ret +
				toolBarManager.GetHolder(progressBar1).DockPadding.Left;
			toolBarManager.GetHolder(statusBar1).Width = ret +
				toolBarManager.GetHolder(statusBar1).DockPadding.Left;
		}

		/// <summary>
		/// Handles the enable and unbreak buttons of axis 1. Index 220 takes 1 or 0 from the
		/// button's Pushed state, and index 221 takes 1 to unbreak.
		/// </summary>
		private void Axis1_ButtonClick(object sender,
			System.Windows.Forms.ToolBarButtonClickEventArgs e)
		{
			int ret;

			// The lock is used only when request_critical_section is above 1. Below that, several
			// handlers can run at once, and eventLock is neither checked nor changed.
			if (request_critical_section > 1)
			{
				if (eventLock == 1)
				{
					// A click that is refused still flips Pushed back, so the button shows the
					// state it had before the click.
					if (e.Button.Pushed)
						e.Button.Pushed = false;
					else
						e.Button.Pushed = true;

					return;
				}

				eventLock = 1;
			}

			if (e.Button == drive_enable)
			{
				if (drive_enable.Pushed)
				{
					// On failure, Pushed and the image are reset to the disabled state (image 15),
					// so the button keeps matching the drive. On success the button shows image
					// 16. In these handlers 16 goes with pushed and 15 with not pushed.
					ret = sd.Write(220, 1, 1, 0);
					if (ret <= -8)
					{
						// A failure code is decoded as the thousands part, made positive and
						// masked to 4 bits. Example: -5003 gives -5, then 5, then 5. -17042 gives
						// 17, then 1. Values from -8 to -999 give 0.
						ret /= 1000;
						ret *= -1;
						ret &= 15;

						drive_enable.Pushed = false;
						drive_enable.ImageIndex = 15;
						Main_request_focus = true;

						SdoMessage(ret, 220);
					}
					else
					{
						drive_enable.ImageIndex = 16;
					
						// The lock is cleared before treeView1_AfterSelect runs, so the refresh
						// starts with eventLock at 0.
						if (request_critical_section > 1)
							eventLock = 0;

						// The tree view is reloaded only in NORMAL edit mode and only when
						// parameter refresh is on. The flash handler sets
						// request_parameter_refresh to 0, which keeps this reload off.
						if (Edit_mode == (int) EditMode.NORMAL && request_parameter_refresh == 1)
							treeView1_AfterSelect(sender, null);
					}
				}
				else
				{
					ret = sd.Write(220, 0, 1, 0);
					if (ret <= -8)
					{
						ret /= 1000;
						ret *= -1;
						ret &= 15;

						// A failed disable puts the button back to pushed with image 16, since the
						// drive is still enabled.
						drive_enable.Pushed = true;
						drive_enable.ImageIndex = 16;
						Main_request_focus = true;

						SdoMessage(ret, 220);
					}
					else
					{
						drive_enable.ImageIndex = 15;

						if (request_critical_section > 1)
							eventLock = 0;

						if (Edit_mode == (int) EditMode.NORMAL && request_parameter_refresh == 1)
							treeView1_AfterSelect(sender, null);
					}
				}
			}
			else if (e.Button == drive_unbreak)
			{
				// Unbreak is a one-shot action. Pushed is cleared whatever the result, so the
				// button never stays down.
				ret = sd.Write(221, 1, 1, 0);
				if (ret <= -8)
				{
					ret /= 1000;
					ret *= -1;
					ret &= 15;

					Main_request_focus = true;

					SdoMessage(ret, 221);
				}
				else
				{
					Request_status_Refresh();
				}
				drive_unbreak.Pushed = false;
			}

			// The parameter list is reloaded when the last tree selection starts with "K-". The
			// Length > 2 test means a selection of exactly "K-" is not reloaded.
			if (m_old_selection.Length > 2 && m_old_selection[0] == 'K' && m_old_selection[1] == '-')
				RefreshParameters(m_old_selection);

			// Cleared at the end on every path, including after a failed write, which left the
			// lock set above.
			if (request_critical_section > 1)
				eventLock = 0;

		}

		/// <summary>
		/// Same flow as the axis 1 handler, with axis number 2 in every drive access.
		/// </summary>
		private void Axis2_ButtonClick(object sender,
			System.Windows.Forms.ToolBarButtonClickEventArgs e)
		{
			if (request_critical_section > 1)
			{
				if (eventLock == 1)
				{
					if (e.Button.Pushed)
						e.Button.Pushed = false;
					else
						e.Button.Pushed = true;
	
					return;
				}

				eventLock = 1;
			}

			int ret;

			if (e.Button == drive_enable2)
			{
				if (drive_enable2.Pushed)
				{
					// On failure, SdoMessage is shown before the image is reset to 15. The state
					// after the handler is the same as for axis 1.
					ret = sd.Write(220, 1, 2, 0);

					if (ret <= -8)
					{
						ret /= 1000;
						ret *= -1;
						ret &= 15;

						drive_enable2.Pushed = false;
						Main_request_focus = true;
	
						SdoMessage(ret, 220);
						drive_enable2.ImageIndex = 15;
					}
					else
					{
						if (request_critical_section > 1)
							eventLock = 0;

						drive_enable2.ImageIndex = 16;
						if (Edit_mode == (int) EditMode.NORMAL && request_parameter_refresh == 1)
							treeView1_AfterSelect(sender, null);
					}
				}
				else
				{
					ret = sd.Write(220, 0, 2, 0);
					if (ret <= -8)
					{
						ret /= 1000;
						ret *= -1;
						ret &= 15;

						drive_enable2.Pushed = true;
						drive_enable2.ImageIndex = 16;
						Main_request_focus = true;

						SdoMessage(ret, 220);
					}
					else
					{
						drive_enable2.ImageIndex = 15;

						if (request_critical_section > 1)
							eventLock = 0;

						if (Edit_mode == (int) EditMode.NORMAL && request_parameter_refresh == 1)
							treeView1_AfterSelect(sender, null);
					}
				}
			}
			else if (e.Button == drive_unbreak2)
			{
				// Unbreak for axis 2: a failure is reported through SdoMessage, and a success asks
				// for a status refresh.
				ret = sd.Write(221, 1, 2, 0);
				if (ret <= -8)
				{
					ret /= 1000;
					ret *= -1;
					ret &= 15;

					Main_request_focus = true;

					SdoMessage(ret, 221);
				}
				else
					Request_status_Refresh();
				drive_unbreak2.Pushed = false;
			}

			if (m_old_selection.Length > 2 && m_old_selection[0] == 'K' && m_old_selection[1] == '-')
				RefreshParameters(m_old_selection);

			if (request_critical_section > 1)
				eventLock = 0;
			
		}

		/// <summary>
		/// Same flow as the axis 1 handler, with axis number 3 in every drive access.
		/// </summary>
		private void Axis3_ButtonClick(object sender,
			System.Windows.Forms.ToolBarButtonClickEventArgs e)
		{
			if (request_critical_section > 1)
			{
				if (eventLock == 1)
				{
					if (e.Button.Pushed)
						e.Button.Pushed = false;
					else
						e.Button.Pushed = true;

					return;
				}

				eventLock = 1;
			}

			int ret;

			if (e.Button == drive_enable3)
			{
				if (drive_enable3.Pushed)
				{
					// The enabled/disabled images and the Pushed rollback follow the same 15/16
					// rule as axes 1 and 2.
					ret = sd.Write(220, 1, 3, 0);
					if (ret <= -8)
					{
						ret /= 1000;
						ret *= -1;
						ret &= 15;
						
						drive_enable3.Pushed = false;
						drive_enable3.ImageIndex = 15;
						Main_request_focus = true;

						SdoMessage(ret, 220);
					}
					else
					{
						drive_enable3.ImageIndex = 16;	

						if (request_critical_section > 1)
							eventLock = 0;

						if (Edit_mode == (int) EditMode.NORMAL && request_parameter_refresh == 1)
							treeView1_AfterSelect(sender, null);
					}
				}
				else
				{
					ret = sd.Write(220, 0, 3, 0);
					if (ret <= -8)
					{
						ret /= 1000;
						ret *= -1;
						ret &= 15;

						drive_enable3.Pushed = true;
						drive_enable3.ImageIndex = 16;
						Main_request_focus = true;

						SdoMessage(ret, 220);
					}
					else
					{
						drive_enable3.ImageIndex = 15;

						if (request_critical_section > 1)
							eventLock = 0;

						if (Edit_mode == (int) EditMode.NORMAL && request_parameter_refresh == 1)
							treeView1_AfterSelect(sender, null);
					}
				}
			}
			else if (e.Button == drive_unbreak3)
			{
				ret = sd.Write(221, 1, 3, 0);
				if (ret <= -8)
				{
					ret /= 1000;
					ret *= -1;
					ret &= 15;

					Main_request_focus = true;

					SdoMessage(ret, 221);
				}
				else
					Request_status_Refresh();
				drive_unbreak3.Pushed = false;
			}

			if (m_old_selection.Length > 2 && m_old_selection[0] == 'K' && m_old_selection[1] == '-')
				RefreshParameters(m_old_selection);

			if (request_critical_section > 1)
				eventLock = 0;
		}

		/// <summary>
		/// Writes the operating mode chosen in comboBox1 to index 32 for axis 1. The value comes
		/// from the leading characters of the item text.
		/// </summary>
		private void Axis1_Mode_Change(object sender, System.EventArgs e)
		{
			if (request_critical_section > 1)
			{
				if (eventLock == 1)
					return;

				eventLock = 1;
			}

			int ret;
			int temp;
			string comboLine;

			// SelectedItem must not be null and its text must start with a digit, or with '-'
			// followed by a digit.
			comboLine = comboBox1.SelectedItem.ToString();

			// Only one digit is read, so the values written are limited to -9..9. Example: "-3
			// ..." writes -3, and "7 ..." writes 7.
			if (comboLine[0] == '-')
			{
				temp = int.Parse(comboLine.Substring(1, 1));
				ret = sd.Write(32, -temp, 1, 0);

				if (ret <= -8)
				{
					ret /= 1000;
					ret *= -1;
					ret &= 15;
					Main_request_focus = true;

					SdoMessage(ret, 32);
				}
				else
				{
					if (request_critical_section > 1)
						eventLock = 0;

					if (Edit_mode == (int) EditMode.NORMAL && request_parameter_refresh == 1)
						treeView1_AfterSelect(sender, null);
				}
			}
			else
			{
				// Non-negative path: the first character alone is parsed, so an item starting "12"
				// would write 1.
				temp = int.Parse(comboLine.Substring(0, 1));
				ret = sd.Write(32, temp, 1, 0);
				if (ret <= -8)
				{
					ret /= 1000;
					ret *= -1;
					ret &= 15;
					Main_request_focus = true;

					SdoMessage(ret, 32);
				}
				else
				{
					if (request_critical_section > 1)
						eventLock = 0;

					if (Edit_mode == (int) EditMode.NORMAL && request_parameter_refresh == 1)
						treeView1_AfterSelect(sender, null);
				}
			}

			// A mode change reloads parameters for selections starting with "G-", where the enable
			// and unbreak buttons use "K-".
			if (m_old_selection.Length > 2 && m_old_selection[0] == 'G' && m_old_selection[1] == '-')
				RefreshParameters(m_old_selection);

			if (request_critical_section > 1)
				eventLock = 0;
		}

		/// <summary>
		/// Same as the axis 1 mode handler, but it reads comboBox2 and writes with axis number 2.
		/// </summary>
		private void Axis2_Mode_Change(object sender, System.EventArgs e)
		{
			if (request_critical_section > 1)
			{
				if (eventLock == 1)
					return;

				eventLock = 1;
			}

			int ret;
			int temp;
			string comboLine;
			
			// The same item text format as comboBox1 is expected: an optional '-' followed by a
			// single digit.
			comboLine = comboBox2.SelectedItem.ToString();

			if (comboLine[0] == '-')
			{
				temp = int.Parse(comboLine.Substring(1, 1));
				ret = sd.Write(32, -temp, 2, 0);

				if (ret <= -8)
				{
					ret /= 1000;
					ret *= -1;
					ret &= 15;
					Main_request_focus = true;

					SdoMessage(ret, 32);
				}
				else
				{
					if (request_critical_section > 1)
						eventLock = 0;

					if (Edit_mode == (int) EditMode.NORMAL && request_parameter_refresh == 1)
						treeView1_AfterSelect(sender, null);
				}
			}
			else
			{
				// Example: an item "4 ..." writes 4 to index 32 for axis 2. A write result of -8
				// or below is decoded as in the other handlers.
				temp = int.Parse(comboLine.Substring(0, 1));
				ret = sd.Write(32, temp, 2, 0);
				if (ret <= -8)
				{
					ret /= 1000;
					ret *= -1;
					ret &= 15;
					Main_request_focus = true;

					SdoMessage(ret, 32);
				}
				else
				{
					if (request_critical_section > 1)
						eventLock = 0;

					if (Edit_mode == (int) EditMode.NORMAL && request_parameter_refresh == 1)
						treeView1_AfterSelect(sender, null);
				}
			}

			if (m_old_selection.Length > 2 && m_old_selection[0] == 'G' && m_old_selection[1] == '-')
				RefreshParameters(m_old_selection);

			if (request_critical_section > 1)
				eventLock = 0;
		}
	}
}
