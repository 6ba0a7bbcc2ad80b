/*
 * Defines a DataSet with one typed table of ten string columns, plus a row type exposing each
 * column. The constructor creates and registers the table. The table's row-factory overrides make
 * every row an SDOParElRow, so the indexer's cast holds. Only Aktiv can be written through the
 * row. The other columns are read-only here, and IsAktivNull lets callers test Aktiv before
 * reading it.
 */
using System;
using System.Collections;
using System.Data;

namespace evdeRel.XML_files
{
	/// <summary>
	/// Typed DataSet of the parameter file (SDOPar.xml): one SDOParEl row per drive parameter.
	/// </summary>
	public class SDOParSet : DataSet
	{
		private SDOParElDataTable tableSDOParEl;

		public SDOParSet()
		{
			DataSetName = "SDOParSet";
			tableSDOParEl = new SDOParElDataTable();
			Tables.Add(tableSDOParEl);
		}

		public SDOParElDataTable SDOParEl { get { return tableSDOParEl; } }

		public class SDOParElDataTable : DataTable, IEnumerable
		{
			/// <summary>
			/// All ten columns are strings, including number, default and range, so any numeric
			/// parsing is left to callers.
			/// </summary>
			public DataColumn Parameter_NumberColumn, _ASCII_NameColumn, GruppeColumn, AktivColumn, DatenformatColumn,
				DefaultColumn, EinheitColumn, BereichColumn, ShortdescriptionColumn, Englische_BeschreibungColumn;

			public SDOParElDataTable()
			{
				TableName = "SDOParEl";
				Parameter_NumberColumn = Columns.Add("Parameter_Number", typeof(string));
				_ASCII_NameColumn = Columns.Add("_ASCII_Name", typeof(string));
				GruppeColumn = Columns.Add("Gruppe", typeof(string));
				AktivColumn = Columns.Add("Aktiv", typeof(string));
				DatenformatColumn = Columns.Add("Datenformat", typeof(string));
				DefaultColumn = Columns.Add("Default", typeof(string));
				EinheitColumn = Columns.Add("Einheit", typeof(string));
				BereichColumn = Columns.Add("Bereich", typeof(string));
				ShortdescriptionColumn = Columns.Add("Shortdescription", typeof(string));
				Englische_BeschreibungColumn = Columns.Add("Englische_Beschreibung", typeof(string));
			}

			public int Count { get { return Rows.Count; } }
			/// <summary>
			/// An index outside 0..Count-1 throws from the underlying Rows collection.
			/// </summary>
			public SDOParElRow this[int index] { get { return (SDOParElRow)Rows[index]; } }
			public IEnumerator GetEnumerator() { return Rows.GetEnumerator(); }

			protected override Type GetRowType() { return typeof(SDOParElRow); }
			protected override DataRow NewRowFromBuilder(DataRowBuilder builder) { return new SDOParElRow(builder); }
		}

		public class SDOParElRow : DataRow
		{
			private SDOParElDataTable t;

			internal SDOParElRow(DataRowBuilder rb) : base(rb) { t = (SDOParElDataTable)Table; }

			/// <summary>
			/// Like every getter in this row, this casts straight to string and throws
			/// InvalidCastException on DBNull.
			/// </summary>
			public string Parameter_Number { get { return (string)this[t.Parameter_NumberColumn]; } }
			public string _ASCII_Name { get { return (string)this[t._ASCII_NameColumn]; } }
			public string Gruppe { get { return (string)this[t.GruppeColumn]; } }
			/// <summary>
			/// Aktiv is the only column with a setter, so it is the one field changed on a row
			/// after it is loaded.
			/// </summary>
			public string Aktiv { get { return (string)this[t.AktivColumn]; } set { this[t.AktivColumn] = value; } }
			public string Datenformat { get { return (string)this[t.DatenformatColumn]; } }
			public string Default { get { return (string)this[t.DefaultColumn]; } }
			public string Einheit { get { return (string)this[t.EinheitColumn]; } }
			public string Bereich { get { return (string)this[t.BereichColumn]; } }
			public string Shortdescription { get { return (string)this[t.ShortdescriptionColumn]; } }
			public string Englische_Beschreibung { get { return (string)this[t.Englische_BeschreibungColumn]; } }

			/// <summary>
			/// Check this before reading Aktiv, whose getter fails on DBNull.
			/// </summary>
			public bool IsAktivNull() { return IsNull(t.AktivColumn); }
		}
	}
}
