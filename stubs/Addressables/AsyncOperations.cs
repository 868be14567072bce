// Stand-in for UnityEngine.ResourceManagement.AsyncOperations (Addressables package): handles of operations that are complete when returned.
using System;
using System.Collections;

namespace UnityEngine.ResourceManagement.AsyncOperations
{
	public enum AsyncOperationStatus
	{
		None = 0,
		Succeeded = 1,
		Failed = 2,
	}

	/// <summary>The shared state behind every copy of a handle.</summary>
	internal sealed class AsyncOpState
	{
		public object Result;
		public AsyncOperationStatus Status;
		public Exception OperationException;
		public bool Valid = true;
		public Action OnRelease;

		public static AsyncOpState Done(object result, string debugName)
		{
			AsyncOpState op = new AsyncOpState();
			op.Result = result;
			op.Status = AsyncOperationStatus.Succeeded;
			return op;
		}

		public static AsyncOpState Fail(string message, string debugName)
		{
			AsyncOpState op = new AsyncOpState();
			op.Status = AsyncOperationStatus.Failed;
			op.OperationException = new Exception(message);
			return op;
		}

		public void Release()
		{
			if (!Valid)
			{
				return;
			}
			Valid = false;
			if (OnRelease != null)
			{
				Action onRelease = OnRelease;
				OnRelease = null;
				onRelease();
			}
		}
	}

	public struct AsyncOperationHandle : IEnumerator, IEquatable<AsyncOperationHandle>
	{
		internal AsyncOpState m_Op;

		internal AsyncOperationHandle(AsyncOpState op)
		{
			m_Op = op;
		}

		public bool IsDone
		{
			// Every handle built on a state counts as done the moment it is made, so a coroutine
			// that yields it goes on at once; in the package a handle becomes done only when its
			// load has completed.
			get { return m_Op != null; }
		}

		public object Result
		{
			get { return m_Op != null ? m_Op.Result : null; }
		}

		public bool IsValid()
		{
			return m_Op != null && m_Op.Valid;
		}

		public void Release()
		{
			if (m_Op != null)
			{
				m_Op.Release();
			}
		}

		object IEnumerator.Current
		{
			get { return Result; }
		}

		bool IEnumerator.MoveNext()
		{
			return !IsDone;
		}

		void IEnumerator.Reset()
		{
		}

		public bool Equals(AsyncOperationHandle other)
		{
			return ReferenceEquals(m_Op, other.m_Op);
		}

		public override bool Equals(object obj)
		{
			return obj is AsyncOperationHandle && Equals((AsyncOperationHandle)obj);
		}

		public override int GetHashCode()
		{
			return m_Op != null ? m_Op.GetHashCode() : 0;
		}
	}

	public struct AsyncOperationHandle<TObject> : IEnumerator, IEquatable<AsyncOperationHandle<TObject>>
	{
		internal AsyncOpState m_Op;

		internal AsyncOperationHandle(AsyncOpState op)
		{
			m_Op = op;
		}

		public bool IsDone
		{
			get { return m_Op != null; }
		}

		public TObject Result
		{
			get { return m_Op != null && m_Op.Result is TObject ? (TObject)m_Op.Result : default(TObject); }
		}

		public AsyncOperationStatus Status
		{
			get { return m_Op != null ? m_Op.Status : AsyncOperationStatus.None; }
		}

		public TObject WaitForCompletion()
		{
			return Result;
		}

		public static implicit operator AsyncOperationHandle(AsyncOperationHandle<TObject> obj)
		{
			return new AsyncOperationHandle(obj.m_Op);
		}

		object IEnumerator.Current
		{
			get { return Result; }
		}

		bool IEnumerator.MoveNext()
		{
			return !IsDone;
		}

		void IEnumerator.Reset()
		{
		}

		public bool Equals(AsyncOperationHandle<TObject> other)
		{
			return ReferenceEquals(m_Op, other.m_Op);
		}

		public override bool Equals(object obj)
		{
			return obj is AsyncOperationHandle<TObject> && Equals((AsyncOperationHandle<TObject>)obj);
		}

		public override int GetHashCode()
		{
			return m_Op != null ? m_Op.GetHashCode() : 0;
		}
	}
}
