using UnityEngine;

// The vault popup: shows the prize the vault holds.
public class TheVaultWindow : MonoBehaviour
{
	[SerializeField] private UILabel prizeLabel;

	void OnEnable()
	{
		prizeLabel.text = MonoSingletonSelfGenerating<TheVaultController>.Instance.Prize.ToString(Game.numberFormatInt);
	}
}
