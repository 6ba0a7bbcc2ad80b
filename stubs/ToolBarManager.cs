// Stand-in for the rpaulo.toolbar docking library (ToolBarManager, ToolBarDockHolder,
// AllowedBorders), written from the program's calls: it docks controls in titled holders in
// bands along an edge of a form, and a holder floats into its own small window and back.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace rpaulo.toolbar
{
	/// <summary>
	/// The edges a holder may dock to; each flag is 1 shifted by the DockStyle value of its edge.
	/// </summary>
	[Flags]
	public enum AllowedBorders
	{
		None = 0,
		Top = 1 << (int)DockStyle.Top,
		Bottom = 1 << (int)DockStyle.Bottom,
		Left = 1 << (int)DockStyle.Left,
		Right = 1 << (int)DockStyle.Right,
		All = Top | Bottom | Left | Right
	}

	/// <summary>
	/// Docks controls at the edges of a target control. Each edge has an area docked to that edge
	/// of the target; the area holds bands (rows for Top and Bottom, columns for Left and Right),
	/// ordered from top to bottom or left to right, and each band holds holders side by side.
	/// </summary>
	public class ToolBarManager
	{
		private ScrollableControl m_target;
		private Form m_owner;
		private Dictionary<Control, ToolBarDockHolder> m_holders = new Dictionary<Control, ToolBarDockHolder>();
		private Dictionary<DockStyle, Panel> m_areas = new Dictionary<DockStyle, Panel>();
		private Dictionary<DockStyle, List<List<ToolBarDockHolder>>> m_bands = new Dictionary<DockStyle, List<List<ToolBarDockHolder>>>();

		public ToolBarManager(ScrollableControl target, Form owner)
		{
			m_target = target;
			m_owner = owner;
		}

		public ToolBarDockHolder AddControl(Control c, DockStyle edge)
		{
			return AddControl(c, edge, null, DockStyle.None);
		}

		/// <summary>
		/// Docks c at edge. With a neighbour, side Top or Bottom puts it in the band above or below
		/// the neighbour's band (made when there is none), starting at the neighbour's position;
		/// any other side puts it right after the neighbour in the neighbour's band. Without one it
		/// goes into a new band, outermost at that edge.
		/// </summary>
		public ToolBarDockHolder AddControl(Control c, DockStyle edge, Control neighbour, DockStyle side)
		{
			if (!m_areas.ContainsKey(edge))
			{
				Panel area = new Panel();
				area.Dock = edge;
				area.Size = new Size(0, 0);
				m_areas[edge] = area;
				m_bands[edge] = new List<List<ToolBarDockHolder>>();
				m_target.Controls.Add(area);
			}
			List<List<ToolBarDockHolder>> bands = m_bands[edge];
			ToolBarDockHolder holder = new ToolBarDockHolder(this, c, edge, m_owner);
			m_holders[c] = holder;

			if (neighbour == null)
			{
				holder.m_band = new List<ToolBarDockHolder>();
				holder.m_band.Add(holder);
				if (edge == DockStyle.Top || edge == DockStyle.Left)
					bands.Insert(0, holder.m_band);
				else
					bands.Add(holder.m_band);
			}
			else
			{
				ToolBarDockHolder near = m_holders[neighbour];
				int index = bands.IndexOf(near.m_band);
				if (side == DockStyle.Top || side == DockStyle.Bottom)
				{
					holder.m_offset = (edge == DockStyle.Left || edge == DockStyle.Right) ? near.Top : near.Left;
					if (side == DockStyle.Bottom)
						index++;
					else if (index > 0)
						index--;
					else
						bands.Insert(0, new List<ToolBarDockHolder>());
					if (index == bands.Count)
						bands.Add(new List<ToolBarDockHolder>());
					holder.m_band = bands[index];
					int at = 0;
					while (at < holder.m_band.Count && holder.m_band[at].m_offset <= holder.m_offset)
						at++;
					holder.m_band.Insert(at, holder);
				}
				else
				{
					holder.m_band = near.m_band;
					holder.m_band.Insert(holder.m_band.IndexOf(near) + 1, holder);
				}
			}
			m_areas[edge].Controls.Add(holder);
			Layout(edge);
			return holder;
		}

		/// <summary>
		/// The holder of a control added here, null for any other control.
		/// </summary>
		public ToolBarDockHolder GetHolder(Control c)
		{
			ToolBarDockHolder holder;
			m_holders.TryGetValue(c, out holder);
			return holder;
		}

		internal Panel Area(DockStyle edge)
		{
			return m_areas[edge];
		}

		/// <summary>
		/// Places the docked holders of an edge band after band, each no earlier than its offset
		/// and after the one before it, and sizes the area to the bands' depth.
		/// </summary>
		internal void Layout(DockStyle edge)
		{
			List<List<ToolBarDockHolder>> bands;
			if (!m_bands.TryGetValue(edge, out bands))
				return;
			bool across = edge == DockStyle.Left || edge == DockStyle.Right;
			int depth = 0;
			foreach (List<ToolBarDockHolder> band in bands)
			{
				int along = 0;
				int thickness = 0;
				foreach (ToolBarDockHolder holder in band)
				{
					if (holder.DockStyle == DockStyle.None)
						continue;
					along = Math.Max(along, holder.m_offset);
					holder.Location = across ? new Point(depth, along) : new Point(along, depth);
					along += across ? holder.Height : holder.Width;
					thickness = Math.Max(thickness, across ? holder.Width : holder.Height);
				}
				depth += thickness;
			}
			if (across)
				m_areas[edge].Width = depth;
			else
				m_areas[edge].Height = depth;
		}
	}

	/// <summary>
	/// Holds one docked control beside a grip (the DockPadding on the left). A double-click on
	/// the grip floats the holder into FloatForm, and docks it back to its edge when that edge
	/// is among the AllowedBorders; a holder that may not dock back there does not float.
	/// </summary>
	public class ToolBarDockHolder : Panel
	{
		private const int GripWidth = 10;
		private ToolBarManager m_manager;
		private DockStyle m_edge;
		private DockStyle m_dockStyle;
		private Form m_floatForm;
		private string m_title = "";
		private ToolTip m_tip = new ToolTip();
		private AllowedBorders m_allowed = AllowedBorders.All;
		internal List<ToolBarDockHolder> m_band;
		internal int m_offset;

		internal ToolBarDockHolder(ToolBarManager manager, Control c, DockStyle edge, Form owner)
		{
			m_manager = manager;
			m_edge = edge;
			m_dockStyle = edge;
			Size size = c.Size;
			// A tool bar's own size is the width of its dock, so its buttons give the size here.
			ToolBar bar = c as ToolBar;
			if (bar != null && bar.Buttons.Count > 0)
			{
				size = new Size(4, 0);
				foreach (ToolBarButton button in bar.Buttons)
				{
					size.Width += button.Rectangle.Width;
					size.Height = Math.Max(size.Height, button.Rectangle.Height + 4);
				}
			}
			DockPadding.Left = GripWidth;
			Size = new Size(size.Width + GripWidth, size.Height);
			// Docked at the top, not filling: under Mono two tool bars that fill their holders
			// keep the window from painting.
			c.Dock = DockStyle.Top;
			Controls.Add(c);

			m_floatForm = new Form();
			m_floatForm.FormBorderStyle = FormBorderStyle.FixedToolWindow;
			m_floatForm.ControlBox = false;
			m_floatForm.ShowInTaskbar = false;
			m_floatForm.StartPosition = FormStartPosition.Manual;
			m_floatForm.Owner = owner;
		}

		public string ToolbarTitle
		{
			get { return m_title; }
			set
			{
				m_title = value;
				m_floatForm.Text = value;
				m_tip.SetToolTip(this, value);
			}
		}

		public AllowedBorders AllowedBorders
		{
			get { return m_allowed; }
			set { m_allowed = value; }
		}

		/// <summary>
		/// The edge the holder is docked to, None while it floats.
		/// </summary>
		public DockStyle DockStyle
		{
			get { return m_dockStyle; }
		}

		/// <summary>
		/// The tool window the holder floats in; it exists (hidden) while the holder is docked.
		/// </summary>
		public Form FloatForm
		{
			get { return m_floatForm; }
		}

		protected override void OnSizeChanged(EventArgs e)
		{
			base.OnSizeChanged(e);
			if (m_dockStyle != DockStyle.None)
				m_manager.Layout(m_edge);
			else
				m_floatForm.ClientSize = Size;
		}

		protected override void OnMouseDoubleClick(MouseEventArgs e)
		{
			base.OnMouseDoubleClick(e);
			if ((m_allowed & (AllowedBorders)(1 << (int)m_edge)) == 0)
				return;
			if (m_dockStyle == DockStyle.None)
			{
				m_floatForm.Hide();
				m_dockStyle = m_edge;
				m_manager.Area(m_edge).Controls.Add(this);
			}
			else
			{
				m_dockStyle = DockStyle.None;
				m_floatForm.ClientSize = Size;
				m_floatForm.Controls.Add(this);
				Location = new Point(0, 0);
				m_floatForm.Show();
			}
			m_manager.Layout(m_edge);
		}

		protected override void OnPaint(PaintEventArgs e)
		{
			base.OnPaint(e);
			for (int y = 4; y + 2 < Height - 2; y += 4)
			{
				e.Graphics.FillRectangle(SystemBrushes.ControlDark, 3, y, 2, 2);
				e.Graphics.FillRectangle(SystemBrushes.ControlDark, 6, y + 2, 2, 2);
			}
		}
	}
}
