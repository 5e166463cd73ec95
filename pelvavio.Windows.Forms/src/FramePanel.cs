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
        private static Pen PensLight = new Pen(ColorCollection.EmbossDownLight, 1);
        private static Pen PensDark = new Pen(ColorCollection.EmbossDownDark, 1);

        /// <summary>
        /// Internal scrollable control
        /// </summary>
        private ScrollableControl sc;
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
            sc = new ScrollableControl();
            sc.Dock = DockStyle.Fill;
            // Uses base.Controls because the Controls property below is redirected to the inner
            // control.
            base.Controls.Add(sc);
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
            get { return sc.Controls; }
        }

        /// <summary>
        /// Gets or sets the auto scroll pos
        /// </summary>
        public Point AutoScrollPosition
        {
            get { return sc.AutoScrollPosition; }
            set { sc.AutoScrollPosition = value; }
        }
        /// <summary>
        /// Gets or sets the auto scroll offset
        /// </summary>
        public Point AutoScrollOffset
        {
            get { return sc.AutoScrollOffset; }
            set { sc.AutoScrollOffset = value; }
        }
        /// <summary>
        /// Gets or sets the auto scroll min size
        /// </summary>
        public Size AutoScrollMinSize
        {
            get { return sc.AutoScrollMinSize; }
            set { sc.AutoScrollMinSize = value; }
        }
        /// <summary>
        /// Gets or sets the auto scroll margin
        /// </summary>
        public Size AutoScrollMargin
        {
            get { return sc.AutoScrollMargin; }
            set { sc.AutoScrollMargin = value; }
        }
        /// <summary>
        /// Gets or sets the auto scroll starte
        /// </summary>
        public bool AutoScroll
        {
            get { return sc.AutoScroll; }
            set { sc.AutoScroll = value; }
        }
        /// <summary>
        /// Gets or sets the panel padding
        /// </summary>
        public new Padding Padding
        {
            // Padding set by callers applies inside the scrolling area; the 1 pixel frame inset
            // comes from DefaultPadding of the outer panel.
            get { return sc.Padding; }
            set { sc.Padding = value; }
        }
        /// <summary>
        /// Gets or sets the panel margin
        /// </summary>
        public new Padding Margin
        {
            get { return sc.Margin; }
            set { sc.Margin = value; }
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
                using (SolidBrush SB = new SolidBrush(BackColor))
                {
                    e.Graphics.FillRectangle(SB, new Rectangle(0, 0, Width, Height));
                }
            }

            Pen P1 = PensLight;
            Pen P2 = PensDark;

            // Only DownDark swaps the pens; every other style draws light on top and left, dark on
            // bottom and right.
            if (this._frame == pelvavio.Base.EmbossStyles.DownDark)
            {
                P1 = PensDark;
                P2 = PensLight;
            }

            //Tl br b
            e.Graphics.DrawLine(P1, 0, 0, this.Width - 1, 0);
            e.Graphics.DrawLine(P1, 0, 0, 0, this.Height - 1);
            // Width - 1 and Height - 1 are the last visible pixels; a 100 by 50 panel gets its
            // right line at x = 99 and its bottom line at y = 49.
            e.Graphics.DrawLine(P2, 0, this.Height - 1, this.Width - 1, this.Height - 1);
            e.Graphics.DrawLine(P2, this.Width - 1, 0, this.Width - 1, this.Height - 1);
        }
    }
}
