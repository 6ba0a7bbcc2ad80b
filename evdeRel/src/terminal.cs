using System;
using System.Drawing;
using System.ComponentModel;
using System.Globalization;
using System.Windows.Forms;

namespace evdeRel
{
	/// <summary>
	/// Terminal window. A line typed into the input box is sent when Enter is pressed: "NAME value"
	/// writes a parameter of the current axis, a lone "NAME" reads it, "K-AXIS n" selects the axis
	/// and any other line goes out as text. Answers and received characters show in the output box.
	/// </summary>
	public class terminal : System.Windows.Forms.Form
	{
		private System.Windows.Forms.TextBox terminal_output;
		private System.Windows.Forms.TextBox terminal_input;
		private System.Windows.Forms.Timer terminal_timer;
		private System.ComponentModel.IContainer components;

		Form1 m_parent;
		/// <summary>
		/// Axis the parameter lines go to; "K-AXIS n" changes it.
		/// </summary>
		private int axis = 1;

		public void LoadStrings()
		{
			Text = m_parent.GetIniString( "form", "TERMINAL");
		}

		/// <summary>
		/// parent must be a Form1 or the cast throws.
		/// </summary>
		public terminal(System.Windows.Forms.Form parent)
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
			m_parent = (Form1)parent;
			LoadStrings();
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if (components != null)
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
			components = new System.ComponentModel.Container();
			terminal_output = new System.Windows.Forms.TextBox();
			terminal_input = new System.Windows.Forms.TextBox();
			terminal_timer = new System.Windows.Forms.Timer(components);
			SuspendLayout();
			// 
			// terminal_output
			// 
			terminal_output.BackColor = System.Drawing.SystemColors.Window;
			terminal_output.Dock = System.Windows.Forms.DockStyle.Fill;
			terminal_output.Font = new System.Drawing.Font("Courier New", 9F);
			terminal_output.Multiline = true;
			terminal_output.Name = "terminal_output";
			terminal_output.ReadOnly = true;
			terminal_output.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
			terminal_output.TabIndex = 1;
			terminal_output.TabStop = false;
			// 
			// terminal_input
			// 
			terminal_input.Dock = System.Windows.Forms.DockStyle.Bottom;
			terminal_input.Font = new System.Drawing.Font("Courier New", 9F);
			terminal_input.Name = "terminal_input";
			terminal_input.TabIndex = 0;
			terminal_input.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.terminal_input_KeyPress);
			// 
			// terminal_timer
			// 
			terminal_timer.Interval = 100;
			terminal_timer.Tick += new System.EventHandler(this.terminal_timer_Tick);
			// 
			// terminal
			// 
			AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			ClientSize = new System.Drawing.Size(520, 360);
			Controls.Add(terminal_output);
			Controls.Add(terminal_input);
			Name = "terminal";
			Text = "Terminal";
			Closed += new System.EventHandler(this.terminal_Closed);
			ResumeLayout(false);
			PerformLayout();
		}
		#endregion

		/// <summary>
		/// Makes the window ready for input and starts receiving.
		/// </summary>
		public void StartTerminal()
		{
			terminal_timer.Start();
			CommandLine();
		}

		public void CommandLine()
		{
			terminal_input.Focus();
		}

		private void terminal_Closed(object sender, System.EventArgs e)
		{
			terminal_timer.Stop();
			// Lets the parent know this window is gone.
			m_parent.TerminalView = null;
		}

		/// <summary>
		/// Shows every character that has come in since the last tick.
		/// </summary>
		private void terminal_timer_Tick(object sender, System.EventArgs e)
		{
			string received = "";
			char chr;
			while ((chr = m_parent.TerminalGet()) != '\0')
				received += chr;
			if (received.Length > 0)
				terminal_output.AppendText(received);
		}

		private void terminal_input_KeyPress(object sender, System.Windows.Forms.KeyPressEventArgs e)
		{
			if (e.KeyChar != '\r')
				return;
			e.Handled = true;
			string line = terminal_input.Text;
			terminal_input.Clear();
			terminal_output.AppendText("> " + line + "\r\n");
			Execute(line);
		}

		/// <summary>
		/// Runs one input line. Names and values are split and upper-cased as UploadTextFile does
		/// with the lines of a parameter file.
		/// </summary>
		private void Execute(string line)
		{
			String seperators = " ,.:";
			seperators += (char)13;
			string[] part = line.ToUpper().Split(seperators.ToCharArray(), StringSplitOptions.RemoveEmptyEntries);
			int number = -1;
			int value;
			int res;

			if (part.Length > 0)
			{
				if (part[0] == "K-AXIS")
				{
					if (part.Length < 2 || !int.TryParse(part[1], out value) || value < 1 || value > 3)
					{
						ValueError();
						return;
					}
					axis = value;
					terminal_output.AppendText("K-AXIS " + axis.ToString() + "\r\n");
					return;
				}
				number = m_parent.IsPxxString(part[0]);
				if (number < 0 && m_parent.GetParam(part[0]) != null)
					number = m_parent.GetParamNumber(part[0]);
			}
			if (number < 0)
			{
				m_parent.TerminalSend(line + "\r\n");
				return;
			}
			if (part.Length > 1)
			{
				try
				{
					// "#101" is binary, "0X1F" hex, anything else decimal.
					if (part[1].StartsWith("#"))
						value = Convert.ToInt32(part[1].Substring(1), 2);
					else
						if (part[1].StartsWith("0X"))
							value = int.Parse(part[1].Substring(2), NumberStyles.HexNumber);
						else
							value = int.Parse(part[1]);
				}
				catch (Exception)
				{
					ValueError();
					return;
				}
				res = m_parent.TerminalSend((char)number, value, (char)axis, '\0');
				terminal_output.AppendText(part[0] + " " + value.ToString() + ": " + res.ToString() + "\r\n");
				return;
			}
			value = 0;
			res = m_parent.TerminalGet((char)number, ref value, (char)axis, '\0');
			if (res == 0)
				terminal_output.AppendText(part[0] + " = " + value.ToString() + " (0x" + value.ToString("x") + ")\r\n");
			else
				terminal_output.AppendText(part[0] + ": " + res.ToString() + "\r\n");
		}

		private void ValueError()
		{
			MessageBox.Show(m_parent.GetIniString("PARAMETER_ERROR_VALUE", "MSGBOX"), m_parent.GetIniString("PARAMETER_ERROR", "MSGBOX"),
				MessageBoxButtons.OK, MessageBoxIcon.Error);
		}
	}
}
