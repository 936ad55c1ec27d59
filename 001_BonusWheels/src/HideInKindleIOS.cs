/*
 * Both Unity callbacks are empty, so this component has no effect at run time.
 */
using UnityEngine;

public class HideInKindleIOS : MonoBehaviour
{

	// Use this for initialization
	void Awake()
	{
	}

	void OnEnable()
	{
	}
}
