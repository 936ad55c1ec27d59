/*
 * Tints a particle system to the glow color of the reel symbol it belongs to. It asks
 * SpecialSymbolAnimation for that color each time the symbol's "OnSymbolChanged" event fires. When
 * the level turns off special-symbol effects, Awake disables the component before it subscribes.
 */
using UnityEngine;

[RequireComponent(typeof(ParticleSystem))]
public class SpecialSymbolParticleColor : MonoBehaviour
{
	public ReelSymbol reelSymbol;

	private ParticleSystem particles;

	public SpecialSymbolAnimation specialSymbolAnimation;

	private void Awake()
	{
		if (!LevelManager.CurrentLevel.useSpecialSymbolFX)
		{
			base.enabled = false;
			return;
		}
		if (reelSymbol)
		{
			this.AddEventListener("OnSymbolChanged", reelSymbol, OnSymbolChanged);
		}
		particles = GetComponent<ParticleSystem>();
	}

	private void Start()
	{
		if (!MonoSingleton<ReelsManager>.Instance)
		{
			return;
		}
	}

	private void OnDestroy()
	{
		// Unsubscribes only while the reel symbol still exists.
		if (reelSymbol && reelSymbol.gameObject)
		{
			this.RemoveEventListener("OnSymbolChanged", reelSymbol, OnSymbolChanged);
		}
	}

	private void OnSymbolChanged(IEventObject aEvent)
	{
		string spriteName = reelSymbol.sprite.spriteName;
		Color startColor = specialSymbolAnimation.GetSymbolColor(spriteName);
		particles.startColor = startColor;
	}
}
