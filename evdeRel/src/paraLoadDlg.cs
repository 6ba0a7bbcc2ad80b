/*
 * Shows a fixed-border dialog with three axis choices and OK and Cancel buttons, which close it
 * through their DialogResult. The constructor that takes the parent builds the controls, then sets
 * captions from the parent's GetIniString and from the parent's three axis strings. Each choice's
 * Enabled and Visible values are read from application settings while the controls are built. The
 * CheckedChanged handlers keep at most one choice checked, and because the controls are public the
 * caller can read the choice and set the second message label.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace evdeRel
{
	/// <summary>
	/// Summary description for paraLoadDlg.
	/// </summary>
	public class paraLoadDlg : System.Windows.Forms.Form
	{
	   private System.Windows.Forms.Button paraLoadDlg_button1;
	   private System.Windows.Forms.Button paraLoadDlg_button2;
	   public  System.Windows.Forms.RadioButton paraLoadDlg_radioButton1;
	   public  System.Windows.Forms.RadioButton paraLoadDlg_radioButton2;
	   public  System.Windows.Forms.RadioButton paraLoadDlg_radioButton3;
	   public  System.Windows.Forms.Label paraLoadDlg_message;
	   public  System.Windows.Forms.Label paraLoadDlg_message2;
	   public  System.Windows.Forms.Label paraLoadDlg_message3;

		/// <summary>
		/// Only the parent constructor sets this; after the parameterless constructor it stays
		/// null, so calling LoadStrings would throw.
		/// </summary>
		Form1 m_parent;

        /// <summary>
        /// Required designer variable.
        /// </summary>
		private System.ComponentModel.Container components = null;

		public paraLoadDlg()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
		}

		public void LoadStrings()
		{
			// Each text is looked up by key within a section, and the OK and Cancel texts come
			// from the MAIN section shared with the save dialog. The second message label is not
			// set here.
			Text					 = m_parent.GetIniString( "form", "PARA_LOAD_DLG");
			paraLoadDlg_message.Text = m_parent.GetIniString( "paraLoadDlg_message", "PARA_LOAD_DLG");
			paraLoadDlg_message3.Text= m_parent.GetIniString( "paraLoadDlg_message3", "PARA_LOAD_DLG");
			paraLoadDlg_button1.Text = m_parent.GetIniString( "OK_Button_text", "MAIN");
			paraLoadDlg_button2.Text = m_parent.GetIniString( "Cancel_Button_text", "MAIN");
		}
		public paraLoadDlg(System.Windows.Forms.Form parent)
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
			// Throws InvalidCastException unless parent is a Form1. This must come after
			// InitializeComponent so that the controls being captioned already exist.
			m_parent = (Form1)parent;
			LoadStrings();
			paraLoadDlg_radioButton1.Text = m_parent.m_axis1_string;
			paraLoadDlg_radioButton2.Text = m_parent.m_axis2_string;
			paraLoadDlg_radioButton3.Text = m_parent.m_axis3_string;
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
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(paraLoadDlg));
			paraLoadDlg_button1 = new System.Windows.Forms.Button();
			paraLoadDlg_button2 = new System.Windows.Forms.Button();
			paraLoadDlg_radioButton1 = new System.Windows.Forms.RadioButton();
			paraLoadDlg_radioButton2 = new System.Windows.Forms.RadioButton();
			paraLoadDlg_radioButton3 = new System.Windows.Forms.RadioButton();
			paraLoadDlg_message = new System.Windows.Forms.Label();
			paraLoadDlg_message2 = new System.Windows.Forms.Label();
			paraLoadDlg_message3 = new System.Windows.Forms.Label();
			SuspendLayout();
			// 
			// paraLoadDlg_button1
			// 
			paraLoadDlg_button1.DialogResult = System.Windows.Forms.DialogResult.OK;
			paraLoadDlg_button1.Location = new System.Drawing.Point(224, 144);
			paraLoadDlg_button1.Name = "paraLoadDlg_button1";
			paraLoadDlg_button1.TabIndex = 3;
			paraLoadDlg_button1.Text = "OK";
			paraLoadDlg_button1.Click += new System.EventHandler(this.paraLoadDlg_button1_Click);
			// 
			// paraLoadDlg_button2
			// 
			paraLoadDlg_button2.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			paraLoadDlg_button2.Location = new System.Drawing.Point(312, 144);
			paraLoadDlg_button2.Name = "paraLoadDlg_button2";
			paraLoadDlg_button2.TabIndex = 4;
			paraLoadDlg_button2.Text = "Cancel";
			// 
			// paraLoadDlg_radioButton1
			// 
			paraLoadDlg_radioButton1.Enabled = ((bool)(new System.Configuration.AppSettingsReader().GetValue("paraLoadDlg_radioButton1.Enabled", typeof(bool))));
			paraLoadDlg_radioButton1.Location = new System.Drawing.Point(32, 80);
			paraLoadDlg_radioButton1.Name = "paraLoadDlg_radioButton1";
			paraLoadDlg_radioButton1.Size = new System.Drawing.Size(176, 24);
			paraLoadDlg_radioButton1.TabIndex = 5;
			paraLoadDlg_radioButton1.Visible = ((bool)(new System.Configuration.AppSettingsReader().GetValue("paraLoadDlg_radioButton1.Visible", typeof(bool))));
			paraLoadDlg_radioButton1.CheckedChanged += new System.EventHandler(this.paraLoadDlg_radioButton1_CheckedChanged);
			// 
			// paraLoadDlg_radioButton2
			// 
			paraLoadDlg_radioButton2.Enabled = ((bool)(new System.Configuration.AppSettingsReader().GetValue("paraLoadDlg_radioButton2.Enabled", typeof(bool))));
			paraLoadDlg_radioButton2.Location = new System.Drawing.Point(32, 112);
			paraLoadDlg_radioButton2.Name = "paraLoadDlg_radioButton2";
			paraLoadDlg_radioButton2.Size = new System.Drawing.Size(176, 24);
			paraLoadDlg_radioButton2.TabIndex = 6;
			paraLoadDlg_radioButton2.Visible = ((bool)(new System.Configuration.AppSettingsReader().GetValue("paraLoadDlg_radioButton2.Visible", typeof(bool))));
			paraLoadDlg_radioButton2.CheckedChanged += new System.EventHandler(this.paraLoadDlg_radioButton2_CheckedChanged);
			// 
			// paraLoadDlg_radioButton3
			// 
			paraLoadDlg_radioButton3.Enabled = ((bool)(new System.Configuration.AppSettingsReader().GetValue("paraLoadDlg_radioButton3.Enabled", typeof(bool))));
			paraLoadDlg_radioButton3.Location = new System.Drawing.Point(32, 144);
			paraLoadDlg_radioButton3.Name = "paraLoadDlg_radioButton3";
			paraLoadDlg_radioButton3.Size = new System.Drawing.Size(176, 24);
			paraLoadDlg_radioButton3.TabIndex = 7;
			paraLoadDlg_radioButton3.Visible = ((bool)(new System.Configuration.AppSettingsReader().GetValue("paraLoadDlg_radioButton3.Visible", typeof(bool))));
			paraLoadDlg_radioButton3.CheckedChanged += new System.EventHandler(this.paraLoadDlg_radioButton3_CheckedChanged);
			// 
			// paraLoadDlg_message
			// 
			paraLoadDlg_message.Location = new System.Drawing.Point(32, 16);
			paraLoadDlg_message.Name = "paraLoadDlg_message";
			paraLoadDlg_message.Size = new System.Drawing.Size(200, 16);
			paraLoadDlg_message.TabIndex = 8;
			paraLoadDlg_message.Text = "Next parameters are from axis";
			paraLoadDlg_message.Visible = ((bool)(new System.Configuration.AppSettingsReader().GetValue("paraLoadDlg_message.Visible", typeof(bool))));
			// 
			// paraLoadDlg_message2
			// 
			paraLoadDlg_message2.Location = new System.Drawing.Point(240, 16);
			paraLoadDlg_message2.Name = "paraLoadDlg_message2";
			paraLoadDlg_message2.Size = new System.Drawing.Size(136, 16);
			paraLoadDlg_message2.TabIndex = 9;
			paraLoadDlg_message2.Text = "1";
			paraLoadDlg_message2.TextAlign = System.Drawing.ContentAlignment.TopRight;
			// 
			// paraLoadDlg_message3
			// 
			paraLoadDlg_message3.Location = new System.Drawing.Point(32, 48);
			paraLoadDlg_message3.Name = "paraLoadDlg_message3";
			paraLoadDlg_message3.Size = new System.Drawing.Size(95, 16);
			paraLoadDlg_message3.TabIndex = 10;
			paraLoadDlg_message3.Text = "send to:";
			paraLoadDlg_message3.Visible = ((bool)(new System.Configuration.AppSettingsReader().GetValue("paraLoadDlg_message3.Visible", typeof(bool))));
			// 
			// paraLoadDlg
			// 
			AcceptButton = this.paraLoadDlg_button1;
			AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			CancelButton = this.paraLoadDlg_button2;
			ClientSize = new System.Drawing.Size(394, 182);
			Controls.Add(paraLoadDlg_message3);
			Controls.Add(paraLoadDlg_message2);
			Controls.Add(paraLoadDlg_message);
			Controls.Add(paraLoadDlg_radioButton3);
			Controls.Add(paraLoadDlg_radioButton2);
			Controls.Add(paraLoadDlg_radioButton1);
			Controls.Add(paraLoadDlg_button2);
			Controls.Add(paraLoadDlg_button1);
			FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			MaximizeBox = false;
			MinimizeBox = false;
			Name = "paraLoadDlg";
			ShowInTaskbar = false;
			StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			Text = "Axis selection";
			ResumeLayout(false);
		}
		#endregion


		private void paraLoadDlg_radioButton1_CheckedChanged( object sender, System.EventArgs e )
		{
			// Clearing the other two fires their handlers, but each one finds its own Checked
			// false and does nothing, so the update does not recurse.
			if (paraLoadDlg_radioButton1.Checked)
			{
				paraLoadDlg_radioButton2.Checked = false;
				paraLoadDlg_radioButton3.Checked = false;
			}
			
		}

		private void paraLoadDlg_radioButton2_CheckedChanged( object sender, System.EventArgs e )
		{
			if (paraLoadDlg_radioButton2.Checked)
			{
				paraLoadDlg_radioButton1.Checked = false;
				paraLoadDlg_radioButton3.Checked = false;
			}
			
		}

		private void paraLoadDlg_radioButton3_CheckedChanged( object sender, System.EventArgs e )
		{
			if (paraLoadDlg_radioButton3.Checked)
			{
				paraLoadDlg_radioButton1.Checked = false;
				paraLoadDlg_radioButton2.Checked = false;
			}
		}

		private void paraLoadDlg_button1_Click( object sender, System.EventArgs e)
		{
		
		}
	}
}
