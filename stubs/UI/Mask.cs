// Stand-in for UnityEngine.UI.Mask (Unity UI package): showMaskGraphic kept as a value; nothing is clipped.
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
	public class Mask : UIBehaviour
	{
		[SerializeField]
		private bool m_ShowMaskGraphic = true;

		protected Mask()
		{
		}

		public bool showMaskGraphic
		{
			get { return m_ShowMaskGraphic; }
			set { m_ShowMaskGraphic = value; }
		}
	}
}
