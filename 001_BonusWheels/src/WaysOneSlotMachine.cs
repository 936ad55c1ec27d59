/// <summary>
/// A standard slot machine set up with the WaysOne machine type.
/// </summary>
public class WaysOneSlotMachine : StandardSlotMachine
{
	protected override void InitMachineData()
	{
		InitStandard(MachineType.WaysOne);
	}
}
