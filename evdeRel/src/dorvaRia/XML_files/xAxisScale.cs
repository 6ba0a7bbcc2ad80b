/*
 * Defines a DataSet with one table whose rows pair a time-base index and a trigger value with a
 * count and twenty float grid values, _0 through _19. Unlike the other typed rows here, this row
 * and its table keep no DataColumn fields. Each property looks up its column by a name string. A
 * column renamed in the constructor without the matching property string breaks that property at
 * run time. The row factory makes every row an xAxisScale_elRow. Nothing in this class ties
 * MajorGridNum to how many of _0.._19 hold values or caps it at 20.
 */
using System;
using System.Collections;
using System.Data;

namespace dorvaRia.XML_files
{
	/// <summary>
	/// Typed DataSet of XAxisValues.xml: per time base (tsIndex) and trigger point (triger) the
	/// chart's major grid values _0.. (MajorGridNum of them).
	/// </summary>
	public class xAxisScale : DataSet
	{
		/// <summary>
		/// Built and registered once in the constructor; the xAxisScale_el property returns this
		/// same instance.
		/// </summary>
		private xAxisScale_elDataTable tablexAxisScale_el;

		public xAxisScale()
		{
			DataSetName = "xAxisScale";
			tablexAxisScale_el = new xAxisScale_elDataTable();
			Tables.Add(tablexAxisScale_el);
		}

		public xAxisScale_elDataTable xAxisScale_el { get { return tablexAxisScale_el; } }

		public class xAxisScale_elDataTable : DataTable, IEnumerable
		{
			public xAxisScale_elDataTable()
			{
				TableName = "xAxisScale_el";
				// These names must match the strings in the row properties exactly, since the
				// properties look columns up by name.
				Columns.Add("tsIndex", typeof(int));
				Columns.Add("triger", typeof(int));
				Columns.Add("MajorGridNum", typeof(int));
				// Only _0 through _19 exist, so a name built for a higher index, such as "_20", is
				// not a column of this table.
				Columns.Add("_0", typeof(float));
				Columns.Add("_1", typeof(float));
				Columns.Add("_2", typeof(float));
				Columns.Add("_3", typeof(float));
				Columns.Add("_4", typeof(float));
				Columns.Add("_5", typeof(float));
				Columns.Add("_6", typeof(float));
				Columns.Add("_7", typeof(float));
				Columns.Add("_8", typeof(float));
				Columns.Add("_9", typeof(float));
				Columns.Add("_10", typeof(float));
				Columns.Add("_11", typeof(float));
				Columns.Add("_12", typeof(float));
				Columns.Add("_13", typeof(float));
				Columns.Add("_14", typeof(float));
				Columns.Add("_15", typeof(float));
				Columns.Add("_16", typeof(float));
				Columns.Add("_17", typeof(float));
				Columns.Add("_18", typeof(float));
				Columns.Add("_19", typeof(float));
			}

			public int Count { get { return Rows.Count; } }
			public IEnumerator GetEnumerator() { return Rows.GetEnumerator(); }

			/// <summary>
			/// No typed New method exists here; a row for this call comes from the inherited
			/// NewRow, whose result the factory override makes an xAxisScale_elRow.
			/// </summary>
			public void AddxAxisScale_elRow(xAxisScale_elRow row) { Rows.Add(row); }

			protected override Type GetRowType() { return typeof(xAxisScale_elRow); }
			protected override DataRow NewRowFromBuilder(DataRowBuilder builder) { return new xAxisScale_elRow(builder); }
		}

		public class xAxisScale_elRow : DataRow
		{
			/// <summary>
			/// No table reference is cached; every property indexes by column name on each access.
			/// </summary>
			internal xAxisScale_elRow(DataRowBuilder rb) : base(rb) { }

			/// <summary>
			/// DataRow's string indexer throws ArgumentException when no column has that name.
			/// </summary>
			public int tsIndex { get { return (int)this["tsIndex"]; } set { this["tsIndex"] = value; } }
			public int triger { get { return (int)this["triger"]; } set { this["triger"] = value; } }
			public int MajorGridNum { get { return (int)this["MajorGridNum"]; } set { this["MajorGridNum"] = value; } }
			/// <summary>
			/// The float getters unbox directly, so a grid column that was never filled holds
			/// DBNull and throws InvalidCastException on read.
			/// </summary>
			public float _0 { get { return (float)this["_0"]; } set { this["_0"] = value; } }
			public float _1 { get { return (float)this["_1"]; } set { this["_1"] = value; } }
			public float _2 { get { return (float)this["_2"]; } set { this["_2"] = value; } }
			public float _3 { get { return (float)this["_3"]; } set { this["_3"] = value; } }
			public float _4 { get { return (float)this["_4"]; } set { this["_4"] = value; } }
			public float _5 { get { return (float)this["_5"]; } set { this["_5"] = value; } }
			public float _6 { get { return (float)this["_6"]; } set { this["_6"] = value; } }
			public float _7 { get { return (float)this["_7"]; } set { this["_7"] = value; } }
			public float _8 { get { return (float)this["_8"]; } set { this["_8"] = value; } }
			public float _9 { get { return (float)this["_9"]; } set { this["_9"] = value; } }
			public float _10 { get { return (float)this["_10"]; } set { this["_10"] = value; } }
			public float _11 { get { return (float)this["_11"]; } set { this["_11"] = value; } }
			public float _12 { get { return (float)this["_12"]; } set { this["_12"] = value; } }
			public float _13 { get { return (float)this["_13"]; } set { this["_13"] = value; } }
			public float _14 { get { return (float)this["_14"]; } set { this["_14"] = value; } }
			public float _15 { get { return (float)this["_15"]; } set { this["_15"] = value; } }
			public float _16 { get { return (float)this["_16"]; } set { this["_16"] = value; } }
			public float _17 { get { return (float)this["_17"]; } set { this["_17"] = value; } }
			public float _18 { get { return (float)this["_18"]; } set { this["_18"] = value; } }
			public float _19 { get { return (float)this["_19"]; } set { this["_19"] = value; } }
		}
	}
}
