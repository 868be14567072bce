// Stand-in for UnityEngine.Random: a deterministic xorshift128 generator, seeded by InitState
// (a fixed seed until then), so runs repeat exactly.

namespace UnityEngine
{
	public static class Random
	{
		private const int DEFAULT_SEED = 1;

		private static uint s0;
		private static uint s1;
		private static uint s2;
		private static uint s3;

		static Random()
		{
			InitState(DEFAULT_SEED);
		}

		public static void InitState(int seed)
		{
			s0 = (uint)seed;
			s1 = s0 * 1812433253u + 1u;
			s2 = s1 * 1812433253u + 1u;
			s3 = s2 * 1812433253u + 1u;
		}

		private static uint _next()
		{
			uint t = s0 ^ (s0 << 11);
			s0 = s1;
			s1 = s2;
			s2 = s3;
			s3 = s3 ^ (s3 >> 19) ^ t ^ (t >> 8);
			return s3;
		}

		/// <summary>0..1, both ends included.</summary>
		public static float value
		{
			get
			{
				return (_next() & 0x7FFFFFu) / 8388607f;
			}
		}

		/// <summary>min..max, both ends included.</summary>
		public static float Range(float minInclusive, float maxInclusive)
		{
			float t = value;
			return minInclusive + (maxInclusive - minInclusive) * t;
		}

		/// <summary>min..max-1; returns min when max is not above min.</summary>
		public static int Range(int minInclusive, int maxExclusive)
		{
			if (maxExclusive <= minInclusive)
			{
				return minInclusive;
			}
			uint span = (uint)(maxExclusive - minInclusive);
			return minInclusive + (int)(_next() % span);
		}

		public static Vector3 insideUnitSphere
		{
			get
			{
				while (true)
				{
					Vector3 v = new Vector3(Range(-1f, 1f), Range(-1f, 1f), Range(-1f, 1f));
					if (v.sqrMagnitude <= 1f)
					{
						return v;
					}
				}
			}
		}
	}
}
