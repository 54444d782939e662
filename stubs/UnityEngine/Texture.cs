// Stand-in for UnityEngine's Texture, Texture2D, TextureFormat and RenderTexture: pixel buffers only.
// A camera renders its background colour into a RenderTexture; Texture2D.ReadPixels copies from
// RenderTexture.active; EncodeToPNG writes a real PNG of the pixels.
using System;
using System.IO;
using System.IO.Compression;

namespace UnityEngine
{
    public enum TextureFormat
    {
        Alpha8 = 1,
        RGB24 = 3,
        RGBA32 = 4,
        ARGB32 = 5
    }

    public class Texture : Object
    {
        internal int _width;
        internal int _height;
        // Rows from the bottom, as in Unity.
        internal Color32[] _pixels = new Color32[0];

        public virtual int width
        {
            get { return _width; }
            set { Resize(value, _height); }
        }

        public virtual int height
        {
            get { return _height; }
            set { Resize(_width, value); }
        }

        internal void Resize(int w, int h)
        {
            _width = Math.Max(0, w);
            _height = Math.Max(0, h);
            _pixels = new Color32[_width * _height];
        }
    }

    public class Texture2D : Texture
    {
        public TextureFormat format { get; private set; }

        public Texture2D(int width, int height) : this(width, height, TextureFormat.RGBA32, true)
        {
        }

        public Texture2D(int width, int height, TextureFormat format, bool mipmap)
        {
            this.format = format;
            Resize(width, height);
        }

        public Color GetPixel(int x, int y)
        {
            if (_width == 0 || _height == 0)
                return Color.clear;
            // Out-of-range coordinates are always clamped to the nearest edge pixel here, whereas
            // Unity clamps or repeats them according to the texture's wrap mode.
            x = Mathf.Clamp(x, 0, _width - 1);
            y = Mathf.Clamp(y, 0, _height - 1);
            return _pixels[y * _width + x];
        }

        public void SetPixel(int x, int y, Color color)
        {
            if (x >= 0 && y >= 0 && x < _width && y < _height)
                _pixels[y * _width + x] = Store(color);
        }

        public Color32[] GetPixels32()
        {
            return (Color32[])_pixels.Clone();
        }

        public void SetPixels32(Color32[] colors)
        {
            for (int i = 0; i < _pixels.Length && i < colors.Length; i++)
                _pixels[i] = Store(colors[i]);
        }

        /// <summary>
        /// Empty in this stub, because pixels are read and written straight in the managed array;
        /// Unity's Apply uploads the changed pixels to the GPU.
        /// </summary>
        public void Apply()
        {
        }

        public void Apply(bool updateMipmaps)
        {
        }

        // Copies a block of RenderTexture.active (or the screen, all background) to (destX, destY).
        public void ReadPixels(Rect source, int destX, int destY)
        {
            ReadPixels(source, destX, destY, true);
        }

        public void ReadPixels(Rect source, int destX, int destY, bool recalculateMipMaps)
        {
            RenderTexture rt = RenderTexture.active;
            int sx = (int)source.x, sy = (int)source.y, w = (int)source.width, h = (int)source.height;
            for (int y = 0; y < h; y++)
            {
                for (int x = 0; x < w; x++)
                {
                    int tx = destX + x, ty = destY + y;
                    if (tx < 0 || ty < 0 || tx >= _width || ty >= _height)
                        continue;
                    // With no active RenderTexture, or where the source lies outside it, the pixel
                    // becomes opaque black here; in the first case Unity reads the screen instead.
                    // recalculateMipMaps is ignored.
                    Color32 c = new Color32(0, 0, 0, 255);
                    if (rt != null && sx + x < rt._width && sy + y < rt._height && sx + x >= 0 && sy + y >= 0)
                        c = rt._pixels[(sy + y) * rt._width + sx + x];
                    _pixels[ty * _width + tx] = Store(c);
                }
            }
        }

        // PNG of the pixels (8-bit RGB or RGBA by format), top row first.
        public byte[] EncodeToPNG()
        {
            bool alpha = format != TextureFormat.RGB24;
            int channels = alpha ? 4 : 3;
            MemoryStream raw = new MemoryStream();
            for (int y = _height - 1; y >= 0; y--)
            {
                raw.WriteByte(0);
                for (int x = 0; x < _width; x++)
                {
                    Color32 c = _pixels[y * _width + x];
                    raw.WriteByte(c.r);
                    raw.WriteByte(c.g);
                    raw.WriteByte(c.b);
                    if (alpha)
                        raw.WriteByte(c.a);
                }
            }
            MemoryStream z = new MemoryStream();
            using (ZLibStream zs = new ZLibStream(z, CompressionLevel.Optimal, true))
                raw.WriteTo(zs);

            MemoryStream png = new MemoryStream();
            png.Write(new byte[] { 137, 80, 78, 71, 13, 10, 26, 10 }, 0, 8);
            byte[] header = new byte[13];
            BigEndian(header, 0, _width);
            BigEndian(header, 4, _height);
            header[8] = 8;
            header[9] = (byte)(alpha ? 6 : 2);
            WriteChunk(png, "IHDR", header);
            WriteChunk(png, "IDAT", z.ToArray());
            WriteChunk(png, "IEND", new byte[0]);
            return png.ToArray();
        }

        Color32 Store(Color32 c)
        {
            if (format == TextureFormat.RGB24)
                c.a = 255;
            return c;
        }

        static void BigEndian(byte[] b, int at, int v)
        {
            b[at] = (byte)(v >> 24);
            b[at + 1] = (byte)(v >> 16);
            b[at + 2] = (byte)(v >> 8);
            b[at + 3] = (byte)v;
        }

        static void WriteChunk(Stream s, string type, byte[] data)
        {
            byte[] len = new byte[4];
            BigEndian(len, 0, data.Length);
            s.Write(len, 0, 4);
            byte[] body = new byte[4 + data.Length];
            for (int i = 0; i < 4; i++)
                body[i] = (byte)type[i];
            Array.Copy(data, 0, body, 4, data.Length);
            s.Write(body, 0, body.Length);
            byte[] crc = new byte[4];
            BigEndian(crc, 0, (int)Crc32(body));
            s.Write(crc, 0, 4);
        }

        static uint Crc32(byte[] data)
        {
            uint crc = 0xffffffff;
            foreach (byte b in data)
            {
                crc ^= b;
                for (int k = 0; k < 8; k++)
                    crc = (crc & 1) != 0 ? (crc >> 1) ^ 0xedb88320 : crc >> 1;
            }
            return crc ^ 0xffffffff;
        }
    }

    public class RenderTexture : Texture
    {
        public static RenderTexture active;

        public int depth;
        bool _created;

        public RenderTexture(int width, int height, int depth)
        {
            this.depth = depth;
            Resize(width, height);
        }

        public bool IsCreated()
        {
            return _created;
        }

        public bool Create()
        {
            // Only sets a flag and reports success here, whereas Unity allocates the GPU resource.
            _created = true;
            return true;
        }

        public void Release()
        {
            _created = false;
        }

        internal void Fill(Color color)
        {
            _created = true;
            Color32 c = color;
            for (int i = 0; i < _pixels.Length; i++)
                _pixels[i] = c;
        }
    }
}
