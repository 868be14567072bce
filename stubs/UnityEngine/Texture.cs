// Stand-in for UnityEngine.Texture, Texture2D and RenderTexture: blank textures that keep their size and
// the raw bytes loaded into them; nothing is drawn or read back from a GPU.
using System;

namespace UnityEngine
{
	public class Texture : Object
	{
		[SerializeField] private int m_Width;
		[SerializeField] private int m_Height;

		protected Texture()
		{
		}

		public virtual int width { get { return m_Width; } set { m_Width = value; } }
		public virtual int height { get { return m_Height; } set { m_Height = value; } }
	}

	public sealed class Texture2D : Texture
	{
		[SerializeField] private byte[] m_Data;

		private Texture2D()
		{
		}

		public Texture2D(int width, int height, TextureFormat textureFormat, bool mipChain) : this(width, height, textureFormat, mipChain, false)
		{
		}

		public Texture2D(int width, int height, TextureFormat textureFormat, bool mipChain, bool linear)
		{
			this.width = width;
			this.height = height;
			m_Data = new byte[Math.Max(0, width * height * 4)];
		}

		/// <summary>Copies the bytes in (the pixel data of a blank texture is only kept).</summary>
		public void LoadRawTextureData(byte[] data)
		{
			m_Data = data == null ? new byte[0] : (byte[])data.Clone();
		}

		/// <summary>Reads from the active render target; the stand-in draws nothing, so the pixels stay as they are.</summary>
		public void ReadPixels(Rect source, int destX, int destY, bool recalculateMipMaps)
		{
		}

		public void Apply()
		{
		}

		internal override Object CloneObject(Transform parent)
		{
			Texture2D copy = (Texture2D)base.CloneObject(parent);
			copy.m_Data = m_Data == null ? null : (byte[])m_Data.Clone();
			return copy;
		}
	}

	public class RenderTexture : Texture
	{
		private RenderTexture()
		{
		}

		public RenderTexture(int width, int height, int depth) : this(width, height, depth, RenderTextureFormat.Default)
		{
		}

		public RenderTexture(int width, int height, int depth, RenderTextureFormat format)
		{
			this.width = width;
			this.height = height;
		}

		/// <summary>The render target that ReadPixels reads; null is the screen.</summary>
		public static RenderTexture active { get; set; }

		public void Release()
		{
		}

		public static RenderTexture GetTemporary(int width, int height, int depthBuffer)
		{
			RenderTexture rt = new RenderTexture(width, height, depthBuffer);
			rt.name = "TempBuffer";
			return rt;
		}

		public static void ReleaseTemporary(RenderTexture temp)
		{
			if (ReferenceEquals(temp, null))
			{
				return;
			}
			temp.Release();
			if (active == temp)
			{
				active = null;
			}
		}
	}
}
