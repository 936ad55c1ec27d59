// Stand-in for the HSBColor script: a colour as hue, saturation and brightness (each 0..1), converted to and from RGB.
using System;
using UnityEngine;

public struct HSBColor
{
	public float h, s, b, a;

	public HSBColor(Color color)
	{
		float max = Math.Max(color.r, Math.Max(color.g, color.b));
		float min = Math.Min(color.r, Math.Min(color.g, color.b));
		float range = max - min;
		h = 0f;
		if (range > 0f)
		{
			if (max == color.r)
				h = (color.g - color.b) / range;
			else if (max == color.g)
				h = (color.b - color.r) / range + 2f;
			else
				h = (color.r - color.g) / range + 4f;
			h = (h / 6f + 1f) % 1f;
		}
		s = max > 0f ? range / max : 0f;
		b = max;
		a = color.a;
	}

	public Color ToColor()
	{
		float sector = (h - MathF.Floor(h)) * 6f;
		int i = (int)sector % 6;
		float f = sector - MathF.Floor(sector);
		float p = b * (1f - s), q = b * (1f - s * f), t = b * (1f - s * (1f - f));
		switch (i)
		{
			case 0: return new Color(b, t, p, a);
			case 1: return new Color(q, b, p, a);
			case 2: return new Color(p, b, t, a);
			case 3: return new Color(p, q, b, a);
			case 4: return new Color(t, p, b, a);
			default: return new Color(b, p, q, a);
		}
	}

	public static Color ChangeHSB(Color color, float hueShift, float saturationScale, float brightnessScale)
	{
		HSBColor hsb = new HSBColor(color);
		hsb.h += hueShift;
		hsb.s = Math.Clamp(hsb.s * saturationScale, 0f, 1f);
		hsb.b = Math.Clamp(hsb.b * brightnessScale, 0f, 1f);
		return hsb.ToColor();
	}
}
