using UnityEngine;
using System.Collections;

public class WinMessage : MonoBehaviour
{
	private UIPanel panel;
	public UILabel messageLabel;
	public UISprite messageSprite;
	public bool usePanelForFading = true;
	public float fadeInSpeed = 0.25f;
	public float fadeOutSpeed = 0.25f;
	public float messageShowTime = 2.0f;
	public bool destroyWhenFinished;
	public float messageShowDelay;
	public bool tweenPositionIn;
	public Vector3 fadePosition;
	private Vector3 originalPos;
	public ParticleSystem startParticle;
	private UITable parentTable;
	public string messageQueued = string.Empty;
	
	[System.NonSerialized]
	public WinMessageStack winMessageStackParent;

	// Use this for initialization
	void Start ()
	{
		if (panel == null) {
			if (usePanelForFading)
			{
				panel = gameObject.GetComponent<UIPanel> ();
			}
		}
		if (panel == null) {
			if (usePanelForFading && transform.parent != null)
			{	panel = gameObject.GetComponentInParent<UIPanel> ();
			}
		}
		if (panel == null) {
			if (usePanelForFading)
			{	Debug.LogError ("No panel found for "+gameObject.name);
			}
		}
		parentTable = transform.parent.gameObject.GetComponent<UITable>();
		originalPos = transform.localPosition;
		
		if (panel != null) {
			panel.alpha = 0;
		}
		// Turn off the label so that it's not visible.
		messageLabel.enabled = false;
		if (messageSprite != null) {
			messageSprite.enabled = false;
		}
		
		winMessageStackParent = transform.parent.GetComponent<WinMessageStack> ();	// this will be null in most cases
	}
	
	void TestMessage () {
		
	}
	
	public void ShowMessage (string msg)
	{
		this.messageQueued = string.Empty;
		NGUITools.SetActive (gameObject, true);
		enabled = true;
		transform.localPosition = originalPos;
		
		// Set up a delay before the receipt is shown.
		StartParticle();
		if ( this.gameObject.activeInHierarchy && this.enabled )
		{	StartCoroutine (ShowMessageDelayed (msg));
		}
		else
		{	this.messageQueued = msg;
			Invoke ("checkMessageQueued", 0.20f);
		}
	}
	
	
	// Check if message is queued and show
	void checkMessageQueued()
	{	if (this.messageQueued != string.Empty)
		this.ShowMessage (this.messageQueued);
	}
	
	IEnumerator ShowMessageDelayed (string msg)
	{
		yield return new WaitForSeconds (messageShowDelay);
		
		// Turn the label on and set the text.
		messageLabel.enabled = true;
		messageLabel.text = msg;
		if (messageSprite != null) {
			messageSprite.enabled = true;
		}
		
		// If using the parent panel, fade that alpha.  Otherwise, just fade the label's alpha.
		if (panel)
		{
			TweenAlpha.Begin (panel.gameObject, fadeInSpeed, 1.0f);
		}
		else {
			TweenAlpha.Begin (messageLabel.gameObject, fadeInSpeed, 1.0f);
			if (messageSprite != null) {
				messageSprite.alpha = 0;
				TweenAlpha.Begin (messageSprite.gameObject, fadeInSpeed, 1.0f);
			}
		}
		
		// Set a timer that will actually hide the message again.
		yield return StartCoroutine (WaitAndHideMessage (messageShowTime));
	}
	
	IEnumerator WaitAndHideMessage (float waitTime)
	{
		yield return new WaitForSeconds (waitTime);
		
		HideMessage ();
	}
	
	void HideMessage ()
	{
		UITweener tweener;
		// If using the parent panel, fade that alpha.  Otherwise, just fade the label's alpha.
		if (panel != null)
		{
			TweenAlpha.Begin (panel.gameObject, fadeOutSpeed, 0f).callWhenFinished = "DisableLabel";
			tweener = panel.gameObject.GetComponent<UITweener> ();
			tweener.eventReceiver = gameObject;
		}
		else {
			
			TweenAlpha.Begin (messageLabel.gameObject, fadeOutSpeed, 0f).callWhenFinished = "DisableLabel";
			
			if (messageSprite != null) {
				TweenAlpha.Begin (messageSprite.gameObject, fadeOutSpeed, 0.0f);
			}
			tweener = messageLabel.gameObject.GetComponent<UITweener> ();
			tweener.eventReceiver = gameObject;
		}
	}
	
	public void DisableLabel ()
	{		
		this.messageLabel.enabled = false;
		if (this.messageSprite != null)
		{
			this.messageSprite.enabled = false;
		}
		if (this.destroyWhenFinished) {
			NGUITools.Destroy (this.gameObject);
			if (this.parentTable)
			{	this.parentTable.Reposition ();
			}
		}
		else {
			NGUITools.SetActive (this.gameObject, false);
		}
		
		if (this.winMessageStackParent != null)
		{	this.winMessageStackParent.Reposition ();
		}
	}
	
	private void StartParticle()
	{
		if (this.startParticle != null)
		{
			this.startParticle.Play();
		}
	}
}
