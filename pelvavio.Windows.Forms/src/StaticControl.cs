/*
 * Helpers for drawing a thin custom border in a control's nonclient area and for finding an
 * effective background color. A window procedure passes WM_NCCALCSIZE to OnWmNccalcsize, which
 * shrinks the client rectangle on each side whose Padding is zero. It passes WM_NCPAINT to
 * OnWmNcpaint, which paints one-pixel lines into the strip left on those same sides.
 * FindParentBackColor climbs the parent chain past transparent backgrounds.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using pelvavio.Win32;
using System.Runtime.InteropServices;
using System.Reflection;
using System.Drawing.Text;

namespace pelvavio.Windows.Forms
{
    public static class StaticControl
    {
        private static Pen _grayPen = new Pen(Color.FromArgb(121, 121, 121), 1);
        private static TextRenderingHint _textRenderingHint = TextRenderingHint.ClearTypeGridFit;

        /// <summary>
        /// Static, so one value is shared by every caller in the process; it starts as
        /// ClearTypeGridFit.
        /// </summary>
        public static TextRenderingHint TextRenderingHint
        {
            get { return StaticControl._textRenderingHint; }
            set { StaticControl._textRenderingHint = value; }
        }

        public static void OnWmNccalcsize(ref Message msg)
        {
            // The default one-pixel margin matches the one-pixel lines OnWmNcpaint draws.
            OnWmNccalcsize(ref msg, new Padding(1));
        }

        public static void OnWmNccalcsize(ref Message msg, Padding margins)
        {
            // rgrc0 opens NCCALCSIZE_PARAMS, and with wParam FALSE lParam points to that one RECT
            // alone, so only the RECT is read and written back.
            RECT window = (RECT)Marshal.PtrToStructure(msg.LParam, typeof(RECT));
            Control c = Control.FromHandle(msg.HWnd);
            if (c == null)
                return;
            // A side is inset only when the control's Padding on that side is zero; a rect from 0
            // to 100 with margin 1 becomes left 1, right 99, giving a 98-pixel client width.
            if (c.Padding.Left == 0)
                window.left += margins.Left;
            if (c.Padding.Top == 0)
                window.top += margins.Top;
            if (c.Padding.Right == 0)
                window.right -= margins.Right;
            if (c.Padding.Bottom == 0)
                window.bottom -= margins.Bottom;
            Marshal.StructureToPtr(window, msg.LParam, false);
            msg.Result = IntPtr.Zero;
        }

        public static void OnWmNcpaint(ref Message msg, IntPtr hwnd, Color ltColor, Color rbColor)
        {
            Control c = Control.FromHandle(msg.HWnd);
            if (c == null)
                return;
            RECT rect = new RECT();
            User32.GetWindowRect(hwnd, ref rect);
            int width = rect.right - rect.left;
            int height = rect.bottom - rect.top;

            IntPtr hdc = User32.GetWindowDC(msg.HWnd);
            using (Graphics g = Graphics.FromHdc(hdc))
            {
                Pen p = new Pen(ltColor, 1);
                Pen p2 = new Pen(rbColor, 1);
                // Window DC coordinates start at the window's top-left, so for width 100 the right
                // line sits at x 99; top and left use ltColor, bottom and right use rbColor.
                if (c.Padding.Top == 0) g.DrawLine(p, c.Padding.Left - 1, 0, width - 1 - c.Padding.Right, 0);
                if (c.Padding.Left == 0) g.DrawLine(p, 0, c.Padding.Top - 1, 0, height - 1 - c.Padding.Bottom);
                if (c.Padding.Bottom == 0) g.DrawLine(p2, c.Padding.Left - 1, height - 1, width - 1 - c.Padding.Right, height - 1);
                if (c.Padding.Right == 0) g.DrawLine(p2, width - 1, c.Padding.Top - 1, width - 1, height - 1 - c.Padding.Bottom);
                p.Dispose();
                p2.Dispose();
            }

            msg.Result = IntPtr.Zero;
            // The DC is released only after the using block has disposed the Graphics built on it.
            User32.ReleaseDC(msg.HWnd, hdc);
        }

        public static Color FindParentBackColor(Control parent, Color defaultColor)
        {         
            if (parent == null)
                return defaultColor;
            Type t = parent.GetType();

            PropertyInfo pi = t.GetProperty("BackColor");
            if (pi != null)
                if (pi.CanRead)
                {
                    // this has a BackColor that we can read..
                    MethodInfo mi = pi.GetGetMethod();
                    Color c = (Color)mi.Invoke(parent, new object[] { });
                    // Color equality compares more than ARGB, so only the named Transparent value
                    // sends the search to the next parent; a null parent yields defaultColor.
                    if (c == Color.Transparent)
                        return FindParentBackColor(parent.Parent, defaultColor);
                    return c;
                }
            // no BackColor, or we couldn't read it
            if (parent.BackColor == Color.Transparent)
                return FindParentBackColor(parent.Parent, defaultColor);

            return parent.BackColor;
        }
    }
}
