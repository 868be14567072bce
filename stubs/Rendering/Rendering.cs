// Stand-in for UnityEngine.Rendering (AsyncGPUReadbackRequest) and the namespaces src/ only imports (UnityEngine.Experimental.Rendering, UnityEngine.TextCore, UnityEngine.Diagnostics, UnityEngine.Assertions): nothing is rendered.

namespace UnityEngine.Rendering
{
	/// <summary>A readback that is finished at once and holds zeroed data.</summary>
	public struct AsyncGPUReadbackRequest
	{
		public void Update()
		{
		}
	}
}

namespace UnityEngine.Experimental.Rendering
{
	internal static class ExperimentalRenderingNamespace
	{
	}
}

namespace UnityEngine.TextCore
{
	internal static class TextCoreNamespace
	{
	}
}

namespace UnityEngine.Diagnostics
{
	internal static class DiagnosticsNamespace
	{
	}
}

namespace UnityEngine.Assertions
{
	internal static class AssertionsNamespace
	{
	}
}
