// Stand-in for Steamworks.NET Callback<T>, CallResult<T> and SteamAPI: callbacks are queued in memory and dispatched by SteamAPI.RunCallbacks(), which the host calls once a frame.
using System;
using System.Collections.Generic;

namespace Steamworks
{
	public static class SteamAPI
	{
		private static List<Action> s_Pending = new List<Action>();
		private static ulong s_NextCall = 1;

		/// <summary>Raises every callback and call result queued before this call.</summary>
		public static void RunCallbacks()
		{
			if (s_Pending.Count == 0)
			{
				return;
			}
			List<Action> run = s_Pending;
			s_Pending = new List<Action>();
			foreach (Action action in run)
			{
				action();
			}
		}

		/// <summary>Queues a broadcast callback of type T for every Callback&lt;T&gt; registered when it is raised.</summary>
		public static void QueueCallback<T>(T data)
		{
			s_Pending.Add(delegate { Callback<T>.Dispatch(data); });
		}

		/// <summary>Returns a new API call handle whose result T is raised on the next RunCallbacks.</summary>
		public static SteamAPICall_t QueueCallResult<T>(T data, bool bIOFailure)
		{
			SteamAPICall_t call = new SteamAPICall_t(s_NextCall++);
			s_Pending.Add(delegate { CallResult<T>.Dispatch(call, data, bIOFailure); });
			return call;
		}

		/// <summary>Drops every queued callback (for a fresh start in tests).</summary>
		public static void ClearPending()
		{
			s_Pending.Clear();
		}
	}

	public sealed class Callback<T> : IDisposable
	{
		public delegate void DispatchDelegate(T param);

		private static List<Callback<T>> s_Registered = new List<Callback<T>>();

		private event DispatchDelegate m_Func;
		private bool m_bRegistered;

		public static Callback<T> Create(DispatchDelegate func)
		{
			return new Callback<T>(func);
		}

		public Callback(DispatchDelegate func, bool bGameServer = false)
		{
			Register(func);
		}

		public void Register(DispatchDelegate func)
		{
			if (func == null)
			{
				return;
			}
			if (m_bRegistered)
			{
				Unregister();
			}
			m_Func = func;
			s_Registered.Add(this);
			m_bRegistered = true;
		}

		public void Unregister()
		{
			s_Registered.Remove(this);
			m_bRegistered = false;
		}

		public void Dispose()
		{
			Unregister();
		}

		internal static void Dispatch(T data)
		{
			foreach (Callback<T> callback in s_Registered.ToArray())
			{
				if (callback.m_Func != null)
				{
					callback.m_Func(data);
				}
			}
		}
	}

	public sealed class CallResult<T> : IDisposable
	{
		public delegate void APIDispatchDelegate(T param, bool bIOFailure);

		private static List<CallResult<T>> s_Active = new List<CallResult<T>>();

		private event APIDispatchDelegate m_Func;
		private SteamAPICall_t m_hAPICall = SteamAPICall_t.Invalid;

		public static CallResult<T> Create(APIDispatchDelegate func = null)
		{
			return new CallResult<T>(func);
		}

		public CallResult(APIDispatchDelegate func = null)
		{
			m_Func = func;
		}

		/// <summary>Waits for the result of hAPICall; an invalid handle never completes.</summary>
		public void Set(SteamAPICall_t hAPICall, APIDispatchDelegate func = null)
		{
			if (func != null)
			{
				m_Func = func;
			}
			m_hAPICall = hAPICall;
			if (!s_Active.Contains(this))
			{
				s_Active.Add(this);
			}
		}

		public void Cancel()
		{
			m_hAPICall = SteamAPICall_t.Invalid;
			s_Active.Remove(this);
		}

		public void Dispose()
		{
			Cancel();
		}

		internal static void Dispatch(SteamAPICall_t call, T data, bool bIOFailure)
		{
			if (call == SteamAPICall_t.Invalid)
			{
				return;
			}
			foreach (CallResult<T> result in s_Active.ToArray())
			{
				if (result.m_hAPICall != call)
				{
					continue;
				}
				result.m_hAPICall = SteamAPICall_t.Invalid;
				s_Active.Remove(result);
				if (result.m_Func != null)
				{
					result.m_Func(data, bIOFailure);
				}
			}
		}
	}
}
