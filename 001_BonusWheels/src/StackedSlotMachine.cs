/// <summary>
/// Slot machine set up entirely by the standard five-reel, three-row initialisation.
/// </summary>
public class StackedSlotMachine : StandardSlotMachine
{
	protected override void InitMachineData()
	{
		InitStandard(MachineType.Stacked);
	}
}
