/*
 * Defines a DataSet holding one typed table whose rows carry a key name, a string value, a group
 * name and optional integer and float values. The constructor builds the table and registers it,
 * so the element1 property and Tables refer to the same instance. The table's row-factory
 * overrides make every row an element1Row, which is what lets the indexer and Newelement1Row cast
 * safely. Row properties read and write through the DataColumn objects the table stores.
 */
using System;
using System.Collections;
using System.Data;

namespace evdeRel.XML_files
{
	/// <summary>
	/// Typed DataSet of settings.xml and Messages.xml: one element1 row per key. A row without
	/// ValueI or ValueF reads them as 0.
	/// </summary>
	public class NewDataSet : DataSet
	{
		private element1DataTable tableelement1;

		public NewDataSet()
		{
			DataSetName = "NewDataSet";
			tableelement1 = new element1DataTable();
			Tables.Add(tableelement1);
		}

		public element1DataTable element1 { get { return tableelement1; } }

		public class element1DataTable : DataTable, IEnumerable
		{
			/// <summary>
			/// Kept as fields so row properties index by column object rather than by name string.
			/// </summary>
			public DataColumn IniParameterNameColumn, ValueColumn, GroupeColumn, ValueIColumn, ValueFColumn;

			public element1DataTable()
			{
				TableName = "element1";
				IniParameterNameColumn = Columns.Add("IniParameterName", typeof(string));
				ValueColumn = Columns.Add("Value", typeof(string));
				GroupeColumn = Columns.Add("Groupe", typeof(string));
				// A row that never gets ValueI or ValueF holds DBNull there, which the row getters
				// turn into 0.
				ValueIColumn = Columns.Add("ValueI", typeof(int));
				ValueFColumn = Columns.Add("ValueF", typeof(float));
			}

			public int Count { get { return Rows.Count; } }
			public element1Row this[int index] { get { return (element1Row)Rows[index]; } }
			public IEnumerator GetEnumerator() { return Rows.GetEnumerator(); }

			public element1Row Newelement1Row() { return (element1Row)NewRow(); }
			public void Addelement1Row(element1Row row) { Rows.Add(row); }
			public element1Row Addelement1Row(string IniParameterName, string Value, string Groupe, int ValueI, float ValueF)
			{
				element1Row row = Newelement1Row();
				// The array order must match the column order set in the constructor: name, value,
				// group, ValueI, ValueF.
				row.ItemArray = new object[] { IniParameterName, Value, Groupe, ValueI, ValueF };
				Rows.Add(row);
				return row;
			}

			protected override Type GetRowType() { return typeof(element1Row); }
			protected override DataRow NewRowFromBuilder(DataRowBuilder builder) { return new element1Row(builder); }
		}

		public class element1Row : DataRow
		{
			private element1DataTable t;

			/// <summary>
			/// The builder has already attached the row to its table, so Table is the owning
			/// element1DataTable here.
			/// </summary>
			internal element1Row(DataRowBuilder rb) : base(rb) { t = (element1DataTable)Table; }

			/// <summary>
			/// The string getters cast directly, so DBNull in these columns throws
			/// InvalidCastException instead of returning null.
			/// </summary>
			public string IniParameterName { get { return (string)this[t.IniParameterNameColumn]; } set { this[t.IniParameterNameColumn] = value; } }
			public string Value { get { return (string)this[t.ValueColumn]; } set { this[t.ValueColumn] = value; } }
			public string Groupe { get { return (string)this[t.GroupeColumn]; } set { this[t.GroupeColumn] = value; } }
			public int ValueI { get { return IsNull(t.ValueIColumn) ? 0 : (int)this[t.ValueIColumn]; } set { this[t.ValueIColumn] = value; } }
			public float ValueF { get { return IsNull(t.ValueFColumn) ? 0.0F : (float)this[t.ValueFColumn]; } set { this[t.ValueFColumn] = value; } }
		}
	}
}
