/*
 * Holds a label and a button reference; RequireComponent makes Unity add both components to the
 * object.
 */
using UnityEngine;

[RequireComponent(typeof(UILabel))]
[RequireComponent(typeof(UIButton))]
public class GenericButton : MonoBehaviour
{
	public UILabel label;
	public UIButton button;
}
