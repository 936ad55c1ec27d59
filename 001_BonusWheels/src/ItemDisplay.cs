using UnityEngine;

// A store item's picture (by kind and size) and amount.
public class ItemDisplay : MonoBehaviour
{
	[SerializeField] private UISprite sprite;
	[SerializeField] private UILabel valueLabel;

	public void SetSprite(Consumable type, int scale)
	{
		sprite.spriteName = "store_" + type + "_" + scale;
	}

	public void SetValue(string value)
	{
		valueLabel.text = value;
	}
}
