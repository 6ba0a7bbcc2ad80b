using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Printing;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using driveLibUart;
using evdeRel;
using Xunit;

namespace tests
{
	// Error history, memory view, monitor, chart, firmware, boot modes, print, help and about.
	[Collection("drive")]
	public class ToolJobsTests
	{
		// Captured chart data on axis 1: channel 1 (I-SPEED) 37, channel 2 -300, channel 3 7000.
		const string Capture = "1 251 37\n1 252 -300\n1 253 7000\n";
		// The six monitor channels: I-SPEED, I-CURRENT, I-POSITION on axis 1, I-SPEED and
		// I-CURRENT on axis 2, I-TEMP on axis 1.
		const string Monitored = "1 52 1500\n1 53 -300\n1 54 77\n2 52 42\n2 53 9\n1 55 31\n";

		// A boot block (first record :020000040000): a word 0x12345678, a half word 0x0102 and,
		// at the checksum address 0x20, the sum the tool computes for it.
		static readonly string[] BootHex = { ":020000040000FA", ":06000000785634120201E3", ":040020007C17341203", ":00000001FF" };
		const int BootSum = 0x1234177C;

		static string[] Cells(ListViewItem item)
		{
			return item.SubItems.Cast<ListViewItem.ListViewSubItem>().Select(s => s.Text).ToArray();
		}

		// Calls a PrintPage handler for one page on a bitmap.
		static Bitmap Page(Action<PrintPageEventArgs> printPage)
		{
			Bitmap b = new Bitmap(850, 1100);
			using (Graphics g = Graphics.FromImage(b))
			{
				g.Clear(Color.White);
				printPage(new PrintPageEventArgs(g, new Rectangle(100, 100, 650, 900), new Rectangle(0, 0, 850, 1100), null));
			}
			return b;
		}

		// The values par (axis 1) takes while act runs, seen over a second link: the stand-in
		// reloads its memory on connect, so a write before a reconnect shows only here.
		static List<int> Watch(byte par, Action act)
		{
			List<int> seen = new List<int>();
			bool done = false;
			Thread probe = new Thread(() =>
			{
				dnSDO link = new dnSDO();
				while (!Volatile.Read(ref done))
				{
					int v = 0;
					if (link.Read(par, ref v, 1, 0) == 0 && !seen.Contains(v))
						seen.Add(v);
					Thread.Sleep(2);
				}
			});
			probe.Start();
			try { act(); }
			finally { Volatile.Write(ref done, true); probe.Join(); }
			return seen;
		}

		static void NoWait(App app, params string[] keys)
		{
			foreach (string key in keys)
				app.Form.GetIniParamRow(key).ValueI = 0;
		}

		// The boot file, chosen in the hex file dialog (its Open button takes it).
		static void HexFile(App app)
		{
			File.WriteAllLines(app.Dir + "/boot.hex", BootHex);
			app.Get<OpenFileDialog>("openHexDialog").FileName = app.Dir + "/boot.hex";
		}

		static void Press(Form window, string button)
		{
			App.Press(window, "toolBar1_ButtonClick", button);
		}

		[Fact]
		public void ErrorHistoryListsTheSlotsOfEachAxis()
		{
			using (App app = new App("1 0xBC 1981091868\n1 0xFB 3725\n1 0xFC 5\n1 0xFD 7\n"))
			{
				app.Connect();
				app.Select("Error history");
				Assert.Equal(16, app.List.Columns.Count);
				Assert.Equal(11, app.List.Items.Count);
				// Slot 0x200 is the operating time now; the others show time, status and error,
				// or dashes where the time is 0 (axis 2).
				Assert.Equal(new[] { "01:02:05", "Operating time now" }, Cells(app.List.Items[0]).Skip(2).Take(2));
				Assert.Equal(new[] { "01:02:05", "5", "7", "", "", "-", "-", "-" }, Cells(app.List.Items[1]).Skip(2).Take(8));
				Assert.Equal(0x20A, app.Read(0xF9, 1));
			}
		}

