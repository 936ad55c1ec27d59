/*
 * A component with only a private preInitialize flag set to false.
 */
using UnityEngine;

public class FreeSpinPrefab : MonoBehaviour 
{
	private bool preInitialize = false;
}
