// Stand-in for UnityEngine.Texture, Texture2D, RenderTexture and ImageConversion: pixels are real data (row 0 is the bottom row); images are decoded and encoded with StbImageSharp/StbImageWriteSharp; nothing renders into a RenderTexture.
using System;
using System.IO;
using StbImageSharp;
using StbImageWriteSharp;

namespace UnityEngine
{
    public enum TextureFormat { RGBA32 = 4, ARGB32 = 5 }
    public enum TextureWrapMode { Repeat = 0, Clamp = 1 }

    public class Texture : Object
    {
        public int width { get; internal set; }
        public int height { get; internal set; }
        public TextureWrapMode wrapMode = TextureWrapMode.Repeat;
    }

    public class Texture2D : Texture
    {
        static Texture2D white;
        internal Color32[] pixels;

        public TextureFormat format { get; private set; }

        public Texture2D(int width, int height) : this(width, height, TextureFormat.RGBA32, true) { }

        /// <summary>
        /// mipChain is ignored and no mipmaps exist in this stub; Unity builds a mip chain when it
        /// is true.
        /// </summary>
        public Texture2D(int width, int height, TextureFormat textureFormat, bool mipChain)
        {
            format = textureFormat;
            Reinitialize(width, height);
        }

        public static Texture2D whiteTexture => white != null ? white : white = Filled(Color.white);

        static Texture2D Filled(Color color)
        {
            var t = new Texture2D(4, 4);
            Array.Fill(t.pixels, (Color32)color);
            return t;
        }

        internal void Reinitialize(int width, int height)
        {
            this.width = width;
            this.height = height;
            pixels = new Color32[width * height];
        }

        int Wrap(int v, int size)
        {
            if (wrapMode == TextureWrapMode.Clamp) return Math.Clamp(v, 0, size - 1);
            v %= size;
            return v < 0 ? v + size : v;
        }

        public Color GetPixel(int x, int y) => pixels[Wrap(y, height) * width + Wrap(x, width)];

        /// <summary>
        /// A coordinate outside the texture is dropped here; Unity clamps or repeats it by the wrap
        /// mode, as GetPixel above does.
        /// </summary>
        public void SetPixel(int x, int y, Color color)
        {
            if (x >= 0 && y >= 0 && x < width && y < height) pixels[y * width + x] = color;
        }

        public Color[] GetPixels() => Array.ConvertAll(pixels, p => (Color)p);
        public Color32[] GetPixels32() => (Color32[])pixels.Clone();

        public void SetPixels32(Color32[] colors)
        {
            if (colors.Length < pixels.Length) throw new UnityException("SetPixels32 called with invalid number of pixels in the array");
            pixels = colors[..pixels.Length];
        }

        /// <summary>
        /// Empty in this stub, because reads come straight from the pixel array; Unity uploads the
        /// changes to the GPU and, with makeNoLongerReadable, frees the CPU copy.
        /// </summary>
        public void Apply(bool updateMipmaps = true, bool makeNoLongerReadable = false) { }

        public void ReadPixels(Rect source, int destX, int destY, bool recalculateMipMaps = true)
        {
            RenderTexture rt = RenderTexture.active;
            int srcW = rt != null ? rt.width : Screen.width, srcH = rt != null ? rt.height : Screen.height;
            // Without an active RenderTexture this stub copies from a new zeroed buffer of screen
            // size, so the pixels come out transparent black; Unity reads the current screen.
            Color32[] src = rt != null ? rt.Pixels : new Color32[srcW * srcH];
            for (int y = 0; y < (int)source.height; y++)
                for (int x = 0; x < (int)source.width; x++)
                {
                    int sx = (int)source.x + x, sy = (int)source.y + y, dx = destX + x, dy = destY + y;
                    if (sx >= 0 && sy >= 0 && sx < srcW && sy < srcH && dx >= 0 && dy >= 0 && dx < width && dy < height)
                        pixels[dy * width + dx] = src[sy * srcW + sx];
                }
        }
    }

    public class RenderTexture : Texture
    {
        Color32[] pixels;

        public static RenderTexture active;

        public int depth;

        public RenderTexture(int width, int height, int depth)
        {
            this.width = width;
            this.height = height;
            this.depth = depth;
        }

        internal Color32[] Pixels => pixels ??= new Color32[width * height];

        public static RenderTexture GetTemporary(int width, int height, int depthBuffer = 0) => new RenderTexture(width, height, depthBuffer);

        public static void ReleaseTemporary(RenderTexture temp) => temp.Release();

        public bool Create()
        {
            _ = Pixels;
            return true;
        }

        public void Release() => pixels = null;
    }

    public static class ImageConversion
    {
        public static bool LoadImage(this Texture2D tex, byte[] data, bool markNonReadable = false)
        {
            ImageResult image;
            try { image = ImageResult.FromMemory(data, StbImageSharp.ColorComponents.RedGreenBlueAlpha); }
            catch (Exception) { return false; }
            tex.Reinitialize(image.Width, image.Height);
            for (int y = 0; y < image.Height; y++)
                for (int x = 0; x < image.Width; x++)
                {
                    int i = ((image.Height - 1 - y) * image.Width + x) * 4;
                    tex.pixels[y * image.Width + x] = new Color32(image.Data[i], image.Data[i + 1], image.Data[i + 2], image.Data[i + 3]);
                }
            return true;
        }

        static byte[] TopDownBytes(Texture2D tex, int channels)
        {
            var data = new byte[tex.width * tex.height * channels];
            for (int y = 0; y < tex.height; y++)
                for (int x = 0; x < tex.width; x++)
                {
                    Color32 c = tex.pixels[(tex.height - 1 - y) * tex.width + x];
                    int i = (y * tex.width + x) * channels;
                    data[i] = c.r;
                    data[i + 1] = c.g;
                    data[i + 2] = c.b;
                    if (channels == 4) data[i + 3] = c.a;
                }
            return data;
        }

        public static byte[] EncodeToPNG(this Texture2D tex)
        {
            using var stream = new MemoryStream();
            new ImageWriter().WritePng(TopDownBytes(tex, 4), tex.width, tex.height, StbImageWriteSharp.ColorComponents.RedGreenBlueAlpha, stream);
            return stream.ToArray();
        }

        public static byte[] EncodeToJPG(this Texture2D tex, int quality = 75)
        {
            using var stream = new MemoryStream();
            new ImageWriter().WriteJpg(TopDownBytes(tex, 3), tex.width, tex.height, StbImageWriteSharp.ColorComponents.RedGreenBlue, stream, quality);
            return stream.ToArray();
        }
    }
}