		[Fact]
		public void ErrorHistoryNeedsRegisterAboveThreshold()
		{
			using (App app = new App("1 0xBC 1981091867\n"))
			{
				app.Connect();
				Assert.Null(app.Node("Error history"));
				int columns = app.List.Columns.Count;
				app.Call("RefreshErrorHistory");
				Assert.Equal(columns, app.List.Columns.Count);
			}
		}

		[Fact]
		public void MemoryViewReadsEachAddressOfTheMap()
		{
			using (App app = new App("1 0xF3 0x1234\n"))
			{
				app.Connect();
				app.Select("Memory View");
				Assert.Equal(4, app.List.Items.Count);
				Assert.Equal(new[] { "Status", "0x3800", "0x1234", "Status register of the control processor (0x3800)" }, Cells(app.List.Items[0]));
				Assert.Equal(new[] { 255, 1, 0x3806 }, new[] { app.Read(0xF5, 1), app.Read(0xF4, 1), app.Read(0xF2, 1) });
			}
		}

		[Fact]
		public void MonitorWindowShowsTheChannelValues()
		{
			using (App app = new App(Monitored))
			{
				app.Connect();
				// An update time of 0 runs at the 1 s floor.
				app.Form.GetIniParamRow("MONITOR_Update").ValueI = 0;
				app.Menu("menuItem22");
				monitor window = app.Form.MonitorView;
				Assert.Equal(1000, App.Get<System.Windows.Forms.Timer>(window, "Monitortimer").Interval);
				App.Call(window, "Monitortimer_Tick", window, EventArgs.Empty);
				ListView list = App.Get<ListView>(window, "listView1");
				Assert.Equal("Monitor (running)", window.Text);
				Assert.Equal(6, list.Items.Count);
				Assert.Equal(new[] { "I-SPEED", "Axis 1", "1500", "rpm" }, Cells(list.Items[0]));
				Assert.Equal(new[] { "I-SPEED", "Axis 2", "42", "rpm" }, Cells(list.Items[3]));
				Assert.Equal(new[] { "I-TEMP", "Axis 1", "31", "C" }, Cells(list.Items[5]));
			}
		}

		[Fact]
		public void MonitorMetersShowTheChannelValues()
		{
			using (App app = new App(Monitored))
			{
				app.Connect();
				using (new Modal(f => { App.Get<ComboBox>(f, "MonitoringSettings_type").SelectedIndex = 1; return "OK"; }))
					app.Menu("menuItem19");
				app.Menu("menuItem22");
				monitor window = app.Form.MonitorView;
				App.Call(window, "Monitortimer_Tick", window, EventArgs.Empty);
				basMeterControl.Meter[] meters = App.Get<basMeterControl.Meter[]>(window, "meters");
				Assert.Equal(new[] { 1500, -300, 77, 42, 9, 31 }, meters.Select(m => m.NeedleVal));
				Assert.Equal("I-TEMP 1", meters[5].Text);
				// Each dial is what the window shows at its centre.
				foreach (basMeterControl.Meter meter in meters)
				{
					Point centre = meter.PointToScreen(new Point(meter.Width / 2, meter.Height / 2));
					Control at = window;
					for (Control c = window; c != null; c = at.GetChildAtPoint(at.PointToClient(centre), GetChildAtPointSkip.Invisible))
						at = c;
					Assert.Same(meter, at);
				}
			}
		}

