using UnityEngine;

namespace ReelFX
{
	// A wild grown over a whole reel, drawn with the level's expanded wild sprite.
	public class ReelFXTypeColumnGrow : ReelFXType
	{
		public const string expandedWild = "wiEx";

		public UISprite column;
		public float growTime = 0.5f;

		public bool ContainsWiEx()
		{
			return column && column.atlas && column.atlas.GetSprite(expandedWild) != null;
		}

		public void Grow(bool animated)
		{
			Play();
			column.spriteName = expandedWild;
			if (animated)
			{
				column.transform.localScale = new Vector3(1f, 0f, 1f);
				TweenScale.Begin(column.gameObject, growTime, Vector3.one);
			}
		}
	}
}
