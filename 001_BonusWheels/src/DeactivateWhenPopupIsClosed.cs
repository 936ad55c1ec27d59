/*
 * Hides its own game object once the watched popup list has opened and then closed again.
 */
using UnityEngine;

public class DeactivateWhenPopupIsClosed : MonoBehaviour 
{
	public UIPopupList popupList;
	
	bool hasOpened;
	
	void Update()
	{
		if(!hasOpened)
		{
			if(popupList.isOpen)
				hasOpened = true;
		}
		else
		{
			if(!popupList.isOpen)
			{
				hasOpened = false;
				NGUITools.SetActive(this.gameObject, false);
			}
		}
	}
}