		[Fact]
		public void ChartCaptureArmsTheDriveAndPreviewsOnTrigger()
		{
			using (App app = new App(Capture))
			{
				app.Connect();
				app.Menu("menuItem21");
				Analyse chart = app.Form.MultiView;
				Press(chart, "start");
				// Axis 1 takes all three channels and the trigger source: 52, 53, 54 and 52.
				Assert.Equal(new[] { 0x34363534, 0, 0 }, new[] { app.Read(246, 1), app.Read(246, 2), app.Read(246, 3) });
				Assert.Equal(new[] { 100, 412 << 16 | 4 << 8 | 1, 0, 1 }, new[] { app.Read(247, 1), app.Read(248, 1), app.Read(249, 1), app.Read(250, 1) });
				Assert.Equal("Waiting for the trigger...", app.Get<StatusBarPanel>("statusBarPanel1").Text);

				app.Write(254, 1, 1);
				app.Call("Chart_wait_trigger_Tick", app.Form, EventArgs.Empty);
				Assert.False(app.Form.Chart_wait_trigger.Enabled);
				// The preview reads every 4th of 400 samples: 101 points from -100 to 300 ms.
				ZedGraph.CurveList curves = chart.lineChart2.GraphPane.CurveList;
				Assert.Equal(new[] { 101, 101, 101 }, curves.Select(c => c.Points.Count));
				Assert.Equal(new double[] { 37, -300, 7000 }, curves.Select(c => c.Points[50].Y));
				Assert.Equal(new double[] { -100, 300 }, new[] { curves[0].Points[0].X, curves[0].Points[100].X });
				Assert.Equal(400, app.Read(249, 1));
				Assert.Equal("Connected", app.Get<StatusBarPanel>("statusBarPanel1").Text);
			}
		}

		[Fact]
		public void ChartRefreshScalingAndAutoscale()
		{
			using (App app = new App(Capture))
			{
				app.Connect();
				app.Menu("menuItem21");
				Analyse chart = app.Form.MultiView;
				Press(chart, "refresh");
				ZedGraph.GraphPane pane = chart.lineChart2.GraphPane;
				Assert.Equal(new[] { 401, 401, 401 }, pane.CurveList.Select(c => c.Points.Count));
				Assert.Equal(new double[] { 37, -300, 7000 }, pane.CurveList.Select(c => c.Points[400].Y));
				// Autoscaled to 1-2-5 limits: from 0 when all positive, symmetric otherwise.
				Assert.Equal(new double[] { 0, 50, -500, 500, 0, 10000 }, new[] { pane.YAxis.Scale.Min, pane.YAxis.Scale.Max,
					pane.Y2Axis.Scale.Min, pane.Y2Axis.Scale.Max, pane.Y2AxisList[1].Scale.Min, pane.Y2AxisList[1].Scale.Max });

				// Channel 1 by hand to -100..100; channel 2 follows channel 1.
				App.Get<CheckBox>(chart, "chart_checkBox1").Checked = true;
				ComboBox min1 = App.Get<ComboBox>(chart, "chart_comboBox1"), max1 = App.Get<ComboBox>(chart, "comboBox1");
				min1.SelectedIndex = min1.Items.IndexOf("-100");
				max1.SelectedIndex = max1.Items.IndexOf("100");
				App.Get<CheckBox>(chart, "chart_checkBox2").Checked = true;
				App.Get<ComboBox>(chart, "chart_comboBox2").SelectedIndex = 1;
				Assert.Equal(new double[] { -100, 100, 20, -100, 100 }, new[] { pane.YAxis.Scale.Min, pane.YAxis.Scale.Max,
					pane.YAxis.Scale.MajorStep, pane.Y2Axis.Scale.Min, pane.Y2Axis.Scale.Max });
				// A max not above a positive min moves to the next larger value.
				min1.SelectedIndex = min1.Items.IndexOf("200");
				max1.SelectedIndex = max1.Items.IndexOf("-100");
				Assert.Equal(new object[] { 200.0, 500.0, "500" }, new object[] { pane.YAxis.Scale.Min, pane.YAxis.Scale.Max, max1.SelectedItem });
				// Where '.' groups digits, the largest value as min with a smaller max settles.
				System.Globalization.CultureInfo culture = Thread.CurrentThread.CurrentCulture;
				Thread.CurrentThread.CurrentCulture = new System.Globalization.CultureInfo("de-DE");
				try { min1.SelectedIndex = min1.Items.IndexOf("500.000.000"); }
				finally { Thread.CurrentThread.CurrentCulture = culture; }
				Assert.Equal(500000000, pane.YAxis.Scale.Min);

				Press(chart, "Autoscale");
				Assert.False(App.Get<CheckBox>(chart, "chart_checkBox1").Checked);
				Assert.Equal(new double[] { 0, 50, -500, 500 }, new[] { pane.YAxis.Scale.Min, pane.YAxis.Scale.Max, pane.Y2Axis.Scale.Min, pane.Y2Axis.Scale.Max });
			}
		}

