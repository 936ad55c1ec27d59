/*
 * At Start, if the sprite isn't found in its atlas, disables the UISprite component while the
 * object stays active.
 */
using UnityEngine;


[RequireComponent(typeof(UISprite))]
public class HideIfSpriteDoesNotExist : MonoBehaviour
{
	
	void Start()
	{
		UISprite p = gameObject.GetComponent<UISprite>();
		
		if (p.GetAtlasSprite() == null)
		{
			p.enabled = false;
		}
	}
}
