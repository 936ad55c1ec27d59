using UnityEngine;

// Points a reference atlas at the atlas that fits the running game, when it wakes.
public abstract class AtlasLoader : MonoBehaviour
{
	public UIAtlas referenceAtlas;

	void Awake()
	{
		LoadCorrectAtlas();
	}

	protected abstract void LoadCorrectAtlas();
}
