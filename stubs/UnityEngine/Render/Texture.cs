// Stand-in for Unity's Texture and Texture2D (UnityEngine): size, sampling settings and a real pixel array (blank white until written).
using System;

namespace UnityEngine
{
    public enum TextureWrapMode
    {
        Repeat = 0,
        Clamp = 1,
        Mirror = 2,
        MirrorOnce = 3
    }

    public class Texture : Object
    {
        [SerializeField] internal int m_Width;
        [SerializeField] internal int m_Height;
        public TextureWrapMode wrapMode = TextureWrapMode.Repeat;

        internal Texture()
        {
            m_Width = 1;
            m_Height = 1;
        }
    }

    public sealed class Texture2D : Texture
    {
        // Row by row from the bottom left; null means every pixel is still the blank colour.
        [SerializeField] private Color[] m_Pixels;

        private static readonly Color Blank = Color.white;

        /// <summary>Blank 1x1 white texture (what Resources hands out when no file is there).</summary>
        internal Texture2D()
        {
        }

        public Texture2D(int width, int height)
        {
            if (width <= 0 || height <= 0)
            {
                throw new ArgumentException("Texture size must be positive.");
            }
            m_Width = width;
            m_Height = height;
        }

        private static Color[] Filled(int count, Color c)
        {
            Color[] result = new Color[count];
            for (int i = 0; i < count; i++)
            {
                result[i] = c;
            }
            return result;
        }

        private Color[] Pixels
        {
            get
            {
                if (m_Pixels == null || m_Pixels.Length != m_Width * m_Height)
                {
                    m_Pixels = Filled(m_Width * m_Height, Blank);
                }
                return m_Pixels;
            }
        }

        private int WrapIndex(int i, int size)
        {
            switch (wrapMode)
            {
                case TextureWrapMode.Clamp:
                    return Mathf.Clamp(i, 0, size - 1);
                case TextureWrapMode.Mirror:
                    {
                        int period = size * 2;
                        int m = ((i % period) + period) % period;
                        return m < size ? m : period - 1 - m;
                    }
                case TextureWrapMode.MirrorOnce:
                    {
                        int a = i < 0 ? -i - 1 : i;
                        return Mathf.Clamp(a, 0, size - 1);
                    }
                default:
                    return ((i % size) + size) % size;
            }
        }

        public Color GetPixel(int x, int y)
        {
            if (m_Pixels == null)
            {
                return Blank;
            }
            return m_Pixels[WrapIndex(y, m_Height) * m_Width + WrapIndex(x, m_Width)];
        }

        public void SetPixel(int x, int y, Color color)
        {
            if (x < 0 || y < 0 || x >= m_Width || y >= m_Height)
            {
                return;
            }
            Pixels[y * m_Width + x] = color;
        }

        /// <summary>Bilinear sample at normalized coordinates (0..1 over the texture, pixel centres at (i+0.5)/size).</summary>
        public Color GetPixelBilinear(float u, float v)
        {
            float fx = u * m_Width - 0.5f;
            float fy = v * m_Height - 0.5f;
            int x0 = (int)Math.Floor(fx);
            int y0 = (int)Math.Floor(fy);
            float tx = fx - x0;
            float ty = fy - y0;
            Color bottom = Color.Lerp(GetPixel(x0, y0), GetPixel(x0 + 1, y0), tx);
            Color top = Color.Lerp(GetPixel(x0, y0 + 1), GetPixel(x0 + 1, y0 + 1), tx);
            return Color.Lerp(bottom, top, ty);
        }

        public void SetPixels(Color[] colors)
        {
            SetPixels(0, 0, m_Width, m_Height, colors);
        }

        public void SetPixels(int x, int y, int blockWidth, int blockHeight, Color[] colors)
        {
            if (colors == null || colors.Length < blockWidth * blockHeight)
            {
                throw new ArgumentException("Array size must be at least width*height.");
            }
            if (x < 0 || y < 0 || x + blockWidth > m_Width || y + blockHeight > m_Height)
            {
                throw new ArgumentException("Texture rectangle is out of bounds.");
            }
            Color[] pixels = Pixels;
            for (int j = 0; j < blockHeight; j++)
            {
                for (int i = 0; i < blockWidth; i++)
                {
                    pixels[(y + j) * m_Width + x + i] = colors[j * blockWidth + i];
                }
            }
        }
    }
}
