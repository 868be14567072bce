// Stand-in for UnityEngine.AudioClip: a blank clip (silence) whose length, sample count, channels and
// frequency are plain values, by default 1 s of 44100 Hz stereo.
namespace UnityEngine
{
	public sealed class AudioClip : Object
	{
		[SerializeField] private int m_Samples = 44100;
		[SerializeField] private int m_Channels = 2;
		[SerializeField] private int m_Frequency = 44100;

		public AudioClip()
		{
		}

		/// <summary>Seconds; setting it sets the sample count at the clip's frequency.</summary>
		public float length
		{
			get { return m_Frequency > 0 ? (float)m_Samples / m_Frequency : 0f; }
			set { m_Samples = (int)System.Math.Round(value * m_Frequency); }
		}

		/// <summary>Samples per channel.</summary>
		public int samples { get { return m_Samples; } set { m_Samples = value; } }
		public int channels { get { return m_Channels; } set { m_Channels = value; } }

		/// <summary>Samples per second; the length in seconds is kept when it changes.</summary>
		public int frequency
		{
			get { return m_Frequency; }
			set
			{
				float seconds = length;
				m_Frequency = value;
				length = seconds;
			}
		}
	}
}
