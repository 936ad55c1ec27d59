/// <summary>
/// A FlamingPhoenix machine initialised as PhoenixDeluxe, with 5 and the minigame symbol.
/// </summary>
public class PhoenixDeluxeSlotMachine : FlamingPhoenixSlotMachine
{
	protected override void InitMachineData()
	{
		InitStandard(MachineType.PhoenixDeluxe, 5, SYMBOL_MINIGAME);
	}
}
