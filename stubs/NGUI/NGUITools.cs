// Stand-in for the NGUI widget plugin: NGUITools (children, activation, layers, sounds).
using UnityEngine;

public static class NGUITools
{
	public static float soundVolume = 1f;

	public static GameObject AddChild(GameObject parent)
	{
		GameObject go = new GameObject("GameObject");
		Attach(go, parent);
		return go;
	}

	public static GameObject AddChild(GameObject parent, GameObject prefab)
	{
		GameObject go = Object.Instantiate(prefab, parent != null ? parent.transform : null);
		Attach(go, parent);
		return go;
	}

	static void Attach(GameObject go, GameObject parent)
	{
		if (parent == null)
			return;
		Transform t = go.transform;
		t.SetParent(parent.transform, false);
		t.localPosition = Vector3.zero;
		t.localRotation = Quaternion.identity;
		t.localScale = Vector3.one;
		go.layer = parent.layer;
	}

	public static void SetActive(GameObject go, bool state)
	{
		if (go == null)
			return;
		go.SetActive(state);
		if (!state)
			return;
		foreach (Transform child in go.transform)
			if (child.gameObject.activeSelf)
				return;
		foreach (Transform child in go.transform)
			SetActive(child.gameObject, true);
	}

	public static void SetActiveSelf(GameObject go, bool state)
	{
		go.SetActive(state);
	}

	public static void SetActiveChildren(GameObject go, bool state)
	{
		foreach (Transform child in go.transform)
			SetActive(child.gameObject, state);
	}

	public static void Destroy(Object obj)
	{
		GameObject go = obj is Transform t ? t.gameObject : obj as GameObject;
		if (go != null)
		{
			go.transform.SetParent(null);
			obj = go;
		}
		if (obj != null)
			Object.Destroy(obj);
	}

	public static string GetHierarchy(GameObject go)
	{
		string path = go.name;
		for (Transform p = go.transform.parent; p != null; p = p.parent)
			path = p.name + "/" + path;
		return path;
	}

	public static T FindInParents<T>(GameObject go) where T : Component
	{
		return go != null ? go.GetComponentInParent<T>() : null;
	}

	public static void SetLayer(GameObject go, int layer)
	{
		go.layer = layer;
		foreach (Transform child in go.transform)
			SetLayer(child.gameObject, layer);
	}

	/// <summary>
	/// Returns null here when no AudioListener exists, and Play on the source cuts off its previous
	/// clip; NGUI adds a listener to the main camera and uses PlayOneShot, which lets sounds
	/// overlap.
	/// </summary>
	public static AudioSource PlaySound(AudioClip clip)
	{
		AudioListener listener = Object.FindObjectOfType<AudioListener>();
		if (clip == null || listener == null || soundVolume <= 0f)
			return null;
		AudioSource source = listener.GetComponent<AudioSource>();
		if (source == null)
			source = listener.gameObject.AddComponent<AudioSource>();
		source.clip = clip;
		source.volume = soundVolume;
		source.Play();
		return source;
	}
}
