/*
 * Draws a flat button from three shared bitmap slices (a left cap, a tiled middle and a right
 * cap), or from the inherited icon when one is set. The static constructor loads the slices once
 * and makes vertically flipped copies for the pressed look. OnPaint draws the background, icon,
 * text and focus border in that order, so later layers cover earlier ones.
 */
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Drawing2D;

using ImagesCPP;

namespace pelvavio.Windows.Forms
{
	/// <summary>
	/// PlainButton Class
	/// </summary>
	public class PlainButton : Button
	{

		private bool _drawBackGround = true;

		#region Mimumum Effort Implementation

		static private bool _initStatic = false;
		static private Image _buttonLeft_BT = null;
		static private Image _buttonRight_BT = null;
		static private Image _buttonMid_BT = null;
		static private Image _buttonLeft_AT = null;
		static private Image _buttonRight_AT = null;
		static private Image _buttonMid_AT = null;

		/// <summary>
		/// The "_AT" images are new Bitmap copies, so flipping them leaves the container's images
		/// unchanged.
		/// </summary>
		static
		PlainButton()
		{
			if (!_initStatic)
			{
				_initStatic = true;
				_buttonLeft_BT = ImageContainer.Instance[ImageEnum.ButtonLeft];
				_buttonRight_BT = ImageContainer.Instance[ImageEnum.ButtonRight];
				_buttonMid_BT = ImageContainer.Instance[ImageEnum.ButtonMid];
				_buttonLeft_AT = new Bitmap(_buttonLeft_BT);
				_buttonLeft_AT.RotateFlip( RotateFlipType.Rotate180FlipX);
				_buttonRight_AT = new Bitmap(_buttonRight_BT);
				_buttonRight_AT.RotateFlip( RotateFlipType.Rotate180FlipX);
				_buttonMid_AT = new Bitmap(_buttonMid_BT);
				_buttonMid_AT.RotateFlip( RotateFlipType.Rotate180FlipX);
			}
		}
		#endregion

		/// <summary>
		/// Just a constructor
		/// </summary>
		public PlainButton()
		{}

		public PlainButton(bool checkable):base(checkable)
		{}

		public PlainButton(Image icon):base(icon)
		{}

		public PlainButton(Image icon, Image iconClicked, Image iconHover, bool checkable)
			:base(icon, iconClicked, iconHover, null, checkable)
		{}

		#region Overrides

		protected override Size DefaultMaximumSize
		{
			get
			{
				// An icon-only button with empty text is capped at the icon's size; otherwise at
				// 150 by 16.
				if (_buttonIcon != null && this.Text == "")
					return _buttonIcon.Size; 
				else
					return new Size(150, 16); 
			}
		}

		protected override Size DefaultSize
		{
			get
			{
				return new Size(50,16);
			}
		}

		protected override void OnPaint(PaintEventArgs e)
		{
			Graphics g = e.Graphics;

			if (_drawBackGround)
				FillPlainButton(g);

			if (_buttonIcon != null)
				DrawImageButton(g);

			DrawText(g);

			if (Focused)
			{
				// Draw a dotted border when the control has focus
				using (Pen focusPen = new Pen(Color.Gray, 1))
				{
					focusPen.DashStyle = System.Drawing.Drawing2D.DashStyle.Dot;
					// DrawRectangle spans width plus one pixel, so with Width 50 the border runs
					// from x 2 to 47, leaving a 2-pixel inset on each side.
					g.DrawRectangle(focusPen, 2, 2, Width - 5, Height - 5);
				}
			}
		}

		#endregion

		protected bool DrawBackGround
		{
			get{ return _drawBackGround; }
			set{ _drawBackGround = value; }
		}

		private void FillPlainButton(Graphics g)
		{
			if (_buttonIcon != null)
			{
				// With an icon, only a flat fill is drawn, and none when BackColor is Transparent.
				if (BackColor != Color.Transparent)
					using (SolidBrush backbrush = new SolidBrush( ColorCollection.BackGround))
					{
						g.FillRectangle(backbrush, 0, 0, Width, Height);
					}
			}
			else
			{
				// The middle slice tiles from the left cap's width: with Width 50, caps 4 wide and
				// a middle 2 wide, tiles go at x 4 to 44, and the right cap, drawn last at x 46,
				// covers any overrun.
				Image left = _buttonLeft_BT;
				Image mid = _buttonMid_BT;
				Image right = _buttonRight_BT;

				// && binds before ||, so a non-checkable button uses the flipped slices while
				// pushed, and a checkable one while checked.
				if(_btnState == BtnState.Pushed && !_checkable || _checkable && _checkState)
				{					
					left = _buttonLeft_AT;
					mid = _buttonMid_AT;
					right = _buttonRight_AT;
				}

				// Left
				g.DrawImage(left, 0, 0, left.Width, left.Height);
	
				// Mid
				if (Width > left.Width + right.Width)
					for (int i = left.Width; i < Width - right.Width; i+= mid.Width)
						g.DrawImage(mid, i, 0, mid.Width, mid.Height);
							
				// Right
				g.DrawImage(right, Width - right.Width, 0, right.Width, right.Height);
			}
		}
	}
}
