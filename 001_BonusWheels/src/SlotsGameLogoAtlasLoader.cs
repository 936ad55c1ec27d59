/*
 * Swaps the reference atlas to the current color theme's game logos, logging and stopping if no
 * reference atlas is set.
 */
using UnityEngine;

public class SlotsGameLogoAtlasLoader : AtlasLoader
{
	protected override void LoadCorrectAtlas()
	{
		if (referenceAtlas == null)
		{
			Debug.LogError("UmbrellaLogoAtlasLoader. ReferenceAtlas is null");
			return;
		}
		referenceAtlas.replacement = GameColorTheme.currentGameColorTheme.gameLogos;
		referenceAtlas.MarkAsDirty();
	}
}
