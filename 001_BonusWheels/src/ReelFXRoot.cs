/*
 * LoadOnDemand places a prefab from Resources under this object, with its effects stopped.
 * GetReelFX returns the effect of a type for a given reel; if there is none, it copies the first
 * one found, moved by the distance between the two reels. Play and Stop go through these, and a
 * negative reel means every effect of that type.
 */
using ReelFX;
using UnityEngine;

// Holds the reel effects; one loaded or placed in the scene serves reel 0 and is copied along the reels as others ask.
public class ReelFXRoot : MonoBehaviour
{
	public const string resourcesFolder = "ReelFX/";

	public void LoadOnDemand(string prefabName)
	{
		GameObject prefab = Resources.Load<GameObject>(resourcesFolder + prefabName);
		if (prefab == null)
		{
			Debug.LogError("ReelFXRoot: no effect at Resources/" + resourcesFolder + prefabName);
			return;
		}
		GameObject effect = NGUITools.AddChild(gameObject, prefab);
		effect.name = prefabName;
		// Loaded effects start stopped and inactive; the true argument makes inactive children
		// findable here and in the lookups below.
		foreach (ReelFXType fx in effect.GetComponentsInChildren<ReelFXType>(true))
		{
			fx.Stop();
		}
	}

	public T GetReelFX<T>(int reel) where T : ReelFXType
	{
		T template = null;
		foreach (T fx in GetComponentsInChildren<T>(true))
		{
			if (fx.reel == reel)
			{
				return fx;
			}
			// The template is the first effect of this type in hierarchy order.
			if (template == null)
			{
				template = fx;
			}
		}
		if (template == null)
		{
			return null;
		}
		Reel[] reels = MonoSingleton<ReelsManager>.Instance.reels;
		T copy = NGUITools.AddChild(template.transform.parent.gameObject, template.gameObject).GetComponent<T>();
		copy.name = template.name + reel;
		copy.reel = reel;
		// For example, with a template for reel 0 at x = 0 and reel 1 at x = 200, reel 1's copy
		// sits at x = 200.
		copy.transform.position = template.transform.position + reels[reel].transform.position - reels[template.reel].transform.position;
		copy.Stop();
		return copy;
	}

	public void Play<T>(int reel) where T : ReelFXType
	{
		if (reel < 0)
		{
			// A negative reel plays only the effects that already exist; no copies are made.
			foreach (T fx in GetComponentsInChildren<T>(true))
			{
				fx.Play();
			}
			return;
		}
		T effect = GetReelFX<T>(reel);
		if (effect != null)
		{
			effect.Play();
		}
	}

	public void Stop<T>(int reel) where T : ReelFXType
	{
		foreach (T fx in GetComponentsInChildren<T>(true))
		{
			if (reel < 0 || fx.reel == reel)
			{
				fx.Stop();
			}
		}
	}
}
