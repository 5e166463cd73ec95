/*
 * xUnit tests for the base layer the controls are built on. They cover Button image states and
 * AutoResize, and scroll bar stepping, paging and thumb geometry through VScrollBar. They also
 * cover StatusBarPanelButton's press-and-release click rule, the Language singleton and its
 * fallback, and HistogramHelper.normalizeHistogram. Private subclasses expose protected input
 * handlers, so each test feeds mouse or click events directly and then reads the state or a
 * painted pixel.
 */
using System;
using System.Drawing;
using System.Reflection;
using System.Windows.Forms;
using pelvavio.Base;
using pelvavio.GUIBase.Helper;
using pelvavio.Windows.Forms;
using pelvavio.Windows.Forms.Util;
using Xunit;

namespace pelvavio.Tests
{
    /// <summary>
    /// The classes the controls are built on: Button, BasicScrollBar, StatusBarPanelButton,
    /// Language and the histogram values.
    /// </summary>
    public class ControlBaseTests
    {
        public ControlBaseTests()
        {
            Language.Instance = null;
        }

        private class MouseButton : pelvavio.Windows.Forms.Button
        {
            /// <summary>
            /// Passes the icon, clicked, hover and disabled images and the checkable flag to the
            /// base Button. Press always happens at (8, 8); Release happens at the given x.
            /// </summary>
            public MouseButton(Image icon, Image clicked, Image hover, Image disabled, bool checkable)
                : base(icon, clicked, hover, disabled, checkable) { }
            public void Enter() { OnMouseEnter(EventArgs.Empty); }
            public void Press() { OnMouseDown(new MouseEventArgs(MouseButtons.Left, 1, 8, 8, 0)); }
            public void Release(int x) { OnMouseUp(new MouseEventArgs(MouseButtons.Left, 1, x, 8, 0)); }
            public void Leave() { OnMouseLeave(EventArgs.Empty); }
            public void Clicked() { OnClick(EventArgs.Empty); }
        }

        [Fact]
        public void Button_DrawsTheImageOfItsState()
        {
            MouseButton button = new MouseButton(Drawing.Solid(Color.Red), Drawing.Solid(Color.Lime), Drawing.Solid(Color.Blue), Drawing.Solid(Color.Yellow), false);
            button.ButtonWithBorder = false;
            button.Size = new Size(16, 16);
            // Each state image is a single colour, so the pixel at (8, 8) shows which one is
            // drawn: red when idle, blue on hover, lime when pressed, yellow when disabled.
            Assert.Equal(Color.Red.ToArgb(), Drawing.PixelOf(button, 8, 8));
            button.Enter();
            Assert.Equal(Color.Blue.ToArgb(), Drawing.PixelOf(button, 8, 8));
            button.Press();
            Assert.Equal(Color.Lime.ToArgb(), Drawing.PixelOf(button, 8, 8));
            button.Release(8);
            // Releasing inside shows the hover image again, since the mouse is still over the
            // button.
            Assert.Equal(Color.Blue.ToArgb(), Drawing.PixelOf(button, 8, 8));
            // A release at x = 40, outside the 16 px button, drops the hover look and returns to
            // the idle image.
            button.Release(40);
            Assert.Equal(Color.Red.ToArgb(), Drawing.PixelOf(button, 8, 8));
            button.Enabled = false;
            Assert.Equal(Color.Yellow.ToArgb(), Drawing.PixelOf(button, 8, 8));
        }

        [Fact]
        public void Button_CheckableTogglesAndShowsCheckedImage()
        {
            // For a checkable button, the clicked image also serves as the checked image and stays
            // after the mouse leaves.
            MouseButton button = new MouseButton(Drawing.Solid(Color.Red), Drawing.Solid(Color.Lime), null, null, true);
            button.ButtonWithBorder = false;
            button.Size = new Size(16, 16);
            button.Clicked();
            Assert.True(button.Checked);
            button.Leave();
            Assert.Equal(Color.Lime.ToArgb(), Drawing.PixelOf(button, 8, 8));
            button.Clicked();
            Assert.False(button.Checked);

            // With no images and checkable false, a click neither throws nor sets Checked.
            MouseButton plain = new MouseButton(null, null, null, null, false);
            plain.Clicked();
            Assert.False(plain.Checked);
        }

