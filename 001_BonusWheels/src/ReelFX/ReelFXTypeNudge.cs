/*
 * Reel effect adding nothing; ReelFXRoot finds it by its type.
 */
namespace ReelFX
{
	public class ReelFXTypeNudge : ReelFXType
	{
	}
}
