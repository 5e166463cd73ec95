using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace pelvavio.Tests
{
    /// <summary>
    /// Helpers of the control tests: images of one colour, what a control paints, and a wait
    /// that pumps messages.
    /// </summary>
    internal static class Drawing
    {
        public static Bitmap Solid(Color color, int width = 16, int height = 16)
        {
            Bitmap bmp = new Bitmap(width, height, PixelFormat.Format32bppArgb);
            using (Graphics g = Graphics.FromImage(bmp))
                g.Clear(color);
            return bmp;
        }

        public static Bitmap Paint(Control control)
        {
            Bitmap bmp = new Bitmap(control.Width, control.Height);
            control.DrawToBitmap(bmp, new Rectangle(0, 0, control.Width, control.Height));
            return bmp;
        }

        public static int PixelOf(Control control, int x, int y)
        {
            using (Bitmap bmp = Paint(control))
                return bmp.GetPixel(x, y).ToArgb();
        }

        public static bool SamePixels(Bitmap a, Bitmap b)
        {
            for (int y = 0; y < a.Height; y++)
                for (int x = 0; x < a.Width; x++)
                    if (a.GetPixel(x, y) != b.GetPixel(x, y))
                        return false;
            return true;
        }

        /// <summary>
        /// Raises a protected On... handler the way the window system would.
        /// </summary>
        public static void Raise(Control control, string handler, EventArgs e)
        {
            MethodInfo method = typeof(Control).GetMethod(handler, BindingFlags.NonPublic | BindingFlags.Instance, null, new[] { e.GetType() }, null);
            method.Invoke(control, new object[] { e });
        }

        public static MouseEventArgs Left(int x, int y)
        {
            return new MouseEventArgs(MouseButtons.Left, 1, x, y, 0);
        }

        [DllImport("libX11.so.6")]
        private static extern IntPtr XOpenDisplay(string name);

        [DllImport("libX11.so.6")]
        private static extern IntPtr XInternAtom(IntPtr display, string name, bool onlyIfExists);

        [DllImport("libX11.so.6")]
        private static extern int XChangeProperty(IntPtr display, IntPtr window, IntPtr property, IntPtr type, int format, int mode, ref IntPtr data, int count);

        [DllImport("libX11.so.6")]
        private static extern IntPtr XDefaultRootWindow(IntPtr display);

        [DllImport("libX11.so.6")]
        private static extern int XCloseDisplay(IntPtr display);

        /// <summary>
        /// Marks the form as the active window the way a window manager does (Xvfb runs none),
        /// so that Form.ActiveForm returns it.
        /// </summary>
        public static void MarkActive(Form form)
        {
            IntPtr display = XOpenDisplay(null);
            IntPtr window = form.Handle;
            const int XA_WINDOW = 33, PropModeReplace = 0;
            XChangeProperty(display, XDefaultRootWindow(display), XInternAtom(display, "_NET_ACTIVE_WINDOW", false),
                new IntPtr(XA_WINDOW), 32, PropModeReplace, ref window, 1);
            XCloseDisplay(display);
        }

        /// <summary>
        /// Pumps messages until the condition holds or the seconds have passed.
        /// </summary>
        public static bool WaitFor(Func<bool> condition, double seconds = 5)
        {
            DateTime end = DateTime.Now.AddSeconds(seconds);
            while (!condition())
            {
                if (DateTime.Now > end)
                    return false;
                Application.DoEvents();
                System.Threading.Thread.Sleep(10);
            }
            return true;
        }
    }
}
