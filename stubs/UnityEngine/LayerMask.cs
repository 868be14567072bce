// Stand-in for UnityEngine.LayerMask: layer names map to stable indices (Unity's built-in layers
// first, any other name gets the next free index up to 31).
using System.Collections.Generic;

namespace UnityEngine
{
	public struct LayerMask
	{
		private static readonly List<string> s_layers = new List<string>
		{
			"Default", "TransparentFX", "Ignore Raycast", "", "Water", "UI"
		};

		/// <summary>The same index for the same name on every call; -1 for an empty name or when all 32 are used.</summary>
		public static int NameToLayer(string layerName)
		{
			if (string.IsNullOrEmpty(layerName))
			{
				return -1;
			}
			lock (s_layers)
			{
				int index = s_layers.IndexOf(layerName);
				if (index >= 0)
				{
					return index;
				}
				if (s_layers.Count >= 32)
				{
					return -1;
				}
				s_layers.Add(layerName);
				return s_layers.Count - 1;
			}
		}
	}
}
