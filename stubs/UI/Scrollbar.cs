// Stand-in for UnityEngine.UI.Scrollbar (Unity UI package): value kept in [0, 1].
namespace UnityEngine.UI
{
	public class Scrollbar : Selectable
	{
		[SerializeField]
		private float m_Value;

		protected Scrollbar()
		{
		}

		public float value
		{
			get { return m_Value; }
			set { m_Value = Mathf.Clamp01(value); }
		}
	}
}
