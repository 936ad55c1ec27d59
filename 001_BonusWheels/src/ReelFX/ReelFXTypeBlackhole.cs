/*
 * Reel effect that also holds a BlackholeEffect reference for its users.
 */
namespace ReelFX
{
	public class ReelFXTypeBlackhole : ReelFXType
	{
		public BlackholeEffect blackholeEffect;
	}
}
