namespace EllaNex.EvvinexCharts{
	/// <summary>
	/// One Y series of a TwoDLineGraph. Scaling starts at 1 and Offset at 0, so an unscaled series
	/// maps its raw values.
	/// </summary>
	public class LineSeries {
		public string Name;
		public System.Drawing.Color Color;
		public float thickness;
		public bool DrawPoints;
		public TickMark Tick;
		public System.Collections.ArrayList Data;
		public bool DrawSpline;
		public double ymax;
		public double ymin;
		public double Scaling = 1;
		public double Offset;
		public int Scaling_Type;

		public LineSeries(string name, System.Drawing.Color color, float thickness, bool drawPoints, TickMark tickMark, System.Collections.ArrayList data) {
			Name = name;
			Color = color;
			this.thickness = thickness;
			DrawPoints = drawPoints;
			Tick = tickMark;
			Data = data;
		}
	}

	// Callers pass Undefined and Outside for the same kind of channel; both draw the default dot.
	public enum TickMark {
		Undefined = 0,
		Outside = 1,
		Dot,
		Plus,
		Cross,
		Triangle,
		Square,
		Caret
	}

	public enum LegendPosition {
		North,
		NE,
		East,
		SE,
		South,
		SW,
		West,
		NW,
		TopRight = NE,
		right = East
	}
}