		[Fact]
		public void ChartSaveOpenExportAndPrint()
		{
			using (App app = new App(Capture))
			{
				app.Connect();
				app.Menu("menuItem21");
				Analyse chart = app.Form.MultiView;
				Press(chart, "preview");
				// Printing draws the three series of the preview in their colours.
				Bitmap page = Page(e => App.Call(chart, "printDocument1_PrintPage", chart, e));
				foreach (Color colour in new[] { Color.Blue, Color.Red, Color.Green })
					Assert.True(App.Count(page, c => c.ToArgb() == colour.ToArgb()) > 50);
				string saved = app.Dir + "/c.xml", excel = app.Dir + "/e.xml";
				App.Call(chart, "SaveChart", chart, saved);

				app.Write(251, 5, 1);
				Press(chart, "refresh");
				App.Call(chart, "LoadChart", chart, saved);
				ZedGraph.CurveList curves = chart.lineChart2.GraphPane.CurveList;
				Assert.Equal(101, curves[0].Points.Count);
				Assert.Equal(new double[] { 37, -300, 7000 }, curves.Select(c => c.Points[100].Y));

				App.Call(chart, "ExportChart", chart, excel);
				var rows = new evdeRel.XML_files.export();
				rows.ReadXml(excel);
				Assert.Equal(101, rows.excel_el.Rows.Count);
				Assert.Equal(new object[] { 300.0, 37.0, -300.0, 7000.0 }, rows.excel_el.Rows[100].ItemArray);

				// Without channel 1, channels 2 and 3 are saved under their own numbers; manual
				// scaling comes back with the file.
				app.Form.GetIniParamRow("CHARTChannel1").Value = "_OFF_";
				Press(chart, "preview");
				App.Get<CheckBox>(chart, "chart_checkBox2").Checked = true;
				ComboBox min2 = App.Get<ComboBox>(chart, "chart_comboBox2"), max2 = App.Get<ComboBox>(chart, "comboBox2");
				min2.SelectedIndex = min2.Items.IndexOf("-1");
				max2.SelectedIndex = max2.Items.IndexOf("100");
				App.Call(chart, "SaveChart", chart, saved);
				App.Call(chart, "LoadChart", chart, saved);
				Assert.Equal(new double[] { -300, 7000 }, curves.Select(c => c.Points[100].Y));
				ZedGraph.Scale y2 = chart.lineChart2.GraphPane.Y2Axis.Scale;
				Assert.Equal(new double[] { -1, 100 }, new[] { y2.Min, y2.Max });
			}
		}

		[Fact]
		public void FirmwareCompareTellsWhetherTheDriveMatchesTheFile()
		{
			using (App app = new App("1 243 " + BootSum + "\n"))
			{
				app.Connect();
				HexFile(app);
				using (Modal modal = new Modal(f => f.Text == "Open" ? "Open" : "OK"))
				{
					app.Press("FirmwareToolbar_ButtonClick", "FlashRead");
					Assert.Contains("The firmware in the drive matches the file.", modal.Seen.Last());
					Assert.Contains(modal.Seen, s => s.Contains("boot loader. Continue?"));
					app.Write(243, 1, 1);
					app.Press("FirmwareToolbar_ButtonClick", "FlashRead");
					Assert.Contains("The firmware in the drive differs from the file.", modal.Seen.Last());
				}
				// The drive was asked for the checksum of the boot block (address 0x20).
				Assert.Equal(new[] { 32, -1 }, new[] { app.Read(242, 1), app.Read(245, 1) });
				// An SST boot start record alone is no known firmware.
				File.WriteAllLines(app.Dir + "/boot.hex", new[] { ":020000040002F8" });
				using (Modal modal = new Modal(f => f.Text == "Open" ? "Open" : "OK"))
				{
					app.Press("FirmwareToolbar_ButtonClick", "FlashRead");
					Assert.Contains("The file holds no known firmware.", modal.Seen.Last());
				}
			}
		}

