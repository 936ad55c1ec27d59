/*
 * Grabs the screen into a reusable texture shown on a preview panel, either at once or after a
 * three-second on-screen countdown. Setting captureNow in the inspector triggers a capture on the
 * next Update. Each capture first waits for the end of the frame so the rendered image is
 * complete, then reads the pixels, plays a sound and shows how long the read took.
 */
using UnityEngine;
using System.Collections;

public class CaptureScreen : MonoBehaviour
{
	public bool captureNow;
	
	Texture2D	tex;
	public UITexture texture;
	public UIPanel panel;
	public UILabel timerLabel;
	public AudioClip captureSound;
	public UIPanel countdownPanel;
	public UILabel countdownLabel;
	
	private float captureStartTime;
	
	void Start()
	{
		tex = new Texture2D( Screen.width, Screen.height, TextureFormat.RGB24, false);
		texture.mainTexture = tex;
		texture.MakePixelPerfect();
		NGUITools.SetActive( panel.gameObject, false );
	}

	void Update()
	{
		if (captureNow)
		{
			captureNow = false;
			StartCoroutine(CaptureScreenCoroutine() );
		}
	}
	
	public void Capture()
	{
		StartCoroutine(CaptureScreenCoroutine() );
	}
	
	public void Capture(float delay)
	{
		StartCoroutine( WaitThenCapture(delay) );
	}
	
	IEnumerator WaitThenCapture(float delay)
	{
		NGUITools.SetActive( countdownPanel.gameObject, true );
		countdownLabel.text = "3...";
		yield return new WaitForSeconds(1);
	
		countdownLabel.text = "2..";
		yield return new WaitForSeconds(1);
		
		countdownLabel.text = "1";
		yield return new WaitForSeconds(1);
		
		NGUITools.SetActive( countdownPanel.gameObject, false );
		
		StartCoroutine(CaptureScreenCoroutine() );
	}
	
	IEnumerator CaptureScreenCoroutine()
	{	
		yield return new WaitForEndOfFrame();
		
		//begin timing here
		captureStartTime = Time.realtimeSinceStartup;
		// ReadPixels copies from the active render target into the texture, and Apply then uploads
		// it so the UITexture shows the new image.
		tex.ReadPixels(new Rect(0f, 0f, Screen.width, Screen.height), 0, 0 );
		tex.Apply();
		NGUITools.PlaySound( captureSound );
		float timerOutput = Time.realtimeSinceStartup - captureStartTime;

		ShowScreenShot(timerOutput);
	}
	
	void ShowScreenShot(float time)
	{
		NGUITools.SetActive( panel.gameObject, true );
		// Seconds are scaled to milliseconds with two decimals; for example, 0.0123 s shows as
		// (12.30 ms).
		timerLabel.text = "(" +(time*1000).ToString("n2") + " ms)";
		//wait a few seconds
		StartCoroutine( WaitAndHide() );
	}
	
	IEnumerator WaitAndHide()
	{
		yield return new WaitForSeconds( 5f );
	}
	
	void DisableSelf()
	{
		NGUITools.SetActive( panel.gameObject, false );
		NGUITools.SetActive( countdownPanel.gameObject, false );
	}
}
