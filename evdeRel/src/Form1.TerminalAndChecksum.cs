/*
 * Parameter-table lookups, the edit toolbar, drive I/O over the sd connection, and firmware-file
 * checksum checks for Form1. Every terminal and monitor call first tests eventLock, sets it to 1
 * around one sd transfer, and clears it afterwards; a call that finds it already set gives up at
 * once rather than waiting. Reads set m_activity_indicator. The hex-file helpers read Intel HEX
 * text lines and share the addr_prefix field, which only a ":02000004" extended-address record
 * changes, so it carries over between lines and between calls.
 */
using System;
using System.Windows.Forms;
using System.IO;
using System.IO.Ports;
using Microsoft.Win32;
using driveLibUart;
using System.Xml.Serialization;
using ZedGraph;
using evdeRel.XML_files;

namespace evdeRel
{
	/// <summary>
	/// Summary description for Form1.
	/// </summary>
	public partial class Form1 : System.Windows.Forms.Form
	{
		/// <summary>
		/// Returns the range for a specific parameter (SDO=Service Data Object)
		/// This function is used for SDOs only!!!
		/// </summary>
		/// <param name="par">SDO index</param>
		public string GetParaMeterRange(int par)
		{
			SDOParSet.SDOParElRow SDOParEl = GetParam(par);
			// An unknown index has no range.
			if (SDOParEl == null) return "";
			return SDOParEl.Bereich; 
		}
		public string GetParaMeterASCIIName(int par)
		{
			SDOParSet.SDOParElRow SDOParEl = GetParam(par);
			// An index missing from the table gets a generated name, e.g. 12 becomes "P12".
			if (SDOParEl == null) return "P" + par;
			return SDOParEl._ASCII_Name;
		}
		public string GetParaMeterDescription(int par)
		{
			SDOParSet.SDOParElRow SDOParEl = GetParam(par);
			// An unknown index has no description.
			if (SDOParEl == null) return "";
			return SDOParEl.Englische_Beschreibung; 
		}

		public void ShowMeters(bool visible)
		{
		}

