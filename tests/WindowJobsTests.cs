/*
 * Xunit tests that open the main window's terminal and settings windows through its menu and check
 * what reaches the drive and settings.xml. Private handlers and controls are reached by name
 * through App.Get, App.Call and App.Press. Each Modal catches the dialogs opened inside its using
 * block; its callback sets the controls and returns the name of the button that closes the dialog.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using evdeRel;
using Xunit;

namespace tests
{
	// The terminal and the three settings windows, opened from the main window's menu.
	[Collection("drive")]
	public class WindowJobsTests
	{
		/// <summary>
		/// Sends one line as if typed and Enter pressed, then runs the timer tick by hand so queued
		/// output reaches terminal_output. It returns the whole accumulated output, so callers
		/// check it with Contains.
		/// </summary>
		static string Type(terminal t, string line)
		{
			TextBox input = App.Get<TextBox>(t, "terminal_input");
			input.Text = line;
			App.Call(t, "terminal_input_KeyPress", input, new KeyPressEventArgs('\r'));
			App.Call(t, "terminal_timer_Tick", null, EventArgs.Empty);
			return App.Get<TextBox>(t, "terminal_output").Text;
		}

		[Fact]
		public void TerminalWritesReadsAndTalksToTheBootLoader()
		{
			using (App app = new App("1 33 77\n"))
			{
				app.Connect();
				app.Menu("menuItem20");
				terminal t = app.Form.TerminalView;
				Assert.True(t.Visible);
				Assert.Contains("G-SPEED-SET = 77", Type(t, "G-SPEED-SET"));
				// 0x1f is 31, which the read of register 33 then confirms.
				Type(t, "g-speed-set 0x1f");
				Assert.Equal(31, app.Read(33, 1));
				// After K-AXIS 2, the following commands act on axis 2, read back with Read(33,
				// 2).
				Type(t, "K-AXIS 2");
				Type(t, "P33 #101");
				Assert.Equal(5, app.Read(33, 2));
				Assert.Contains("VER\r\nVersion", Type(t, "VER"));
				using (Modal m = new Modal())
				{
					// 12Z is not a number, so a message box opens; the drive value must stay at 5.
					Type(t, "G-SPEED-SET 12Z");
					Assert.Contains(m.Seen, s => s.Contains(app.Form.GetIniString("PARAMETER_ERROR_VALUE", "MSGBOX")));
				}
				Assert.Equal(5, app.Read(33, 2));
				t.Close();
				// The pumped messages let the close handler clear TerminalView.
				Application.DoEvents();
				Assert.Null(app.Form.TerminalView);
			}
		}

		[Fact]
		public void GeneralSettingsStoresTheInterfaceOnOkOnly()
		{
			using (App app = new App())
			{
				// This variable supplies the ports the general settings window lists.
				Environment.SetEnvironmentVariable("DRIVEW32_PORTS", "COM1,COM5");
				// Cancel must discard the COM5 choice, leaving COM1 stored.
				using (new Modal(f =>
				{
					ComboBox box = App.Get<ComboBox>(f, "Form2_comboBox1");
					Assert.Contains("COM5", box.Items.Cast<object>().Select(o => o.ToString()));
					box.Text = "COM5";
					return "Cancel";
				}))
					app.Menu("menuItem16");
				Assert.Equal("COM1", app.Form.GetIniParamS("Communication Interface"));
				// Only OK applies the port to the connection and to settings.xml.
				using (new Modal(f => { App.Get<ComboBox>(f, "Form2_comboBox1").Text = "COM5"; return "OK"; }))
					app.Menu("menuItem16");
				Assert.Equal("COM5", app.Form.sd.interfaceName);
				Assert.Contains("<Value>COM5</Value>", app.Text("settings.xml"));
				app.Connect();
				Assert.Equal(1, app.Form.sd.DiscoverySD());
			}
		}

		[Fact]
		public void ChartSettingsFromTheChartWindowAreStoredAndUsedByCapture()
		{
			using (App app = new App())
			{
				app.Connect();
				app.Menu("menuItem21");
				Analyse chart = app.Form.MultiView;
				// Channel 0 becomes I-CURRENT on axis 2 and channel 3 is switched off, with
				// trigger point 0.
				using (new Modal(f =>
				{
					ComboBox[] names = App.Get<ComboBox[]>(f, "ChartSettings_name");
					names[0].SelectedItem = "I-CURRENT";
					App.Get<NumericUpDown[]>(f, "ChartSettings_axis")[0].Value = 2;
					names[3].SelectedItem = "_OFF_";
					App.Get<NumericUpDown>(f, "ChartSettings_trigpoint").Value = 0;
					return "OK";
				}))
					App.Press(chart, "toolBar1_ButtonClick", "settings");
				Assert.Contains("I-CURRENT", app.Text("settings.xml"));
				app.Menu("menuItem24");
				// The capture registers are expected to carry channel 0's parameter number in the
				// low byte of 246.
				Assert.Equal(app.Form.GetParamNumber("I-CURRENT"), app.Read(246, 2) & 0xff);
				Assert.Equal(2 | 1, app.Read(248, 1) & 3);
				Assert.Equal(511, app.Read(248, 1) >> 16);
			}
		}

		[Fact]
		public void ChartSettingsAcceptNoDownsampleThatLeavesNoPoint()
		{
			using (App app = new App())
			{
				app.Connect();
				app.Menu("menuItem21");
				Analyse chart = app.Form.MultiView;
				// The shortest buffer (time base 10) with the largest downsample the window takes.
				using (new Modal(f =>
				{
					App.Get<NumericUpDown>(f, "ChartSettings_timebase").Value = 10;
					NumericUpDown downsample = App.Get<NumericUpDown>(f, "ChartSettings_downsample");
					downsample.Value = downsample.Maximum;
					return "OK";
				}))
					App.Press(chart, "toolBar1_ButtonClick", "settings");
				App.Press(chart, "toolBar1_ButtonClick", "preview");
				// Even at maximum downsample, the preview curve still gets two points.
				Assert.Equal(2, chart.lineChart2.GraphPane.CurveList[0].Points.Count);
			}
		}

		[Fact]
		public void MonitoringSettingsAreStored()
		{
			using (App app = new App())
			{
				using (new Modal(f =>
				{
					// Array index 5 is the sixth channel, stored under MONITOR_Channel6.
					App.Get<ComboBox[]>(f, "MonitoringSettings_name")[5].SelectedItem = "I-VOLTAGE";
					App.Get<NumericUpDown[]>(f, "MonitoringSettings_axis")[5].Value = 3;
					App.Get<NumericUpDown>(f, "MonitoringSettings_update").Value = 4;
					return "OK";
				}))
					app.Menu("menuItem19");
				Assert.Equal("I-VOLTAGE", app.Form.GetIniParamS("MONITOR_Channel6"));
				Assert.Equal(3, app.Form.GetIniParamI("MONITOR_Channel6"));
				Assert.Contains("I-VOLTAGE", app.Text("settings.xml"));
				Assert.Equal(4, app.Form.GetIniParamI("MONITOR_Update"));
			}
		}
	}
}
