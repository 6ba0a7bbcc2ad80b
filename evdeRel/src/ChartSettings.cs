using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace evdeRel
{
	/// <summary>
	/// Chart settings: the settings ChartStart, ChartPreview, ChartRefresh and Analyse read. OK
	/// stores them in the settings rows and settings.xml; Cancel leaves the rows as they were.
	/// </summary>
	public class ChartSettings : System.Windows.Forms.Form
	{
		/// <summary>
		/// The channel rows: parameter name or _OFF_ in Value, axis 1..3 in ValueI.
		/// </summary>
		private string[] keys = { "CHARTChannel1", "CHARTChannel2", "CHARTChannel3", "CHART_Triger_value" };
		/// <summary>
		/// Message keys of the row labels, top to bottom.
		/// </summary>
		private string[] label_keys = { "channel1", "channel2", "channel3", "triger_value", "triger_level", "triger_polarity", "time_base", "triger_point", "downsample", "point_size" };

		private System.Windows.Forms.Label[] ChartSettings_label;
		private System.Windows.Forms.ComboBox[] ChartSettings_name;
		private System.Windows.Forms.NumericUpDown[] ChartSettings_axis;
		private System.Windows.Forms.Label ChartSettings_axis_label;
		private System.Windows.Forms.NumericUpDown ChartSettings_level;
		private System.Windows.Forms.ComboBox ChartSettings_polarity;
		private System.Windows.Forms.NumericUpDown ChartSettings_timebase;
		private System.Windows.Forms.NumericUpDown ChartSettings_trigpoint;
		private System.Windows.Forms.NumericUpDown ChartSettings_downsample;
		private System.Windows.Forms.NumericUpDown ChartSettings_pointsize;
		private System.Windows.Forms.CheckBox ChartSettings_autopreview;
		private System.Windows.Forms.Button ChartSettings_button1;
		private System.Windows.Forms.Button ChartSettings_button2;

		Form1 m_parent;

		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		public void LoadStrings()
		{
			Text = m_parent.GetIniString( "form", "CHART_SETTINGS");
			for (int i = 0; i < label_keys.Length; i++)
				ChartSettings_label[i].Text = m_parent.GetIniString( label_keys[i], "CHART_SETTINGS");
			ChartSettings_axis_label.Text = m_parent.GetIniString( "axis", "CHART_SETTINGS");
			ChartSettings_autopreview.Text = m_parent.GetIniString( "auto_preview", "CHART_SETTINGS");
			ChartSettings_button1.Text = m_parent.GetIniString( "OK_Button_text", "MAIN");
			ChartSettings_button2.Text = m_parent.GetIniString( "Cancel_Button_text", "MAIN");
		}

		/// <summary>
		/// Shows the stored values; the name lists hold _OFF_ and every parameter of the parameter
		/// file.
		/// </summary>
		public ChartSettings(Form1 parent)
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
			m_parent = parent;
			LoadStrings();
			for (int i = 0; i < keys.Length; i++)
			{
				ChartSettings_name[i].Items.Add("_OFF_");
				foreach (XML_files.SDOParSet.SDOParElRow row in m_parent.ParDataSet.SDOParEl)
					ChartSettings_name[i].Items.Add(row._ASCII_Name);
				SelectName(ChartSettings_name[i], m_parent.GetIniParamS(keys[i]));
				SetValue(ChartSettings_axis[i], m_parent.GetIniParamI(keys[i]));
			}
			SetValue(ChartSettings_level, m_parent.GetIniParamI("CHART_Triger_level"));
			// ChartStart takes every value but "negative" as positive.
			if (m_parent.GetIniParamS("CHART_Triger_polarity") == "negative")
				ChartSettings_polarity.SelectedIndex = 1;
			else
				ChartSettings_polarity.SelectedIndex = 0;
			SetValue(ChartSettings_timebase, m_parent.GetIniParamI("CHART_Time_base"));
			SetValue(ChartSettings_trigpoint, m_parent.GetIniParamI("CHART_Triger_point"));
			ChartSettings_autopreview.Checked = m_parent.GetIniParamI("CHART_AUTO_PREVIEW") > 0;
			SetValue(ChartSettings_downsample, m_parent.GetIniParamI("CHART_Preview_downsample"));
			SetValue(ChartSettings_pointsize, (decimal) m_parent.GetIniParamF("CHART_POINT_SIZE"));
		}

		/// <summary>
		/// Selects name in the list, adding it when the list lacks it; no name selects the first
		/// entry.
		/// </summary>
		internal static void SelectName(ComboBox box, string name)
		{
			if (name == null)
			{
				if (box.Items.Count > 0)
					box.SelectedIndex = 0;
				return;
			}
			if (box.Items.IndexOf(name) < 0)
				box.Items.Add(name);
			box.SelectedIndex = box.Items.IndexOf(name);
		}

		/// <summary>
		/// A stored value outside the box's range is shown at the nearest end of the range.
		/// </summary>
		internal static void SetValue(NumericUpDown box, decimal value)
		{
			box.Value = Math.Max(box.Minimum, Math.Min(box.Maximum, value));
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
			ChartSettings_label = new System.Windows.Forms.Label[10];
			ChartSettings_name = new System.Windows.Forms.ComboBox[4];
			ChartSettings_axis = new System.Windows.Forms.NumericUpDown[4];
			ChartSettings_axis_label = new System.Windows.Forms.Label();
			ChartSettings_level = new System.Windows.Forms.NumericUpDown();
			ChartSettings_polarity = new System.Windows.Forms.ComboBox();
			ChartSettings_timebase = new System.Windows.Forms.NumericUpDown();
			ChartSettings_trigpoint = new System.Windows.Forms.NumericUpDown();
			ChartSettings_downsample = new System.Windows.Forms.NumericUpDown();
			ChartSettings_pointsize = new System.Windows.Forms.NumericUpDown();
			ChartSettings_autopreview = new System.Windows.Forms.CheckBox();
			ChartSettings_button1 = new System.Windows.Forms.Button();
			ChartSettings_button2 = new System.Windows.Forms.Button();
			SuspendLayout();
			// 
			// ChartSettings_label: one per row, rows 28 pixels apart
			// 
			for (int i = 0; i < 10; i++)
			{
				ChartSettings_label[i] = new System.Windows.Forms.Label();
				ChartSettings_label[i].Location = new System.Drawing.Point(16, 36 + 28 * i);
				ChartSettings_label[i].Name = "ChartSettings_label" + (i + 1).ToString();
				ChartSettings_label[i].Size = new System.Drawing.Size(152, 16);
				ChartSettings_label[i].Text = label_keys[i];
				Controls.Add(ChartSettings_label[i]);
			}
			// 
			// ChartSettings_name, ChartSettings_axis: channels 1..3 and the trigger source
			// 
			for (int i = 0; i < 4; i++)
			{
				ChartSettings_name[i] = new System.Windows.Forms.ComboBox();
				ChartSettings_name[i].DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
				ChartSettings_name[i].Location = new System.Drawing.Point(176, 32 + 28 * i);
				ChartSettings_name[i].Name = "ChartSettings_name" + (i + 1).ToString();
				ChartSettings_name[i].Size = new System.Drawing.Size(160, 21);
				ChartSettings_name[i].TabIndex = 2 * i;
				Controls.Add(ChartSettings_name[i]);
				ChartSettings_axis[i] = new System.Windows.Forms.NumericUpDown();
				ChartSettings_axis[i].Location = new System.Drawing.Point(344, 32 + 28 * i);
				ChartSettings_axis[i].Maximum = 3;
				ChartSettings_axis[i].Minimum = 1;
				ChartSettings_axis[i].Name = "ChartSettings_axis" + (i + 1).ToString();
				ChartSettings_axis[i].Size = new System.Drawing.Size(48, 20);
				ChartSettings_axis[i].TabIndex = 2 * i + 1;
				Controls.Add(ChartSettings_axis[i]);
			}
			// 
			// ChartSettings_axis_label
			// 
			ChartSettings_axis_label.Location = new System.Drawing.Point(344, 12);
			ChartSettings_axis_label.Name = "ChartSettings_axis_label";
			ChartSettings_axis_label.Size = new System.Drawing.Size(56, 16);
			ChartSettings_axis_label.Text = "Axis";
			// 
			// ChartSettings_level
			// 
			ChartSettings_level.Location = new System.Drawing.Point(176, 144);
			ChartSettings_level.Maximum = int.MaxValue;
			ChartSettings_level.Minimum = int.MinValue;
			ChartSettings_level.Name = "ChartSettings_level";
			ChartSettings_level.Size = new System.Drawing.Size(160, 20);
			ChartSettings_level.TabIndex = 8;
			// 
			// ChartSettings_polarity
			// 
			ChartSettings_polarity.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			ChartSettings_polarity.Items.AddRange(new object[] { "positive", "negative" });
			ChartSettings_polarity.Location = new System.Drawing.Point(176, 172);
			ChartSettings_polarity.Name = "ChartSettings_polarity";
			ChartSettings_polarity.Size = new System.Drawing.Size(160, 21);
			ChartSettings_polarity.TabIndex = 9;
			// 
			// ChartSettings_timebase: the 14 time bases of ChartGetnPoints
			// 
			ChartSettings_timebase.Location = new System.Drawing.Point(176, 200);
			ChartSettings_timebase.Maximum = 13;
			ChartSettings_timebase.Name = "ChartSettings_timebase";
			ChartSettings_timebase.Size = new System.Drawing.Size(160, 20);
			ChartSettings_timebase.TabIndex = 10;
			// 
			// ChartSettings_trigpoint: 0..4 quarters of the buffer before the trigger
			// 
			ChartSettings_trigpoint.Location = new System.Drawing.Point(176, 228);
			ChartSettings_trigpoint.Maximum = 4;
			ChartSettings_trigpoint.Name = "ChartSettings_trigpoint";
			ChartSettings_trigpoint.Size = new System.Drawing.Size(160, 20);
			ChartSettings_trigpoint.TabIndex = 11;
			// 
			// ChartSettings_downsample: ChartPreview divides by it, and then by the points left; the
			// shortest buffer of ChartGetnPoints (312) keeps at least one
			// 
			ChartSettings_downsample.Location = new System.Drawing.Point(176, 256);
			ChartSettings_downsample.Maximum = 312;
			ChartSettings_downsample.Minimum = 1;
			ChartSettings_downsample.Name = "ChartSettings_downsample";
			ChartSettings_downsample.Size = new System.Drawing.Size(160, 20);
			ChartSettings_downsample.TabIndex = 12;
			// 
			// ChartSettings_pointsize
			// 
			ChartSettings_pointsize.DecimalPlaces = 1;
			ChartSettings_pointsize.Increment = 0.5M;
			ChartSettings_pointsize.Location = new System.Drawing.Point(176, 284);
			ChartSettings_pointsize.Maximum = 20;
			ChartSettings_pointsize.Name = "ChartSettings_pointsize";
			ChartSettings_pointsize.Size = new System.Drawing.Size(160, 20);
			ChartSettings_pointsize.TabIndex = 13;
			// 
			// ChartSettings_autopreview
			// 
			ChartSettings_autopreview.Location = new System.Drawing.Point(16, 312);
			ChartSettings_autopreview.Name = "ChartSettings_autopreview";
			ChartSettings_autopreview.Size = new System.Drawing.Size(320, 24);
			ChartSettings_autopreview.TabIndex = 14;
			ChartSettings_autopreview.Text = "Auto preview";
			// 
			// ChartSettings_button1
			// 
			ChartSettings_button1.DialogResult = System.Windows.Forms.DialogResult.OK;
			ChartSettings_button1.Location = new System.Drawing.Point(232, 348);
			ChartSettings_button1.Name = "ChartSettings_button1";
			ChartSettings_button1.TabIndex = 15;
			ChartSettings_button1.Text = "OK";
			ChartSettings_button1.Click += new System.EventHandler(this.ChartSettings_button1_Click);
			// 
			// ChartSettings_button2
			// 
			ChartSettings_button2.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			ChartSettings_button2.Location = new System.Drawing.Point(320, 348);
			ChartSettings_button2.Name = "ChartSettings_button2";
			ChartSettings_button2.TabIndex = 16;
			ChartSettings_button2.Text = "Cancel";
			// 
			// ChartSettings
			// 
			AcceptButton = this.ChartSettings_button1;
			AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			CancelButton = this.ChartSettings_button2;
			ClientSize = new System.Drawing.Size(410, 384);
			Controls.Add(ChartSettings_axis_label);
			Controls.Add(ChartSettings_level);
			Controls.Add(ChartSettings_polarity);
			Controls.Add(ChartSettings_timebase);
			Controls.Add(ChartSettings_trigpoint);
			Controls.Add(ChartSettings_downsample);
			Controls.Add(ChartSettings_pointsize);
			Controls.Add(ChartSettings_autopreview);
			Controls.Add(ChartSettings_button2);
			Controls.Add(ChartSettings_button1);
			FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			MaximizeBox = false;
			MinimizeBox = false;
			Name = "ChartSettings";
			ShowInTaskbar = false;
			StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			Text = "Chart settings";
			ResumeLayout(false);
		}
		#endregion

		/// <summary>
		/// Writes every setting of the window into its row, makes missing rows, and saves
		/// settings.xml.
		/// </summary>
		private void ChartSettings_button1_Click( object sender, System.EventArgs e)
		{
			XML_files.NewDataSet.element1Row row;
			for (int i = 0; i < keys.Length; i++)
			{
				row = m_parent.MakeIniParamRow(keys[i], "CHART");
				row.Value = ChartSettings_name[i].SelectedItem.ToString();
				row.ValueI = (int) ChartSettings_axis[i].Value;
			}
			m_parent.MakeIniParamRow("CHART_Triger_level", "CHART").ValueI = (int) ChartSettings_level.Value;
			m_parent.MakeIniParamRow("CHART_Triger_polarity", "CHART").Value = ChartSettings_polarity.SelectedItem.ToString();
			m_parent.MakeIniParamRow("CHART_Time_base", "CHART").ValueI = (int) ChartSettings_timebase.Value;
			m_parent.MakeIniParamRow("CHART_Triger_point", "CHART").ValueI = (int) ChartSettings_trigpoint.Value;
			m_parent.MakeIniParamRow("CHART_AUTO_PREVIEW", "CHART").ValueI = ChartSettings_autopreview.Checked ? 1 : 0;
			m_parent.MakeIniParamRow("CHART_Preview_downsample", "CHART").ValueI = (int) ChartSettings_downsample.Value;
			m_parent.MakeIniParamRow("CHART_POINT_SIZE", "CHART").ValueF = (float) ChartSettings_pointsize.Value;
			// Form1 reads the point size only when it loads, so the new one is handed over here.
			m_parent.chart_point_size = (float) ChartSettings_pointsize.Value;
			m_parent.IniDataSet.WriteXml(m_parent.WorkingDirectory + "/settings.xml");
		}
	}
}
