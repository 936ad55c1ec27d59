/*
 * Turns on the listed UIPanels one at a time, one second apart, after a one-second delay at start.
 * Hide and Show switch all of them together, and dontUseThisFeature disables both the start
 * sequence and those calls.
 */
using System.Collections;
using UnityEngine;

public class PanelRenderManager : MonoSingleton<PanelRenderManager> 
{
	public bool dontUseThisFeature = false;
	public UIPanel[] targetPanels;
	

	// Use this for initialization
	void Start () 
	{
		if (!dontUseThisFeature)
		{
			StartCoroutine(StepRenderPanels());
		}
		else
		{
			this.enabled = false;
		}
	}

	public IEnumerator StepRenderPanels()
	{
		yield return new WaitForSeconds(1f);
		// Null entries are skipped without a wait. With panels [A, null, B], A is enabled at 1s
		// and B at 2s.
		for (int i=0; i < targetPanels.Length; i++)
		{
			if (targetPanels[i] != null)
			{
				targetPanels[i].enabled = true;
				yield return new WaitForSeconds(1f);
			}
		}
	}

	public void HidePanels()
	{
		if (!dontUseThisFeature)
		{
			switchPanels(false);
			Debug.Log("HidePanels complete");
		}
	}

	public void ShowPanels()
	{
		if (!dontUseThisFeature)
		{
			switchPanels(true);
			Debug.Log("ShowPanels complete");
		}
	}

	private void switchPanels(bool flag)
	{
		for (int i=0; i < targetPanels.Length; i++)
		{
			if (targetPanels[i] != null)
			{
				targetPanels[i].enabled = flag;
			}
		}
	}
}
