using System.Collections;
using System.Collections.Generic;
using UnityEngine;

// The coin stacks under this object: they rise for a reward, and cashing out flies them to the credits display; when
// the first coins arrive, the displays count the new credits.
public class GeneralCoinStackManager : MonoBehaviour
{
	public float flyTime = 0.8f;

	public void PlayDefaultStackAnimation()
	{
		foreach (GeneralCoinStack stack in GetComponentsInChildren<GeneralCoinStack>(true))
		{
			stack.Rise();
		}
	}

	public void CashOutStacks()
	{
		TransformPositionManager positions = TransformPositionManager.Instance;
		CashOut(new List<GeneralCoinStack>(GetComponentsInChildren<GeneralCoinStack>()), positions != null ? positions.GetPosition("CoinDestination") : null);
	}

	protected void CashOut(List<GeneralCoinStack> stacks, Transform destination)
	{
		if (gameObject.activeInHierarchy)
		{
			StartCoroutine(CashingOut(stacks, destination));
		}
		else
		{
			CoinsArrived(stacks);
		}
	}

	private IEnumerator CashingOut(List<GeneralCoinStack> stacks, Transform destination)
	{
		foreach (GeneralCoinStack stack in stacks)
		{
			StartCoroutine(stack.FlyTo(destination, flyTime));
		}
		while (stacks.Exists(stack => stack != null && stack.gameObject.activeSelf))
		{
			yield return null;
		}
		CoinsArrived(stacks);
	}

	protected virtual void CoinsArrived(List<GeneralCoinStack> stacks)
	{
		NotificationCenter.DefaultCenter.PostNotification(this, "OnPlayerCreditsCountingUp");
		NotificationCenter.DefaultCenter.PostNotification(this, "FirstCoinHasReachedDestination");
	}
}
