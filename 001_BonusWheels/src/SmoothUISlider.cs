using UnityEngine;

/// <summary>
/// Add this script to a slider with an empty background (or a background that shows past the thumb dude),
/// and it will smoothly transition between slider values.
/// </summary>
[RequireComponent( typeof(UISlider) )]
public class SmoothUISlider : MonoBehaviour
{
	#region private local variables

	[SerializeField] float sliderTime = 2.0f; // seconds to cross the slider
	[SerializeField] float minimumTime = 1.0f; // minimum amount of time to tween

	private float mSliderValue = 0.0f; // Used in SliderValue()
	public float previousSliderValue = 0.0f; // for detecting difference
	float mSliderTween = 0.0f;

	UISlider _slider;

	// =================== inspector ===================

	[SerializeField] GoEaseType easeType; // Make editable in inspector
	[SerializeField] SliderParticleEffect sliderParticleEffect;

	[SerializeField] bool test = false;
	float testValue = 0.5f;

	int maxUpTimes = 0;
	GameObject sendMaxUpCallBackTo = null;

	// for public variable slider values
	public float sliderValue { get { return mSliderValue; } set { mSliderValue = value; StartSlider(); } }
	public float sliderTween { get { return mSliderTween; } set { mSliderTween = value; } } // in case anyone ever needs to set it...

	UISlider slider   { get { if ( null == _slider ) _slider =(UISlider)GetComponent (typeof( UISlider ) ); return _slider; } }
	[SerializeField] bool debug = false;


	GoTweenChain chain = null;

	float minSliderValue = 0.001f; // when a slider < 0.1%, it won't display (and we want to see the whole range)
	#endregion



	/// <summary>
	/// SetSliderValue - use this call whenever you want to tween a slider to a new value.
	/// Specify maxUpTimes if you want the bar to go through the whole slider one or more
	/// times before it ends on the toValue. Add a gameObject for the sendMaxUpCallBackTo variable
	/// if you want a call to the OnProgressTweenComplete() when the bar actually hits its final
	/// toValue. Be sure to add the OnProgressTweenComplete to your controller.
	/// </summary>
	/// <param name="toValue">To value.</param>
	/// <param name="maxUpTimes">Max up times.</param>
	public void SetSliderValue ( float toValue, int maxUpTimes = 0, GameObject sendMaxUpCallBackTo = null )
	{
		this.maxUpTimes = maxUpTimes;  // user specifies how many times (beyond the first up) the slider will hit 100%. 0 is default, one way move-to case. 1 or more will bump to 100% N times before going to toValue.
		if ( sendMaxUpCallBackTo != null ) this.sendMaxUpCallBackTo = sendMaxUpCallBackTo; // if specified, we'll send an OnProgressTweenComplete to this gameObject at the end (toValue situation)
		sliderValue = toValue; // the setter calls StartSlider(), which starts the tween when needed
	}


	private void StartSlider ()
	{
		if ( !gameObject.activeInHierarchy ) { // can't really animate UGUI with inactive animators just reset value, and don't tween
			SetSlider ( mSliderValue );
			return;
		}

		if ( mSliderValue > previousSliderValue || maxUpTimes > 0 ) {  // if we're going up, (or maxUp times is "on" and going same), then we tween
			StartTweeningSlider ( mSliderValue );
			return;
		}
		
		if ( mSliderValue <= previousSliderValue || maxUpTimes == 0 ) { // if we're going down, just set the value
			SetSlider ( mSliderValue );
			return;
		}
	}


