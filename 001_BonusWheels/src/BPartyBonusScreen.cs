/*
 * Drives a four-option bonus picker in which the info label describes the chosen free-game
 * package. currentSelection is 1-based, so currentSelection - 1 indexes buttonAlphas, which must
 * hold at least four tweens. Choosing a different option plays the previous option's tween forward
 * and the new one's backward, while choosing the current option again changes nothing.
 */
using UnityEngine;
using System;

public class BPartyBonusScreen : MonoBehaviour
{
	public UILabel infoLabel;
	public TweenAlpha[] buttonAlphas;
	
	[HideInInspector]
	public int currentSelection = 1;
	// Use this for initialization
	void Start () 
	{
		currentSelection = 1;
		buttonAlphas[0].Play(false);
		buttonAlphas[1].Play(true);
		buttonAlphas[2].Play(true);
		buttonAlphas[3].Play(true);

		infoLabel.text = "10 free games\nChance to win\n[x2,x3,x4]";
	}
	
	private void onButton1()
	{
		if(currentSelection != 1)
		{
			// Re-enabled so the previous button's tween can run again after it has finished.
			buttonAlphas[currentSelection - 1].enabled = true;
			buttonAlphas[currentSelection - 1].Play(true);
			currentSelection = 1;
			buttonAlphas[0].Play(false);
			
			infoLabel.text = "10 free games\nChance to win\n[x2,x3,x4]";
		}
	}
	
	private void onButton2()
	{
		if(currentSelection !=2)
		{
			buttonAlphas[currentSelection - 1].enabled = true;
			buttonAlphas[currentSelection - 1].Play(true);
			currentSelection = 2;
			buttonAlphas[1].Play(false);
			
			infoLabel.text = "7 free games\nChance to win\n[x3,x4,x6]";
		}
	}
	
	private void onButton3()
	{
		if(currentSelection !=3)
		{
			buttonAlphas[currentSelection - 1].enabled = true;
			buttonAlphas[currentSelection - 1].Play(true);
			currentSelection = 3;
			buttonAlphas[2].Play(false);
			
			infoLabel.text = "5 free games\nChance to win\n[x4,x6,x10]";
		}
	}
	
	private void onButtonRand()
	{
		if(currentSelection != 4)
		{
			buttonAlphas[currentSelection - 1].enabled = true;
			buttonAlphas[currentSelection - 1].Play(true);
			currentSelection = 4;
			buttonAlphas[3].Play(false);
			
			infoLabel.text = "Random between\nthe 3 choices";
		}
	}
	
	/// <summary>
	/// Only logs the click, and reports an error when GameControlUI cannot be found.
	/// </summary>
	private void onCollectButton ()
	{
		Debug.Log ("Collect");
		if (MonoSingleton<GameControlUI>.Instance)
		{
			
		}
		else
		{
			Debug.LogError ("Could not find GameControlUI GameObject");
		}
	}
}
