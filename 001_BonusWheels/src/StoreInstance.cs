/*
 * Empty MonoBehaviour that adds no behavior of its own to a GameObject.
 */
using UnityEngine;

public class StoreInstance : MonoBehaviour {

}
