/*
 * Checks by pixel colour how the display controls paint. Each test sizes a control, sets a
 * property and compares single pixels, read with Drawing.PixelOf or from a Drawing.Paint bitmap,
 * against known ARGB values, usually with a solid 10 by 10 red image as the probe. The last two
 * tests check the text a list item shows and how two collections handle indexes out of range.
 */
using System.Drawing;
using System.Windows.Forms;
using pelvavio.Base;
using pelvavio.GUIBase.Helper;
using pelvavio.Windows.Forms;
using Xunit;

namespace pelvavio.Tests
{
    /// <summary>
    /// ImageLabel, PictureBox, Splitline, FramePanel, the tabs and the list items.
    /// </summary>
    public class DisplayTests
    {
        private static readonly int Red = Color.Red.ToArgb();

        /// <summary>
        /// xUnit builds a new instance for each test, so each test starts with Language.Instance
        /// cleared.
        /// </summary>
        public DisplayTests()
        {
            Language.Instance = null;
        }

        private static bool RedAt(Control control, int x, int y)
        {
            return Drawing.PixelOf(control, x, y) == Red;
        }

        /// <summary>
        /// Each call gives a fresh 40 by 20 label whose 10 by 10 image is smaller in both
        /// directions, so every alignment leaves an empty strip to probe.
        /// </summary>
        private static ImageLabel Aligned(ImageLabelAlignment alignment)
        {
            ImageLabel label = new ImageLabel(Drawing.Solid(Color.Red, 10, 10), alignment);
            label.Size = new Size(40, 20);
            return label;
        }

        [Fact]
        public void ImageLabel_AlignsOrFitsItsImage()
        {
            // Each probe lies inside the 10-pixel band that an alignment gives the image and
            // outside the band on the opposite side: left is x 0 to 9, right x 30 to 39, top y 0
            // to 9 and bottom y 10 to 19.
            Assert.True(RedAt(Aligned(ImageLabelAlignment.IMAGEALIGN_LEFT), 2, 10));
            Assert.False(RedAt(Aligned(ImageLabelAlignment.IMAGEALIGN_LEFT), 20, 10));
            Assert.True(RedAt(Aligned(ImageLabelAlignment.IMAGEALIGN_RIGHT), 37, 10));
            Assert.False(RedAt(Aligned(ImageLabelAlignment.IMAGEALIGN_RIGHT), 20, 10));
            Assert.True(RedAt(Aligned(ImageLabelAlignment.IMAGEALIGN_CENTER), 20, 10));
            Assert.False(RedAt(Aligned(ImageLabelAlignment.IMAGEALIGN_CENTER), 20, 2));
            Assert.True(RedAt(Aligned(ImageLabelAlignment.IMAGEALIGN_TOP), 20, 2));
            Assert.False(RedAt(Aligned(ImageLabelAlignment.IMAGEALIGN_TOP), 20, 17));
            Assert.True(RedAt(Aligned(ImageLabelAlignment.IMAGEALIGN_BOTTOM), 20, 17));
            Assert.False(RedAt(Aligned(ImageLabelAlignment.IMAGEALIGN_BOTTOM), 20, 2));
            // Scaled to the height: 20 by 20 in the middle.
            ImageLabel scaled = Aligned(ImageLabelAlignment.IMAGEALIGN_SCALE_KEEP_RATIO);
            // A height of 20 limits the square image to 20 by 20, and (40 - 20) / 2 = 10 puts it
            // at x 10 to 29, so x 11 and 28 are red and x 8 and 32 are not.
            Assert.True(RedAt(scaled, 11, 1));
            Assert.True(RedAt(scaled, 28, 18));
            Assert.False(RedAt(scaled, 8, 10));
            Assert.False(RedAt(scaled, 32, 10));
        }

        [Fact]
        public void PictureBox_SizeModes()
        {
            pelvavio.Windows.Forms.PictureBox box = new pelvavio.Windows.Forms.PictureBox();
            box.Size = new Size(40, 20);
            box.Image = Drawing.Solid(Color.Red, 10, 10);
            box.SizeMode = PictureBoxSizeMode.Normal;
            Assert.True(RedAt(box, 1, 1));
            Assert.False(RedAt(box, 20, 10));
            box.SizeMode = PictureBoxSizeMode.CenterImage;
            Assert.True(RedAt(box, 20, 10));
            Assert.False(RedAt(box, 1, 1));
            // StretchImage keeps the square shape, as the scaled ImageLabel does: the image is 20
            // by 20 at x 10 to 29, so (8,10) stays unpainted.
            box.SizeMode = PictureBoxSizeMode.StretchImage;
            Assert.True(RedAt(box, 11, 1));
            Assert.False(RedAt(box, 8, 10));
            box.SizeMode = PictureBoxSizeMode.AutoSize;
            Assert.False(RedAt(box, 20, 10));
        }

        [Fact]
        public void Splitline_DrawsItsLine()
        {
            Splitline line = new Splitline(3);
            line.ForeColor = Color.Red;
            Assert.True(RedAt(line, 50, 1));
            // NxStyle fixes the height at 2 and paints two greys that ignore ForeColor, 170 in row
            // 0 above 205 in row 1.
            line.NxStyle = true;
            Assert.Equal(2, line.Height);
            Assert.Equal(Color.FromArgb(170, 170, 170).ToArgb(), Drawing.PixelOf(line, 50, 0));
            Assert.Equal(Color.FromArgb(205, 205, 205).ToArgb(), Drawing.PixelOf(line, 50, 1));
        }

