/*
 * xUnit tests for the text and input controls and the static helpers they share. They cover Label
 * drawing and sizing, TextBox and MaskedTextBox key handling, RadioButton, PlainButton,
 * NumericUpDown's tooltip handle, Tooltip, FocusController and StaticControl. Tests that need a
 * real handle, WM_PAINT or focus place the control on a shown Form inside a using block.
 * Language.Instance is reset for each test, and tests that need a translation or an Asian language
 * install TestLanguage. Some tests reach private static fields by reflection, notably Tooltip's
 * _toolTipWindow, which is shared across the process.
 */
using System;
using System.Drawing;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using pelvavio.Base;
using pelvavio.GUIBase.Helper;
using pelvavio.Win32;
using pelvavio.Windows.Forms;
using Xunit;

namespace pelvavio.Tests
{
    /// <summary>
    /// Label, the text boxes, RadioButton, NumericUpDown, Tooltip, FocusController and the
    /// shared StaticControl helpers.
    /// </summary>
    public class ControlTests
    {
        public ControlTests()
        {
            Language.Instance = null;
        }

        private class TestLanguage : Language
        {
            /// <summary>
            /// Selects what IsAsianLanguage returns, so NeededHeight can be checked both ways.
            /// </summary>
            private readonly bool _asian;
            public TestLanguage(bool asian) { _asian = asian; }
            public override string getStringForId(string id) { return id == "@greeting" ? "Guten Tag" : id; }
            public override double StringToDoubleCurrentCulture(string val) { return 0; }
            public override string DoubleToStringCurrentCulture(double val, string accuracy) { return ""; }
            public override bool IsAsianLanguage { get { return _asian; } }
            public override string NumberDecimalSeparator { get { return ","; } }
        }

        /// <summary>
        /// A white back colour and a fixed 150 by 25 size make two paintings comparable pixel by
        /// pixel.
        /// </summary>
        private static pelvavio.Windows.Forms.Label TrimmedLabel(string text)
        {
            pelvavio.Windows.Forms.Label label = new pelvavio.Windows.Forms.Label();
            label.TrimText = true;
            label.BackColor = Color.White;
            label.Size = new Size(150, 25);
            label.Text = text;
            return label;
        }

        [Fact]
        public void Label_DrawsTextStartingWithAtThroughLanguage()
        {
            Language.Instance = new TestLanguage(false);
            using (Bitmap translated = Drawing.Paint(TrimmedLabel("@greeting")))
            using (Bitmap plain = Drawing.Paint(TrimmedLabel("Guten Tag")))
            using (Bitmap raw = Drawing.Paint(TrimmedLabel("greeting")))
            {
                // Text that starts with @ is looked up through Language, so "@greeting" paints
                // exactly like "Guten Tag", while "greeting" is drawn literally and differs.
                Assert.True(Drawing.SamePixels(translated, plain));
                Assert.False(Drawing.SamePixels(translated, raw));
            }
        }

        [Fact]
        public void Label_ShadowDrawsADropShadow()
        {
            pelvavio.Windows.Forms.Label label = TrimmedLabel("Shadow");
            using (Bitmap plain = Drawing.Paint(label))
            {
                label.Shadow = true;
                using (Bitmap shadowed = Drawing.Paint(label))
                    Assert.False(Drawing.SamePixels(plain, shadowed));
            }
        }

        [Fact]
        public void Label_EmbossAndTabControlEdges()
        {
            pelvavio.Windows.Forms.Label label = TrimmedLabel("");
            Assert.Equal(Color.White.ToArgb(), Drawing.PixelOf(label, 0, 10));
            label.EmbossStyle = EmbossStyles.Sunken;
            // Sunken draws the left edge in the grey (121, 121, 121).
            Assert.Equal(Color.FromArgb(121, 121, 121).ToArgb(), Drawing.PixelOf(label, 0, 10));
            label.EmbossStyle = EmbossStyles.Raised;
            label.BackColor = Color.Red;
            // Raised puts white on the left edge and the grey on the right, whatever BackColor is.
            Assert.Equal(Color.White.ToArgb(), Drawing.PixelOf(label, 0, 10));
            Assert.Equal(Color.FromArgb(121, 121, 121).ToArgb(), Drawing.PixelOf(label, 149, 10));
            label.EmbossStyle = EmbossStyles.NotEmbossed;
            label.TabControlLabel = true;
            // With no emboss, a tab control label draws a black right edge.
            Assert.Equal(Color.Black.ToArgb(), Drawing.PixelOf(label, 149, 10));
        }

