namespace EllaNex.EvvinexCharts{
	/// <summary>
	/// The chart control: a UserControl around a TwoDLineGraph. It paints the graph and hands mouse
	/// clicks to it; Print draws the same graph into any Graphics.
	/// </summary>
	public class LineChart : System.Windows.Forms.UserControl {
		private TwoDLineGraph graph;

		// Kept for the chart window, which saves and loads them with a chart; drawing does not
		// use them.
		public int time_scale;
		public int time_offset;

		public LineChart() {
			graph = new TwoDLineGraph();
			SetStyle(System.Windows.Forms.ControlStyles.ResizeRedraw | System.Windows.Forms.ControlStyles.OptimizedDoubleBuffer, true);
		}

		public bool DrawLegend {
			get { return graph.DrawLegend; }
			set { graph.DrawLegend = value; }
		}

		public bool DrawGrid {
			get { return graph.DrawGrid; }
			set { graph.DrawGrid = value; }
		}

		public bool DrawClicks {
			get { return graph.DrawClicks; }
			set { graph.DrawClicks = value; }
		}

		public string XLabel {
			get { return graph.XLabel; }
			set { graph.XLabel = value; }
		}

		public float LegendSizeX {
			get { return graph.LegendSizeX; }
			set { graph.LegendSizeX = value; }
		}

		public byte LegendAlpha {
			get { return graph.LegendAlpha; }
			set { graph.LegendAlpha = value; }
		}

		public LegendPosition LegPosition {
			get { return graph.LegPosition; }
			set { graph.LegPosition = value; }
		}

		public bool RemoveSeries() {
			return graph.RemoveSeries();
		}

		public void SetXValues(double[] xPoints) {
			graph.SetXValues( xPoints );
		}

		/// <summary>
		/// Sets the drawn Y range; scaled series are drawn in divisions inside it.
		/// </summary>
		public void SetYMinMax(double min, double max) {
			graph.MinYDraw = min;
			graph.MaxYDraw = max;
		}

		public void AddSeries(string name, System.Drawing.Color color, float thickness, bool drawPoints, bool spline, TickMark tickMark, double[] data) {
			graph.AddSeries( name, color, thickness, drawPoints, spline, tickMark, data );
		}

		public void SetScaling(int index, double scale, double offset, int scale_type) {
			graph.SetScaling( index, scale, offset, scale_type );
		}

		public int GetnDataPoints() {
			return graph.GetnDataPoints();
		}

		public double GetXData(int index) {
			return graph.GetXData( index );
		}

		public double GetYData(int channel, int index) {
			return graph.GetYData( channel, index );
		}

		/// <summary>
		/// Draws the graph over the whole visible area of g, e.g. a printer page.
		/// </summary>
		public void Print(System.Drawing.Graphics g) {
			graph.Draw( g, System.Drawing.Rectangle.Round( g.VisibleClipBounds ) );
		}

		protected override void OnPaint(System.Windows.Forms.PaintEventArgs e) {
			base.OnPaint( e );
			graph.Draw( e.Graphics, ClientRectangle );
		}

		protected override void OnMouseDown(System.Windows.Forms.MouseEventArgs e) {
			base.OnMouseDown( e );
			graph.MouseDown( e.X, e.Y );
			Invalidate();
		}
	}
}
