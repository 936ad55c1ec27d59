using UnityEngine;

// Objects (the vault's coins) that an animation turns on and that are turned off when told.
public class EnableWhenTold : MonoBehaviour
{
	[SerializeField] private GameObject[] targets;

	public void Deactivate()
	{
		foreach (GameObject target in targets)
		{
			NGUITools.SetActive(target, false);
		}
	}
}
