// Stand-in for UnityEngine.UI.Graphic and MaskableGraphic (Unity UI package): colour, material and raycast
// target kept as values; nothing is drawn.
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
	public abstract class Graphic : UIBehaviour
	{
		private static Material s_DefaultUI;

		[SerializeField]
		protected Material m_Material;
		[SerializeField]
		private Color m_Color = Color.white;
		[SerializeField]
		private bool m_RaycastTarget = true;

		protected Graphic()
		{
		}

		/// <summary>The shared material a graphic draws with when none is assigned (Unity's default UI material).</summary>
		public static Material defaultGraphicMaterial
		{
			get
			{
				if (s_DefaultUI == null)
				{
					s_DefaultUI = new Material(Shader.Find("UI/Default"));
					s_DefaultUI.name = "Default UI Material";
				}
				return s_DefaultUI;
			}
		}

		public virtual Material defaultMaterial
		{
			get { return defaultGraphicMaterial; }
		}

		public virtual Color color
		{
			get { return m_Color; }
			set { m_Color = value; }
		}

		public virtual bool raycastTarget
		{
			get { return m_RaycastTarget; }
			set { m_RaycastTarget = value; }
		}

		public virtual Material material
		{
			get { return m_Material != null ? m_Material : defaultMaterial; }
			set { m_Material = value; }
		}

		public RectTransform rectTransform
		{
			get { return (RectTransform)transform; }
		}

		/// <summary>The Canvas the graphic sits under: the nearest one among its parents (a UI scene always has
		/// one; when the blank content has none, the root object stands for it).</summary>
		public Canvas canvas
		{
			get
			{
				Canvas found = gameObject.GetComponentInParent<Canvas>();
				if (found == null)
				{
					found = transform.root.gameObject.GetComponent<Canvas>();
				}
				return found;
			}
		}

		/// <summary>Sizes the RectTransform to the graphic's own content (overridden by Image and RawImage).</summary>
		public virtual void SetNativeSize()
		{
		}
	}

	public abstract class MaskableGraphic : Graphic
	{
	}
}
