/*
 * Holds X values and a list of line series, maps them into a pixel rectangle and paints a
 * two-dimensional line chart with titles, axes, an optional grid, a legend and a marker on the
 * point nearest the last click. Callers load data with SetXValues and AddSeries, may pick a
 * per-series scaling with SetScaling, then call Draw with a Graphics and bounds; Draw stores the
 * plot corners in GraphOrigin and GraphExtent. MouseDown reads those stored corners together with
 * MinYDraw and MaxYDraw, so a click is mapped against the layout of the latest Draw, and its
 * result only appears on the next Draw. Series of scaling types 1 to 3 are drawn as (value +
 * offset) / (Scaling * 5), which counts them in divisions of the drawn Y range, while every other
 * type is drawn with its raw values. The legend painter repeats one rounded-box layout for each
 * LegendPosition, changing only the anchor and the fit checks.
 */
namespace EllaNex.EvvinexCharts{
	internal class TwoDLineGraph {
		/// <summary>
		/// X values stored boxed as doubles; every reader casts each item back with (double). Draw
		/// and MouseDown need at least two entries before they map anything.
		/// </summary>
		private System.Collections.ArrayList XPoints;
		/// <summary>
		/// LineSeries items in insertion order; that order is the channel index taken by GetYData,
		/// GetScaling, SetScaling and GetSerie, and the top-to-bottom order of the legend rows.
		/// </summary>
		private System.Collections.ArrayList YSeries;
		
		private int XMin;
		private int XMax;
		private int YMin;
		private int YMax;
		
		/// <summary>
		/// Bottom-left corner of the plot in pixels; screen Y grows downward, so this holds the
		/// larger Y. Rewritten at the start of every Draw and read by MouseDown and PaintLegend.
		/// </summary>
		private System.Drawing.Point GraphOrigin;
		/// <summary>
		/// Top-right corner of the plot in pixels, so GraphExtent.Y is the smaller Y and
		/// GraphExtent.X the larger X.
		/// </summary>
		private System.Drawing.Point GraphExtent;
		private System.Drawing.Point AxesOrigin;
		private System.Drawing.Color BackGround;
		private System.Drawing.Color AxesColor;
		private System.Drawing.Color TitColor;
		private System.Drawing.Color SubTitColor;
		/// <summary>
		/// Colour of the series owning the point MouseDown found, used for both the ring and the
		/// coordinate text.
		/// </summary>
		private System.Drawing.Color ClosestColor;
		
		private string GraphTitle;
		private string GraphSubTitle;
		private string GraphXAxisLabel;
		private string GraphYAxisLabel;

		/// <summary>
		/// SubTitFont has no setter of its own; the TitleFont property derives it, so the two
		/// always share one font family.
		/// </summary>
		private System.Drawing.Font TitFont;
		private System.Drawing.Font SubTitFont;
		private System.Drawing.StringFormat TitFormat;
		private System.Drawing.StringFormat SubTitFormat;
		/// <summary>
		/// Rebuilt from the bounds on each Draw, so a stored value only reflects the last paint.
		/// </summary>
		private System.Drawing.RectangleF TitRectangle;
		private System.Drawing.RectangleF SubTitRectangle;

		/// <summary>
		/// Filled by SetXValues while AutoScale is on; Draw and MouseDown take their X range from
		/// XPoints directly.
		/// </summary>
		private double MinXDraw;
		private double MaxXDraw;
		/// <summary>
		/// Drawn Y range: the values mapped to the bottom and top edges of the plot, in raw units
		/// for type-0 series and in divisions for scaled ones. Public, so callers may set it as
		/// well as Autoscale. The two ends must differ, since Draw and MouseDown both divide by
		/// MaxYDraw - MinYDraw.
		/// </summary>
		public double MinYDraw;
		public double MaxYDraw;
		/// <summary>
		/// Lowest and highest raw value over every series added since the list last held no series;
		/// AddSeries keeps them and scale type 3 reads them. Removing a single series does not
		/// shrink them.
		/// </summary>
		public double MinYDraw_true;
		public double MaxYDraw_true;

		/// <summary>
		/// Read only by SetXValues; nothing in this class sets it to anything but the true from the
		/// constructor.
		/// </summary>
		private bool AutoScale;
		private bool ShowLegend;
		/// <summary>
		/// Gates both MouseDown and the click marker in Draw; exposed as DrawClicks.
		/// </summary>
		private bool DrawCoords;
		/// <summary>
		/// Set by MouseDown and never cleared, so after the first click the marker is painted on
		/// every Draw while DrawClicks stays on.
		/// </summary>
		private bool MouseClicked;
		private bool Grid;

		/// <summary>
		/// Pixel position of the nearest point found by MouseDown; PointClicked holds that point's
		/// X value and raw Y value, before any scaling.
		/// </summary>
		private double[] Coords;
		private double[] PointClicked;
		/// <summary>
		/// Index in YSeries of the series that owns the nearest point.
		/// </summary>
		private int ClosestSeries;
		private System.Drawing.Point CoordLabelPoint;

		/// <summary>
		/// Legend placement and look: the anchor, the box width in pixels, one alpha applied to
		/// border, body, header and swatches, and the body colour.
		/// </summary>
		private LegendPosition LP;
		private float LegSizeX;
		private byte LegAlpha;
		private System.Drawing.Color LegColor;

		/// <summary>
		/// Starts with no X values and no series, a drawn Y range of -1..1 (the range the chart
		/// window draws scaled series in), a white background and AutoScale on.
		/// </summary>
		public TwoDLineGraph() {
			XPoints = new System.Collections.ArrayList();
			YSeries = new System.Collections.ArrayList();
			PointClicked = new double[2];
			// With the default -1..1 range and 5 divisions per half, a scaled value equal to
			// Scaling * 5 reaches the top edge of the plot.
			MinYDraw = -1;
			MaxYDraw = 1;
			AutoScale = true;

			BackGround = System.Drawing.Color.White;
			AxesColor = System.Drawing.Color.Black;
			TitColor = System.Drawing.Color.Black;
			SubTitColor = System.Drawing.Color.DimGray;
			LegColor = System.Drawing.Color.LightYellow;
			// 255 is fully opaque; lower values let the series show through the legend box.
			LegAlpha = 255;
			// Legend width in pixels; PaintLegend drops the legend when this is under 24 or too
			// wide for the plot.
			LegSizeX = 150;

			GraphTitle = "";
			GraphSubTitle = "";
			GraphXAxisLabel = "";
			GraphYAxisLabel = "";
			// Assigned through the property, not the field, because the setter also builds
			// SubTitFont, which Draw needs and nothing else creates. Sizes are in pixels: a 14 px
			// bold title over a 10 px regular subtitle.
			TitleFont = new System.Drawing.Font(System.Drawing.FontFamily.GenericSansSerif.Name, 14, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Pixel);
			// Both title formats centre text horizontally in the full-width bands Draw lays out;
			// TitleFormat may replace the title format, while the subtitle format stays fixed.
			TitFormat = new System.Drawing.StringFormat();
			TitFormat.Alignment = System.Drawing.StringAlignment.Center;
			SubTitFormat = new System.Drawing.StringFormat();
			SubTitFormat.Alignment = System.Drawing.StringAlignment.Center;
		}

		public void SetXValues(double[] xPoints) {
			// Replaces, not appends to, the X values. Series added earlier are not checked here;
			// one whose length now differs is reported by Draw and ignored by MouseDown.
			XPoints = new System.Collections.ArrayList( xPoints.Length );
			try {
				for(int j=0; j < xPoints.Length; j++) {
					XPoints.Add( xPoints[j] );
				}
				
			}
			catch(System.ArgumentOutOfRangeException err) {
				System.Windows.Forms.MessageBox.Show("Error: " + err.ToString() );
				return;
			}

			// With AutoScale on, MaxXDraw and MinXDraw follow the new values; for an empty array
			// they become -2^31 and 2^31, the start values of the search helpers.
			if(AutoScale) {
				MaxXDraw = FindXMax( XPoints );
				MinXDraw = FindXMin( XPoints );
			}
		}

		public void Autoscale() {
			// Sets the drawn Y range to the raw extremes over all series, ignoring each series'
			// Scaling and Offset; data spanning -3..8 gives a drawn range of -3..8. With no
			// series, MaxYDraw becomes -2^31 and MinYDraw 2^31.
			MaxYDraw = FindYMax( YSeries );
			MinYDraw = FindYMin( YSeries );
		}

		public void AddSeries(string name, System.Drawing.Color color, float thickness, bool drawPoints, bool spline, TickMark tickMark, double[] data) {

			LineSeries tmp;
		
			// The values are copied into a new ArrayList, so later changes to the caller's array
			// do not reach the chart.
			System.Collections.ArrayList dataArr = new System.Collections.ArrayList( data.Length );
			for(int j=0; j < data.Length; j++){
				dataArr.Add(data[j]);
			}

			// The series starts with whatever Scaling, Offset and Scaling_Type LineSeries gives
			// it; the longer overload sets them right after.
			tmp = new LineSeries(name, color, thickness, drawPoints, tickMark, dataArr);
			tmp.DrawSpline = spline;
			YSeries.Add( tmp );

			// Extremes are taken after the Add so that index Count - 1 is this series; SetScaling
			// type 2 reads them later. Empty data leaves ymax at -2^31 and ymin at 2^31.
			tmp.ymax = FindYMax( YSeries, YSeries.Count - 1);
			tmp.ymin = FindYMin( YSeries, YSeries.Count - 1);

			// Count is 1 for the first series and again after the list was emptied, so the true
			// extrema restart from this series; otherwise they only widen. A series spanning -3..8
			// followed by one spanning 0..20 gives true extrema -3..20.
			if( YSeries.Count <= 1) {
				MaxYDraw_true = tmp.ymax;
				MinYDraw_true = tmp.ymin;
			}
			else {
				if(tmp.ymax > MaxYDraw_true) {
					MaxYDraw_true = tmp.ymax;
				}
				if(tmp.ymin < MinYDraw_true) {
					MinYDraw_true = tmp.ymin;
				}
			}

		}
		
		/// <summary>
		/// Adds the series, then scales it. The order matters: SetScaling finds the new series at
		/// Count - 1, and for type 3 it reads true extrema that already include this data.
		/// </summary>
		public void AddSeries(string name, System.Drawing.Color color, float thickness, bool drawPoints, bool spline, TickMark tickMark, double[] data, double scaling, double offset, int scale_type) {
			AddSeries( name, color, thickness, drawPoints, spline, tickMark, data);
			SetScaling(YSeries.Count - 1, scaling, offset, scale_type);
		}
		
		/// <summary>
		/// Counts X values only; a series may hold a different number.
		/// </summary>
		public int GetnDataPoints(){ 
			return XPoints.Count;
		}

		/// <summary>
		/// Returns the stored raw value, before scaling. An unknown channel yields 0.0, but an
		/// index outside that series' data throws from the ArrayList indexer.
		/// </summary>
		public double GetYData(int channel, int index) {
			LineSeries tmp;
			
			try{
				tmp = (LineSeries)YSeries[channel];
			}
			catch(System.Exception){
				return 0.0;
			}
			
			
			return (double)tmp.Data[index];

		}
		/// <summary>
		/// Throws ArgumentOutOfRangeException for an index outside the X values.
		/// </summary>
		public double GetXData(int index) {
			return (double)XPoints[index];
		}

		/// <summary>
		/// Returns 1 and fills the three ref arguments when the series exists; for an unknown index
		/// it returns 0 and leaves them as they were.
		/// </summary>
		public int GetScaling(int index, ref double scale, ref double offset, ref int scale_type){
			LineSeries tmp;

			try{
				tmp = (LineSeries)YSeries[index];
			}
			catch(System.Exception){
				return 0;
			}
			
			scale = tmp.Scaling;
			offset = tmp.Offset;
			scale_type = tmp.Scaling_Type;

			return 1;
		}

		/// <summary>
		/// Stores the scaling, offset and type on the series, and for types 2 and 3 replaces
		/// Scaling with a 1-2-5 step sized so the series fits the drawn range. An unknown index is
		/// ignored without error. A type outside 0 to 3 is stored but changes nothing else, and
		/// Draw then plots raw values as for type 0.
		/// </summary>
		public void SetScaling(int index, double scale, double offset, int scale_type) {
			LineSeries series;
			int i;

			double ratio;
			ratio = 1;

			try{
				series = (LineSeries)YSeries[index];
			}
			catch(System.Exception){
				return;
			}

			series.Scaling = scale;
			series.Offset = offset;
			series.Scaling_Type = scale_type;

			// Types 2 and 3 read MaxYDraw/MinYDraw, and type 3 also reads the true extrema. All of
			// these must already be set (the drawn range by the caller or Autoscale, the true
			// extrema by AddSeries) before this call.
			switch ( scale_type ){
					
				// Type 0 is drawn with raw values, so its offset and scaling only show up in the
				// legend text.
				case 0: // offset
					break;

				// Type 1 keeps the caller's Scaling as given; drawing divides (value + offset) by
				// Scaling * 5.
				case 1: //gain
					break;

				case 3: //scale by true extrema
					if( (MaxYDraw_true >= 0) && (MinYDraw_true >= 0) ) {
						ratio = MaxYDraw_true / MaxYDraw;
					}
					if( (MaxYDraw_true < 0) && (MinYDraw_true < 0) ) {
						ratio = MinYDraw_true / MinYDraw;
					}
					// The extreme with the larger magnitude picks the ratio. With true extrema
					// -40..25 and the default range, 25 is not above 40, so ratio = -40 / -1 = 40;
					// after the division by 5 it is 8, the loop stops at i = 1 with 8 / 5 >= 1,
					// Scaling becomes 10, and -40 is drawn at -40 / 50 = -0.8.
					if(MaxYDraw_true > (MinYDraw_true * -1) ) {
						ratio = MaxYDraw_true / MaxYDraw;
					}
					else {
						ratio = MinYDraw_true / MinYDraw;
					}

					ratio /= 5; // 5 gridlines -> find scale setting that factor
					
					// Walks i down through powers of ten and picks the first step of the 1-2-5
					// sequence (2i, 5i or 10i) that is above the ratio. For example, a ratio of 37
					// fails at i = 100 and at i = 10 for 50, passes 37 / 20 >= 1, and so sets
					// Scaling to 50. If no step matches, Scaling keeps the value passed in. i
					// starts at 10^8, so 10i is the largest power of ten an int holds.
					for( i= 100000000; i >= 1; i /= 10) {
						if( ratio / (i * 5) >= 1) {
							series.Scaling = i * 10;
							break;
						}
						if( ratio / (i * 2) >= 1) {
							series.Scaling = i * 5;
							break;
						}
						if( ratio / (i) >= 1) {
							series.Scaling = i * 2;
							break;
						}
					}
				
					break;

				// Same search as type 3, but sized by this series' own ymin and ymax, so each
				// series of a multi-series chart gets its own step.
				case 2: // scale by band extrema
					if( (series.ymax >= 0) && (series.ymin >= 0) ) {
						ratio = series.ymax / MaxYDraw;
					}
					if( (series.ymax < 0) && (series.ymin < 0) ) {
						ratio = series.ymin / MinYDraw;
					}
					// Example: a series spanning -3..8 in the default -1..1 range gives ratio 8 /
					// 1 = 8, since 8 > 3. After the division by 5 it is 1.6, which fails 5i and 2i
					// at i = 1 and passes 1.6 / 1 >= 1, so Scaling becomes 2 and 8 is drawn at 8 /
					// 10 = 0.8.
					if(series.ymax > (series.ymin * -1) ) {
						ratio = series.ymax / MaxYDraw;
					}
					else {
						ratio = series.ymin / MinYDraw;
					}

					ratio /= 5; // 5 gridlines -> find scale setting that factor
			
					// This loop starts at 10^5, so the largest step it can pick is 10^6, where
					// type 3 reaches 10^9; any ratio of 5 * 10^5 or more after the division by 5
					// gets 10^6.
					for( i= 100000; i >= 1; i /= 10) {
						if( ratio / (i * 5) >= 1) {
							series.Scaling = i * 10;
							break;
						}
						if( ratio / (i * 2) >= 1) {
							series.Scaling = i * 5;
							break;
						}
						if( ratio / (i) >= 1) {
							series.Scaling = i * 2;
							break;
						}
					}
				
					break;		
			}
		}


