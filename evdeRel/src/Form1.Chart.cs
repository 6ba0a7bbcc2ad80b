/*
 * Reads up to three configured channels from the device through sd, one sample at a time, and
 * draws them in two views of the MultiView window: the lineChart1 control and the ZedGraph pane of
 * lineChart2. ChartPreview and ChartRefresh follow the same path: take eventLock, write 0 to
 * register 249 (marked as the chart stop), build the time array through ChartGenerateXAxis, read
 * registers 251 to 253 for each point, rebuild both views' axes and series, then release the lock.
 * ChartGenerateXAxis takes its full point count from ChartGetnPoints and its grid values from
 * ChartGetnXAxis, which reads XAxisValues.xml. The same time-base index and trigger point must
 * therefore reach all three methods, and every setting is read fresh from the Ini getters on each
 * call.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Security.Cryptography;
using System.Data.Common;
using System.Xml.Serialization;
using ASCIIEncoding = System.Text.ASCIIEncoding;

using driveLibUart;

using Microsoft.VisualC;

using EllaNex;
using EllaNex.EvvinexCharts;
using ZedGraph;
using Microsoft.Win32;



namespace evdeRel
{
    public partial class Form1 : Form
    {
        /// <summary>
        /// Downsampled preview: before its three reads, each point writes the sample position i *
        /// downsample to register 249, so the device is stepped through the capture rather than
        /// read point after point.
        /// </summary>
        public void ChartPreview(System.Object sender, System.EventArgs e)
        {
            int iFast;
            int Timebase;
            int trig_point;
            string p;
            double tscale;
            float[] axis;

            PointPairList listSet1 = new PointPairList();
            PointPairList listSet2 = new PointPairList();
            PointPairList listSet3 = new PointPairList();

            // Application.DoEvents in the read loop can dispatch another click while a run is
            // active; this guard, shared with ChartRefresh, makes that call return at once instead
            // of starting a second, interleaved read.
            if (eventLock == 1)
                return;

            eventLock = 1;
            
            statusBarPanel1.Text = GetIniString("WAIT_TRIGGER", "CHART",3);
            menuItem21_Click(sender, null);

            // CHART_Preview_downsample must not be zero because it divides the point count. The
            // division is integer: time base 4 gives 400 points, and a downsample of 4 leaves 100.
            int downsample = GetIniParamI("CHART_Preview_downsample");
            int nPoints = ChartGetnPoints(GetIniParamI("CHART_Time_base"));
            byte[] ch = new byte[3];
            ch[0] = (byte)GetIniParamI("CHARTChannel1");
            ch[1] = (byte)GetIniParamI("CHARTChannel2");
            ch[2] = (byte)GetIniParamI("CHARTChannel3");
            
            nPoints = nPoints / (downsample);

            sd.Write(249, 0x0000, 1, 0); //STOP CHART!!

            progressBar1.Maximum = nPoints;
            progressBar1.Value = 0;
            progressBar1.Visible = true;

            // The arrays hold nPoints + 1 entries because the read loop and ChartGenerateXAxis
            // both run from 0 to nPoints inclusive.
            double[] xtemp = new double[nPoints + 1];
            double[] ytemp1 = new double[nPoints + 1];
            double[] ytemp2 = new double[nPoints + 1];
            double[] ytemp3 = new double[nPoints + 1];

            // tscale is 2^Timebase * 62.5 / 1000; for example, Timebase 3 gives 8 * 62.5 / 1000 =
            // 0.5. From index 10 the shift uses Timebase + 1, so index 9 gives 32 and index 10
            // gives 128. lineChart1.time_scale receives the same shifted index.
            Timebase = GetIniParamI("CHART_Time_base");
            if (Timebase >= 10)
            {
                tscale = ((1 << (Timebase + 1)) * 62.5) / 1000.0;
                MultiView.lineChart1.time_scale = (Timebase + 1);
            }
            else
            {
                tscale = ((1 << Timebase) * 62.5) / 1000.0;
                MultiView.lineChart1.time_scale = Timebase;
            }

            trig_point = GetIniParamI("CHART_Triger_point");
            MultiView.lineChart1.time_offset = trig_point;
            // xtemp is filled in place with one time per point. The returned grid values are used
            // later to set the X scale of the lineChart2 pane.
            axis = ChartGenerateXAxis(ref xtemp, tscale, Timebase, trig_point, nPoints, downsample);

            for (int i = 0; i <= nPoints; i++)
            {
                // With downsample 4, loop index 25 selects sample position 100.
                sd.Write(249, (i) * downsample, 1, 0);

                // The bar's Maximum is nPoints while the loop runs nPoints + 1 times;
                // ProgressBar.Increment stops at Maximum, so the last step has no visible effect.
                progressBar1.Increment(1);
                progressBar1_Check();
                Application.DoEvents();

                // Each read returns its value through the ref argument. The names cross over:
                // channel 1 (ch[0]) goes into ytemp2 and listSet1, channel 2 into ytemp1 and
                // listSet2, and channel 3 into ytemp3 and listSet3.
                iFast = 0;
                sd.Read(251, ref iFast, ch[0], 0);
                ytemp2[i] = iFast;
                sd.Read(252, ref iFast, ch[1], 0);
                ytemp1[i] = iFast;
                sd.Read(253, ref iFast, ch[2], 0);
                ytemp3[i] = iFast;
                m_activity_indicator = 1;

                ytemp2[i] = ytemp2[i];
                ytemp1[i] = ytemp1[i];
                ytemp3[i] = ytemp3[i];
                listSet1.Add(xtemp[i], ytemp2[i]);
                listSet2.Add(xtemp[i], ytemp1[i]);
                listSet3.Add(xtemp[i], ytemp3[i]);

                // Check to see if the MultiView exists. If the App has been closed then exit
                if (MultiView == null)
                {
                    // The lock must be released on this early exit, or every later chart command
                    // would return at the guard.
                    progressBar1.Value = 0;
                    progressBar1_Check();
                    eventLock = 0;
                    return;
                }
            }

            // The offset is added after the point lists were filled. PointPairList kept its own
            // copies of the doubles, so only the arrays given to lineChart1 carry the offset, and
            // the ZedGraph curves keep the raw first sample.
            ytemp2[0] = ytemp2[0] + 0.00001;
            ytemp1[0] = ytemp1[0] + 0.00001;
            ytemp3[0] = ytemp3[0] + 0.00001;
            progressBar1.Value = 0;
            progressBar1_Check();

            // Setup the 2nd axis on the 2nd display
            LineItem myCurve;
            GraphPane pane = MultiView.lineChart2.GraphPane;

            // Clearing all three lists removes the previous run's curves and axes, so each call
            // rebuilds the pane from scratch and the axis indexes set below start at 0.
            pane.CurveList.Clear();
            pane.YAxisList.Clear();
            pane.Y2AxisList.Clear();

            // Setup the X Axis
            pane.XAxis.MajorGrid.IsVisible = true;
            pane.XAxis.Title.Text = GetIniString("Time_Axis_label",  "CHART");
            // Min and Max come from the first and last grid values and the major step from the
            // first gap, so at least two values are needed. The ten zeros that ChartGetnXAxis
            // returns on failure set all three to 0. Assigning these ZedGraph scale values turns
            // off their auto range, so the later AxisChange keeps them.
            pane.XAxis.Scale.Min = axis[0];
            pane.XAxis.Scale.Max = axis[axis.Length - 1];
            pane.XAxis.Scale.MajorStep = axis[1] - axis[0];

            // Setup the left hand Y axis
            YAxis yAxis1 = new YAxis("Axis 1");
            // After the clear, this axis is YAxisList[0], which is what pane.YAxis returns below.
            pane.YAxisList.Add(yAxis1);

            pane.YAxis.MajorTic.IsOpposite = false;
            pane.YAxis.MinorTic.IsOpposite = false;
            pane.YAxis.MajorGrid.IsZeroLine = false;
            pane.YAxis.MajorGrid.IsVisible = true;
            pane.YAxis.Scale.Align = AlignP.Inside;
            pane.YAxis.Title.Text = "Axis 1";
            pane.YAxis.Title.IsVisible = true;

            // Setup the 2nd Y2 axis
            Y2Axis tempAxis = new Y2Axis("Axis 2");
            // tempAxis becomes Y2AxisList[0] and tempAxis3 becomes Y2AxisList[1]; the channel 2
            // and channel 3 curves are bound to them further down through YAxisIndex 0 and 1.
            pane.Y2AxisList.Add(tempAxis);

            tempAxis.MajorTic.IsInside = false;
            tempAxis.MinorTic.IsInside = false;
            tempAxis.MajorTic.IsOpposite = false;
            tempAxis.MinorTic.IsOpposite = false;
            tempAxis.MajorGrid.IsZeroLine = false;
            tempAxis.MajorGrid.IsVisible = false;
            tempAxis.MinorGrid.IsVisible = false;
            tempAxis.Scale.Align = AlignP.Inside;
            tempAxis.IsVisible = true;

            // Setup the 3rd Y2 axis
            Y2Axis tempAxis3 = new Y2Axis("Axis 3");
            pane.Y2AxisList.Add(tempAxis3);

            tempAxis3.MajorTic.IsInside = false;
            tempAxis3.MinorTic.IsInside = false;
            tempAxis3.MajorTic.IsOpposite = false;
            tempAxis3.MinorTic.IsOpposite = false;
            tempAxis3.MajorGrid.IsZeroLine = false;
            tempAxis3.MajorGrid.IsVisible = false;
            tempAxis3.MinorGrid.IsVisible = false;
            tempAxis3.Scale.Align = AlignP.Inside;
            tempAxis3.IsVisible = true;

            //Set Background
            pane.Chart.Fill = new Fill(MultiView.BackColor);
            MultiView.lineChart2.MasterPane.Fill = new Fill(MultiView.BackColor);
            pane.Fill = new Fill(MultiView.BackColor);

            // lineChart1 is emptied and given the same time array as the pane. Its Y range starts
            // at -1 to 1 until ChartAutoscale runs.
            MultiView.lineChart1.RemoveSeries();
            MultiView.lineChart1.SetXValues(xtemp);
            MultiView.lineChart1.XLabel = "Time[ms]";
            MultiView.lineChart1.SetYMinMax(-1.0, 1.0);
            MultiView.lineChart1.LegendSizeX = 250;
            MultiView.lineChart1.LegendAlpha = 170;
            MultiView.lineChart1.LegPosition = LegendPosition.TopRight;
            // GetIniParamSS gives the parameter name, used for the label and for the unit lookup.
            // GetIniParamI gives the channel number, which picks the label prefix. A name starting
            // with _OFF adds nothing to either view.
            p = GetIniParamSS("CHARTChannel1");
            int ch_num = GetIniParamI("CHARTChannel1");
            string ch_unit;
            if (!p.StartsWith("_OFF"))
            {
                ch_unit = GetParaMeterUnit(GetParamNumber(p));
                string axis_string;
                // Channel numbers 1 to 3 pick the matching prefix. Any other number gives an empty
                // prefix, so the label starts with a space.
                switch (ch_num)
                {
                    case 1: axis_string = m_axis1_string; break;
                    case 2: axis_string = m_axis2_string; break;
                    case 3: axis_string = m_axis3_string; break;
                    default: axis_string = ""; break;
                }

                // The two views use different colours: lineChart1 draws channels 1, 2 and 3 in
                // blue, red and green, while the pane uses red, green and blue.
                MultiView.lineChart1.AddSeries(axis_string + " " + p + "[" + ch_unit + "]", System.Drawing.Color.Blue, 1.55f, true, true, TickMark.Undefined, ytemp2);
                // The curve label has no unit; the unit appears only in the axis title.
                myCurve = pane.AddCurve(axis_string + " " + p, listSet1, Color.Red, SymbolType.Circle);
                myCurve.Symbol.Size = chart_point_size;
                myCurve.Symbol.Fill = new Fill(Color.Red);
                pane.YAxis.Title.Text = axis_string + " " + p + "[" + ch_unit + "]";
            }
            p = GetIniParamSS("CHARTChannel2");
            ch_num = GetIniParamI("CHARTChannel2");
            if (!p.StartsWith("_OFF"))
            {
                ch_unit = GetParaMeterUnit(GetParamNumber(p));
                string axis_string;
                switch (ch_num)
                {
                    case 1: axis_string = m_axis1_string; break;
                    case 2: axis_string = m_axis2_string; break;
                    case 3: axis_string = m_axis3_string; break;
                    default: axis_string = ""; break;
                }
                MultiView.lineChart1.AddSeries(axis_string + " " + p + "[" + ch_unit + "]", System.Drawing.Color.Red, 1.55f, true, true, TickMark.Outside, ytemp1);
                myCurve = pane.AddCurve(axis_string + " " + p, listSet2, Color.Green, SymbolType.Circle);
                myCurve.Symbol.Size = chart_point_size;
                myCurve.Symbol.Fill = new Fill(Color.Green);
                tempAxis.Title.Text = axis_string + " " + p + "[" + ch_unit + "]";
                // IsY2Axis moves the curve off the left axis, and YAxisIndex picks within
                // Y2AxisList: 0 here binds channel 2 to tempAxis, and channel 3 below uses 1 for
                // tempAxis3.
                myCurve.IsY2Axis = true;
                myCurve.YAxisIndex = 0;
            }

            p = GetIniParamSS("CHARTChannel3");
            ch_num = GetIniParamI("CHARTChannel3");
            if (!p.StartsWith("_OFF"))
            {
                ch_unit = GetParaMeterUnit(GetParamNumber(p));
                string axis_string;
                switch (ch_num)
                {
                    case 1: axis_string = m_axis1_string; break;
                    case 2: axis_string = m_axis2_string; break;
                    case 3: axis_string = m_axis3_string; break;
                    default: axis_string = ""; break;
                }
                MultiView.lineChart1.AddSeries(axis_string + " " + p + "[" + ch_unit + "]", System.Drawing.Color.Green, 1.55f, true, true, TickMark.Undefined, ytemp3);
                myCurve = pane.AddCurve(axis_string + " " + p, listSet3, Color.Blue, SymbolType.Circle);
                myCurve.Symbol.Size = chart_point_size;
                myCurve.Symbol.Fill = new Fill(Color.Blue);
                tempAxis3.Title.Text = axis_string + " " + p + "[" + ch_unit + "]";
                myCurve.IsY2Axis = true;
                myCurve.YAxisIndex = 1;
            }

            MultiView.lineChart1.SetScaling(0, 1, 0, 3);
            MultiView.lineChart1.SetScaling(1, 1, 0, 3);
            MultiView.lineChart1.SetScaling(2, 1, 0, 3);

            // Any exception during autoscaling, redrawing or the check box handlers is swallowed.
            // The lock is cleared in both paths, and the status text is still restored.
            try
            {
                MultiView.ChartAutoscale();
                MultiView.lineChart2.AxisChange();
                MultiView.lineChart2.Update();
                MultiView.lineChart2.Refresh();
                MultiView.lineChart1.Refresh();
                // The chart window's check box handlers run with this call's sender and arguments,
                // after all curves exist, so they act on the new series.
                MultiView.chart_checkBox1_CheckedChanged(sender, e);
                MultiView.chart_checkBox2_CheckedChanged(sender, e);
                MultiView.chart_checkBox3_CheckedChanged(sender, e);
            }
            catch (Exception)
            {
                eventLock = 0;
            }
            eventLock = 0;
            // The wait message set at the start is replaced by the status entry selected with 1 +
            // IsOffline.
            statusBarPanel1.Text = GetIniString("statusBarPanel1", "STATUS_BAR", (1 + IsOffline));
        }

		/// <summary>
		/// Generate the time axis for the chart plot
		/// </summary>
		/// <param name="x"> x axis time baseline array</param>
		/// <param name="time_base">adc time base period in ms</param>
		/// <param name="timeindex"> chart timeline in the UI</param>
		/// <param name="trig_point"> chart location of the trigger</param>
		/// <param name="nPoints"> chart number of points in the plot</param>
		/// <param name="downsample"> chart downsample</param>
		/// <returns> x axis scale</returns>
public float[] ChartGenerateXAxis(ref double[] x, double time_base, int timeindex, int trig_point, int nPoints, int downsample)
		{
			// The time array starts at the first grid value and advances by time_base * step per
			// point. step is the full count divided by the requested count, in integer division:
			// 400 full points with nPoints 100 give step 4, and with time_base 1.0 each point lies
			// 4.0 after the previous one.
			int i, n_values, step;
            double xmin;
			n_values = ChartGetnPoints(timeindex);		// Retrun number of points per time base(this number is a DSAPIC limitation) USER!
			float[] xScale = ChartGetnXAxis(timeindex, trig_point);
			// nPoints must not be zero. If nPoints exceeds the full count, step becomes 0 and
			// every entry equals xScale[0].
			step = n_values / nPoints;
			xmin = xScale[0];
			i=0;
			// x needs at least nPoints + 1 entries, since the last index written is nPoints.
			for(; i <= nPoints; i++)
			{
				x[i] = xmin;
				xmin = xmin + (time_base * step);
			}
			return(xScale);
		}

	/// <summary>
	/// Chart array length cant exceed xXAxisColumns
	/// </summary>
	/// <param name="TimeBase"></param>
	/// <returns>Number of points in the array</returns>
		public int ChartGetnPoints(int TimeBase)
		{
			int n_pts;

			// The counts are 512 for index 0, 320 for 1 to 3, 400 for 4 to 6, 500 for 7 to 9, 312
			// for 10 to 12 and 390 for 13. Any other index, including a negative one, falls to
			// 500. ChartPreview divides this count by its downsample; ChartRefresh reads all of
			// it.
			switch(TimeBase)
			{
				case 0:
					n_pts = 512;
					break;
				case 1:
					n_pts = 320;
					break;
				case 2:
					n_pts = 320;
					break;
				case 3:
					n_pts = 320;
					break;
				case 4:
					n_pts = 400;
					break;
				case 5:
					n_pts = 400;
					break;
				case 6:
					n_pts = 400;
					break;
				case 7:
					n_pts = 500;
					break;
				case 8:
					n_pts = 500;
					break;
				case 9:
					n_pts = 500;
					break;
				case 10:
					n_pts = 312;
					break;
				case 11:
					n_pts = 312;
					break;
				case 12:
					n_pts = 312;
					break;
				case 13:
					n_pts = 390;
					break;
				default:
					n_pts = 500;
					break;
			}
			return(n_pts);
		}


	/// <summary>
	/// Looks up the grid values for a time-base index and trigger point in XAxisValues.xml under
	/// the working directory. If the file cannot be read, has no rows or no row matches, it
	/// returns ten zeros.
	/// </summary>
	public float[] ChartGetnXAxis(int Timebase, int trig_point)
		{
            // The typed dataset loads its rows from the XML file; each row carries a time-base
            // index, a trigger point, a grid count and columns _0 to _19.
            dorvaRia.XML_files.xAxisScale xAxis = new dorvaRia.XML_files.xAxisScale();
			float[] temp= new float[10];
            
            try
            {
                // The path is built with a forward slash after WorkingDirectory. Any read error
                // gives the ten-zero fallback.
                xAxis.ReadXml(WorkingDirectory + "/XAxisValues.xml");
            }
            catch
            {
                return temp;
            }

            if (xAxis.xAxisScale_el.Count == 0)  return temp;
				

			// The first row that matches both the time-base index and the trigger point wins;
			// later rows are never checked.
			foreach (dorvaRia.XML_files.xAxisScale.xAxisScale_elRow tmp in xAxis.xAxisScale_el)
			{
                if (tmp.tsIndex == Timebase && tmp.triger == trig_point)
                {							// Select the correct axis values and pass them back to the caller
                    // The array is sized by MajorGridNum, and the fixed copy of _0 to _19 ends at
                    // the first index past its end. With MajorGridNum 11, the write to temp[11]
                    // throws and the catch returns the 11 values already filled. A count above 20
                    // leaves the extra entries at 0.
                    temp = new float[tmp.MajorGridNum];
                    try
                    {
                        temp[0] = tmp._0;
                        temp[1] = tmp._1;
                        temp[2] = tmp._2;
                        temp[3] = tmp._3;
                        temp[4] = tmp._4;
                        temp[5] = tmp._5;
                        temp[6] = tmp._6;
                        temp[7] = tmp._7;
                        temp[8] = tmp._8;
                        temp[9] = tmp._9;
                        temp[10] = tmp._10;
                        temp[11] = tmp._11;
                        temp[12] = tmp._12;
                        temp[13] = tmp._13;
                        temp[14] = tmp._14;
                        temp[15] = tmp._15;
                        temp[16] = tmp._16;
                        temp[17] = tmp._17;
                        temp[18] = tmp._18;
                        temp[19] = tmp._19;
                        return temp;
                    }
                    catch
                    {
                        return temp;
                    }


				}

			}
			// With no matching row, the caller gets the ten zeros.
			return temp;
		}

        /// <summary>
        /// Reads the full capture with no downsampling and no per-sample position write. Otherwise
        /// it rebuilds both views like ChartPreview, except that channel 1 is added only to the
        /// second view, the first view gets no fixed Y range and no Refresh call, and the chart
        /// window's scale check box handlers are not run.
        /// </summary>
        public void ChartRefresh(System.Object sender, System.EventArgs e)
        {
            int iFast;
            int Timebase;
            int trig_point, nPoints;
            string p;
            double tscale;
            float[] axis;
            PointPairList listSet1 = new PointPairList();
            PointPairList listSet2 = new PointPairList();
            PointPairList listSet3 = new PointPairList();

            // The guard is shared with ChartPreview and also blocks re-entry from
            // Application.DoEvents inside the loop below.
            if (eventLock == 1) return;

            eventLock = 1;

            menuItem21_Click(sender, null);

            statusBarPanel1.Text = GetIniString("WAIT_TRIGGER", "CHART", 3);

            sd.Write(249, 0x0000, 1, 0); //STOP CHART!!

            byte[] ch = new byte[3];
            ch[0] = (byte)GetIniParamI("CHARTChannel1");
            ch[1] = (byte)GetIniParamI("CHARTChannel2");
            ch[2] = (byte)GetIniParamI("CHARTChannel3");
            // The period and time_scale use the same rule as ChartPreview: indexes of 10 and above
            // shift by Timebase + 1.
            Timebase = GetIniParamI("CHART_Time_base");
            if (Timebase >= 10)
            {
                tscale = ((1 << (Timebase + 1)) * 62.5) / 1000.0;
                MultiView.lineChart1.time_scale = (Timebase + 1);
            }
            else
            {
                tscale = ((1 << Timebase) * 62.5) / 1000.0;
                MultiView.lineChart1.time_scale = Timebase;
            }
            trig_point = GetIniParamI("CHART_Triger_point");
            // The same setting is read again instead of reusing Timebase. The full count is used,
            // so the 400 points of time base 4 are all read.
            nPoints = ChartGetnPoints(GetIniParamI("CHART_Time_base"));	// Retrun number of points per time base(this number is a DSAPIC limitation) USER!
            MultiView.lineChart1.time_offset = trig_point;

            progressBar1.Maximum = nPoints;
            progressBar1.Value = 0;
            progressBar1.Visible = true;

            int i;
            double[] xtemp = new double[nPoints + 1];
            double[] ytemp1 = new double[nPoints + 1];
            double[] ytemp2 = new double[nPoints + 1];
            double[] ytemp3 = new double[nPoints + 1];

            // A downsample of 1 gives step 1 for every index in the ChartGetnPoints table, so
            // xtemp advances by tscale each point.
            axis = ChartGenerateXAxis(ref xtemp, tscale, Timebase, trig_point, nPoints, 1);
            for (i = 0; i <= nPoints; i++)
            {
                progressBar1.Increment(1);
                progressBar1_Check();
                Application.DoEvents();


                iFast = 0;
                // The crossed naming is the same as in ChartPreview: channel 1 goes into ytemp2
                // and listSet1, and channel 2 into ytemp1 and listSet2.
                sd.Read(251, ref iFast, ch[0], 0);
                ytemp2[i] = iFast;
                sd.Read(252, ref iFast, ch[1], 0);
                ytemp1[i] = iFast;
                sd.Read(253, ref iFast, ch[2], 0);
                ytemp3[i] = iFast;
                m_activity_indicator = 1;

                listSet1.Add(xtemp[i], ytemp2[i]);
                listSet2.Add(xtemp[i], ytemp1[i]);
                listSet3.Add(xtemp[i], ytemp3[i]);
                // Check to see if the MultiView exists. If the App has been closed then exit
                if (MultiView == null)
                {
                    progressBar1.Value = 0;
                    progressBar1_Check();
                    eventLock = 0;
                    return;
                }
            }

            // As in ChartPreview, the offset reaches only the arrays given to lineChart1, not the
            // pane's point lists.
            ytemp2[0] = ytemp2[0] + 0.00001;
            ytemp1[0] = ytemp1[0] + 0.00001;
            ytemp3[0] = ytemp3[0] + 0.00001;
            progressBar1.Value = 0;
            progressBar1_Check();

            // Setup the 2nd axis on the 2nd display
            LineItem myCurve;
            GraphPane pane = MultiView.lineChart2.GraphPane;

            // The pane is rebuilt from empty lists, so tempAxis and tempAxis3 become Y2 indexes 0
            // and 1.
            pane.CurveList.Clear();
            pane.YAxisList.Clear();
            pane.Y2AxisList.Clear();

            // Setup the X Axis
            pane.XAxis.MajorGrid.IsVisible = true;
            pane.XAxis.Title.Text = GetIniString("Time_Axis_label",  "CHART");
            // The X scale depends on the XML grid; a failed lookup yields zeros for the minimum,
            // maximum and major step.
            pane.XAxis.Scale.Min = axis[0];
            pane.XAxis.Scale.Max = axis[axis.Length - 1];
            pane.XAxis.Scale.MajorStep = axis[1] - axis[0];

            // Setup the left hand Y axis
            YAxis yAxis1 = new YAxis("Axis 1");
            pane.YAxisList.Add(yAxis1);

            pane.YAxis.MajorTic.IsOpposite = false;
            pane.YAxis.MinorTic.IsOpposite = false;
            pane.YAxis.MajorGrid.IsZeroLine = false;
            pane.YAxis.Scale.Align = AlignP.Inside;
            pane.YAxis.MajorGrid.IsVisible = true;
            pane.YAxis.Title.Text = "Axis 1";
            pane.YAxis.Title.IsVisible = true;

            // Setup the 2nd Y2 axis
            Y2Axis tempAxis = new Y2Axis("Axis 2");
            pane.Y2AxisList.Add(tempAxis);

            tempAxis.MajorTic.IsInside = false;
            tempAxis.MinorTic.IsInside = false;
            tempAxis.MajorTic.IsOpposite = false;
            tempAxis.MinorTic.IsOpposite = false;
            tempAxis.MajorGrid.IsZeroLine = false;
            tempAxis.MajorGrid.IsVisible = false;
            tempAxis.MinorGrid.IsVisible = false;
            tempAxis.Scale.Align = AlignP.Inside;
            tempAxis.IsVisible = true;

            // Setup the 3rd Y2 axis
            Y2Axis tempAxis3 = new Y2Axis("Axis 3");
            pane.Y2AxisList.Add(tempAxis3);

            tempAxis3.MajorTic.IsInside = false;
            tempAxis3.MinorTic.IsInside = false;
            tempAxis3.MajorTic.IsOpposite = false;
            tempAxis3.MinorTic.IsOpposite = false;
            tempAxis3.MajorGrid.IsZeroLine = false;
            tempAxis3.MajorGrid.IsVisible = false;
            tempAxis3.MinorGrid.IsVisible = false;
            tempAxis3.Scale.Align = AlignP.Inside;
            tempAxis3.IsVisible = true;

            //Set Background
            pane.Chart.Fill = new Fill(MultiView.BackColor);
            MultiView.lineChart2.MasterPane.Fill = new Fill(MultiView.BackColor);
            pane.Fill = new Fill(MultiView.BackColor);

            // No Y range is set here, so lineChart1 keeps whatever range it had until
            // ChartAutoscale runs.
            MultiView.lineChart1.RemoveSeries();
            MultiView.lineChart1.SetXValues(xtemp);
            MultiView.lineChart1.XLabel = "Time[ms]";
            MultiView.lineChart1.LegendSizeX = 250;
            MultiView.lineChart1.LegendAlpha = 170;
            MultiView.lineChart1.LegPosition = LegendPosition.TopRight;
            p=GetIniParamSS("CHARTChannel1");
            int ch_num=GetIniParamI("CHARTChannel1");

            string ch_unit;
            // Unlike channels 2 and 3, channel 1 yields only a pane curve and the left axis title.
            if (!p.StartsWith("_OFF"))
            {
                ch_unit = GetParaMeterUnit(GetParamNumber(p));
                string axis_string;
                switch (ch_num)
                {
                    case 1: axis_string = m_axis1_string; break;
                    case 2: axis_string = m_axis2_string; break;
                    case 3: axis_string = m_axis3_string; break;
                    default: axis_string = ""; break; 
                }
                myCurve = pane.AddCurve(axis_string + " " + p, listSet1, Color.Red, SymbolType.Circle);
                myCurve.Symbol.Size = chart_point_size;
                myCurve.Symbol.Fill = new Fill(Color.Red);
                pane.YAxis.Title.Text = axis_string + " " + p + "[" + ch_unit + "]";
            }
            p = GetIniParamSS("CHARTChannel2");
            ch_num = GetIniParamI("CHARTChannel2");
            if (!p.StartsWith("_OFF"))
            {
                ch_unit = GetParaMeterUnit(GetParamNumber(p));
                string axis_string;
                switch (ch_num)
                {
                    case 1: axis_string = m_axis1_string; break;
                    case 2: axis_string = m_axis2_string; break;
                    case 3: axis_string = m_axis3_string; break;
                    default: axis_string = ""; break; 
                }
                // Colours on lineChart1 match ChartPreview: red for channel 2 and green for
                // channel 3.
                MultiView.lineChart1.AddSeries(axis_string + " " + p + "[" + ch_unit + "]", System.Drawing.Color.Red, 1.55f, true, true, TickMark.Outside, ytemp1);
                myCurve = pane.AddCurve(axis_string + " " +  p, listSet2, Color.Green, SymbolType.Circle);
                myCurve.Symbol.Size = chart_point_size;
                myCurve.Symbol.Fill = new Fill(Color.Green);
                tempAxis.Title.Text = axis_string + " " + p + "[" + ch_unit +"]";
                myCurve.IsY2Axis = true;
                // Binds this curve to the first Y2 axis; channel 3 below uses index 1.
                myCurve.YAxisIndex = 0;
            }
            p = GetIniParamSS("CHARTChannel3");
            ch_num = GetIniParamI("CHARTChannel3");
            if (!p.StartsWith("_OFF"))
            {
                ch_unit = GetParaMeterUnit(GetParamNumber(p));
                string axis_string;
                switch (ch_num)
                {
                    case 1: axis_string = m_axis1_string; break;
                    case 2: axis_string = m_axis2_string; break;
                    case 3: axis_string = m_axis3_string; break;
                    default: axis_string = ""; break; 
                }
                MultiView.lineChart1.AddSeries(axis_string + " " + p + "[" + ch_unit + "]", System.Drawing.Color.Green, 1.55f, true, true, TickMark.Undefined, ytemp3);
                myCurve = pane.AddCurve(axis_string + " " + p, listSet3, Color.Blue, SymbolType.Circle);
                myCurve.Symbol.Size = chart_point_size;
                myCurve.Symbol.Fill = new Fill(Color.Blue);
                tempAxis3.Title.Text = axis_string + " " + p + "[" + ch_unit + "]";
                myCurve.IsY2Axis = true;
                myCurve.YAxisIndex = 1;
            }

            MultiView.lineChart1.SetScaling(0, 1, 0, 3);
            MultiView.lineChart1.SetScaling(1, 1, 0, 3);
            MultiView.lineChart1.SetScaling(2, 1, 0, 3);

            // Exceptions are swallowed as in ChartPreview, and the lock is released afterward in
            // both paths.
            try
            {
                MultiView.ChartAutoscale();
                MultiView.lineChart2.AxisChange();
                MultiView.lineChart2.Update();
                MultiView.lineChart2.Refresh();
            }
            catch (Exception)
            {
                eventLock = 0;
            }
            eventLock = 0;

            // The status entry is selected with 1 + IsOffline, replacing the wait message shown
            // while reading.
            statusBarPanel1.Text = GetIniString("statusBarPanel1", "STATUS_BAR", (1 +  IsOffline));
        }
    }
}