        [Fact]
        public void Button_AutoResizeWidensForALongText()
        {
            pelvavio.Windows.Forms.Button button = new pelvavio.Windows.Forms.Button();
            button.Size = new Size(70, 24);
            button.AutoResize = true;
            button.Text = "OK";
            // AutoResize only widens the button when the text needs more room; "OK" fits in 70 px,
            // so the width stays.
            Assert.Equal(70, button.Width);
            button.Text = "A caption far too long for seventy pixels";
            Assert.True(button.Width > 70);

            pelvavio.Windows.Forms.Button fixedButton = new pelvavio.Windows.Forms.Button();
            fixedButton.Size = new Size(70, 24);
            fixedButton.Text = "A caption far too long for seventy pixels";
            // Without AutoResize, the width stays 70 whatever the text.
            Assert.Equal(70, fixedButton.Width);
        }

        private class TestVScrollBar : pelvavio.Windows.Forms.VScrollBar
        {
            /// <summary>
            /// Calls the arrow handlers directly, with null sender arguments, in place of clicks on
            /// the arrow buttons.
            /// </summary>
            public void Increment() { IncrementMouseDown(this, null); IncrementMouseUp(this, null); }
            public void Decrement() { DecrementMouseDown(this, null); DecrementMouseUp(this, null); }
            public void Press(int y) { OnMouseDown(new MouseEventArgs(MouseButtons.Left, 1, 8, y, 0)); }
            public void Move(int y) { OnMouseMove(new MouseEventArgs(MouseButtons.Left, 0, 8, y, 0)); }
            public void Release(int y) { OnMouseUp(new MouseEventArgs(MouseButtons.Left, 1, 8, y, 0)); }
        }

        [Fact]
        public void ScrollBar_StepsAndPagesWithinTheRange()
        {
            TestVScrollBar bar = new TestVScrollBar();
            bar.Height = 116;
            int changes = 0;
            bar.ValueChanged += (s, e) => changes++;

            bar.Increment();
            Assert.Equal(1, bar.Value);
            bar.Decrement();
            bar.Decrement();
            Assert.Equal(0, bar.Value);
            // Decrementing at 0 stays at 0 and raises no ValueChanged, so three arrow steps give
            // only two changes.
            Assert.Equal(2, changes);

            bar.Press(100);   // on the track below the thumb
            bar.Release(100);
            // A click on the track below the thumb pages down by 10.
            Assert.Equal(10, bar.Value);
            bar.Value = 95;
            bar.Press(100);
            bar.Release(100);
            // From 95, a page would reach 105, so it is clamped to Maximum 100.
            Assert.Equal(100, bar.Value);
            bar.Increment();
            Assert.Equal(100, bar.Value);
            bar.Value = 500;
            // Direct writes clamp as well, and lowering Maximum pulls Value down with it.
            Assert.Equal(100, bar.Value);
            bar.Maximum = 50;
            Assert.Equal(50, bar.Value);
        }

        [Fact]
        public void ScrollBar_ThumbSpansTheTrackBetweenTheButtons()
        {
            TestVScrollBar bar = new TestVScrollBar();
            bar.Height = 116;           // a track of 84 pixels
            Assert.Equal(116, bar.Length);
            bar.LargeChange = 100;      // thumb: 84 * 100 / (100 + 100)
            Assert.Equal(42f, bar.ThumbSize);
            // The arrow buttons take 16 px at each end, so at Value 0 the thumb starts right after
            // the top arrow.
            Assert.Equal(16f, bar.ThumbPosition);
            bar.Value = 100;
            // At Value 100 the thumb ends right before the bottom arrow: 116 - 16 = 100.
            Assert.Equal(116f - 16f, bar.ThumbPosition + bar.ThumbSize);
            bar.LargeChange = 1;
            // 84 * 1 / (100 + 1) is under one pixel, so the thumb is held at a minimum of 16.
            Assert.Equal(16f, bar.ThumbSize);

            // Dragging the thumb to the top end.
            bar.Press((int)bar.ThumbPosition + 2);
            bar.Move(0);
            bar.Release(0);
            // The drag carries the thumb past the top end, which clamps Value to 0.
            Assert.Equal(0, bar.Value);
        }