		[Fact]
		public void FirmwareFlashLoadsTheFileAndRestartsTheDrive()
		{
			using (App app = new App())
			{
				app.Connect();
				NoWait(app, "FIRMWARE_REBOOT_TIMEOUT", "FIRMWARE_ERASE_TIMEOUT");
				HexFile(app);
				using (Modal modal = new Modal(f => f.Text == "Open" ? "Open" : "OK"))
				{
					// Boot state 2 (loader) is asked for, then 1 starts the new firmware.
					Assert.Equal(new[] { 2, 1 }, Watch(224, () => app.Menu("menuItem28")).Where(v => v != 0));
					Assert.Contains("boot loader. Continue?", modal.Seen.Last());
				}
				Assert.Equal("Connected", app.Get<StatusBarPanel>("statusBarPanel1").Text);
				Assert.NotNull(app.Node("Settings"));
			}
		}

		[Fact]
		public void FirmwareChecksumOfAHexFile()
		{
			using (App app = new App())
			{
				string good = app.Dir + "/good.hex", bad = app.Dir + "/bad.hex";
				File.WriteAllLines(good, BootHex);
				File.WriteAllLines(bad, BootHex.Select(l => l.Replace("7856", "7857")));
				object[] args = { good, 4, 0, 0 };
				Assert.True((bool)App.Call(app.Form, "FirmwareCheksum", args));
				Assert.Equal(BootSum, args[2]);
				args = new object[] { bad, 4, 5, 0 };
				Assert.False((bool)App.Call(app.Form, "FirmwareCheksum", args));
				Assert.Equal(0, args[2]);
				// Words are little endian; the last word of a record may be short.
				args = new object[] { BootHex[1], 2, 0, 0 };
				Assert.Equal(2, App.Call(app.Form, "GetLineValue", args));
				Assert.Equal(new object[] { 0x0102, 4 }, args.Skip(2));
			}
		}

		[Fact]
		public void ModeMenusWriteTheBootStateAndReconnect()
		{
			using (App app = new App())
			{
				app.Connect();
				NoWait(app, "BOOT_REBOOT_TIMEOUT_USB", "FIRMWARE_REBOOT_TIMEOUT");
				foreach (var mode in new[] { Tuple.Create("menuItem39", 2), Tuple.Create("menuItem37", 1), Tuple.Create("Main_menuItem34", 3) })
				{
					Assert.Contains(mode.Item2, Watch(224, () => app.Menu(mode.Item1)));
					Assert.Equal("Connected", app.Get<StatusBarPanel>("statusBarPanel1").Text);
				}
			}
		}

		[Fact]
		public void PrintListOpensDialogsAndPrintsTheRows()
		{
			using (App app = new App("1 33 1500\n"))
			{
				app.Connect();
				app.Select("G-OPERATION");
				// The list's page: headers on grey across the width (fit to page), then the rows.
				PrintDocument document = App.Get<PrintDocument>(app.List, "m_document");
				Bitmap page = Page(e => App.Call(document, "OnPrintPage", e));
				Assert.Equal(Color.LightGray.ToArgb(), page.GetPixel(745, 105).ToArgb());
				Assert.True(App.Count(page.Clone(new Rectangle(100, 116, 650, 100), page.PixelFormat), c => c.R + c.G + c.B < 200) > 600);
				// Print, confirmed, hands the list to the stand-in printer (CUPS-PDF, set up by
				// .ci/run), which writes it as a PDF into $HOME/PDF; a preview between two prints
				// draws the page and prints nothing.
				Assert.True(new PrinterSettings().IsValid, "no default printer: see the README");
				string pdf = Path.Combine(Environment.GetEnvironmentVariable("HOME"), "PDF");
				Func<int> pdfs = () => Directory.Exists(pdf) ? Directory.GetFiles(pdf, "*.pdf").Length : 0;
				int printed = pdfs();
				PrintDocument previewed = null;
				int runs = 0, ticks = 0;
				document.EndPrint += (s, e) => runs++;
				// The preview stays open until it has drawn its page (or for 5 s).
				using (Modal modal = new Modal(f =>
				{
					if (!(f is PrintPreviewDialog)) return "OK";
					previewed = ((PrintPreviewDialog)f).Document;
					return runs < 2 && ++ticks < 100 ? null : "OK";
				}))
				{
					app.Menu("menuItem34");
					Assert.StartsWith("DialogForm: Print", modal.Seen.Last());
					app.Menu("menuItem35");
					Assert.Same(document, previewed);
					app.Menu("menuItem34");
					app.Menu("menuItem36");
					Assert.StartsWith("DialogForm: Page Setup", modal.Seen.Last());
					Assert.DoesNotContain(modal.Seen, s => s.StartsWith("MessageBox"));
				}
				for (int i = 0; i < 300 && pdfs() < printed + 2; i++)
					Thread.Sleep(100);
				Assert.Equal(printed + 2, pdfs());
				Assert.True(runs > 2, "the preview drew no page");
				// The main window's own page handler draws nothing (nothing prints its document).
				Page(e => app.Call("printDocument1_PrintPage", app.Form, e));
			}
		}

