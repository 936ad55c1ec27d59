/// <summary>
/// Store purchase kinds; the store settings' purchase names are parsed into these.
/// </summary>
public enum Consumable
{
	credits,
	sale
}
