using System.Collections;
using UnityEngine;

// A ring of lights: idle, every other light is lit and they swap each interval; in a spin, one lit light runs around.
public class LightEffects : BaseLightEffects
{
	public GameObject[] lights;
	public float interval = 0.2f;

	public override void ChangeState(STATE newState)
	{
		base.ChangeState(newState);
		if (newState == STATE.IDLE)
		{
			Idle1();
		}
		else
		{
			PlaySpinAnimation();
		}
	}

	public void Idle1()
	{
		Play(false);
	}

	public void PlaySpinAnimation()
	{
		Play(true);
	}

	public void ForceStopAllAnimations()
	{
		StopAllCoroutines();
	}

	public void SetAllLights(bool on)
	{
		foreach (GameObject light in lights)
		{
			NGUITools.SetActive(light, on);
		}
	}

	private void Play(bool chase)
	{
		ForceStopAllAnimations();
		if (gameObject.activeInHierarchy)
		{
			StartCoroutine(Animate(chase));
		}
	}

	private IEnumerator Animate(bool chase)
	{
		for (int step = 0; ; step++)
		{
			for (int i = 0; i < lights.Length; i++)
			{
				NGUITools.SetActive(lights[i], chase ? i == step % lights.Length : (i + step) % 2 == 0);
			}
			yield return new WaitForSeconds(interval);
		}
	}
}
