/*
 * Builds a stack of 3D coins at startup, plays their staggered drop, and later removes them by
 * flight, by particles or instantly. Awake creates, places and wires every coin; Play starts each
 * coin's tween; landing callbacks fire a sparkle per coin and a glow once the last coin lands.
 * Reset restores all coins so the stack can play again.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class CoinStacks3D : MonoBehaviour {

	public Coin3D coin3DPrefab;
	private Coin3D[] coins;
	
	public int numberOfCoins = 16;
	public Vector3 initialPosition = new Vector3(0f, -4.0f, 0f);
	public float coinHeight = 0.064f;
	public float delayBetweenCoins = 0.2f;
	public float delay = 0f;
	
	public AnimationCurve fallCurve = new AnimationCurve(
		new Keyframe (0.0f, 1.0f),
		new Keyframe (1.0f, 0.0f));
	public float duration = 3.0f;
	
	public Vector3 randomRotation = new Vector3(0f, 3f, 0f);
	public Vector3 randomPosition = new Vector3(2.0f, 0f, 2f);
	
	private AnimationState animationState = AnimationState.None;
	private float animationProgress = 0;
	public bool playNow;	// debug

	public SpriteRenderer shadowSprite;

	public Transform cashOutDestination;

	[Header ("Glow Shine:")]
	public Coin3DGlowEffect coin3DGlowEffect;
	public bool playShineOnComplete = false;

	public ParticleSystem sparkleRing;

	[System.NonSerialized]
	public Coin3D lastCoinLanded;

	public FlyingParticles cashOutParticleSystem;

	public enum AnimationState{
		None,	// Not animating
		Falling,	// Falling animation
		Waiting,	// Waiting next update call
		CashingOut	// Transfering coins
	}
	
	void Awake () { 
		
		this.coins = new Coin3D[this.numberOfCoins];
		
		for (int i=0; i<this.numberOfCoins; i++)
		{
			GameObject g = GameObject.Instantiate( this.coin3DPrefab.gameObject ) as GameObject;
			this.coins[i] = g.GetComponent<Coin3D> ();
			this.coins[i].transform.parent = this.transform;

			this.coins[i].index = i;

			// Delays grow by delayBetweenCoins per index, so with the defaults coin 3 starts 0.6 s
			// after Play and higher coins start later.
			this.coins[i].tweenDelay = this.delay + (i * this.delayBetweenCoins);

			this.coins[i].tweenDuration = this.duration;

			Vector3 randPos = new Vector3(Random.Range (-this.randomPosition.x, this.randomPosition.x),
			                              Random.Range (-this.randomPosition.y, this.randomPosition.y), 
			                              Random.Range (-this.randomPosition.z, this.randomPosition.z));
			// Both positions share the height i * coinHeight plus the same jitter, so coin 5 rests
			// 0.32 above the base; the start position adds initialPosition on top.
			this.coins[i].SetupOriginalPositon(this, this.initialPosition + (Vector3.up * (i*this.coinHeight)) + randPos, Vector3.up * (i*this.coinHeight) + randPos);
			this.coins[i].transform.localPosition = this.coins[i].originalPosition;
			
			Vector3 randomRotation = new Vector3(Random.Range (-this.randomRotation.x, this.randomRotation.x), 
			                                     Random.Range (-this.randomRotation.y, this.randomRotation.y), 
			                                     Random.Range (-this.randomRotation.z, this.randomRotation.z));

			// The random tilt is applied after SetupOriginalPositon, so the rotation restored by
			// Reset does not include it.
			this.coins[i].transform.localRotation = this.coin3DPrefab.transform.localRotation * Quaternion.Euler (randomRotation);

			// Only the bottom coin gets the shadow, which is moved under it horizontally while
			// keeping its own height.
			if (this.shadowSprite && i==0)
			{
				this.coins[i].shadowSprite = this.shadowSprite;
				this.coins[i].shadowSprite.transform.position = new Vector3 (this.coins[i].transform.position.x, this.shadowSprite.transform.position.y , this.coins[i].transform.position.z );
			}

			this.coins[i].onCoinLanded.AddListener (this.OnCoinLanded);
		}

		if (this.coin3DGlowEffect)
		{
			this.coin3DGlowEffect.SetNumberOfCoins( numberOfCoins );
		}

		// Last coin has to know when it lands:
		this.coins [this.coins.Length - 1].onCoinLanded.AddListener (this.OnLastCoinLanded);

		this.Reset ();
	}

	public void Reset()
	{
		for (int i=0; i<this.numberOfCoins; i++)
		{
			this.coins[i].gameObject.SetActive(true);
			this.coins[i].transform.localPosition = this.coins[i].originalPosition;
			this.coins[i].transform.localRotation = this.coins[i].originalRotation;

		}

		if (this.coin3DGlowEffect)
		{
			this.coin3DGlowEffect.Hide ();
		}
	}
	
	#region Falling Behavior
	void Update () {
		if (playNow)
		{
			playNow = false;
			this.Play ();
		}
	}
	
	public void Play ()
	{
		this.animationState = AnimationState.Falling;
		this.animationProgress = 0;
		
		for (int i=0; i<this.coins.Length; i++)
		{
			this.coins[i].RandomizeTimeOffset(0f, 0.1f);
			this.coins[i].TweenPosition( this.fallCurve, this.coins[i].originalPosition, this.coins[i].destinationPosition);
		}
		
	}
	#endregion

	#region Cashing Out
	public void CashOutFlying()
	{
		StartCoroutine (FlyingOut ());
	}

	IEnumerator FlyingOut()
	{
		float timeBetween = 0.1f;
		for (int i=this.numberOfCoins-1; i>= 0; i--)
		{
			this.coins[i].FlyTo (this.cashOutDestination.position, 0.75f);
			// Coins leave from the top of the stack down, and the gap shrinks by a quarter before
			// each wait, with up to the same amount added: the first wait is 0.075-0.15 s, then
			// 0.056-0.1125 s.
			timeBetween *= 0.75f;
			yield return new WaitForSeconds (timeBetween + Random.Range(0f, timeBetween));
		}
	}

	public void CashOutAsParticles(FlyingParticles ps=null)
	{
		// A null argument keeps the previously assigned particle system.
		if (ps != null)
		{
			this.cashOutParticleSystem = ps;
		}

		StartCoroutine (TurningToParticles ());
	}

	IEnumerator TurningToParticles()
	{
		float timeBetween = 0.1f;
		for (int i=this.numberOfCoins-1; i>= 0; i--)
		{
			this.coins[i].ScaleOut();
			// Each coin shrinks away while a particle is emitted at its position, using the same
			// accelerating cadence as FlyingOut.
			this.cashOutParticleSystem.AddParticle(this.coins[i].transform.position);
			timeBetween *= 0.75f;
			yield return new WaitForSeconds (timeBetween + Random.Range(0f, timeBetween));
		}
	}


	public void CashOutNoAnimation()
	{
		for (int i=this.numberOfCoins-1; i>= 0; i--)
		{
			this.coins[i].gameObject.SetActive(false);
		}
	}
	#endregion

	#region Callbacks
	private void OnLastCoinLanded()
	{
		if (this.coin3DGlowEffect)
		{
			// Shine activates the glow every time but only animates it when playShineOnComplete is
			// true.
			this.coin3DGlowEffect.Shine( this.playShineOnComplete );

		}
	}

	private void OnCoinLanded()
	{
		if (this.sparkleRing)
		{
			// The coin set lastCoinLanded just before this event, so the single sparkle burst
			// appears where that coin came to rest.
			this.sparkleRing.transform.position = this.lastCoinLanded.transform.position;
			this.sparkleRing.Emit (1);
		}
	}

	#endregion
}
