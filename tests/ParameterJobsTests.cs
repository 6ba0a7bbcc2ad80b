using System;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using evdeRel;
using evdeRel.XML_files;
using ListViewEx;
using Microsoft.Win32;
using Xunit;

namespace tests
{
	// The parameter jobs of the main window: connect, browse, edit, refresh, save/load, the axis
	// buttons and modes, save in drive, the window layout and exit; then the rules under them.
	[Collection("drive")]
	public class ParameterJobsTests
	{
		// K-KP-SPEED (P40) per axis; G-ACCEL (P35, activity 4), G-DECEL (P36, activity 2) and
		// I-STATUS (P50, activity 5) on axis 1.
		const string Memory = "1 40 101\n2 40 102\n3 40 103\n1 35 900\n1 36 700\n1 50 4\n";

		static App Connected(string memory = Memory)
		{
			App app = new App(memory);
			app.Connect();
			return app;
		}

		static string Cell(App app, string row, int cell) { return app.Row(row).SubItems[cell].Text; }
		static string Status(App app) { return app.Get<StatusBarPanel>("statusBarPanel1").Text; }

		// A click on a value cell, the text typed into the editor, then Enter.
		static void Edit(App app, string row, int cell, string text)
		{
			app.Call("listView1_SubItemClicked", app.List, new SubItemEventArgs(app.Row(row), cell));
			TextBox box = app.Get<TextBox>("textBox1");
			box.Text = text;
			App.Call(box, "OnKeyPress", new KeyPressEventArgs('\r'));
			Application.DoEvents();
		}

		// Types the name into Mono's own save dialog of the window (the toolbar's Save button
		// opens it) and answers the axis choice that follows.
		static Modal SaveAs(App app, string file, int axis)
		{
			SaveFileDialog d = app.Get<SaveFileDialog>("saveFileDialog1");
			d.InitialDirectory = app.Dir;
			return new Modal(f =>
			{
				if (f.GetType().Name != "DialogForm")
					return Axes(f, axis);
				App.Get<ComboBox>(d, "fileNameComboBox").Text = file;
				Button b = Modal.Buttons(f).First(x => x.Text == "Save");
				// The dialog may check the name with a message box: click after this tick.
				f.BeginInvoke((MethodInvoker)b.PerformClick);
				return null;
			});
		}

		// The axis choice of the save dialog: all axes (0), or the one given.
		static string Axes(Form f, int axis)
		{
			paraSaveDlg d = f as paraSaveDlg;
			if (d == null) return "OK";
			d.paraSaveDlg_checkBox4.Checked = axis == 0;
			if (axis > 0) App.Get<CheckBox>(d, "paraSaveDlg_checkBox" + axis).Checked = true;
			return "OK";
		}

		static string SaveText(App app, int axis = 0)
		{
			string file = "par" + axis + ".txt";
			using (SaveAs(app, file, axis))
				app.Press("Edit_toolbar_buttonClick", "toolBarDown");
			return app.Text(file).Replace("\r\n", "\n");
		}

		static save_load.ParaEntryRow[] SaveXml(App app)
		{
			using (SaveAs(app, "par.xml", 0))
				app.Press("Edit_toolbar_buttonClick", "toolBarDown");
			save_load saved = new save_load();
			saved.ReadXml(Path.Combine(app.Dir, "par.xml"));
			return saved.ParaEntry.Cast<save_load.ParaEntryRow>().ToArray();
		}

		static Modal Upload(App app, string text, Func<Form, string> answer = null)
		{
			string file = Path.Combine(app.Dir, "load.txt");
			File.WriteAllText(file, text);
			using (Modal modal = new Modal(answer ?? (f => "OK")))
			{
				app.Call("UploadTextFile", file);
				return modal;
			}
		}

		[Fact]
		public void Start()
		{
			using (App app = new App())
			{
				Assert.Equal("Servo drive set-up", app.Form.Text);
				Assert.Equal("Drive", app.Tree.Nodes[0].Text);
				Assert.Empty(app.Tree.Nodes[0].Nodes);
				Assert.Equal("Not connected", Status(app));
			}
		}

