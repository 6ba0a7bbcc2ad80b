using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using evdeRel;

namespace tests
{
	// The main window built as Program.Main builds it, in a temp working directory holding
	// copies of the shipped data files; the stand-in drive's memory comes from DRIVEW32_MEMORY.
	public class App : IDisposable
	{
		public readonly string Dir;
		public readonly Form1 Form;
		readonly string oldDir = Directory.GetCurrentDirectory();

		public App(string memory = null)
		{
			Dir = Path.Combine(Path.GetTempPath(), "evde" + Guid.NewGuid().ToString("N"));
			Directory.CreateDirectory(Dir);
			foreach (string f in Directory.GetFiles(AppDomain.CurrentDomain.BaseDirectory, "*.xml"))
				File.Copy(f, Path.Combine(Dir, Path.GetFileName(f)));
			string mem = null;
			if (memory != null)
				File.WriteAllText(mem = Path.Combine(Dir, "drive.mem"), memory);
			Environment.SetEnvironmentVariable("DRIVEW32_MEMORY", mem);
			Environment.SetEnvironmentVariable("DRIVEW32_PORTS", null);
			Directory.SetCurrentDirectory(Dir);
			Form = new Form1(new AboutBox());
			Form.Show();
			Application.DoEvents();
		}

		public void Dispose()
		{
			Form.sd.Disconnect();
			foreach (Form f in Application.OpenForms.Cast<Form>().ToList())
				if (f != Form) f.Dispose();
			Form.Dispose();
			Directory.SetCurrentDirectory(oldDir);
			try { Directory.Delete(Dir, true); } catch (IOException) { }
		}

		// A private member of an object, found by name (and argument count for methods).
		public static object Call(object o, string name, params object[] args)
		{
			MethodInfo m = o.GetType().GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
				.First(x => x.Name == name && x.GetParameters().Length == args.Length
					&& x.GetParameters().Zip(args, (p, a) => a == null || p.ParameterType.IsInstanceOfType(a) || p.ParameterType.IsByRef).All(b => b));
			try { return m.Invoke(o, args); }
			catch (TargetInvocationException e) { throw e.InnerException; }
		}
		public static T Get<T>(object o, string name)
		{
			for (Type t = o.GetType(); t != null; t = t.BaseType)
			{
				FieldInfo f = t.GetField(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
				if (f != null) return (T)f.GetValue(o);
			}
			throw new MissingFieldException(name);
		}
		public static void Set(object o, string name, object value)
		{
			o.GetType().GetField(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).SetValue(o, value);
		}

		public object Call(string name, params object[] args) { return Call(Form, name, args); }
		public T Get<T>(string name) { return Get<T>(Form, name); }

		// A toolbar button click, as the toolbar raises it.
		public static void Press(Form window, string handler, string button)
		{
			Call(window, handler, window, new ToolBarButtonClickEventArgs(Get<ToolBarButton>(window, button)));
			Application.DoEvents();
		}
		public void Press(string handler, string button) { Press(Form, handler, button); }

		// How many pixels of a drawn page match.
		public static int Count(System.Drawing.Bitmap b, Func<System.Drawing.Color, bool> match)
		{
			int n = 0;
			for (int x = 0; x < b.Width; x++)
				for (int y = 0; y < b.Height; y++)
					if (match(b.GetPixel(x, y)))
						n++;
			return n;
		}
		public void Menu(string item)
		{
			Get<MenuItem>(item).PerformClick();
			Application.DoEvents();
		}
		public void Connect() { Press("toolBar1_ButtonClick", "connect"); }

		public TreeView Tree { get { return Get<TreeView>("treeView1"); } }
		public ListView List { get { return Get<ListView>("listView1"); } }
		public TreeNode Node(string text)
		{
			return Flatten(Tree.Nodes).FirstOrDefault(n => n.Text == text);
		}
		static IEnumerable<TreeNode> Flatten(TreeNodeCollection nodes)
		{
			foreach (TreeNode n in nodes)
			{
				yield return n;
				foreach (TreeNode c in Flatten(n.Nodes)) yield return c;
			}
		}
		// Selects a tree node as the user does; the window then fills the list.
		public void Select(string text)
		{
			Tree.SelectedNode = Node(text);
			Application.DoEvents();
		}
		public ListViewItem Row(string firstCell)
		{
			return List.Items.Cast<ListViewItem>().FirstOrDefault(i => i.Text == firstCell);
		}

		public int Read(byte par, byte axis)
		{
			int v = 0;
			Assert(Form.sd.Read(par, ref v, axis, 0));
			return v;
		}
		public void Write(byte par, int value, byte axis) { Assert(Form.sd.Write(par, value, axis, 0)); }
		static void Assert(int rc) { Xunit.Assert.Equal(0, rc); }

		public string Text(string file) { return File.ReadAllText(Path.Combine(Dir, file)); }
	}

	// Answers the modal windows that open while it lives: each one is handed to the answer,
	// which sets what the test wants and returns the button to press (null leaves it open).
	public class Modal : IDisposable
	{
		readonly Timer timer = new Timer { Interval = 50 };
		public readonly List<string> Seen = new List<string>();

		public Modal(Func<Form, string> answer)
		{
			timer.Tick += (s, e) =>
			{
				foreach (Form f in Application.OpenForms.Cast<Form>().ToList())
				{
					if (!f.Modal || !f.Visible) continue;
					Seen.Add(f.GetType().Name + ": " + f.Text + " " + MessageText(f));
					string button = answer(f);
					if (button == null) continue;
					Button b = Buttons(f).FirstOrDefault(x => x.Text.Replace("&", "") == button);
					if (b != null) b.PerformClick();
					else f.DialogResult = DialogResult.OK;
				}
			};
			timer.Start();
		}
		public Modal(string button = "OK") : this(f => button) { }

		// Mono's message box draws its text itself; it keeps it in a field.
		static string MessageText(Form f)
		{
			FieldInfo fi = f.GetType().GetField("msgbox_text", BindingFlags.Instance | BindingFlags.NonPublic);
			return fi == null ? "" : (string)fi.GetValue(f);
		}
		public static IEnumerable<Button> Buttons(Control c)
		{
			foreach (Control x in c.Controls)
			{
				if (x is Button) yield return (Button)x;
				foreach (Button b in Buttons(x)) yield return b;
			}
		}
		public void Dispose() { timer.Stop(); timer.Dispose(); }
	}
}
