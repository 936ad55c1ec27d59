using UnityEngine;

// The prompt that asks the player about the bet; ClosePrompt hides it.
public class BetPromptUIHandler : MonoBehaviour
{
	public void ClosePrompt()
	{
		NGUITools.SetActive(gameObject, false);
	}
}
