// Stand-in for UnityEngine.Texture, Texture2D, TextureFormat and Sprite: blank images that keep their size
// and format; Texture2D.LoadImage reads the size of a PNG or JPEG from its header. Nothing is decoded.
using System;

namespace UnityEngine
{
    public enum TextureFormat { RGB24 = 3, RGBA32 = 4 }

    public class Texture : Object
    {
        internal int widthValue, heightValue;
        public int width { get { return widthValue; } }
        public int height { get { return heightValue; } }
    }

    public class Texture2D : Texture
    {
        internal Texture2D() { format = TextureFormat.RGBA32; }
        public Texture2D(int width, int height) { widthValue = width; heightValue = height; format = TextureFormat.RGBA32; }

        public TextureFormat format { get; private set; }

        /// <summary>As Unity: a PNG or JPEG takes its size from the data; anything else leaves an 8x8 image and answers false.</summary>
        public bool LoadImage(byte[] data)
        {
            int w, h;
            bool ok = ReadPngSize(data, out w, out h) || ReadJpegSize(data, out w, out h);
            if (!ok) { w = 8; h = 8; }
            widthValue = w; heightValue = h;
            format = ok && data[0] == 0xFF ? TextureFormat.RGB24 : TextureFormat.RGBA32;
            return ok;
        }
        public void Apply() { }

        static bool ReadPngSize(byte[] d, out int w, out int h)
        {
            w = h = 0;
            if (d == null || d.Length < 24 || d[0] != 0x89 || d[1] != 'P' || d[2] != 'N' || d[3] != 'G') return false;
            w = (d[16] << 24) | (d[17] << 16) | (d[18] << 8) | d[19];
            h = (d[20] << 24) | (d[21] << 16) | (d[22] << 8) | d[23];
            return w > 0 && h > 0;
        }
        static bool ReadJpegSize(byte[] d, out int w, out int h)
        {
            w = h = 0;
            if (d == null || d.Length < 4 || d[0] != 0xFF || d[1] != 0xD8) return false;
            int i = 2;
            while (i + 9 < d.Length)
            {
                if (d[i] != 0xFF) return false;
                byte marker = d[i + 1];
                int length = (d[i + 2] << 8) | d[i + 3];
                if (marker >= 0xC0 && marker <= 0xCF && marker != 0xC4 && marker != 0xC8 && marker != 0xCC)
                {
                    h = (d[i + 5] << 8) | d[i + 6];
                    w = (d[i + 7] << 8) | d[i + 8];
                    return w > 0 && h > 0;
                }
                i += 2 + length;
            }
            return false;
        }
    }

    public class Sprite : Object
    {
        internal Sprite() { }

        public Texture2D texture { get; private set; }

        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot)
        {
            return new Sprite { texture = texture, name = texture != null ? texture.name : "" };
        }
    }
}
