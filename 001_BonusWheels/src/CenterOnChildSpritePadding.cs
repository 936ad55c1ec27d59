using UnityEngine;

public class CenterOnChildSpritePadding : MonoBehaviour
{
	public bool initialized = false;
	private Transform offset;

	[Header("Sprite (Child of Child Transform)")]
	public UISprite sprite;
	
	public bool centerVertical = true;
	public bool centerHorizontal = true;
	
	void Start()
	{
		Reposition();
	}
	
	public void MakeOffset()
	{
		initialized = true;
		GameObject go = new GameObject("offset");
		this.offset = go.transform;

		// parent me
		offset.parent = transform;
		// reset scale + position
		offset.localScale = new Vector3(1, 1, 1);
		offset.localPosition = new Vector3(0, 0, 0);
		
		// reparent our children to the offset transform
		for (int i = 0; i < transform.childCount; i++)
		{
			// the parent of the offset transform should contain all the children
			if (offset == transform.GetChild(i))
			{
				continue;
			}
			Transform child = transform.GetChild(i);
			child.parent = this.offset;
			i--;
		}
	}

	public void Reposition()
	{
		if (!initialized)
		{
			MakeOffset();
		}

		if (sprite.pivot != UIWidget.Pivot.Center)
		{
			Debug.LogError("Sorry, only sprites with  Center pivot are supported", sprite.gameObject);
			return;
		}

		// zero out our position
		Vector3 originalPosition = transform.localPosition;
		float originalY = 0;
		if (centerVertical)
		{
			originalY = -sprite.pivotOffset.y * sprite.cachedTransform.localScale.y + (sprite.cachedTransform.localScale.y/2);
			originalPosition = new Vector3(originalPosition.x, originalY, originalPosition.z);
		}
		
		Vector3 newPosition = new Vector3(originalPosition.x, -originalY, originalPosition.z);
		// set offset position
		offset.localPosition = originalPosition;
		// reset our position
		transform.localPosition = newPosition;
	}
}
