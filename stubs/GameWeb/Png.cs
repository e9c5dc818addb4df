// Stand-in for the game's web backend (not the real one): makes the blank pictures that the
// advert, news and product XML files name, as valid PNG files of one solid colour.
using System;
using System.IO;
using System.IO.Compression;
using System.Text;

namespace GameWeb
{
    public static class Png
    {
        static readonly uint[] crcTable = new uint[256];

        static Png()
        {
            for (uint n = 0; n < 256; n++)
            {
                uint c = n;
                for (int k = 0; k < 8; k++) c = (c & 1) != 0 ? 0xEDB88320u ^ (c >> 1) : c >> 1;
                crcTable[n] = c;
            }
        }

        /// <summary>A steady colour for a picture name, so each picture looks different.</summary>
        public static (byte, byte, byte) ColourOf(string name)
        {
            uint h = 2166136261;
            foreach (char ch in name.ToLowerInvariant()) h = (h ^ ch) * 16777619;
            return ((byte)(64 + h % 160), (byte)(64 + (h >> 8) % 160), (byte)(64 + (h >> 16) % 160));
        }

        /// <summary>An 8-bit RGB PNG of width x height in one colour.</summary>
        public static byte[] Solid(int width, int height, (byte r, byte g, byte b) colour)
        {
            var raw = new MemoryStream();
            using (var z = new ZLibStream(raw, CompressionLevel.Optimal, true))
            {
                var row = new byte[1 + width * 3];
                for (int x = 0; x < width; x++) { row[1 + x * 3] = colour.r; row[2 + x * 3] = colour.g; row[3 + x * 3] = colour.b; }
                for (int y = 0; y < height; y++) z.Write(row, 0, row.Length);
            }
            var png = new MemoryStream();
            png.Write(new byte[] { 137, 80, 78, 71, 13, 10, 26, 10 });
            var ihdr = new byte[13];
            BigEndian(ihdr, 0, (uint)width); BigEndian(ihdr, 4, (uint)height);
            ihdr[8] = 8; ihdr[9] = 2; // 8 bits, truecolour; compression, filter, interlace 0
            Chunk(png, "IHDR", ihdr);
            Chunk(png, "IDAT", raw.ToArray());
            Chunk(png, "IEND", Array.Empty<byte>());
            return png.ToArray();
        }

        static void Chunk(Stream s, string type, byte[] data)
        {
            var b = new byte[12 + data.Length];
            BigEndian(b, 0, (uint)data.Length);
            Encoding.ASCII.GetBytes(type, 0, 4, b, 4);
            Array.Copy(data, 0, b, 8, data.Length);
            uint c = 0xFFFFFFFFu;
            for (int i = 4; i < 8 + data.Length; i++) c = crcTable[(c ^ b[i]) & 0xFF] ^ (c >> 8);
            BigEndian(b, 8 + data.Length, c ^ 0xFFFFFFFFu);
            s.Write(b, 0, b.Length);
        }

        static void BigEndian(byte[] b, int at, uint v)
        {
            b[at] = (byte)(v >> 24); b[at + 1] = (byte)(v >> 16); b[at + 2] = (byte)(v >> 8); b[at + 3] = (byte)v;
        }
    }
}