        [Fact]
        public void StatusBarPanelButton_ClicksOnlyWhenPressedAndReleasedOnIt()
        {
            pelvavio.Windows.Forms.StatusBar bar = new pelvavio.Windows.Forms.StatusBar();
            StatusBarPanelButton button = new StatusBarPanelButton();
            bar.Panels.Add(button);
            int clicks = 0;
            button.Click += (s, e) => clicks++;
            MouseEventArgs e0 = new MouseEventArgs(MouseButtons.Left, 1, 5, 5, 0);

            // A release with no press before it does not click.
            button.OnMouseUp(bar, e0);
            Assert.Equal(0, clicks);

            button.OnMouseDown(bar, e0);
            // While pressed, the panel is Sunken. Leaving shows Raised without cancelling the
            // press, and coming back restores Sunken, so the release still clicks.
            Assert.Equal(StatusBarPanelBorderStyle.Sunken, button.BorderStyle);
            button.OnMouseLeave(bar, EventArgs.Empty);
            Assert.Equal(StatusBarPanelBorderStyle.Raised, button.BorderStyle);
            button.OnMouseEnter(bar, EventArgs.Empty);
            Assert.Equal(StatusBarPanelBorderStyle.Sunken, button.BorderStyle);
            button.OnMouseUp(bar, e0);
            Assert.Equal(1, clicks);
            Assert.Equal(StatusBarPanelBorderStyle.Raised, button.BorderStyle);

            button.OnMouseDown(bar, e0);
            // ResetMouseDown cancels the pending press, so the next release does not click.
            button.ResetMouseDown();
            button.OnMouseUp(bar, e0);
            Assert.Equal(1, clicks);
        }

        private class TestLanguage : Language
        {
            public override string getStringForId(string id) { return id == "@hello" ? "Hallo" : id; }
            public override double StringToDoubleCurrentCulture(string val) { return 0; }
            public override string DoubleToStringCurrentCulture(double val, string accuracy) { return ""; }
            public override bool IsAsianLanguage { get { return false; } }
            public override string NumberDecimalSeparator { get { return ","; } }
        }

        [Fact]
        public void Language_InstanceIsWhatWasSetAndNullGivesTheQuietFallback()
        {
            TestLanguage language = new TestLanguage();
            Language.Instance = language;
            Assert.Same(language, Language.Instance);

            // Setting null does not leave Instance null: reading it gives a DummyLanguage.
            Language.Instance = null;
            Language fallback = Language.Instance;
            Assert.Equal("DummyLanguage", fallback.GetType().Name);
            // Reflection reads the private flag: the fallback is built not to show message boxes.
            Assert.False((bool)fallback.GetType().GetField("_needMessageBox", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(fallback));
            // The fallback returns ids unchanged and uses a dot as decimal separator.
            Assert.Equal("@id", fallback.getStringForId("@id"));
            Assert.Equal(".", fallback.NumberDecimalSeparator);
        }

        private static double[] Ramp(int count)
        {
            // Returns 0, 1, ..., count - 1.
            double[] values = new double[count];
            for (int i = 0; i < count; i++)
                values[i] = i;
            return values;
        }

        [Fact]
        public void NormalizeHistogram_ScalesByThe98thPercentileAndCapsAtOne()
        {
            HistogramStruct histo = new HistogramStruct();
            histo.valueArray_0 = Ramp(100);
            histo.valueArray_1 = Ramp(100);
            histo.valueArray_2 = new double[100];
            histo.valueArray_3 = new double[100];
            HistogramStruct normalized = HistogramHelper.normalizeHistogram(histo);
            // valueArray_0 is scaled by its own 98th percentile. For the ramp 0 to 99 that is 98,
            // so 49 becomes 0.5 and anything from 98 up is capped at 1.
            Assert.Equal(0.5, normalized.valueArray_0[49], 10);
            Assert.Equal(1.0, normalized.valueArray_0[98], 10);
            Assert.Equal(1.0, normalized.valueArray_0[99], 10);
            // The three colours share one reference: the 98th percentile of all 300 values, 94.
            Assert.Equal(1.0, normalized.valueArray_1[99], 10);
            // 40 / 94 is about 0.4255; 99 lies above 94, so it is capped at 1.
            Assert.Equal(40.0 / 94, normalized.valueArray_1[40], 10);
        }

        [Fact]
        public void NormalizeHistogram_LeavesColoursUnscaledWhenOneIsMissing()
        {
            HistogramStruct histo = new HistogramStruct();
            histo.valueArray_1 = Ramp(10);
            histo.valueArray_3 = Ramp(10);
            HistogramStruct normalized = HistogramHelper.normalizeHistogram(histo);
            // With valueArray_0 and valueArray_2 null, the colours pass through unscaled (9 stays
            // 9) and valueArray_0 stays null instead of being built.
            Assert.Equal(9.0, normalized.valueArray_1[9]);
            Assert.Null(normalized.valueArray_0);
        }
    }
}
