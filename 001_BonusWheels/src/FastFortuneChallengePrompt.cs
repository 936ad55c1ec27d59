/*
 * Opt-in prompt for the challenge with a countdown from duration, restarted each time the window
 * is enabled. Accepting logs an opt-in and passes to FastFortuneChallengeManager.ExplainFeature;
 * letting the timer run out logs an opt-out. Either way the window hides itself.
 */
using System.Collections.Generic;
using UnityEngine;

public class FastFortuneChallengePrompt : MonoBehaviour
{
	[SerializeField] private GameObject letsDoButton;
	[SerializeField] private float timer;
	[SerializeField] private UILabel timeLabel;
	[SerializeField] private float duration = 10f;


    void Awake()
    {
		UIEventListener.Get(letsDoButton).onClick += LetsDoThis;
    }

	void OnEnable()
	{
		ResetTimer();
	}

    void Update()
    {
        HandleTimer();
    }

	void OnDestroy()
	{
		UIEventListener.Get(letsDoButton).onClick -= LetsDoThis;
	}


	#region UI Button Events
	private void LetsDoThis(GameObject sender)
	{
		TrackingOpportunity(true);
		MonoSingleton<FastFortuneChallengeManager>.Instance.ExplainFeature();
		NGUITools.SetActive(gameObject, false);
	}
	#endregion


	#region Timer
	private void HandleTimer()
	{
		// At or below zero the countdown stops, so the opt-out is logged once per showing.
		if(timer > 0)
		{
			timer -= Time.deltaTime;
			// Whole seconds rounded down: 9.7 left shows 9.
			timeLabel.text = Mathf.FloorToInt(timer).ToString();
			if(timer <= 0)
			{
				// time ran out, close the prompt
				TrackingOpportunity(false);
				NGUITools.SetActive(gameObject, false);
			}
		}
	}
	#endregion


	#region Tracking
	private void TrackingOpportunity(bool opptIn)
	{
		Dictionary<string, object> args = new Dictionary<string, object>();
		args.Add("Opt in", opptIn);
		App.Tracker.track(Events.FAST_FORTUNE_OPP, args, false);
	}
	#endregion


	#region Public
	private void ResetTimer()
	{
		timer = duration;
	}
	#endregion
}
