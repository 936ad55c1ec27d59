/// <summary>
/// Keeps the Werewolf streak rules, initialized as the Werewolf2 machine type.
/// </summary>
public class Werewolf2SlotMachine : WerewolfSlotMachine
{
	protected override void InitMachineData()
	{
		InitStandard(MachineType.Werewolf2, 5, SYMBOL_MINIGAME);
	}
}