		[Fact]
		public void ConnectAndDisconnect()
		{
			// Axis 1 names itself through P108 (0x6C); axis 2 reports drive error 7.
			using (App app = Connected("1 108 0x41424344\n2 51 7\n"))
			{
				Assert.Equal(new[] { "G-OPERATION", "K-CONTROL", "I-INFO" }, app.Node("Settings").Nodes.Cast<TreeNode>().Select(n => n.Text));
				Assert.NotNull(app.Node("Monitoring"));
				Assert.Equal("Connected", Status(app));
				Assert.Equal("Ready", app.Get<Label>("label6").Text);
				Assert.Equal("Error 7", app.Get<Label>("label7").Text);
				Assert.Equal("Axis 2", app.Get<Label>("label2").Text);
				string name = app.Get<Label>("label1").Text;
				app.Press("toolBar1_ButtonClick", "disconnect");
				Assert.Empty(app.Tree.Nodes[0].Nodes);
				Assert.Equal("Not connected", Status(app));
				Assert.Equal("No status", app.Get<Label>("label7").Text);
				Assert.Equal("DCBA", name);
			}
		}

		[Fact]
		public void OfflineWhenThePortIsMissing()
		{
			using (App app = new App())
			using (Modal modal = new Modal("OK"))
			using (RegistryKey map = Registry.LocalMachine.OpenSubKey(@"Hardware\DEVICEMAP", true))
			{
				// A machine without a serial port map.
				map.DeleteSubKeyTree("SERIALCOMM");
				Environment.SetEnvironmentVariable("DRIVEW32_PORTS", "COM7");
				try { app.Connect(); }
				finally
				{
					using (RegistryKey ports = map.CreateSubKey("SERIALCOMM"))
						ports.SetValue(@"\Device\Serial0", "COM1");
				}
				Environment.SetEnvironmentVariable("DRIVEW32_PORTS", null);
				Assert.Contains(modal.Seen, s => s.Contains("No drive answered. Work offline?"));
				Assert.Equal("Offline", Status(app));
				Assert.Equal(3, app.Node("Settings (offline)").Nodes.Count);
				Assert.NotNull(app.Node("Charting (offline)"));
				Assert.Null(app.Node("Monitoring (offline)"));
			}
		}

		[Fact]
		public void ConfigurationSummary()
		{
			using (App app = Connected())
			{
				app.Select("K-CONTROL");
				app.Select("Drive");
				Assert.Equal("Configuration", app.List.Columns[0].Text);
				Assert.Equal("COM1", Cell(app, "Communication Interface", 1));
				Assert.Equal("SDOPar.xml", Cell(app, "SDO Parameter file", 1));
			}
		}

		[Fact]
		public void BrowseAGroup()
		{
			using (App app = Connected())
			{
				app.Select("K-CONTROL");
				// K-I-NOM (activity 2) is not listed.
				Assert.Equal(new[] { "P40", "P41", "P42", "P43" }, app.List.Items.Cast<ListViewItem>().Select(i => i.Text));
				Assert.Equal(new[] { "K-KP-SPEED", "101", "102", "103", "100", "-" },
					app.Row("P40").SubItems.Cast<ListViewItem.ListViewSubItem>().Skip(1).Take(6).Select(c => c.Text));
				Assert.Equal("Axis 2", app.List.Columns[3].Text);
				// A parameter number with no row has no range and no description.
				Assert.Equal(new[] { "", "" }, new[] { app.Form.GetParaMeterRange(99), app.Form.GetParaMeterDescription(99) });
			}
		}

		[Fact]
		public void EditAValueInPlace()
		{
			using (App app = Connected())
			{
				app.Select("K-CONTROL");
				Edit(app, "P41", 3, "250");
				Assert.Equal(250, app.Read(41, 2));
				Assert.Equal("250", Cell(app, "P41", 3));
			}
		}

