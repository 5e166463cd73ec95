/*
 * Paints a status bar panel as a progress bar with optional text on top. The panel keeps an
 * integer range and a current value. The Value, Minimum and Maximum setters hold the value inside
 * that range, and Increment and PerformStep clamp to it. The Value and Text setters, PerformStep
 * and Increment repaint the owning status bar through Parent.Refresh. DrawItem reads the same
 * fields to fill the share of the panel that the value has reached, then draws the text and a
 * frame that matches the panel's border style.
 */
namespace pelvavio.Windows.Forms
{
    using System;
    using System.Windows.Forms;
    using System.Drawing;
    using pelvavio.Base;

    /// <summary>
    /// Zusammenfassung für StatusBarPanelProgress.
    /// </summary>
    public class StatusBarPanelProgress : StatusBarPanel
    {
        /// <summary>
        /// By default the range is 0 to 100 and the value starts at 0. PerformStep adds _step,
        /// which defaults to 10.
        /// </summary>
        int _minimum;
        int _maximum = 100;
        int _value;
        int _step = 10;
        /// <summary>
        /// Its ellipsis trimming, set in the constructor, shortens text that does not fit the panel
        /// bounds.
        /// </summary>
        StringFormat format;

        /// <summary>
        /// Zusammenfassung für StatusBarPanelProgress.
        /// </summary>
        public StatusBarPanelProgress()
        {
            format = new StringFormat();
            format.Trimming = StringTrimming.EllipsisCharacter;
        }

        /// <summary>
        /// DrawItem
        /// </summary>
        /// <param name="sbdievent"></param>
        /// <remarks>
        /// StatusBarDrawItemEventArgs
        /// </remarks>
        public void DrawItem(StatusBarDrawItemEventArgs sbdievent)
        {
            Graphics g = sbdievent.Graphics;
            // The fill width is the value's fraction of the range times the panel width. For
            // example, with range 0 to 100, value 25 and a panel 200 wide, the fraction is 0.25
            // and 50 pixels are filled from the left edge.
            int diff = _maximum - _minimum;
            int val = _value - _minimum;
            double prozent = (double)val / diff;

            int width, height;
            width = sbdievent.Bounds.Width;
            height = sbdievent.Bounds.Height;
            SolidBrush b = new SolidBrush(ColorCollection.RollOverBackGround);
            try
            {
                g.FillRectangle(b, sbdievent.Bounds.Left, sbdievent.Bounds.Top, (float)(prozent * width), height);			
            }
            finally
            {
                // The brush is disposed in the finally block, so it is released even if
                // FillRectangle throws.
                if(b != null) b.Dispose();
            }
            if (Text != "")
            {
                g.TextRenderingHint = StaticControl.TextRenderingHint;
                using (SolidBrush textBrush = new SolidBrush(sbdievent.ForeColor))
                    g.DrawString(Text, sbdievent.Font, textBrush, sbdievent.Bounds, format);
            }
            // The frame sits one pixel outside the panel bounds on every side. Sunken and Raised
            // panel borders map to the matching emboss style; any other border style gets no
            // emboss.
            ControlHelper.DrawFrame(g, Rectangle.FromLTRB(sbdievent.Bounds.Left-1, sbdievent.Bounds.Top-1, sbdievent.Bounds.Right+1, sbdievent.Bounds.Bottom+1), 
                sbdievent.Panel.BorderStyle == StatusBarPanelBorderStyle.Sunken ? EmbossStyles.Sunken : 
                    sbdievent.Panel.BorderStyle == StatusBarPanelBorderStyle.Raised ? EmbossStyles.Raised : EmbossStyles.NotEmbossed);
        }

        /// <summary>
        /// Step
        /// </summary>
        public int Step
        {
            set
            {
                _step = value;
            }
            get
            {
                return _step;
            }
        }

        /// <summary>
        /// Value
        /// </summary>
        public int Value
        {
            set
            {
                // Values outside Minimum and Maximum throw and leave the current value unchanged;
                // there is no clamping on this path.
                if (value > _maximum)
                {
                    throw new ArgumentException("Value is greater than maximum");
                }
                else if (value < _minimum)
                {
                    throw new ArgumentException("Value is smaller than minimum");
                }

                _value = value;

                // Repaints the whole owning status bar only when the panel is attached to one.
                if (Parent != null)
                {
                    Parent.Refresh();
                }
            }
            get
            {
                return _value;
            }
        }

        /// <summary>
        /// Minimum
        /// </summary>
        public int Minimum
        {
            set
            {
                // Minimum cannot be set above the current Maximum. To move a range of 0 to 100 up
                // to 200 to 300, set Maximum to 300 first, then Minimum to 200.
                if (value > _maximum)
                {
                    throw new ArgumentException("Value is greater than maximum");
                }

                _minimum = value;

                // Pulls the value up into the new range. Unlike the Value setter, this path does
                // not refresh the parent.
                if (_value < _minimum)
                    _value = _minimum;
            }
            get
            {
                return _minimum;
            }
        }

        /// <summary>
        /// Maximum
        /// </summary>
        public int Maximum
        {
            set
            {
                if (value < _minimum)
                {
                    throw new ArgumentException("Value is smaller than minimum");
                }

                _maximum = value;

                // Pulls the value down into the new range, also without a repaint.
                if (_value > _maximum)
                    _value = _maximum;
            }
            get
            {
                return _maximum;
            }
        }

        /// <summary>
        /// Text
        /// </summary>
        public new string Text
        {
            // Declared with new, not override, so the refresh happens only when Text is set
            // through a StatusBarPanelProgress reference; setting it through a StatusBarPanel
            // reference goes straight to the base property.
            set
            {
                base.Text = value;

                if (Parent != null)
                {
                    Parent.Refresh();
                }
            }
            get
            {
                return base.Text;
            }
        }

        /// <summary>
        /// PerformStep
        /// </summary>
        public void PerformStep()
        {
            // The step may be negative. Either way, the result is clamped to the range instead of
            // throwing as the Value setter does.
            _value += _step;

            if (_value > _maximum)
            {
                _value = _maximum;
            }
            else if (_value < _minimum)
            {
                _value = _minimum;
            }

            if (Parent != null)
            {
                Parent.Refresh();
            }
        }

        /// <summary>
        /// Increment
        /// </summary>
        /// <param name="value"></param>
        /// <remarks>
        /// int
        /// </remarks>
        public void Increment(int value)
        {
            // Same clamping as PerformStep but with any amount. For example, in a range of 0 to
            // 100 at value 95, Increment(10) leaves the value at 100.
            _value += value;

            if (_value > _maximum)
            {
                _value = _maximum;
            }
            else if (_value < _minimum)
            {
                _value = _minimum;
            }

            if (Parent != null)
            {
                Parent.Refresh();
            }
        }
    }
}
