// Stand-in for UnityEngine.UI.ContentSizeFitter and LayoutRebuilder (Unity UI package): a fitter sizes its
// RectTransform to the preferred (or minimum) size of what it holds -- a layout group's children, a text's
// estimated size, an image's sprite -- when asked (SetLayoutHorizontal/Vertical, a forced rebuild) and each
// LateUpdate while enabled.
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
	public class ContentSizeFitter : UIBehaviour
	{
		public enum FitMode
		{
			Unconstrained = 0,
			MinSize = 1
		}

		[SerializeField]
		protected FitMode m_HorizontalFit = FitMode.Unconstrained;
		[SerializeField]
		protected FitMode m_VerticalFit = FitMode.Unconstrained;

		protected ContentSizeFitter()
		{
		}

		public FitMode horizontalFit
		{
			get { return m_HorizontalFit; }
			set { m_HorizontalFit = value; }
		}

		public FitMode verticalFit
		{
			get { return m_VerticalFit; }
			set { m_VerticalFit = value; }
		}

		private void HandleSelfFittingAlongAxis(int axis)
		{
			FitMode fitting = axis == 0 ? m_HorizontalFit : m_VerticalFit;
			if (fitting == FitMode.Unconstrained)
			{
				return;
			}
			RectTransform rect = (RectTransform)transform;
			float size = fitting == FitMode.MinSize ? LayoutSizes.GetMinSize(rect, axis) : LayoutSizes.GetPreferredSize(rect, axis);
			Vector2 sizeDelta = rect.sizeDelta;
			if (axis == 0)
			{
				sizeDelta.x = size;
			}
			else
			{
				sizeDelta.y = size;
			}
			rect.sizeDelta = sizeDelta;
		}

		public virtual void SetLayoutHorizontal()
		{
			HandleSelfFittingAlongAxis(0);
		}

		public virtual void SetLayoutVertical()
		{
			HandleSelfFittingAlongAxis(1);
		}

		private void LateUpdate()
		{
			SetLayoutHorizontal();
			SetLayoutVertical();
		}
	}

	public class LayoutRebuilder
	{
		/// <summary>Lays out layoutRoot's tree at once: fitters from the leaves up (so a parent measures its
		/// children's fitted sizes), then fitters and layout groups from the root down.</summary>
		public static void ForceRebuildLayoutImmediate(RectTransform layoutRoot)
		{
			if (layoutRoot == null)
			{
				return;
			}
			FitFromLeaves(layoutRoot);
			LayoutFromRoot(layoutRoot);
		}

		private static void FitFromLeaves(Transform t)
		{
			if (!t.gameObject.activeInHierarchy)
			{
				return;
			}
			for (int i = 0; i < t.childCount; i++)
			{
				FitFromLeaves(t.GetChild(i));
			}
			foreach (ContentSizeFitter fitter in t.GetComponents<ContentSizeFitter>())
			{
				if (fitter.enabled)
				{
					fitter.SetLayoutHorizontal();
					fitter.SetLayoutVertical();
				}
			}
		}

		private static void LayoutFromRoot(Transform t)
		{
			if (!t.gameObject.activeInHierarchy)
			{
				return;
			}
			foreach (ContentSizeFitter fitter in t.GetComponents<ContentSizeFitter>())
			{
				if (fitter.enabled)
				{
					fitter.SetLayoutHorizontal();
					fitter.SetLayoutVertical();
				}
			}
			foreach (LayoutGroup group in t.GetComponents<LayoutGroup>())
			{
				if (group.enabled)
				{
					group.SetLayoutHorizontal();
					group.SetLayoutVertical();
				}
			}
			for (int i = 0; i < t.childCount; i++)
			{
				LayoutFromRoot(t.GetChild(i));
			}
		}
	}

	/// <summary>The preferred and minimum sizes of a RectTransform's content: the largest among its enabled
	/// layout group, texts and image (as Unity's LayoutUtility takes the largest of its layout elements).</summary>
	internal static class LayoutSizes
	{
		public static float GetPreferredSize(RectTransform rect, int axis)
		{
			float size = 0f;
			foreach (Component c in rect.GetComponents<Component>())
			{
				Behaviour b = c as Behaviour;
				if (b != null && !b.enabled)
				{
					continue;
				}
				if (c is LayoutGroup group)
				{
					size = Mathf.Max(size, group.GetPreferredSize(axis));
				}
				else if (c is Text text)
				{
					size = Mathf.Max(size, axis == 0 ? text.preferredWidth : text.preferredHeight);
				}
				else if (c is TMPro.TMP_Text tmp)
				{
					size = Mathf.Max(size, axis == 0 ? tmp.preferredWidth : tmp.preferredHeight);
				}
				else if (c is Image image && image.sprite != null && image.type != Image.Type.Sliced && image.type != Image.Type.Tiled)
				{
					Rect r = image.sprite.rect;
					size = Mathf.Max(size, axis == 0 ? r.width : r.height);
				}
			}
			return size;
		}

		public static float GetMinSize(RectTransform rect, int axis)
		{
			float size = 0f;
			foreach (LayoutGroup group in rect.GetComponents<LayoutGroup>())
			{
				if (group.enabled)
				{
					size = Mathf.Max(size, group.GetMinSize(axis));
				}
			}
			return size;
		}
	}
}
