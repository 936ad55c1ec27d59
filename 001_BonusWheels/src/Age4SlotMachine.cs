/// <summary>
/// Standard slot machine, initialised with the Age4 machine type.
/// </summary>
public class Age4SlotMachine : StandardSlotMachine
{
	protected override void InitMachineData()
	{
		InitStandard(MachineType.Age4);
	}
}
