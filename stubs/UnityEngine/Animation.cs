// Stand-in for UnityEngine.Animation (legacy animation component): clips are blank, so a played clip
// has ended at once.
namespace UnityEngine
{
	public sealed class Animation : Behaviour
	{
		public bool Play()
		{
			return true;
		}

		public void Stop()
		{
		}

		public void Rewind()
		{
		}
	}
}
