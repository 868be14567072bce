// Stand-in for Unity.Collections.NativeArray<T> and Allocator (Collections package): a managed array behind the NativeArray shape.
using System;
using System.Collections;
using System.Collections.Generic;

namespace Unity.Collections
{
	public enum Allocator
	{
		Invalid = 0,
		None = 1,
		Temp = 2,
		TempJob = 3,
		Persistent = 4,
	}

	public enum NativeArrayOptions
	{
		UninitializedMemory = 0,
		ClearMemory = 1,
	}

	public struct NativeArray<T> : IDisposable, IEnumerable<T>, IEquatable<NativeArray<T>> where T : struct
	{
		private T[] m_Buffer;

		public NativeArray(int length, Allocator allocator, NativeArrayOptions options = NativeArrayOptions.ClearMemory)
		{
			m_Buffer = new T[length];
		}

		public NativeArray(T[] array, Allocator allocator)
		{
			m_Buffer = (T[])array.Clone();
		}

		public int Length
		{
			get { return m_Buffer != null ? m_Buffer.Length : 0; }
		}

		public bool IsCreated
		{
			get { return m_Buffer != null; }
		}

		public T this[int index]
		{
			get { return m_Buffer[index]; }
			set { m_Buffer[index] = value; }
		}

		public T[] ToArray()
		{
			return m_Buffer != null ? (T[])m_Buffer.Clone() : new T[0];
		}

		public void CopyFrom(T[] array)
		{
			Array.Copy(array, m_Buffer, Length);
		}

		public void CopyTo(T[] array)
		{
			Array.Copy(m_Buffer, array, Length);
		}

		public void Dispose()
		{
			m_Buffer = null;
		}

		public IEnumerator<T> GetEnumerator()
		{
			return ((IEnumerable<T>)(m_Buffer ?? new T[0])).GetEnumerator();
		}

		IEnumerator IEnumerable.GetEnumerator()
		{
			return GetEnumerator();
		}

		public bool Equals(NativeArray<T> other)
		{
			return ReferenceEquals(m_Buffer, other.m_Buffer);
		}

		public override bool Equals(object obj)
		{
			return obj is NativeArray<T> && Equals((NativeArray<T>)obj);
		}

		public override int GetHashCode()
		{
			return m_Buffer != null ? m_Buffer.GetHashCode() : 0;
		}
	}
}
