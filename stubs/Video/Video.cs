// Stand-in for UnityEngine.Video (VideoClip, VideoPlayer): a player keeps its settings and play state; nothing is decoded. A blank clip ends the frame after Play (loopPointReached) unless it loops.
using System;
using System.Collections.Generic;

namespace UnityEngine.Video
{
	public enum VideoRenderMode
	{
		CameraFarPlane = 0,
		CameraNearPlane = 1,
		RenderTexture = 2,
		MaterialOverride = 3,
		APIOnly = 4,
	}

	public sealed class VideoClip : Object
	{
		public string originalPath { get; set; } = "";
		public double length { get; set; }
		public ulong frameCount { get; set; }
		public double frameRate { get; set; } = 30.0;
		public uint width { get; set; } = 1920;
		public uint height { get; set; } = 1080;
	}

	public sealed class VideoPlayer : Behaviour
	{
		public delegate void EventHandler(VideoPlayer source);

		private static readonly List<VideoPlayer> s_Playing = new List<VideoPlayer>();

		private bool m_IsPlaying;
		private bool m_IsPaused;
		private int m_PlayFrame;

		public event EventHandler loopPointReached;
		public event EventHandler started;
		public event EventHandler prepareCompleted;

		public VideoClip clip { get; set; }
		public string url { get; set; } = "";
		public bool isLooping { get; set; }
		public bool playOnAwake { get; set; } = true;
		public bool waitForFirstFrame { get; set; } = true;
		public bool skipOnDrop { get; set; } = true;
		public float playbackSpeed { get; set; } = 1f;
		public VideoRenderMode renderMode { get; set; } = VideoRenderMode.RenderTexture;
		/// <summary>A scene's player renders into a texture: a blank one by default.</summary>
		public RenderTexture targetTexture { get; set; } = new RenderTexture(1920, 1080, 0);
		public double time { get; set; }
		public long frame { get; set; }
		public bool isPrepared { get; private set; }

		public bool isPlaying
		{
			get { return m_IsPlaying; }
		}

		public bool isPaused
		{
			get { return m_IsPaused; }
		}

		public double length
		{
			get { return clip != null ? clip.length : 0.0; }
		}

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
			m_IsPaused = false;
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

		public void Pause()
		{
			if (m_IsPlaying)
			{
				m_IsPlaying = false;
				m_IsPaused = true;
			}
		}

		public void Stop()
		{
			m_IsPlaying = false;
			m_IsPaused = false;
			isPrepared = false;
			time = 0.0;
			frame = 0;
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
