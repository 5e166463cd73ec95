using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace pelvavio.Windows.Forms {
    /// <summary>
    /// A splitter between controls with a line drawn in the middle and optional with a text
    /// </summary>
    public class Splitline : Control {
        /// <summary>
        /// Pen for the single line, or the darker upper line in Nx style. When null, OnPaint draws
        /// with a ForeColor pen instead.
        /// </summary>
        private Pen  _linePen;
        /// <summary>
        /// Lighter lower line, only used in Nx style.
        /// </summary>
        private Pen _lowerLinePen;
        private bool _nxStyle;

        /// <summary>
        /// Create new with default sizes
        /// </summary>
        public Splitline() :this(1) {
            // The chained constructor already sets TabStop; repeated here.
            TabStop = false;
        }

        /// <Summary>
        /// Create new with default sizes and a text and the specified color
        /// <param name="text">Text.</param>
        /// <param name="linePen">Pen by which to draw the center line in the middle of the box.</param>
        /// </Summary>
        public Splitline(string text, Pen linePen)
            :this(15) {
            Text = text;
            TabStop = false;
            _linePen = linePen;
        }

        /// <summary>
        /// Create new with the specified sizes.
        /// </summary>
        /// <param name="thickness">The width of the dot to draw the line.</param>
        public Splitline(int thickness) {
            // Without ResizeRedraw, only newly exposed areas repaint on resize, so the centred
            // line and caption would be left at their old positions.
            SetStyle(ControlStyles.ResizeRedraw, true); //When the control is resized a redraw will happen. Important for multiple different sizes controls in the parent control.
            // A default width of 100 is given so the line is visible before docking or layout sets
            // the real width.
            Size = new Size(100, thickness);
            TabStop = false;
        }

        /// <summary>
        /// Create new with the specified sizes.
        /// </summary>
        /// <param name="thickness">The width of the dot to draw the line.</param>
        /// <param name="dotPen">Pen by which to draw the center line in the middle of the box.</param>
        public Splitline(int thickness, Pen dotPen)
            : this(thickness) {
            _linePen = dotPen;
        }

        /// <summary>
        /// Pen by which to draw the center line in the middle of the box.
        /// </summary>
        public Pen LinePen {
            get { return _linePen; }
            set { _linePen = value; }
        }

        /// <summary>
        /// When enabled, the Splitline will draw itself in the two-tone Nx style
        /// </summary>
        public bool NxStyle {
            // The current LinePen is disposed even if the caller supplied it, so that pen must not
            // be used elsewhere afterwards. Setting false leaves LinePen null, so OnPaint falls
            // back to a ForeColor line as thick as the control.
            set {
                _nxStyle = value;
                if (_linePen != null) {
                    // Dispose of the previous pen we allocated
                    _linePen.Dispose();
                    _linePen = null;
                }
                if (_lowerLinePen != null) {
                    _lowerLinePen.Dispose();
                    _lowerLinePen = null;
                }
                if (_nxStyle) {
                    _linePen = new Pen(Color.FromArgb(170,170,170), 1);
                    _lowerLinePen = new Pen(Color.FromArgb(205,205,205), 1);
                    // The two lines are drawn at y and y+1, which needs exactly two pixels of
                    // height.
                    Height = 2;
                }
            }
            get { return _nxStyle; }
        }

        protected override void OnPaint(PaintEventArgs e) {
            int x = 0;
            int y = 0;
            // 16 pixels are kept free at the right when the control hosts child controls, so the
            // line stops before them.
            int width = Controls.Count > 0 ? Width - 16 : Width;

            // With no caption, x and y stay 0: the line starts at the left edge, and a line drawn
            // with a pen sits on the top row.
            if (Text.Length > 0) {
                e.Graphics.TextRenderingHint = StaticControl.TextRenderingHint;
                SizeF textSize = e.Graphics.MeasureString(Text, FontCollection.Arial10pxFont);
                x = (int)textSize.Width + 6; //5 space between text and line. Also 1 to much always.. (or a are we missing one pixel..)
                // This is the text's vertical midpoint. For example, Height 15 and text height 12
                // give (15-12)/2 + 12/2 = 1 + 6 = 7.
                y = (Height - (int)textSize.Height)/2 + (int)textSize.Height/2; //Temporary here.. will draw the text before we set correct height for the line. Just a functional shortcut.

                using (SolidBrush   b = new SolidBrush(ForeColor)) {
                    e.Graphics.DrawString(Text,
                                          FontCollection.Arial10pxFont,
                                          b,
                                          2,
                                          (Height - (int) textSize.Height)/2);
                }
            }

            if (_linePen == null) {
                // The pen width equals Height, so the line fills the control. With no caption,
                // (Height - 0)/2 centres the stroke; for example, Height 15 gives a centre at 7.
                using (Pen   pen = new Pen(ForeColor, Height)) {
                    //Doesn't look precise.. Y isn' where the line is really drawn.. but it works in every situation, also with odd and uneven heights.
                    e.Graphics.DrawLine(pen, x, (Height - y)/2, width, (Height - y)/2);
                }
            } else {
                if (_nxStyle) {
                    // width-1 is used because DrawLine includes the end pixel; width would run one
                    // pixel past the visible area.
                    e.Graphics.DrawLine(_linePen, x, y, width-1, y); //Height == 2
                    e.Graphics.DrawLine(_lowerLinePen, x, y+1, width-1, y+1); //Height == 2
                } else {
                    e.Graphics.DrawLine(_linePen, x, y, width-1, y);
                }
            }
        }
    }
}
