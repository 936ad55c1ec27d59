/*
 * On click, sets target active or inactive per state, only while PlayerScore reports a new bet is
 * available.
 */
using UnityEngine;

public class ActivateIfNewBetIsAvailable : MonoBehaviour
{
	public GameObject target;
	public bool state = true;
	
	public static bool NewBetIsAvailable =	false;
	
	void OnClick(){
		if(target != null && PlayerScore.NewBetIsAvailable){
			NGUITools.SetActive(target, state);
		}
	}
}