		private void Edit_toolbar_buttonClick(object sender, ToolBarButtonClickEventArgs e)
		{

			if ((sd.status != (int)DriveStatus.REPLY_CONNECTED) &&  (e.Button != toolBarHelp))
			{
				string str = GetIniString("PLEASE_CONNECT_DRIVE", "MSGBOX");
				MessageBox.Show(str, " ", MessageBoxButtons.OK, MessageBoxIcon.Error,
					MessageBoxDefaultButton.Button1, MessageBoxOptions.DefaultDesktopOnly);
				// eventLock is cleared here too, because while it stays at 1 every terminal and
				// monitor call returns without touching the drive.
				eventLock = 0;
				return;
			}
			// While status polling is disabled, every button except Help is ignored without a
			// message.
			if (drive_status_pooling_disable == 1 && (e.Button != toolBarHelp)) return;

			{
				if (e.Button == this.Refresh_)
				{ // refresh
					// doingrefresh keeps a second Refresh click from starting while one is
					// running. MONITOR redraws the chart, and REPORTS refreshes only when the
					// error-history node is selected. All other modes reload the parameters for
					// m_old_selection.
					if (doingrefresh == 0)
					{
						doingrefresh = 1;
						switch (Edit_mode)
						{
							case (int) EditMode.NORMAL:
								RefreshParameters(m_old_selection);
								break;
							case (int) EditMode.MACHINE:
								RefreshParameters(m_old_selection);
								break;
							case (int) EditMode.ENGINEER:
								RefreshParameters(m_old_selection);
								break;
							case (int) EditMode.EVVINEX_ONLY:
								RefreshParameters(m_old_selection);
								break;
							case (int) EditMode.MONITOR:
								ChartRefresh(e.Button, null);
								break;
							case (int) EditMode.IO:
								RefreshParameters(m_old_selection);
								break;
							case (int) EditMode.REPORTS:
								if (treeView1.SelectedNode.Text == treeNodeErrorHistory)
									RefreshErrorHistory();
								break;
						}
						doingrefresh=0;
					}
				}
				else if (e.Button == this.toolBarUP)
					UploadFile(e.Button, null);
				else if (e.Button == this.toolBarDown)
					SaveFile(e.Button, null);
				else if (e.Button == this.toolBarHelp)
					Help.ShowHelp(this, HelpAppFile);
			}
		}
		public void TerminalSend(string str)
		{
			if(eventLock == 1)
				return;
			eventLock = 1;	
			SendString( str);
			eventLock = 0;
		}
		/// <summary>
		/// A busy lock, a failed read and a received zero byte all come back as '\0'.
		/// </summary>
		public char TerminalGet()
		{
			byte chr=0;
			if(eventLock == 1)
				return '\0';
			eventLock = 1;
			int res = sd.Read(ref chr);
			m_activity_indicator=1;
			eventLock = 0;
			if (res ==1)
				return (char)chr;
			return '\0';
		}
		/// <summary>
		/// When busy, the call returns SDO_NOT_OK with valueI set to 0 and leaves the connection
		/// alone. Only a failed read disconnects, and the lock is released after the cleanup.
		/// </summary>
		public int TerminalGet(char par, ref int valueI, char axis, char ident)
		{
			if(eventLock == 1)
			{
				valueI = 0;
				return (int) SDOReturnValue.SDO_NOT_OK;
			}
			eventLock = 1;
			int res = sd.Read((byte)par, ref valueI, (byte)axis, (byte) ident);
			m_activity_indicator=1;
			if (res == (int) SDOReturnValue.SDO_NOT_OK)
			{
				DisconnectAndCleenup();
			}
			eventLock = 0;
			return res;
		}
		public int TerminalSend(char par, int valueI, char axis, char ident)
		{
			if(eventLock == 1)
			{
				valueI = 0;
				return (int) SDOReturnValue.SDO_NOT_OK;
			}
			eventLock = 1;
			int res;
			switch (par)
			{
				// These two parameter codes pass 6000 as the extra last argument of sd.Write;
				// every other code uses the shorter overload.
				case '\xA2': // init 232 timeout
				case '\xE8':
				res = sd.Write((byte)par, valueI, (byte)axis, (byte) ident, 6000);
					break;
				default:
					res = sd.Write((byte)par, valueI, (byte)axis, (byte) ident);
					break;
			}
			eventLock = 0;
			return res;
		}
		/// <summary>
		/// When busy, this returns SDO_IGNORED instead of SDO_NOT_OK, so the monitor can skip that
		/// sample. A failed read disconnects and stops the monitor view.
		/// </summary>
		public int MonitorGet(char par, ref int valueI, char axis, char ident)
		{
			if(eventLock == 1)
			{
				valueI = 0;
				return (int) SDOReturnValue.SDO_IGNORED;
			}
			eventLock = 1;
			int res = sd.Read((byte)par, ref valueI, (byte)axis, (byte) ident);
			if (res == (int) SDOReturnValue.SDO_NOT_OK)
			{
				DisconnectAndCleenup();
				MonitorView.StopMonitor();
			}
			eventLock = 0;
			return res;
		}
		/// <summary>
		/// On the direct path any alterchr above 0 waits with '.' as the terminator. On the
		/// indirect path the alterchr value itself is the terminator.
		/// </summary>
		private bool SendRecString(string sendstr, string recstring, byte alterchr, int timeout, bool indirect)
		{
			if (!indirect)
			{
				SendString(sendstr);
				if (alterchr >0)
					return WaitFor(recstring, timeout, (byte) '.');
				return WaitFor(recstring, timeout);
			}
		
			if (SendRecStringIndir(sendstr, recstring, alterchr, timeout) >= 0)
				return true;
			return false;
		}
		/// <summary>
		/// Old-firmware form of SendRecString: sends the string and waits up to timeout for rec;
		/// with alterchr above 0 that byte ends the wait as well. 0 = answer seen, -1 = time-out.
		/// </summary>
		private int SendRecStringIndir(string send, string rec, byte alterchr, int timeout)
		{
			bool found;
			SendString(send);
			if (alterchr > 0)
				found = WaitFor(rec, timeout, alterchr);
			else
				found = WaitFor(rec, timeout);
			if (found)
				return 0;
			return -1;
		}
		private bool WaitFor(string str, int finalTimeout)
		{
			int counter;
			int max_counter;
			string inBuffer="";
			byte chr=0;
			int res;

			// The time budget counts only reads that return no byte. For example, finalTimeout
			// 1000 with m_Receive_timeout 100 allows 11 empty reads. m_Receive_timeout must not be
			// 0.
			max_counter = finalTimeout/this.sd.m_Receive_timeout + 1;
			counter = max_counter;
			while (counter > 0)
			{
				res = sd.Read(ref chr);
				m_activity_indicator=1;
				if (res == 1)
					inBuffer = inBuffer + (char) chr;
				else
					counter--;
				// inBuffer keeps just the last str.Length characters, so it works as a sliding
				// window. Waiting for "OK" after receiving "xOK" goes "x", "xO", "xOK", then trims
				// to "OK" and matches.
				if (inBuffer.Length > str.Length)
					inBuffer = inBuffer.Substring(1);
				if (str.CompareTo(inBuffer) == 0)
					return true;
			}
			return false;
		}

