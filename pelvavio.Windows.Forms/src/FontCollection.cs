/*
 * Builds a shared set of Arial fonts whose sizes are given in pixels and converted to points from
 * the screen's measured horizontal DPI. The static constructor reads the DPI once and derives
 * dpiCorrection as 72 divided by it. Every nominal size is multiplied by that factor, so each font
 * renders at about its nominal pixel height. All fonts are public static fields, created before
 * any member of the class is first used.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace pelvavio.Windows.Forms
{
    public class FontCollection
    {
        #region Constructor
        static FontCollection()
        {
            FontFamily fFamily = new FontFamily("Arial");

            // Reads LOGPIXELSX from the window DC of the window found by class name, and releases
            // that DC before any font is built.
            IntPtr hWnd = pelvavio.Win32.User32.FindWindow("ProgMan", null);
            IntPtr wDc = pelvavio.Win32.User32.GetWindowDC(hWnd);
            DPI = pelvavio.Win32.GDI.GetDeviceCaps(wDc, LOGPIXELSX);
            pelvavio.Win32.User32.ReleaseDC(hWnd, wDc);

            // At 96 DPI this gives 0.75, so a nominal 11 becomes 8.25 points, which is 11 pixels
            // on that screen.
            dpiCorrection = 72.0f / DPI;

            EditListStep = new Font(fFamily, dpiCorrection * 11, FontStyle.Bold);
            EditListSubStep = new Font(fFamily, dpiCorrection * 11);
            EditListSelectionStep = new Font(fFamily, dpiCorrection * 11, FontStyle.Italic);
            NXButtonFont = new Font(fFamily, dpiCorrection * 12);
            ButtonFont = new Font(fFamily, dpiCorrection * 11);
            LabelFont = new Font(fFamily, dpiCorrection * 11);
            ListViewItemLabelFont = new Font(fFamily, dpiCorrection * 10.7F, FontStyle.Bold);
            ListViewItemFont = new Font(fFamily, dpiCorrection * 10.7F);
            Arial8pxFont = new Font(fFamily, dpiCorrection * 8);
            Arial9pxFont = new Font(fFamily, dpiCorrection * 9);
            Arial10pxFont = new Font(fFamily, dpiCorrection * 10);
            Arial11pxFont = new Font(fFamily, dpiCorrection * 11);
            Arial12px = new Font(fFamily, dpiCorrection * 12);
            SliderFont = new Font(fFamily, dpiCorrection * 10);
            Arial11pxFontItalic = new Font(fFamily, dpiCorrection * 11, FontStyle.Italic);
            Arial9pxFontItalic = new Font(fFamily, dpiCorrection * 9, FontStyle.Italic);
        }
        #endregion

        private const int LOGPIXELSX = 88;

        #region Fonts
        public static Font EditListStep;
        public static Font EditListSubStep;
        public static Font EditListSelectionStep;
        public static Font ButtonFont;
        public static Font NXButtonFont;
        public static Font LabelFont;
        public static Font ListViewItemFont;
        public static Font ListViewItemLabelFont;
        public static Font Arial8pxFont;
        public static Font Arial9pxFont;
        public static Font Arial10pxFont;
        public static Font Arial11pxFont;
        public static Font Arial12px;
        public static Font Arial11pxFontItalic;
        public static Font Arial9pxFontItalic;
        public static Font SliderFont;
        #endregion

        /// <summary>
        /// These initial values are replaced by the static constructor, since field initializers
        /// run before its body.
        /// </summary>
        public static float dpiCorrection = 1.0f;
        public static float DPI = 96.0f;
    }
}
