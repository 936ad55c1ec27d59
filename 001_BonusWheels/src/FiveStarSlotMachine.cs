/// <summary>
/// A standard slot machine set up with the FiveStar machine type.
/// </summary>
public class FiveStarSlotMachine : StandardSlotMachine
{
	protected override void InitMachineData()
	{
		InitStandard(MachineType.FiveStar);
	}
}
