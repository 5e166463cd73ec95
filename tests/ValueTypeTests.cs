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
            PelvavioColor c = (PelvavioColor)Color.FromArgb(255, 0, 51);
            Assert.Equal(1.0, c.red);
            Assert.Equal(0.2, c.blue, 10);
            Assert.Equal(Color.FromArgb(255, 0, 51), c.Color);
            Assert.True(c == new PelvavioColor(1.0, 0.0, 51.0 / 255));
            Assert.True(c != new PelvavioColor(1.0, 0.0, 0.2001));
            Assert.True(c.Equals(new PelvavioColor(1.0, 0.0, 51.0 / 255)));
            Assert.False(c.Equals(Color.Red));
        }

        [Fact]
        public void PelvavioRGBAndHSB_ConvertAndCap()
        {
            PelvavioRGB rgb = new PelvavioRGB();
            rgb.FromColor(Color.FromArgb(10, 128, 255));
            Assert.Equal(Color.FromArgb(10, 128, 255).ToArgb(), rgb.ToColor().ToArgb());
            rgb.r = 2.0;
            Assert.Equal(255, rgb.ToColor().R);

            PelvavioHSB hsb = new PelvavioHSB();
            hsb.FromColor(Color.FromArgb(0, 0, 255));
            Assert.Equal(240.0 / 255, hsb.h, 6);
            Assert.Equal(1.0 / 255, hsb.s, 6);
            Assert.Equal(255, new PelvavioHSB { h = 3.0 }.ToColor().R);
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
        }

        [DllImport("libc")]
        private static extern IntPtr mmap(IntPtr addr, UIntPtr length, int prot, int flags, int fd, IntPtr offset);

        [DllImport("libc")]
        private static extern int munmap(IntPtr addr, UIntPtr length);

        [Fact]
        public void PelvavioLut_ReadsAndWritesDoublesInNativeMemory()
        {
            // The lut reads its pointer as 32 bits, so the memory must lie below 2 GB
            // (PROT_READ|PROT_WRITE, MAP_PRIVATE|MAP_ANONYMOUS|MAP_32BIT).
            UIntPtr size = new UIntPtr(4096);
            IntPtr memory = mmap(IntPtr.Zero, size, 3, 0x02 | 0x20 | 0x40, -1, IntPtr.Zero);
            try
            {
                pelvavioLut lut = new pelvavioLut();
                lut.elementCount = 3;
                lut.elementSize = sizeof(double);
                lut.elements = memory;
                lut.SetDoubleValue(0, 0.5);
                lut.SetDoubleValue(2, -2.25);
                Assert.Equal(new[] { 0.5, 0.0, -2.25 }, lut.DoubleValues);
                Assert.Throws<ArgumentOutOfRangeException>(() => lut.SetDoubleValue(3, 1.0));
                Assert.Throws<ArgumentOutOfRangeException>(() => lut.SetDoubleValue(-1, 1.0));
            }
            finally
            {
                munmap(memory, size);
            }
        }

        [Fact]
        public unsafe void Win32_MemcpyAndRect()
        {
            byte[] source = { 1, 2, 3, 4 };
            byte[] target = new byte[4];
            fixed (byte* s = source)
            fixed (byte* t = target)
                MSVCRT.memcpy(t, s, new UIntPtr(3));
            Assert.Equal(new byte[] { 1, 2, 3, 0 }, target);

            RECT r = new RECT { left = 10, top = 20, right = 30, bottom = 25 };
            Assert.Equal(new Rectangle(10, 20, 20, 5), (Rectangle)r);
        }
    }
}
