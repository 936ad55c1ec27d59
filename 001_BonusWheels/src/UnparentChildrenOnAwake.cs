/*
 * Moves every child of this object up to this object's own parent on Awake, then optionally
 * destroys the emptied object.
 */
using UnityEngine;

public class UnparentChildrenOnAwake : MonoBehaviour
{
	public bool destroySelf = true;

	private void Awake()
	{
		while (base.transform.childCount > 0)
		{
			base.transform.GetChild(0).parent = base.transform.parent;
		}
		if (this.destroySelf)
		{
			NGUITools.Destroy(base.gameObject);
		}
	}
}