		private bool WaitFor(string str, int finalTimeout, byte term)
		{
			int counter;
			int max_counter;
			string inBuffer="";
			byte chr=0;
			int res;


			max_counter = finalTimeout/this.sd.m_Receive_timeout + 1;
			counter = max_counter;
			while (counter > 0)
			{
				res = sd.Read(ref chr);
				m_activity_indicator=1;
				// Seeing the terminator byte ends the wait with true, the same as a full match.
				if (chr ==term)
				{
					return true;
				}
				if (res == 1)
					inBuffer = inBuffer + (char) chr;
				else
					counter--;
				if (inBuffer.Length > str.Length)
					inBuffer = inBuffer.Substring(1);
				if (str.CompareTo(inBuffer) == 0)
					return true;
			}
			return false;
		}

		private bool WaitFor(byte chr, int finalTimeout)
		{
			int counter;
			int max_counter;
			byte chr_in=0;
			int res;

			max_counter = finalTimeout/this.sd.m_Receive_timeout + 1;
			counter = max_counter;
			while (counter > 0)
			{
				res = sd.Read(ref chr_in);
				m_activity_indicator=1;
				// Here only a result of exactly 0 uses up the budget, and every pass compares
				// chr_in whether or not a byte arrived.
				if (res == 0)
					counter--;
				if (chr == chr_in)
					return true;
			}
			return false;
		}
		private void SendString(string str)
		{
			// Each character is cast to byte, so only its low 8 bits are sent. The string always
			// ends with a zero byte written with 1 as the second argument.
			for (int i=0; i < str.Length; i++)
				sd.Write((byte) str[i], 0);
			sd.Write((byte) 0, 1);
		}

