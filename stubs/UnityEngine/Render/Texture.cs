// Stand-in for Unity 4.x's Texture, Texture2D, RenderTexture and their enums (UnityEngine).
using System.IO;
using System.IO.Compression;

namespace UnityEngine
{
	public enum FilterMode
	{
		Point = 0,
		Bilinear = 1
	}

	public enum TextureWrapMode
	{
		Repeat = 0
	}

	public enum TextureFormat
	{
		ARGB32 = 5
	}

	public enum RenderTextureFormat
	{
		ARGB32 = 0,
		RGB565 = 4
	}

	public enum RenderTextureReadWrite
	{
		Default = 0
	}

	public class Texture : Object
	{
		private int _width;
		private int _height;
		private FilterMode _filterMode = FilterMode.Bilinear;
		private TextureWrapMode _wrapMode;

		public int width
		{
			get { return _width; }
			set { _width = value; }
		}

		public int height
		{
			get { return _height; }
			set { _height = value; }
		}

		public FilterMode filterMode
		{
			get { return _filterMode; }
			set { _filterMode = value; }
		}

		public TextureWrapMode wrapMode
		{
			get { return _wrapMode; }
			set { _wrapMode = value; }
		}
	}

	/// <summary>
	/// Keeps its pixels, row 0 at the bottom as in Unity, and writes them as a real PNG.
	/// </summary>
	public class Texture2D : Texture
	{
		private Color[] _pixels;

		public Texture2D(int width, int height)
		{
			this.width = width;
			this.height = height;
			_pixels = new Color[width * height];
		}

		/// <summary>The format and mip maps do not matter to pixels kept as colours.</summary>
		public Texture2D(int width, int height, TextureFormat format, bool mipmap) : this(width, height)
		{
		}

		/// <summary>Sets the pixels from the start of colors, row by row from the bottom.</summary>
		public void SetPixels(Color[] colors)
		{
			System.Array.Copy(colors, _pixels, System.Math.Min(colors.Length, _pixels.Length));
		}

		public Color[] GetPixels()
		{
			return (Color[])_pixels.Clone();
		}

		/// <summary>Nothing to upload.</summary>
		public void Apply()
		{
		}

		/// <summary>Render targets hold no pixels (nothing is drawn), so this leaves the pixels as they are.</summary>
		public void ReadPixels(Rect source, int destX, int destY)
		{
		}

		/// <summary>An 8-bit RGBA PNG of the pixels, top row first.</summary>
		public byte[] EncodeToPNG()
		{
			MemoryStream raw = new MemoryStream();
			for (int y = height - 1; y >= 0; y--)
			{
				raw.WriteByte(0);
				for (int x = 0; x < width; x++)
				{
					Color c = _pixels[y * width + x];
					raw.WriteByte(ToByte(c.r));
					raw.WriteByte(ToByte(c.g));
					raw.WriteByte(ToByte(c.b));
					raw.WriteByte(ToByte(c.a));
				}
			}
			MemoryStream packed = new MemoryStream();
			using (ZLibStream zlib = new ZLibStream(packed, CompressionLevel.Optimal, true))
			{
				raw.WriteTo(zlib);
			}
			MemoryStream header = new MemoryStream();
			WriteInt(header, width);
			WriteInt(header, height);
			header.Write(new byte[] { 8, 6, 0, 0, 0 }, 0, 5);

			MemoryStream png = new MemoryStream();
			png.Write(new byte[] { 137, 80, 78, 71, 13, 10, 26, 10 }, 0, 8);
			WriteChunk(png, "IHDR", header.ToArray());
			WriteChunk(png, "IDAT", packed.ToArray());
			WriteChunk(png, "IEND", new byte[0]);
			return png.ToArray();
		}

		private static byte ToByte(float value)
		{
			return (byte)Mathf.RoundToInt(Mathf.Clamp(value, 0f, 1f) * 255f);
		}

		private static void WriteInt(Stream stream, int value)
		{
			stream.WriteByte((byte)(value >> 24));
			stream.WriteByte((byte)(value >> 16));
			stream.WriteByte((byte)(value >> 8));
			stream.WriteByte((byte)value);
		}

		/// <summary>Length, type, data and the CRC-32 of type and data.</summary>
		private static void WriteChunk(Stream stream, string type, byte[] data)
		{
			byte[] chunk = new byte[4 + data.Length];
			for (int i = 0; i < 4; i++) chunk[i] = (byte)type[i];
			data.CopyTo(chunk, 4);
			uint crc = 0xFFFFFFFF;
			for (int i = 0; i < chunk.Length; i++)
			{
				crc ^= chunk[i];
				for (int bit = 0; bit < 8; bit++) crc = (crc & 1) != 0 ? (crc >> 1) ^ 0xEDB88320 : crc >> 1;
			}
			WriteInt(stream, data.Length);
			stream.Write(chunk, 0, chunk.Length);
			WriteInt(stream, (int)~crc);
		}
	}

	/// <summary>
	/// A render target that holds settings only: nothing is drawn into it.
	/// </summary>
	public class RenderTexture : Texture
	{
		private static RenderTexture _active;

		private int _depth;
		private RenderTextureFormat _format;

		public RenderTexture(int width, int height, int depth, RenderTextureFormat format)
		{
			this.width = width;
			this.height = height;
			_depth = depth;
			_format = format;
		}

		public RenderTexture(int width, int height, int depth, RenderTextureFormat format, RenderTextureReadWrite readWrite)
			: this(width, height, depth, format)
		{
		}

		/// <summary>The target that drawing and ReadPixels would use; null is the screen.</summary>
		public static RenderTexture active
		{
			get { return _active; }
			set { _active = value; }
		}

		public int depth
		{
			get { return _depth; }
			set { _depth = value; }
		}

		public RenderTextureFormat format
		{
			get { return _format; }
			set { _format = value; }
		}

		public static RenderTexture GetTemporary(int width, int height, int depthBuffer, RenderTextureFormat format)
		{
			return new RenderTexture(width, height, depthBuffer, format);
		}

		public static RenderTexture GetTemporary(int width, int height, int depthBuffer, RenderTextureFormat format, RenderTextureReadWrite readWrite)
		{
			return new RenderTexture(width, height, depthBuffer, format);
		}

		/// <summary>Temporaries are not pooled; nothing to give back.</summary>
		public static void ReleaseTemporary(RenderTexture temp)
		{
		}

		public bool Create()
		{
			return true;
		}

		public void DiscardContents()
		{
		}
	}
}
