// Stand-in for UnityEngine.Material: shader properties kept in dictionaries by name.
using System.Collections.Generic;

namespace UnityEngine
{
	public class Material : Object
	{
		private Dictionary<string, Color> m_Colors = new Dictionary<string, Color>();
		private Dictionary<string, float> m_Floats = new Dictionary<string, float>();
		private Dictionary<string, Texture> m_Textures = new Dictionary<string, Texture>();
		private Dictionary<string, Vector4> m_Vectors = new Dictionary<string, Vector4>();

		private Material()
		{
		}

		/// <summary>
		/// The shader argument is ignored in this stub, unlike Unity, where the new material uses
		/// the shader it is given.
		/// </summary>
		public Material(Shader shader)
		{
		}

		/// <summary>A copy of the source: its name and every property.</summary>
		public Material(Material source)
		{
			if (ReferenceEquals(source, null))
			{
				return;
			}
			name = source.name;
			_copyFrom(source);
		}

		public void SetColor(string name, Color value) { m_Colors[name] = value; }
		public void SetFloat(string name, float value) { m_Floats[name] = value; }
		public void SetTexture(string name, Texture value) { m_Textures[name] = value; }
		public void SetVector(string name, Vector4 value) { m_Vectors[name] = value; }

		private void _copyFrom(Material source)
		{
			m_Colors = new Dictionary<string, Color>(source.m_Colors);
			m_Floats = new Dictionary<string, float>(source.m_Floats);
			m_Textures = new Dictionary<string, Texture>(source.m_Textures);
			m_Vectors = new Dictionary<string, Vector4>(source.m_Vectors);
		}

		internal override Object CloneObject(Transform parent)
		{
			Material copy = (Material)base.CloneObject(parent);
			copy._copyFrom(this);
			return copy;
		}
	}
}
