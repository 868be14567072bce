// Stand-in for UnityEngine.RuntimeAnimatorController and AnimationClip: blank animation assets.
namespace UnityEngine
{
	public class RuntimeAnimatorController : Object
	{
		public RuntimeAnimatorController()
		{
		}
	}

	/// <summary>A blank clip: it lasts no time, so a state playing it ends at once.</summary>
	public sealed class AnimationClip : Object
	{
		public AnimationClip()
		{
		}
	}
}
