/*
 * On each late update, in edit mode too, it divides originalScale by constrainTo's local scale per
 * axis, so a scale of 2 there gives 0.5 here.
 */
using UnityEngine;

[ExecuteInEditMode]
public class ConstrainInverseScale : MonoBehaviour {

	public Transform constrainTo;
	public Vector3 originalScale = new Vector3(1f, 1f, 1f);

	void LateUpdate()
	{
		if (this.constrainTo)
		{
			this.transform.localScale = new Vector3(this.originalScale.x / constrainTo.localScale.x, this.originalScale.y / constrainTo.localScale.y, this.originalScale.z / constrainTo.localScale.z);	
		}
	}
}
