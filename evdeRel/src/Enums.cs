namespace evdeRel
{
	/// <summary>
	/// What the right-hand view of Form1 shows (Edit_mode): the tree node that was selected last.
	/// NORMAL: Drive, Settings or a parameter group; MACHINE: Service functions; ENGINEER:
	/// Monitoring; EVVINEX_ONLY: Memory View; MONITOR: Charting; IO: Terminal; REPORTS:
	/// Errorhistory.
	/// </summary>
	public enum EditMode
	{
		NORMAL = 0,
		MACHINE = 1,
		ENGINEER = 2,
		EVVINEX_ONLY = 3,
		MONITOR = 4,
		IO = 5,
		REPORTS = 10
	}

	/// <summary>
	/// Firmware kind given to FirmwareCheksum; DN3 has a fixed address range.
	/// </summary>
	public enum FirmwareType
	{
		DN3 = 4
	}
}
