/*
 * Defines a DataSet with one table of rows giving a short description, an integer location and a
 * long description. The table enumerates its rows directly. Its row factory makes each row a
 * memoryElementRow, so enumerated items can be cast to that type. The typed row exposes only
 * getters.
 */
using System;
using System.Collections;
using System.Data;

namespace evdeRel.XML_files
{
	/// <summary>
	/// Typed DataSet of memoryview.xml: one memoryElement row per drive memory address to show.
	/// </summary>
	public class memoryView : DataSet
	{
		private memoryElementDataTable tablememoryElement;

		public memoryView()
		{
			DataSetName = "memoryView";
			tablememoryElement = new memoryElementDataTable();
			Tables.Add(tablememoryElement);
		}

		public memoryElementDataTable memoryElement { get { return tablememoryElement; } }

		public class memoryElementDataTable : DataTable, IEnumerable
		{
			public DataColumn DescriptionColumn, LocationColumn, LongDescColumn;

			public memoryElementDataTable()
			{
				TableName = "memoryElement";
				DescriptionColumn = Columns.Add("Description", typeof(string));
				// Location is typed int, unlike the two description columns.
				LocationColumn = Columns.Add("Location", typeof(int));
				LongDescColumn = Columns.Add("LongDesc", typeof(string));
			}

			public IEnumerator GetEnumerator() { return Rows.GetEnumerator(); }

			protected override Type GetRowType() { return typeof(memoryElementRow); }
			protected override DataRow NewRowFromBuilder(DataRowBuilder builder) { return new memoryElementRow(builder); }
		}

		public class memoryElementRow : DataRow
		{
			private memoryElementDataTable t;

			internal memoryElementRow(DataRowBuilder rb) : base(rb) { t = (memoryElementDataTable)Table; }

			public string Description { get { return (string)this[t.DescriptionColumn]; } }
			/// <summary>
			/// Unboxes directly, so a row without a Location value throws InvalidCastException on
			/// read.
			/// </summary>
			public int Location { get { return (int)this[t.LocationColumn]; } }
			public string LongDesc { get { return (string)this[t.LongDescColumn]; } }
		}
	}
}
