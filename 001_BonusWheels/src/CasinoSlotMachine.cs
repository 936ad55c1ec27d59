/*
 * Reuses Casino Deluxe's setup, then cuts it to 3 rows. Only lines whose row indices are all below
 * 3 are kept, and they are shown as one paytable page.
 */
using System;

public class CasinoSlotMachine : CasinoDeluxeSlotMachine
{
	// Casino Deluxe's reels and pays on 3 rows.
	protected override void InitMachineData()
	{
		base.InitMachineData();
		type = MachineType.Casino;
		numberOfRows = 3;
		lineStrings = Array.FindAll(lineStrings, line => Array.TrueForAll(line, row => row < numberOfRows));
		paytableLinePageInfo.Clear();
		paytableLinePageInfo.Add(new LineInfo(0, numberOfLines, string.Empty, numberOfLines.ToString() + " LINES"));
	}
}