        [Fact]
        public void Label_NeededSizes()
        {
            Font font = FontCollection.LabelFont;
            string text = "A rather long text that has to wrap into several lines";
            Size oneLine = pelvavio.Windows.Forms.Label.NeededSize(text, font);
            Size wrapped = pelvavio.Windows.Forms.Label.NeededSize(text, font, 80);
            // Wrapping at 80 px may overshoot by up to 15 px, but it must take more height than
            // the single line, whose width matches NeededWidth to within 1.
            Assert.True(wrapped.Width <= 80 + 15);
            Assert.True(wrapped.Height > oneLine.Height);
            Assert.Equal(oneLine.Width, pelvavio.Windows.Forms.Label.NeededWidth(text, font), 1.0);

            using (Bitmap bmp = new Bitmap(1, 1))
            using (Graphics g = Graphics.FromImage(bmp))
            {
                g.TextRenderingHint = StaticControl.TextRenderingHint;
                Assert.Equal(pelvavio.Windows.Forms.Label.NeededWidth(text, font),
                    pelvavio.Windows.Forms.Label.NeededHeight(font, text, g));
                Language.Instance = new TestLanguage(true);
                // With an Asian language the height grows per character: for "abcd" it is 4 *
                // (font.Height - 1) + 4, e.g. 48 with a 12 px font.
                Assert.Equal(4 * (font.Height - 1) + 4, pelvavio.Windows.Forms.Label.NeededHeight(font, "abcd", g));
            }
        }

        private class KeyTextBox : pelvavio.Windows.Forms.TextBox
        {
            public bool Press(char c)
            {
                KeyPressEventArgs e = new KeyPressEventArgs(c);
                OnKeyPress(e);
                // True means OnKeyPress marked the key handled, which swallows it.
                return e.Handled;
            }
            public void KeyDown(Keys keys) { OnKeyDown(new KeyEventArgs(keys)); }
        }

        [Fact]
        public void TextBox_RefusesKeysOutsideTheAllowedRange()
        {
            KeyTextBox box = new KeyTextBox();
            box.AllowedCharacterRangeMin = '0';
            box.AllowedCharacterRangeMax = '9';
            // Only '0' to '9' pass; a letter and a space are both handled and so refused.
            Assert.False(box.Press('5'));
            Assert.True(box.Press('a'));
            Assert.True(box.Press(' '));
            box.BorderStyle = BorderStyle.None;
            // BorderStyle is held at FixedSingle, so setting None does not take.
            Assert.Equal(BorderStyle.FixedSingle, box.BorderStyle);
        }

        [Fact]
        public void TextBox_ShortCutsEditTheSelection()
        {
            using (Form form = new Form())
            {
                KeyTextBox box = new KeyTextBox();
                form.Controls.Add(box);
                form.Show();
                box.Text = "hello world";
                box.Refresh();   // WM_PAINT: the border goes through the stand-in window DC
                box.Select(5, 6);
                // A plain 'x' with a selection leaves the text as it was, while char 127 deletes
                // the selected " world" (5 to 11), leaving "hello".
                box.ShortCutKeyPressed('x');
                Assert.Equal("hello world", box.Text);
                box.ShortCutKeyPressed((char)127);
                Assert.Equal("hello", box.Text);

                box.SelectAll();
                box.KeyDown(Keys.Alt | Keys.Control | Keys.A);
                // Ctrl+Alt+A clears the selection instead of keeping it.
                Assert.Equal(0, box.SelectionLength);
            }
        }

        [Fact]
        public void MaskedTextBox_RemovesTheSelectionOnDelete()
        {
            using (Form form = new Form())
            {
                pelvavio.Windows.Forms.MaskedTextBox box = new pelvavio.Windows.Forms.MaskedTextBox();
                form.Controls.Add(box);
                form.Show();
                box.Text = "abcdef";
                box.Select(1, 3);
                box.ShortCutKeyPressed((char)0x7F);
                // Selecting 1 to 4 and deleting removes "bcd", leaving "aef".
                Assert.Equal("aef", box.Text);
                // A partly filled mask: the selection reaches past the end of Text.
                box.Mask = "000-000";
                box.Text = "123";
                box.SelectAll();
                box.ShortCutKeyPressed((char)0x7F);
                // The mask's placeholders and literal dash may remain after the delete, hence the
                // trim before the check.
                Assert.Equal("", box.Text.Trim(' ', '-'));
                // WindowHandle reports the text box's own Handle.
                Assert.Equal(box.Handle, box.WindowHandle);
            }
        }

