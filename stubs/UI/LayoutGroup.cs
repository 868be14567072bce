// Stand-in for UnityEngine.UI.LayoutGroup, HorizontalOrVerticalLayoutGroup and GridLayoutGroup (Unity UI
// package): the settings kept as values, and a plain layout
// that places the active children (keeping their own sizes, or the cell size in a grid) one after another
// from the group's top-left corner, shifted by childAlignment. Positions are local positions measured from
// the group's pivot, the space the stand-in's RectTransform uses. It runs each LateUpdate while the group is
// enabled (as Unity rebuilds dirty layouts before drawing) and in LayoutRebuilder.ForceRebuildLayoutImmediate.
using System.Collections.Generic;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
	public abstract class LayoutGroup : UIBehaviour
	{
		[SerializeField]
		protected TextAnchor m_ChildAlignment = TextAnchor.UpperLeft;

		protected LayoutGroup()
		{
		}

		public TextAnchor childAlignment
		{
			get { return m_ChildAlignment; }
			set { m_ChildAlignment = value; }
		}

		protected RectTransform rectTransform
		{
			get { return (RectTransform)transform; }
		}

		/// <summary>The children the layout places: the active ones, in sibling order.</summary>
		protected List<RectTransform> rectChildren
		{
			get
			{
				List<RectTransform> list = new List<RectTransform>();
				for (int i = 0; i < transform.childCount; i++)
				{
					RectTransform child = transform.GetChild(i) as RectTransform;
					// Every active RectTransform child is placed here, while Unity also leaves out
					// children whose layout element sets ignoreLayout.
					if (child != null && child.gameObject.activeInHierarchy)
					{
						list.Add(child);
					}
				}
				return list;
			}
		}

		public abstract void SetLayoutHorizontal();

		public abstract void SetLayoutVertical();

		/// <summary>Size the children need along an axis (0 = width, 1 = height).</summary>
		internal abstract float GetPreferredSize(int axis);

		internal virtual float GetMinSize(int axis)
		{
			return 0f;
		}

		/// <summary>0 for the start (left / top) of an axis, 0.5 for the middle, 1 for the end.</summary>
		protected float GetAlignmentOnAxis(int axis)
		{
			int index = (int)m_ChildAlignment;
			return axis == 0 ? (index % 3) * 0.5f : (index / 3) * 0.5f;
		}

		protected float GetStartOffset(int axis, float requiredSpaceWithoutPadding)
		{
			Vector2 size = rectTransform.rect.size;
			float available = axis == 0 ? size.x : size.y;
			// The stub has no padding: Unity adds the group's padding to the required space and
			// starts the offset from the left or top padding.
			return (available - requiredSpaceWithoutPadding) * GetAlignmentOnAxis(axis);
		}

		/// <summary>Places a child at pos from the group's left (axis 0) or top (axis 1) edge; size below
		/// zero keeps the child's own size.</summary>
		protected void SetChildAlongAxis(RectTransform rect, int axis, float pos, float size)
		{
			if (rect == null)
			{
				return;
			}
			rect.anchorMin = new Vector2(0f, 1f);
			rect.anchorMax = new Vector2(0f, 1f);
			Vector2 sizeDelta = rect.sizeDelta;
			if (size >= 0f)
			{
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
			else
			{
				size = axis == 0 ? sizeDelta.x : sizeDelta.y;
			}
			Rect group = rectTransform.rect;
			Vector3 local = rect.localPosition;
			if (axis == 0)
			{
				local.x = group.xMin + pos + size * rect.pivot.x;
			}
			else
			{
				local.y = group.yMax - pos - size * (1f - rect.pivot.y);
			}
			rect.localPosition = local;
		}

		private void LateUpdate()
		{
			SetLayoutHorizontal();
			SetLayoutVertical();
		}
	}

	public abstract class HorizontalOrVerticalLayoutGroup : LayoutGroup
	{
		[SerializeField]
		protected float m_Spacing = 0f;

		internal abstract bool isVertical { get; }

		private static float ChildSize(RectTransform child, int axis)
		{
			return axis == 0 ? child.sizeDelta.x : child.sizeDelta.y;
		}

		internal override float GetPreferredSize(int axis)
		{
			List<RectTransform> children = rectChildren;
			bool alongMain = (axis == 1) == isVertical;
			float total = 0f;
			foreach (RectTransform child in children)
			{
				// Reads the child's sizeDelta as it stands, where Unity asks each child's layout
				// elements for a preferred size and adds the group's padding.
				float size = ChildSize(child, axis);
				total = alongMain ? total + size : Mathf.Max(total, size);
			}
			if (alongMain && children.Count > 1)
			{
				total += m_Spacing * (children.Count - 1);
			}
			return total;
		}
	}

	public class GridLayoutGroup : LayoutGroup
	{
		/// <summary>
		/// Unity's Corner also has UpperRight, LowerLeft and LowerRight, and its Axis also has
		/// Vertical; with only UpperLeft and Horizontal named here, cornerX and cornerY in
		/// SetCellsAlongAxis are 0 for the named corner.
		/// </summary>
		public enum Corner
		{
			UpperLeft = 0
		}

		public enum Axis
		{
			Horizontal = 0
		}

		public enum Constraint
		{
			Flexible = 0,
			FixedColumnCount = 1,
			FixedRowCount = 2
		}

		[SerializeField]
		protected Corner m_StartCorner = Corner.UpperLeft;
		[SerializeField]
		protected Axis m_StartAxis = Axis.Horizontal;
		[SerializeField]
		protected Vector2 m_CellSize = new Vector2(100, 100);
		[SerializeField]
		protected Vector2 m_Spacing = Vector2.zero;
		[SerializeField]
		protected Constraint m_Constraint = Constraint.Flexible;
		[SerializeField]
		protected int m_ConstraintCount = 2;

		protected GridLayoutGroup()
		{
		}

		public Corner startCorner
		{
			get { return m_StartCorner; }
			set { m_StartCorner = value; }
		}

		public Axis startAxis
		{
			get { return m_StartAxis; }
			set { m_StartAxis = value; }
		}

		public Vector2 cellSize
		{
			get { return m_CellSize; }
			set { m_CellSize = value; }
		}

		public Vector2 spacing
		{
			get { return m_Spacing; }
			set { m_Spacing = value; }
		}

		public Constraint constraint
		{
			get { return m_Constraint; }
			set { m_Constraint = value; }
		}

		public int constraintCount
		{
			get { return m_ConstraintCount; }
			set { m_ConstraintCount = Mathf.Max(1, value); }
		}

		private float Cell(int axis)
		{
			return axis == 0 ? m_CellSize.x : m_CellSize.y;
		}

		private float Space(int axis)
		{
			return axis == 0 ? m_Spacing.x : m_Spacing.y;
		}

		private float SpanOf(int axis, int count)
		{
			return count <= 0 ? 0f : Cell(axis) * count + Space(axis) * (count - 1);
		}

		private int FlexibleCount(int axis)
		{
			Vector2 size = rectTransform.rect.size;
			float available = axis == 0 ? size.x : size.y;
			return Mathf.Max(1, Mathf.FloorToInt((available + Space(axis) + 0.001f) / (Cell(axis) + Space(axis))));
		}

		internal override float GetPreferredSize(int axis)
		{
			int count = rectChildren.Count;
			int cells;
			if (axis == 0)
			{
				if (m_Constraint == Constraint.FixedColumnCount)
				{
					cells = m_ConstraintCount;
				}
				else if (m_Constraint == Constraint.FixedRowCount)
				{
					cells = Mathf.CeilToInt(count / (float)m_ConstraintCount - 0.001f);
				}
				else
				{
					cells = Mathf.CeilToInt(Mathf.Sqrt(count));
				}
			}
			else
			{
				if (m_Constraint == Constraint.FixedColumnCount)
				{
					cells = Mathf.CeilToInt(count / (float)m_ConstraintCount - 0.001f);
				}
				else if (m_Constraint == Constraint.FixedRowCount)
				{
					cells = m_ConstraintCount;
				}
				else
				{
					cells = Mathf.CeilToInt(count / (float)FlexibleCount(0) - 0.001f);
				}
			}
			// Unlike Unity, no padding is added, and zero cells give 0 here, where Unity's cells ×
			// (cell + spacing) − spacing gives minus one spacing.
			return SpanOf(axis, cells);
		}

		internal override float GetMinSize(int axis)
		{
			if ((axis == 0 && m_Constraint == Constraint.FixedColumnCount) || (axis == 1 && m_Constraint == Constraint.FixedRowCount))
			{
				return SpanOf(axis, m_ConstraintCount);
			}
			return axis == 0 ? SpanOf(0, 1) : GetPreferredSize(1);
		}

		public override void SetLayoutHorizontal()
		{
			SetCellsAlongAxis(0);
		}

		public override void SetLayoutVertical()
		{
			SetCellsAlongAxis(1);
		}

		private void SetCellsAlongAxis(int axis)
		{
			List<RectTransform> children = rectChildren;
			int count = children.Count;
			if (count == 0)
			{
				return;
			}
			int cellCountX;
			int cellCountY;
			if (m_Constraint == Constraint.FixedColumnCount)
			{
				cellCountX = m_ConstraintCount;
				cellCountY = count > cellCountX ? (count / cellCountX + (count % cellCountX > 0 ? 1 : 0)) : 1;
			}
			else if (m_Constraint == Constraint.FixedRowCount)
			{
				cellCountY = m_ConstraintCount;
				cellCountX = count > cellCountY ? (count / cellCountY + (count % cellCountY > 0 ? 1 : 0)) : 1;
			}
			else
			{
				// Unity subtracts the padding from the available space first and counts the cells
				// as unlimited when cell plus spacing is not above zero; neither step is taken
				// here.
				cellCountX = FlexibleCount(0);
				cellCountY = FlexibleCount(1);
			}

			int cornerX = (int)m_StartCorner % 2;
			int cornerY = (int)m_StartCorner / 2;
			int cellsPerMainAxis;
			int actualCellCountX;
			int actualCellCountY;
			if (m_StartAxis == Axis.Horizontal)
			{
				cellsPerMainAxis = cellCountX;
				actualCellCountX = Mathf.Clamp(cellCountX, 1, count);
				actualCellCountY = Mathf.Clamp(cellCountY, 1, Mathf.CeilToInt(count / (float)cellsPerMainAxis));
			}
			else
			{
				cellsPerMainAxis = cellCountY;
				actualCellCountY = Mathf.Clamp(cellCountY, 1, count);
				actualCellCountX = Mathf.Clamp(cellCountX, 1, Mathf.CeilToInt(count / (float)cellsPerMainAxis));
			}

			float start = GetStartOffset(axis, SpanOf(axis, axis == 0 ? actualCellCountX : actualCellCountY));
			for (int i = 0; i < count; i++)
			{
				int posX;
				int posY;
				if (m_StartAxis == Axis.Horizontal)
				{
					posX = i % cellsPerMainAxis;
					posY = i / cellsPerMainAxis;
				}
				else
				{
					posX = i / cellsPerMainAxis;
					posY = i % cellsPerMainAxis;
				}
				if (cornerX == 1)
				{
					posX = actualCellCountX - 1 - posX;
				}
				if (cornerY == 1)
				{
					posY = actualCellCountY - 1 - posY;
				}
				int cell = axis == 0 ? posX : posY;
				SetChildAlongAxis(children[i], axis, start + (Cell(axis) + Space(axis)) * cell, Cell(axis));
			}
		}
	}
}
