/*
 * Creates the celebration effect from a prefab once and shows it each time this object is enabled.
 * This object stays active until shortly before the effect turns itself off. When this object is
 * disabled, whether by its own timer, by Skip or by the effect, it removes the slots overlay and
 * tells the reels manager that the big win is complete.
 */
using UnityEngine;

public class WinEffectMegaInstantiator : MonoBehaviour
{
	public WinEffectMega winEffectPrefab;

	private WinEffectMega _winEffectInstance;

	private float displayTime = 7f;

	public WinEffectMega winEffectInstance
	{
		get
		{
			if (_winEffectInstance == null)
			{
				_winEffectInstance = Object.Instantiate(winEffectPrefab);
				_winEffectInstance.myInstantiator = this;
			}
			return _winEffectInstance;
		}
	}

	protected virtual void OnEnable()
	{
		if (winEffectInstance == null)
		{
			Debug.LogError("Could not instantiate win effect mega (" + base.gameObject.name + ")");
			displayTime = 0f;
		}
		else
		{
			winEffectInstance.gameObject.SetActive(value: true);
			// With the default of 5 s, this object disables after 4 s, one second before the
			// effect does.
			displayTime = winEffectInstance.disableSelfTime - 1f;
		}
		CancelInvoke();
		Invoke("DisableSelf", displayTime);
		PlaySoundOnEnable();
	}

	protected virtual void OnDisable()
	{
		CancelInvoke();
		SlotsEngine.Instance.RemoveOverlay("ReelsManager.PlayWinEffects");
		ReelsManager.Instance.OnBigWinComplete();
	}

	private void OnDestroy()
	{
		if (_winEffectInstance && _winEffectInstance.gameObject)
		{
			Object.Destroy(_winEffectInstance.gameObject);
		}
	}

	public void Skip()
	{
		winEffectInstance.gameObject.SetActive(value: false);
		base.gameObject.SetActive(value: false);
	}

	private void DisableSelf()
	{
		base.gameObject.SetActive(value: false);
	}

	protected virtual void PlaySoundOnEnable()
	{
	}
}
