/*
 * xUnit tests that pin down the range, timing and painting rules of the bar-like controls:
 * ProgressBar, StatusBar with its text, progress and button panels, the scroll bars, Histogram and
 * WaitingIndicator. Each test builds its control off-screen and drives it, either through small
 * subclasses that expose protected mouse handlers or through the Drawing helpers. It then checks
 * values or painted pixels. The WaitingIndicator test paints into ImageContainer's shared images,
 * and those changes stay for the rest of the run.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using ImagesCPP;
using pelvavio.Base;
using pelvavio.GUIBase.Helper;
using pelvavio.Windows.Forms;
using Xunit;

namespace pelvavio.Tests
{
    /// <summary>
    /// ProgressBar, StatusBar and its panels, the scroll bars, Histogram and WaitingIndicator.
    /// </summary>
    public class BarTests
    {
        public BarTests()
        {
            // xUnit creates a new instance for every test, so this reset runs before each test and
            // no test inherits a language set by another.
            Language.Instance = null;
        }

        [Fact]
        public void ProgressBar_ValueStepAndIncrementStayInTheRange()
        {
            pelvavio.Windows.Forms.ProgressBar bar = new pelvavio.Windows.Forms.ProgressBar();
            bar.Value = 150;
            // Out-of-range values are clamped, not rejected: 150 becomes the default Maximum of
            // 100, and -5 becomes the Minimum of 0.
            Assert.Equal(100, bar.Value);
            bar.Value = -5;
            Assert.Equal(0, bar.Value);
            bar.Step = 40;
            // Steps of 40 from 0 give 40 and 80; the third step gives 120, which is clamped to
            // 100.
            bar.PerformStep();
            bar.PerformStep();
            Assert.Equal(80, bar.Value);
            bar.PerformStep();
            Assert.Equal(100, bar.Value);
            // Increment clamps too: 100 - 130 = -30 ends at 0.
            bar.Increment(-130);
            Assert.Equal(0, bar.Value);

            bar.Value = 50;
            // Lowering Maximum below Value pulls Value down with it, so 50 becomes 30.
            bar.Maximum = 30;
            Assert.Equal(30, bar.Value);
            bar.Minimum = 20;
            // Minimum may equal Maximum but never pass it. With Maximum 30 and Minimum 20, both
            // Minimum 31 and Maximum 19 throw.
            Assert.Throws<ArgumentException>(() => bar.Minimum = 31);
            Assert.Throws<ArgumentException>(() => bar.Maximum = 19);
            // Minimum equal to Maximum is allowed and leaves a single possible value.
            bar.Minimum = 30;
            Assert.Equal(30, bar.Value);
        }

        [Fact]
        public void ProgressBar_WorkingIndicatorBouncesBetween0And100()
        {
            pelvavio.Windows.Forms.ProgressBar bar = new pelvavio.Windows.Forms.ProgressBar();
            bar.Maximum = 10;
            // Turning on the working indicator forces the range to 0 to 100, whatever Maximum was
            // before.
            bar.DrawAsWorkingIndicator = true;
            Assert.Equal(0, bar.Minimum);
            Assert.Equal(100, bar.Maximum);
            bar.Step = 50;
            bar.Minimum = 5;
            bar.Maximum = 10;
            // While the indicator runs, writes to Step, Minimum and Maximum do not take: Step
            // still reads 2 and Maximum 100.
            Assert.Equal(2, bar.Step);
            Assert.Equal(100, bar.Maximum);

            // Starting at 98, the bar climbs to 100, then turns back to 98 with Step flipped to
            // -2. It bounces off the end instead of wrapping.
            bar.Value = 98;
            Assert.True(Drawing.WaitFor(() => bar.Value == 100));
            Assert.True(Drawing.WaitFor(() => bar.Value == 98));
            Assert.Equal(-2, bar.Step);
            bar.DrawAsWorkingIndicator = false;

            // Switched on twice, then off: no timer is left running.
            bar.DrawAsWorkingIndicator = true;
            bar.DrawAsWorkingIndicator = true;
            bar.DrawAsWorkingIndicator = false;
            // The value is sampled after switching off; if it still matches after half a second,
            // no timer is running.
            int stopped = bar.Value;
            Assert.False(Drawing.WaitFor(() => bar.Value != stopped, 0.5));
        }

        [Fact]
        public void StatusBarPanelProgress_RangeRules()
        {
            StatusBarPanelProgress panel = new StatusBarPanelProgress();
            // Unlike ProgressBar, the panel throws for values outside 0 to 100 instead of clamping
            // them.
            Assert.Throws<ArgumentException>(() => panel.Value = 101);
            Assert.Throws<ArgumentException>(() => panel.Value = -1);
            panel.Value = 10;
            // Raising Minimum above the current Value lifts Value to it, so 10 becomes 40.
            panel.Minimum = 40;
            Assert.Equal(40, panel.Value);
            panel.Step = 50;
            // Steps of 50 from 40 give 90, then 140, which is clamped to 100.
            panel.PerformStep();
            Assert.Equal(90, panel.Value);
            panel.PerformStep();
            Assert.Equal(100, panel.Value);
            // Increment clamps at Minimum: 100 - 200 ends at 40, not 0.
            panel.Increment(-200);
            Assert.Equal(40, panel.Value);
            Assert.Throws<ArgumentException>(() => panel.Minimum = 101);
        }

        private class TestStatusBar : pelvavio.Windows.Forms.StatusBar
        {
            /// <summary>
            /// Feeds the protected handlers an event built by Drawing.Left at the given x, with y
            /// fixed at 5.
            /// </summary>
            public void Press(int x) { OnMouseDown(Drawing.Left(x, 5)); }
            public void Release(int x) { OnMouseUp(Drawing.Left(x, 5)); }
        }

        [Fact]
        public void StatusBar_PaintsPanelsAndClicksItsButtonPanel()
        {
            TestStatusBar bar = new TestStatusBar();
            bar.ShowPanels = true;
            bar.SizingGrip = false;
            bar.Size = new Size(300, 22);
            pelvavio.Windows.Forms.StatusBarPanel text = new pelvavio.Windows.Forms.StatusBarPanel();
            text.Width = 120;
            text.MaxWidth = 50;
            StatusBarPanelButton button = new StatusBarPanelButton();
            button.Width = 60;
            bar.Panels.AddRange(new System.Windows.Forms.StatusBarPanel[] { text, button });
            int clicks = 0;
            button.Click += (s, e) => clicks++;

            // After a paint, the text panel is held to its MaxWidth of 50 despite its Width of
            // 120, and the button keeps its 60.
            Drawing.Paint(bar).Dispose();
            Assert.Equal(50, text.CurrentWidth);
            Assert.Equal(60, button.CurrentWidth);

            // x = 80 lies past the 50 px text panel, so it falls on the button.
            bar.Press(80);
            bar.Release(80);
            Assert.Equal(1, clicks);
            bar.Press(80);
            bar.Release(10);   // released on the text panel: the press is dropped
            // This release alone does not click, because the earlier press was already dropped.
            bar.Release(80);
            Assert.Equal(1, clicks);
        }

        [Fact]
        public void StatusBar_EmptyProgressPanelTakesNoWidth()
        {
            TestStatusBar bar = new TestStatusBar();
            bar.ShowPanels = true;
            bar.SizingGrip = false;
            bar.Size = new Size(300, 22);
            StatusBarPanelProgress progress = new StatusBarPanelProgress();
            progress.Width = 100;
            pelvavio.Windows.Forms.StatusBarPanel text = new pelvavio.Windows.Forms.StatusBarPanel();
            text.Width = 100;
            StatusBarPanelButton button = new StatusBarPanelButton();
            button.Width = 60;
            bar.Panels.AddRange(new System.Windows.Forms.StatusBarPanel[] { progress, text, button });
            int clicks = 0;
            button.Click += (s, e) => clicks++;
            // The colour the test expects at the left edge of the text panel.
            int dark = ColorCollection.EmbossDownDark.ToArgb();
            progress.Value = 50;

            using (Bitmap painted = Drawing.Paint(bar))
            {
                // With Value 50 on a 100 px panel, the pixel at x = 25 is in the filled half
                // (RollOverBackGround) and the one at x = 75 is in the empty half (BackGround).
                Assert.Equal(ColorCollection.RollOverBackGround.ToArgb(), painted.GetPixel(25, 10).ToArgb());
                Assert.Equal(ColorCollection.BackGround.ToArgb(), painted.GetPixel(75, 10).ToArgb());
                // x = 101 lies just inside the text panel, which starts after the 100 px progress
                // panel.
                Assert.Equal(dark, painted.GetPixel(101, 10).ToArgb());
            }
            // Maximum 0 empties the progress panel and it takes no width. The text panel's edge
            // moves to x = 1, and the button moves from about 200 to about 100, so a click at 130
            // now lands on it.
            progress.Maximum = 0;
            Assert.Equal(dark, Drawing.PixelOf(bar, 1, 10));
            Assert.NotEqual(dark, Drawing.PixelOf(bar, 101, 10));
            bar.Press(130);
            bar.Release(130);
            Assert.Equal(1, clicks);
        }

        [Fact]
        public void ScrollBars_LengthFollowsTheSizeAndArrowButtonsStep()
        {
            pelvavio.Windows.Forms.HScrollBar hbar = new pelvavio.Windows.Forms.HScrollBar();
            hbar.Width = 200;
            // Length is the bar's long side: Width for HScrollBar, Height for VScrollBar.
            Assert.Equal(200, hbar.Length);
            // Controls[1] acts as the increment arrow and Controls[0] as the decrement arrow. One
            // press and release moves Value by SmallChange, which is 1 by default.
            Drawing.Raise(hbar.Controls[1], "OnMouseDown", Drawing.Left(8, 8));
            Drawing.Raise(hbar.Controls[1], "OnMouseUp", Drawing.Left(8, 8));
            Assert.Equal(1, hbar.Value);
            Drawing.Raise(hbar.Controls[0], "OnMouseDown", Drawing.Left(8, 8));
            Drawing.Raise(hbar.Controls[0], "OnMouseUp", Drawing.Left(8, 8));
            Assert.Equal(0, hbar.Value);

            pelvavio.Windows.Forms.VScrollBar vbar = new pelvavio.Windows.Forms.VScrollBar();
            vbar.Height = 150;
            Assert.Equal(150, vbar.Length);
            vbar.SmallChange = 7;
            Drawing.Raise(vbar.Controls[1], "OnMouseDown", Drawing.Left(8, 8));
            Drawing.Raise(vbar.Controls[1], "OnMouseUp", Drawing.Left(8, 8));
            // With SmallChange 7, one arrow step moves Value from 0 to 7.
            Assert.Equal(7, vbar.Value);
        }

        private class TestHistogram : Histogram
        {
            /// <summary>
            /// Mouse events go in at the given x, with y fixed at 10.
            /// </summary>
            public void Press(int x) { OnMouseDown(Drawing.Left(x, 10)); }
            public void Drag(int x) { OnMouseMove(Drawing.Left(x, 10)); }
            public void Release(int x) { OnMouseUp(Drawing.Left(x, 10)); }
        }

        private static HistogramStruct Flat()
        {
            HistogramStruct histo = new HistogramStruct();
            histo.valueArray_0 = new double[256];
            histo.valueArray_1 = new double[256];
            histo.valueArray_2 = new double[256];
            histo.valueArray_3 = new double[256];
            for (int i = 0; i < 256; i++)
                histo.valueArray_0[i] = histo.valueArray_1[i] = histo.valueArray_2[i] = histo.valueArray_3[i] = i % 7;
            return histo;
        }

        [Fact]
        public void Histogram_ReportsTheDraggedRange()
        {
            TestHistogram histogram = new TestHistogram();
            histogram.Size = new Size(200, 100);
            histogram.setHistogram(Flat());
            double start = 0, end = 0;
            // The handler receives start and end as fractions of the width.
            histogram.RangeChangeEvent += (s, a, b) => { start = a; end = b; };

            histogram.Press(50);
            histogram.Drag(150);
            // On a 200 px histogram, a press at 50 and a drag to 150 report 50/200 = 0.25 and
            // 150/200 = 0.75.
            Assert.Equal(0.25, start);
            Assert.Equal(0.75, end);
            histogram.Release(300);
            // Releasing past the right edge clamps end to 1.0.
            Assert.Equal(1.0, end);
            histogram.Press(100);
            histogram.Drag(-20);
            // Dragging left of 0 clamps end to 0.0. End may lie before start, here 0.5 to 0.0, and
            // is reported in drag order.
            Assert.Equal(0.0, end);
            histogram.Release(-20);

            histogram.Press(100);
            histogram.Release(100);
            // A press and release at the same spot with no drag report -1 for both ends.
            Assert.Equal(-1.0, start);
            Assert.Equal(-1.0, end);
        }

        private static bool SameColumn(Bitmap a, Bitmap b, double fraction)
        {
            // Checks a single column at the given fraction of the width, skipping the top and
            // bottom rows; 0.4 on 200 px checks x = 80.
            int x = (int)(fraction * a.Width);
            for (int y = 1; y < a.Height - 1; y++)
                if (a.GetPixel(x, y) != b.GetPixel(x, y))
                    return false;
            return true;
        }

        [Fact]
        public void Histogram_LightsAndHighlightRange()
        {
            TestHistogram histogram = new TestHistogram();
            histogram.Size = new Size(200, 100);
            histogram.setHistogram(Flat());
            using (Bitmap plain = Drawing.Paint(histogram))
            {
                histogram.HighlightRange(0.2, 0.6);
                using (Bitmap ranged = Drawing.Paint(histogram))
                    Assert.False(Drawing.SamePixels(plain, ranged));
                // A zero-length range draws nothing extra, so the painting matches the plain one.
                histogram.HighlightRange(0, 0);
                using (Bitmap hidden = Drawing.Paint(histogram))
                    Assert.True(Drawing.SamePixels(plain, hidden));
                histogram.HighlightRange(0.2, 0.6);
                histogram.ClearRange();
                using (Bitmap cleared = Drawing.Paint(histogram))
                    Assert.True(Drawing.SamePixels(plain, cleared));

                // Shadows are switched on first so that the Lights changes below show up.
                histogram.ShowShadows(0, 0);
                using (Bitmap before = Drawing.Paint(histogram))
                {
                    histogram.Lights = new double[] { 0, 0.5, 1 };
                    // A Lights array of three entries is ignored; the four-entry one below changes
                    // the column at 0.4 but not the one at 0.6.
                    using (Bitmap ignored = Drawing.Paint(histogram))
                        Assert.True(Drawing.SamePixels(before, ignored));
                    histogram.Lights = new double[] { 0.25, 0.5, 1, 1 };
                    using (Bitmap shaded = Drawing.Paint(histogram))
                    {
                        Assert.False(SameColumn(plain, shaded, 0.4));
                        Assert.True(SameColumn(plain, shaded, 0.6));
                    }
                }
                histogram.Hideshadows();
                histogram.ShowHightlights(0.5, 0.75);
                using (Bitmap highlights = Drawing.Paint(histogram))
                {
                    // ShowHightlights(0.5, 0.75) leaves the column at 0.4 unchanged and alters the
                    // one at 0.9.
                    Assert.True(SameColumn(plain, highlights, 0.4));
                    Assert.False(SameColumn(plain, highlights, 0.9));
                }
            }
        }

        [Fact]
        public void Histogram_DrawsASingleChannelAtItsDefaultSize()
        {
            Histogram histogram = new Histogram();
            histogram.setHistogramBackColor(Color.Blue);
            // The data arrives in the luminance view; the red view builds its own image.
            histogram.setVisibleColorChannel(ColorChannels.luminance);
            histogram.setHistogram(Flat());
            histogram.setVisibleColorChannel(ColorChannels.red);
            using (Bitmap painted = Drawing.Paint(histogram))
            {
                bool red = false, blue = false;
                for (int x = 1; x < painted.Width - 1; x++)
                {
                    // Looks anywhere across the inner width for red in a row near the bottom and
                    // for the back colour in a row near the top.
                    red |= painted.GetPixel(x, painted.Height - 3).ToArgb() == Color.Red.ToArgb();
                    blue |= painted.GetPixel(x, 3).ToArgb() == Color.Blue.ToArgb();
                }
                Assert.True(red);
                // The back colour set for the histogram outlives the luminance view.
                Assert.True(blue);
            }
        }

        [Fact]
        public void WaitingIndicator_SpinsThroughItsFramesAndStopsOnTheInactiveImage()
        {
            // Each frame gets its own solid colour, so a single pixel shows which frame is drawn.
            using (Graphics g = Graphics.FromImage(ImageContainer.Instance[ImageEnum.WaitingControl_Active1]))
                g.Clear(Color.Red);
            using (Graphics g = Graphics.FromImage(ImageContainer.Instance[ImageEnum.WaitingControl_Active2]))
                g.Clear(Color.Lime);
            using (Graphics g = Graphics.FromImage(ImageContainer.Instance[ImageEnum.WaitingControl_Inactive]))
                g.Clear(Color.Blue);
            WaitingIndicator indicator = new WaitingIndicator();
            // A new indicator is 24 by 24 and shows the Inactive image.
            Assert.Equal(new Size(24, 24), indicator.Size);
            Assert.Equal(Color.Blue.ToArgb(), Drawing.PixelOf(indicator, 5, 5));

            indicator.ActivateSpinning = true;
            Assert.True(indicator.ActivateSpinning);
            // Right after activation it shows Active1, then moves on to Active2 by itself.
            Assert.Equal(Color.Red.ToArgb(), Drawing.PixelOf(indicator, 5, 5));
            Assert.True(Drawing.WaitFor(() => Drawing.PixelOf(indicator, 5, 5) == Color.Lime.ToArgb()));

            indicator.ActivateSpinning = false;
            // Switching off returns to the Inactive image at once, without waiting for a tick.
            Assert.Equal(Color.Blue.ToArgb(), Drawing.PixelOf(indicator, 5, 5));
        }
    }
}
