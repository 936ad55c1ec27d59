/*
 * Each physics step, shows the player's level in the label, or the level minus one when
 * setToPreviousLevel is set.
 */
using UnityEngine;

public class SetLabelToPlayerLevel : MonoBehaviour 
{
	private UILabel uiLabel;
	public bool setToPreviousLevel;
	
	public void Start()
	{
		uiLabel = gameObject.GetComponent(typeof(UILabel)) as UILabel;
	}
	
	public void FixedUpdate()
	{
		if(setToPreviousLevel)
			uiLabel.text = (App.Player.level - 1).ToString();
		else
			uiLabel.text = App.Player.level.ToString();
	}
}
