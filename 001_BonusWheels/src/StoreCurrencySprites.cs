// The game's main currency, which picks the store's currency sprites.
public enum StoreCurrencySprites
{
	Credits,
	Coins,
	Chips,
	Cash,
	GoldChips
}
