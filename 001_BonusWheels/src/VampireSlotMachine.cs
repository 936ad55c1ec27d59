/// <summary>
/// A standard slot machine set up with the Vampire machine type.
/// </summary>
public class VampireSlotMachine : StandardSlotMachine
{
	protected override void InitMachineData()
	{
		InitStandard(MachineType.Vampire);
	}
}
