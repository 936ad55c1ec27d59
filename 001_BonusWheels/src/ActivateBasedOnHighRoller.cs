/*
 * Shows or hides a target object according to whether high-roller mode is on, with state choosing
 * which way round and separate delays for showing and hiding.
 */
using UnityEngine;

public class ActivateBasedOnHighRoller : MonoBehaviour
{

	public GameObject target;
	public bool state = false;
	public float delay = 0;
	public float showDelay = 0; // Show delay while on
	public float hideDelay = 0; // Hide delay while off

	private void Awake()
	{
		NotificationCenter.DefaultCenter.AddObserver(this, "OnHighRollerChange");
	}

	private void OnEnable()
	{
		this.Change();
	}

	private void OnHighRollerChange()
	{
		this.CancelInvoke();
		// showDelay applies whenever the pending Change will activate the target and hideDelay
		// whenever it will deactivate it; CancelInvoke drops any earlier pending switch.
		if (FD.Execute<HighRollerManager, bool>("isHighRollerEnabled", false))
		{
			this.Invoke("Change", this.state ? this.showDelay : this.hideDelay);
		}
		else
		{
			this.Invoke("Change", this.state == true ? this.hideDelay : this.showDelay);
		}
	}

	private void Change()
	{
		if (FD.IsAvailable<HighRollerManager>())
		{
			NGUITools.SetActive(this.target.gameObject, (FD.Execute<HighRollerManager, bool>("isHighRollerEnabled", false) ? this.state : (this.state == false)));
		}
		else
		{
			NGUITools.SetActive(this.target.gameObject, !this.state);
		}
	}
}
