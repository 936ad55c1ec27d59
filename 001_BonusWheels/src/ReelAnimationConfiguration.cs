using UnityEngine;

[System.Serializable]
public class ReelAnimationConfiguration : ScriptableObject
{
	[Header("Nudging")]
	public GoEaseType nudgeEaseType;
	
	[Header("Spin")]
	public float spinSpeed = 3.51f;
	[HideInInspector]
	public float spinSpeedRandomize = 0.5f; // randomized on start, adds additional randomness to this.spinSpeed
	
	public float spinTime = 0.80f;			// seconds to spin for at full speed
	public float spinTimeIncrement = 0.25f; // addition seconds to spin by for each reel - thus the 3rd reel will spin for spinTime + 2 * this.spinTimeIncrement
	
	public AnimationCurve spinTweenCurve = AnimationCurve.Linear(0, 0, 1, 1);
	
	public float[] normalSpinTimeIncrements = new float[]{.25f, .50f, .75f };
	public float[] scatterSpinTimeIncrements = new float[]{.50f, .75f, 1f };
	
	
	[Header("Stop")]
	public float decelerationTime = 0.7f;
	public AnimationCurve decelerationCurve = AnimationCurve.Linear(0, 1, 1, 0);
	
	public float stopBounceAmt = 1.85f;		// how many symbols will spin through in the bounce effect
	public float stopBounceTime = 0.54f;	// seconds it will take to learn the bounce
	
	// Animation for the wind up stop, where the reel slides up a bit, then back down
	public float windUpAmt = 0.10f; // this is a percentage of a symbol
	public float windUpTime = 0.25f;  // seconds
	public float staggerTime = 0.05f;	// delay in seconds before reels start the stop process
	
	public GoEaseType windUpEaseType = GoEaseType.CircInOut;
	
	[Tooltip("Time spent nudging per step (post spin nudges")]
	public float nudgeTime = 0.7f;
}
