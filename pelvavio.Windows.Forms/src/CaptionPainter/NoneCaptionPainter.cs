using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using pelvavio.Win32;

namespace pelvavio.Windows.Forms.CaptionPainter
{
	/// <summary>
	/// Caption painter for forms without a caption.
	/// </summary>
	internal class NoneCaptionPainter : CaptionPainterBase
	{
        /// <summary>
        /// Constructor
        /// </summary>
        internal NoneCaptionPainter()
        {
            // A font is still created because callers may read Font even though no caption text is
            // drawn.
            _font = new System.Drawing.Font("Arial", 12, FontStyle.Bold);
        }

        internal override int GetCaptionHeight()
        {
          // Zero height means no caption strip is reserved above the client area.
          return 0;
        }


        /// <summary>
        /// Top brush of the capiton
        /// </summary>
        protected override LinearGradientBrush TopBrush
        {
            get
            {
                // Null means there is no gradient to fill; the caption has no area to paint.
                return null;
            }
        }

        /// <summary>
        /// Bottom brush of the caption
        /// </summary>
        protected override LinearGradientBrush BottomBrush
        {
            get
            {
                return null;
            }
        }

        /// <summary>
        /// Text color of the caption
        /// </summary>
        protected override Brush TextBrush
        {
            get
            {
                // Returns a real brush rather than null so code that draws text through this
                // painter still gets a usable color.
                return Brushes.Black;
            }
        }

        /// <summary>
        /// Text font in the caption
        /// </summary>
        internal override Font Font
        {
            get
            {
                return _font;
            }
        }

        /// <summary>
        /// Paints the caption
        /// </summary>
        /// <param name="g">Graphics to be painted on</param>
        /// <param name="r">Rectangle to be painted</param>
        /// <param name="frm">Form whose caption is painted</param>
        /// <param name="iconPosition">Position of the icon</param>
        /// <param name="excludeMinimizeButton">Area of the minimize button</param>
        /// <param name="excludeMaximizeButton">Area of the maximize button</param>
        /// <param name="excludeCloseButton">Area of the close button</param>
        /// <param name="isActive">The form is active</param>
        internal override void Paint(Graphics g, RECT r, System.Windows.Forms.Form frm,
            Rectangle iconPosition, Rectangle excludeMinimizeButton,
            Rectangle excludeMaximizeButton, Rectangle excludeCloseButton, bool isActive)
        {
            // Only the menu background is painted; the icon and button rectangles are ignored
            // because there is no caption to exclude them from.
            PaintMenuWhiteSpace(g, frm, r);
        }
	}
}
