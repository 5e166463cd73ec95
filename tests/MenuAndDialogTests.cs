/*
 * Drives the project's MenuItem, PelvavioMessageBox and MessageBoxRadio. It covers shortcut text,
 * how shortcuts reach the base WinForms menu item, deep cloning, and separator height measured
 * through a subclass. The dialog tests read the box's first three controls as its button row and
 * show the form to check visibility, captions, results, spacing and focus. They end the blocking
 * ShowDialog calls with a WinForms timer that clicks the focused button inside the modal message
 * loop.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using pelvavio.GUIBase.Helper;
using pelvavio.Windows.Forms;
using Xunit;

namespace pelvavio.Tests
{
    /// <summary>
    /// MenuItem, PelvavioMessageBox and MessageBoxRadio.
    /// </summary>
    public class MenuAndDialogTests
    {
        public MenuAndDialogTests()
        {
            Language.Instance = null;
        }

        /// <summary>
        /// Each call builds a new item, so no earlier shortcut carries over.
        /// </summary>
        private static string ShortcutText(Keys keys)
        {
            pelvavio.Windows.Forms.MenuItem item = new pelvavio.Windows.Forms.MenuItem("Item");
            item.Shortcut = keys;
            return item.ShortcutText;
        }

        [Fact]
        public void MenuItem_ShortcutText()
        {
            Assert.Equal("Ctrl+S", ShortcutText(Keys.Control | Keys.S));
            Assert.Equal("Ctrl+Shift+S", ShortcutText(Keys.Control | Keys.Shift | Keys.S));
            Assert.Equal("5+Ctrl", ShortcutText(Keys.Control | Keys.D5));
            Assert.Equal("Ctrl", ShortcutText(Keys.Control));
            Assert.Equal("+", ShortcutText(Keys.Oemplus));
            // Keys.None gives null, not an empty string.
            Assert.Null(ShortcutText(Keys.None));
        }

        [Fact]
        public void MenuItem_PassesOnlyShortcutsTheNativeMenuKnows()
        {
            pelvavio.Windows.Forms.MenuItem item = new pelvavio.Windows.Forms.MenuItem("Item");
            // The project item derives from the WinForms MenuItem, so this reference reads the
            // base Shortcut property that the native menu uses.
            System.Windows.Forms.MenuItem native = item;
            item.Shortcut = Keys.Control | Keys.S;
            Assert.Equal(Shortcut.CtrlS, native.Shortcut);

            item = new pelvavio.Windows.Forms.MenuItem("Item");
            native = item;
            item.Shortcut = Keys.Delete;
            // Keys the item does not pass on leave the base at Shortcut.None, while item.Shortcut
            // still returns the Keys value it was given.
            Assert.Equal(Shortcut.None, native.Shortcut);
            item.Shortcut = Keys.Control | Keys.Oemplus;
            Assert.Equal(Shortcut.None, native.Shortcut);
            Assert.Equal(Keys.Control | Keys.Oemplus, item.Shortcut);
        }

        [Fact]
        public void MenuItem_CloneKeepsIdAndNameOfNestedItems()
        {
            pelvavio.Windows.Forms.MenuItem child = new pelvavio.Windows.Forms.MenuItem("Child", 7, "child");
            pelvavio.Windows.Forms.MenuItem root = new pelvavio.Windows.Forms.MenuItem("Root", new[] { child }, 3, "root");
            // CloneMenu copies the whole tree: the root and the child are new objects that keep
            // their Id, LanguageIndependentName and Text.
            pelvavio.Windows.Forms.MenuItem clone = root.CloneMenu();
            Assert.NotSame(root, clone);
            Assert.Equal(3, clone.Id);
            Assert.Equal("root", clone.LanguageIndependentName);
            pelvavio.Windows.Forms.MenuItem clonedChild = (pelvavio.Windows.Forms.MenuItem)clone.MenuItems[0];
            Assert.NotSame(child, clonedChild);
            Assert.Equal(7, clonedChild.Id);
            Assert.Equal("child", clonedChild.LanguageIndependentName);
            Assert.Equal("Child", clonedChild.Text);
        }

        /// <summary>
        /// Subclassed only to reach the protected OnMeasureItem; a 1 by 1 bitmap supplies the
        /// Graphics that MeasureItemEventArgs needs, and the height the handler sets is read back.
        /// </summary>
        private class MeasuredMenuItem : pelvavio.Windows.Forms.MenuItem
        {
            public MeasuredMenuItem(string text) : base(text) { }
            public int Measure()
            {
                using (Bitmap bmp = new Bitmap(1, 1))
                using (Graphics g = Graphics.FromImage(bmp))
                {
                    MeasureItemEventArgs e = new MeasureItemEventArgs(g, 0);
                    OnMeasureItem(e);
                    return e.ItemHeight;
                }
            }
        }

        [Fact]
        public void MenuItem_SeparatorIsFourPixelsHigh()
        {
            Assert.Equal(4, new MeasuredMenuItem("-").Measure());
            Assert.True(new MeasuredMenuItem("Open").Measure() > 4);
        }

        private static System.Windows.Forms.Button[] ButtonsOf(PelvavioMessageBox box)
        {
            // Relies on the box adding its three buttons, left to right, as its first three
            // controls whatever the button set; unused slots are hidden rather than removed.
            return new[] { (System.Windows.Forms.Button)box.Controls[0], (System.Windows.Forms.Button)box.Controls[1], (System.Windows.Forms.Button)box.Controls[2] };
        }

        [Theory]
        [InlineData(MessageBoxButtons.AbortRetryIgnore, "Abort", DialogResult.Abort, "Retry", DialogResult.Retry, "Ignore", DialogResult.Ignore)]
        [InlineData(MessageBoxButtons.YesNoCancel, "Yes", DialogResult.Yes, "No", DialogResult.No, "Cancel", DialogResult.Cancel)]
        [InlineData(MessageBoxButtons.RetryCancel, "Retry", DialogResult.Retry, "Cancel", DialogResult.Cancel, null, DialogResult.None)]
        [InlineData(MessageBoxButtons.YesNo, "Yes", DialogResult.Yes, "No", DialogResult.No, null, DialogResult.None)]
        [InlineData(MessageBoxButtons.OKCancel, "OK", DialogResult.OK, "Cancel", DialogResult.Cancel, null, DialogResult.None)]
        [InlineData(MessageBoxButtons.OK, null, DialogResult.None, "OK", DialogResult.OK, null, DialogResult.None)]
        public void PelvavioMessageBox_ButtonSets(MessageBoxButtons buttons, string text1, DialogResult result1,
            string text2, DialogResult result2, string text3, DialogResult result3)
        {
            using (PelvavioMessageBox box = new PelvavioMessageBox("Text", "Caption", buttons))
            {
                // The form is shown first because a WinForms control reports Visible as false
                // while its parent form is hidden.
                box.Show();
                System.Windows.Forms.Button[] b = ButtonsOf(box);
                string[] texts = { text1, text2, text3 };
                DialogResult[] results = { result1, result2, result3 };
                if (text3 != null)
                    Assert.True(b[2].Right <= box.ClientSize.Width);
                // Two-button sets fill slots 0 and 1, and a single OK sits in the middle slot 1;
                // each visible button's caption is the "@Application.Generic." key for its name.
                for (int i = 0; i < 3; i++)
                {
                    Assert.Equal(texts[i] != null, b[i].Visible);
                    if (texts[i] != null)
                    {
                        Assert.Equal("@Application.Generic." + texts[i], b[i].Text);
                        Assert.Equal(results[i], b[i].DialogResult);
                    }
                }
                box.Close();
            }
        }

        [Fact]
        public void PelvavioMessageBox_SelectsTheDefaultButtonAndChainsResizedButtons()
        {
            using (PelvavioMessageBox box = new PelvavioMessageBox("Text", "Caption", MessageBoxButtons.YesNoCancel,
                MessageBoxIcon.Question, MessageBoxDefaultButton.Button3))
            {
                System.Windows.Forms.Button[] b = ButtonsOf(box);
                // The long "@Application.Generic.*" captions widen the buttons.
                Assert.True(b[0].Width > 70);
                // After resizing, the buttons are chained with a 10-pixel gap, each Left taken
                // from the previous button's Right.
                Assert.Equal(b[0].Right + 10, b[1].Left);
                Assert.Equal(b[1].Right + 10, b[2].Left);
                box.Show();
                // Choosing Button3 as the default makes the third button the active control once
                // the box is shown.
                Assert.Same(b[2], box.ActiveControl);
                box.Close();
            }
        }

        /// <summary>
        /// Presses the focused button of the dialog that opens next.
        /// </summary>
        private static Timer PressDefaultButtonSoon()
        {
            // A WinForms timer ticks on the UI thread, so its Tick runs inside the message loop
            // that ShowDialog enters and can click while that call is still blocking.
            Timer timer = new Timer();
            timer.Interval = 200;
            timer.Tick += (s, e) =>
            {
                foreach (Form form in Application.OpenForms)
                {
                    if (form.Modal && form.ActiveControl is IButtonControl)
                    {
                        // The timer is stopped before clicking so each dialog gets only one click;
                        // the caller's using disposes it afterwards.
                        timer.Stop();
                        ((IButtonControl)form.ActiveControl).PerformClick();
                        return;
                    }
                }
            };
            timer.Start();
            return timer;
        }

        [Fact]
        public void PelvavioMessageBox_ShowReturnsThePressedButton()
        {
            using (PressDefaultButtonSoon())
            {
                // Button2 is the default in YesNoCancel, so the timer presses No.
                Assert.Equal(DialogResult.No, PelvavioMessageBox.Show("Save?", "Caption", MessageBoxButtons.YesNoCancel,
                    MessageBoxIcon.Question, MessageBoxDefaultButton.Button2));
            }
            // A box placed by its caller stays where it was put.
            using (PressDefaultButtonSoon())
            using (PelvavioMessageBox box = new PelvavioMessageBox("Placed", "", MessageBoxButtons.OK,
                MessageBoxIcon.None, MessageBoxDefaultButton.Button2))
            {
                // A lone OK sits in slot 1, so Button2 makes OK the focused button that the timer
                // presses.
                box.Location = new Point(40, 50);
                Assert.Equal(DialogResult.OK, box.ShowDialog());
                Assert.Equal(FormStartPosition.Manual, box.StartPosition);
            }
        }

        [Fact]
        public void MessageBoxRadio_ReturnsThePressedButtonWithTheRadioIndex()
        {
            using (PressDefaultButtonSoon())
            {
                // Show blocks until the timer presses the focused OK button; the result carries
                // the pressed button, with the radio index in its low 8 bits.
                int result = new MessageBoxRadio().Show(AdvancedDialogResult.None, new[] { "Small", "Large" },
                    "Which size?", "Caption", MessageBoxButtons.OKCancel, MessageBoxIcon.Question);
                // No CBT hook is called here, so no radio was added and the low bits stay 0.
                Assert.Equal((int)AdvancedDialogResult.OK, result);
                Assert.Equal(0, result & 0xFF);
            }
        }
    }
}
