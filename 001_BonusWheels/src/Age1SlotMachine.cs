/// <summary>
/// Standard slot machine, initialised with the Age1 machine type.
/// </summary>
public class Age1SlotMachine : StandardSlotMachine
{
	protected override void InitMachineData()
	{
		InitStandard(MachineType.Age1);
	}
}
