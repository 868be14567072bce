// Stand-in for Unity.Collections.NativeArray<T> (Collections package): the type only; src/ holds one and never reads it.
namespace Unity.Collections
{
	public struct NativeArray<T> where T : struct
	{
	}
}
