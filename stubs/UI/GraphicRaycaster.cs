// Stand-in for UnityEngine.UI.GraphicRaycaster (Unity UI package): a component whose enabled flag says
// whether its canvas takes pointer input; no raycast is made.
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
	public class GraphicRaycaster : BaseRaycaster
	{
		protected GraphicRaycaster()
		{
		}
	}
}
