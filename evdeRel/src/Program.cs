using System;
using System.Windows.Forms;

namespace evdeRel
{
	/// <summary>
	/// The program's start.
	/// </summary>
	public class Program
	{
		/// <summary>
		/// The main entry point for the application. The main window keeps the About box, so its
		/// About menu can show a copy of it.
		/// </summary>
		[STAThread]
		static void Main()
		{
			Application.Run(new Form1(new AboutBox()));
		}
	}
}
