using System;
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Drawing2D;

namespace pelvavio.Windows.Forms
{
    /// <summary>
    /// A panel which enables container style scrolling with a frame style around it.
    /// </summary>
    public class FramePanel : UserControl
    {
        /// <summary>
        /// Shared by every instance and never disposed, so they must not be wrapped in using or
        /// disposed in OnPaint.
        /// </summary>
        private static Pen _lightPen = new Pen(ColorCollection.EmbossDownLight, 1);
        private static Pen _darkPen = new Pen(ColorCollection.EmbossDownDark, 1);

        /// <summary>
        /// Internal scrollable control
        /// </summary>
        private ScrollableControl _scrollableControl;
        /// <summary>
        /// The frame style around the control
        /// </summary>
        private pelvavio.Base.EmbossStyles _frame = Base.EmbossStyles.DownDark;

        /// <summary>
        /// Create a new frame panel
        /// </summary>
        public FramePanel()
        {
            // Painting is fully custom and double-buffered, and ResizeRedraw repaints the whole
            // frame on resize rather than only the exposed strip.
            this.SetStyle(ControlStyles.UserPaint | ControlStyles.ResizeRedraw | ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer, true);
            // Lets the panel itself take focus, which OnGotFocus then turns into a selection.
            this.SetStyle(ControlStyles.Selectable, true);
            // Child controls live in this inner control so they scroll inside the frame while the
            // border stays fixed.
            _scrollableControl = new ScrollableControl();
            _scrollableControl.Dock = DockStyle.Fill;
            // Uses base.Controls because the Controls property below is redirected to the inner
            // control.
            base.Controls.Add(_scrollableControl);
        }

        /// <summary>
        /// OnFocus event
        /// </summary>
        /// <param name="e">the sending arguments</param>
        protected override void OnGotFocus(EventArgs e)
        {
            base.OnGotFocus(e);
            Select();
        }

        /// <summary>
        /// Gets the controls of the panel
        /// </summary>
        public new Control.ControlCollection Controls
        {
            // Redirected so that controls added by callers go into the scrolling area, not beside
            // it.
            get { return _scrollableControl.Controls; }
        }

        /// <summary>
        /// Gets or sets the auto scroll pos
        /// </summary>
        public Point AutoScrollPosition
        {
            get { return _scrollableControl.AutoScrollPosition; }
            set { _scrollableControl.AutoScrollPosition = value; }
        }
        /// <summary>
        /// Gets or sets the auto scroll offset
        /// </summary>
        public Point AutoScrollOffset
        {
            get { return _scrollableControl.AutoScrollOffset; }
            set { _scrollableControl.AutoScrollOffset = value; }
        }
        /// <summary>
        /// Gets or sets the auto scroll min size
        /// </summary>
        public Size AutoScrollMinSize
        {
            get { return _scrollableControl.AutoScrollMinSize; }
            set { _scrollableControl.AutoScrollMinSize = value; }
        }
        /// <summary>
        /// Gets or sets the auto scroll margin
        /// </summary>
        public Size AutoScrollMargin
        {
            get { return _scrollableControl.AutoScrollMargin; }
            set { _scrollableControl.AutoScrollMargin = value; }
        }
        /// <summary>
        /// Gets or sets the auto scroll starte
        /// </summary>
        public bool AutoScroll
        {
            get { return _scrollableControl.AutoScroll; }
            set { _scrollableControl.AutoScroll = value; }
        }
        /// <summary>
        /// Gets or sets the panel padding
        /// </summary>
        public new Padding Padding
        {
            // Padding set by callers applies inside the scrolling area; the 1 pixel frame inset
            // comes from DefaultPadding of the outer panel.
            get { return _scrollableControl.Padding; }
            set { _scrollableControl.Padding = value; }
        }
        /// <summary>
        /// Gets or sets the panel margin
        /// </summary>
        public new Padding Margin
        {
            get { return _scrollableControl.Margin; }
            set { _scrollableControl.Margin = value; }
        }

        /// <summary>
        /// Gets or sets the frame style
        /// </summary>
        public pelvavio.Base.EmbossStyles FrameStyle
        {
            get { return _frame; }
            set { _frame = value; Invalidate(); }
        }

        /// <summary>
        /// Gets the default padding included in the frame
        /// </summary>
        protected override Padding DefaultPadding
        {
            // Keeps the docked inner control 1 pixel in from each edge so the frame lines drawn in
            // OnPaint stay visible.
            get { return new Padding(1); }
        }

        /// <summary>
        /// OnPaint event
        /// </summary>
        /// <param name="e">the sending arguments</param>
        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);

            // A transparent back colour skips the fill so the parent shows through.
            if (BackColor != Color.Transparent)
            {
                using (SolidBrush brush = new SolidBrush(BackColor))
                {
                    e.Graphics.FillRectangle(brush, new Rectangle(0, 0, Width, Height));
                }
            }

            Pen topLeftPen = _lightPen;
            Pen bottomRightPen = _darkPen;

            // Only DownDark swaps the pens; every other style draws light on top and left, dark on
            // bottom and right.
            if (this._frame == pelvavio.Base.EmbossStyles.DownDark)
            {
                topLeftPen = _darkPen;
                bottomRightPen = _lightPen;
            }

            //Tl br b
            e.Graphics.DrawLine(topLeftPen, 0, 0, this.Width - 1, 0);
            e.Graphics.DrawLine(topLeftPen, 0, 0, 0, this.Height - 1);
            // Width - 1 and Height - 1 are the last visible pixels; a 100 by 50 panel gets its
            // right line at x = 99 and its bottom line at y = 49.
            e.Graphics.DrawLine(bottomRightPen, 0, this.Height - 1, this.Width - 1, this.Height - 1);
            e.Graphics.DrawLine(bottomRightPen, this.Width - 1, 0, this.Width - 1, this.Height - 1);
        }
    }
}