		[Fact]
		public void HelpFilesAreInTheLanguageDirectory()
		{
			using (App app = new App())
			{
				Assert.Equal(app.Dir + "/en/object.chm", app.Form.HelpFile);
				Assert.Equal(app.Dir + "/en/help.chm", app.Form.HelpAppFile);
				Assert.Equal(app.Form.HelpFile, app.Get<HelpProvider>("helpProvider1").HelpNamespace);
			}
		}

		[Fact]
		public void AboutShowsACopyOfTheAboutBox()
		{
			using (App app = new App())
			{
				app.Menu("menuItem38");
				AboutBox copy = Application.OpenForms.OfType<AboutBox>().Single(f => f.Visible);
				Assert.NotSame(app.Get<Form>("m_AboutBox"), copy);
				Assert.Equal("Version 1.20", App.Get<Label>(copy, "AboutBox_version").Text);
			}
		}

		// Bit 0 polarity (1 unless negative), bit 1 trigger off, bits 8.. time base (one higher
		// from 10), bits 16.. trigger position counted down from 512 (point 1: capture test).
		[Theory]
		[InlineData(0, 4, "positive", "I-SPEED", 511 << 16 | 4 << 8 | 1)]
		[InlineData(3, 4, "positive", "I-SPEED", 212 << 16 | 4 << 8 | 1)]
		[InlineData(4, 4, "positive", "I-SPEED", 112 << 16 | 4 << 8 | 1)]
		[InlineData(2, 10, "negative", "_OFF_", 356 << 16 | 11 << 8 | 2)]
		public void ChartStartSettingsWord(int point, int timeBase, string polarity, string trigger, int expected)
		{
			using (App app = new App())
			{
				app.Connect();
				app.Form.GetIniParamRow("CHART_Triger_point").ValueI = point;
				app.Form.GetIniParamRow("CHART_Time_base").ValueI = timeBase;
				app.Form.GetIniParamRow("CHART_Triger_polarity").Value = polarity;
				app.Form.GetIniParamRow("CHART_Triger_value").Value = trigger;
				app.Form.ChartStart(null, EventArgs.Empty);
				Assert.Equal(expected, app.Read(248, 1));
			}
		}

		[Fact]
		public void ChartXAxisFromTheScaleFile()
		{
			using (App app = new App())
			{
				Assert.Equal(new float[] { -100, -50, 0, 50, 100, 150, 200, 250, 300 }, app.Form.ChartGetnXAxis(4, 1));
				Assert.Equal(new float[10], app.Form.ChartGetnXAxis(4, 5));
				File.Delete(app.Dir + "/XAxisValues.xml");
				Assert.Equal(new float[10], app.Form.ChartGetnXAxis(4, 1));
			}
		}

		[Fact]
		public void IsPxxStringTakesPAndANumberBelow256()
		{
			using (App app = new App())
			{
				Assert.Equal(new[] { 12, 12, 255, -1, -1, -1, -1 },
					new[] { "P12", "p-12", "P255", "P256", "P", "X12", "Pab" }.Select(app.Form.IsPxxString));
			}
		}
	}
}
