/*
 * Builds single objects in a fresh world and runs game time on them. It checks that the font
 * colour tween ends on its target colours and then disables itself, and that a hide-on-spin label
 * fades out after the spin notification.
 */
using UnityEngine;
using UnityEngine.StandIn;
using Xunit;

public class PluginTests
{
	[Fact]
	public void EasyFontColourTweenBlendsTheTextColoursAndStopsAtTheEnd()
	{
		Play.Start();
		GameObject text = World.Build("WinText", null, typeof(EasyFontTextMesh), typeof(TweenColorEasyFont));
		TweenColorEasyFont tween = text.GetComponent<TweenColorEasyFont>();
		tween.duration = 1f;
		tween.tweenOutline = true;
		// With a one-second duration, half a second lands mid-blend, so the blue channel is
		// checked to be between 0.3 and 0.7 rather than at either end.
		World.RunFor(0.5f);
		Color halfway = text.GetComponent<EasyFontTextMesh>().FontColorBottom;
		World.RunFor(1f);
		EasyFontTextMesh mesh = text.GetComponent<EasyFontTextMesh>();

		Assert.InRange(halfway.b, 0.3f, 0.7f);
		Assert.Equal(tween.bottomTo.b, mesh.FontColorBottom.b, 4);
		Assert.Equal(tween.outlineTo.b, mesh.OutlineColor.b, 4);
		Assert.False(tween.enabled);
	}

	[Fact]
	public void ASpinStartNotificationFadesOutTheLabelsThatHideOnSpin()
	{
		Play.Start();
		GameObject label = World.Build("LastWin", null, typeof(UILabel), typeof(HideOnSpinStart));
		label.GetComponent<UILabel>().text = "WIN 500";
		label.GetComponent<HideOnSpinStart>().hideType = HideOnSpinStart.HideType.HideByFadeAlpha;
		// One frame runs first so the label's component is active before the notification is
		// posted.
		World.Step();

		NotificationCenter.DefaultCenter.PostNotification(null, "OnSpinStarted");
		World.RunFor(0.5f);
		string fading = Host.GameHost.Screen();
		World.RunFor(1f);

		Assert.Contains("LastWin: WIN 500", fading);
		Assert.Equal(0f, label.GetComponent<UILabel>().alpha);
		Assert.DoesNotContain("WIN 500", Host.GameHost.Screen());
	}
}
