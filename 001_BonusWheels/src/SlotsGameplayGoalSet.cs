// Goals of play measured in credits.
public static class SlotsGameplayGoalSet
{
	// Credits of the biggest credit pack, the $199.99 one: a hundred $1.99 packs.
	public const decimal maxCreditPackSize = Game.base199CreditPackSize * 100;
}