		[Fact]
		public void RefreshShowsTheDrive()
		{
			using (App app = Connected())
			{
				app.Select("K-CONTROL");
				app.Write(40, 555, 3);
				app.Press("Edit_toolbar_buttonClick", "Refresh_");
				Assert.Equal("555", Cell(app, "P40", 4));
			}
		}

		[Fact]
		public void SaveParametersToTextAndXml()
		{
			using (App app = Connected())
			{
				string[] blocks = SaveText(app).Split(new[] { "K-AXIS " }, StringSplitOptions.None);
				Assert.Equal(new[] { "", "1", "2", "3" }, blocks.Select(b => b.Split('\n')[0]));
				Assert.Contains("\nK-KP-SPEED 102\n", blocks[2]);
				// One axis only: its block starts with ";K-AXIS n name".
				string text = SaveText(app, 3);
				Assert.StartsWith(";K-AXIS 3 Axis 3\n", text);
				Assert.Contains("\nK-KP-SPEED 103\n", text);
				Assert.DoesNotContain("K-AXIS 1", text);

				Assert.Contains(SaveXml(app), r => r.PraNumber == 40 && r.Axis == 2 && r.Value == 102 && r.Index == 0);
			}
		}

		[Fact]
		public void LoadParameters()
		{
			using (App app = Connected())
			{
				Upload(app, "K-AXIS 2\nK-KP-SPEED 77\nG-MODE 3\n");
				Assert.Equal(77, app.Read(40, 2));
				Assert.Equal(3, app.Read(32, 2));
				Assert.Equal(101, app.Read(40, 1));
				// Abort on a bad value ends the load: the line after it is not written.
				Upload(app, "K-AXIS 1\nG-POS-SET abc\nK-KP-SPEED 55\n", f => "Abort");
				Assert.Equal(101, app.Read(40, 1));
				// A bad value after a raw number is reported once; text after the axis is ignored.
				Assert.Single(Upload(app, "K-AXIS 1\nP40 abc\n", f => "Ignore").Seen);
				Upload(app, "K-AXIS 3 Right\nK-KP-SPEED 66\n");
				Assert.Equal(66, app.Read(40, 3));

				// XML by its extension in any case; rows of one axis whose axis prompt is
				// cancelled are skipped, and an unreadable file is reported.
				using (SaveAs(app, "one.XML", 1))
					app.Press("Edit_toolbar_buttonClick", "toolBarDown");
				Assert.StartsWith("<", app.Text("one.XML"));
				app.Write(40, 5, 1);
				using (Modal modal = LoadXml(app, "one.XML", f => f is paraLoadDlg ? "Cancel" : "OK"))
				{
					Assert.Contains(modal.Seen, s => s.StartsWith("paraLoadDlg"));
					Assert.DoesNotContain(modal.Seen, s => s.StartsWith("MessageBox"));
				}
				Assert.Equal(5, app.Read(40, 1));
				// A parameter that the parameter list does not know is written as it is.
				File.WriteAllText(Path.Combine(app.Dir, "p99.xml"), "<save_load><ParaEntry><Axis>2</Axis><Index>0</Index>"
					+ "<PraNumber>99</PraNumber><Value>7</Value><ForceUpload>true</ForceUpload></ParaEntry></save_load>");
				LoadXml(app, "p99.xml", f => "OK").Dispose();
				Assert.Equal(7, app.Read(99, 2));
				File.WriteAllText(Path.Combine(app.Dir, "bad.xml"), "<save_load><ParaEntry>");
				using (Modal modal = LoadXml(app, "bad.xml", f => "OK"))
					Assert.Contains(modal.Seen, s => s.Contains("Parameter file"));
			}
		}

