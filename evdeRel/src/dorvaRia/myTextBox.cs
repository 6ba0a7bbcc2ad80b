using System.Windows.Forms;


namespace dorvaRia
{
	/// <summary>
	/// marks the CR and TAB key presses as handled. some other way can be seen at http://support.microsoft.com/default.aspx?scid=297703
	/// </summary>
	public class myTextbox : System.Windows.Forms.TextBox
	{
		public myTextbox()
		{
		}
		/// <summary>
		/// Enter and Tab are flagged handled so the box itself never processes them, while the base
		/// call still raises KeyPress for listeners.
		/// </summary>
		protected override void OnKeyPress(KeyPressEventArgs e)
		{
			//Hard code to capture default button (idea from: http://www.codeproject.com/csharp/capture_enter_action.asp)
			if (e.KeyChar == '\r')
			{
				e.Handled = true;
				base.OnKeyPress(e);
			}
			//Also allow ourselves to simply capture the TAB key normally -- since we remove it's default behavior (idea from: http://www.codeproject.com/cs/miscctrl/ctrljumpdialog.asp#xx1295662xx)
			else if (e.KeyChar == '\t')
			{
				e.Handled = true;
				base.OnKeyPress(e);
			}
			else
				base.OnKeyPress(e);
		}
	}
}
