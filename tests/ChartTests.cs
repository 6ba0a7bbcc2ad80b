using System.Drawing;
using EllaNex.EvvinexCharts;
using Xunit;

namespace tests
{
	// The chart library (002) as the chart window uses it.
	public class ChartTests
	{
		// Drawn range -1..1 as the chart window sets it; series 0 spans -10..370, series 1 -60..20.
		static TwoDLineGraph TwoSeries()
		{
			TwoDLineGraph g = new TwoDLineGraph();
			g.AddSeries("a", Color.Red, 1.5f, false, false, TickMark.Undefined, new double[] { -10, 370, 5 });
			g.AddSeries("b", Color.Blue, 1.5f, false, false, TickMark.Undefined, new double[] { 20, -60, 0 });
			return g;
		}

		/// <summary>
		/// Only the scale is returned. GetScaling also fills the offset and type and returns 1 for
		/// an existing series.
		/// </summary>
		static double Scale(TwoDLineGraph g, int index)
		{
			double scale = 0, offset = 0;
			int type = 0;
			g.GetScaling(index, ref scale, ref offset, ref type);
			return scale;
		}

		// Type 3: true extrema 370 -> 370 / 5 = 74 per division -> 100. Type 2: the band's own
		// -60 -> 12 per division -> 20.
		[Theory]
		[InlineData(3, 100)]
		[InlineData(2, 20)]
		public void SetScalingPicksOneTwoFiveStep(int type, double expected)
		{
			TwoDLineGraph g = TwoSeries();
			g.SetScaling(1, 1, 0, type);
			Assert.Equal(expected, Scale(g, 1));
		}

		[Theory]
		[InlineData(0)]
		[InlineData(1)]
		public void SetScalingKeepsGivenScaleForOffsetAndGain(int type)
		{
			TwoDLineGraph g = TwoSeries();
			g.SetScaling(1, 7.5, 3, type);
			double scale = 0, offset = 0;
			int got = -1;
			Assert.Equal(1, g.GetScaling(1, ref scale, ref offset, ref got));
			Assert.Equal(new double[] { 7.5, 3, type }, new double[] { scale, offset, got });
		}

		[Fact]
		public void SetScalingWithoutSeriesChangesNothing()
		{
			TwoDLineGraph g = TwoSeries();
			g.SetScaling(2, 50, 3, 3);
			// A scaling call for series 2, which does not exist, leaves both series at the default
			// scale 1.
			Assert.Equal(1, Scale(g, 0));
			Assert.Equal(1, Scale(g, 1));
		}

		[Fact]
		public void AddSeriesFirstSetsTrueRangeLaterOnlyWidens()
		{
			TwoDLineGraph g = TwoSeries();
			// The true range spans both series: 370 from series 0 and -60 from series 1.
			Assert.Equal(370, g.MaxYDraw_true);
			Assert.Equal(-60, g.MinYDraw_true);
			// Once the series are removed, the next series added sets the true range afresh to its
			// own 1..5.
			g.RemoveSeries();
			g.AddSeries("c", Color.Green, 1f, false, false, TickMark.Dot, new double[] { 1, 5 });
			Assert.Equal(5, g.MaxYDraw_true);
			Assert.Equal(1, g.MinYDraw_true);
		}

		static Bitmap Print(bool legend)
		{
			LineChart c = new LineChart();
			c.DrawLegend = legend;
			c.DrawGrid = true;
			c.SetXValues(new double[] { 0, 1, 2, 3, 4, 5 });
			c.SetYMinMax(-1, 1);
			c.LegendSizeX = 250;
			c.LegPosition = LegendPosition.right;
			c.AddSeries("red", Color.Red, 1.55f, true, true, TickMark.Outside, new double[] { 0, 30, 60, 20, -40, -10 });
			// The literal 0 converts to the TickMark enum.
			c.AddSeries("blue", Color.Blue, 1.5f, false, false, 0, new double[] { 5, -5, 5, -5, 5, -5 });
			c.SetScaling(0, 1, 0, 3);
			c.SetScaling(1, 1, 0, 3);
			Bitmap b = new Bitmap(600, 400);
			using (Graphics g = Graphics.FromImage(b))
				c.Print(g);
			return b;
		}

		static int Count(Bitmap b, Color color)
		{
			// Colors are compared by ARGB, because Color equality also compares the name, and a
			// pixel read back is never a named color.
			return App.Count(b, c => c.ToArgb() == color.ToArgb());
		}

		[Fact]
		public void PrintDrawsSeriesInTheirColoursAndLegend()
		{
			Bitmap with = Print(true), without = Print(false);
			Assert.True(Count(with, Color.Red) > 50);
			Assert.True(Count(with, Color.Blue) > 50);
			// The legend is drawn in the legend colour, which nothing else uses.
			Assert.True(Count(with, Color.LightYellow) > 1000);
			Assert.Equal(0, Count(without, Color.LightYellow));
		}
	}
}
