// Stand-in for UnityEngine.Events (Unity engine): UnityAction delegates and UnityEvent with runtime listeners
// and the persistent calls a scene or prefab wires (target, method, arguments). A copy made by Instantiate
// keeps the persistent calls, pointed at the copied objects, and starts without runtime listeners, as in Unity.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine.Events
{
	public delegate void UnityAction();
	public delegate void UnityAction<T0>(T0 arg0);
	public delegate void UnityAction<T0, T1>(T0 arg0, T1 arg1);

	[Serializable]
	public abstract class UnityEventBase
	{
		/// <summary>A call wired in a scene or prefab: a public method of the target, with fixed arguments or,
		/// when they are null, the event's own.</summary>
		[Serializable]
		public class PersistentCall
		{
			public Object target;
			public string method;
			public object[] arguments;
		}

		[SerializeField]
		protected List<PersistentCall> m_PersistentCalls = new List<PersistentCall>();

		/// <summary>What the scene or prefab wires (the engine's side: scene content, not the game's code).</summary>
		public void AddPersistentCall(Object target, string method, params object[] arguments)
		{
			m_PersistentCalls.Add(new PersistentCall { target = target, method = method, arguments = arguments.Length == 0 ? null : arguments });
		}

		public abstract void RemoveAllListeners();

		internal void RaisePersistent(params object[] eventArguments)
		{
			foreach (PersistentCall call in m_PersistentCalls.ToArray())
			{
				if (!call.target) continue;
				object[] args = call.arguments ?? eventArguments;
				MethodInfo m = call.target.GetType().GetMethods(BindingFlags.Instance | BindingFlags.Public)
					.First(x => x.Name == call.method && x.GetParameters().Length == args.Length);
				try { m.Invoke(call.target, args); }
				catch (TargetInvocationException e) { Debug.LogException(e.InnerException ?? e); }
			}
		}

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
			RaisePersistent();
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
			RaisePersistent(arg0);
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
			RaisePersistent(arg0, arg1);
			Raise(m_Listeners, l => l(arg0, arg1));
		}
	}
}