		/// <summary>
		/// Casts the stored item; an index outside the list throws from the ArrayList indexer.
		/// </summary>
		public LineSeries GetSerie(int index) {
			return (LineSeries)YSeries[index];
		}

		/// <summary>
		/// Empties the series list but leaves the drawn range and the true extrema as they are; the
		/// next AddSeries restarts the true extrema because Count is then 1. Always returns true.
		/// </summary>
		public bool RemoveSeries() {
			YSeries.Clear();
			return true;
		}

		/// <summary>
		/// Removes only the first series whose name compares equal under String.CompareTo, which is
		/// culture-sensitive. Later series move down one index, so channel numbers held by callers
		/// shift. Returns false when no name matches.
		/// </summary>
		public bool RemoveSeries(string name) {
			for( int i = 0; i < YSeries.Count; i++) {
				if( ((LineSeries)YSeries[i]).Name.CompareTo( name ) == 0) {
					YSeries.RemoveAt(i);
					return true;
				}
			}

			return false;
		}

		/// <summary>
		/// Only switches painting on or off; the legend must still fit the plot, see PaintLegend.
		/// </summary>
		public bool DrawLegend {
			get { return ShowLegend; }
			set { ShowLegend = value; }
		}

		public LegendPosition LegPosition {
			get { return LP; }
			set { LP = value; }
		}
		
		/// <summary>
		/// Box width in pixels; the height follows the number of series.
		/// </summary>
		public float LegendSizeX {
			get { return LegSizeX; }
			set { LegSizeX = value; }
		}

		/// <summary>
		/// Replaces the alpha of the legend border, body, header and series swatches alike.
		/// </summary>
		public byte LegendAlpha {
			get { return LegAlpha; }
			set { LegAlpha = value; }
		}

		public bool DrawClicks {
			get { return DrawCoords; }
			set { DrawCoords = value; }
		}

		/// <summary>
		/// Fills the whole bounds at the start of each Draw.
		/// </summary>
		public System.Drawing.Color BGColor {
			get { return BackGround; }
			set { BackGround = value; }
		}
		
		/// <summary>
		/// Its RGB is used with LegendAlpha for the body; the header uses a shade 20 darker per
		/// channel when possible.
		/// </summary>
		public System.Drawing.Color LegendBG {
			get { return LegColor; }
			set { LegColor = value; }
		}
		
		/// <summary>
		/// Besides the axes and their labels, this colour also draws the legend border and legend
		/// text.
		/// </summary>
		public System.Drawing.Color AxisColor {
			get { return AxesColor; }
			set { AxesColor = value; }
		}
		
		public System.Drawing.Color TitleColor {
			get { return TitColor; }
			set { TitColor = value; }
		}
		
		/// <summary>
		/// Empty by default; drawn centred in the band 5 to 25 px below the top of the bounds.
		/// </summary>
		public string Title {
			get { return GraphTitle; }
			set { GraphTitle = value; }
		}
		
		public string SubTitle {
			get { return GraphSubTitle; }
			set { GraphSubTitle = value; }
		}
		
		public System.Drawing.Color SubTitleColor {
			get { return SubTitColor; }
			set { SubTitColor = value; }
		}
		
		/// <summary>
		/// Drawn centred under the plot, 18 px below the X axis.
		/// </summary>
		public string XLabel {
			get { return GraphXAxisLabel; }
			set { GraphXAxisLabel = value; }
		}
		
		public string YLabel {
			get { return GraphYAxisLabel; }
			set { GraphYAxisLabel = value; }
		}
		
		/// <summary>
		/// Setting the title font also replaces the subtitle font with a 10 px regular font of the
		/// same family; a null value throws when its FontFamily is read.
		/// </summary>
		public System.Drawing.Font TitleFont {
			get { return TitFont; }
			set { 
				TitFont = value; 
				SubTitFont = new System.Drawing.Font(TitFont.FontFamily.Name, 10, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel); 
			}
		}
		
		/// <summary>
		/// Applies to the title only; the subtitle keeps its centred format.
		/// </summary>
		public System.Drawing.StringFormat TitleFormat {
			get { return TitFormat; }
			set { TitFormat = value; }
		}
		
		public bool DrawGrid {
			get { return Grid; }
			set { Grid = value; }
		}
		
		/// <summary>
		/// Finds the data point nearest to pixel (x, y) across all series, using the same pixel map
		/// as Draw, and stores it for the next Draw to mark.
		/// </summary>
		public void MouseDown(int x, int y) {
			
			if( XPoints == null ) {
				return;
			}
			// At least two X values are needed, as in Draw; otherwise the click is ignored
			// silently.
			if( (!DrawCoords) || (XPoints.Count < 2) ){
				return;
			}
			
			double xClicked	= x;
			double yClicked = y;
			// 2^31 pixels stands for no point found yet; any real distance on a screen is smaller.
			double closestDist = System.Math.Pow(2, 31);
			double tmpDist;
			double[] coordClicked = new double[2];
			// X pixel positions are computed once per click and reused for every series.
			double[] XPixel = new double [XPoints.Count];
			double[] YPixel;
			LineSeries YCurrentSeries;
			// The X range comes from XPoints itself, as in Draw, so both map X identically.
			double xMin = FindXMin( XPoints );
			double xMax = FindXMax( XPoints );
			// The Y range is read as it is now, so the click matches the drawn lines only if
			// MinYDraw and MaxYDraw are unchanged since the last Draw.
			double yMin = MinYDraw;
			double yMax = MaxYDraw;
			double YCurrentValue;
			

			for(int j=0; j < XPoints.Count; j++) {
				// Linear map of X onto the plot width. With bounds 0,0,400,300 the plot runs from
				// x = 60 to 380; for X values 0..10 the value 5 lands at 0.5 * 320 + 60 = 220.
				XPixel[j] = ( ((double)XPoints[j] - xMin) / (xMax - xMin) ) * (GraphExtent.X - GraphOrigin.X) + GraphOrigin.X;
			}
			
			for(int current_series = 0; current_series < YSeries.Count; current_series++) {
				YCurrentSeries = (LineSeries)YSeries[current_series];
				// j indexes both the series data and XPixel/XPoints, so a series whose size does
				// not match XPoints (drawn as a size mismatch) takes no clicks.
				if(YCurrentSeries.Data.Count != XPoints.Count)
					continue;
				YPixel = new double [YCurrentSeries.Data.Count];
				for(int j=0; j < YCurrentSeries.Data.Count; j++) {
					// The scaling type picks the Y value before mapping; this must match the
					// switch in Draw, or the marker lands off the drawn line.
					switch( YCurrentSeries.Scaling_Type ){
						case 0: // Channel Offset
							// Screen Y grows downward, so the fraction above yMin is subtracted
							// from the bottom edge GraphOrigin.Y.
							YPixel[j] = GraphOrigin.Y - ( ( (double)YCurrentSeries.Data[j] - yMin) / (yMax - yMin) ) * (GraphOrigin.Y - GraphExtent.Y);
							break;
						case 1: // Channel Gain
						case 2: // Scale by Ch Range (handled when added)
						case 3: // Scale by App Range (handled when added)
							// Scaled value in divisions: data 30 with Offset 10 and Scaling 20
							// gives (30 + 10) / 100 = 0.4, which in a -1..1 range is 0.7 of the
							// plot height above the bottom.
							YCurrentValue = ((double)YCurrentSeries.Data[j] + YCurrentSeries.Offset) / (YCurrentSeries.Scaling * 5);
							YPixel[j] =  GraphOrigin.Y - ( ( YCurrentValue - yMin) / (yMax - yMin) ) * (GraphOrigin.Y - GraphExtent.Y);
							break;
						default: 
							YPixel[j] = GraphOrigin.Y - ( ( (double)YCurrentSeries.Data[j] - yMin) / (yMax - yMin) ) * (GraphOrigin.Y - GraphExtent.Y);
							break;
						
					}
					// Plain Euclidean pixel distance. Only a strictly smaller distance replaces
					// the best, so on a tie the earlier series or earlier point wins.
					tmpDist = System.Math.Sqrt( System.Math.Pow( System.Math.Abs( xClicked - XPixel[j]), 2 ) + System.Math.Pow( System.Math.Abs( yClicked - YPixel[j]), 2 ) );
					if(tmpDist < closestDist) {
						coordClicked[0] = XPixel[j];
						coordClicked[1] = YPixel[j];
						// The stored Y is the raw data value, so the label shows the data, not the
						// scaled position.
						PointClicked[0] = (double)XPoints[j];
						PointClicked[1] = (double)YCurrentSeries.Data[j];
						closestDist = tmpDist;
						ClosestColor = YCurrentSeries.Color;
						ClosestSeries = current_series;
					}
				}
			}

			// If no series had a matching size, Coords stays (0,0) and PointClicked keeps its
			// earlier values, yet MouseClicked is still set.
			Coords = coordClicked;
			MouseClicked = true;
		}

		/// <summary>
		/// Linear scan starting from 2^31, so an empty list returns 2^31 and no value above 2^31
		/// can become the minimum.
		/// </summary>
		private double FindXMin(System.Collections.ArrayList x)	{
			double xMin = System.Math.Pow(2, 31);

			for(int i = 0; i < x.Count; i++) {
				if( (double)x[i] < xMin ) {
					xMin = (double)x[i];
				}
			}

			return xMin;
		}
		
		/// <summary>
		/// Mirror of FindXMin starting from -2^31, so an empty list returns -2^31.
		/// </summary>
		private double FindXMax(System.Collections.ArrayList x)	{
			double xMax = -1 * System.Math.Pow(2, 31);

			for(int i = 0; i < x.Count; i++) {
				if( (double)x[i] > xMax ) {
					xMax = (double)x[i];
				}
			}
			
			return xMax;
		}

		/// <summary>
		/// Minimum over the data of every series together; with no series, or only empty ones, it
		/// returns 2^31.
		/// </summary>
		private double FindYMin(System.Collections.ArrayList series)	{
			double yMin = System.Math.Pow(2, 31);
			LineSeries tmpSeries;
			System.Collections.ArrayList tmpData;

			for(int k = 0; k < series.Count; k++) {
				tmpSeries = (LineSeries)series[k];
				tmpData = tmpSeries.Data;

				for(int i = 0; i < tmpSeries.Data.Count; i++) {
					if( (double)tmpData[i] < yMin ) {
						yMin = (double)tmpData[i];
					}
				}
				tmpData = null;
			}

			return yMin;
		}

		/// <summary>
		/// Same scan limited to the series at index, which must exist or the indexer throws;
		/// AddSeries calls it with the newest index.
		/// </summary>
		private double FindYMin(System.Collections.ArrayList series, int index)	{
			double yMin = System.Math.Pow(2, 31);
			LineSeries tmpSeries;
			System.Collections.ArrayList tmpData;

			tmpSeries = (LineSeries)series[index];
			tmpData = tmpSeries.Data;

			for(int i = 0; i < tmpSeries.Data.Count; i++) {
				if( (double)tmpData[i] < yMin ) {
					yMin = (double)tmpData[i];
				}
			}
			tmpData = null;	

			return yMin;
		}

		/// <summary>
		/// Maximum over all series together; Autoscale uses it for the top of the drawn range.
		/// </summary>
		private double FindYMax(System.Collections.ArrayList series)	{
			double yMax = -1 * System.Math.Pow(2, 31);
			LineSeries tmpSeries;
			System.Collections.ArrayList tmpData;

			for(int k = 0; k < series.Count; k++) {
				tmpSeries = (LineSeries)series[k];
				tmpData = tmpSeries.Data;

				for(int i = 0; i < tmpSeries.Data.Count; i++) {
					if( (double)tmpData[i] > yMax ) {
						yMax = (double)tmpData[i];
					}
				}
			}
			return yMax;
		}
		
		/// <summary>
		/// Used by AddSeries for the newest series' ymax; an empty series gives -2^31.
		/// </summary>
		private double FindYMax(System.Collections.ArrayList series, int index)	{
			double yMax = -1 * System.Math.Pow(2, 31);
			LineSeries tmpSeries;
			System.Collections.ArrayList tmpData;

			tmpSeries = (LineSeries)series[index];
			tmpData = tmpSeries.Data;

			for(int i = 0; i < tmpSeries.Data.Count; i++) {
				if( (double)tmpData[i] > yMax ) {
					yMax = (double)tmpData[i];
				}
			}
		
			return yMax;
		}		

		/// <summary>
		/// Writes a red message naming the series across the current visible clip. Draw calls it
		/// inside its plot clip, so the text is centred over the plot width; several mismatched
		/// series put their messages in the same spot. It disposes the brush, font and format it
		/// creates.
		/// </summary>
		private void ShowSizeMismatch(string SeriesName, System.Drawing.Graphics g) {
			System.Drawing.RectangleF tmpRect;
			System.Drawing.StringFormat tmpFormat = new System.Drawing.StringFormat(System.Drawing.StringFormatFlags.NoWrap);
			System.Drawing.Brush SizeMismatchBrush;
			System.Drawing.Font SizeMismatchFont;

			tmpRect = g.VisibleClipBounds;
			SizeMismatchFont = new System.Drawing.Font(System.Drawing.FontFamily.GenericSansSerif.Name, 15, System.Drawing.FontStyle.Underline, System.Drawing.GraphicsUnit.Pixel);
			tmpFormat.Alignment = System.Drawing.StringAlignment.Center;
			// NoWrap with ellipsis trimming keeps the message on one line, cut short when the
			// series name is long.
			tmpFormat.Trimming = System.Drawing.StringTrimming.EllipsisCharacter;
			SizeMismatchBrush = new System.Drawing.SolidBrush(System.Drawing.Color.Red); 
			g.DrawString("Data Size Mismatch in Series '" + SeriesName + "'", SizeMismatchFont, SizeMismatchBrush, tmpRect, tmpFormat);
			SizeMismatchBrush.Dispose();
			SizeMismatchFont.Dispose();
			tmpFormat.Dispose();
		}

