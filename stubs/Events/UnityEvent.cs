// Stand-in for UnityEngine.Events (Unity engine): UnityAction delegates and UnityEvent with runtime listeners.
// Only runtime listeners exist (nothing is wired in a scene); a copy made by Instantiate starts without them,
// as in Unity, because the listener list is not serialized.
using System;
using System.Collections.Generic;

namespace UnityEngine.Events
{
	public delegate void UnityAction();
	public delegate void UnityAction<T0>(T0 arg0);
	public delegate void UnityAction<T0, T1>(T0 arg0, T1 arg1);

	[Serializable]
	public abstract class UnityEventBase
	{
		public abstract void RemoveAllListeners();

		internal static void Raise<TDelegate>(List<TDelegate> listeners, Action<TDelegate> call) where TDelegate : class
		{
			// Listeners added or removed while invoking take effect from the next Invoke.
			foreach (TDelegate listener in listeners.ToArray())
			{
				call(listener);
			}
		}
	}

	[Serializable]
	public class UnityEvent : UnityEventBase
	{
		readonly List<UnityAction> m_Listeners = new List<UnityAction>();

		public UnityEvent()
		{
		}

		public void AddListener(UnityAction call)
		{
			if (call != null)
			{
				m_Listeners.Add(call);
			}
		}

		public override void RemoveAllListeners()
		{
			m_Listeners.Clear();
		}

		public void Invoke()
		{
			Raise(m_Listeners, l => l());
		}
	}

	[Serializable]
	public class UnityEvent<T0> : UnityEventBase
	{
		readonly List<UnityAction<T0>> m_Listeners = new List<UnityAction<T0>>();

		public UnityEvent()
		{
		}

		public void AddListener(UnityAction<T0> call)
		{
			if (call != null)
			{
				m_Listeners.Add(call);
			}
		}

		public override void RemoveAllListeners()
		{
			m_Listeners.Clear();
		}

		public void Invoke(T0 arg0)
		{
			Raise(m_Listeners, l => l(arg0));
		}
	}

	[Serializable]
	public class UnityEvent<T0, T1> : UnityEventBase
	{
		readonly List<UnityAction<T0, T1>> m_Listeners = new List<UnityAction<T0, T1>>();

		public UnityEvent()
		{
		}

		public void AddListener(UnityAction<T0, T1> call)
		{
			if (call != null)
			{
				m_Listeners.Add(call);
			}
		}

		public override void RemoveAllListeners()
		{
			m_Listeners.Clear();
		}

		public void Invoke(T0 arg0, T1 arg1)
		{
			Raise(m_Listeners, l => l(arg0, arg1));
		}
	}
}
