// Stand-in for UnityEngine.Rendering (AsyncGPUReadbackRequest) and the namespaces src/ only imports (UnityEngine.Experimental.Rendering, UnityEngine.TextCore, UnityEngine.Diagnostics, UnityEngine.Assertions): nothing is rendered.
using System;
using Unity.Collections;

namespace UnityEngine.Rendering
{
	/// <summary>A readback that is finished at once and holds zeroed data.</summary>
	public struct AsyncGPUReadbackRequest
	{
		private int m_Width;
		private int m_Height;
		private int m_Depth;
		private int m_LayerDataSize;
		private bool m_HasError;

		internal AsyncGPUReadbackRequest(int width, int height, int depth, int layerDataSize, bool hasError)
		{
			m_Width = width;
			m_Height = height;
			m_Depth = depth;
			m_LayerDataSize = layerDataSize;
			m_HasError = hasError;
		}

		public bool done
		{
			get { return true; }
		}

		public bool hasError
		{
			get { return m_HasError; }
		}

		public int width
		{
			get { return m_Width; }
		}

		public int height
		{
			get { return m_Height; }
		}

		public int depth
		{
			get { return m_Depth; }
		}

		public int layerCount
		{
			get { return 1; }
		}

		public int layerDataSize
		{
			get { return m_LayerDataSize; }
		}

		public void Update()
		{
		}

		public void WaitForCompletion()
		{
		}

		public NativeArray<T> GetData<T>(int layer = 0) where T : struct
		{
			int size = System.Runtime.InteropServices.Marshal.SizeOf(typeof(T));
			int count = size > 0 ? m_LayerDataSize / size : 0;
			return new NativeArray<T>(count, Allocator.Temp);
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
