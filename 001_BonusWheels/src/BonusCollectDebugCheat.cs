/*
 * An editor-only button that resets BonusCollect state when clicked; outside the editor it hides
 * itself.
 */
using UnityEngine;

public class BonusCollectDebugCheat : MonoBehaviour 
{
	void Start () 
	{
		if(!Application.isEditor)
			NGUITools.SetActive(gameObject, false);
	}
	
	void OnClick()
	{
		BonusCollect.ResetState();
	}
}
