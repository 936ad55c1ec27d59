/*
 * Applies the same high-roller show and hide switching to a whole array of targets, and removes
 * its observer on destroy.
 */
using UnityEngine;

public class ActivateBasedOnHighRollerList : MonoBehaviour
{

	public GameObject[] targets;
	public bool state = false;
	public float delay = 0;

	public float showDelay = 0; // Show delay while on
	public float hideDelay = 0; // Hide delay while off

	private void Awake()
	{
		NotificationCenter.DefaultCenter.AddObserver(this, "OnHighRollerChange");
	}

	void OnDestroy()
	{
		NotificationCenter.DefaultCenter.RemoveObserver(this, "OnHighRollerChange");
	}

	private void OnEnable()
	{
		this.Change();
	}

	private void OnHighRollerChange()
	{
		// Cancelling first means rapid notifications leave only the latest scheduled Change.
		this.CancelInvoke();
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
		bool available = FD.IsAvailable<HighRollerManager>();
		// Both checks are read once per call and applied to every target: while the manager is
		// available a target is shown when the result equals state, and otherwise only when state
		// is false.
		bool enabled = FD.Execute<HighRollerManager, bool>("isHighRollerEnabled", false);
		foreach (GameObject t in this.targets)
		{
			if (available)
			{
				NGUITools.SetActive(t.gameObject, (enabled ? this.state : !this.state));
			}
			else
			{
				NGUITools.SetActive(t.gameObject, !this.state);
			}
		}
	}
}
