/// <summary>
/// A standard slot machine whose reels and payouts come from InitStandard with the Supernova
/// machine type.
/// </summary>
public class SupernovaSlotMachine : StandardSlotMachine
{
	protected override void InitMachineData()
	{
		InitStandard(MachineType.Supernova);
	}
}