		/// <summary>
		/// This reads at most nlines lines and returns the 32-bit data word at absolute address
		/// chk_addr, or 0 if no line starts there.
		/// </summary>
		private int FindFileChecksum(string filename, int nlines, int chk_addr)
		{
			int i, addr, value;
			string str;
			string str0, str1, str2, str3, prefix, checksum_str;
			System.IO.StreamReader sr = new System.IO.StreamReader(filename);


			for(i=0; i < nlines; i++ )
			{
				str = sr.ReadLine();
				if (str.StartsWith(":02000004"))
				{
					prefix = str.Substring(9, 4);
					// The four hex digits become the upper 16 address bits; "0001" gives
					// addr_prefix 0x10000.
					addr_prefix= Int32.Parse(prefix, System.Globalization.NumberStyles.HexNumber);
					addr_prefix <<= 16;
					continue;
				}
				prefix = str.Substring(3, 4);
				addr = Int32.Parse(prefix, System.Globalization.NumberStyles.HexNumber);
				if (addr_prefix+addr == chk_addr)
				{
					str3 = str.Substring(15, 2);
					str2 = str.Substring(13, 2);
					str1 = str.Substring(11, 2);
					str0 = str.Substring(9, 2);
					// The data bytes are reversed into little-endian order: data "78563412" gives
					// 0x12345678.
					checksum_str = str3+str2+str1+str0;
					value = Int32.Parse(checksum_str, System.Globalization.NumberStyles.HexNumber);
					sr.Close();
					return value;
				}
			}
			sr.Close();
			return 0;
		}
		/// <summary>
		/// This returns the absolute address of a data line. For a type-04 record it updates
		/// addr_prefix and returns the new prefix.
		/// </summary>
		private int GetLineAddrs(string str)
		{
			int addr;
			string prefix;

			if (str.StartsWith(":02000004"))
			{
				prefix = str.Substring(9, 4);
				addr_prefix= Int32.Parse(prefix, System.Globalization.NumberStyles.HexNumber);
				addr_prefix <<= 16;
				return (addr_prefix);
			}
			prefix = str.Substring(3, 4);
			addr = Int32.Parse(prefix, System.Globalization.NumberStyles.HexNumber);
			return (addr_prefix + addr);
		}
		/// <summary>
		/// index is a 1-based 32-bit word in the data field, starting at character 9+(index-1)*8.
		/// It returns how many bytes it read (0 to 4), sets val little-endian and sets address to
		/// the line address plus (index-1)*4. For ":04000000AABBCCDDcs" (19 characters), index 1
		/// gives 4 bytes and val 0xDDCCBBAA. Index 2 hits the length test and returns 0, so the
		/// trailing record checksum is never read as data.
		/// </summary>
		private int GetLineValue(string str, int index, ref int val, ref int address)
		{
			string str0, str1, str2, str3, checksum_str, addrs;
			int size=0;
			
			if (str.StartsWith(":02000004"))
			{
				addrs = str.Substring(9, 4);
				addr_prefix= Int32.Parse(addrs, System.Globalization.NumberStyles.HexNumber);
				addr_prefix <<= 16;
				return 0;
			}
			if (str.Length <= 9+(index-1)*8+2)
				return 0;
			checksum_str = "";
			if (str.Length >= 9+(index-1)*8+3+2-1)
			{
				str0 = str.Substring(1+index*8, 2);
				checksum_str = str0;
				size++;
			}
			if (str.Length >= 9+(index-1)*8+3+4-1)
			{
				str1 = str.Substring(3+index*8, 2);
				checksum_str = str1 + checksum_str;
				size++;
			}
			if (str.Length >= 9+(index-1)*8+3+6-1)
			{
				str2 = str.Substring(5+index*8, 2);
				checksum_str = str2 + checksum_str;
				size++;
			}
			if (str.Length >= 9+(index-1)*8+3+8-1)
			{
				str3 = str.Substring(7+index*8, 2);
				checksum_str = str3 + checksum_str;
				size++;
			}
			val = Int32.Parse(checksum_str, System.Globalization.NumberStyles.HexNumber);
			address = GetLineAddrs(str) + (index-1)*4;
			return size;
		}
		private bool FirmwareCheksum(string filename, int nlines, ref int outchksum, int fw_type)
		{
			string str;
			int i, extraline, added, h1, h2, h3;
			int checksum=0, chksum_addr=0;
			int value=0;

			// fw_type selects the start (h1), stop (h2) and checksum-word address (h3), either
			// from the ini file or from fixed values. The default uses h3 = 0.
			switch (fw_type)
			{
				case 0: // FW08
					h1 = GetIniParamI("HEX_BOOT_START_ADR");
					h2 = GetIniParamI("HEX_BOOT_STOP_ADR");
					h3 = GetIniParamI("HEX_BOOT_CHEKSUM_ADR");
					break;
				case 1: // FW08
					h1 = GetIniParamI("HEX_MAIN_START_ADR");
					h2 = GetIniParamI("HEX_MAIN_STOP_ADR");
					h3 = GetIniParamI("HEX_MAIN_CHEKSUM_ADR");
					break;
				case 2: // FW08 SST
					h1 = GetIniParamI("HEX_BOOT_SST_START_ADR");
					h2 = GetIniParamI("HEX_BOOT_SST_STOP_ADR");
					h3 = GetIniParamI("HEX_BOOT_SST_CHEKSUM_ADR");
					break;
				case 3: // FW08SST
					h1 = GetIniParamI("HEX_MAIN_SST_START_ADR");
					h2 = GetIniParamI("HEX_MAIN_SST_STOP_ADR");
					h3 = GetIniParamI("HEX_MAIN_SST_CHEKSUM_ADR");
					break;
				case (int) FirmwareType.DN3:
					h1 = 0xE0000;
					h2 = 0xFFFFF;
					h3 = 0xE0020;
					break;
				case 100:
				default:
					h1 = 0x010E0000;
					h2 = 0x010E0000;
					h3 = 0;
					break;		
			}
			int s;
			System.IO.StreamReader sr = new System.IO.StreamReader(filename);
			added=0;
			for(i=0; i < nlines; i++ )
			{
				str = sr.ReadLine();
				// The first line is not summed. It only goes through GetLineAddrs, which sets
				// addr_prefix when that line is a type-04 record.
				if (i==0)
				{
					GetLineAddrs(str);
					continue;
				}
				// A line without the leading ':' stops the check with an error box and returns
				// false.
				if (!str.StartsWith(":"))
				{
					string msg = GetIniString("FIRMWARE_ERROR", "MSGBOX", 0);
					string title =  GetIniString("FIRMWARE_MSGBOX", "MSGBOX", 0);
					MessageBox.Show(msg, title, MessageBoxButtons.OK, MessageBoxIcon.Error,
						MessageBoxDefaultButton.Button1, MessageBoxOptions.DefaultDesktopOnly);
					sr.Close();
					return false;
				}
				extraline = 1;
				// Words are read until one has no bytes. Every word except the one at h3 is added
				// to the sum, whether or not its address lies between h1 and h2. h1 only counts
				// the bytes added.
				while ((s = GetLineValue(str, extraline++, ref value, ref chksum_addr)  ) > 0)
				{
					if (chksum_addr == h3)
						checksum = value;
					else
					{
						h1 += s;
						added += value;
					}
				}
			}
			// For example, DN3 with 0x100 bytes summed gives h1 = 0xE0100. (0xE0100 - 0xFFFFF)/4
			// truncates to -32703, which is then added before the sum is compared with the stored
			// checksum word.
			added += (h1 - h2)/4;
			sr.Close();
			if (added == checksum)
			{
				outchksum = checksum;
				sr.Close();
				return true;
			}
			outchksum = 0;
			sr.Close();
			return false;
		}
	}
}
