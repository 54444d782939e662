// Stand-in for InfinityCode's PNG encoder (used by the camera capture tool): turns ARGB pixels,
// top row first, into the bytes of a PNG file (8-bit RGBA or RGB, zlib-compressed).
using System.IO;
using System.IO.Compression;
using System.Text;

namespace InfinityCode.Encoders.PNG
{
    public class PngEncoder
    {
        private readonly int[] _argb;
        private readonly int _width;
        private readonly int _height;
        private readonly bool _alpha;
        private readonly int _compressionLevel;

        private static uint[] _crcTable;

        /// <summary>
        /// argb: one int a pixel, alpha in the top byte, then red, green, blue; rows top to bottom.
        /// Rows are always written unfiltered (filter type 0), which every PNG reader accepts.
        /// compressionLevel: 0 stores, 1-5 compress fast, higher compress best.
        /// </summary>
        public PngEncoder(int[] argb, int width, int height, bool alpha, int filter, int compressionLevel)
        {
            _argb = argb;
            _width = width;
            _height = height;
            _alpha = alpha;
            _compressionLevel = compressionLevel;
        }

        public byte[] pngEncode()
        {
            MemoryStream png = new MemoryStream();
            png.Write(new byte[] { 137, 80, 78, 71, 13, 10, 26, 10 }, 0, 8);

            byte[] header = new byte[13];
            PutInt(header, 0, _width);
            PutInt(header, 4, _height);
            header[8] = 8;                              // bits per channel
            header[9] = (byte)(_alpha ? 6 : 2);         // colour type: RGBA or RGB
            WriteChunk(png, "IHDR", header);

            WriteChunk(png, "IDAT", Compress(Scanlines()));
            WriteChunk(png, "IEND", new byte[0]);
            return png.ToArray();
        }

        private byte[] Scanlines()
        {
            int channels = _alpha ? 4 : 3;
            byte[] raw = new byte[_height * (1 + _width * channels)];
            int o = 0;
            for (int y = 0; y < _height; y++)
            {
                raw[o++] = 0;
                for (int x = 0; x < _width; x++)
                {
                    int p = _argb[y * _width + x];
                    raw[o++] = (byte)(p >> 16);
                    raw[o++] = (byte)(p >> 8);
                    raw[o++] = (byte)p;
                    if (_alpha) raw[o++] = (byte)(p >> 24);
                }
            }

            return raw;
        }

        private byte[] Compress(byte[] raw)
        {
            CompressionLevel level = _compressionLevel <= 0 ? CompressionLevel.NoCompression
                : _compressionLevel <= 5 ? CompressionLevel.Fastest : CompressionLevel.Optimal;
            MemoryStream output = new MemoryStream();
            using (ZLibStream zlib = new ZLibStream(output, level, true))
            {
                zlib.Write(raw, 0, raw.Length);
            }

            return output.ToArray();
        }

        private static void WriteChunk(Stream png, string type, byte[] data)
        {
            byte[] length = new byte[4];
            PutInt(length, 0, data.Length);
            png.Write(length, 0, 4);

            byte[] typeAndData = new byte[4 + data.Length];
            Encoding.ASCII.GetBytes(type, 0, 4, typeAndData, 0);
            data.CopyTo(typeAndData, 4);
            png.Write(typeAndData, 0, typeAndData.Length);

            byte[] crc = new byte[4];
            PutInt(crc, 0, (int)Crc32(typeAndData));
            png.Write(crc, 0, 4);
        }

        private static void PutInt(byte[] buffer, int offset, int value)
        {
            buffer[offset] = (byte)(value >> 24);
            buffer[offset + 1] = (byte)(value >> 16);
            buffer[offset + 2] = (byte)(value >> 8);
            buffer[offset + 3] = (byte)value;
        }

        // The CRC-32 PNG puts after each chunk, over its type and data.
        private static uint Crc32(byte[] bytes)
        {
            if (_crcTable == null)
            {
                uint[] table = new uint[256];
                for (uint n = 0; n < 256; n++)
                {
                    uint c = n;
                    for (int k = 0; k < 8; k++) c = (c & 1) != 0 ? 0xEDB88320u ^ (c >> 1) : c >> 1;
                    table[n] = c;
                }

                _crcTable = table;
            }

            uint crc = 0xFFFFFFFFu;
            foreach (byte b in bytes) crc = _crcTable[(crc ^ b) & 0xFF] ^ (crc >> 8);
            return crc ^ 0xFFFFFFFFu;
        }
    }
}
