// Stand-in for UnityEngine.AudioSource: keeps its clip, volume, loop, time and play state;
// plays no sound, and its spectrum data is zeros.
using System;
using UnityEngine.Audio;

namespace UnityEngine
{
	public class AudioBehaviour : Behaviour
	{
	}

	public sealed class AudioSource : AudioBehaviour
	{
		[SerializeField] private AudioClip m_Clip;
		[SerializeField] private AudioMixerGroup m_OutputAudioMixerGroup;
		[SerializeField] private float m_Volume = 1f;
		[SerializeField] private bool m_Loop;

		private float m_Time;
		private bool m_Playing;
		private bool m_Paused;

		/// <summary>A different clip stops the source and moves the playhead back to 0, as in Unity.</summary>
		public AudioClip clip
		{
			get { return m_Clip; }
			set
			{
				if (ReferenceEquals(m_Clip, value))
				{
					return;
				}
				m_Clip = value;
				m_Playing = false;
				m_Paused = false;
				m_Time = 0f;
			}
		}
		public AudioMixerGroup outputAudioMixerGroup { get { return m_OutputAudioMixerGroup; } set { m_OutputAudioMixerGroup = value; } }
		public float volume { get { return m_Volume; } set { m_Volume = Mathf.Clamp01(value); } }
		public bool loop { get { return m_Loop; } set { m_Loop = value; } }

		/// <summary>True from Play until Stop (Pause holds it false until UnPause).</summary>
		public bool isPlaying { get { return m_Playing && !m_Paused; } }

		/// <summary>The playhead in seconds (kept within the clip).</summary>
		public float time
		{
			get { return m_Time; }
			set
			{
				float length = m_Clip != null ? m_Clip.length : 0f;
				m_Time = Mathf.Clamp(value, 0f, length);
			}
		}

		/// <summary>The playhead in samples of the clip's frequency.</summary>
		public int timeSamples
		{
			get { return m_Clip != null ? (int)Math.Round(m_Time * m_Clip.frequency) : 0; }
			set { time = m_Clip != null && m_Clip.frequency > 0 ? (float)value / m_Clip.frequency : 0f; }
		}

		public void Play()
		{
			if (m_Clip == null)
			{
				return;
			}
			// Starts from the playhead, so a time set before Play is kept.
			m_Playing = true;
			m_Paused = false;
		}

		/// <summary>A one-shot neither replaces the clip nor changes the play state.</summary>
		public void PlayOneShot(AudioClip clip)
		{
			PlayOneShot(clip, 1f);
		}

		public void PlayOneShot(AudioClip clip, float volumeScale)
		{
			if (clip != null)
			{
				lastOneShot = clip;
			}
		}

		/// <summary>The clip last given to PlayOneShot; a stand-in helper for hosts and tests.</summary>
		public AudioClip lastOneShot { get; private set; }

		public void Pause()
		{
			if (m_Playing)
			{
				m_Paused = true;
			}
		}

		public void UnPause()
		{
			m_Paused = false;
		}

		public void Stop()
		{
			m_Playing = false;
			m_Paused = false;
			m_Time = 0f;
		}

		/// <summary>Silence: every bin is zero.</summary>
		public void GetSpectrumData(float[] samples, int channel, FFTWindow window)
		{
			if (samples != null)
			{
				Array.Clear(samples, 0, samples.Length);
			}
		}
	}
}
