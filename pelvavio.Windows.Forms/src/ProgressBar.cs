using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using ImagesCPP;

namespace pelvavio.Windows.Forms {
    /// <summary>
    /// A horizontal progress bar.
    /// </summary>
    public class ProgressBar : Control {
        /// <summary>
        /// Delegate to handle the refresh.
        /// </summary>
        private delegate void RefreshDelegate();
        /// <summary>
        /// Invariant kept by the Minimum and Maximum setters: _minimum &lt;= _value &lt;= _maximum.
        /// </summary>
        private int _minimum = 0;
        private int _maximum = 100;
        private int _value = 0;
        private int _step = 10;
        /// <summary>
        /// A private copy of the shared animation image; it is tiled to fill the bar in normal
        /// mode.
        /// </summary>
        private readonly Bitmap _img = new Bitmap(ImageContainer.Instance[ImageEnum.BarAnimation]);
        private bool _isWorkingIndicator;
        private Timer _refreshIndicatorTimer;

        /// <summary>
        /// Create a new instance.
        /// </summary>
        public ProgressBar() {
            SetStyle(ControlStyles.UserPaint | ControlStyles.DoubleBuffer, true);
            BackColor = ColorCollection.ActiveBackGround;
            ForeColor = Color.FromArgb(0, 0, 204);
            TabStop = false;
        }

        /// <summary>
        /// When true, progress bar is in work indicator mode.
        /// </summary>
        public bool DrawAsWorkingIndicator {
            get { return _isWorkingIndicator; }
            set {
                _isWorkingIndicator = value;
                if (value) {
                    // Working mode bounces the value between 0 and 100 in steps of 2 every 75 ms.
                    // The range and step setters are then ignored, so these values hold until the
                    // mode is switched off. A timer from an earlier switch is disposed first.
                    if (_refreshIndicatorTimer != null) _refreshIndicatorTimer.Dispose();
                    _refreshIndicatorTimer = new Timer();
                    _refreshIndicatorTimer.Interval = 75;
                    _refreshIndicatorTimer.Start();
                    _refreshIndicatorTimer.Tick += _refreshIndicatorTimer_Tick;
                    _minimum = 0;
                    _maximum = 100;
                    _value = 0;
                    _step = 2;
                } else {
                    // The timer is only stopped, not cleared. The old range and step stay as set
                    // by working mode until changed again.
                    if (_refreshIndicatorTimer != null) _refreshIndicatorTimer.Stop();
                }
            }
        }

        /// <summary>
        /// The step in which to process to progress.
        /// </summary>
        /// <remarks>
        /// Is not available in working indicator mode, trays to set will be
        /// simply ignored.
        /// </remarks>
        public int Step {
            get { return _step; }
            set {
                // In working mode the sign of _step gives the sweep direction, and it is only
                // flipped by the timer.
                if (_isWorkingIndicator) return;
                _step = value;
            }
        }
        
        /// <summary>
        /// Gets or sets the value of the progress bar.
        /// </summary>
        /// <remarks>
        /// When setting a value above Maximum, the value stops on 
        /// maximum. When setting a value below minimum, the value stops on minimum.
        /// </remarks>
        public int Value {
            set {
                if (value > _maximum) {
                    _value = _maximum;
                } else if (value < _minimum) {
                    _value = _minimum;
                } else {
                    _value = value;
                }
                // The value is clamped, never rejected. For example, with a range of 0..100,
                // setting 150 stores 100.
                RefreshInvoke();
            }
            get { return _value; }
        }

        /// <summary>
        /// The minimum value of this progress bar.
        /// </summary>
        /// <remarks>In working indicator mode, changing this setting will be 
        /// ignored.</remarks>
        /// <exception cref="ArgumentException">When setting Minimum to a value higher
        /// then Maximum.</exception>
        public int Minimum {
            set {
                if (!_isWorkingIndicator) {
                    // Equal bounds are allowed. Then PerformStep and Value always yield the same
                    // number, and OnPaint draws no bar.
                    if (value > _maximum) throw (new ArgumentException("Value is greater than maximum"));
                    _minimum = value;
                    // Unlike Value, changing a bound does not repaint; the clamped value shows at
                    // the next paint.
                    if (_value < _minimum) {
                        _value = _minimum;
                    }
                }
            }
            get { return _minimum; }
        }

        /// <summary>
        /// The maximum value of this progress bar.
        /// </summary>
        /// <remarks>In working indicator mode, changing this setting will be 
        /// ignored.</remarks>
        /// <exception cref="ArgumentException">When setting Maximum to a value lower
        /// then Minimum.</exception>
        public int Maximum {
            set {
                if (!_isWorkingIndicator) {
                    if (value < _minimum) throw (new ArgumentException("Value is smaller than minimum"));
                    _maximum = value;
                    if (_value > _maximum) {
                        _value = _maximum;
                    }
                }
            }
            get { return _maximum; }
        }

        /// <summary>
        /// Gets or sets the text associated with this control.
        /// </summary>
        /// <returns>
        /// The text associated with this control.
        /// </returns>
        public new string Text {
            get {
                return base.Text;
            }
            set {
                base.Text = value;
                // Repaints at once because the caption is drawn inside the bar.
                RefreshInvoke();
            }
        }