	private void StartTweeningSlider ( float toValue )
	{
		if ( debug ) Debug.LogError ( "StartTweeningSlider ---------> slider up (toValue: " + toValue + ", maxUpTimes: " + maxUpTimes + ")" );

		float timeToWait = Mathf.Max( Mathf.Abs(1.0f - previousSliderValue) * sliderTime, minimumTime ); // only tweening 3/4 scale takes .75*sliderTime


		if ( null != chain  ) {
			chain.destroy( );
		}
		chain = new GoTweenChain( );


		for ( int i = 0; i <maxUpTimes; ++i ) {  
			GoTweenConfig tweenToConfig = new GoTweenConfig( ).floatProp( "sliderTween", 1.0f ).setEaseType( easeType ).onBegin( sliderBegin => { 
				sliderParticleEffect.StartEffect(); 
			} ).onUpdate( sliderUpdate => UpdateTweeningSlider( ) ).
			    onComplete( complete => OnMaxUpReached( ) );
			GoTween currentTween = new GoTween( this, timeToWait, tweenToConfig );
			timeToWait = sliderTime; // the second and following tweens up to 100% cross the whole slider
			chain.append( currentTween );
		}

		// doing the last tween (either the move to, or the last move up in double-up situation)
		timeToWait = Mathf.Max( Mathf.Abs(toValue - previousSliderValue) * sliderTime, minimumTime ); // only tweening 3/4 scale takes .75*sliderTime
		GoTweenConfig tweenToConfig2 = new GoTweenConfig( ).floatProp( "sliderTween", toValue ).setEaseType( easeType ).onBegin( sliderBegin2 => { 
			sliderParticleEffect.StartEffect(); 
		} ).onUpdate( sliderUpdate2 => UpdateTweeningSlider( ) );
		GoTween currentTween2 = new GoTween( this, timeToWait, tweenToConfig2 );

		chain.append( currentTween2 );

		chain.setOnCompleteHandler( complete2 => OnTweenComplete( ) );
		chain.autoRemoveOnComplete = true;
		chain.play( );

		maxUpTimes = 0; // once we call it the first time, it just goes back to normal...
	}

	void OnDisable() {
		Go.killAllTweensWithTarget( this );
		if ( null != chain ) chain.destroy( );
	}

	/// <summary>
	/// This function gets fired on each update of the slider value...
	/// </summary>
	private void UpdateTweeningSlider ()
	{
		slider.sliderValue = (mSliderTween > minSliderValue) ? mSliderTween : minSliderValue; // help show a tiny bit of the bar for low amounts (so it doesn't look mostly empty)
	}


	/// <summary>
	/// If the script is not attached to a tweened progress bar, this is the call to show a new value without tweening
	/// </summary>
	public void SetSlider ( float val )
	{
		slider.sliderValue = (val > minSliderValue) ? val : minSliderValue; // help show a tiny bit of the bar for low amounts (so it doesn't look mostly empty)
		sliderParticleEffect.StopEffect();
		mSliderTween = val;
		previousSliderValue = val;  // once we set it, it's the start of the next tween...
	}


	/// <summary>
	/// Called on the OnComplete() event of the ultimate (toValue) tween of the slider
	/// </summary>
	void OnTweenComplete ()
	{
		if ( gameObject == null ) { Debug.LogError ( "Avoiding null in SmoothUISlider. :)" ); return; }

		if ( debug ) Debug.LogError ( "OnTweenComplete - final tween complete... mSliderValue: " + this.mSliderTween + " / " + this.mSliderValue + "\n" + NGUITools.GetHierarchy( gameObject ) );

		SetSlider( this.mSliderValue ); // by definition the tweened value will be the slider's value here. Either just done tweening, or never tweened, and now set to terminating value

		if ( null != sendMaxUpCallBackTo && sendMaxUpCallBackTo != gameObject && sendMaxUpCallBackTo.activeInHierarchy ) {
			sendMaxUpCallBackTo.SendMessage( "OnProgressTweenComplete" );
		}
	}


	/// <summary>
	/// OnMaxUpReached - called during tween between maxUps. Resets the bar from 100% back to 0 so it can tween back up.
	/// </summary>
	void OnMaxUpReached ()
	{
		if ( debug ) {
			Debug.LogError ( "OnMaxUpReached!" );
		}

		if ( null != sendMaxUpCallBackTo && sendMaxUpCallBackTo != gameObject && sendMaxUpCallBackTo.activeInHierarchy ) {
			sendMaxUpCallBackTo.SendMessage( "OnMaxUpReached" );
		}

		sliderParticleEffect.StopEffect();

		// reset bar to 0
		mSliderTween = 0.0f;
		sliderTween = 0.0f;
		previousSliderValue = 0.0f;
	}
}
