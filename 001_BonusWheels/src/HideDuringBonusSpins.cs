/*
 * Counts live instances in a static field: Awake adds one and OnDestroy removes one.
 */
using UnityEngine;

public class HideDuringBonusSpins : MonoBehaviour
{

	public static int count = 0;

	void Awake()
	{
		count++;
	}

	void OnDestroy()
	{
		count--;
	}

}
