using UnityEngine;
using System.Collections;

public class Coin3DGlowEffect : MonoBehaviour {

	public Transform baseScaleRoot;

	private Coroutine shineCoroutine;
	private Material shineMaterial;
	private Vector2 shineOffset = new Vector2();

	public Renderer shineRenderer;
	public Vector2 shineStartOffset = new Vector2(0f, 0f);
	public Vector2 shineEndOffset = new Vector2(0f, 1.0f);
	public float shineTime = 1.4f;

	public float shineDelay;

	public string textureProperty = "_MainTex";


	// Use this for initialization
	void Awake () {
		this.shineMaterial = this.shineRenderer.sharedMaterial;
		this.shineOffset = this.shineMaterial.GetTextureOffset (textureProperty);
	}

	public void SetNumberOfCoins( int numberOfCoins )
	{
		// We base this custom scale (just one axis) of the plane off the number of coins.
		// Each coins is 1 unit high, so scale the plane by the same amount.
		this.baseScaleRoot.localScale = new Vector3 (this.baseScaleRoot.localScale.x, this.baseScaleRoot.localScale.y, (float)numberOfCoins);
	}

	public void Hide()
	{
		if (this.shineCoroutine != null)
		{
			this.StopCoroutine( this.shineCoroutine );
		}
		this.gameObject.SetActive (false);
	}

	public void Shine(bool playNow)
	{
		this.gameObject.SetActive (true);

		if (!playNow)
			return;

		if (this.shineCoroutine != null)
		{
			this.StopCoroutine (this.shineCoroutine);
		}

		this.shineCoroutine = StartCoroutine (this.Shining());
	}

	IEnumerator Shining()
	{
		float progress = 0;

		yield return new WaitForSeconds (this.shineDelay);

		while (progress < 1f)
		{
			progress += Time.deltaTime / shineTime;

			shineOffset = Vector2.Lerp(shineStartOffset, shineEndOffset, progress);
			shineMaterial.SetTextureOffset (textureProperty, shineOffset);
			yield return null;
		}
	}
}
