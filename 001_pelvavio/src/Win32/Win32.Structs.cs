using System.Runtime.InteropServices;

namespace pelvavio.Win32
{
    /// <summary>
    /// Sequential layout so that it matches the native RECT. right and bottom are exclusive.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    public struct RECT
    {
        //     Specifies the x-coordinate of the upper-left corner of the rectangle.
        public int left;
        //     Specifies the y-coordinate of the upper-left corner of the rectangle.
        public int top;
        //     Specifies the x-coordinate of the lower-right corner of the rectangle.
        public int right;
        //     Specifies the y-coordinate of the lower-right corner of the rectangle.
        public int bottom;

        /// <summary>
        /// Width and height come from the edges. For example, left 10 and right 30 give a Width of
        /// 20.
        /// </summary>
        public static implicit operator System.Drawing.Rectangle(RECT r)
        {
            return System.Drawing.Rectangle.FromLTRB(r.left, r.top, r.right, r.bottom);
        }
    }
}
