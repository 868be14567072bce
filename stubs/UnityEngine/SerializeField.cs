// Stand-in for UnityEngine.SerializeField: a marker read by the stand-in's
// serialization (blank content and Instantiate copy serialized fields).
using System;

namespace UnityEngine
{
	[AttributeUsage(AttributeTargets.Field)]
	public sealed class SerializeField : Attribute
	{
	}
}
