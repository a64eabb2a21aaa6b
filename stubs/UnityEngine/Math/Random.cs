// Part of the Unity engine stand-in: Random and LayerMask. Random is seeded, so runs repeat.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public static partial class Random
	{
		static System.Random rng = new System.Random(0);

		public static int seed { set => rng = new System.Random(value); }
		public static float value => (float)rng.NextDouble();
		public static float Range(float min, float max) => min + (max - min) * value;
		public static int Range(int min, int max) => max <= min ? min : rng.Next(min, max);
		public static Vector2 insideUnitCircle { get { float a = value * 2f * Mathf.PI, r = Mathf.Sqrt(value); return new Vector2(Mathf.Cos(a) * r, Mathf.Sin(a) * r); } }
	}

	/// <summary>Layers 0-7 are Unity's own; a name the game asks for first gets the next free layer, as if the project settings held it.</summary>
	[Serializable]
	public partial struct LayerMask
	{
		int m_Mask;
		static readonly List<string> names = new List<string> { "Default", "TransparentFX", "Ignore Raycast", "", "Water", "UI", "", "" };

		public int value { get => m_Mask; set => m_Mask = value; }

		public static implicit operator int(LayerMask m) => m.m_Mask;
		public static implicit operator LayerMask(int i) => new LayerMask { m_Mask = i };

		public static int NameToLayer(string layerName)
		{
			if (string.IsNullOrEmpty(layerName)) return -1;
			int i = names.IndexOf(layerName);
			if (i >= 0) return i;
			if (names.Count >= 32) return -1;
			names.Add(layerName);
			return names.Count - 1;
		}
		public static int GetMask(params string[] layerNames)
		{
			int m = 0;
			foreach (var n in layerNames) { int l = NameToLayer(n); if (l >= 0) m |= 1 << l; }
			return m;
		}
	}
}
