/// <summary>
/// Standard slot machine, initialised with the Age2 machine type.
/// </summary>
public class Age2SlotMachine : StandardSlotMachine
{
	protected override void InitMachineData()
	{
		InitStandard(MachineType.Age2);
	}
}
