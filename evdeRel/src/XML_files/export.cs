/*
 * Defines a DataSet with one table of four double columns: an x value and three channel values per
 * row. Callers create a row with Newexcel_elRow, set its properties, then add it with
 * Addexcel_elRow. The row factory makes every row an excel_elRow, so the cast in Newexcel_elRow
 * holds.
 */
using System;
using System.Data;

namespace evdeRel.XML_files
{
	/// <summary>
	/// Typed DataSet of the chart export file: one excel_el row per chart point.
	/// </summary>
	public class export : DataSet
	{
		private excel_elDataTable tableexcel_el;

		public export()
		{
			DataSetName = "export";
			tableexcel_el = new excel_elDataTable();
			Tables.Add(tableexcel_el);
		}

		public excel_elDataTable excel_el { get { return tableexcel_el; } }

		public class excel_elDataTable : DataTable
		{
			public DataColumn xColumn, channel1Column, channel2Column, channel3Column;

			public excel_elDataTable()
			{
				TableName = "excel_el";
				xColumn = Columns.Add("x", typeof(double));
				channel1Column = Columns.Add("channel1", typeof(double));
				channel2Column = Columns.Add("channel2", typeof(double));
				channel3Column = Columns.Add("channel3", typeof(double));
			}

			/// <summary>
			/// Returns a detached row with this table's schema; it is stored only after
			/// Addexcel_elRow.
			/// </summary>
			public excel_elRow Newexcel_elRow() { return (excel_elRow)NewRow(); }
			public void Addexcel_elRow(excel_elRow row) { Rows.Add(row); }

			protected override Type GetRowType() { return typeof(excel_elRow); }
			protected override DataRow NewRowFromBuilder(DataRowBuilder builder) { return new excel_elRow(builder); }
		}

		public class excel_elRow : DataRow
		{
			private excel_elDataTable t;

			internal excel_elRow(DataRowBuilder rb) : base(rb) { t = (excel_elDataTable)Table; }

			/// <summary>
			/// The getters unbox directly, so reading a column that was never set (DBNull) throws.
			/// </summary>
			public double x { get { return (double)this[t.xColumn]; } set { this[t.xColumn] = value; } }
			public double channel1 { get { return (double)this[t.channel1Column]; } set { this[t.channel1Column] = value; } }
			public double channel2 { get { return (double)this[t.channel2Column]; } set { this[t.channel2Column] = value; } }
			public double channel3 { get { return (double)this[t.channel3Column]; } set { this[t.channel3Column] = value; } }
		}
	}
}