		/// <summary>
		/// Draws the whole graph into bounds: background, titles, axes with their labels and
		/// ranges, the grid, every series, the legend and the clicked point. It also sets the
		/// plot corners that MouseDown maps clicks with.
		/// </summary>
		public void Draw(System.Drawing.Graphics g, System.Drawing.Rectangle bounds) {
			// Margins leave room for the titles above, the Y range on the left and the X range and
			// label below.
			GraphOrigin = new System.Drawing.Point(bounds.Left + 60, bounds.Bottom - 40);
			// Example: bounds 0,0,400,300 give GraphOrigin (60,260) and GraphExtent (380,45), so
			// the plot is 320 by 215 pixels.
			GraphExtent = new System.Drawing.Point(bounds.Right - 20, bounds.Top + 45);
			AxesOrigin = GraphOrigin;
			System.Drawing.RectangleF plot = new System.Drawing.RectangleF(GraphOrigin.X, GraphExtent.Y, GraphExtent.X - GraphOrigin.X, GraphOrigin.Y - GraphExtent.Y);
			System.Drawing.Pen axesPen = new System.Drawing.Pen(AxesColor);
			System.Drawing.SolidBrush axesBrush = new System.Drawing.SolidBrush(AxesColor);
			System.Drawing.Font labelFont = new System.Drawing.Font(System.Drawing.FontFamily.GenericSansSerif.Name, 11, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel);
			System.Drawing.StringFormat rightFormat = new System.Drawing.StringFormat();
			System.Drawing.StringFormat centerFormat = new System.Drawing.StringFormat();
			rightFormat.Alignment = System.Drawing.StringAlignment.Far;
			centerFormat.Alignment = System.Drawing.StringAlignment.Center;
			// With fewer than two X values these are the empty-list start values; they are only
			// used after the count check below.
			double xMin = FindXMin( XPoints );
			double xMax = FindXMax( XPoints );
			double yMin = MinYDraw;
			double yMax = MaxYDraw;
			double yValue;

			// The background covers all of bounds first, so each Draw repaints from scratch.
			g.FillRectangle(new System.Drawing.SolidBrush(BackGround), bounds);

			// Title band 5 to 25 px below the top and subtitle band 25 to 40 px, both the full
			// bounds width, inside the 45 px top margin.
			TitRectangle = new System.Drawing.RectangleF(bounds.Left, bounds.Top + 5, bounds.Width, 20);
			SubTitRectangle = new System.Drawing.RectangleF(bounds.Left, bounds.Top + 25, bounds.Width, 15);
			g.DrawString(GraphTitle, TitFont, new System.Drawing.SolidBrush(TitColor), TitRectangle, TitFormat);
			g.DrawString(GraphSubTitle, SubTitFont, new System.Drawing.SolidBrush(SubTitColor), SubTitRectangle, SubTitFormat);

			if(Grid) {
				// The grid is drawn before the axes and series so they paint over it.
				System.Drawing.Pen gridPen = new System.Drawing.Pen(System.Drawing.Color.LightGray);
				gridPen.DashStyle = System.Drawing.Drawing2D.DashStyle.Dot;
				// Ten divisions each way; in the -1..1 range that is the 5 per half which
				// SetScaling's per-division values count.
				for(int k = 1; k < 10; k++) {
					// In the example plot the vertical lines fall every 32 px, from x = 92 to 348.
					g.DrawLine(gridPen, plot.Left + plot.Width * k / 10, plot.Top, plot.Left + plot.Width * k / 10, plot.Bottom);
					g.DrawLine(gridPen, plot.Left, plot.Top + plot.Height * k / 10, plot.Right, plot.Top + plot.Height * k / 10);
				}
			}

			// The axes are the left and bottom edges of the plot.
			g.DrawLine(axesPen, GraphOrigin.X, GraphOrigin.Y, GraphOrigin.X, GraphExtent.Y);
			g.DrawLine(axesPen, GraphOrigin.X, GraphOrigin.Y, GraphExtent.X, GraphOrigin.Y);
			g.DrawString(GraphYAxisLabel, labelFont, axesBrush, bounds.Left + 5, GraphExtent.Y - 16);
			// The Y end labels show MaxYDraw and MinYDraw to four significant digits,
			// right-aligned in the left margin and ending 4 px before the axis; for scaled series
			// these values are divisions, not data units.
			g.DrawString(yMax.ToString("G4"), labelFont, axesBrush, new System.Drawing.RectangleF(bounds.Left, GraphExtent.Y - 6, GraphOrigin.X - bounds.Left - 4, 14), rightFormat);
			g.DrawString(yMin.ToString("G4"), labelFont, axesBrush, new System.Drawing.RectangleF(bounds.Left, GraphOrigin.Y - 8, GraphOrigin.X - bounds.Left - 4, 14), rightFormat);
			// The X axis label sits 18 px under the axis, below the X range labels.
			g.DrawString(GraphXAxisLabel, labelFont, axesBrush, new System.Drawing.RectangleF(plot.Left, GraphOrigin.Y + 18, plot.Width, 14), centerFormat);

			// As in MouseDown, two X values are the least that can be mapped.
			if(XPoints.Count < 2) {
				return;
			}
			// X range labels are centred in 40 px boxes under each end of the X axis.
			g.DrawString(xMin.ToString("G4"), labelFont, axesBrush, new System.Drawing.RectangleF(GraphOrigin.X - 20, GraphOrigin.Y + 4, 40, 14), centerFormat);
			g.DrawString(xMax.ToString("G4"), labelFont, axesBrush, new System.Drawing.RectangleF(GraphExtent.X - 20, GraphOrigin.Y + 4, 40, 14), centerFormat);

			// The clip keeps series inside the plot, so values outside the drawn range are cut at
			// its edges; Restore lifts it before the legend and the click label, which may reach
			// past the plot.
			System.Drawing.Drawing2D.GraphicsState state = g.Save();
			g.IntersectClip(plot);
			for(int s = 0; s < YSeries.Count; s++) {
				LineSeries tmp = (LineSeries)YSeries[s];
				// A series whose length differs from XPoints is not drawn; its name is written in
				// red over the plot instead.
				if(tmp.Data.Count != XPoints.Count) {
					ShowSizeMismatch(tmp.Name, g);
					continue;
				}
				System.Drawing.PointF[] pts = new System.Drawing.PointF[XPoints.Count];
				for(int j = 0; j < pts.Length; j++) {
					// The same map as MouseDown: scaled types are drawn in divisions.
					yValue = (double)tmp.Data[j];
					if( (tmp.Scaling_Type >= 1) && (tmp.Scaling_Type <= 3) ) {
						yValue = (yValue + tmp.Offset) / (tmp.Scaling * 5);
					}
					// Same X map as MouseDown; X is always spread over the full plot width.
					pts[j].X = (float)( ( ((double)XPoints[j] - xMin) / (xMax - xMin) ) * (GraphExtent.X - GraphOrigin.X) + GraphOrigin.X );
					// Y map in the example plot: a value of 0.4 in a -1..1 range gives 260 - 0.7 *
					// 215 = 109.5.
					pts[j].Y = (float)( GraphOrigin.Y - ( (yValue - yMin) / (yMax - yMin) ) * (GraphOrigin.Y - GraphExtent.Y) );
				}
				// The pen width is the series thickness, which also sets the stroke of line-shaped
				// ticks.
				System.Drawing.Pen seriesPen = new System.Drawing.Pen(tmp.Color, tmp.thickness);
				if(tmp.DrawSpline) {
					// DrawCurve draws a cardinal spline through the points; it and DrawLines both
					// need at least two points, which the count check above ensures.
					g.DrawCurve(seriesPen, pts);
				}
				else {
					g.DrawLines(seriesPen, pts);
				}
				// Ticks are drawn after the line so they sit on top of it.
				if(tmp.DrawPoints) {
					for(int j = 0; j < pts.Length; j++) {
						DrawTick(g, seriesPen, tmp.Tick, pts[j].X, pts[j].Y);
					}
				}
			}
			g.Restore(state);

			// The legend is painted after the series so it covers them.
			if(ShowLegend) {
				PaintLegend(g);
			}

			if(DrawCoords && MouseClicked) {
				// The label sits 6 px right of and 16 px above the point; the ring is 8 px across,
				// centred on it, in the owning series' colour.
				CoordLabelPoint = new System.Drawing.Point((int)Coords[0] + 6, (int)Coords[1] - 16);
				g.DrawEllipse(new System.Drawing.Pen(ClosestColor, 2), (float)Coords[0] - 4, (float)Coords[1] - 4, 8, 8);
				g.DrawString("(" + PointClicked[0].ToString("G4") + "; " + PointClicked[1].ToString("G4") + ")", labelFont, new System.Drawing.SolidBrush(ClosestColor), CoordLabelPoint);
			}
		}

		/// <summary>
		/// Marks one data point with the series' tick, in the shapes the legend shows; Undefined
		/// and Outside draw the default dot.
		/// </summary>
		private void DrawTick(System.Drawing.Graphics g, System.Drawing.Pen pen, TickMark tick, float x, float y) {
			// Filled shapes use a solid brush in the pen's colour; line shapes use the pen itself,
			// so their stroke follows the series thickness.
			System.Drawing.SolidBrush brush = new System.Drawing.SolidBrush(pen.Color);
			switch( tick ) {
				case TickMark.Plus:
					g.DrawLine(pen, x, y - 3, x, y + 3);
					g.DrawLine(pen, x - 3, y, x + 3, y);
					break;

				case TickMark.Cross:
					g.DrawLine(pen, x - 3, y - 3, x + 3, y + 3);
					g.DrawLine(pen, x + 3, y - 3, x - 3, y + 3);
					break;

				case TickMark.Triangle:
					System.Drawing.PointF[] tri = { new System.Drawing.PointF(x, y - 3.5f), new System.Drawing.PointF(x - 3.5f, y + 3.5f), new System.Drawing.PointF(x + 3.5f, y + 3.5f) };
					g.FillPolygon(brush, tri);
					break;

				case TickMark.Square:
					g.FillRectangle(brush, x - 2.25f, y - 2.25f, 4.5f, 4.5f);
					break;

				case TickMark.Caret:
					g.DrawLine(pen, x - 3, y - 3, x, y);
					g.DrawLine(pen, x, y, x + 3, y - 3);
					break;

				default:
					g.FillEllipse(brush, x - 2.5f, y - 2.5f, 5, 5);
					break;
			}
		}

