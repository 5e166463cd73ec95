/*
 * Checks pelvavio's value types and helpers for colors, points, lookup tables and Win32 interop.
 * Each test builds a value, converts it to and from a System.Drawing or native form, and checks
 * the numbers that come back; the lookup-table and memcpy tests allocate or pin their own memory
 * and release it before returning.
 */
using System;
using System.Drawing;
using System.Runtime.InteropServices;
using pelvavio.Win32;
using pelvavio.Base;
using Xunit;

namespace pelvavio.Tests
{
    public class ValueTypeTests
    {
        [Fact]
        public void PelvavioColor_ConvertsToAndFromColor()
        {
            // The three-argument FromArgb takes red, green and blue with full alpha, so each
            // channel becomes a fraction of 255: 255 gives red 1.0 and 51 gives blue 0.2.
            PelvavioColor c = (PelvavioColor)Color.FromArgb(255, 0, 51);
            Assert.Equal(1.0, c.red);
            Assert.Equal(0.2, c.blue, 10);
            Assert.Equal(Color.FromArgb(255, 0, 51), c.Color);
            Assert.True(c == new PelvavioColor(1.0, 0.0, 51.0 / 255));
            Assert.True(c != new PelvavioColor(1.0, 0.0, 0.2001));
            Assert.True(c.Equals(new PelvavioColor(1.0, 0.0, 51.0 / 255)));
            // Equals matches only PelvavioColor values, so passing a Color yields false.
            Assert.False(c.Equals(Color.Red));
        }

        [Fact]
        public void PelvavioRGBAndHSB_ConvertAndCap()
        {
            PelvavioRGB rgb = new PelvavioRGB();
            rgb.FromColor(Color.FromArgb(10, 128, 255));
            Assert.Equal(Color.FromArgb(10, 128, 255).ToArgb(), rgb.ToColor().ToArgb());
            // A channel of 2.0 lies outside 0 to 1; ToColor caps it at 255.
            rgb.r = 2.0;
            Assert.Equal(255, rgb.ToColor().R);

            PelvavioHSB hsb = new PelvavioHSB();
            hsb.FromColor(Color.FromArgb(0, 0, 255));
            // Pure blue has a hue of 240 degrees, stored as a fraction of a full turn. b is 0.5
            // rather than 1.0, so it is not simply the largest channel.
            Assert.Equal(240.0 / 360, hsb.h, 6);
            Assert.Equal(1.0, hsb.s, 6);
            Assert.Equal(0.5, hsb.b, 6);
            // Red, teal and an unsaturated grey each come back unchanged after FromColor and then
            // ToColor.
            foreach (Color color in new[] { Color.FromArgb(255, 0, 0), Color.FromArgb(0, 128, 128), Color.FromArgb(90, 90, 90) })
            {
                hsb.FromColor(color);
                Assert.Equal(color.ToArgb(), hsb.ToColor().ToArgb());
            }
        }

        [Fact]
        public void PelvavioPoint_ConvertsComparesAndPrints()
        {
            PelvavioPoint p = new PelvavioPoint(3, -4);
            Point point = p;
            Assert.Equal(new Point(3, -4), point);
            Assert.Equal(new PointF(3f, -4f), (PointF)p);
            Assert.True(p == new PelvavioPoint(3, -4));
            Assert.True(p != new PelvavioPoint(-4, 3));
            Assert.True(p.Equals(new PelvavioPoint(3, -4)));
            Assert.False(p.Equals(point));
            // Swapped coordinates must hash differently, so the hash cannot treat X and Y
            // symmetrically.
            Assert.NotEqual(new PelvavioPoint(1, 2).GetHashCode(), new PelvavioPoint(2, 1).GetHashCode());
            Assert.Equal("{X=3 Y=-4}", p.ToString());
        }

        [Fact]
        public void StandardFunctions_AbsolutAndCountBits()
        {
            Assert.Equal(new Point(3, 4), StandardFunctions.Absolut(new Point(-3, 4)));
            Assert.Equal(0, StandardFunctions.CountBits(0));
            Assert.Equal(3, StandardFunctions.CountBits(13));
            Assert.Equal(31, StandardFunctions.CountBits(int.MaxValue));
            // CountBits counts the set bits of the 32-bit pattern: 13 is 1101, giving 3, and -8 in
            // two's complement is all ones except the low three bits, giving 32 minus 3 = 29.
            Assert.Equal(29, StandardFunctions.CountBits(-8));
        }

        [Fact]
        public void PelvavioLut_ReadsAndWritesDoublesInNativeMemory()
        {
            IntPtr memory = Marshal.AllocHGlobal(3 * sizeof(double));
            try
            {
                // The table only points at memory the test owns. With elementCount 3 the valid
                // indexes are 0 to 2, so 3 and -1 throw.
                pelvavioLut lut = new pelvavioLut();
                lut.elementCount = 3;
                lut.elementSize = sizeof(double);
                lut.elements = memory;
                lut.SetDoubleValue(0, 0.5);
                lut.SetDoubleValue(1, 0.0);
                lut.SetDoubleValue(2, -2.25);
                Assert.Equal(new[] { 0.5, 0.0, -2.25 }, lut.DoubleValues);
                Assert.Throws<ArgumentOutOfRangeException>(() => lut.SetDoubleValue(3, 1.0));
                Assert.Throws<ArgumentOutOfRangeException>(() => lut.SetDoubleValue(-1, 1.0));
            }
            finally
            {
                Marshal.FreeHGlobal(memory);
            }
        }

        [Fact]
        public unsafe void Win32_MemcpyAndRect()
        {
            byte[] source = { 1, 2, 3, 4 };
            byte[] target = new byte[4];
            // fixed pins both arrays so the raw pointers stay valid during the native copy; only 3
            // bytes are copied, so the fourth target byte stays 0.
            fixed (byte* s = source)
            fixed (byte* t = target)
                MSVCRT.memcpy(t, s, new UIntPtr(3));
            Assert.Equal(new byte[] { 1, 2, 3, 0 }, target);

            RECT r = new RECT { left = 10, top = 20, right = 30, bottom = 25 };
            // Rectangle takes a width and a height, derived as right minus left = 20 and bottom
            // minus top = 5.
            Assert.Equal(new Rectangle(10, 20, 20, 5), (Rectangle)r);

            // The DWM classes go to the native side as structures.
            Assert.Equal(16, Marshal.SizeOf(typeof(DWMapi.MARGINS)));
            Assert.True(Marshal.SizeOf(typeof(DWMapi.DWM_BLURBEHIND)) >= 16);
            Assert.Equal(3, (int)GDI.STRETCHBLTMODE.STRETCH_DELETESCANS);
        }
    }
}
