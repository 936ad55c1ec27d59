using UnityEngine;

// A "more credits" button: a tap opens the store on its credits.
public class ButtonOpenStore : MonoBehaviour
{
	public UIButton button;

	void OnClick()
	{
		StoreController.GetInstance().ShowBuyWindow();
	}
}
