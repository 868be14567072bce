// Stand-in for UnityEngine.Animator, AnimatorStateInfo and AnimatorClipInfo: parameters and the current
// state are stored; clips are blank, so a played state ends at once (normalizedTime 1) unless the
// animator is paused with speed 0, which holds the time it was given.
using System.Collections.Generic;
using System.Text;

namespace UnityEngine
{
	public class Animator : Behaviour
	{
		private const string BASE_LAYER = "Base Layer.";

		private static readonly Dictionary<int, string> s_names = new Dictionary<int, string>();

		[SerializeField] private RuntimeAnimatorController m_Controller;
		[SerializeField] private bool m_KeepAnimatorStateOnDisable;
		[SerializeField] private float m_Speed = 1f;

		private Dictionary<int, float> m_Floats;
		private Dictionary<int, bool> m_Bools;
		private HashSet<int> m_Triggers;

		private string m_StateName = "";
		private float m_NormalizedTime = 1f;

		public RuntimeAnimatorController runtimeAnimatorController
		{
			get { return m_Controller; }
			set { m_Controller = value; }
		}

		public bool keepAnimatorStateOnDisable
		{
			get { return m_KeepAnimatorStateOnDisable; }
			set { m_KeepAnimatorStateOnDisable = value; }
		}

		/// <summary>Playback speed of every layer; 0 holds the current state at its time.</summary>
		public float speed
		{
			get { return m_Speed; }
			set
			{
				if (m_Speed != 0f && value == 0f)
				{
					m_NormalizedTime = _currentTime();
				}
				m_Speed = value;
			}
		}

		/// <summary>The same hash for the same name on every run (CRC-32 of the UTF-8 name, as Unity).</summary>
		public static int StringToHash(string name)
		{
			if (name == null)
			{
				name = "";
			}
			uint crc = 0xFFFFFFFFu;
			foreach (byte b in Encoding.UTF8.GetBytes(name))
			{
				crc ^= b;
				for (int k = 0; k < 8; k++)
				{
					crc = (crc & 1u) != 0 ? (crc >> 1) ^ 0xEDB88320u : crc >> 1;
				}
			}
			int hash = (int)~crc;
			lock (s_names)
			{
				s_names[hash] = name;
			}
			return hash;
		}

		private static string _nameOf(int hash)
		{
			string name;
			lock (s_names)
			{
				return s_names.TryGetValue(hash, out name) ? name : hash.ToString();
			}
		}

		// ---------------------------------------------------------------- parameters

		private Dictionary<int, float> _floats { get { return m_Floats ?? (m_Floats = new Dictionary<int, float>()); } }
		private Dictionary<int, bool> _bools { get { return m_Bools ?? (m_Bools = new Dictionary<int, bool>()); } }
		private HashSet<int> _triggers { get { return m_Triggers ?? (m_Triggers = new HashSet<int>()); } }

		public void SetFloat(string name, float value) { SetFloat(StringToHash(name), value); }
		public void SetFloat(int id, float value) { _floats[id] = value; }
		public float GetFloat(string name) { return GetFloat(StringToHash(name)); }
		public float GetFloat(int id) { float v; return _floats.TryGetValue(id, out v) ? v : 0f; }

		public void SetBool(string name, bool value) { SetBool(StringToHash(name), value); }
		public void SetBool(int id, bool value) { _bools[id] = value; }
		public bool GetBool(string name) { return GetBool(StringToHash(name)); }
		public bool GetBool(int id) { bool v; return _bools.TryGetValue(id, out v) && v; }

		/// <summary>Sets the trigger; it stays set until ResetTrigger (no controller graph consumes it here).</summary>
		public void SetTrigger(string name) { SetTrigger(StringToHash(name)); }
		public void SetTrigger(int id) { _triggers.Add(id); }
		public void ResetTrigger(string name) { ResetTrigger(StringToHash(name)); }
		public void ResetTrigger(int id) { _triggers.Remove(id); }

		// ---------------------------------------------------------------- states

		public void Play(string stateName, int layer, float normalizedTime) { _play(StringToHash(stateName), normalizedTime); }
		public void Play(int stateNameHash, int layer, float normalizedTime) { _play(stateNameHash, normalizedTime); }

		public void CrossFade(string stateName, float normalizedTransitionDuration) { CrossFade(stateName, normalizedTransitionDuration, -1, float.NegativeInfinity); }
		public void CrossFade(string stateName, float normalizedTransitionDuration, int layer, float normalizedTimeOffset) { _play(StringToHash(stateName), normalizedTimeOffset); }

		/// <summary>Hash 0 keeps the current state and only sets its time, as in Unity.</summary>
		private void _play(int hash, float normalizedTime)
		{
			if (hash != 0)
			{
				string name = _nameOf(hash);
				if (name.StartsWith(BASE_LAYER))
				{
					name = name.Substring(BASE_LAYER.Length);
				}
				if (name != m_StateName && float.IsNegativeInfinity(normalizedTime))
				{
					normalizedTime = 0f;
				}
				m_StateName = name;
			}
			if (!float.IsNegativeInfinity(normalizedTime))
			{
				m_NormalizedTime = normalizedTime;
			}
		}

		private float _currentTime()
		{
			// A blank clip has no length: unless paused, the state has already reached its end.
			return m_Speed == 0f ? m_NormalizedTime : 1f;
		}

		public bool IsInTransition(int layerIndex)
		{
			return false;
		}

		public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex)
		{
			AnimatorStateInfo info = new AnimatorStateInfo();
			info.m_Name = StringToHash(m_StateName);
			info.m_Path = StringToHash(BASE_LAYER + m_StateName);
			info.m_NormalizedTime = _currentTime();
			return info;
		}

		public AnimatorClipInfo[] GetCurrentAnimatorClipInfo(int layerIndex)
		{
			AnimationClip clip = new AnimationClip();
			clip.name = m_StateName;
			AnimatorClipInfo info = new AnimatorClipInfo();
			info.m_Clip = clip;
			return new AnimatorClipInfo[] { info };
		}
	}

	public struct AnimatorStateInfo
	{
		internal int m_Name;
		internal int m_Path;
		internal float m_NormalizedTime;

		public bool IsName(string name)
		{
			int hash = Animator.StringToHash(name);
			return hash == m_Name || hash == m_Path;
		}

		public int shortNameHash { get { return m_Name; } }
		public int fullPathHash { get { return m_Path; } }
		public float normalizedTime { get { return m_NormalizedTime; } }
	}

	public struct AnimatorClipInfo
	{
		internal AnimationClip m_Clip;

		public AnimationClip clip { get { return m_Clip; } }
	}
}
