/*
 * After a 0.1 second delay at start, logs an error if no SlotsSoundsLoader instance exists.
 */
using UnityEngine;
using System.Collections;

public class SlotsLoader : MonoBehaviour {

	void Start()
	{
		StartCoroutine(Load());
	}

	private IEnumerator Load()
	{
		yield return new WaitForSeconds(0.1f);
		if (SlotsSoundsLoader.Instance == null)
		{
			Debug.LogError("SlotsSounds not created");
		}
	}

}
