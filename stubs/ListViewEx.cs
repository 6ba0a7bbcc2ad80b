// Stand-in for the ListViewEx control (a ListView with in-place editing of its cells and
// printing of its rows), written from the program's calls.
using System;
using System.Drawing;
using System.Drawing.Printing;
using System.Windows.Forms;

namespace ListViewEx
{
	public delegate void SubItemEventHandler(object sender, SubItemEventArgs e);
	public delegate void SubItemEndEditingEventHandler(object sender, SubItemEndEditingEventArgs e);

	public class SubItemEventArgs : EventArgs
	{
		public SubItemEventArgs(ListViewItem item, int subItem)
		{
			Item = item;
			SubItem = subItem;
		}

		public ListViewItem Item { get; }
		public int SubItem { get; }
	}

	/// <summary>
	/// DisplayText starts as the editor's text; the cell shows it after the handlers unless
	/// the editing was cancelled.
	/// </summary>
	public class SubItemEndEditingEventArgs : EventArgs
	{
		public SubItemEndEditingEventArgs(string displayText, bool cancel)
		{
			DisplayText = displayText;
			Cancel = cancel;
		}

		public string DisplayText { get; set; }
		public bool Cancel { get; }
	}

	/// <summary>
	/// A ListView whose cells can be edited in place with an editor control the caller hands
	/// to StartEditing, and whose columns and rows print through one PrintDocument.
	/// </summary>
	public class ListViewEx : ListView
	{
		public event SubItemEventHandler SubItemClicked;
		public event SubItemEndEditingEventHandler SubItemEndEditing;

		private Control m_editor;
		private ListViewItem m_editItem;
		private int m_editSubItem;
		private PrintDocument m_document = new PrintDocument();
		private int m_printRow;

		public ListViewEx()
		{
			m_document.BeginPrint += new PrintEventHandler(Document_BeginPrint);
			m_document.PrintPage += new PrintPageEventHandler(Document_PrintPage);
		}

		/// <summary>
		/// SubItemClicked comes on a double-click when true, else on a single click.
		/// </summary>
		public bool DoubleClickActivation { get; set; }
		public int EditedItemIndex { get; set; }
		public int SubItemIndex { get; set; }
		/// <summary>
		/// Printing scales the columns to the page width when true.
		/// </summary>
		public bool FitToPage { get; set; }

		/// <summary>
		/// The index of the column under the point, with its row in item; -1 and null where the
		/// point is on no cell of a row.
		/// </summary>
		public int GetSubItemAt(int x, int y, out ListViewItem item)
		{
			item = null;
			foreach (ListViewItem row in Items)
			{
				Rectangle bounds = row.GetBounds(ItemBoundsPortion.Entire);
				if (y < bounds.Top || y >= bounds.Bottom)
					continue;
				int left = bounds.Left;
				for (int i = 0; i < Columns.Count && i < row.SubItems.Count; i++)
				{
					if (x >= left && x < left + Columns[i].Width)
					{
						item = row;
						return i;
					}
					left += Columns[i].Width;
				}
				break;
			}
			return -1;
		}

		protected override void OnMouseUp(MouseEventArgs e)
		{
			base.OnMouseUp(e);
			if (!DoubleClickActivation && e.Button == MouseButtons.Left)
				RaiseSubItemClicked(e);
		}

		protected override void OnMouseDoubleClick(MouseEventArgs e)
		{
			base.OnMouseDoubleClick(e);
			if (DoubleClickActivation && e.Button == MouseButtons.Left)
				RaiseSubItemClicked(e);
		}

		private void RaiseSubItemClicked(MouseEventArgs e)
		{
			ListViewItem item;
			int subItem = GetSubItemAt(e.X, e.Y, out item);
			if (item != null && SubItemClicked != null)
				SubItemClicked(this, new SubItemEventArgs(item, subItem));
		}

		/// <summary>
		/// Puts editor over the cell with the cell's text and focuses it. Enter or leaving the
		/// editor ends the editing, Escape cancels it; both raise SubItemEndEditing.
		/// </summary>
		public void StartEditing(Control editor, ListViewItem item, int subItem)
		{
			if (m_editor != null)
				EndEditing(false);
			Rectangle bounds = item.GetBounds(ItemBoundsPortion.Entire);
			int left = bounds.Left;
			for (int i = 0; i < subItem; i++)
				left += Columns[i].Width;
			m_editor = editor;
			m_editItem = item;
			m_editSubItem = subItem;
			// The editor goes on the list's parent, over the cell: under Mono a control moved into
			// a ListView stays hidden behind its items.
			editor.Parent = Parent;
			Point corner = Parent.PointToClient(PointToScreen(new Point(left, bounds.Top)));
			editor.Bounds = new Rectangle(corner, new Size(Columns[subItem].Width, bounds.Height));
			editor.Text = item.SubItems[subItem].Text;
			editor.Visible = true;
			editor.BringToFront();
			editor.Focus();
			editor.Leave += new EventHandler(Editor_Leave);
			editor.KeyPress += new KeyPressEventHandler(Editor_KeyPress);
		}

