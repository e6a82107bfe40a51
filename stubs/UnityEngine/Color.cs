// Stand-in for the Unity engine: Color (not Unity's code; written from the game's calls).
using System;

namespace UnityEngine
{
	[Serializable]
	public struct Color
	{
		public float r;
		public float g;
		public float b;
		public float a;

		public Color(float r, float g, float b, float a)
		{
			this.r = r;
			this.g = g;
			this.b = b;
			this.a = a;
		}

		public Color(float r, float g, float b) : this(r, g, b, 1f)
		{
		}

		public static Color clear { get { return new Color(0f, 0f, 0f, 0f); } }
		public static Color white { get { return new Color(1f, 1f, 1f); } }
		public static Color black { get { return new Color(0f, 0f, 0f); } }

		public static Color Lerp(Color a, Color b, float t)
		{
			t = Mathf.Clamp01(t);
			return new Color(a.r + (b.r - a.r) * t, a.g + (b.g - a.g) * t, a.b + (b.b - a.b) * t, a.a + (b.a - a.a) * t);
		}

		public static Color HSVToRGB(float H, float S, float V)
		{
			if (S == 0f)
				return new Color(V, V, V);
			if (V == 0f)
				return black;
			float h6 = H * 6f;
			int i = (int)Math.Floor(h6);
			float f = h6 - i;
			float p = V * (1f - S), q = V * (1f - S * f), t = V * (1f - S * (1f - f));
			Color c;
			switch (i)
			{
				case 0: case 6: c = new Color(V, t, p); break;
				case 1: c = new Color(q, V, p); break;
				case 2: c = new Color(p, V, t); break;
				case 3: c = new Color(p, q, V); break;
				case 4: c = new Color(t, p, V); break;
				default: c = new Color(V, p, q); break;
			}
			// Channels are clamped to 0..1 here, but Unity's three-argument HSVToRGB is HDR and
			// leaves them unclamped, so a V above 1 gives a different result.
			return new Color(Mathf.Clamp01(c.r), Mathf.Clamp01(c.g), Mathf.Clamp01(c.b));
		}

		public static bool operator ==(Color x, Color y)
		{
			float dr = x.r - y.r, dg = x.g - y.g, db = x.b - y.b, da = x.a - y.a;
			return dr * dr + dg * dg + db * db + da * da < 9.99999944E-11f;
		}

		public static bool operator !=(Color x, Color y) { return !(x == y); }
	}
}
