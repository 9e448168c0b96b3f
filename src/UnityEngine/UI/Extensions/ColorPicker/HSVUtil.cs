/*
 * Converts colours between RGB and HSV. The RGB-to-HSV path takes channels in 0–255 and returns
 * the value scaled back to 0–1. The HSV-to-RGB path takes hue in degrees and saturation and value
 * in 0–1, and builds a Color with the given alpha.
 */
using System;
using UnityEngine;

namespace UnityEngine.UI.Extensions.ColorPicker
{
    public static class HSVUtil
    {
        public static HsvColor ConvertRgbToHsv(Color color)
        {
            // Channels are scaled to 0–255 and truncated, so 0.5 becomes 127.
            return ConvertRgbToHsv(((int)(color.r * 255)), ((int)(color.g * 255)), ((int)(color.b * 255)));
        }

        public static HsvColor ConvertRgbToHsv(double r, double b, double g)
        {
            double delta, min;
            double h = 0, s, v;

            min = Math.Min(Math.Min(r, g), b);
            v = Math.Max(Math.Max(r, g), b);
            delta = v - min;

            // Black has zero value, so saturation is set to zero instead of dividing by it.
            if (v == 0.0)
            {
                s = 0;
            }
            else
            {
                s = delta / v;
            }

            // Greys, including black and white, have no hue; the 360 set here becomes 0 in the
            // result.
            if (s == 0)
            {
                h = 360;
            }
            else
            {
                // The largest channel picks the sector, which gives a raw hue between -1 and 5
                // before it is scaled to degrees.
                if (r == v)
                {
                    h = (g - b) / delta;
                }
                else if (g == v)
                {
                    h = 2 + (b - r) / delta;
                }
                else if (b == v)
                {
                    h = 4 + (r - g) / delta;
                }
                h *= 60;
                if (h <= 0.0)
                {
                    h += 360;
                }
            }
            // For pure red (255,0,0): s = 1, h = 0, which wraps to 360, and the result is H 0, S
            // 1, V 1.
            return new HsvColor(360 - h, s, v / 255);
        }

        public static Color ConvertHsvToRgb(double h, double s, double v, float alpha)
        {
            double r = 0, g = 0, b = 0;

            if (s == 0)
            {
                r = v;
                g = v;
                b = v;
            }
            else
            {
                int i;
                double f, p, q, t;

                // Hue 360 maps to 0; otherwise i is the sector (h / 60 truncated) and f is the
                // fraction within it.
                if (h == 360f)
                {
                    h = 0;
                }
                else
                {
                    h = h / 60;
                }

                i = (int)h;
                f = h - i;

                p = v * (1.0f - s);
                q = v * (1.0f - (s * f));
                t = v * (1.0f - (s * (1.0f - f)));

                // For h = 90, s = 1, v = 1: i = 1, f = 0.5, p = 0 and q = 0.5, so the colour is
                // (0.5, 1, 0).
                switch (i)
                {
                    case 0:
                        r = v;
                        g = t;
                        b = p;
                        break;
                    case 1:
                        r = q;
                        g = v;
                        b = p;
                        break;
                    case 2:
                        r = p;
                        g = v;
                        b = t;
                        break;
                    case 3:
                        r = p;
                        g = q;
                        b = v;
                        break;
                    case 4:
                        r = t;
                        g = p;
                        b = v;
                        break;
                    default:
                        r = v;
                        g = p;
                        b = q;
                        break;
                }
            }

            return new Color((float)r, (float)g, (float)b, alpha);
        }
    }
}
