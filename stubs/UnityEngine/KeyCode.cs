// Stand-in for UnityEngine.KeyCode (legacy input key codes): the members src/ uses, Unity's values.
namespace UnityEngine
{
	public enum KeyCode
	{
		Backspace = 8
	}
}
