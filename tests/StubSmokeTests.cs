using System;
using System.Drawing;
using pelvavio.Windows.Forms;
using Xunit;

namespace pelvavio.Tests
{
    public class StubSmokeTests
    {
        [Fact]
        public void Fonts()
        {
            Assert.Equal(0.75f, FontCollection.dpiCorrection);
            var tb = new pelvavio.Windows.Forms.TextBox();
            var f = new System.Windows.Forms.Form();
            f.Controls.Add(tb);
            f.Show();
            tb.Refresh();
            f.Close();
        }
    }
}
