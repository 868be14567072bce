// Stand-in for Unity.VisualScripting (Visual Scripting package): only the AddComponent extension on Component that src/ uses.
using UnityEngine;

namespace Unity.VisualScripting
{
	public static class ComponentHolderProtocol
	{
		/// <summary>Adds a T to the component's GameObject.</summary>
		public static T AddComponent<T>(this Component component) where T : Component
		{
			return component.gameObject.AddComponent<T>();
		}
	}
}
