// Stand-in for Unity's asset types (art and sound): placeholders that hold a name and their size;
// nothing is drawn or played. A texture's pixels stay blank, so its PNG is a black image.
using System.IO;
using System.IO.Compression;
using System.Text;

namespace UnityEngine
{
    public enum TextureFormat
    {
        RGB24 = 3
    }

    public class Texture : Object
    {
        public virtual int width { get; set; }
        public virtual int height { get; set; }
    }

    public class Texture2D : Texture
    {
        public Texture2D(int width, int height)
        {
            this.width = width;
            this.height = height;
        }

        public Texture2D(int width, int height, TextureFormat textureFormat, bool mipChain) : this(width, height)
        {
        }

        /// <summary>Copies pixels from RenderTexture.active; nothing was drawn there, so they stay blank.</summary>
        public void ReadPixels(Rect source, int destX, int destY)
        {
        }

        public void Apply(bool updateMipmaps)
        {
        }

        /// <summary>A PNG file of the texture: 8-bit RGB, every pixel black.</summary>
        public byte[] EncodeToPNG()
        {
            var pixels = new MemoryStream();
            using (var zlib = new ZLibStream(pixels, CompressionLevel.Fastest, true))
            {
                var row = new byte[1 + width * 3];
                for (var y = 0; y < height; y++)
                {
                    zlib.Write(row, 0, row.Length);
                }
            }
            var header = new byte[13];
            WriteBigEndian(header, 0, (uint)width);
            WriteBigEndian(header, 4, (uint)height);
            header[8] = 8;
            header[9] = 2;

            var png = new MemoryStream();
            png.Write(new byte[] { 137, 80, 78, 71, 13, 10, 26, 10 }, 0, 8);
            WriteChunk(png, "IHDR", header);
            WriteChunk(png, "IDAT", pixels.ToArray());
            WriteChunk(png, "IEND", new byte[0]);
            return png.ToArray();
        }

        private static void WriteChunk(Stream png, string type, byte[] data)
        {
            var chunk = new byte[12 + data.Length];
            WriteBigEndian(chunk, 0, (uint)data.Length);
            Encoding.ASCII.GetBytes(type, 0, 4, chunk, 4);
            data.CopyTo(chunk, 8);
            var crc = 0xFFFFFFFFu;
            for (var i = 4; i < 8 + data.Length; i++)
            {
                crc ^= chunk[i];
                for (var bit = 0; bit < 8; bit++)
                {
                    crc = (crc & 1) != 0 ? 0xEDB88320u ^ (crc >> 1) : crc >> 1;
                }
            }
            WriteBigEndian(chunk, 8 + data.Length, ~crc);
            png.Write(chunk, 0, chunk.Length);
        }

        private static void WriteBigEndian(byte[] buffer, int offset, uint value)
        {
            buffer[offset] = (byte)(value >> 24);
            buffer[offset + 1] = (byte)(value >> 16);
            buffer[offset + 2] = (byte)(value >> 8);
            buffer[offset + 3] = (byte)value;
        }
    }

    public class Sprite : Object
    {
    }

    public class Material : Object
    {
        public Color color = Color.white;

        public Material()
        {
        }

        /// <summary>A copy of the source material.</summary>
        public Material(Material source)
        {
            color = source.color;
            name = source.name;
        }
    }

    public class Mesh : Object
    {
    }

    public class AudioClip : Object
    {
        /// <summary>Seconds the clip lasts.</summary>
        public float length { get; set; }
    }
}
