using UnityEngine;

// A two-state marker (a help book's page dot): shows its on object or its off object.
public class UIToggleState : MonoBehaviour
{
	public GameObject onState;
	public GameObject offState;

	public void ToggleStatus(bool isOn)
	{
		NGUITools.SetActive(onState, isOn);
		NGUITools.SetActive(offState, !isOn);
	}
}
