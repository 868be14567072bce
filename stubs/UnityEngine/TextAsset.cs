// Stand-in for UnityEngine.TextAsset: a text file's contents.

namespace UnityEngine
{
	public class TextAsset : Object
	{
		[SerializeField] private string m_Text = "";

		public TextAsset()
		{
		}

		public TextAsset(string text)
		{
			m_Text = text ?? "";
		}

		public string text { get { return m_Text; } }

		public override string ToString()
		{
			return m_Text;
		}
	}
}
