// Stand-in for UnityEngine.Animation (legacy animation component): remembers the clip last played;
// clips are blank, so a played clip has ended at once and isPlaying stays false.
namespace UnityEngine
{
	public sealed class Animation : Behaviour
	{
		[SerializeField] private AnimationClip m_Clip;
		[SerializeField] private bool m_PlayAutomatically = true;

		private string m_LastPlayed = "";
		private int m_PlayCount;

		public AnimationClip clip { get { return m_Clip; } set { m_Clip = value; } }
		public bool playAutomatically { get { return m_PlayAutomatically; } set { m_PlayAutomatically = value; } }

		/// <summary>A blank clip lasts no time, so nothing is still playing.</summary>
		public bool isPlaying { get { return false; } }

		/// <summary>The clip name last played ("" for the default clip); a stand-in helper for hosts and tests.</summary>
		public string lastPlayed { get { return m_LastPlayed; } }

		/// <summary>How many times Play was called; a stand-in helper for hosts and tests.</summary>
		public int playCount { get { return m_PlayCount; } }

		public bool Play()
		{
			return Play(m_Clip != null ? m_Clip.name : "");
		}

		public bool Play(string animation)
		{
			m_LastPlayed = animation ?? "";
			m_PlayCount++;
			return true;
		}

		public bool IsPlaying(string name)
		{
			return false;
		}

		public void Stop()
		{
		}

		public void Stop(string name)
		{
		}

		public void Rewind()
		{
		}

		public void Rewind(string name)
		{
		}
	}
}