		// Chooses the file in the window's open dialog (the toolbar's Load button), then
		// answers what follows.
		static Modal LoadXml(App app, string file, Func<Form, string> answer)
		{
			app.Get<OpenFileDialog>("openFileDialog1").FileName = Path.Combine(app.Dir, file);
			Modal modal = new Modal(f => f.GetType().Name == "DialogForm" ? "Open" : answer(f));
			app.Press("Edit_toolbar_buttonClick", "toolBarUP");
			return modal;
		}

		[Fact]
		public void EnableAndBrakeReleasePerAxis()
		{
			using (App app = Connected())
			{
				app.Select("K-CONTROL");
				// A toggle button is already pushed when the toolbar reports the click.
				app.Get<ToolBarButton>("drive_enable").Pushed = true;
				app.Press("Axis1_ButtonClick", "drive_enable");
				Assert.Equal(1, app.Read(220, 1));
				app.Press("Axis2_ButtonClick", "drive_unbreak2");
				Assert.Equal(1, app.Read(221, 2));
				Assert.False(app.Get<ToolBarButton>("drive_unbreak2").Pushed);
				app.Write(220, 1, 3);
				app.Write(40, 9, 3);
				app.Press("Axis3_ButtonClick", "drive_enable3");
				Assert.Equal(0, app.Read(220, 3));
				// The K- group on view is read again.
				Assert.Equal("9", Cell(app, "P40", 4));
			}
		}

		[Fact]
		public void OperatingModePerAxis()
		{
			using (App app = Connected())
			{
				app.Select("G-OPERATION");
				app.Get<ComboBox>("comboBox1").SelectedItem = "2: Speed control";
				app.Get<ComboBox>("comboBox3").SelectedItem = "-1: Reference run";
				Application.DoEvents();
				Assert.Equal(2, app.Read(32, 1));
				Assert.Equal(-1, app.Read(32, 3));
				Assert.Equal("-1", Cell(app, "P32", 4));
			}
		}

		[Fact]
		public void SaveInDriveAndRestore()
		{
			using (App app = Connected())
			using (Modal modal = new Modal("OK"))
			{
				app.Form.GetIniParamRow("FIRMWARE_REBOOT_TIMEOUT").ValueI = 0;
				app.Menu("menuItem40");
				Assert.Equal(1, app.Read(162, 1));
				app.Menu("menuItem41");
				Assert.Equal(2, app.Read(162, 1));
				Assert.Contains(modal.Seen, s => s.Contains("The parameters are saved in the drive."));
				Assert.Contains(modal.Seen, s => s.Contains("Restore the parameters saved in the drive?"));
				Assert.Contains(modal.Seen, s => s.Contains("The parameters are restored."));
			}
		}

		[Fact]
		public void WindowLayoutKeptInSettings()
		{
			using (App app = new App())
			{
				app.Form.Location = new Point(123, 77);
				app.Form.Size = new Size(700, 500);
				app.Form.Close();
				Assert.Contains("<IniParameterName>Form1_POSITION</IniParameterName><Value>empty</Value><Groupe>INTERFACE</Groupe><ValueI>123</ValueI><ValueF>77</ValueF>",
					app.Text("settings.xml").Replace("\n", "").Replace(" ", ""));
				using (Form1 again = new Form1(new AboutBox()))
				{
					again.Show();
					Application.DoEvents();
					Assert.Equal(new Point(123, 77), again.Location);
					Assert.Equal(new Size(700, 500), again.Size);
				}
			}
		}

		[Fact]
		public void Exit()
		{
			using (App app = new App())
			{
				app.Menu("menuItem30");
				Assert.True(app.Form.IsDisposed);
				Assert.Contains("WINDOW_AXIS1_LOCATION", app.Text("settings.xml"));
			}
		}

