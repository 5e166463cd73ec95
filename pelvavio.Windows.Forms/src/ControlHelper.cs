/*
 * Static GDI+ painting helpers that keep no state between calls. DrawFrame outlines a rectangle
 * with a one-pixel two-tone border: one colour on the top and left edges, the other on the bottom
 * and right. UpdateStringFormatAlignment converts a ContentAlignment into the horizontal and
 * vertical alignment of a StringFormat, so text can be drawn at the same spot a control's
 * alignment property names.
 */
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Drawing2D;

namespace pelvavio.Windows.Forms
{
    /// <summary>
    /// Has only static methods and no fields, so its methods can be called in any order.
    /// </summary>
    internal class ControlHelper
    {
        /// <summary>
        /// Draw an emboss style frame
        /// </summary>
        /// <param name="g">the graphics object</param>
        /// <param name="r">the rectangle to draw</param>
        /// <param name="s">the emboss style</param>
        public static void DrawFrame(Graphics g, Rectangle r, pelvavio.Base.EmbossStyles s)
        {
            Pen topLeftPen;
            Pen bottomRightPen;

            // Only DownDark and UpLight draw anything. DownDark puts the dark colour on the top
            // and left edges and the light colour on the bottom and right, and UpLight swaps them.
            // Any other style returns before the pens are created, so nothing is drawn and nothing
            // needs disposing.
            if (s == Base.EmbossStyles.DownDark)
            {
                topLeftPen = new Pen(ColorCollection.EmbossDownDark);
                bottomRightPen = new Pen(ColorCollection.EmbossDownLight);
            }
            else if (s == Base.EmbossStyles.UpLight)
            {
                topLeftPen = new Pen(ColorCollection.EmbossUpLight);
                bottomRightPen = new Pen(ColorCollection.EmbossUpDark);
            }
            else
                return;

            // Rectangle.Right and Bottom are X+Width and Y+Height, one pixel past the last
            // interior pixel. For r = (0,0,10,10), the right edge lands on x = 10, so a caller
            // framing a 10-pixel-wide area must pass a width of 9.
            g.DrawLine(topLeftPen, r.Left, r.Top, r.Right, r.Top);
            g.DrawLine(topLeftPen, r.Left, r.Top, r.Left, r.Bottom);
            g.DrawLine(bottomRightPen, r.Left, r.Bottom, r.Right, r.Bottom);
            g.DrawLine(bottomRightPen, r.Right, r.Top, r.Right, r.Bottom);

            // The pens are created on every call, so they are released here once all four lines
            // are drawn.
            topLeftPen.Dispose();
            bottomRightPen.Dispose();
        }

        /// <summary>
        /// Sets the alignment member of a stringformat object based on the textalignment boxcontent
        /// </summary>
        /// <param name="format">the stringformats alignment property to set</param>
        /// <param name="textAlign">the content alignment to set</param>
        public static void UpdateStringFormatAlignment(StringFormat format, ContentAlignment textAlign)
        {
            // Alignment sets the horizontal position and LineAlignment sets the vertical one. Near
            // means left or top, and Far means right or bottom. For example, BottomRight gives Far
            // and Far. A value matching none of the nine cases, such as combined flags, leaves
            // format unchanged.
            switch (textAlign)
            {
                case ContentAlignment.BottomCenter:
                    format.Alignment = StringAlignment.Center;
                    format.LineAlignment = StringAlignment.Far;
                    break;
                case ContentAlignment.BottomLeft:
                    format.Alignment = StringAlignment.Near;
                    format.LineAlignment = StringAlignment.Far;
                    break;
                case ContentAlignment.BottomRight:
                    format.Alignment = StringAlignment.Far;
                    format.LineAlignment = StringAlignment.Far;
                    break;
                case ContentAlignment.MiddleCenter:
                    format.Alignment = StringAlignment.Center;
                    format.LineAlignment = StringAlignment.Center;
                    break;
                case ContentAlignment.MiddleLeft:
                    format.Alignment = StringAlignment.Near;
                    format.LineAlignment = StringAlignment.Center;
                    break;
                case ContentAlignment.MiddleRight:
                    format.Alignment = StringAlignment.Far;
                    format.LineAlignment = StringAlignment.Center;
                    break;
                case ContentAlignment.TopCenter:
                    format.Alignment = StringAlignment.Center;
                    format.LineAlignment = StringAlignment.Near;
                    break;
                case ContentAlignment.TopLeft:
                    format.Alignment = StringAlignment.Near;
                    format.LineAlignment = StringAlignment.Near;
                    break;
                case ContentAlignment.TopRight:
                    format.Alignment = StringAlignment.Far;
                    format.LineAlignment = StringAlignment.Near;
                    break;
            }
        }
    }
}
