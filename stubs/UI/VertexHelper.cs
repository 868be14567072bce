// Stand-in for UnityEngine.UI.VertexHelper (Unity UI package): a graphic's vertices kept as a triangle
// stream (three UIVertex per triangle).
using System;
using System.Collections.Generic;

namespace UnityEngine.UI
{
	public class VertexHelper : IDisposable
	{
		private readonly List<UIVertex> m_Stream = new List<UIVertex>();

		public VertexHelper()
		{
		}

		public void Clear()
		{
			m_Stream.Clear();
		}

		/// <summary>Fills stream with the vertices as triangles, three per triangle.</summary>
		public void GetUIVertexStream(List<UIVertex> stream)
		{
			if (stream == null)
			{
				return;
			}
			stream.Clear();
			stream.AddRange(m_Stream);
		}

		/// <summary>Adds the triangles of verts (three vertices each).</summary>
		public void AddUIVertexTriangleStream(List<UIVertex> verts)
		{
			if (verts == null)
			{
				return;
			}
			m_Stream.AddRange(verts);
		}

		public void Dispose()
		{
			m_Stream.Clear();
		}
	}
}
