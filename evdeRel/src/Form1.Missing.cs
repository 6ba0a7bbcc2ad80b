using System;
using System.Windows.Forms;
using driveLibUart;

namespace evdeRel
{
	public partial class Form1 : System.Windows.Forms.Form
	{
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
		/// The settings row of that name; a missing one is made (in group, Value "empty", 0, 0)
		/// and added, as SavePosition does. Used by the settings windows before they store a value.
		/// </summary>
		public XML_files.NewDataSet.element1Row MakeIniParamRow(string str, string group)
		{
			XML_files.NewDataSet.element1Row row = GetIniParamRow(str);
			if (row != null)
				return row;
			row = IniDataSet.element1.Newelement1Row();
			row.IniParameterName = str;
			row.Value = "empty";
			row.Groupe = group;
			row.ValueI = 0;
			row.ValueF = 0;
			IniDataSet.element1.Addelement1Row(row);
			return row;
		}

		private void APPWaitCursor()
		{
			Cursor = Cursors.WaitCursor;
		}

		private void APPDefaultCursor()
		{
			Cursor = Cursors.Default;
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

		/// <summary>
		/// Reads I-STATUS and I-DERROR of every present axis into its status label and tooltip and
		/// enables the axis' mode combo again. Offline there is no drive to ask, so nothing is
		/// read. A failed link ends in DisconnectAndCleenup, as in the other readers.
		/// </summary>
		public void Request_status_Refresh()
		{
			if (IsOffline == 1)
				return;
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
				int res = sd.Read((byte)status_par, ref status, (byte)(i + 1), 0);
				if (res != (int) SDOReturnValue.SDO_NOT_OK)
					res = sd.Read((byte)error_par, ref error, (byte)(i + 1), 0);
				m_activity_indicator = 1;
				if (res == (int) SDOReturnValue.SDO_NOT_OK)
				{
					DisconnectAndCleenup();
					return;
				}
				if (error == 0)
					labels[i].Text = GetIniString("statusBarStatus", "STATUS_BAR", 1);
				else
					labels[i].Text = GetIniString("statusBarStatus", "STATUS_BAR", 2) + error.ToString();
				// Same text as the status cells of the error history get in listView1_MouseMove.
				string text;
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
				combos[i].Enabled = true;
			}
		}
	}
}
