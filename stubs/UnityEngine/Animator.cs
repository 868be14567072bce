// Stand-in for UnityEngine.Animator, AnimatorStateInfo and AnimatorClipInfo: parameters and the current
// state are stored; clips are blank, so a played state ends at once (normalizedTime 1) unless the
// animator is paused with speed 0, which holds the time it was given.
using System;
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
		private Dictionary<int, int> m_Ints;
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

		public float playbackTime { get; set; }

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
		private Dictionary<int, int> _ints { get { return m_Ints ?? (m_Ints = new Dictionary<int, int>()); } }
		private Dictionary<int, bool> _bools { get { return m_Bools ?? (m_Bools = new Dictionary<int, bool>()); } }
		private HashSet<int> _triggers { get { return m_Triggers ?? (m_Triggers = new HashSet<int>()); } }

		public void SetFloat(string name, float value) { SetFloat(StringToHash(name), value); }
		public void SetFloat(int id, float value) { _floats[id] = value; }
		public float GetFloat(string name) { return GetFloat(StringToHash(name)); }
		public float GetFloat(int id) { float v; return _floats.TryGetValue(id, out v) ? v : 0f; }

		public void SetInteger(string name, int value) { SetInteger(StringToHash(name), value); }
		public void SetInteger(int id, int value) { _ints[id] = value; }
		public int GetInteger(string name) { return GetInteger(StringToHash(name)); }
		public int GetInteger(int id) { int v; return _ints.TryGetValue(id, out v) ? v : 0; }

		public void SetBool(string name, bool value) { SetBool(StringToHash(name), value); }
		public void SetBool(int id, bool value) { _bools[id] = value; }
		public bool GetBool(string name) { return GetBool(StringToHash(name)); }
		public bool GetBool(int id) { bool v; return _bools.TryGetValue(id, out v) && v; }

		/// <summary>Sets the trigger; it stays set until ResetTrigger (no controller graph consumes it here).</summary>
		public void SetTrigger(string name) { SetTrigger(StringToHash(name)); }
		public void SetTrigger(int id) { _triggers.Add(id); }
		public void ResetTrigger(string name) { ResetTrigger(StringToHash(name)); }
		public void ResetTrigger(int id) { _triggers.Remove(id); }

		/// <summary>True while the trigger is set (a stand-in helper for hosts and tests).</summary>
		public bool IsTriggerSet(string name) { return _triggers.Contains(StringToHash(name)); }

		// ---------------------------------------------------------------- states

		/// <summary>The name of the current layer-0 state ("" for the controller's entry state).</summary>
		public string currentStateName { get { return m_StateName; } }

		public void Play(string stateName) { Play(stateName, -1, float.NegativeInfinity); }
		public void Play(string stateName, int layer) { Play(stateName, layer, float.NegativeInfinity); }
		public void Play(string stateName, int layer, float normalizedTime) { _play(StringToHash(stateName), normalizedTime); }
		public void Play(int stateNameHash) { Play(stateNameHash, -1, float.NegativeInfinity); }
		public void Play(int stateNameHash, int layer) { Play(stateNameHash, layer, float.NegativeInfinity); }
		public void Play(int stateNameHash, int layer, float normalizedTime) { _play(stateNameHash, normalizedTime); }

		public void CrossFade(string stateName, float normalizedTransitionDuration) { CrossFade(stateName, normalizedTransitionDuration, -1, float.NegativeInfinity); }
		public void CrossFade(string stateName, float normalizedTransitionDuration, int layer) { CrossFade(stateName, normalizedTransitionDuration, layer, float.NegativeInfinity); }
		public void CrossFade(string stateName, float normalizedTransitionDuration, int layer, float normalizedTimeOffset) { _play(StringToHash(stateName), normalizedTimeOffset); }
		public void CrossFade(int stateHashName, float normalizedTransitionDuration) { CrossFade(stateHashName, normalizedTransitionDuration, -1, float.NegativeInfinity); }
		public void CrossFade(int stateHashName, float normalizedTransitionDuration, int layer, float normalizedTimeOffset) { _play(stateHashName, normalizedTimeOffset); }

		/// <summary>Hash 0 keeps the current state and only sets its time, as in Unity.</summary>
		private void _play(int hash, float normalizedTime)
		{
			if (hash != 0)
			{
				string name = _nameOf(hash);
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
			info.m_Speed = m_Speed;
			return info;
		}

		public AnimatorStateInfo GetNextAnimatorStateInfo(int layerIndex)
		{
			return new AnimatorStateInfo();
		}

		public AnimatorClipInfo[] GetCurrentAnimatorClipInfo(int layerIndex)
		{
			AnimationClip clip = new AnimationClip();
			clip.name = m_StateName;
			AnimatorClipInfo info = new AnimatorClipInfo();
			info.m_Clip = clip;
			info.m_Weight = 1f;
			return new AnimatorClipInfo[] { info };
		}
	}

	public struct AnimatorStateInfo
	{
		internal int m_Name;
		internal int m_Path;
		internal float m_NormalizedTime;
		internal float m_Speed;

		public bool IsName(string name)
		{
			int hash = Animator.StringToHash(name);
			return hash == m_Name || hash == m_Path;
		}

		public int fullPathHash { get { return m_Path; } }
		public int shortNameHash { get { return m_Name; } }
		public float normalizedTime { get { return m_NormalizedTime; } }
		public float length { get { return 0f; } }
		public float speed { get { return m_Speed; } }
		public bool loop { get { return false; } }
	}

	public struct AnimatorClipInfo
	{
		internal AnimationClip m_Clip;
		internal float m_Weight;

		public AnimationClip clip { get { return m_Clip; } }
		public float weight { get { return m_Weight; } }
	}
}
