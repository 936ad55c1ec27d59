/*
 * On machines with more than 45 lines, squashes this object to 0.88 by 0.63 and moves it to a
 * fixed position; otherwise leaves it as placed.
 */
using UnityEngine;

public class LinesGridHelpScaler : MonoBehaviour
{
	void Start()
	{
		UIGrid grid = gameObject.GetComponent<UIGrid>();

		if (MonoSingletonSelfGenerating<SlotsEngine>.Instance.machine.numberOfLines > 45)
		{
			transform.localScale = new Vector3(.88f, .63f, 1.0f);

			transform.localPosition = new Vector3(-480, -350, transform.localPosition.z);
		}
	}
}
