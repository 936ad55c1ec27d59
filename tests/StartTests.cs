/*
 * Starts the game, loads the game scene and steps the simulated world to check the coin glow's
 * shine, the camera and an empty error log.
 */
using Host;
using UnityEngine;
using UnityEngine.StandIn;
using Xunit;

public class StartTests
{
	[Fact]
	public void LoadingTheGameSceneRunsItsComponentsLifecycleAndCoroutines()
	{
		Play.Start();

		Application.LoadLevel(Scenes.Game);
		World.Step();
		Coin3DGlowEffect glow = Object.FindObjectOfType<Coin3DGlowEffect>();
		glow.Shine(true);
		World.RunFor(0.5f);
		Vector2 halfway = glow.shineRenderer.sharedMaterial.GetTextureOffset(glow.textureProperty);
		World.RunFor(1.5f);

		Assert.Equal(Scenes.Game, Application.loadedLevelName);
		Assert.True(Camera.main.enabled);
		// After 0.5 of the 2 simulated seconds the shine must be partway, with y between 0.2 and
		// 0.5.
		Assert.InRange(halfway.y, 0.2f, 0.5f);
		Assert.Equal(glow.shineEndOffset, glow.shineRenderer.sharedMaterial.GetTextureOffset(glow.textureProperty));
		Assert.Empty(World.Errors);
	}
}
