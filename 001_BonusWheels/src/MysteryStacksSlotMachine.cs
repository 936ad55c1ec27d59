/// <summary>
/// A standard slot machine, initialised with just the MysteryStacks type.
/// </summary>
public class MysteryStacksSlotMachine : StandardSlotMachine
{
	protected override void InitMachineData()
	{
		InitStandard(MachineType.MysteryStacks);
	}
}
