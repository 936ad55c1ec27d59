using UnityEngine;

// Stacks the win messages under it, top down, spacing apart; inactive ones take no room.
public class WinMessageStack : MonoBehaviour
{
	public float spacing = 40f;

	public void Reposition()
	{
		float y = 0f;
		foreach (Transform child in transform)
		{
			if (child.gameObject.activeSelf)
			{
				child.localPosition = new Vector3(child.localPosition.x, y, child.localPosition.z);
				y -= spacing;
			}
		}
	}
}
