/*
 * Draws a radio button itself and reports a tooltip to a shared Tooltip helper. OnPaint fills the
 * background with the parent's back color, draws one of four glyph images chosen by checked and
 * enabled state, draws the text to the right of the glyph and, when focused and checked, a dotted
 * box around the text. Setting TooltipText to a non-empty value turns on the tooltip shown when
 * the mouse enters. NeededWidth measures text with a temporary instance, using the same font and
 * rendering hint as painting.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using pelvavio.Win32;

namespace pelvavio.Windows.Forms
{
	/// <summary>
	/// Owner-drawn radio button with tooltip support.
	/// </summary>
    public class RadioButton : System.Windows.Forms.RadioButton, ITooltip
    {
        #region Attributes
        /// <summary>
        /// Left edge of the text in pixels, since the glyph is drawn at x 0. The text rectangle,
        /// the focus box and NeededWidth all start from it.
        /// </summary>
        private int _textX = 19; // Constants
        private int _radioButtonIndex;
        private System.Drawing.Image _unchecked;
        private System.Drawing.Image _checked;
        private System.Drawing.Image _uncheckedDisabled;
        private System.Drawing.Image _checkedDisabled;
        private StringFormat _formatter;		
        private string _tooltip = "";
        private bool _showToolTip;
        #endregion

        #region Constructor
        /// <summary>
        /// Creates a new instance of RadioButtonCPP		
        /// </summary>
        public RadioButton()
        {
            // With UserPaint, OnPaint does all the drawing. AllPaintingInWmPaint skips a separate
            // background erase, which works because OnPaint fills the whole client area first.
            SetStyle(ControlStyles.UserPaint|ControlStyles.SupportsTransparentBackColor|ControlStyles.AllPaintingInWmPaint, true);
			Appearance = Appearance.Normal;
            _unchecked = ImagesCPP.ImageContainer.Instance[ImagesCPP.ImageEnum.C_561_mercury3];
            _checked = ImagesCPP.ImageContainer.Instance[ImagesCPP.ImageEnum.C_560_mercury3];
            _uncheckedDisabled = ImagesCPP.ImageContainer.Instance[ImagesCPP.ImageEnum.C_563_mercury3];
            _checkedDisabled = ImagesCPP.ImageContainer.Instance[ImagesCPP.ImageEnum.C_562_mercury3];
            _formatter = new StringFormat();
            _formatter.LineAlignment = StringAlignment.Center; // Text is drawn vertically centered
            Font = FontCollection.Arial11pxFont;
        }
        #endregion



        #region Properties
        /// <summary>
        /// Index of the button in the radio button group
        /// </summary>
        public virtual int RadioButtonIndex
        {
            get
            {
                return _radioButtonIndex;
            }
            set
            {
                _radioButtonIndex = value;
            }
        }

        /// <summary>
        /// Defines the default size of the control
        /// </summary>
        protected override Size DefaultSize
        {
            get
            {
                return new Size(100,16); // Radiobutton-image size + minimum width of the text
            }
        }
        #endregion

        #region ITooltip-Members
        /// <summary>
        /// Defines the tooltip text for the button
        /// </summary>
        public string TooltipText
        {
            get
            {
                return _tooltip;
            }
            set
            {
                _tooltip = value;
                // Only a non-empty value changes the flag. Setting "" afterwards leaves it as it
                // was.
                if (value != "")
				  _showToolTip = true;
            }
        }

        /// <summary>
        /// HWND to the control
        /// </summary>
        public IntPtr WindowHandle
        {
            get
            {
                return Handle;
            }
        }

        protected override void OnMouseEnter(EventArgs e)
        {
            base.OnMouseEnter(e);
            // The control passes itself, so the helper can read TooltipText and WindowHandle.
            if (_showToolTip)
                Tooltip.setTooltip(this);
        }
        #endregion

        #region Events
        /// <summary>
        /// Draws the control
        /// </summary>
        /// <param name="e">PaintEventArgs</param>
        protected override void OnPaint(PaintEventArgs e)
        {
            Graphics g = e.Graphics;
            g.TextRenderingHint = StaticControl.TextRenderingHint;
            using(SolidBrush backgroundBrush = new SolidBrush(pelvavio.Windows.Forms.StaticControl.FindParentBackColor(Parent, ColorCollection.BackGround)))
            {
                g.FillRectangle(backgroundBrush, 0, 0, Width, Height);
            }
            // For example, checked and disabled gives _checkedDisabled, and unchecked and enabled
            // gives _unchecked.
            Image img = (this.Checked )? ((this.Enabled)? _checked : _checkedDisabled) : ((this.Enabled)? _unchecked : _uncheckedDisabled);
            // Centers the glyph vertically with integer division, so a 12-pixel-high image in a
            // 16-pixel control is drawn at y 2.
            g.DrawImage(img, 0, (Height - img.Height) / 2, img.Width, img.Height);

            // With the default width of 100, the text area runs from x 19 to 100 and is 81 pixels
            // wide. It is measured with the same limits and format it is drawn with, so the focus
            // box fits the laid-out text.
            Rectangle r = new Rectangle(_textX, 0, Width-_textX, Height);
            // Get the rectangle needed for the text:
            SizeF stringSize = g.MeasureString(Text, Font, new SizeF(r.Width, r.Height), _formatter);
            using(SolidBrush textBrush = new SolidBrush(this.Enabled ? Color.Black : Color.Gray))
            {
                g.DrawString(Text, Font, textBrush, r, _formatter);
            }
            
            if (this.Focused && this.Checked)
                {
                using(Pen dotPen = new Pen(Color.Gray, 1))
                    {
                        dotPen.DashStyle = DashStyle.Dot;
                        // The box is 1 pixel wider and 2 pixels taller than the text. Its top is
                        // clamped to 0, so for a control 16 high with text 15 high the top is 0,
                        // not -0.5.
                        g.DrawRectangle(dotPen, _textX, Math.Max(0, (Height - (stringSize.Height + 2)) / 2.0f), (int)(Math.Ceiling(stringSize.Width) + 1), stringSize.Height + 2);
                }
            }
        }

        /// <summary>
        /// Swallows input language change requests
        /// </summary>
        /// <param name="m">Windows message</param>
        protected override void WndProc(ref Message m)
        {
            if (m.Msg == 0x0050) // WM_INPUTLANGCHANGEREQUEST
            {
                // Returning here means base.WndProc, and with it the default window procedure,
                // never sees the request.
                m.Result = IntPtr.Zero;
                return;
            }
            base.WndProc (ref m);
        }
        #endregion

        #region Static members
        /// <summary>
        /// Calculates the width needed to display the text
        /// </summary>
        /// <param name="text">Text to be displayed</param>
        /// <returns>Width</returns>
        public static int NeededWidth(string text)
        {
            // A throwaway instance supplies the font the constructor sets. CreateGraphics needs
            // its window handle, so both are disposed before returning.
            RadioButton rb = new RadioButton();
            Graphics g = rb.CreateGraphics();
            g.TextRenderingHint = StaticControl.TextRenderingHint;
            int w = (int)Math.Ceiling(g.MeasureString(text, rb.Font).Width);
            // Adds the text offset and a further 16 pixels. For text measuring 50.2 pixels, the
            // result is 51 + 19 + 16 = 86.
            w = w + rb._textX + 10 + 6;
            g.Dispose();
            rb.Dispose();
            return w;
        }
        #endregion
	}
}
