// Stand-in for UnityEngine.Vector2Int: a plain 2D int vector.
using System;

namespace UnityEngine
{
	[Serializable]
	public struct Vector2Int : IEquatable<Vector2Int>
	{
		public int x;
		public int y;

		public Vector2Int(int x, int y)
		{
			this.x = x;
			this.y = y;
		}

		public static Vector2Int zero { get { return new Vector2Int(0, 0); } }

		public static implicit operator Vector2(Vector2Int v) { return new Vector2(v.x, v.y); }

		public override bool Equals(object other)
		{
			return other is Vector2Int && Equals((Vector2Int)other);
		}

		public bool Equals(Vector2Int other)
		{
			return x == other.x && y == other.y;
		}

		public override int GetHashCode()
		{
			return x.GetHashCode() ^ (y.GetHashCode() << 2);
		}

		public override string ToString()
		{
			return string.Format("({0}, {1})", x, y);
		}
	}
}
