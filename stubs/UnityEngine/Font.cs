// Stand-in for UnityEngine.Font: a blank font asset (a name only).
namespace UnityEngine
{
	public class Font : Object
	{
		public Font()
		{
		}
	}
}
