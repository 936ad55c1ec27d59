/*
 * Toggles the vault object named TheVault between open and closed through its Animator's Open
 * flag, and hides its coins whenever the vault closes.
 */
using UnityEngine;

public class AnimateVault : MonoBehaviour {

	Animator vaultAnimator;

	EnableWhenTold coinsEnableWhenTold;

	/// <summary>
	/// Tracks the state last sent to the Animator, and starts closed.
	/// </summary>
	bool open = false;

	// Use this for initialization
	void Start ()
	{
		GameObject vaultObject = GameObject.Find("TheVault");

		vaultAnimator = vaultObject.GetComponent<Animator> ();

		if (vaultAnimator == null)
			Debug.LogError ("Cant find vault?", vaultObject);
		else
			Debug.LogError ("Found vault: ", vaultObject);
		
		coinsEnableWhenTold = vaultObject.GetComponent<EnableWhenTold>();
	}
	
	/// <summary>
	/// Each call flips the state, so two calls in a row open and then close the vault.
	/// </summary>
	public void OpenVaut ()
	{
		Debug.Log ("Open Vault");
		open = !open;
		vaultAnimator.SetBool ("Open", open);

		// Coins are turned off only on the closing call.
		if(!open)
			coinsEnableWhenTold.Deactivate();
	}
}