        /// <summary>
        /// Pauses no instant updates or continues it.
        /// </summary>
        /// <param name="pause">When true, updates are not shown anymore. But a unpause is needed or no refresh 
        /// will ever happen again.</param>
        /// <remarks>Useful when performing instant updates.</remarks>
        public void Pause(bool pause) {
            // Only has an effect in working mode. In normal mode the bar still repaints on every
            // value change.
            if (pause && _isWorkingIndicator) {
                _refreshIndicatorTimer.Stop();
            } else if (!pause && _isWorkingIndicator) {
                _refreshIndicatorTimer.Start();
            }
        }

        /// <summary>
        /// Increments the current position by the amount of the Step property.
        /// </summary>
        public void PerformStep() {
            // A negative Step moves the bar backwards; the result is clamped to the range either
            // way.
            _value += _step;
            if (_value > _maximum) {
                _value = _maximum;
            } else if (_value < _minimum) {
                _value = _minimum;
            }
            RefreshInvoke();
        }

        /// <summary>
        /// Increments the current position by the amount specified.
        /// </summary>
        /// <remarks>Using a negative value is possible.</remarks>
        public void Increment(int value) {
            _value += value;
            if (_value > _maximum) {
                _value = _maximum;
            } else if (_value < _minimum) {
                _value = _minimum;
            }
            RefreshInvoke();
        }

        #region Event handlers

        protected override void OnPaint(PaintEventArgs e) {
            base.OnPaint(e);
            Graphics g = e.Graphics;
            g.TextRenderingHint = StaticControl.TextRenderingHint;

            if (_isWorkingIndicator) {
                // Uses _maximum alone because working mode fixes _minimum at 0.
                double valuePercentage = _value/(double)_maximum;
                int indicatorWidth = (Width - 2)/4;
                int indicatorHeight = Height - 2;

                // Travel runs from -indicatorWidth, fully off the left edge, to Width, fully off
                // the right. For example, Width 102 gives indicatorWidth 25, and value 50 gives x
                // = 0.5*127 - 25 = 38.5.
                var rectangle = new RectangleF((float)(valuePercentage*(Width+indicatorWidth)-indicatorWidth), 1,
                                         indicatorWidth, indicatorHeight);
                var brushLtR = new LinearGradientBrush(rectangle, ForeColor, BackColor, LinearGradientMode.Horizontal);
                var brushRtL = new LinearGradientBrush(rectangle, BackColor, ForeColor, LinearGradientMode.Horizontal);

                // The dark end of the gradient is chosen to lead in the direction of travel, which
                // the sign of _step gives.
                g.FillRectangle(_step > 0 ? brushRtL : brushLtR, rectangle);

                brushRtL.Dispose();
                brushLtR.Dispose();
            } else {
                int valueRange = _maximum - _minimum;
                int relativeValue = _value - _minimum;
                int barWidth = Width - 2;
                int barHeight = Height - 2;

                // 0/0 gives NaN when Minimum equals Maximum. For example, range 0..100, value 40
                // and Width 202 give barWidth 200, so indWidth = 80.
                var perc = (double)relativeValue/valueRange;
                int indWidth = (int) Math.Round(perc*barWidth);
                if (Double.IsNaN(perc)) indWidth = 0; // correctly display 100% if total==0

                // Draw the animated bar indicator for as much as needed
                for (int x = 1; x < indWidth; x += _img.Width) {
                    g.DrawImage(_img, x, 1,
                                Math.Min(_img.Width, indWidth - x), barHeight);
                }

                // Draw the string centre-aligned in the bar
                using (var format = new StringFormat()) {
                    format.FormatFlags = StringFormatFlags.NoWrap;
                    format.LineAlignment = StringAlignment.Center;
                    format.Alignment = StringAlignment.Center;
                    // base.Text is drawn over the whole client area, so it stays centred
                    // regardless of the fill.
                    g.DrawString(base.Text, FontCollection.Arial11pxFont, Brushes.Black, ClientRectangle, format);
                }
            }

            // Black embossed line around control
            
            using(var penEmbossDownDark = new Pen(ColorCollection.EmbossDownDark,1))
            using(var penEmbossDownLight = new Pen(ColorCollection.EmbossDownLight,1)){
                // Darker top and left lines with lighter bottom and right lines give a sunken
                // look.
                g.DrawLine(penEmbossDownDark, 0, 0, Width-1, 0);
                g.DrawLine(penEmbossDownDark, 0, 0, 0, Height-1);
                g.DrawLine(penEmbossDownLight, 0, Height-1, Width-1, Height-1);
                g.DrawLine(penEmbossDownLight, Width-1, 0, Width-1, Height-1);
            }
        }

        protected override void OnVisibleChanged(EventArgs e) {
            base.OnVisibleChanged(e);
            // The timer is paused while the bar is hidden so it does not tick and repaint unseen.
            // It resumes when the bar is shown again.
            if (_refreshIndicatorTimer == null || !_isWorkingIndicator) return;
            if (!Visible) {
                _refreshIndicatorTimer.Stop();
            } else {
                _refreshIndicatorTimer.Start();
            }
        }

        private void _refreshIndicatorTimer_Tick(object sender, EventArgs e) {
            PerformStep();
            // The direction reverses once PerformStep has clamped the value to an end, so the
            // indicator bounces 0 to 100 and back.
            if (_value == _maximum || _value == _minimum) {
                _step *= -1;
            }
            RefreshInvoke();
        }

        private void RefreshInvoke() {
            // Lets Value, Text and the step methods be called from worker threads. BeginInvoke
            // queues the repaint on the UI thread without waiting for it.
            if (InvokeRequired) {
                BeginInvoke(new RefreshDelegate(Refresh));
            } else {
                Refresh();
            }
        }
        #endregion
    }
}
