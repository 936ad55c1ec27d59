/*
 * Sets the popup list's text scale once, at Start: 0.58 in high roller mode and 0.7 otherwise, as
 * queried through FD.
 */
using UnityEngine;
using FeatureDeclarations;

[RequireComponent(typeof(UIPopupList))]
public class HighRollerPopupScale : MonoBehaviour
{
	[SerializeField] private float normalTextScale = 0.7f;
	[SerializeField] private float highRollerTextScale = 0.58f;
	void Start()
	{
		if(FD.Execute<HighRollerManager, bool>("isHighRollerEnabled",false))
		{
			GetComponent<UIPopupList>().textScale = highRollerTextScale;
		}
		else
		{
			GetComponent<UIPopupList>().textScale = normalTextScale;
		}

	}
}
