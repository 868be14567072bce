// Stand-in for UnityEngine.UI.BaseMeshEffect, Shadow and Outline (Unity UI package): mesh modifiers of a
// graphic. Shadow and Outline add offset, tinted copies of the vertices behind the originals.
using System.Collections.Generic;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
	public abstract class BaseMeshEffect : UIBehaviour
	{
		protected BaseMeshEffect()
		{
		}

		public abstract void ModifyMesh(VertexHelper vh);
	}

	public class Shadow : BaseMeshEffect
	{
		[SerializeField]
		private Color m_EffectColor = new Color(0f, 0f, 0f, 0.5f);
		[SerializeField]
		private Vector2 m_EffectDistance = new Vector2(1f, -1f);
		[SerializeField]
		private bool m_UseGraphicAlpha = true;

		protected Shadow()
		{
		}

		public Color effectColor
		{
			get { return m_EffectColor; }
			// Unlike Unity, which marks the graphic's vertices dirty when the colour is set, this
			// stub only stores the colour and asks for no mesh rebuild.
			set { m_EffectColor = value; }
		}

		public Vector2 effectDistance
		{
			get { return m_EffectDistance; }
			// This stub keeps the distance as given, while Unity clamps each axis to between -600
			// and 600 and also marks the graphic's vertices dirty.
			set { m_EffectDistance = value; }
		}

		public bool useGraphicAlpha
		{
			get { return m_UseGraphicAlpha; }
			set { m_UseGraphicAlpha = value; }
		}

		/// <summary>Appends to verts a copy of verts[start..end) moved by (x, y) in the effect colour.</summary>
		protected void ApplyShadowZeroAlloc(List<UIVertex> verts, Color32 color, int start, int end, float x, float y)
		{
			for (int i = start; i < end; ++i)
			{
				UIVertex vt = verts[i];
				Vector3 v = vt.position;
				v.x += x;
				v.y += y;
				vt.position = v;
				Color32 newColor = color;
				if (m_UseGraphicAlpha)
				{
					newColor.a = (byte)((newColor.a * verts[i].color.a) / 255);
				}
				vt.color = newColor;
				verts.Add(vt);
			}
		}

		/// <summary>Puts the shadow copies first, so the originals are drawn over them.</summary>
		protected static void Finish(VertexHelper vh, List<UIVertex> output, int originalCount)
		{
			List<UIVertex> ordered = output.GetRange(originalCount, output.Count - originalCount);
			ordered.AddRange(output.GetRange(0, originalCount));
			vh.Clear();
			vh.AddUIVertexTriangleStream(ordered);
		}

		public override void ModifyMesh(VertexHelper vh)
		{
			if (!IsActive())
			{
				return;
			}
			List<UIVertex> output = new List<UIVertex>();
			vh.GetUIVertexStream(output);
			int count = output.Count;
			ApplyShadowZeroAlloc(output, effectColor, 0, count, effectDistance.x, effectDistance.y);
			Finish(vh, output, count);
		}
	}

	public class Outline : Shadow
	{
		protected Outline()
		{
		}

		public override void ModifyMesh(VertexHelper vh)
		{
			if (!IsActive())
			{
				return;
			}
			List<UIVertex> output = new List<UIVertex>();
			vh.GetUIVertexStream(output);
			int count = output.Count;
			ApplyShadowZeroAlloc(output, effectColor, 0, count, effectDistance.x, effectDistance.y);
			ApplyShadowZeroAlloc(output, effectColor, 0, count, effectDistance.x, -effectDistance.y);
			ApplyShadowZeroAlloc(output, effectColor, 0, count, -effectDistance.x, effectDistance.y);
			ApplyShadowZeroAlloc(output, effectColor, 0, count, -effectDistance.x, -effectDistance.y);
			Finish(vh, output, count);
		}
	}
}
