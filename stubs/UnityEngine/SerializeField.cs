// Stand-in for UnityEngine.SerializeField and HideInInspector: markers read by the stand-in's
// serialization (blank content and Instantiate copy serialized fields).
using System;

namespace UnityEngine
{
	[AttributeUsage(AttributeTargets.Field)]
	public sealed class SerializeField : Attribute
	{
	}

	[AttributeUsage(AttributeTargets.Field)]
	public sealed class HideInInspector : Attribute
	{
	}
}
