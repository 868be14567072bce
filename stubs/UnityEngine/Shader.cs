// Stand-in for UnityEngine.Shader: a blank shader known by its name (the UI stand-in builds its
// default material from one).
using System.Collections.Generic;

namespace UnityEngine
{
	public sealed class Shader : Object
	{
		private static readonly Dictionary<string, Shader> s_shaders = new Dictionary<string, Shader>();

		private Shader()
		{
		}

		/// <summary>The same blank shader for the same name.</summary>
		public static Shader Find(string name)
		{
			name = name ?? "";
			lock (s_shaders)
			{
				Shader shader;
				if (!s_shaders.TryGetValue(name, out shader))
				{
					shader = new Shader();
					shader.name = name;
					s_shaders[name] = shader;
				}
				return shader;
			}
		}
	}
}
