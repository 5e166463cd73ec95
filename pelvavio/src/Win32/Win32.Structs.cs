using System;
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

    [StructLayout(LayoutKind.Sequential)]
    public struct POINT
    {
        public int x;
        public int y;
    }

    /// <summary>
    /// lParam of WM_NCCALCSIZE when wParam is TRUE. rgrc0 holds the proposed window rectangle in
    /// and the client rectangle out.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    public struct NCCALCSIZE_PARAMS
    {
        public RECT rgrc0;
        public RECT rgrc1;
        public RECT rgrc2;
        public IntPtr lppos;
    }

    /// <summary>
    /// Tool description of the tooltip control. The text goes as a wide string, so send it with
    /// TTM_ADDTOOLW.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
    public struct TOOLINFO
    {
        public int cbSize;
        public int uFlags;
        public IntPtr hwnd;
        public IntPtr uId;
        public RECT rect;
        public IntPtr hinst;
        [MarshalAs(UnmanagedType.LPWStr)]
        public string lpszText;
        public IntPtr lParam;
    }

    /// <summary>
    /// Form description of winspool (level 1). Size and ImageableArea are in thousandths of a
    /// millimetre.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
    public struct FORM_INFO_1
    {
        public uint Flags;
        [MarshalAs(UnmanagedType.LPWStr)]
        public string pName;
        public System.Drawing.Size Size;
        public RECT ImageableArea;
    }
}
