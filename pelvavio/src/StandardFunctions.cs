/*
 * Holds static helpers: the absolute value of each point coordinate, passing locked pixel buffers
 * to the external imdebug routine in Imdebug.dll, and counting set bits in an int.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.Runtime.InteropServices;

namespace pelvavio
{
    public class StandardFunctions
    {
        private StandardFunctions()
        {
        }

        /// <summary>
        /// Math.Abs throws OverflowException when a coordinate is int.MinValue.
        /// </summary>
        public static Point Absolut(Point pt)
        {
            return new Point(Math.Abs(pt.X), Math.Abs(pt.Y));
        }


        [DllImport("Imdebug.dll")]
        private static extern bool imdebug(string format, int width, int height, IntPtr ptr);

        public static void imdebug(IntPtr ptr, int width, int height)
        {
            // Always labels the buffer bgr, whatever the actual layout of the memory at ptr.
            imdebug("bgr w=%d h=%d %p", width, height, ptr);
        }

        public static void imdebug(System.Drawing.Bitmap bmp)
        {
            // The whole bitmap is locked, and UnlockBits in finally releases it even if the call
            // throws; formats other than the three checked send nothing.
            BitmapData data = bmp.LockBits(new Rectangle(0,0,bmp.Width,bmp.Height),ImageLockMode.WriteOnly,bmp.PixelFormat);
            try
            {
                if(bmp.PixelFormat==PixelFormat.Format24bppRgb)
                    imdebug("bgr w=%d h=%d %p",data.Width,data.Height,data.Scan0);
                else if(bmp.PixelFormat==PixelFormat.Format32bppArgb|| bmp.PixelFormat==PixelFormat.Format32bppRgb)
                    imdebug("abgr w=%d h=%d %p",data.Width,data.Height,data.Scan0);
            }
            finally
            {
                bmp.UnlockBits(data);
            }
        }

        public static int CountBits(int value)
        {
            int sum = 0;
            while (value != 0)
            {
                sum += (value & 0x1);
                // The shift goes through uint so it is logical and negative inputs end: -1 gives
                // 32, and 5 (binary 101) gives 2.
                value = (int)((uint)value >> 1);
            }
            return sum;
        }
    }
}
