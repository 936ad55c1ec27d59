/// <summary>
/// A standard slot machine set up with the WealthGod machine type.
/// </summary>
public class WealthGodSlotMachine : StandardSlotMachine
{
	protected override void InitMachineData()
	{
		InitStandard(MachineType.WealthGod);
	}
}
