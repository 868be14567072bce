// Stand-in for UnityEngine.Texture, Texture2D and RenderTexture: blank textures that keep their size and
// the raw bytes loaded into them; nothing is drawn or read back from a GPU.
using System;
using System.Collections.Generic;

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
		[SerializeField] private TextureFormat m_Format = TextureFormat.RGBA32;
		[SerializeField] private byte[] m_Data;

		private Texture2D()
		{
		}

		public Texture2D(int width, int height) : this(width, height, TextureFormat.RGBA32, true)
		{
		}

		public Texture2D(int width, int height, TextureFormat textureFormat, bool mipChain) : this(width, height, textureFormat, mipChain, false)
		{
		}

		public Texture2D(int width, int height, TextureFormat textureFormat, bool mipChain, bool linear)
		{
			this.width = width;
			this.height = height;
			m_Format = textureFormat;
			m_Data = new byte[Math.Max(0, width * height * 4)];
		}

		public TextureFormat format { get { return m_Format; } }

		/// <summary>Copies the bytes in (the pixel data of a blank texture is only kept).</summary>
		public void LoadRawTextureData(byte[] data)
		{
			m_Data = data == null ? new byte[0] : (byte[])data.Clone();
		}

		public byte[] GetRawTextureData()
		{
			return m_Data == null ? new byte[0] : (byte[])m_Data.Clone();
		}

		/// <summary>Reads from the active render target; the stand-in draws nothing, so the pixels stay as they are.</summary>
		public void ReadPixels(Rect source, int destX, int destY, bool recalculateMipMaps)
		{
		}

		public void ReadPixels(Rect source, int destX, int destY)
		{
			ReadPixels(source, destX, destY, true);
		}

		public void Apply()
		{
		}

		public void Apply(bool updateMipmaps)
		{
		}

		public void Apply(bool updateMipmaps, bool makeNoLongerReadable)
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
		private static readonly List<RenderTexture> s_temporary = new List<RenderTexture>();

		[SerializeField] private int m_Depth;
		[SerializeField] private RenderTextureFormat m_Format = RenderTextureFormat.Default;
		private bool m_Created;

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
			m_Depth = depth;
			m_Format = format;
		}

		/// <summary>The render target that ReadPixels reads; null is the screen.</summary>
		public static RenderTexture active { get; set; }

		public int depth { get { return m_Depth; } set { m_Depth = value; } }
		public RenderTextureFormat format { get { return m_Format; } set { m_Format = value; } }

		public bool IsCreated()
		{
			return m_Created;
		}

		public bool Create()
		{
			m_Created = true;
			return true;
		}

		public void Release()
		{
			m_Created = false;
		}

		public static RenderTexture GetTemporary(int width, int height)
		{
			return GetTemporary(width, height, 0);
		}

		public static RenderTexture GetTemporary(int width, int height, int depthBuffer)
		{
			RenderTexture rt = new RenderTexture(width, height, depthBuffer);
			rt.name = "TempBuffer";
			rt.m_Created = true;
			s_temporary.Add(rt);
			return rt;
		}

		public static void ReleaseTemporary(RenderTexture temp)
		{
			if (ReferenceEquals(temp, null))
			{
				return;
			}
			temp.Release();
			s_temporary.Remove(temp);
			if (active == temp)
			{
				active = null;
			}
		}
	}
}