		[Fact]
		public void EditValueForms()
		{
			using (App app = Connected())
			using (Modal modal = new Modal("OK"))
			{
				app.Select("K-CONTROL");
				Edit(app, "P40", 2, "#101");
				Edit(app, "P41", 3, "0x1F");
				Assert.Equal(5, app.Read(40, 1));
				Assert.Equal(31, app.Read(41, 2));
				Assert.Equal("31", Cell(app, "P41", 3));
				// A bad number is not written; the cell shows the drive's value again.
				Edit(app, "P40", 2, "12x");
				Assert.Equal(5, app.Read(40, 1));
				Assert.Equal("5", Cell(app, "P40", 2));
				Assert.Contains(modal.Seen, s => s.Contains("The drive rejected the command."));
				// "4 Char": up to four characters, low byte first, padded with spaces.
				app.Select("I-INFO");
				Edit(app, "P108", 4, "AB");
				Assert.Equal(0x20204241, app.Read(108, 3));
				Assert.Equal("AB  ", Cell(app, "P108", 4));
			}
		}

		[Fact]
		public void UploadTextLines()
		{
			using (App app = Connected())
			{
				string seen = "";
				Stopwatch watch = Stopwatch.StartNew();
				// No header first: the axis is asked for (axis 3 chosen); ";K-AXIS 2 name" asks
				// again with axis 2 preselected; "K-AXIS 1" asks nothing.
				Modal modal = Upload(app, "G-MODE 1\n;K-AXIS 2 Left\nK-KP-SPEED 11\n; note\n;K-KP-POS 12\nDELAY 300\nFOO 5\nK-AXIS 1\nK-TN-SPEED 13\n", f =>
				{
					paraLoadDlg d = f as paraLoadDlg;
					if (d == null) return "OK";
					seen += d.paraLoadDlg_message2.Text + (d.paraLoadDlg_radioButton2.Checked ? "2" : "") + "|";
					if (d.paraLoadDlg_message2.Text == "") d.paraLoadDlg_radioButton3.Checked = true;
					return "OK";
				});
				Assert.True(watch.ElapsedMilliseconds >= 300);
				Assert.Equal("|LEFT2|", seen);
				Assert.Equal(1, app.Read(32, 3));
				Assert.Equal(11, app.Read(40, 2));
				Assert.Equal(0, app.Read(42, 2));
				Assert.Equal(13, app.Read(41, 1));
				Assert.Contains(modal.Seen, s => s.Contains("ERROR Parameter file") && s.Contains("line 7"));
			}
		}

		[Fact]
		public void ErrorCodes()
		{
			using (App app = Connected())
			{
				// The stand-in answers -11000 for axis 4: message 11 is shown.
				Modal modal = Upload(app, "K-AXIS 4\nK-KP-SPEED 5\n", f => "Ignore");
				Assert.Contains(modal.Seen, s => s.Contains("Drive error: K-KP-SPEED") && s.Contains("The axis is not present."));
				Assert.Equal(1, app.Form.sd.status);
				// The link drops behind the window's back: the next refresh gets -200 and disconnects.
				app.Select("K-CONTROL");
				app.Form.sd.Disconnect();
				app.Form.sd.status = 1;
				app.Press("Edit_toolbar_buttonClick", "Refresh_");
				Assert.Equal(0, app.Form.sd.status);
				Assert.Empty(app.Tree.Nodes[0].Nodes);
				Assert.Equal("Not connected", Status(app));
			}
		}

		[Fact]
		public void SavedActivityCodes()
		{
			using (App app = Connected())
			{
				// Activity 1 and 4 are saved live, 2 behind ';', 5 not at all.
				string axis1 = SaveText(app).Split(new[] { "K-AXIS 2" }, StringSplitOptions.None)[0];
				Assert.Contains("\nG-ACCEL 900\n", axis1);
				Assert.Contains("\n;G-DECEL 700\n", axis1);
				Assert.DoesNotContain("I-STATUS", axis1);
				save_load.ParaEntryRow[] rows = SaveXml(app).Where(r => r.Axis == 1).ToArray();
				Assert.True(rows.Single(r => r.PraNumber == 35).ForceUpload);
				Assert.False(rows.Single(r => r.PraNumber == 36).ForceUpload);
				Assert.DoesNotContain(rows, r => r.PraNumber == 50);
			}
		}
	}
}
