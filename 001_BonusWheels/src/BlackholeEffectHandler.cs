/*
 * Drives the blackhole reel effect on reel 0 of the ReelsManager's reelFX. Start fetches that
 * reel's BlackholeEffect and runs its SetUp; the other methods need Start to have run first. They
 * forward to the effect, and HideAll also stops the reel FX and hides every meteor.
 */
using UnityEngine;

public class BlackholeEffectHandler : MonoBehaviour
{
	private BlackholeEffect blackholeEffect;

	private void Start () 
	{
		LoadEffect();
	}

	public void HideAll()
	{
		MonoSingleton<ReelsManager>.Instance.reelFX.Stop<ReelFX.ReelFXTypeBlackhole>(0);
		blackholeEffect.PlayBlackhole(false);
		blackholeEffect.HideAllMeteors();
	}

	public void PlayBlackhole() 
	{
		MonoSingleton<ReelsManager>.Instance.reelFX.Play<ReelFX.ReelFXTypeBlackhole>(0);
		blackholeEffect.PlayBlackhole(true);
	}

	public void PlayMeteor (int column, int row) 
	{
		blackholeEffect.PlayMeteor(column, row);
	}

	private void LoadEffect () 
	{
		ReelFX.ReelFXTypeBlackhole reelFX = MonoSingleton<ReelsManager>.Instance.reelFX.GetReelFX<ReelFX.ReelFXTypeBlackhole>(0);
		blackholeEffect = reelFX.blackholeEffect;
		
		blackholeEffect.SetUp();
	}
}