		/// <summary>
		/// Paints a rounded box with a Legend header, one row per series and a closing row, each 12
		/// px tall. The box is placed by LegPosition and not painted at all if it does not fit the
		/// plot; a LegPosition matching none of the cases paints nothing.
		/// </summary>
		private void PaintLegend(System.Drawing.Graphics g)	{
			System.Drawing.RectangleF TopRect;
			System.Drawing.RectangleF RightRect;
			System.Drawing.RectangleF MRect;
			System.Drawing.RectangleF LeftRect;
			System.Drawing.RectangleF BottomRect;
			
			int i;
			
			float rectFontSize;
			float rectLengths;
			float rectx1;
			float rectx2;
			float recty;
			
			rectFontSize = 10f;
			
			System.Drawing.Font rectFont;
			System.Drawing.Font legBoldFont;
			System.Drawing.StringFormat ChannelFormat = new System.Drawing.StringFormat(System.Drawing.StringFormatFlags.NoWrap);
			System.Drawing.StringFormat LegendHeaderFormat = new System.Drawing.StringFormat(System.Drawing.StringFormatFlags.NoWrap);			
			System.Drawing.SolidBrush rectBrush;
			System.Drawing.SolidBrush shadeBrush;
			System.Drawing.SolidBrush MbrushShade;
			System.Drawing.SolidBrush HeaderFilling;

			// Border lines and text use the axis colour and the body the legend colour, each with
			// LegAlpha in place of its own alpha.
			shadeBrush = new System.Drawing.SolidBrush( System.Drawing.Color.FromArgb(LegAlpha, AxesColor.R, AxesColor.G, AxesColor.B) );
			MbrushShade = new System.Drawing.SolidBrush( System.Drawing.Color.FromArgb(LegAlpha, LegColor.R, LegColor.G, LegColor.B) );
			
			// Series text is left-aligned, vertically centred in its row, and cut with an ellipsis
			// rather than wrapped when it is wider than the row.
			ChannelFormat.Alignment = System.Drawing.StringAlignment.Near;
			ChannelFormat.Trimming = System.Drawing.StringTrimming.EllipsisCharacter;
			ChannelFormat.LineAlignment = System.Drawing.StringAlignment.Center;
			
			LegendHeaderFormat.Alignment = System.Drawing.StringAlignment.Center;
			LegendHeaderFormat.Trimming = System.Drawing.StringTrimming.EllipsisCharacter;
			LegendHeaderFormat.LineAlignment = System.Drawing.StringAlignment.Center;
			
			float legendwidth;
			// Every case below repeats one layout; only the anchor, the fit check and, in SE, the
			// font size differ.
			// GraphExtent.Y is the top edge of the plot and GraphOrigin.Y the bottom edge.
			switch(LegPosition) {
				case LegendPosition.North:
					legendwidth = LegendSizeX;
					// Height counts a header and one row per series; the grow step below adds one
					// more row.
					float legendheight = 12 * (YSeries.Count + 1);
					// Centred across the plot width and 5 px below its top. With LegendSizeX 150
					// in the example plot, the left edge is (320 - 150) / 2 + 60 = 145 and the top
					// 50.
					float legendcenterX = ( (GraphExtent.X - GraphOrigin.X) - legendwidth) / 2 + GraphOrigin.X;
					float legendtop = GraphExtent.Y + 5;
					System.Drawing.RectangleF LegendPositionRect = new System.Drawing.RectangleF(legendcenterX, legendtop, legendwidth, legendheight);

					int YS;
					YS = YSeries.Count;

					rectFontSize = 10f;
					rectLengths = 12f;

					// 12 * (YS + 2) is always greater than 12 * (YS + 1), so the box always ends
					// up 12 * (YS + 2) tall: with 3 series, 60 px.
					if( 12 * (YS + 2) > LegendPositionRect.Height) {
						LegendPositionRect.Height = 12 * (YS + 2);
					}
					// Three fit checks, each dropping the legend silently: the box must end above
					// the plot bottom, be at least 24 px wide for its two 12 px corner cells, and
					// be no wider than the plot.
					if(LegendPositionRect.Bottom > GraphOrigin.Y) {
						return;
					}
					if(LegendPositionRect.Width < 24) {
						return;
					}
					if(LegendPositionRect.Width > GraphExtent.X - GraphOrigin.X) {
						return;
					}

					rectFont = new System.Drawing.Font(System.Drawing.FontFamily.GenericSansSerif.Name, rectFontSize, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel);
					// The header font is bold and 0.75 px smaller than the row font.
					legBoldFont = new System.Drawing.Font(System.Drawing.FontFamily.GenericSansSerif.Name, rectFontSize - 0.75f, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Pixel);

					// Each row splits into a 12 px left cell, a middle cell of width - 24 and a 12
					// px right cell; in the header row the outer cells hold the rounded corners.
					TopRect = new System.Drawing.RectangleF(LegendPositionRect.Left, LegendPositionRect.Top, 12, rectLengths);
					MRect = new System.Drawing.RectangleF(LegendPositionRect.Left + 12, LegendPositionRect.Top, LegendPositionRect.Width - 24, rectLengths);
					RightRect = new System.Drawing.RectangleF(LegendPositionRect.Right - 12, LegendPositionRect.Top, 12, rectLengths);

					// The header fill is the legend colour darkened by 20 per channel when every
					// channel is above 20, so LightYellow 255,255,224 becomes 235,235,204;
					// otherwise it matches the body.
					if( (LegColor.R > 20) && (LegColor.G > 20) && (LegColor.B > 20) ) {
						HeaderFilling = new System.Drawing.SolidBrush( System.Drawing.Color.FromArgb(LegAlpha, LegColor.R - 20, LegColor.G - 20, LegColor.B - 20) );
					}
					else {
						HeaderFilling = MbrushShade;
					}
					
					// Quarter pies of diameter 23.8 round the top-left (180 to 270 degrees) and
					// top-right (270 to 360) corners; the middle fill is widened 1 px each side
					// and 1 px down to close seams between the pieces.
					g.FillPie(HeaderFilling, TopRect.Left + 0.1f, TopRect.Top + 0.1f, 23.8f, 23.8f, 180, 90);
					g.FillRectangle(HeaderFilling, MRect.Left - 1f, MRect.Top, MRect.Width + 2, MRect.Height + 1);
					g.FillPie(HeaderFilling, RightRect.Left - 11.9f, RightRect.Top + 0.1f, 23.8f, 23.8f, 270, 90);
					
					g.DrawString("Legend", legBoldFont, shadeBrush, MRect, LegendHeaderFormat);

					// Outline of the header: two arcs of radius 12, a top line between them and a
					// rule under the header row.
					g.DrawArc(new System.Drawing.Pen(shadeBrush), TopRect.Left, TopRect.Top, 24, 24, 180, 90);
					g.DrawLine(new System.Drawing.Pen(shadeBrush), MRect.Location, RightRect.Location);
					g.DrawLine(new System.Drawing.Pen(shadeBrush), LegendPositionRect.Left, MRect.Bottom, LegendPositionRect.Right, MRect.Bottom);					
					g.DrawArc(new System.Drawing.Pen(shadeBrush), RightRect.Left - 12, RightRect.Top, 24, 24, 270, 90);

					for(i = 0; i < YS; i++) {
						// Row i sits (i + 1) rows below the top, leaving the first row for the
						// header.
						LeftRect = new System.Drawing.RectangleF(LegendPositionRect.Left, LegendPositionRect.Top + (i + 1) * rectLengths, 12, rectLengths);
						RightRect = new System.Drawing.RectangleF(LegendPositionRect.Right - 12, LeftRect.Top, 12, rectLengths);
						MRect = new System.Drawing.RectangleF(LegendPositionRect.Left + 12, LegendPositionRect.Top + (i + 1) * rectLengths, LegendPositionRect.Width - 24, rectLengths);
						
						// The swatch colour is the series colour at the legend alpha.
						rectBrush = new System.Drawing.SolidBrush( System.Drawing.Color.FromArgb(LegAlpha, ((LineSeries)YSeries[i]).Color.R, ((LineSeries)YSeries[i]).Color.G, ((LineSeries)YSeries[i]).Color.B) );

						// Body cells are filled 1 px taller so neighbouring rows leave no gap.
						g.FillRectangle(MbrushShade, LeftRect.Left, LeftRect.Top, LeftRect.Width, LeftRect.Height + 1);
						g.FillRectangle(MbrushShade, MRect.Left - 1f, MRect.Top, MRect.Width + 2, MRect.Height + 1);
						g.FillRectangle(MbrushShade, RightRect.Left, RightRect.Top, RightRect.Width, RightRect.Height + 1);
					
						g.DrawLine(new System.Drawing.Pen(shadeBrush), LeftRect.Left, LeftRect.Top, LeftRect.Left, LeftRect.Bottom);
						g.DrawLine(new System.Drawing.Pen(shadeBrush), RightRect.Right, RightRect.Top, RightRect.Right, RightRect.Bottom);
					
						// rectx1 and rectx2 are both the centre of the left cell; the swatch line
						// runs 4.5 px either side of it and the tick is drawn on that centre.
						rectx1 = LeftRect.Left + (LeftRect.Width / 2);
						rectx2 = LeftRect.Left + (LeftRect.Width / 2);
						recty = LeftRect.Top + (LeftRect.Height / 2);

						System.Drawing.Pen LegendLinePen = new System.Drawing.Pen(rectBrush, 1.75f); 
						g.DrawLine( LegendLinePen, rectx1 - 4.5f, recty, rectx2 + 4.5f, recty);
						LineSeries tmp = (LineSeries)YSeries[i];
						if(tmp.DrawPoints) {
							// Tick shapes match DrawTick but are drawn with the 1.75 px legend pen
							// and the alpha-adjusted brush.
							switch( tmp.Tick ) {
					
								case TickMark.Dot:
									g.FillEllipse(rectBrush, rectx2 - 2.5f, recty - 2.5f, 5, 5);
									break;	

								case TickMark.Plus:
									g.DrawLine( LegendLinePen , rectx2, recty - 3, rectx2, recty + 3);
									g.DrawLine( LegendLinePen, rectx2 - 3, recty, rectx2 + 3, recty);
									break;

								case TickMark.Cross:
									g.DrawLine( LegendLinePen, rectx2 - 3, recty - 3, rectx2 + 3, recty + 3);
									g.DrawLine( LegendLinePen, rectx2 + 3, recty - 3, rectx2 - 3, recty + 3);
									break;

								case TickMark.Triangle:
									float delta2 = 3.5f;
									System.Drawing.PointF tTop = new System.Drawing.PointF( rectx2, recty - delta2);
									System.Drawing.PointF tLeft = new System.Drawing.PointF( rectx2 - delta2, recty + delta2);
									System.Drawing.PointF tRight = new System.Drawing.PointF( rectx2 + delta2, recty + delta2);
									System.Drawing.PointF[] tTri = {tTop , tLeft , tRight};
									g.FillPolygon(rectBrush, tTri, System.Drawing.Drawing2D.FillMode.Winding);
									break;

								case TickMark.Square:
									g.FillRectangle(rectBrush, rectx2 - 2.25f, recty - 2.25f, 4.5f, 4.5f);
									break;

								case TickMark.Caret:
									g.DrawLine( LegendLinePen, rectx2 - 3, recty - 3, rectx2, recty);
									g.DrawLine( LegendLinePen, rectx2, recty, rectx2 + 3, recty - 3);
									break;

								default:
									g.FillEllipse(rectBrush, rectx2 - 2.5f, recty - 2.5f, 5, 5);
									break;
							}
						}
						
						string SeriesLegendString = ((LineSeries)YSeries[i]).Name;
						// Row text reads name [scaling/div,offset offset], for example Temp
						// [50/div,offset 0].
						SeriesLegendString = SeriesLegendString + " [" + tmp.Scaling.ToString() + "/div";
						SeriesLegendString = SeriesLegendString + ",offset " + tmp.Offset.ToString() + "]";

						g.DrawString(SeriesLegendString, rectFont, shadeBrush, MRect, ChannelFormat);
					}

					// The closing row sits at row YS + 1, filling the last 12 px of the grown box.
					BottomRect = new System.Drawing.RectangleF(LegendPositionRect.Left, LegendPositionRect.Top + (YS + 1) * rectLengths, 12, rectLengths);
					RightRect = new System.Drawing.RectangleF(LegendPositionRect.Right - 12, BottomRect.Top, 12, rectLengths);
					MRect = new System.Drawing.RectangleF(LegendPositionRect.Left + 12, LegendPositionRect.Top + (YS + 1) * rectLengths, LegendPositionRect.Width - 24, rectLengths);
					
					// Quarter pies centred on the closing row's top edge round the bottom-left (90
					// to 180 degrees) and bottom-right (0 to 90) corners.
					g.FillPie(MbrushShade, BottomRect.Left + 0.1f, BottomRect.Top - 11.9f, 23.8f, 23.8f, 90, 90);
					g.FillRectangle(MbrushShade, MRect.Left - 1f, MRect.Top, MRect.Width + 2f, MRect.Height);
					g.FillPie(MbrushShade, RightRect.Left - 11.9f, BottomRect.Top - 11.9f, 23.8f, 23.8f, 0, 90);
					
					g.DrawArc(new System.Drawing.Pen(shadeBrush), BottomRect.Left, BottomRect.Top - 12, 24, 24, 90, 90);
					g.DrawArc(new System.Drawing.Pen(shadeBrush), RightRect.Left - 12, RightRect.Top - 12, 24, 24, 0, 90);
					// The bottom border runs between the two lower arcs along the box's bottom
					// edge.
					g.DrawLine(new System.Drawing.Pen(shadeBrush), BottomRect.Right, BottomRect.Bottom, RightRect.Left, RightRect.Bottom);
					
					break; // LegendPosition.North

				case LegendPosition.NE:
					legendwidth = LegendSizeX;
					legendheight = 12 * (YSeries.Count + 1);
					// Right edge 5 px inside the plot's right side: left = 380 - 150 - 5 = 225 in
					// the example plot.
					float legendright = GraphExtent.X - legendwidth - 5;
					legendtop = GraphExtent.Y + 5;
					LegendPositionRect = new System.Drawing.RectangleF(legendright, legendtop, legendwidth, legendheight);

					YS = YSeries.Count;

					rectFontSize = 10f;
					rectLengths = 12f;
					
					if( 12 * (YS + 2) > LegendPositionRect.Height) {
						LegendPositionRect.Height = 12 * (YS + 2);
					}
					if(LegendPositionRect.Bottom > GraphOrigin.Y) {
						return;
					}
					if(LegendPositionRect.Width < 24) {
						return;
					}
					// Unlike North, the width check adds the 5 px inset, so the plot must be at
					// least width + 5 px wide.
					if(LegendPositionRect.Width + 5 > GraphExtent.X - GraphOrigin.X) {
						return;
					}

					rectFont = new System.Drawing.Font(System.Drawing.FontFamily.GenericSansSerif.Name, rectFontSize, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel);
					legBoldFont = new System.Drawing.Font(System.Drawing.FontFamily.GenericSansSerif.Name, rectFontSize - 0.75f, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Pixel);

					TopRect = new System.Drawing.RectangleF(LegendPositionRect.Left, LegendPositionRect.Top, 12, rectLengths);
					MRect = new System.Drawing.RectangleF(LegendPositionRect.Left + 12, LegendPositionRect.Top, LegendPositionRect.Width - 24, rectLengths);
					RightRect = new System.Drawing.RectangleF(LegendPositionRect.Right - 12, LegendPositionRect.Top, 12, rectLengths);
					
					if( (LegColor.R > 20) && (LegColor.G > 20) && (LegColor.B > 20) ) {
						HeaderFilling = new System.Drawing.SolidBrush( System.Drawing.Color.FromArgb(LegAlpha, LegColor.R - 20, LegColor.G - 20, LegColor.B - 20) );
					}
					else {
						HeaderFilling = MbrushShade;
					}

					g.FillPie(HeaderFilling, TopRect.Left + 0.1f, TopRect.Top + 0.1f, 23.8f, 23.8f, 180, 90);
					g.FillRectangle(HeaderFilling, MRect.Left - 1f, MRect.Top, MRect.Width + 2, MRect.Height + 1);
					g.FillPie(HeaderFilling, RightRect.Left - 11.9f, RightRect.Top + 0.1f, 23.8f, 23.8f, 270, 90);
					
					g.DrawString("Legend", legBoldFont, shadeBrush, MRect, LegendHeaderFormat);

					g.DrawArc(new System.Drawing.Pen(shadeBrush), TopRect.Left, TopRect.Top, 24, 24, 180, 90);
					g.DrawLine(new System.Drawing.Pen(shadeBrush), MRect.Location, RightRect.Location);
					g.DrawLine(new System.Drawing.Pen(shadeBrush), LegendPositionRect.Left, MRect.Bottom, LegendPositionRect.Right, MRect.Bottom);					
					g.DrawArc(new System.Drawing.Pen(shadeBrush), RightRect.Left - 12, RightRect.Top, 24, 24, 270, 90);

					for(i = 0; i < YS; i++) {
						LeftRect = new System.Drawing.RectangleF(LegendPositionRect.Left, LegendPositionRect.Top + (i + 1) * rectLengths, 12, rectLengths);
						RightRect = new System.Drawing.RectangleF(LegendPositionRect.Right - 12, LeftRect.Top, 12, rectLengths);
						MRect = new System.Drawing.RectangleF(LegendPositionRect.Left + 12, LegendPositionRect.Top + (i + 1) * rectLengths, LegendPositionRect.Width - 24, rectLengths);

						rectBrush = new System.Drawing.SolidBrush( System.Drawing.Color.FromArgb(LegAlpha, ((LineSeries)YSeries[i]).Color.R, ((LineSeries)YSeries[i]).Color.G, ((LineSeries)YSeries[i]).Color.B) );
						
						g.FillRectangle(MbrushShade, LeftRect.Left, LeftRect.Top, LeftRect.Width, LeftRect.Height + 1);
						g.FillRectangle(MbrushShade, MRect.Left - 1f, MRect.Top, MRect.Width + 2, MRect.Height + 1);
						g.FillRectangle(MbrushShade, RightRect.Left, RightRect.Top, RightRect.Width, RightRect.Height + 1);
					
						g.DrawLine(new System.Drawing.Pen(shadeBrush), LeftRect.Left, LeftRect.Top, LeftRect.Left, LeftRect.Bottom);
						g.DrawLine(new System.Drawing.Pen(shadeBrush), RightRect.Right, RightRect.Top, RightRect.Right, RightRect.Bottom);
					
						rectx1 = LeftRect.Left + (LeftRect.Width / 2);
						rectx2 = LeftRect.Left + (LeftRect.Width / 2);
						recty = LeftRect.Top + (LeftRect.Height / 2);
					
						System.Drawing.Pen LegendLinePen = new System.Drawing.Pen(rectBrush, 1.75f); 
						g.DrawLine( LegendLinePen, rectx1 - 4.5f, recty, rectx2 + 4.5f, recty);
						LineSeries tmp = (LineSeries)YSeries[i];
						if(tmp.DrawPoints) {
							switch( tmp.Tick ) {
					
								case TickMark.Dot:
									g.FillEllipse(rectBrush, rectx2 - 2.5f, recty - 2.5f, 5, 5);
									break;	

								case TickMark.Plus:
									g.DrawLine( LegendLinePen , rectx2, recty - 3, rectx2, recty + 3);
									g.DrawLine( LegendLinePen, rectx2 - 3, recty, rectx2 + 3, recty);
									break;

								case TickMark.Cross:
									g.DrawLine( LegendLinePen, rectx2 - 3, recty - 3, rectx2 + 3, recty + 3);
									g.DrawLine( LegendLinePen, rectx2 + 3, recty - 3, rectx2 - 3, recty + 3);
									break;

								case TickMark.Triangle:
									float delta2 = 3.5f;
									System.Drawing.PointF tTop = new System.Drawing.PointF( rectx2, recty - delta2);
									System.Drawing.PointF tLeft = new System.Drawing.PointF( rectx2 - delta2, recty + delta2);
									System.Drawing.PointF tRight = new System.Drawing.PointF( rectx2 + delta2, recty + delta2);
									System.Drawing.PointF[] tTri = {tTop , tLeft , tRight};
									g.FillPolygon(rectBrush, tTri, System.Drawing.Drawing2D.FillMode.Winding);
									break;

								case TickMark.Square:
									g.FillRectangle(rectBrush, rectx2 - 2.25f, recty - 2.25f, 4.5f, 4.5f);
									break;

								case TickMark.Caret:
									g.DrawLine( LegendLinePen, rectx2 - 3, recty - 3, rectx2, recty);
									g.DrawLine( LegendLinePen, rectx2, recty, rectx2 + 3, recty - 3);
									break;

								default:
									g.FillEllipse(rectBrush, rectx2 - 2.5f, recty - 2.5f, 5, 5);
									break;
							}
						}
						
						string SeriesLegendString = ((LineSeries)YSeries[i]).Name;
						SeriesLegendString = SeriesLegendString + " [" + tmp.Scaling.ToString() + "/div";
						SeriesLegendString = SeriesLegendString + ",offset " + tmp.Offset.ToString() + "]";

						g.DrawString(SeriesLegendString, rectFont, shadeBrush, MRect, ChannelFormat);
					}

					BottomRect = new System.Drawing.RectangleF(LegendPositionRect.Left, LegendPositionRect.Top + (YS + 1) * rectLengths, 12, rectLengths);
					RightRect = new System.Drawing.RectangleF(LegendPositionRect.Right - 12, BottomRect.Top, 12, rectLengths);
					MRect = new System.Drawing.RectangleF(LegendPositionRect.Left + 12, LegendPositionRect.Top + (YS + 1) * rectLengths, LegendPositionRect.Width - 24, rectLengths);
					
					g.FillPie(MbrushShade, BottomRect.Left + 0.1f, BottomRect.Top - 11.9f, 23.8f, 23.8f, 90, 90);
					g.FillRectangle(MbrushShade, MRect.Left - 1f, MRect.Top, MRect.Width + 2f, MRect.Height);
					g.FillPie(MbrushShade, RightRect.Left - 11.9f, BottomRect.Top - 11.9f, 23.8f, 23.8f, 0, 90);
					
					g.DrawArc(new System.Drawing.Pen(shadeBrush), BottomRect.Left, BottomRect.Top - 12, 24, 24, 90, 90);
					g.DrawArc(new System.Drawing.Pen(shadeBrush), RightRect.Left - 12, RightRect.Top - 12, 24, 24, 0, 90);
					g.DrawLine(new System.Drawing.Pen(shadeBrush), BottomRect.Right, BottomRect.Bottom, RightRect.Left, RightRect.Bottom);
					
					break; // LegendPosition.NE

				case LegendPosition.NW:
					legendwidth = LegendSizeX;
					legendheight = 12 * (YSeries.Count + 1);
					// Left edge 5 px inside the plot's left side, top 5 px below the plot top.
					float legendleft = GraphOrigin.X + 5;
					legendtop = GraphExtent.Y + 5;
					LegendPositionRect = new System.Drawing.RectangleF(legendleft, legendtop, legendwidth, legendheight);

					YS = YSeries.Count;

					rectFontSize = 10f;
					rectLengths = 12f;
					
					if( 12 * (YS + 2) > LegendPositionRect.Height) {
						LegendPositionRect.Height = 12 * (YS + 2);
					}
					if(LegendPositionRect.Bottom > GraphOrigin.Y) {
						return;
					}
					if(LegendPositionRect.Width < 24) {
						return;
					}
					// The 5 px inset from the left axis is counted here, as NE counts its inset
					// from the right.
					if(LegendPositionRect.Width + 5 > GraphExtent.X - GraphOrigin.X) {
						return;
					}

					rectFont = new System.Drawing.Font(System.Drawing.FontFamily.GenericSansSerif.Name, rectFontSize, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel);
					legBoldFont = new System.Drawing.Font(System.Drawing.FontFamily.GenericSansSerif.Name, rectFontSize - 0.75f, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Pixel);

					TopRect = new System.Drawing.RectangleF(LegendPositionRect.Left, LegendPositionRect.Top, 12, rectLengths);
					MRect = new System.Drawing.RectangleF(LegendPositionRect.Left + 12, LegendPositionRect.Top, LegendPositionRect.Width - 24, rectLengths);
					RightRect = new System.Drawing.RectangleF(LegendPositionRect.Right - 12, LegendPositionRect.Top, 12, rectLengths);
					
					if( (LegColor.R > 20) && (LegColor.G > 20) && (LegColor.B > 20) ) {
						HeaderFilling = new System.Drawing.SolidBrush( System.Drawing.Color.FromArgb(LegAlpha, LegColor.R - 20, LegColor.G - 20, LegColor.B - 20) );
					}
					else {
						HeaderFilling = MbrushShade;
					}

					g.FillPie(HeaderFilling, TopRect.Left + 0.1f, TopRect.Top + 0.1f, 23.8f, 23.8f, 180, 90);
					g.FillRectangle(HeaderFilling, MRect.Left - 1f, MRect.Top, MRect.Width + 2, MRect.Height + 1);
					g.FillPie(HeaderFilling, RightRect.Left - 11.9f, RightRect.Top + 0.1f, 23.8f, 23.8f, 270, 90);
					
					g.DrawString("Legend", legBoldFont, shadeBrush, MRect, LegendHeaderFormat);

					g.DrawArc(new System.Drawing.Pen(shadeBrush), TopRect.Left, TopRect.Top, 24, 24, 180, 90);
					g.DrawLine(new System.Drawing.Pen(shadeBrush), MRect.Location, RightRect.Location);
					g.DrawLine(new System.Drawing.Pen(shadeBrush), LegendPositionRect.Left, MRect.Bottom, LegendPositionRect.Right, MRect.Bottom);					
					g.DrawArc(new System.Drawing.Pen(shadeBrush), RightRect.Left - 12, RightRect.Top, 24, 24, 270, 90);

					for(i = 0; i < YS; i++) {
						LeftRect = new System.Drawing.RectangleF(LegendPositionRect.Left, LegendPositionRect.Top + (i + 1) * rectLengths, 12, rectLengths);
						RightRect = new System.Drawing.RectangleF(LegendPositionRect.Right - 12, LeftRect.Top, 12, rectLengths);
						MRect = new System.Drawing.RectangleF(LegendPositionRect.Left + 12, LegendPositionRect.Top + (i + 1) * rectLengths, LegendPositionRect.Width - 24, rectLengths);

						rectBrush = new System.Drawing.SolidBrush( System.Drawing.Color.FromArgb(LegAlpha, ((LineSeries)YSeries[i]).Color.R, ((LineSeries)YSeries[i]).Color.G, ((LineSeries)YSeries[i]).Color.B) );

						g.FillRectangle(MbrushShade, LeftRect.Left, LeftRect.Top, LeftRect.Width, LeftRect.Height + 1);
						g.FillRectangle(MbrushShade, MRect.Left - 1f, MRect.Top, MRect.Width + 2f, MRect.Height + 1);
						g.FillRectangle(MbrushShade, RightRect.Left, RightRect.Top, RightRect.Width, RightRect.Height + 1);
					
						g.DrawLine(new System.Drawing.Pen(shadeBrush), LeftRect.Left, LeftRect.Top, LeftRect.Left, LeftRect.Bottom);
						g.DrawLine(new System.Drawing.Pen(shadeBrush), RightRect.Right, RightRect.Top, RightRect.Right, RightRect.Bottom);
					
						rectx1 = LeftRect.Left + (LeftRect.Width / 2);
						rectx2 = LeftRect.Left + (LeftRect.Width / 2);
						recty = LeftRect.Top + (LeftRect.Height / 2);
					
						System.Drawing.Pen LegendLinePen = new System.Drawing.Pen(rectBrush, 1.75f); 
						g.DrawLine( LegendLinePen, rectx1 - 4.5f, recty, rectx2 + 4.5f, recty);
						LineSeries tmp = (LineSeries)YSeries[i];
						if(tmp.DrawPoints) {
							switch( tmp.Tick ) {
					
								case TickMark.Dot:
									g.FillEllipse(rectBrush, rectx2 - 2.5f, recty - 2.5f, 5, 5);
									break;	

								case TickMark.Plus:
									g.DrawLine( LegendLinePen , rectx2, recty - 3, rectx2, recty + 3);
									g.DrawLine( LegendLinePen, rectx2 - 3, recty, rectx2 + 3, recty);
									break;

								case TickMark.Cross:
									g.DrawLine( LegendLinePen, rectx2 - 3, recty - 3, rectx2 + 3, recty + 3);
									g.DrawLine( LegendLinePen, rectx2 + 3, recty - 3, rectx2 - 3, recty + 3);
									break;

								case TickMark.Triangle:
									float delta2 = 3.5f;
									System.Drawing.PointF tTop = new System.Drawing.PointF( rectx2, recty - delta2);
									System.Drawing.PointF tLeft = new System.Drawing.PointF( rectx2 - delta2, recty + delta2);
									System.Drawing.PointF tRight = new System.Drawing.PointF( rectx2 + delta2, recty + delta2);
									System.Drawing.PointF[] tTri = {tTop , tLeft , tRight};
									g.FillPolygon(rectBrush, tTri, System.Drawing.Drawing2D.FillMode.Winding);
									break;

								case TickMark.Square:
									g.FillRectangle(rectBrush, rectx2 - 2.25f, recty - 2.25f, 4.5f, 4.5f);
									break;

								case TickMark.Caret:
									g.DrawLine( LegendLinePen, rectx2 - 3, recty - 3, rectx2, recty);
									g.DrawLine( LegendLinePen, rectx2, recty, rectx2 + 3, recty - 3);
									break;

								default:
									g.FillEllipse(rectBrush, rectx2 - 2.5f, recty - 2.5f, 5, 5);
									break;
							}
						}
						
						string SeriesLegendString = ((LineSeries)YSeries[i]).Name;
						SeriesLegendString = SeriesLegendString + " [" + tmp.Scaling.ToString() + "/div";
						SeriesLegendString = SeriesLegendString + ",offset " + tmp.Offset.ToString() + "]";

						g.DrawString(SeriesLegendString, rectFont, shadeBrush, MRect, ChannelFormat);
					}

					BottomRect = new System.Drawing.RectangleF(LegendPositionRect.Left, LegendPositionRect.Top + (YS + 1) * rectLengths, 12, rectLengths);
					RightRect = new System.Drawing.RectangleF(LegendPositionRect.Right - 12, BottomRect.Top, 12, rectLengths);
					MRect = new System.Drawing.RectangleF(LegendPositionRect.Left + 12, LegendPositionRect.Top + (YS + 1) * rectLengths, LegendPositionRect.Width - 24, rectLengths);
					
					g.FillPie(MbrushShade, BottomRect.Left + 0.1f, BottomRect.Top - 11.9f, 23.8f, 23.8f, 90, 90);
					g.FillRectangle(MbrushShade, MRect.Left - 1f, MRect.Top, MRect.Width + 2f, MRect.Height);
					g.FillPie(MbrushShade, RightRect.Left - 11.9f, BottomRect.Top - 11.9f, 23.8f, 23.8f, 0, 90);
					
					g.DrawArc(new System.Drawing.Pen(shadeBrush), BottomRect.Left, BottomRect.Top - 12, 24, 24, 90, 90);
					g.DrawArc(new System.Drawing.Pen(shadeBrush), RightRect.Left - 12, RightRect.Top - 12, 24, 24, 0, 90);
					g.DrawLine(new System.Drawing.Pen(shadeBrush), BottomRect.Right, BottomRect.Bottom, RightRect.Left, RightRect.Bottom);
					
					break; // LegendPosition.NW
					
				case LegendPosition.West:
					legendwidth = LegendSizeX;
					legendheight = 12 * (YSeries.Count + 1);
					legendleft = GraphOrigin.X + 5;
					// Centred vertically on the plot using the height before growing, so the grown
					// box reaches one row lower than centred. In the example plot the centre is
					// 215 / 2 + 45 = 152.5; with 3 series the top is 152.5 - 24 = 128.5 and the
					// bottom 188.5.
					float legendcenterY = (GraphOrigin.Y - GraphExtent.Y) / 2f + GraphExtent.Y;
					legendtop = legendcenterY - legendheight / 2;
					LegendPositionRect = new System.Drawing.RectangleF(legendleft, legendtop, legendwidth, legendheight);

					YS = YSeries.Count;

					rectFontSize = 10f;
					rectLengths = 12f;
					
					if( 12 * (YS + 2) > LegendPositionRect.Height) {
						LegendPositionRect.Height = 12 * (YS + 2);
					}
					// As in the top-anchored cases, only the bottom edge is tested against the
					// plot.
					if(LegendPositionRect.Bottom > GraphOrigin.Y) {
						return;
					}
					if(LegendPositionRect.Width < 24) {
						return;
					}
					if(LegendPositionRect.Width + 5 > GraphExtent.X - GraphOrigin.X) {
						return;
					}

					rectFont = new System.Drawing.Font(System.Drawing.FontFamily.GenericSansSerif.Name, rectFontSize, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel);
					legBoldFont = new System.Drawing.Font(System.Drawing.FontFamily.GenericSansSerif.Name, rectFontSize - 0.75f, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Pixel);

					TopRect = new System.Drawing.RectangleF(LegendPositionRect.Left, LegendPositionRect.Top, 12, rectLengths);
					MRect = new System.Drawing.RectangleF(LegendPositionRect.Left + 12, LegendPositionRect.Top, LegendPositionRect.Width - 24, rectLengths);
					RightRect = new System.Drawing.RectangleF(LegendPositionRect.Right - 12, LegendPositionRect.Top, 12, rectLengths);
					
					if( (LegColor.R > 20) && (LegColor.G > 20) && (LegColor.B > 20) ) {
						HeaderFilling = new System.Drawing.SolidBrush( System.Drawing.Color.FromArgb(LegAlpha, LegColor.R - 20, LegColor.G - 20, LegColor.B - 20) );
					}
					else {
						HeaderFilling = MbrushShade;
					}

					g.FillPie(HeaderFilling, TopRect.Left + 0.1f, TopRect.Top + 0.1f, 23.8f, 23.8f, 180, 90);
					g.FillRectangle(HeaderFilling, MRect.Left - 1f, MRect.Top, MRect.Width + 2, MRect.Height + 1);
					g.FillPie(HeaderFilling, RightRect.Left - 11.9f, RightRect.Top + 0.1f, 23.8f, 23.8f, 270, 90);
					
					g.DrawString("Legend", legBoldFont, shadeBrush, MRect, LegendHeaderFormat);

					g.DrawArc(new System.Drawing.Pen(shadeBrush), TopRect.Left, TopRect.Top, 24, 24, 180, 90);
					g.DrawLine(new System.Drawing.Pen(shadeBrush), MRect.Location, RightRect.Location);
					g.DrawLine(new System.Drawing.Pen(shadeBrush), LegendPositionRect.Left, MRect.Bottom, LegendPositionRect.Right, MRect.Bottom);					
					g.DrawArc(new System.Drawing.Pen(shadeBrush), RightRect.Left - 12, RightRect.Top, 24, 24, 270, 90);


					for(i = 0; i < YS; i++) {
						LeftRect = new System.Drawing.RectangleF(LegendPositionRect.Left, LegendPositionRect.Top + (i + 1) * rectLengths, 12, rectLengths);
						RightRect = new System.Drawing.RectangleF(LegendPositionRect.Right - 12, LeftRect.Top, 12, rectLengths);
						MRect = new System.Drawing.RectangleF(LegendPositionRect.Left + 12, LegendPositionRect.Top + (i + 1) * rectLengths, LegendPositionRect.Width - 24, rectLengths);
	
						rectBrush = new System.Drawing.SolidBrush( System.Drawing.Color.FromArgb(LegAlpha, ((LineSeries)YSeries[i]).Color.R, ((LineSeries)YSeries[i]).Color.G, ((LineSeries)YSeries[i]).Color.B) );
						
						g.FillRectangle(MbrushShade, LeftRect.Left, LeftRect.Top, LeftRect.Width, LeftRect.Height + 1);
						g.FillRectangle(MbrushShade, MRect.Left - 1f, MRect.Top, MRect.Width + 2f, MRect.Height + 1);
						g.FillRectangle(MbrushShade, RightRect.Left, RightRect.Top, RightRect.Width, RightRect.Height + 1);
					
						g.DrawLine(new System.Drawing.Pen(shadeBrush), LeftRect.Left, LeftRect.Top, LeftRect.Left, LeftRect.Bottom);
						g.DrawLine(new System.Drawing.Pen(shadeBrush), RightRect.Right, RightRect.Top, RightRect.Right, RightRect.Bottom);
					
						rectx1 = LeftRect.Left + (LeftRect.Width / 2);
						rectx2 = LeftRect.Left + (LeftRect.Width / 2);
						recty = LeftRect.Top + (LeftRect.Height / 2);
					
						System.Drawing.Pen LegendLinePen = new System.Drawing.Pen(rectBrush, 1.75f); 
						g.DrawLine( LegendLinePen, rectx1 - 4.5f, recty, rectx2 + 4.5f, recty);
						LineSeries tmp = (LineSeries)YSeries[i];
						if(tmp.DrawPoints) {
							switch( tmp.Tick ) {
					
								case TickMark.Dot:
									g.FillEllipse(rectBrush, rectx2 - 2.5f, recty - 2.5f, 5, 5);
									break;	

								case TickMark.Plus:
									g.DrawLine( LegendLinePen , rectx2, recty - 3, rectx2, recty + 3);
									g.DrawLine( LegendLinePen, rectx2 - 3, recty, rectx2 + 3, recty);
									break;

								case TickMark.Cross:
									g.DrawLine( LegendLinePen, rectx2 - 3, recty - 3, rectx2 + 3, recty + 3);
									g.DrawLine( LegendLinePen, rectx2 + 3, recty - 3, rectx2 - 3, recty + 3);
									break;

								case TickMark.Triangle:
									float delta2 = 3.5f;
									System.Drawing.PointF tTop = new System.Drawing.PointF( rectx2, recty - delta2);
									System.Drawing.PointF tLeft = new System.Drawing.PointF( rectx2 - delta2, recty + delta2);
									System.Drawing.PointF tRight = new System.Drawing.PointF( rectx2 + delta2, recty + delta2);
									System.Drawing.PointF[] tTri = {tTop , tLeft , tRight};
									g.FillPolygon(rectBrush, tTri, System.Drawing.Drawing2D.FillMode.Winding);
									break;

								case TickMark.Square:
									g.FillRectangle(rectBrush, rectx2 - 2.25f, recty - 2.25f, 4.5f, 4.5f);
									break;

								case TickMark.Caret:
									g.DrawLine( LegendLinePen, rectx2 - 3, recty - 3, rectx2, recty);
									g.DrawLine( LegendLinePen, rectx2, recty, rectx2 + 3, recty - 3);
									break;

								default:
									g.FillEllipse(rectBrush, rectx2 - 2.5f, recty - 2.5f, 5, 5);
									break;
							}
						}
						
						string SeriesLegendString = ((LineSeries)YSeries[i]).Name;
						SeriesLegendString = SeriesLegendString + " [" + tmp.Scaling.ToString() + "/div";
						SeriesLegendString = SeriesLegendString + ",offset " + tmp.Offset.ToString() + "]";

						g.DrawString(SeriesLegendString, rectFont, shadeBrush, MRect, ChannelFormat);
					}

					BottomRect = new System.Drawing.RectangleF(LegendPositionRect.Left, LegendPositionRect.Top + (YS + 1) * rectLengths, 12, rectLengths);
					RightRect = new System.Drawing.RectangleF(LegendPositionRect.Right - 12, BottomRect.Top, 12, rectLengths);
					MRect = new System.Drawing.RectangleF(LegendPositionRect.Left + 12, LegendPositionRect.Top + (YS + 1) * rectLengths, LegendPositionRect.Width - 24, rectLengths);
					
					g.FillPie(MbrushShade, BottomRect.Left + 0.1f, BottomRect.Top - 11.9f, 23.8f, 23.8f, 90, 90);
					g.FillRectangle(MbrushShade, MRect.Left - 1f, MRect.Top, MRect.Width + 2f, MRect.Height);
					g.FillPie(MbrushShade, RightRect.Left - 11.9f, BottomRect.Top - 11.9f, 23.8f, 23.8f, 0, 90);
					
					g.DrawArc(new System.Drawing.Pen(shadeBrush), BottomRect.Left, BottomRect.Top - 12, 24, 24, 90, 90);
					g.DrawArc(new System.Drawing.Pen(shadeBrush), RightRect.Left - 12, RightRect.Top - 12, 24, 24, 0, 90);
					g.DrawLine(new System.Drawing.Pen(shadeBrush), BottomRect.Right, BottomRect.Bottom, RightRect.Left, RightRect.Bottom);
					
					break; // LegendPosition.West

				case LegendPosition.East:
					legendwidth = LegendSizeX;
					legendheight = 12 * (YSeries.Count + 1);
					legendright = GraphExtent.X - 5;
					legendcenterY = (GraphOrigin.Y - GraphExtent.Y) / 2f + GraphExtent.Y;
					legendtop = legendcenterY - legendheight / 2;
					// The box is built from its right edge, GraphExtent.X - 5, minus its width;
					// the vertical placement follows West.
					LegendPositionRect = new System.Drawing.RectangleF(legendright - legendwidth, legendtop, legendwidth, legendheight);

					YS = YSeries.Count;

					rectFontSize = 10f;
					rectLengths = 12f;
					
					if( 12 * (YS + 2) > LegendPositionRect.Height) {
						LegendPositionRect.Height = 12 * (YS + 2);
					}
					if(LegendPositionRect.Bottom > GraphOrigin.Y) {
						return;
					}
					if(LegendPositionRect.Width < 24) {
						return;
					}
					if(LegendPositionRect.Width + 5 > GraphExtent.X - GraphOrigin.X) {
						return;
					}

					rectFont = new System.Drawing.Font(System.Drawing.FontFamily.GenericSansSerif.Name, rectFontSize, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel);
					legBoldFont = new System.Drawing.Font(System.Drawing.FontFamily.GenericSansSerif.Name, rectFontSize - 0.75f, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Pixel);

					TopRect = new System.Drawing.RectangleF(LegendPositionRect.Left, LegendPositionRect.Top, 12, rectLengths);
					MRect = new System.Drawing.RectangleF(LegendPositionRect.Left + 12, LegendPositionRect.Top, LegendPositionRect.Width - 24, rectLengths);
					RightRect = new System.Drawing.RectangleF(LegendPositionRect.Right - 12, LegendPositionRect.Top, 12, rectLengths);
					
					if( (LegColor.R > 20) && (LegColor.G > 20) && (LegColor.B > 20) ) {
						HeaderFilling = new System.Drawing.SolidBrush( System.Drawing.Color.FromArgb(LegAlpha, LegColor.R - 20, LegColor.G - 20, LegColor.B - 20) );
					}
					else {
						HeaderFilling = MbrushShade;
					}

					g.FillPie(HeaderFilling, TopRect.Left + 0.1f, TopRect.Top + 0.1f, 23.8f, 23.8f, 180, 90);
					g.FillRectangle(HeaderFilling, MRect.Left - 1f, MRect.Top, MRect.Width + 2, MRect.Height + 1);
					g.FillPie(HeaderFilling, RightRect.Left - 11.9f, RightRect.Top + 0.1f, 23.8f, 23.8f, 270, 90);
					
					g.DrawString("Legend", legBoldFont, shadeBrush, MRect, LegendHeaderFormat);

					g.DrawArc(new System.Drawing.Pen(shadeBrush), TopRect.Left, TopRect.Top, 24, 24, 180, 90);
					g.DrawLine(new System.Drawing.Pen(shadeBrush), MRect.Location, RightRect.Location);
					g.DrawLine(new System.Drawing.Pen(shadeBrush), LegendPositionRect.Left, MRect.Bottom, LegendPositionRect.Right, MRect.Bottom);					
					g.DrawArc(new System.Drawing.Pen(shadeBrush), RightRect.Left - 12, RightRect.Top, 24, 24, 270, 90);


					for(i = 0; i < YS; i++) {
						LeftRect = new System.Drawing.RectangleF(LegendPositionRect.Left, LegendPositionRect.Top + (i + 1) * rectLengths, 12, rectLengths);
						RightRect = new System.Drawing.RectangleF(LegendPositionRect.Right - 12, LeftRect.Top, 12, rectLengths);
						MRect = new System.Drawing.RectangleF(LegendPositionRect.Left + 12, LegendPositionRect.Top + (i + 1) * rectLengths, LegendPositionRect.Width - 24, rectLengths);

						rectBrush = new System.Drawing.SolidBrush( System.Drawing.Color.FromArgb(LegAlpha, ((LineSeries)YSeries[i]).Color.R, ((LineSeries)YSeries[i]).Color.G, ((LineSeries)YSeries[i]).Color.B) );
						
						g.FillRectangle(MbrushShade, LeftRect.Left, LeftRect.Top, LeftRect.Width, LeftRect.Height + 1);
						g.FillRectangle(MbrushShade, MRect.Left - 1f, MRect.Top, MRect.Width + 2f, MRect.Height + 1);
						g.FillRectangle(MbrushShade, RightRect.Left, RightRect.Top, RightRect.Width, RightRect.Height + 1);
					
						g.DrawLine(new System.Drawing.Pen(shadeBrush), LeftRect.Left, LeftRect.Top, LeftRect.Left, LeftRect.Bottom);
						g.DrawLine(new System.Drawing.Pen(shadeBrush), RightRect.Right, RightRect.Top, RightRect.Right, RightRect.Bottom);
					
						rectx1 = LeftRect.Left + (LeftRect.Width / 2);
						rectx2 = LeftRect.Left + (LeftRect.Width / 2);
						recty = LeftRect.Top + (LeftRect.Height / 2);
					
						System.Drawing.Pen LegendLinePen = new System.Drawing.Pen(rectBrush, 1.75f); 
						g.DrawLine( LegendLinePen, rectx1 - 4.5f, recty, rectx2 + 4.5f, recty);
						LineSeries tmp = (LineSeries)YSeries[i];
						if(tmp.DrawPoints) {
							switch( tmp.Tick ) {
					
								case TickMark.Dot:
									g.FillEllipse(rectBrush, rectx2 - 2.5f, recty - 2.5f, 5, 5);
									break;	

								case TickMark.Plus:
									g.DrawLine( LegendLinePen , rectx2, recty - 3, rectx2, recty + 3);
									g.DrawLine( LegendLinePen, rectx2 - 3, recty, rectx2 + 3, recty);
									break;

								case TickMark.Cross:
									g.DrawLine( LegendLinePen, rectx2 - 3, recty - 3, rectx2 + 3, recty + 3);
									g.DrawLine( LegendLinePen, rectx2 + 3, recty - 3, rectx2 - 3, recty + 3);
									break;

								case TickMark.Triangle:
									float delta2 = 3.5f;
									System.Drawing.PointF tTop = new System.Drawing.PointF( rectx2, recty - delta2);
									System.Drawing.PointF tLeft = new System.Drawing.PointF( rectx2 - delta2, recty + delta2);
									System.Drawing.PointF tRight = new System.Drawing.PointF( rectx2 + delta2, recty + delta2);
									System.Drawing.PointF[] tTri = {tTop , tLeft , tRight};
									g.FillPolygon(rectBrush, tTri, System.Drawing.Drawing2D.FillMode.Winding);
									break;

								case TickMark.Square:
									g.FillRectangle(rectBrush, rectx2 - 2.25f, recty - 2.25f, 4.5f, 4.5f);
									break;

								case TickMark.Caret:
									g.DrawLine( LegendLinePen, rectx2 - 3, recty - 3, rectx2, recty);
									g.DrawLine( LegendLinePen, rectx2, recty, rectx2 + 3, recty - 3);
									break;

								default:
									g.FillEllipse(rectBrush, rectx2 - 2.5f, recty - 2.5f, 5, 5);
									break;
							}
						}
						
						string SeriesLegendString = ((LineSeries)YSeries[i]).Name;
						SeriesLegendString = SeriesLegendString + " [" + tmp.Scaling.ToString() + "/div";
						SeriesLegendString = SeriesLegendString + ",offset " + tmp.Offset.ToString() + "]";

						g.DrawString(SeriesLegendString, rectFont, shadeBrush, MRect, ChannelFormat);
					}

					BottomRect = new System.Drawing.RectangleF(LegendPositionRect.Left, LegendPositionRect.Top + (YS + 1) * rectLengths, 12, rectLengths);
					RightRect = new System.Drawing.RectangleF(LegendPositionRect.Right - 12, BottomRect.Top, 12, rectLengths);
					MRect = new System.Drawing.RectangleF(LegendPositionRect.Left + 12, LegendPositionRect.Top + (YS + 1) * rectLengths, LegendPositionRect.Width - 24, rectLengths);
					
					g.FillPie(MbrushShade, BottomRect.Left + 0.1f, BottomRect.Top - 11.9f, 23.8f, 23.8f, 90, 90);
					g.FillRectangle(MbrushShade, MRect.Left - 1f, MRect.Top, MRect.Width + 2f, MRect.Height);
					g.FillPie(MbrushShade, RightRect.Left - 11.9f, BottomRect.Top - 11.9f, 23.8f, 23.8f, 0, 90);
					
					g.DrawArc(new System.Drawing.Pen(shadeBrush), BottomRect.Left, BottomRect.Top - 12, 24, 24, 90, 90);
					g.DrawArc(new System.Drawing.Pen(shadeBrush), RightRect.Left - 12, RightRect.Top - 12, 24, 24, 0, 90);
					g.DrawLine(new System.Drawing.Pen(shadeBrush), BottomRect.Right, BottomRect.Bottom, RightRect.Left, RightRect.Bottom);
					
					break; // LegendPosition.East

				case LegendPosition.SW:
					legendwidth = LegendSizeX;
					legendheight = 12 * (YSeries.Count + 1);
					legendleft = GraphOrigin.X + 5;
					// The bottom starts 17.5 px above the plot bottom. In the example plot that is
					// 242.5; with 3 series the top is 242.5 - 48 = 194.5, and after growing to 60
					// px the box ends at 254.5, 5.5 px above the axis.
					float legendbottom = GraphOrigin.Y - 15 - 2.5f;
					legendtop = legendbottom - legendheight;
					LegendPositionRect = new System.Drawing.RectangleF(legendleft, legendtop, legendwidth, legendheight);

					YS = YSeries.Count;

					rectFontSize = 10f;
					rectLengths = 12f;
					
					if( 12 * (YS + 2) > LegendPositionRect.Height) {
						LegendPositionRect.Height = 12 * (YS + 2);
					}
					// Bottom-anchored placements give up if the box would rise above the top of
					// the plot. The grow step above runs after the top is fixed, so it extends the
					// box downward.
					if(LegendPositionRect.Top < GraphExtent.Y) {
						return;
					}
					if(LegendPositionRect.Width < 24) {
						return;
					}
					if(LegendPositionRect.Width + 5 > GraphExtent.X - GraphOrigin.X) {
						return;
					}

					rectFont = new System.Drawing.Font(System.Drawing.FontFamily.GenericSansSerif.Name, rectFontSize, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel);
					legBoldFont = new System.Drawing.Font(System.Drawing.FontFamily.GenericSansSerif.Name, rectFontSize - 0.75f, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Pixel);

					TopRect = new System.Drawing.RectangleF(LegendPositionRect.Left, LegendPositionRect.Top, 12, rectLengths);
					MRect = new System.Drawing.RectangleF(LegendPositionRect.Left + 12, LegendPositionRect.Top, LegendPositionRect.Width - 24, rectLengths);
					RightRect = new System.Drawing.RectangleF(LegendPositionRect.Right - 12, LegendPositionRect.Top, 12, rectLengths);
					
					if( (LegColor.R > 20) && (LegColor.G > 20) && (LegColor.B > 20) ) {
						HeaderFilling = new System.Drawing.SolidBrush( System.Drawing.Color.FromArgb(LegAlpha, LegColor.R - 20, LegColor.G - 20, LegColor.B - 20) );
					}
					else {
						HeaderFilling = MbrushShade;
					}

					g.FillPie(HeaderFilling, TopRect.Left + 0.1f, TopRect.Top + 0.1f, 23.8f, 23.8f, 180, 90);
					g.FillRectangle(HeaderFilling, MRect.Left - 1f, MRect.Top, MRect.Width + 2, MRect.Height + 1);
					g.FillPie(HeaderFilling, RightRect.Left - 11.9f, RightRect.Top + 0.1f, 23.8f, 23.8f, 270, 90);
					
					g.DrawString("Legend", legBoldFont, shadeBrush, MRect, LegendHeaderFormat);

					g.DrawArc(new System.Drawing.Pen(shadeBrush), TopRect.Left, TopRect.Top, 24, 24, 180, 90);
					g.DrawLine(new System.Drawing.Pen(shadeBrush), MRect.Location, RightRect.Location);
					g.DrawLine(new System.Drawing.Pen(shadeBrush), LegendPositionRect.Left, MRect.Bottom, LegendPositionRect.Right, MRect.Bottom);					
					g.DrawArc(new System.Drawing.Pen(shadeBrush), RightRect.Left - 12, RightRect.Top, 24, 24, 270, 90);

					for(i = 0; i < YS; i++) {
						LeftRect = new System.Drawing.RectangleF(LegendPositionRect.Left, LegendPositionRect.Top + (i + 1) * rectLengths, 12, rectLengths);
						RightRect = new System.Drawing.RectangleF(LegendPositionRect.Right - 12, LeftRect.Top, 12, rectLengths);
						MRect = new System.Drawing.RectangleF(LegendPositionRect.Left + 12, LegendPositionRect.Top + (i + 1) * rectLengths, LegendPositionRect.Width - 24, rectLengths);

						rectBrush = new System.Drawing.SolidBrush( System.Drawing.Color.FromArgb(LegAlpha, ((LineSeries)YSeries[i]).Color.R, ((LineSeries)YSeries[i]).Color.G, ((LineSeries)YSeries[i]).Color.B) );
						
						g.FillRectangle(MbrushShade, LeftRect.Left, LeftRect.Top, LeftRect.Width, LeftRect.Height + 1);
						g.FillRectangle(MbrushShade, MRect.Left - 1f, MRect.Top, MRect.Width + 2f, MRect.Height + 1);
						g.FillRectangle(MbrushShade, RightRect.Left, RightRect.Top, RightRect.Width, RightRect.Height + 1);
					
						g.DrawLine(new System.Drawing.Pen(shadeBrush), LeftRect.Left, LeftRect.Top, LeftRect.Left, LeftRect.Bottom);
						g.DrawLine(new System.Drawing.Pen(shadeBrush), RightRect.Right, RightRect.Top, RightRect.Right, RightRect.Bottom);
					
						rectx1 = LeftRect.Left + (LeftRect.Width / 2);
						rectx2 = LeftRect.Left + (LeftRect.Width / 2);
						recty = LeftRect.Top + (LeftRect.Height / 2);
					
						System.Drawing.Pen LegendLinePen = new System.Drawing.Pen(rectBrush, 1.75f); 
						g.DrawLine( LegendLinePen, rectx1 - 4.5f, recty, rectx2 + 4.5f, recty);
						LineSeries tmp = (LineSeries)YSeries[i];
						if(tmp.DrawPoints) {
							switch( tmp.Tick ) {
					
								case TickMark.Dot:
									g.FillEllipse(rectBrush, rectx2 - 2.5f, recty - 2.5f, 5, 5);
									break;	

								case TickMark.Plus:
									g.DrawLine( LegendLinePen , rectx2, recty - 3, rectx2, recty + 3);
									g.DrawLine( LegendLinePen, rectx2 - 3, recty, rectx2 + 3, recty);
									break;

								case TickMark.Cross:
									g.DrawLine( LegendLinePen, rectx2 - 3, recty - 3, rectx2 + 3, recty + 3);
									g.DrawLine( LegendLinePen, rectx2 + 3, recty - 3, rectx2 - 3, recty + 3);
									break;

								case TickMark.Triangle:
									float delta2 = 3.5f;
									System.Drawing.PointF tTop = new System.Drawing.PointF( rectx2, recty - delta2);
									System.Drawing.PointF tLeft = new System.Drawing.PointF( rectx2 - delta2, recty + delta2);
									System.Drawing.PointF tRight = new System.Drawing.PointF( rectx2 + delta2, recty + delta2);
									System.Drawing.PointF[] tTri = {tTop , tLeft , tRight};
									g.FillPolygon(rectBrush, tTri, System.Drawing.Drawing2D.FillMode.Winding);
									break;

								case TickMark.Square:
									g.FillRectangle(rectBrush, rectx2 - 2.25f, recty - 2.25f, 4.5f, 4.5f);
									break;

								case TickMark.Caret:
									g.DrawLine( LegendLinePen, rectx2 - 3, recty - 3, rectx2, recty);
									g.DrawLine( LegendLinePen, rectx2, recty, rectx2 + 3, recty - 3);
									break;

								default:
									g.FillEllipse(rectBrush, rectx2 - 2.5f, recty - 2.5f, 5, 5);
									break;
							}
						}
						
						string SeriesLegendString = ((LineSeries)YSeries[i]).Name;
						SeriesLegendString = SeriesLegendString + " [" + tmp.Scaling.ToString() + "/div";
						SeriesLegendString = SeriesLegendString + ",offset " + tmp.Offset.ToString() + "]";

						g.DrawString(SeriesLegendString, rectFont, shadeBrush, MRect, ChannelFormat);
					}

					BottomRect = new System.Drawing.RectangleF(LegendPositionRect.Left, LegendPositionRect.Top + (YS + 1) * rectLengths, 12, rectLengths);
					RightRect = new System.Drawing.RectangleF(LegendPositionRect.Right - 12, BottomRect.Top, 12, rectLengths);
					MRect = new System.Drawing.RectangleF(LegendPositionRect.Left + 12, LegendPositionRect.Top + (YS + 1) * rectLengths, LegendPositionRect.Width - 24, rectLengths);
					
					g.FillPie(MbrushShade, BottomRect.Left + 0.1f, BottomRect.Top - 11.9f, 23.8f, 23.8f, 90, 90);
					g.FillRectangle(MbrushShade, MRect.Left - 1f, MRect.Top, MRect.Width + 2f, MRect.Height);
					g.FillPie(MbrushShade, RightRect.Left - 11.9f, BottomRect.Top - 11.9f, 23.8f, 23.8f, 0, 90);
					
					g.DrawArc(new System.Drawing.Pen(shadeBrush), BottomRect.Left, BottomRect.Top - 12, 24, 24, 90, 90);
					g.DrawArc(new System.Drawing.Pen(shadeBrush), RightRect.Left - 12, RightRect.Top - 12, 24, 24, 0, 90);
					g.DrawLine(new System.Drawing.Pen(shadeBrush), BottomRect.Right, BottomRect.Bottom, RightRect.Left, RightRect.Bottom);
					
					break; // LegendPosition.SW

				case LegendPosition.SE:
					legendwidth = LegendSizeX;
					// Rows are 12 pixels apart, as in the other placements; this one uses an
					// 11-pixel font.
					legendheight = 12 * (YSeries.Count + 1);
					legendright = GraphExtent.X - 5;
					legendbottom = GraphOrigin.Y - 15 - 2.5f;
					legendtop = legendbottom - legendheight;
					// Right-anchored like NE and East, bottom-anchored like SW.
					LegendPositionRect = new System.Drawing.RectangleF(legendright - legendwidth, legendtop, legendwidth, legendheight);

					YS = YSeries.Count;

					rectFontSize = 11f;
					rectLengths = 12f;
					
					if( 12 * (YS + 2) > LegendPositionRect.Height) {
						LegendPositionRect.Height = 12 * (YS + 2);
					}
					if(LegendPositionRect.Top < GraphExtent.Y) {
						return;
					}
					if(LegendPositionRect.Width < 24) {
						return;
					}
					if(LegendPositionRect.Width + 5 > GraphExtent.X - GraphOrigin.X) {
						return;
					}

					rectFont = new System.Drawing.Font(System.Drawing.FontFamily.GenericSansSerif.Name, rectFontSize, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel);
					// With the 11 px row font the header font is 10.25 px.
					legBoldFont = new System.Drawing.Font(System.Drawing.FontFamily.GenericSansSerif.Name, rectFontSize - 0.75f, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Pixel);

					TopRect = new System.Drawing.RectangleF(LegendPositionRect.Left, LegendPositionRect.Top, 12, rectLengths);
					MRect = new System.Drawing.RectangleF(LegendPositionRect.Left + 12, LegendPositionRect.Top, LegendPositionRect.Width - 24, rectLengths);
					RightRect = new System.Drawing.RectangleF(LegendPositionRect.Right - 12, LegendPositionRect.Top, 12, rectLengths);
					
					if( (LegColor.R > 20) && (LegColor.G > 20) && (LegColor.B > 20) ) {
						HeaderFilling = new System.Drawing.SolidBrush( System.Drawing.Color.FromArgb(LegAlpha, LegColor.R - 20, LegColor.G - 20, LegColor.B - 20) );
					}
					else {
						HeaderFilling = MbrushShade;
					}

					g.FillPie(HeaderFilling, TopRect.Left + 0.1f, TopRect.Top + 0.1f, 23.8f, 23.8f, 180, 90);
					g.FillRectangle(HeaderFilling, MRect.Left - 1f, MRect.Top, MRect.Width + 2, MRect.Height + 1);
					g.FillPie(HeaderFilling, RightRect.Left - 11.9f, RightRect.Top + 0.1f, 23.8f, 23.8f, 270, 90);
					
					g.DrawString("Legend", legBoldFont, shadeBrush, MRect, LegendHeaderFormat);

					g.DrawArc(new System.Drawing.Pen(shadeBrush), TopRect.Left, TopRect.Top, 24, 24, 180, 90);
					g.DrawLine(new System.Drawing.Pen(shadeBrush), MRect.Location, RightRect.Location);
					g.DrawLine(new System.Drawing.Pen(shadeBrush), LegendPositionRect.Left, MRect.Bottom, LegendPositionRect.Right, MRect.Bottom);					
					g.DrawArc(new System.Drawing.Pen(shadeBrush), RightRect.Left - 12, RightRect.Top, 24, 24, 270, 90);

					for(i = 0; i < YS; i++) {
						LeftRect = new System.Drawing.RectangleF(LegendPositionRect.Left, LegendPositionRect.Top + (i + 1) * rectLengths, 12, rectLengths);
						RightRect = new System.Drawing.RectangleF(LegendPositionRect.Right - 12, LeftRect.Top, 12, rectLengths);
						MRect = new System.Drawing.RectangleF(LegendPositionRect.Left + 12, LegendPositionRect.Top + (i + 1) * rectLengths, LegendPositionRect.Width - 24, rectLengths);

						rectBrush = new System.Drawing.SolidBrush( System.Drawing.Color.FromArgb(LegAlpha, ((LineSeries)YSeries[i]).Color.R, ((LineSeries)YSeries[i]).Color.G, ((LineSeries)YSeries[i]).Color.B) ); 
						
						g.FillRectangle(MbrushShade, LeftRect.Left, LeftRect.Top, LeftRect.Width, LeftRect.Height + 1);
						g.FillRectangle(MbrushShade, MRect.Left - 1f, MRect.Top, MRect.Width + 2, MRect.Height + 1);
						g.FillRectangle(MbrushShade, RightRect.Left, RightRect.Top, RightRect.Width, RightRect.Height + 1);
					
						g.DrawLine(new System.Drawing.Pen(shadeBrush), LeftRect.Left, LeftRect.Top, LeftRect.Left, LeftRect.Bottom);
						g.DrawLine(new System.Drawing.Pen(shadeBrush), RightRect.Right, RightRect.Top, RightRect.Right, RightRect.Bottom);
					
						rectx1 = LeftRect.Left + (LeftRect.Width / 2);
						rectx2 = LeftRect.Left + (LeftRect.Width / 2);
						recty = LeftRect.Top + (LeftRect.Height / 2);
					
						System.Drawing.Pen LegendLinePen = new System.Drawing.Pen(rectBrush, 1.75f); 
						g.DrawLine( LegendLinePen, rectx1 - 4.5f, recty, rectx2 + 4.5f, recty);
						LineSeries tmp = (LineSeries)YSeries[i];
						if(tmp.DrawPoints) {
							switch( tmp.Tick ) {
					
								case TickMark.Dot:
									g.FillEllipse(rectBrush, rectx2 - 2.5f, recty - 2.5f, 5, 5);
									break;	

								case TickMark.Plus:
									g.DrawLine( LegendLinePen , rectx2, recty - 3, rectx2, recty + 3);
									g.DrawLine( LegendLinePen, rectx2 - 3, recty, rectx2 + 3, recty);
									break;

								case TickMark.Cross:
									g.DrawLine( LegendLinePen, rectx2 - 3, recty - 3, rectx2 + 3, recty + 3);
									g.DrawLine( LegendLinePen, rectx2 + 3, recty - 3, rectx2 - 3, recty + 3);
									break;

								case TickMark.Triangle:
									float delta2 = 3.5f;
									System.Drawing.PointF tTop = new System.Drawing.PointF( rectx2, recty - delta2);
									System.Drawing.PointF tLeft = new System.Drawing.PointF( rectx2 - delta2, recty + delta2);
									System.Drawing.PointF tRight = new System.Drawing.PointF( rectx2 + delta2, recty + delta2);
									System.Drawing.PointF[] tTri = {tTop , tLeft , tRight};
									g.FillPolygon(rectBrush, tTri, System.Drawing.Drawing2D.FillMode.Winding);
									break;

								case TickMark.Square:
									g.FillRectangle(rectBrush, rectx2 - 2.25f, recty - 2.25f, 4.5f, 4.5f);
									break;

								case TickMark.Caret:
									g.DrawLine( LegendLinePen, rectx2 - 3, recty - 3, rectx2, recty);
									g.DrawLine( LegendLinePen, rectx2, recty, rectx2 + 3, recty - 3);
									break;

								default:
									g.FillEllipse(rectBrush, rectx2 - 2.5f, recty - 2.5f, 5, 5);
									break;
							}
						}
						
						string SeriesLegendString = ((LineSeries)YSeries[i]).Name;
						SeriesLegendString = SeriesLegendString + " [" + tmp.Scaling.ToString() + "/div";
						SeriesLegendString = SeriesLegendString + ",offset " + tmp.Offset.ToString() + "]";

						// The wider 11 px row font fills the middle cell sooner, so long names
						// reach the ellipsis earlier than in other placements.
						g.DrawString(SeriesLegendString, rectFont, shadeBrush, MRect, ChannelFormat);
					}

					BottomRect = new System.Drawing.RectangleF(LegendPositionRect.Left, LegendPositionRect.Top + (YS + 1) * rectLengths, 12, rectLengths);
					RightRect = new System.Drawing.RectangleF(LegendPositionRect.Right - 12, BottomRect.Top, 12, rectLengths);
					MRect = new System.Drawing.RectangleF(LegendPositionRect.Left + 12, LegendPositionRect.Top + (YS + 1) * rectLengths, LegendPositionRect.Width - 24, rectLengths);
					
					g.FillPie(MbrushShade, BottomRect.Left + 0.1f, BottomRect.Top - 11.9f, 23.8f, 23.8f, 90, 90);
					g.FillRectangle(MbrushShade, MRect.Left - 1f, MRect.Top, MRect.Width + 2f, MRect.Height);
					g.FillPie(MbrushShade, RightRect.Left - 11.9f, BottomRect.Top - 11.9f, 23.8f, 23.8f, 0, 90);
					
					g.DrawArc(new System.Drawing.Pen(shadeBrush), BottomRect.Left, BottomRect.Top - 12, 24, 24, 90, 90);
					g.DrawArc(new System.Drawing.Pen(shadeBrush), RightRect.Left - 12, RightRect.Top - 12, 24, 24, 0, 90);
					g.DrawLine(new System.Drawing.Pen(shadeBrush), BottomRect.Right, BottomRect.Bottom, RightRect.Left, RightRect.Bottom);
					
					break; // LegendPosition.SE

				case LegendPosition.South:
					legendwidth = LegendSizeX;
					legendheight = 12 * (YSeries.Count + 1);
					// Centred across the plot like North but bottom-anchored like SW; its width
					// check counts the 5 px inset that North's leaves out.
					legendcenterX = ( (GraphExtent.X - GraphOrigin.X) - legendwidth) / 2 + GraphOrigin.X;
					legendbottom = GraphOrigin.Y - 15 - 2.5f;
					legendtop = legendbottom - legendheight;
					LegendPositionRect = new System.Drawing.RectangleF(legendcenterX, legendtop, legendwidth, legendheight);

					YS = YSeries.Count;

					rectFontSize = 10f;
					rectLengths = 12f;
					
					if( 12 * (YS + 2) > LegendPositionRect.Height) {
						LegendPositionRect.Height = 12 * (YS + 2);
					}
					if(LegendPositionRect.Top < GraphExtent.Y) {
						return;
					}
					if(LegendPositionRect.Width < 24) {
						return;
					}
					if(LegendPositionRect.Width + 5 > GraphExtent.X - GraphOrigin.X) {
						return;
					}

					rectFont = new System.Drawing.Font(System.Drawing.FontFamily.GenericSansSerif.Name, rectFontSize, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel);
					legBoldFont = new System.Drawing.Font(System.Drawing.FontFamily.GenericSansSerif.Name, rectFontSize - 0.75f, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Pixel);

					TopRect = new System.Drawing.RectangleF(LegendPositionRect.Left, LegendPositionRect.Top, 12, rectLengths);
					MRect = new System.Drawing.RectangleF(LegendPositionRect.Left + 12, LegendPositionRect.Top, LegendPositionRect.Width - 24, rectLengths);
					RightRect = new System.Drawing.RectangleF(LegendPositionRect.Right - 12, LegendPositionRect.Top, 12, rectLengths);
					
					if( (LegColor.R > 20) && (LegColor.G > 20) && (LegColor.B > 20) ) {
						HeaderFilling = new System.Drawing.SolidBrush( System.Drawing.Color.FromArgb(LegAlpha, LegColor.R - 20, LegColor.G - 20, LegColor.B - 20) );
					}
					else {
						HeaderFilling = MbrushShade;
					}

					g.FillPie(HeaderFilling, TopRect.Left + 0.1f, TopRect.Top + 0.1f, 23.8f, 23.8f, 180, 90);
					g.FillRectangle(HeaderFilling, MRect.Left - 1f, MRect.Top, MRect.Width + 2, MRect.Height + 1);
					g.FillPie(HeaderFilling, RightRect.Left - 11.9f, RightRect.Top + 0.1f, 23.8f, 23.8f, 270, 90);
					
					g.DrawString("Legend", legBoldFont, shadeBrush, MRect, LegendHeaderFormat);

					g.DrawArc(new System.Drawing.Pen(shadeBrush), TopRect.Left, TopRect.Top, 24, 24, 180, 90);
					g.DrawLine(new System.Drawing.Pen(shadeBrush), MRect.Location, RightRect.Location);
					g.DrawLine(new System.Drawing.Pen(shadeBrush), LegendPositionRect.Left, MRect.Bottom, LegendPositionRect.Right, MRect.Bottom);					
					g.DrawArc(new System.Drawing.Pen(shadeBrush), RightRect.Left - 12, RightRect.Top, 24, 24, 270, 90);


					for(i = 0; i < YS; i++) {
						LeftRect = new System.Drawing.RectangleF(LegendPositionRect.Left, LegendPositionRect.Top + (i + 1) * rectLengths, 12, rectLengths);
						RightRect = new System.Drawing.RectangleF(LegendPositionRect.Right - 12, LeftRect.Top, 12, rectLengths);
						MRect = new System.Drawing.RectangleF(LegendPositionRect.Left + 12, LegendPositionRect.Top + (i + 1) * rectLengths, LegendPositionRect.Width - 24, rectLengths);

						rectBrush = new System.Drawing.SolidBrush( System.Drawing.Color.FromArgb(LegAlpha, ((LineSeries)YSeries[i]).Color.R, ((LineSeries)YSeries[i]).Color.G, ((LineSeries)YSeries[i]).Color.B) );
						
						g.FillRectangle(MbrushShade, LeftRect.Left, LeftRect.Top, LeftRect.Width, LeftRect.Height + 1);
						g.FillRectangle(MbrushShade, MRect.Left - 1f, MRect.Top, MRect.Width + 2, MRect.Height + 1);
						g.FillRectangle(MbrushShade, RightRect.Left, RightRect.Top, RightRect.Width, RightRect.Height + 1);
					
						g.DrawLine(new System.Drawing.Pen(shadeBrush), LeftRect.Left, LeftRect.Top, LeftRect.Left, LeftRect.Bottom);
						g.DrawLine(new System.Drawing.Pen(shadeBrush), RightRect.Right, RightRect.Top, RightRect.Right, RightRect.Bottom);
					
						rectx1 = LeftRect.Left + (LeftRect.Width / 2);
						rectx2 = LeftRect.Left + (LeftRect.Width / 2);
						recty = LeftRect.Top + (LeftRect.Height / 2);
					
						System.Drawing.Pen LegendLinePen = new System.Drawing.Pen(rectBrush, 1.75f); 
						g.DrawLine( LegendLinePen, rectx1 - 4.5f, recty, rectx2 + 4.5f, recty);
						LineSeries tmp = (LineSeries)YSeries[i];
						if(tmp.DrawPoints) {
							switch( tmp.Tick ) {
					
								case TickMark.Dot:
									g.FillEllipse(rectBrush, rectx2 - 2.5f, recty - 2.5f, 5, 5);
									break;	

								case TickMark.Plus:
									g.DrawLine( LegendLinePen , rectx2, recty - 3, rectx2, recty + 3);
									g.DrawLine( LegendLinePen, rectx2 - 3, recty, rectx2 + 3, recty);
									break;

								case TickMark.Cross:
									g.DrawLine( LegendLinePen, rectx2 - 3, recty - 3, rectx2 + 3, recty + 3);
									g.DrawLine( LegendLinePen, rectx2 + 3, recty - 3, rectx2 - 3, recty + 3);
									break;

								case TickMark.Triangle:
									float delta2 = 3.5f;
									System.Drawing.PointF tTop = new System.Drawing.PointF( rectx2, recty - delta2);
									System.Drawing.PointF tLeft = new System.Drawing.PointF( rectx2 - delta2, recty + delta2);
									System.Drawing.PointF tRight = new System.Drawing.PointF( rectx2 + delta2, recty + delta2);
									System.Drawing.PointF[] tTri = {tTop , tLeft , tRight};
									g.FillPolygon(rectBrush, tTri, System.Drawing.Drawing2D.FillMode.Winding);
									break;

								case TickMark.Square:
									g.FillRectangle(rectBrush, rectx2 - 2.25f, recty - 2.25f, 4.5f, 4.5f);
									break;

								case TickMark.Caret:
									g.DrawLine( LegendLinePen, rectx2 - 3, recty - 3, rectx2, recty);
									g.DrawLine( LegendLinePen, rectx2, recty, rectx2 + 3, recty - 3);
									break;

								default:
									g.FillEllipse(rectBrush, rectx2 - 2.5f, recty - 2.5f, 5, 5);
									break;
							}
						}
						
						string SeriesLegendString = ((LineSeries)YSeries[i]).Name;
						SeriesLegendString = SeriesLegendString + " [" + tmp.Scaling.ToString() + "/div";
						SeriesLegendString = SeriesLegendString + ",offset " + tmp.Offset.ToString() + "]";
						
						g.DrawString(SeriesLegendString, rectFont, shadeBrush, MRect, ChannelFormat);
					}

					BottomRect = new System.Drawing.RectangleF(LegendPositionRect.Left, LegendPositionRect.Top + (YS + 1) * rectLengths, 12, rectLengths);
					RightRect = new System.Drawing.RectangleF(LegendPositionRect.Right - 12, BottomRect.Top, 12, rectLengths);
					MRect = new System.Drawing.RectangleF(LegendPositionRect.Left + 12, LegendPositionRect.Top + (YS + 1) * rectLengths, LegendPositionRect.Width - 24, rectLengths);
					
					g.FillPie(MbrushShade, BottomRect.Left + 0.1f, BottomRect.Top - 11.9f, 23.8f, 23.8f, 90, 90);
					g.FillRectangle(MbrushShade, MRect.Left - 1f, MRect.Top, MRect.Width + 2f, MRect.Height);
					g.FillPie(MbrushShade, RightRect.Left - 11.9f, BottomRect.Top - 11.9f, 23.8f, 23.8f, 0, 90);
					
					g.DrawArc(new System.Drawing.Pen(shadeBrush), BottomRect.Left, BottomRect.Top - 12, 24, 24, 90, 90);
					g.DrawArc(new System.Drawing.Pen(shadeBrush), RightRect.Left - 12, RightRect.Top - 12, 24, 24, 0, 90);
					g.DrawLine(new System.Drawing.Pen(shadeBrush), BottomRect.Right, BottomRect.Bottom, RightRect.Left, RightRect.Bottom);
					
					break; // LegendPosition.South
			}
		}
	}
}
