/*
 * Value types for color work: PelvavioColor and PelvavioRGB hold red, green and blue as fractions
 * in 0..1 and scale by 255 to and from System.Drawing.Color. PelvavioHSB takes hue, saturation and
 * brightness from a System.Drawing.Color and rebuilds red, green and blue from them. DblPoint is a
 * plain pair of doubles, and pelvavioLut reads and writes doubles through a pointer to an
 * unmanaged block.
 */
using System;

namespace pelvavio.Base
{
    public struct PelvavioColor
    {
        public double red;
        public double green;
        public double blue;
        public PelvavioColor(double r, double g, double b)
        {
            red = r;
            green = g;
            blue = b;
        }
        public System.Drawing.Color Color
        {
            get
            {
                // Each channel is scaled by 255 and rounded half to even, so 0.5 gives 127.5 and
                // then 128; results outside 0..255 make FromArgb throw, so channels must stay
                // within about 0..1; alpha is 255.
                return System.Drawing.Color.FromArgb((int)Math.Round(red * 255), (int)Math.Round(green * 255),
                    (int)Math.Round(blue * 255));
            }
        }
        /// <summary>
        /// Compares exact doubles, so colors that differ only by rounding error are unequal; != is
        /// its exact negation.
        /// </summary>
        public static bool operator ==(PelvavioColor a, PelvavioColor b)
        {
            return (a.red == b.red) && (a.green == b.green) && (a.blue == b.blue);
        }
        public static bool operator !=(PelvavioColor a, PelvavioColor b)
        {
            return (a.red != b.red) || (a.green != b.green) || (a.blue != b.blue);
        }
        public static explicit operator PelvavioColor(System.Drawing.Color color)
        {
            // Alpha is dropped, and each byte becomes a fraction, e.g. 51 gives 0.2.
            return new PelvavioColor(((double)color.R) / 255, ((double)color.G) / 255, ((double)color.B) / 255);
        }
        public override bool Equals(object obj)
        {
            if (!(obj is PelvavioColor))
                return false;
            PelvavioColor color = (PelvavioColor)obj;
            bool test;
            test = (red == color.red);
            if (!test) return false;
            test = (green == color.green);
            if (!test) return false;
            test = (blue == color.blue);
            return test;
        }
        public override int GetHashCode()
        {
            int hashValue;
            // Equal colors get equal hashes because Equals compares the same three fields.
            hashValue = red.GetHashCode();
            hashValue = 29 * hashValue + green.GetHashCode();
            hashValue = 29 * hashValue + blue.GetHashCode();
            return hashValue;
        }
    }
    public struct DblPoint
    {
        public double X;
        public double Y;
        public DblPoint(double x, double y)
        {
            X = x;
            Y = y;
        }
    }
    public struct PelvavioHSB
    {
        public double h;
        public double s;
        public double b;
        /// <summary>
        /// h, s and b are System.Drawing's hue, saturation and brightness (lightness) as fractions
        /// in 0..1, the hue as a part of 360 degrees; ToColor turns them back into red, green and
        /// blue.
        /// </summary>
        public System.Drawing.Color ToColor()
        {
            // Lightness-based conversion: q is the top and p the bottom of the channel range; for
            // h=0, s=1, b=0.5, q=1 and p=0, and the three hue offsets yield 255, 0, 0.
            double q = this.b < 0.5 ? this.b * (1 + s) : this.b + s - this.b * s;
            double p = 2 * this.b - q;
            int r = (int)Math.Min(255, Math.Round(HueToChannel(p, q, h + 1.0 / 3) * 255));
            int g = (int)Math.Min(255, Math.Round(HueToChannel(p, q, h) * 255));
            int b = (int)Math.Min(255, Math.Round(HueToChannel(p, q, h - 1.0 / 3) * 255));
            return System.Drawing.Color.FromArgb(r, g, b);
        }
        private static double HueToChannel(double p, double q, double t)
        {
            // A third-of-a-turn offset can push t just outside 0..1, so one wrap brings it back;
            // the channel then rises from p to q over the first sixth, holds q to one half, falls
            // to p by two thirds, then stays p.
            if (t < 0) t += 1;
            if (t > 1) t -= 1;
            if (t < 1.0 / 6) return p + (q - p) * 6 * t;
            if (t < 0.5) return q;
            if (t < 2.0 / 3) return p + (q - p) * (2.0 / 3 - t) * 6;
            return p;
        }
        public void FromColor(System.Drawing.Color color)
        {
            // GetHue gives degrees in 0..360, scaled here to a fraction; saturation and brightness
            // already come as 0..1.
            h = (double)color.GetHue() / 360;
            s = color.GetSaturation();
            b = color.GetBrightness();
        }
    }
    public struct PelvavioRGB
    {
        public double r;
        public double g;
        public double b;
        public System.Drawing.Color ToColor()
        {
            // The locals shadow the fields, hence this.r; Math.Min caps only the upper end at 255.
            int r = (int)Math.Min(255, Math.Round(this.r * 255));
            int g = (int)Math.Min(255, Math.Round(this.g * 255));
            int b = (int)Math.Min(255, Math.Round(this.b * 255));
            return System.Drawing.Color.FromArgb(r, g, b);
        }
        public void FromColor(System.Drawing.Color color)
        {
            r = ((double)color.R) / 255;
            g = ((double)color.G) / 255;
            b = ((double)color.B) / 255;
        }
    }

    public struct pelvavioLut
    {
        public int elementCount;
        public int elementSize;
        public IntPtr elements;
        public unsafe double[] DoubleValues
        {
            get
            {
                // Copies elementCount consecutive doubles from elements, which must point to at
                // least that many; each step advances 8 bytes.
                double[] returnVal = new double[elementCount];
                double* p = (double*)elements.ToPointer();
                for (int i = 0; i < elementCount; i++)
                {
                    returnVal[i] = *p;
                    p += 1;
                }
                return returnVal;
            }
        }
        public unsafe void SetDoubleValue(int index, double value)
        {
            // An index outside 0..elementCount-1 throws before anything is written through the
            // pointer.
            if (index < 0)
                throw new ArgumentOutOfRangeException();
            if (index >= elementCount)
                throw new ArgumentOutOfRangeException();
            double* p = (double*)elements.ToPointer();
            p[index] = value;
        }
    }
}
