/// <summary>
/// A standard machine set up only with the BlazingSevens type.
/// </summary>
public class BlazingSevensSlotMachine : StandardSlotMachine
{
	protected override void InitMachineData()
	{
		InitStandard(MachineType.BlazingSevens);
	}
}
