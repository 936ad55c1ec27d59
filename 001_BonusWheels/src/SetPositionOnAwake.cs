/*
 * Moves the object to a set position in Awake, in local or world space.
 */
using UnityEngine;

public class SetPositionOnAwake : MonoBehaviour {

	public bool localPosition = true;
	public Vector3 position = new Vector3(0, 0, 0);

	void Awake () {
		if(localPosition){
			transform.localPosition = position;
		}else{
			transform.position = position;
		}
	}
}
