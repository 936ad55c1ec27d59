/// <summary>
/// Standard slot machine, initialised with the AdamEve machine type.
/// </summary>
public class AdamEveSlotMachine : StandardSlotMachine
{
	protected override void InitMachineData()
	{
		InitStandard(MachineType.AdamEve);
	}
}