        [Fact]
        public void RadioButton_NeededWidthAddsRoomForTheImage()
        {
            int empty = pelvavio.Windows.Forms.RadioButton.NeededWidth("");
            // Empty text still needs 19 + 16 = 35 px, and any text adds its own width.
            Assert.Equal(19 + 16, empty);
            Assert.True(pelvavio.Windows.Forms.RadioButton.NeededWidth("Option") > empty);
        }

        [Fact]
        public void RadioButton_DrawsTheImageOfItsState()
        {
            // Paints the shared radio images in solid colours so the pixel at (8, 8) shows which
            // one is drawn; the change lasts for the rest of the run.
            using (Graphics g = Graphics.FromImage(ImagesCPP.ImageContainer.Instance[ImagesCPP.ImageEnum.C_560_mercury3]))
                g.Clear(Color.Red);
            using (Graphics g = Graphics.FromImage(ImagesCPP.ImageContainer.Instance[ImagesCPP.ImageEnum.C_561_mercury3]))
                g.Clear(Color.Blue);
            pelvavio.Windows.Forms.RadioButton radio = new pelvavio.Windows.Forms.RadioButton();
            Assert.Equal(Color.Blue.ToArgb(), Drawing.PixelOf(radio, 8, 8));
            radio.Checked = true;
            Assert.Equal(Color.Red.ToArgb(), Drawing.PixelOf(radio, 8, 8));
            // (18, 1) lies outside the image and shows the BackGround colour.
            Assert.Equal(ColorCollection.BackGround.ToArgb(), Drawing.PixelOf(radio, 18, 1));
        }

        [Fact]
        public void PlainButton_DrawsItsIconAndAFocusFrame()
        {
            using (Form form = new Form())
            {
                PlainButton button = new PlainButton(Drawing.Solid(Color.Red, 8, 8), Drawing.Solid(Color.Lime, 8, 8), null, true);
                button.Size = new Size(40, 16);
                form.Controls.Add(new System.Windows.Forms.TextBox());
                form.Controls.Add(button);
                form.Show();
                // (20, 8) is the centre of the 40 by 16 button, where the 8 by 8 icon lands; (2,
                // 2) is where the focus frame is drawn.
                Assert.Equal(Color.Red.ToArgb(), Drawing.PixelOf(button, 20, 8));
                Assert.Equal(ColorCollection.BackGround.ToArgb(), Drawing.PixelOf(button, 2, 2));
                button.PerformClick();
                Assert.True(button.Checked);
                // After the click, the checkable button shows its lime second image.
                Assert.Equal(Color.Lime.ToArgb(), Drawing.PixelOf(button, 20, 8));
                button.Focus();
                Assert.True(button.Focused);
                // With focus, a gray frame appears where BackGround was shown before.
                Assert.Equal(Color.Gray.ToArgb(), Drawing.PixelOf(button, 2, 2));
            }
        }

        private class TestNumericUpDown : pelvavio.Windows.Forms.NumericUpDown
        {
            public void Enter() { OnMouseEnter(EventArgs.Empty); }
        }

        [Fact]
        public void NumericUpDown_TooltipReceiverFollowsTheMouseUntilDisposed()
        {
            TestNumericUpDown box = new TestNumericUpDown();
            Assert.Equal(IntPtr.Zero, box.WindowHandle);
            box.ShowToolTip = true;
            box.Enter();
            // WindowHandle stays zero until ShowToolTip is on and the mouse enters; then it is the
            // control's Handle, and Dispose sets it back to zero.
            Assert.Equal(box.Handle, box.WindowHandle);
            box.Dispose();
            Assert.Equal(IntPtr.Zero, box.WindowHandle);
        }

        private class TooltipOwner : ITooltip
        {
            public string TooltipText { get; set; }
            public IntPtr WindowHandle { get; set; }
        }

        private static NativeWindow ShownTooltip()
        {
            // Reads Tooltip's private static window. The test expects null when no tooltip has
            // been created.
            return (NativeWindow)typeof(Tooltip).GetField("_toolTipWindow", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null);
        }

