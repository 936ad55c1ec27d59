using System;
using System.Collections.Generic;
using UnityEngine;

// The coin stacks of the slot screen: a win drops stacks at the spawn points, one for every creditsPerStackBets bets of
// the amount, then cashes them out to the credits display.
public class CoinStackManager : GeneralCoinStackManager
{
	public static CoinStackManager Instance
	{
		get { return MonoSingleton<CoinStackManager>.Instance; }
	}

	public decimal creditsPerStackBets = 2m;

	private readonly List<GeneralCoinStack> fallenStacks = new List<GeneralCoinStack>();

	public void FallStacks(decimal amount, Transform[] spawnPositions, Transform destination)
	{
		decimal bet = Math.Max(MonoSingletonSelfGenerating<SlotsEngine>.Instance.machine.currentPlayPrice, 1m);
		int count = (int)Math.Min(Math.Ceiling(amount / (bet * creditsPerStackBets)), spawnPositions.Length);
		for (int i = 0; i < count; i++)
		{
			GameObject stack = new GameObject("CoinStack");
			stack.transform.SetParent(transform, false);
			stack.transform.position = spawnPositions[i].position;
			fallenStacks.Add(stack.AddComponent<GeneralCoinStack>());
		}
	}

	public void CashOutStacks(Transform[] spawnPositions, Transform destination)
	{
		if (fallenStacks.Count == 0 && spawnPositions.Length > 0)
		{
			FallStacks(1m, spawnPositions, destination);
		}
		List<GeneralCoinStack> stacks = new List<GeneralCoinStack>(fallenStacks);
		fallenStacks.Clear();
		CashOut(stacks, destination);
	}

	protected override void CoinsArrived(List<GeneralCoinStack> stacks)
	{
		foreach (GeneralCoinStack stack in stacks)
		{
			if (stack != null)
			{
				Destroy(stack.gameObject);
			}
		}
		base.CoinsArrived(stacks);
	}
}
