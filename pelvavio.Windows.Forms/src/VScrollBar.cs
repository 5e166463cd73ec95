/*
 * Draws a 16-pixel-wide vertical scroll bar from shared bitmap pieces on top of BasicScrollBar. Up
 * and down buttons sit at the ends, and a tiled groove fills the space between them. The thumb is
 * built from a top cap, repeated middle tiles and a bottom cap at ThumbPosition and ThumbSize.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

using ImagesCPP;

namespace pelvavio.Windows.Forms
{
	public class VScrollBar : BasicScrollBar
	{
		#region Constructors

		// static ctor
		private static bool _initStatic = false;
		private Rectangle _thumbRect;

		/// <summary>
		/// Loads the eight images once for the type; every instance shares them.
		/// </summary>
		static VScrollBar()
		{
			if (!_initStatic)
			{
				_initStatic = true;
				_arrow_up_AT = ImageContainer.Instance[ImageEnum.arrow_up_AT];
				_arrow_up_BT = ImageContainer.Instance[ImageEnum.arrow_up_BT];
				_arrow_down_AT = ImageContainer.Instance[ImageEnum.arrow_down_AT];
				_arrow_down_BT = ImageContainer.Instance[ImageEnum.arrow_down_BT];
				_scroller_top = ImageContainer.Instance[ImageEnum.scroller_top];
				_scroller_middle = ImageContainer.Instance[ImageEnum.scroller_middle];
				_scroller_bottom = ImageContainer.Instance[ImageEnum.scroller_bottom];
				_scroller_bgr = ImageContainer.Instance[ImageEnum.scroller_bgr];
			}
		}

        public VScrollBar()
        {
			Width = 16;
			Length = this.Height;
			this.ScrollOrientation = ScrollOrientation.VerticalScroll;

			this.InitializeComponents();
        }
		#endregion

		private void InitializeComponents()
		{
			this.DecrementButton = new Button(_arrow_up_BT, _arrow_up_BT, _arrow_up_AT);
			this.DecrementButton.Size = new Size(16, 16);
			this.DecrementButton.Location = new Point(0, 0);
			this.DecrementButton.ButtonWithBorder = false;
			this.DecrementButton.MouseDown += new MouseEventHandler(DecrementMouseDown);
			this.DecrementButton.MouseUp += new MouseEventHandler(DecrementMouseUp);
			this.IncrementButton = new Button(_arrow_down_BT, _arrow_down_BT, _arrow_down_AT);
			this.IncrementButton.Size = new Size(16, 16);
			// Anchored to the bottom so the down button stays at the lower end as the bar is
			// resized; the up button keeps the default top anchor.
			this.IncrementButton.Location = new Point(0, Height - 16);
			this.IncrementButton.ButtonWithBorder = false;
			this.IncrementButton.Anchor = AnchorStyles.Bottom;
			this.IncrementButton.MouseDown += new MouseEventHandler(this.IncrementMouseDown);
			this.IncrementButton.MouseUp += new MouseEventHandler(this.IncrementMouseUp);

			this.Controls.AddRange(new Control[] { this.DecrementButton, this.IncrementButton });
		}

		#region Handling Paint event

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);

			// paint background
			int count = 16;
			// Tiles start at y = 16, below the up button, and continue while the start is above
			// Height - 16, so the last tile may run under the down button: with Height 100 and
			// 10-pixel tiles the last starts at 76 and ends at 86.
			while(count < Height - 16)
			{
				// paint groove
				e.Graphics.DrawImage(_scroller_bgr, 0, count, 16, _scroller_bgr.Height);
				count += _scroller_bgr.Height;
			}

			_thumbRect = new Rectangle(new Point(0, (int) ThumbPosition), new Size(16, (int) ThumbSize));
			int thumbRectBottom = _thumbRect.Bottom - 8;
			e.Graphics.DrawImage(_scroller_top, 0, _thumbRect.Top, 16, 8);
			// The body between the two 8-pixel caps gets whole middle tiles, then the remainder is
			// scaled into one last piece; for Top 30, Height 40 and 10-pixel tiles, tiles land at
			// 38 and 48 and the remaining 4 pixels are drawn at 58.
			int mPartHeight = (_thumbRect.Height - 16) % _scroller_middle.Height;
			for (int i = _thumbRect.Top + 8; (i + _scroller_middle.Height) <= thumbRectBottom; i += _scroller_middle.Height)
			{
				e.Graphics.DrawImage(_scroller_middle, 0, i, _scroller_middle.Width, _scroller_middle.Height);
			}
			// For a thumb shorter than 16 pixels the remainder is zero or negative, so no middle
			// is drawn and the caps overlap.
			if (mPartHeight > 0)
			{	// mPartHeight may be zero, draw only if picture height is > 0
				e.Graphics.DrawImage(_scroller_middle, 0, _thumbRect.Bottom - 8 - mPartHeight, 16, mPartHeight);
			}
			e.Graphics.DrawImage(_scroller_bottom, 0, thumbRectBottom, 16, 8);
        }
		
		protected override void OnSizeChanged(EventArgs e)
		{
			base.OnSizeChanged(e);
            // Keeps Length equal to the new height before repainting.
            Length = this.Height;
			this.Refresh();
		}
		#endregion

		#region Member variables

		#region Private

		// Icons
		private static Image _arrow_up_AT;
		private static Image _arrow_up_BT;
		private static Image _arrow_down_AT;
		private static Image _arrow_down_BT;
		// thumb stuff
		private static Image _scroller_top;
		private static Image _scroller_middle;
		private static Image _scroller_bottom;
		// background
		private static Image _scroller_bgr;

		#endregion

		#endregion
	}
}
