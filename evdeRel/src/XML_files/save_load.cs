/*
 * Defines a DataSet with two independent typed tables and no relation between them. FileEntry
 * holds a timestamp, comment, drive and user names, time base and offset, a point count, and
 * per-channel scaling and offset for three channels. ParaEntry holds axis, index, parameter
 * number, value, upload flag and channel. Both tables follow the same create-with-New, fill, then
 * Add pattern, and their row-factory overrides make every row the matching typed row. Every typed
 * getter unboxes directly, so a column left unset is DBNull and throws on read.
 */
using System;
using System.Collections;
using System.Data;

namespace evdeRel.XML_files
{
	/// <summary>
	/// Typed DataSet of the parameter and chart XML files: one FileEntry header row and one
	/// ParaEntry row per saved value.
	/// </summary>
	public class save_load : DataSet
	{
		/// <summary>
		/// Both tables are created and added in the constructor, FileEntry first, so Tables[0] is
		/// FileEntry and Tables[1] is ParaEntry.
		/// </summary>
		private FileEntryDataTable tableFileEntry;
		private ParaEntryDataTable tableParaEntry;

		public save_load()
		{
			DataSetName = "save_load";
			tableFileEntry = new FileEntryDataTable();
			Tables.Add(tableFileEntry);
			tableParaEntry = new ParaEntryDataTable();
			Tables.Add(tableParaEntry);
		}

		public FileEntryDataTable FileEntry { get { return tableFileEntry; } }
		public ParaEntryDataTable ParaEntry { get { return tableParaEntry; } }

		public class FileEntryDataTable : DataTable, IEnumerable
		{
			/// <summary>
			/// Channel scaling columns are int while the channel offsets and TimeBase are double;
			/// values written must fit those types.
			/// </summary>
			public DataColumn DateTimeColumn, CommentColumn, DriveNameColumn, TimeBaseColumn, TimeOffsetColumn, DataPointsColumn, UserColumn,
				Channel1scalingColumn, Channel2scalingColumn, Channel3scalingColumn, Channel1OffsetColumn, Channel2OffsetColumn, Channel3OffsetColumn;

			public FileEntryDataTable()
			{
				TableName = "FileEntry";
				DateTimeColumn = Columns.Add("DateTime", typeof(DateTime));
				CommentColumn = Columns.Add("Comment", typeof(string));
				DriveNameColumn = Columns.Add("DriveName", typeof(string));
				TimeBaseColumn = Columns.Add("TimeBase", typeof(double));
				TimeOffsetColumn = Columns.Add("TimeOffset", typeof(int));
				DataPointsColumn = Columns.Add("DataPoints", typeof(int));
				UserColumn = Columns.Add("User", typeof(string));
				Channel1scalingColumn = Columns.Add("Channel1scaling", typeof(int));
				Channel2scalingColumn = Columns.Add("Channel2scaling", typeof(int));
				Channel3scalingColumn = Columns.Add("Channel3scaling", typeof(int));
				Channel1OffsetColumn = Columns.Add("Channel1Offset", typeof(double));
				Channel2OffsetColumn = Columns.Add("Channel2Offset", typeof(double));
				Channel3OffsetColumn = Columns.Add("Channel3Offset", typeof(double));
			}

			public int Count { get { return Rows.Count; } }
			/// <summary>
			/// The cast holds because NewRowFromBuilder builds a FileEntryRow for each row of this
			/// table.
			/// </summary>
			public FileEntryRow this[int index] { get { return (FileEntryRow)Rows[index]; } }
			public IEnumerator GetEnumerator() { return Rows.GetEnumerator(); }

			/// <summary>
			/// Returns a detached row; it belongs to the table only after AddFileEntryRow is
			/// called.
			/// </summary>
			public FileEntryRow NewFileEntryRow() { return (FileEntryRow)NewRow(); }
			public void AddFileEntryRow(FileEntryRow row) { Rows.Add(row); }

			protected override Type GetRowType() { return typeof(FileEntryRow); }
			protected override DataRow NewRowFromBuilder(DataRowBuilder builder) { return new FileEntryRow(builder); }
		}

		public class FileEntryRow : DataRow
		{
			private FileEntryDataTable t;

			/// <summary>
			/// t caches the owning table so the properties index by its stored column objects.
			/// </summary>
			internal FileEntryRow(DataRowBuilder rb) : base(rb) { t = (FileEntryDataTable)Table; }

