using System;

// A sprite that shows a currency: credits in the game's own currency theme, the others in the store's icons.
public class VariableGameBasedSprite : UISprite
{
	public enum VariableSpriteType
	{
		credits,
		eggs,
		keys,
		powerups
	}

	// A consumable shows as the currency of its name, else as credits.
	public static VariableSpriteType ConvertConsumableToSpriteType(Consumable consumable)
	{
		VariableSpriteType type;
		return Enum.TryParse(consumable.ToString(), out type) ? type : VariableSpriteType.credits;
	}

	public void ChangeSprite(VariableSpriteType type, int scale)
	{
		if (type == VariableSpriteType.credits)
		{
			spriteName = App.Configuration.storeConfig.CurrencyTheme.GetCurrencySpriteName(scale);
		}
		else
		{
			spriteName = string.Format("sprite_store_{0}_{1}", type, scale);
		}
	}
}
