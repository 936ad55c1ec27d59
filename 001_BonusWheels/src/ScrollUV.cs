/*
 * Scrolls a texture offset on one of the renderer's shared materials each frame, optionally
 * through a sine so it swings between -1 and 1.
 */
using UnityEngine;


[RequireComponent(typeof(MeshRenderer))]
public class ScrollUV : MonoBehaviour
{
	public int materialIndex;
	public string shaderProperty = "_MainTex";
	public Vector2 uvAnimationRate = new Vector2(1f, 1f);

	public bool useSine;

	private Vector2 uvOffset = Vector2.zero;
	private Renderer renderer;

	private void Awake()
	{
		renderer = GetComponent<Renderer>();
		if (renderer)
		{
			uvOffset = renderer.sharedMaterials[materialIndex].GetTextureOffset(shaderProperty);
		}
		else
		{
			enabled = false;
		}
	}

	private void LateUpdate()
	{
		// Writing to sharedMaterials changes the material for every renderer that shares it.
		uvOffset += uvAnimationRate * Time.deltaTime;
		if (useSine)
		{
			renderer.sharedMaterials[materialIndex].SetTextureOffset(shaderProperty, new Vector2(Mathf.Sin(uvOffset.x), Mathf.Sin(uvOffset.y)));
		}
		else
		{
			renderer.sharedMaterials[materialIndex].SetTextureOffset(shaderProperty, uvOffset);
		}
	}
}
