/*
 * A chest button in the battle arena: SetButton gives it a kind and an index, and a click passes
 * that index to the arena's reveal call for its kind.
 */
using UnityEngine;

public class UIArenaChest : MonoBehaviour
{
	public enum ArenaChestType
	{
		PRIZE,
		ODDS,
		SPIN
	}

	public UISprite chestSprite;
	public UILabel numberLabel;
	public Collider buttonCollider;

	private ArenaChestType chestType;
	private int chestIndex;

	public void SetButton(ArenaChestType type, int index)
	{
		chestType = type;
		chestIndex = index;
	}

	private void OnClick()
	{
		// Clicks are ignored while the collider is disabled.
		if (!buttonCollider.enabled)
		{
			return;
		}

		switch (chestType)
		{
		case ArenaChestType.PRIZE:
			UIBattleArena.Instance.RevealPrizeChest(chestIndex);
			break;
		case ArenaChestType.ODDS:
			UIBattleArena.Instance.RevealOddsChest(chestIndex);
			break;
		case ArenaChestType.SPIN:
			UIBattleArena.Instance.RevealSpinChests(chestIndex);
			break;
		}
	}
}
