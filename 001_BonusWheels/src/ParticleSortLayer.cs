/*
 * On start, moves this object's particle renderer to the "foreground" sorting layer at order 2.
 */
using UnityEngine;

// Set particleSystem sortingLayer / sortingOrder on Start
public class ParticleSortLayer : MonoBehaviour 
{
	void Start () 
	{
		gameObject.GetComponent<ParticleSystem>().GetComponent<Renderer>().sortingLayerName = "foreground";
		gameObject.GetComponent<ParticleSystem>().GetComponent<Renderer>().sortingOrder = 2;
	}
}
