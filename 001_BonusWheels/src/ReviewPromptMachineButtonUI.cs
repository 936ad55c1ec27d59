/*
 * Sets a background picked at random from three textures for the current umbrella game, sized to
 * its pixels, and opens ReviewPromptWindow through ConnectionlessPopupManager when the button is
 * clicked.
 */
using UnityEngine;

public class ReviewPromptMachineButtonUI : MonoBehaviour
{
	//set tex
	[SerializeField]
	private UITexture bgT;	//eg. "graphic-ReviewPrompt_CS_1"

	[SerializeField]
	private GameObject button;

	void Start()
	{
		SetBG();
		UIEventListener.Get(button).onClick += onButtonClick;
	}

	private void onButtonClick(GameObject sender)
	{
		ConnectionlessPopupManager.EnableWindow<ReviewPromptWindow>(128);
	}

	//set tex
    private void SetBG()
    {
		int rand = Random.Range(1,1+3); //1~3 4excluding
		bgT.mainTexture = SlotsResources.Load<Texture>(
			string.Format("graphic-ReviewPrompt_{0}_{1}",
			              SlotsApp.umbrellaGame.ToString(),
			              rand.ToString()),
			              ".png");
		bgT.MakePixelPerfect();
    }
}
