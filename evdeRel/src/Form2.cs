using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace evdeRel
{
	/// <summary>
	/// General settings: the communication interface the drive is reached through.
	/// </summary>
	public class Form2 : System.Windows.Forms.Form
	{
		private System.Windows.Forms.Button Form2_button1;
		private System.Windows.Forms.Button Form2_button2;
		private System.Windows.Forms.Label Form2_label1;
		private System.Windows.Forms.ComboBox Form2_comboBox1;

		Form1 m_parent;

		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		public void LoadStrings()
		{
			Text				= m_parent.GetIniString( "form", "GENERAL_SETTINGS");
			Form2_label1.Text	= m_parent.GetIniString( "Form2_label1", "GENERAL_SETTINGS");
			Form2_button1.Text	= m_parent.GetIniString( "OK_Button_text", "MAIN");
			Form2_button2.Text	= m_parent.GetIniString( "Cancel_Button_text", "MAIN");
		}

		/// <summary>
		/// The combo starts with the stored interface and lists every interface the drive library
		/// reports; it stays editable, so a name it does not report can be typed in.
		/// </summary>
		public Form2(Form1 parent)
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
			m_parent = parent;
			LoadStrings();
			Form2_comboBox1.Text = m_parent.GetIniParamS("Communication Interface");
			string name = "";
			int count = m_parent.sd.DiscoveryIN();
			for (int i = 0; i < count; i++)
				if (m_parent.sd.GetInterfaceName(i, ref name) == 0)
					Form2_comboBox1.Items.Add(name);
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
			Form2_button1 = new System.Windows.Forms.Button();
			Form2_button2 = new System.Windows.Forms.Button();
			Form2_label1 = new System.Windows.Forms.Label();
			Form2_comboBox1 = new System.Windows.Forms.ComboBox();
			SuspendLayout();
			// 
			// Form2_button1
			// 
			Form2_button1.DialogResult = System.Windows.Forms.DialogResult.OK;
			Form2_button1.Location = new System.Drawing.Point(128, 64);
			Form2_button1.Name = "Form2_button1";
			Form2_button1.TabIndex = 2;
			Form2_button1.Text = "OK";
			Form2_button1.Click += new System.EventHandler(this.Form2_button1_Click);
			// 
			// Form2_button2
			// 
			Form2_button2.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			Form2_button2.Location = new System.Drawing.Point(216, 64);
			Form2_button2.Name = "Form2_button2";
			Form2_button2.TabIndex = 3;
			Form2_button2.Text = "Cancel";
			// 
			// Form2_label1
			// 
			Form2_label1.Location = new System.Drawing.Point(16, 20);
			Form2_label1.Name = "Form2_label1";
			Form2_label1.Size = new System.Drawing.Size(144, 16);
			Form2_label1.TabIndex = 0;
			Form2_label1.Text = "Communication Interface";
			// 
			// Form2_comboBox1
			// 
			Form2_comboBox1.Location = new System.Drawing.Point(168, 16);
			Form2_comboBox1.Name = "Form2_comboBox1";
			Form2_comboBox1.Size = new System.Drawing.Size(128, 21);
			Form2_comboBox1.TabIndex = 1;
			// 
			// Form2
			// 
			AcceptButton = this.Form2_button1;
			AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			CancelButton = this.Form2_button2;
			ClientSize = new System.Drawing.Size(314, 102);
			Controls.Add(Form2_comboBox1);
			Controls.Add(Form2_label1);
			Controls.Add(Form2_button2);
			Controls.Add(Form2_button1);
			FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			MaximizeBox = false;
			MinimizeBox = false;
			Name = "Form2";
			ShowInTaskbar = false;
			StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			Text = "General settings";
			ResumeLayout(false);
		}
		#endregion

		/// <summary>
		/// Stores the chosen interface and writes settings.xml; Form1 then takes it from there.
		/// </summary>
		private void Form2_button1_Click( object sender, System.EventArgs e)
		{
			XML_files.NewDataSet.element1Row row = m_parent.MakeIniParamRow("Communication Interface", "COMM");
			row.Value = Form2_comboBox1.Text;
			m_parent.IniDataSet.WriteXml(m_parent.WorkingDirectory + "/settings.xml");
		}
	}
}