			/// <summary>
			/// Each getter in this row unboxes directly, so set every column before reading any
			/// back.
			/// </summary>
			public DateTime DateTime { get { return (DateTime)this[t.DateTimeColumn]; } set { this[t.DateTimeColumn] = value; } }
			public string Comment { get { return (string)this[t.CommentColumn]; } set { this[t.CommentColumn] = value; } }
			public string DriveName { get { return (string)this[t.DriveNameColumn]; } set { this[t.DriveNameColumn] = value; } }
			public double TimeBase { get { return (double)this[t.TimeBaseColumn]; } set { this[t.TimeBaseColumn] = value; } }
			public int TimeOffset { get { return (int)this[t.TimeOffsetColumn]; } set { this[t.TimeOffsetColumn] = value; } }
			public int DataPoints { get { return (int)this[t.DataPointsColumn]; } set { this[t.DataPointsColumn] = value; } }
			public string User { get { return (string)this[t.UserColumn]; } set { this[t.UserColumn] = value; } }
			public int Channel1scaling { get { return (int)this[t.Channel1scalingColumn]; } set { this[t.Channel1scalingColumn] = value; } }
			public int Channel2scaling { get { return (int)this[t.Channel2scalingColumn]; } set { this[t.Channel2scalingColumn] = value; } }
			public int Channel3scaling { get { return (int)this[t.Channel3scalingColumn]; } set { this[t.Channel3scalingColumn] = value; } }
			public double Channel1Offset { get { return (double)this[t.Channel1OffsetColumn]; } set { this[t.Channel1OffsetColumn] = value; } }
			public double Channel2Offset { get { return (double)this[t.Channel2OffsetColumn]; } set { this[t.Channel2OffsetColumn] = value; } }
			public double Channel3Offset { get { return (double)this[t.Channel3OffsetColumn]; } set { this[t.Channel3OffsetColumn] = value; } }
		}

		public class ParaEntryDataTable : DataTable, IEnumerable
		{
			/// <summary>
			/// Value is an int column, so a parameter value is stored as a whole number;
			/// ForceUpload is the only bool column.
			/// </summary>
			public DataColumn AxisColumn, IndexColumn, PraNumberColumn, ValueColumn, ForceUploadColumn, ChannelColumn;

			public ParaEntryDataTable()
			{
				TableName = "ParaEntry";
				AxisColumn = Columns.Add("Axis", typeof(int));
				IndexColumn = Columns.Add("Index", typeof(int));
				PraNumberColumn = Columns.Add("PraNumber", typeof(int));
				ValueColumn = Columns.Add("Value", typeof(int));
				ForceUploadColumn = Columns.Add("ForceUpload", typeof(bool));
				ChannelColumn = Columns.Add("Channel", typeof(int));
			}

			public int Count { get { return Rows.Count; } }
			public IEnumerator GetEnumerator() { return Rows.GetEnumerator(); }

			/// <summary>
			/// Same order as FileEntry: create the detached row, set its columns, then add it with
			/// AddParaEntryRow.
			/// </summary>
			public ParaEntryRow NewParaEntryRow() { return (ParaEntryRow)NewRow(); }
			public void AddParaEntryRow(ParaEntryRow row) { Rows.Add(row); }

			protected override Type GetRowType() { return typeof(ParaEntryRow); }
			protected override DataRow NewRowFromBuilder(DataRowBuilder builder) { return new ParaEntryRow(builder); }
		}

		public class ParaEntryRow : DataRow
		{
			private ParaEntryDataTable t;

			internal ParaEntryRow(DataRowBuilder rb) : base(rb) { t = (ParaEntryDataTable)Table; }

			public int Axis { get { return (int)this[t.AxisColumn]; } set { this[t.AxisColumn] = value; } }
			public int Index { get { return (int)this[t.IndexColumn]; } set { this[t.IndexColumn] = value; } }
			public int PraNumber { get { return (int)this[t.PraNumberColumn]; } set { this[t.PraNumberColumn] = value; } }
			public int Value { get { return (int)this[t.ValueColumn]; } set { this[t.ValueColumn] = value; } }
			/// <summary>
			/// Throws on read if ForceUpload was never set, since DBNull cannot be unboxed to bool.
			/// </summary>
			public bool ForceUpload { get { return (bool)this[t.ForceUploadColumn]; } set { this[t.ForceUploadColumn] = value; } }
			public int Channel { get { return (int)this[t.ChannelColumn]; } set { this[t.ChannelColumn] = value; } }
		}
	}
}
