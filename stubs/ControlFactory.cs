// Stand-in for ControlFactory.CloneCtrl, which copies a control (used for the About box),
// written from the program's call. It lives in the global namespace so evdeRel sees it.
using System;
using System.Windows.Forms;

public class ControlFactory
{
	/// <summary>
	/// A new control of c's type, built by that type's own constructor, with c's Text, Size
	/// and Location.
	/// </summary>
	public static object CloneCtrl(Control c)
	{
		Control copy = (Control)Activator.CreateInstance(c.GetType());
		copy.Text = c.Text;
		copy.Size = c.Size;
		copy.Location = c.Location;
		return copy;
	}
}