        [Fact]
        public void FramePanel_ScrollsItsControlsInsideTheFrame()
        {
            FramePanel panel = new FramePanel();
            panel.Size = new Size(100, 50);
            System.Windows.Forms.Button child = new System.Windows.Forms.Button();
            panel.Controls.Add(child);
            // Children land in an inner control whose parent is the panel, one level below the
            // panel that paints the frame.
            Assert.NotSame(panel, child.Parent);
            Assert.Same(panel, child.Parent.Parent);

            int dark = ColorCollection.EmbossDownDark.ToArgb();
            int light = ColorCollection.EmbossDownLight.ToArgb();
            // In the default style the left edge at x 0 is dark and the right edge at x 99 is
            // light; UpLight turns the left edge light and the bottom row at y 49 dark.
            Assert.Equal(dark, Drawing.PixelOf(panel, 0, 25));
            Assert.Equal(light, Drawing.PixelOf(panel, 99, 25));
            panel.FrameStyle = EmbossStyles.UpLight;
            Assert.Equal(light, Drawing.PixelOf(panel, 0, 25));
            Assert.Equal(dark, Drawing.PixelOf(panel, 50, 49));
        }

        [Fact]
        public void TabPage_PaintsItsFrameWhenAsked()
        {
            pelvavio.Windows.Forms.TabPage page = new pelvavio.Windows.Forms.TabPage();
            page.Size = new Size(60, 40);
            page.BackColor = Color.White;
            Assert.Equal(Color.White.ToArgb(), Drawing.PixelOf(page, 0, 20));
            page.PaintFrame = true;
            // PaintFrame colours the left and bottom edges with the up emboss pair but leaves the
            // top row at y 0 in BackColor.
            Assert.Equal(ColorCollection.EmbossUpLight.ToArgb(), Drawing.PixelOf(page, 0, 20));
            Assert.Equal(ColorCollection.EmbossUpDark.ToArgb(), Drawing.PixelOf(page, 30, 39));
            Assert.Equal(Color.White.ToArgb(), Drawing.PixelOf(page, 30, 0));
        }

        [Fact]
        public void ExtendedTabControl_PaintsTheSelectedTabLight()
        {
            ExtendedTabControl tabs = new ExtendedTabControl();
            tabs.Size = new Size(300, 100);
            tabs.TabPages.Add(new System.Windows.Forms.TabPage(""));
            tabs.TabPages.Add(new System.Windows.Forms.TabPage(""));
            tabs.SelectedIndex = 1;
            tabs.CreateControl();
            Rectangle first = tabs.GetTabRect(0);
            Rectangle second = tabs.GetTabRect(1);
            using (Bitmap bmp = Drawing.Paint(tabs))
            {
                Assert.Equal(ColorCollection.InactiveBackGround.ToArgb(), bmp.GetPixel(first.Left + 5, first.Top + 5).ToArgb());
                // The selected second tab is LightBackGround and the other is InactiveBackGround,
                // and one pixel inside the selected tab's left edge runs the EmbossUpLight frame
                // line.
                Assert.Equal(ColorCollection.LightBackGround.ToArgb(), bmp.GetPixel(second.Left + 5, second.Top + 5).ToArgb());
                Assert.Equal(ColorCollection.EmbossUpLight.ToArgb(), bmp.GetPixel(second.Left + 1, second.Top + 5).ToArgb());
            }
        }

        [Fact]
        public void CheckableListItem_ShowsTheFileNameAndType()
        {
            // The text is a path, a tab and a type; ToString shows the file name with only its
            // last extension cut, so ".tar" stays until ShowExtension is set.
            CheckableListItem item = new CheckableListItem(@"C:\photos\holiday.tar.jpg" + "\tJPEG");
            Assert.Equal("holiday.tar\tJPEG", item.ToString());
            item.ShowExtension = true;
            Assert.Equal("holiday.tar.jpg\tJPEG", item.ToString());
            Assert.Equal(@"C:\photos\holiday.tar.jpg", item.FullFilename);
            Assert.Equal("README\tText", new CheckableListItem("README\tText").ToString());
            Assert.Equal("Makefile\tText", new CheckableListItem(@"C:\x\Makefile" + "\tText").ToString());
            Assert.False(new CheckableListItem("a\tb", false).Checkable);
            // Without a tab the whole text is the path.
            CheckableListItem plain = new CheckableListItem(@"C:\x\notes.txt");
            Assert.Equal(@"C:\x\notes.txt", plain.FullFilename);
            // The type part is empty, but ToString still adds the tab.
            Assert.Equal("notes\t", plain.ToString());
        }

        [Fact]
        public void Collections_IgnoreIndexesOutOfRange()
        {
            // Both collections treat an index outside 0 to Count - 1 as a no-op: reads give null,
            // writes and RemoveAt are dropped, and Count stays 1.
            ColumnHeaderCollection columns = new ColumnHeaderCollection();
            ColumnHeader header = new ColumnHeader();
            columns.Add(header);
            Assert.Same(header, columns[0]);
            Assert.Null(columns[1]);
            Assert.Null(columns[-1]);
            columns[1] = new ColumnHeader();
            Assert.Single(columns);
            columns.RemoveAt(5);
            Assert.Single(columns);
            columns.Remove(0);
            Assert.Empty(columns);

            TabPageCollection pages = new TabPageCollection();
            pelvavio.Windows.Forms.TabPage page = new pelvavio.Windows.Forms.TabPage();
            pages.Add(page);
            Assert.Same(page, pages[0]);
            Assert.Null(pages[1]);
            pages[3] = new pelvavio.Windows.Forms.TabPage();
            Assert.Single(pages);
            pages.RemoveAt(2);
            // A page that was never added is not removed, and the first page keeps index 0.
            pages.Remove(new pelvavio.Windows.Forms.TabPage());
            Assert.Single(pages);
            Assert.Equal(0, pages.IndexOf(page));
        }
    }
}
