/*
 * Shows a dialog that edits the monitor's stored settings: six channel rows (parameter name, axis,
 * meter minimum and maximum), a display type and an update interval. The constructor builds the
 * controls, loads the language strings through the parent form, then fills each control from the
 * parent's setting rows. The OK handler writes every control back into those rows and saves them
 * to settings.xml. All reads and writes go through m_parent, so it must be set before LoadStrings
 * or any value lookup runs.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace evdeRel
{
	/// <summary>
	/// Monitor settings: the six channels the monitor window reads, their meter ranges, the kind
	/// of display and the update interval. OK stores them in the settings rows and settings.xml;
	/// Cancel leaves the rows as they were.
	/// </summary>
	public class MonitoringSettings : System.Windows.Forms.Form
	{
		/// <summary>
		/// Each control array is indexed by channel 0 to 5, while the setting keys use channel
		/// numbers 1 to 6.
		/// </summary>
		private System.Windows.Forms.Label[] MonitoringSettings_label;
		private System.Windows.Forms.ComboBox[] MonitoringSettings_name;
		private System.Windows.Forms.NumericUpDown[] MonitoringSettings_axis;
		private System.Windows.Forms.NumericUpDown[] MonitoringSettings_min;
		private System.Windows.Forms.NumericUpDown[] MonitoringSettings_max;
		private System.Windows.Forms.Label MonitoringSettings_name_label;
		private System.Windows.Forms.Label MonitoringSettings_axis_label;
		private System.Windows.Forms.Label MonitoringSettings_min_label;
		private System.Windows.Forms.Label MonitoringSettings_max_label;
		private System.Windows.Forms.Label MonitoringSettings_type_label;
		private System.Windows.Forms.ComboBox MonitoringSettings_type;
		private System.Windows.Forms.Label MonitoringSettings_update_label;
		private System.Windows.Forms.NumericUpDown MonitoringSettings_update;
		private System.Windows.Forms.Button MonitoringSettings_button1;
		private System.Windows.Forms.Button MonitoringSettings_button2;

		Form1 m_parent;

		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		public void LoadStrings()
		{
			// Replaces the designer's default texts with the parent's strings, so it needs
			// InitializeComponent to have created every control first.
			Text = m_parent.GetIniString( "form", "MONITOR_SETTINGS");
			for (int i = 0; i < 6; i++)
				MonitoringSettings_label[i].Text = m_parent.GetIniString( "channel", "MONITOR_SETTINGS") + " " + (i + 1).ToString();
			MonitoringSettings_name_label.Text = m_parent.GetIniString( "name", "MONITOR_SETTINGS");
			MonitoringSettings_axis_label.Text = m_parent.GetIniString( "axis", "MONITOR_SETTINGS");
			MonitoringSettings_min_label.Text = m_parent.GetIniString( "min", "MONITOR_SETTINGS");
			MonitoringSettings_max_label.Text = m_parent.GetIniString( "max", "MONITOR_SETTINGS");
			MonitoringSettings_type_label.Text = m_parent.GetIniString( "type_label", "MONITOR_SETTINGS");
			// Entry n is MONITOR_Type_setting n.
			for (int i = 0; i < 3; i++)
				MonitoringSettings_type.Items[i] = m_parent.GetIniString( "type", "MONITOR_SETTINGS", i);
			MonitoringSettings_update_label.Text = m_parent.GetIniString( "update", "MONITOR_SETTINGS");
			MonitoringSettings_button1.Text = m_parent.GetIniString( "OK_Button_text", "MAIN");
			MonitoringSettings_button2.Text = m_parent.GetIniString( "Cancel_Button_text", "MAIN");
		}

		/// <summary>
		/// Shows the stored values; the name lists hold every parameter of the parameter file.
		/// </summary>
		public MonitoringSettings(Form1 parent)
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
			// Must come before LoadStrings and the loop below, since both call through m_parent.
			m_parent = parent;
			LoadStrings();
			for (int i = 0; i < 6; i++)
			{
				// For i = 0 the key is "Channel1", giving the setting keys MONITOR_Channel1,
				// MONITOR_MIN_Channel1 and MONITOR_MAX_Channel1.
				string key = "Channel" + (i + 1).ToString();
				foreach (XML_files.SDOParSet.SDOParElRow row in m_parent.ParDataSet.SDOParEl)
					MonitoringSettings_name[i].Items.Add(row._ASCII_Name);
				// One setting key, MONITOR_Channel n, holds both the parameter name as its string
				// value and the axis number as its integer value.
				ChartSettings.SelectName(MonitoringSettings_name[i], m_parent.GetIniParamS("MONITOR_" + key));
				ChartSettings.SetValue(MonitoringSettings_axis[i], m_parent.GetIniParamI("MONITOR_" + key));
				ChartSettings.SetValue(MonitoringSettings_min[i], m_parent.GetIniParamI("MONITOR_MIN_" + key));
				ChartSettings.SetValue(MonitoringSettings_max[i], m_parent.GetIniParamI("MONITOR_MAX_" + key));
			}
			// Clamps the stored value into the three list entries, so a stored 5 selects index 2
			// and a stored -1 selects index 0.
			MonitoringSettings_type.SelectedIndex = Math.Max(0, Math.Min(2, m_parent.GetIniParamI("MONITOR_Type_setting")));
			ChartSettings.SetValue(MonitoringSettings_update, m_parent.GetIniParamI("MONITOR_Update"));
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
			MonitoringSettings_label = new System.Windows.Forms.Label[6];
			MonitoringSettings_name = new System.Windows.Forms.ComboBox[6];
			MonitoringSettings_axis = new System.Windows.Forms.NumericUpDown[6];
			MonitoringSettings_min = new System.Windows.Forms.NumericUpDown[6];
			MonitoringSettings_max = new System.Windows.Forms.NumericUpDown[6];
			MonitoringSettings_name_label = new System.Windows.Forms.Label();
			MonitoringSettings_axis_label = new System.Windows.Forms.Label();
			MonitoringSettings_min_label = new System.Windows.Forms.Label();
			MonitoringSettings_max_label = new System.Windows.Forms.Label();
			MonitoringSettings_type_label = new System.Windows.Forms.Label();
			MonitoringSettings_type = new System.Windows.Forms.ComboBox();
			MonitoringSettings_update_label = new System.Windows.Forms.Label();
			MonitoringSettings_update = new System.Windows.Forms.NumericUpDown();
			MonitoringSettings_button1 = new System.Windows.Forms.Button();
			MonitoringSettings_button2 = new System.Windows.Forms.Button();
			SuspendLayout();
			// 
			// one row per channel, rows 28 pixels apart: label, name, axis, meter minimum, maximum
			// 
			for (int i = 0; i < 6; i++)
			{
				MonitoringSettings_label[i] = new System.Windows.Forms.Label();
				MonitoringSettings_label[i].Location = new System.Drawing.Point(16, 36 + 28 * i);
				MonitoringSettings_label[i].Name = "MonitoringSettings_label" + (i + 1).ToString();
				MonitoringSettings_label[i].Size = new System.Drawing.Size(88, 16);
				MonitoringSettings_label[i].Text = "Channel " + (i + 1).ToString();
				Controls.Add(MonitoringSettings_label[i]);
				MonitoringSettings_name[i] = new System.Windows.Forms.ComboBox();
				MonitoringSettings_name[i].DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
				MonitoringSettings_name[i].Location = new System.Drawing.Point(112, 32 + 28 * i);
				MonitoringSettings_name[i].Name = "MonitoringSettings_name" + (i + 1).ToString();
				MonitoringSettings_name[i].Size = new System.Drawing.Size(144, 21);
				MonitoringSettings_name[i].TabIndex = 4 * i;
				Controls.Add(MonitoringSettings_name[i]);
				MonitoringSettings_axis[i] = new System.Windows.Forms.NumericUpDown();
				MonitoringSettings_axis[i].Location = new System.Drawing.Point(264, 32 + 28 * i);
				MonitoringSettings_axis[i].Maximum = 3;
				MonitoringSettings_axis[i].Minimum = 1;
				MonitoringSettings_axis[i].Name = "MonitoringSettings_axis" + (i + 1).ToString();
				MonitoringSettings_axis[i].Size = new System.Drawing.Size(48, 20);
				MonitoringSettings_axis[i].TabIndex = 4 * i + 1;
				Controls.Add(MonitoringSettings_axis[i]);
				MonitoringSettings_min[i] = new System.Windows.Forms.NumericUpDown();
				MonitoringSettings_min[i].Location = new System.Drawing.Point(320, 32 + 28 * i);
				MonitoringSettings_min[i].Maximum = int.MaxValue;
				MonitoringSettings_min[i].Minimum = int.MinValue;
				MonitoringSettings_min[i].Name = "MonitoringSettings_min" + (i + 1).ToString();
				MonitoringSettings_min[i].Size = new System.Drawing.Size(80, 20);
				MonitoringSettings_min[i].TabIndex = 4 * i + 2;
				Controls.Add(MonitoringSettings_min[i]);
				MonitoringSettings_max[i] = new System.Windows.Forms.NumericUpDown();
				MonitoringSettings_max[i].Location = new System.Drawing.Point(408, 32 + 28 * i);
				MonitoringSettings_max[i].Maximum = int.MaxValue;
				MonitoringSettings_max[i].Minimum = int.MinValue;
				MonitoringSettings_max[i].Name = "MonitoringSettings_max" + (i + 1).ToString();
				MonitoringSettings_max[i].Size = new System.Drawing.Size(80, 20);
				MonitoringSettings_max[i].TabIndex = 4 * i + 3;
				Controls.Add(MonitoringSettings_max[i]);
			}
			// 
			// MonitoringSettings_name_label
			// 
			MonitoringSettings_name_label.Location = new System.Drawing.Point(112, 12);
			MonitoringSettings_name_label.Name = "MonitoringSettings_name_label";
			MonitoringSettings_name_label.Size = new System.Drawing.Size(144, 16);
			MonitoringSettings_name_label.Text = "Parameter";
			// 
			// MonitoringSettings_axis_label
			// 
			MonitoringSettings_axis_label.Location = new System.Drawing.Point(264, 12);
			MonitoringSettings_axis_label.Name = "MonitoringSettings_axis_label";
			MonitoringSettings_axis_label.Size = new System.Drawing.Size(48, 16);
			MonitoringSettings_axis_label.Text = "Axis";
			// 
			// MonitoringSettings_min_label
			// 
			MonitoringSettings_min_label.Location = new System.Drawing.Point(320, 12);
			MonitoringSettings_min_label.Name = "MonitoringSettings_min_label";
			MonitoringSettings_min_label.Size = new System.Drawing.Size(80, 16);
			MonitoringSettings_min_label.Text = "Minimum";
			// 
			// MonitoringSettings_max_label
			// 
			MonitoringSettings_max_label.Location = new System.Drawing.Point(408, 12);
			MonitoringSettings_max_label.Name = "MonitoringSettings_max_label";
			MonitoringSettings_max_label.Size = new System.Drawing.Size(80, 16);
			MonitoringSettings_max_label.Text = "Maximum";
			// 
			// MonitoringSettings_type_label
			// 
			MonitoringSettings_type_label.Location = new System.Drawing.Point(16, 204);
			MonitoringSettings_type_label.Name = "MonitoringSettings_type_label";
			MonitoringSettings_type_label.Size = new System.Drawing.Size(88, 16);
			MonitoringSettings_type_label.Text = "Display";
			// 
			// MonitoringSettings_type: MONITOR_Type_setting 0, 1, 2
			// 
			MonitoringSettings_type.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			MonitoringSettings_type.Items.AddRange(new object[] { "List", "Meters", "Both" });
			MonitoringSettings_type.Location = new System.Drawing.Point(112, 200);
			MonitoringSettings_type.Name = "MonitoringSettings_type";
			MonitoringSettings_type.Size = new System.Drawing.Size(144, 21);
			MonitoringSettings_type.TabIndex = 24;
			// 
			// MonitoringSettings_update_label
			// 
			MonitoringSettings_update_label.Location = new System.Drawing.Point(16, 232);
			MonitoringSettings_update_label.Name = "MonitoringSettings_update_label";
			MonitoringSettings_update_label.Size = new System.Drawing.Size(88, 16);
			MonitoringSettings_update_label.Text = "Update (s)";
			// 
			// MonitoringSettings_update: seconds; the monitor's timer needs at least 1
			// 
			MonitoringSettings_update.Location = new System.Drawing.Point(112, 228);
			MonitoringSettings_update.Maximum = 3600;
			MonitoringSettings_update.Minimum = 1;
			MonitoringSettings_update.Name = "MonitoringSettings_update";
			MonitoringSettings_update.Size = new System.Drawing.Size(144, 20);
			MonitoringSettings_update.TabIndex = 25;
			// 
			// MonitoringSettings_button1
			// 
			MonitoringSettings_button1.DialogResult = System.Windows.Forms.DialogResult.OK;
			MonitoringSettings_button1.Location = new System.Drawing.Point(320, 264);
			MonitoringSettings_button1.Name = "MonitoringSettings_button1";
			MonitoringSettings_button1.TabIndex = 26;
			MonitoringSettings_button1.Text = "OK";
			MonitoringSettings_button1.Click += new System.EventHandler(this.MonitoringSettings_button1_Click);
			// 
			// MonitoringSettings_button2
			// 
			MonitoringSettings_button2.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			MonitoringSettings_button2.Location = new System.Drawing.Point(408, 264);
			MonitoringSettings_button2.Name = "MonitoringSettings_button2";
			MonitoringSettings_button2.TabIndex = 27;
			MonitoringSettings_button2.Text = "Cancel";
			// 
			// MonitoringSettings
			// 
			AcceptButton = this.MonitoringSettings_button1;
			AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			CancelButton = this.MonitoringSettings_button2;
			ClientSize = new System.Drawing.Size(504, 300);
			Controls.Add(MonitoringSettings_name_label);
			Controls.Add(MonitoringSettings_axis_label);
			Controls.Add(MonitoringSettings_min_label);
			Controls.Add(MonitoringSettings_max_label);
			Controls.Add(MonitoringSettings_type_label);
			Controls.Add(MonitoringSettings_type);
			Controls.Add(MonitoringSettings_update_label);
			Controls.Add(MonitoringSettings_update);
			Controls.Add(MonitoringSettings_button2);
			Controls.Add(MonitoringSettings_button1);
			FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			MaximizeBox = false;
			MinimizeBox = false;
			Name = "MonitoringSettings";
			ShowInTaskbar = false;
			StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			Text = "Monitor settings";
			ResumeLayout(false);
		}
		#endregion

		/// <summary>
		/// Writes every setting of the window into its row, makes missing rows, and saves
		/// settings.xml. A channel with no parameter chosen keeps its stored name.
		/// </summary>
		private void MonitoringSettings_button1_Click( object sender, System.EventArgs e)
		{
			XML_files.NewDataSet.element1Row row;
			for (int i = 0; i < 6; i++)
			{
				string key = "Channel" + (i + 1).ToString();
				// The same MONITOR_Channel n row carries the chosen name in Value and the axis in
				// ValueI.
				row = m_parent.MakeIniParamRow("MONITOR_" + key, "MONITOR");
				// SelectedItem is null when nothing was chosen, for example when the stored name
				// was not found in the list.
				if (MonitoringSettings_name[i].SelectedItem != null)
					row.Value = MonitoringSettings_name[i].SelectedItem.ToString();
				// The casts fit: every control has no decimal places by default, and its range
				// lies within int bounds, at most int.MinValue to int.MaxValue for the meter
				// limits.
				row.ValueI = (int) MonitoringSettings_axis[i].Value;
				m_parent.MakeIniParamRow("MONITOR_MIN_" + key, "MONITOR").ValueI = (int) MonitoringSettings_min[i].Value;
				m_parent.MakeIniParamRow("MONITOR_MAX_" + key, "MONITOR").ValueI = (int) MonitoringSettings_max[i].Value;
			}
			// This is always 0 to 2, because the constructor sets an index and a DropDownList
			// allows no empty entry.
			m_parent.MakeIniParamRow("MONITOR_Type_setting", "MONITOR").ValueI = MonitoringSettings_type.SelectedIndex;
			m_parent.MakeIniParamRow("MONITOR_Update", "MONITOR").ValueI = (int) MonitoringSettings_update.Value;
			// The file is saved only after all eight settings are updated. The button's
			// DialogResult then closes the dialog with OK.
			m_parent.IniDataSet.WriteXml(m_parent.WorkingDirectory + "/settings.xml");
		}
	}
}
