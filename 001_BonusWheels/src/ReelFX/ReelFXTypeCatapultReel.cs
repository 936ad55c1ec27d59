/*
 * Reel effect that also holds a CatapultReelEffect reference for its users.
 */
namespace ReelFX
{
	public class ReelFXTypeCatapultReel : ReelFXType
	{
		public CatapultReelEffect catapultReelEffect;
	}
}
