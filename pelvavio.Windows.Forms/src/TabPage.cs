/*
 * Provides a tab page control that can draw an embossed frame over its background.
 */
using System.Drawing;
using System.Windows.Forms;
using System.Xml;
using System.Xml.Serialization;

namespace pelvavio.Windows.Forms
{
	public class TabPage : Control
	{
		public TabPage()
		{
            this.SetStyle(ControlStyles.SupportsTransparentBackColor, true);
		}

		private Pen upLight = ColorCollection.PenEmbossUpLight;
		private Pen upDark = ColorCollection.PenEmbossUpDark;

		private bool _paintFrame = false;

		public bool PaintFrame
		{
			set 
			{
				_paintFrame = value; 
				// Repaints at once so toggling the frame shows without waiting for another
				// invalidation.
				Refresh();
			}
			get { return _paintFrame; }
		}
        private string _xml = "";
        public string Xml
        {
            get { return _xml; }
            set { _xml = value; }
        }



		#region Handling Paint event
		protected override void OnPaintBackground(PaintEventArgs pevent)
		{
			base.OnPaintBackground(pevent);
			// Only the left edge (light pen) and the bottom and right edges (dark pen) are drawn,
			// leaving the top open; lines sit at Width - 1 and Height - 1 to stay inside the
			// control.
			if (_paintFrame)
			{
				// border - left - line
				pevent.Graphics.DrawLine(upLight, 0, 0, 0, Height - 1);
				// border - down line
                pevent.Graphics.DrawLine(upDark, 0, Height - 1, Width - 1, Height - 1);
                pevent.Graphics.DrawLine(upDark, Width - 1, 0, Width - 1, Height - 1);
			}
		}
		#endregion
	}
}
