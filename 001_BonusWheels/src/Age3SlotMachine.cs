/// <summary>
/// Standard slot machine, initialised with the Age3 machine type.
/// </summary>
public class Age3SlotMachine : StandardSlotMachine
{
	protected override void InitMachineData()
	{
		InitStandard(MachineType.Age3);
	}
}
