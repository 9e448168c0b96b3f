/*
 * Holds hue, saturation and value as doubles. The float views scale hue between degrees and a 0–1
 * range, and pass saturation and value through unchanged.
 */
namespace UnityEngine.UI.Extensions.ColorPicker
{
    public struct HsvColor
    {
        public double H;
        public double S;
        public double V;

        public HsvColor(double h, double s, double v)
        {
            H = h;
            S = s;
            V = v;
        }

        public float NormalizedH
        {
            get { return (float)H / 360f; }
            set { H = value * 360; }
        }

        public float NormalizedS
        {
            get { return (float)S; }
            set { S = value; }
        }

        public float NormalizedV
        {
            get { return (float)V; }
            set { V = value; }
        }

        public override string ToString()
        {
            // Formats each component with two decimals, for example {120.00,0.50,1.00}.
            return "{" + H.ToString("f2") + "," + S.ToString("f2") + "," + V.ToString("f2") + "}";
        }
    }
}
