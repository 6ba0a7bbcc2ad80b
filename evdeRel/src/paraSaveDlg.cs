/*
 * Shows a fixed-border dialog with three axis check boxes, a fourth box that excludes them, and OK
 * and Cancel buttons that close it through their DialogResult. The constructor that takes the
 * parent builds the controls, loads captions through the parent's GetIniString and labels the
 * first three boxes with the parent's axis strings. The axis boxes take their initial Checked,
 * Enabled and Visible values from application settings, while box four starts checked. The
 * handlers keep box four apart from the axis boxes, and the caller reads the public boxes.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace evdeRel
{
	/// <summary>
	/// Summary description for paraSaveDlg.
	/// </summary>
	public class paraSaveDlg : System.Windows.Forms.Form
	{
		public System.Windows.Forms.CheckBox paraSaveDlg_checkBox1;
		public System.Windows.Forms.CheckBox paraSaveDlg_checkBox2;
		public System.Windows.Forms.CheckBox paraSaveDlg_checkBox3;
		public System.Windows.Forms.CheckBox paraSaveDlg_checkBox4;
		private System.Windows.Forms.Button paraSaveDlg_button1;
		private System.Windows.Forms.Button paraSaveDlg_button2;

		Form1 m_parent;

        /// <summary>
        /// Required designer variable.
        /// </summary>
		private System.ComponentModel.Container components = null;

		public paraSaveDlg()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
		}
		public void LoadStrings()
		{
			Text = m_parent.GetIniString( "form", "PARA_SAVE_DLG");
			paraSaveDlg_checkBox4.Text = m_parent.GetIniString( "paraSaveDlg_checkBox4", "PARA_SAVE_DLG");
			paraSaveDlg_button1.Text= m_parent.GetIniString( "OK_Button_text", "MAIN");
			paraSaveDlg_button2.Text= m_parent.GetIniString( "Cancel_Button_text", "MAIN");
		}

		public paraSaveDlg(System.Windows.Forms.Form parent)
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
			// Throws unless parent is a Form1. LoadStrings depends on this assignment, so the
			// parameterless constructor must not be followed by a LoadStrings call.
			m_parent = (Form1)parent;
			LoadStrings();
			paraSaveDlg_checkBox1.Text = m_parent.m_axis1_string;
			paraSaveDlg_checkBox2.Text = m_parent.m_axis2_string;
			paraSaveDlg_checkBox3.Text = m_parent.m_axis3_string;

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
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(paraSaveDlg));
			paraSaveDlg_checkBox1 = new System.Windows.Forms.CheckBox();
			paraSaveDlg_checkBox2 = new System.Windows.Forms.CheckBox();
			paraSaveDlg_checkBox3 = new System.Windows.Forms.CheckBox();
			paraSaveDlg_checkBox4 = new System.Windows.Forms.CheckBox();
			paraSaveDlg_button1 = new System.Windows.Forms.Button();
			paraSaveDlg_button2 = new System.Windows.Forms.Button();
			SuspendLayout();
			// 
			// paraSaveDlg_checkBox1
			// 
			paraSaveDlg_checkBox1.Checked = ((bool)(new System.Configuration.AppSettingsReader().GetValue("paraSaveDlg_checkBox1.Checked", typeof(bool))));
			paraSaveDlg_checkBox1.Enabled = ((bool)(new System.Configuration.AppSettingsReader().GetValue("paraSaveDlg_checkBox1.Enabled", typeof(bool))));
			paraSaveDlg_checkBox1.Location = new System.Drawing.Point(24, 16);
			paraSaveDlg_checkBox1.Name = "paraSaveDlg_checkBox1";
			paraSaveDlg_checkBox1.Size = new System.Drawing.Size(152, 24);
			paraSaveDlg_checkBox1.TabIndex = 0;
			paraSaveDlg_checkBox1.Visible = ((bool)(new System.Configuration.AppSettingsReader().GetValue("paraSaveDlg_checkBox1.Visible", typeof(bool))));
			paraSaveDlg_checkBox1.CheckedChanged += new System.EventHandler(this.paraSaveDlg_checkBox1_CheckedChanged);
			// 
			// paraSaveDlg_checkBox2
			// 
			paraSaveDlg_checkBox2.Checked = ((bool)(new System.Configuration.AppSettingsReader().GetValue("paraSaveDlg_checkBox2.Checked", typeof(bool))));
			paraSaveDlg_checkBox2.Enabled = ((bool)(new System.Configuration.AppSettingsReader().GetValue("paraSaveDlg_checkBox2.Enabled", typeof(bool))));
			paraSaveDlg_checkBox2.Location = new System.Drawing.Point(24, 48);
			paraSaveDlg_checkBox2.Name = "paraSaveDlg_checkBox2";
			paraSaveDlg_checkBox2.Size = new System.Drawing.Size(152, 24);
			paraSaveDlg_checkBox2.TabIndex = 1;
			paraSaveDlg_checkBox2.Visible = ((bool)(new System.Configuration.AppSettingsReader().GetValue("paraSaveDlg_checkBox2.Visible", typeof(bool))));
			paraSaveDlg_checkBox2.CheckedChanged += new System.EventHandler(this.paraSaveDlg_checkBox2_CheckedChanged);
			// 
			// paraSaveDlg_checkBox3
			// 
			paraSaveDlg_checkBox3.Checked = ((bool)(new System.Configuration.AppSettingsReader().GetValue("paraSaveDlg_checkBox3.Checked", typeof(bool))));
			paraSaveDlg_checkBox3.Enabled = ((bool)(new System.Configuration.AppSettingsReader().GetValue("paraSaveDlg_checkBox3.Enabled", typeof(bool))));
			paraSaveDlg_checkBox3.Location = new System.Drawing.Point(24, 80);
			paraSaveDlg_checkBox3.Name = "paraSaveDlg_checkBox3";
			paraSaveDlg_checkBox3.Size = new System.Drawing.Size(152, 24);
			paraSaveDlg_checkBox3.TabIndex = 2;
			paraSaveDlg_checkBox3.Visible = ((bool)(new System.Configuration.AppSettingsReader().GetValue("paraSaveDlg_checkBox3.Visible", typeof(bool))));
			paraSaveDlg_checkBox3.CheckedChanged += new System.EventHandler(this.paraSaveDlg_checkBox3_CheckedChanged);
			// 
			// paraSaveDlg_checkBox4
			// 
			paraSaveDlg_checkBox4.Checked = true;
			paraSaveDlg_checkBox4.CheckState = System.Windows.Forms.CheckState.Checked;
			paraSaveDlg_checkBox4.Enabled = ((bool)(new System.Configuration.AppSettingsReader().GetValue("paraSaveDlg_checkBox4.Enabled", typeof(bool))));
			paraSaveDlg_checkBox4.Location = new System.Drawing.Point(216, 48);
			paraSaveDlg_checkBox4.Name = "paraSaveDlg_checkBox4";
			paraSaveDlg_checkBox4.TabIndex = 3;
			paraSaveDlg_checkBox4.Visible = ((bool)(new System.Configuration.AppSettingsReader().GetValue("paraSaveDlg_checkBox4.Visible", typeof(bool))));
			paraSaveDlg_checkBox4.CheckedChanged += new System.EventHandler(this.paraSaveDlg_checkBox4_CheckedChanged);
			// 
			// paraSaveDlg_button1
			// 
			paraSaveDlg_button1.DialogResult = System.Windows.Forms.DialogResult.OK;
			paraSaveDlg_button1.Location = new System.Drawing.Point(24, 144);
			paraSaveDlg_button1.Name = "paraSaveDlg_button1";
			paraSaveDlg_button1.TabIndex = 4;
			paraSaveDlg_button1.Text = "OK";
			// 
			// paraSaveDlg_button2
			// 
			paraSaveDlg_button2.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			paraSaveDlg_button2.Location = new System.Drawing.Point(144, 144);
			paraSaveDlg_button2.Name = "paraSaveDlg_button2";
			paraSaveDlg_button2.TabIndex = 5;
			paraSaveDlg_button2.Text = "Cancel";
			// 
			// paraSaveDlg
			// 
			AcceptButton = this.paraSaveDlg_button1;
			AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			CancelButton = this.paraSaveDlg_button2;
			ClientSize = new System.Drawing.Size(330, 205);
			Controls.Add(paraSaveDlg_button2);
			Controls.Add(paraSaveDlg_button1);
			Controls.Add(paraSaveDlg_checkBox4);
			Controls.Add(paraSaveDlg_checkBox3);
			Controls.Add(paraSaveDlg_checkBox2);
			Controls.Add(paraSaveDlg_checkBox1);
			FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			MaximizeBox = false;
			MinimizeBox = false;
			Name = "paraSaveDlg";
			ShowInTaskbar = false;
			StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			ResumeLayout(false);
		}
		#endregion

		private void paraSaveDlg_checkBox4_CheckedChanged( object sender, System.EventArgs e )
		{
			// Checking box four clears all three axis boxes. Their handlers then see Checked false
			// and leave box four alone. Unchecking a box changes no other box, so all four can end
			// up unchecked.
			if (paraSaveDlg_checkBox4.Checked)
			{
				paraSaveDlg_checkBox1.Checked = false;
				paraSaveDlg_checkBox2.Checked = false;
				paraSaveDlg_checkBox3.Checked = false;
			}
		}

		private void paraSaveDlg_checkBox1_CheckedChanged( object sender, System.EventArgs e )
		{
			// In InitializeComponent, each Checked value is set before its handler is attached.
			// Settings can therefore open the dialog with box four and an axis box both checked,
			// and the exclusion applies only to later clicks.
			if (paraSaveDlg_checkBox1.Checked)
				paraSaveDlg_checkBox4.Checked = false;
		}

		private void paraSaveDlg_checkBox2_CheckedChanged( object sender, System.EventArgs e )
		{
			if (paraSaveDlg_checkBox2.Checked)
				paraSaveDlg_checkBox4.Checked = false;
		}

		private void paraSaveDlg_checkBox3_CheckedChanged( object sender, System.EventArgs e )
		{
			if (paraSaveDlg_checkBox3.Checked)
				paraSaveDlg_checkBox4.Checked = false;
		}
	}
}