		private void Editor_Leave(object sender, EventArgs e)
		{
			EndEditing(false);
		}

		private void Editor_KeyPress(object sender, KeyPressEventArgs e)
		{
			if (e.KeyChar == '\r' || e.KeyChar == (char)27)
			{
				e.Handled = true;
				EndEditing(e.KeyChar == (char)27);
				Focus();
			}
		}

		private void EndEditing(bool cancel)
		{
			if (m_editor == null)
				return;
			Control editor = m_editor;
			m_editor = null;
			editor.Leave -= new EventHandler(Editor_Leave);
			editor.KeyPress -= new KeyPressEventHandler(Editor_KeyPress);
			editor.Visible = false;
			SubItemEndEditingEventArgs args = new SubItemEndEditingEventArgs(editor.Text, cancel);
			if (SubItemEndEditing != null)
				SubItemEndEditing(this, args);
			if (!args.Cancel)
				m_editItem.SubItems[m_editSubItem].Text = args.DisplayText;
		}

		/// <summary>
		/// Shows the print dialog and prints the list when it is confirmed. The print and
		/// preview dialogs each wrap the document's print controller and keep it there, so each
		/// starts from its own: a preview after a print would print, a print after a preview
		/// would only preview.
		/// </summary>
		public void Print()
		{
			m_document.PrintController = new StandardPrintController();
			PrintDialog dialog = new PrintDialog();
			dialog.Document = m_document;
			if (dialog.ShowDialog() == DialogResult.OK)
				m_document.Print();
		}

		/// <summary>
		/// Shows the page setup dialog for the document the list prints with.
		/// </summary>
		public void PageSetup()
		{
			PageSetupDialog dialog = new PageSetupDialog();
			dialog.Document = m_document;
			dialog.ShowDialog();
		}

		public void PrintPreview()
		{
			m_document.PrintController = null;
			PrintPreviewDialog dialog = new PrintPreviewDialog();
			dialog.Document = m_document;
			dialog.ShowDialog();
		}

		private void Document_BeginPrint(object sender, PrintEventArgs e)
		{
			m_printRow = 0;
		}

		/// <summary>
		/// Draws the column headers and then as many rows as fit in the margins, each cell in its
		/// column's width and alignment; the rest goes on the next pages.
		/// </summary>
		private void Document_PrintPage(object sender, PrintPageEventArgs e)
		{
			Graphics g = e.Graphics;
			Rectangle margins = e.MarginBounds;
			int total = 0;
			foreach (ColumnHeader column in Columns)
				total += column.Width;
			float scale = FitToPage && total > 0 ? (float)margins.Width / total : 1;
			g.TranslateTransform(margins.Left, margins.Top);
			g.ScaleTransform(scale, scale);
			float height = margins.Height / scale;
			int rowHeight = Font.Height + 4;

			StringFormat format = new StringFormat(StringFormatFlags.NoWrap);
			format.LineAlignment = StringAlignment.Center;
			format.Trimming = StringTrimming.EllipsisCharacter;
			DrawRow(g, format, -1, 0, rowHeight);
			int y = rowHeight;
			while (m_printRow < Items.Count && y + rowHeight <= height)
			{
				DrawRow(g, format, m_printRow++, y, rowHeight);
				y += rowHeight;
			}
			e.HasMorePages = m_printRow < Items.Count;
		}

		/// <summary>
		/// Draws one row of cells at y: the column headers on a grey ground for row -1, else the
		/// texts of that item.
		/// </summary>
		private void DrawRow(Graphics g, StringFormat format, int row, int y, int rowHeight)
		{
			int x = 0;
			for (int i = 0; i < Columns.Count; i++)
			{
				ColumnHeader column = Columns[i];
				Rectangle cell = new Rectangle(x, y, column.Width, rowHeight);
				string text = column.Text;
				if (row < 0)
					g.FillRectangle(Brushes.LightGray, cell);
				else
					text = i < Items[row].SubItems.Count ? Items[row].SubItems[i].Text : "";
				format.Alignment = column.TextAlign == HorizontalAlignment.Right ? StringAlignment.Far
					: column.TextAlign == HorizontalAlignment.Center ? StringAlignment.Center : StringAlignment.Near;
				g.DrawRectangle(Pens.Gray, cell);
				g.DrawString(text, Font, Brushes.Black, new RectangleF(x + 2, y, column.Width - 4, rowHeight), format);
				x += column.Width;
			}
		}
	}
}
