using System;
using System.Collections.Generic;
using MiniJSON;
using UnityEngine;

// Reads an atlas's sprites from the sprite sheet data (TexturePacker JSON: "frames", each with its "frame" x, y, w, h)
// that a downloaded machine carries beside its atlas texture.
public static class UIAtlasSerialization
{
	public static void SetSpriteDataFromSerializedData(UIAtlas atlas, string data)
	{
		Dictionary<string, object> root = Json.Deserialize(data) as Dictionary<string, object>;
		Dictionary<string, object> frames = root != null && root.ContainsKey("frames") ? root["frames"] as Dictionary<string, object> : null;
		if (frames == null)
		{
			Debug.LogError("UIAtlasSerialization: no sprite frames in the data of " + atlas.name);
			return;
		}
		atlas.spriteList.Clear();
		foreach (KeyValuePair<string, object> entry in frames)
		{
			Dictionary<string, object> frame = ((Dictionary<string, object>)entry.Value)["frame"] as Dictionary<string, object>;
			int dot = entry.Key.LastIndexOf('.');
			UIAtlas.Sprite sprite = new UIAtlas.Sprite();
			sprite.name = dot > 0 ? entry.Key.Substring(0, dot) : entry.Key;
			sprite.outer = new Rect(Convert.ToSingle(frame["x"]), Convert.ToSingle(frame["y"]), Convert.ToSingle(frame["w"]), Convert.ToSingle(frame["h"]));
			atlas.spriteList.Add(sprite);
		}
		atlas.MarkAsDirty();
	}
}
