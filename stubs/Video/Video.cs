// Stand-in for UnityEngine.Video (VideoClip, VideoPlayer): a player keeps its settings and play state; nothing is decoded. A blank clip ends the frame after Play (loopPointReached) unless it loops.
using System.Collections.Generic;

namespace UnityEngine.Video
{
	public sealed class VideoClip : Object
	{
	}

	public sealed class VideoPlayer : Behaviour
	{
		public delegate void EventHandler(VideoPlayer source);

		private static readonly List<VideoPlayer> s_Playing = new List<VideoPlayer>();

		private bool m_IsPlaying;
		private int m_PlayFrame;

		public event EventHandler loopPointReached;
		public event EventHandler started;
		public event EventHandler prepareCompleted;

		public VideoClip clip { get; set; }
		public bool isLooping { get; set; }
		/// <summary>A scene's player renders into a texture: a blank one by default.</summary>
		public RenderTexture targetTexture { get; set; } = new RenderTexture(1920, 1080, 0);
		public bool isPrepared { get; private set; }

		public void Prepare()
		{
			isPrepared = true;
			if (prepareCompleted != null)
			{
				prepareCompleted(this);
			}
		}

		public void Play()
		{
			if (!isPrepared)
			{
				Prepare();
			}
			bool wasPlaying = m_IsPlaying;
			m_IsPlaying = true;
			if (!wasPlaying)
			{
				m_PlayFrame = Time.frameCount;
				if (!s_Playing.Contains(this))
				{
					s_Playing.Add(this);
				}
				if (started != null)
				{
					started(this);
				}
			}
		}

		public void Stop()
		{
			m_IsPlaying = false;
			isPrepared = false;
			s_Playing.Remove(this);
		}

		/// <summary>Raises loopPointReached (the clip reached its end).</summary>
		public void RaiseLoopPointReached()
		{
			if (loopPointReached != null)
			{
				loopPointReached(this);
			}
		}

		/// <summary>
		/// Called by the host once a frame: a non-looping player that has played since an earlier frame
		/// reaches the end of its blank clip -- it stops and raises loopPointReached.
		/// </summary>
		public static void UpdateAll()
		{
			foreach (VideoPlayer player in s_Playing.ToArray())
			{
				if (player == null)
				{
					s_Playing.Remove(player);
					continue;
				}
				if (!player.m_IsPlaying || player.isLooping || Time.frameCount <= player.m_PlayFrame)
				{
					continue;
				}
				player.m_IsPlaying = false;
				s_Playing.Remove(player);
				player.RaiseLoopPointReached();
			}
		}
	}
}