        [Fact]
        public void Tooltip_ShowsOnlyOnAnActiveFormWithText()
        {
            using (Form form = new Form())
            {
                TooltipOwner owner = new TooltipOwner();
                owner.TooltipText = "";
                owner.WindowHandle = form.Handle;
                form.Show();
                // A tooltip is only created for an owner on the active form, so the test makes the
                // form active first.
                Drawing.MarkActive(form);
                Assert.Same(form, Form.ActiveForm);
                Tooltip.setTooltip(owner);
                // Empty text creates no tooltip window.
                Assert.Null(ShownTooltip());

                owner.TooltipText = "Help";
                Tooltip.setTooltip(owner);
                // With text, a native tooltip window exists and has a handle.
                Assert.NotEqual(IntPtr.Zero, ShownTooltip().Handle);
                // Mono cannot destroy a window that belongs to no control, so the tooltip is
                // left for the end of the process (README).
                typeof(Tooltip).GetField("_toolTipWindow", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
            }
            TooltipOwner other = new TooltipOwner();
            other.TooltipText = "Help";
            Tooltip.setTooltip(other);
            // The new owner has no window handle and the form is gone, so no tooltip is created.
            Assert.Null(ShownTooltip());
        }

        private class KeyControl : Control
        {
            /// <summary>
            /// Exposes the protected OnKeyUp so the test can raise key releases.
            /// </summary>
            public void Release(Keys key) { OnKeyUp(new KeyEventArgs(key)); }
        }

        [Fact]
        public void FocusController_ForwardsOnlyTheFocusedControlsKeys()
        {
            KeyControl first = new KeyControl();
            KeyControl second = new KeyControl();
            object forwarded = null;
            object focused = null;
            KeyEventHandler keyUp = (s, e) => forwarded = s;
            FocusController.GotNewFocus gotFocus = s => focused = s;
            // These are static events, so the finally block removes the handlers again to keep
            // other tests unaffected.
            FocusController.KeyUp += keyUp;
            FocusController.gotNewFocus += gotFocus;
            try
            {
                // GotFocus is called directly as an event handler. It reports first as focused and
                // forwards only first's KeyUp.
                FocusController.GotFocus(first, EventArgs.Empty);
                Assert.Same(first, focused);
                first.Release(Keys.A);
                Assert.Same(first, forwarded);

                FocusController.GotFocus(second, EventArgs.Empty);
                forwarded = null;
                // Once second has focus, keys from first are no longer forwarded.
                first.Release(Keys.A);
                Assert.Null(forwarded);
                second.Release(Keys.A);
                Assert.Same(second, forwarded);

                Assert.Same(second, FocusController.FocusedControl);
                second.Dispose();
                // Disposing the focused control clears FocusedControl.
                Assert.Null(FocusController.FocusedControl);
            }
            finally
            {
                FocusController.KeyUp -= keyUp;
                FocusController.gotNewFocus -= gotFocus;
            }
        }

        [Fact]
        public void FindParentBackColor_WalksPastTransparentParents()
        {
            Panel outer = new Panel();
            outer.BackColor = Color.Red;
            Panel inner = new Panel();
            inner.BackColor = Color.Transparent;
            outer.Controls.Add(inner);
            // Transparent parents are skipped, so inner gets outer's red.
            Assert.Equal(Color.Red, StaticControl.FindParentBackColor(inner, Color.Blue));
            outer.BackColor = Color.Transparent;
            // If every parent is transparent, or the control is null, the given default comes
            // back.
            Assert.Equal(Color.Blue, StaticControl.FindParentBackColor(inner, Color.Blue));
            Assert.Equal(Color.Blue, StaticControl.FindParentBackColor(null, Color.Blue));
        }

        [Fact]
        public void OnWmNccalcsize_ShrinksOnlyTheSidesWithoutPadding()
        {
            Control control = new Control();
            control.Padding = new Padding(0, 3, 0, 0);
            NCCALCSIZE_PARAMS nc = new NCCALCSIZE_PARAMS();
            nc.rgrc0 = new RECT { left = 10, top = 10, right = 110, bottom = 60 };
            // An unmanaged buffer, because lParam of WM_NCCALCSIZE must point to the structure;
            // the finally block frees it.
            IntPtr buffer = Marshal.AllocHGlobal(Marshal.SizeOf(nc));
            try
            {
                Marshal.StructureToPtr(nc, buffer, false);
                // 0x83 is WM_NCCALCSIZE, and a wParam of 1 says that lParam points to
                // NCCALCSIZE_PARAMS.
                Message m = Message.Create(control.Handle, 0x83, new IntPtr(1), buffer);
                StaticControl.OnWmNccalcsize(ref m, new Padding(2));
                // Read back from the buffer, because the handler writes the new client rectangle
                // there in place.
                RECT client = ((NCCALCSIZE_PARAMS)Marshal.PtrToStructure(buffer, typeof(NCCALCSIZE_PARAMS))).rgrc0;
                // Sides with zero padding shrink by the 2 px border, while the top with padding 3
                // keeps its edge. 10..110 by 10..60 becomes left 12, top 10, right 108, bottom 58,
                // i.e. 96 by 48.
                Assert.Equal(new Rectangle(12, 10, 96, 48), (Rectangle)client);
            }
            finally
            {
                Marshal.FreeHGlobal(buffer);
            }
        }
    }
}
