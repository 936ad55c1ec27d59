/*
 * A meteor that tweens from a start point to an end point. When it lands, it swaps the symbol at
 * its stored column and row to "wi", plays break particles and hides its rock. SetPosition must
 * run before Play, since it sets the tween ends and registers OnTweenComplete as the finish
 * callback.
 */
using UnityEngine;

public class BlackholeMeteor : MonoBehaviour
{
	[SerializeField] private TweenPosition tweenPosition;
	[SerializeField] private UISprite symbolSprite;
	[SerializeField] private ParticleSystem breakParticles;
	[SerializeField] private GameObject rockObject;
	private int column;
	private int row;

	void MakePixelPerfect() 
	{
		symbolSprite.MakePixelPerfect();
	}

	public void Play()
	{
		SetActive(true);
		
		tweenPosition.Play(true);
		if (rockObject)
		{
			NGUITools.SetActive(rockObject, true);
		}	
	}

	public void Stop()
	{
		SetActive(false);
		tweenPosition.Reset();	
	}
	
	public void SetPosition(Vector3 startPosition, Vector3 endPosition, int x, int y)
	{
		// InverseTransformVector ignores translation, so from and to become offsets in this
		// transform's local space rather than converted positions.
		tweenPosition.from = base.transform.InverseTransformVector(startPosition);
		tweenPosition.to = base.transform.InverseTransformVector(endPosition);
		tweenPosition.eventReceiver = base.gameObject;
		tweenPosition.callWhenFinished = "OnTweenComplete";
		
		
		column = x;
		row = y;
	}

	private void SetActive(bool isActive)
	{
		NGUITools.SetActive(base.gameObject, isActive);
	}
	
	private void OnTweenComplete() 
	{
		
		MonoSingleton<ReelsManager>.Instance.reels[column].GetSymbolStrip().SwapSymbol(row, "wi", false);
		breakParticles.Play(true);
		if (rockObject)
		{
			NGUITools.SetActive(rockObject, false);
		}
	}
}
