/*
 * Paints a custom non-client caption: a three-part tiled background, separator lines, the form
 * title with ellipsis trimming, optional extra caption images and the program icon. A caller gives
 * Paint the window rectangle and the button rectangles in the same coordinates. Paint moves them
 * to caption-local coordinates and records width and active state. It then calls PaintCaption,
 * PaintFormTitle, PaintFormTitleIcon and PaintProgramIcon in that order. Subclasses supply caption
 * height, brushes and font, and the caption height is cached in a field that SetWindowState,
 * SetMenu and the CaptionHeight getter refresh.
 */
using System;
using System.Reflection;
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Text;

namespace pelvavio.Windows.Forms.CaptionPainter
{
	abstract class CaptionPainterBase
	{
		static protected Color _topColorActive = Color.FromArgb(147, 156, 185);
		static protected Color _topColorInactive = Color.FromArgb(204, 204, 204);
		static protected Color _bottomColorActive = Color.FromArgb(230, 233, 234);
		static protected Color _bottomColorInactive = Color.FromArgb(230, 233, 234);

		/// <summary>
		/// Cache of the resized program icon, with the size and source icon it was built from; the
		/// size starts at -1, so the first PaintProgramIcon call always builds it.
		/// </summary>
		Icon _stretchedIcon;
		Icon _stretchedIconSource;
		int _stretchedIconSize = -1;

		int _width;
		int _vistaCaption;
		int _frameThickness;
		protected FormWindowState _windowState;
		protected int _captionHeight;
		protected bool _isActive = true;
		protected bool _isActiveOld = true;
		protected bool _haveMenu;
		StringFormat _stringFormater;

		/// <summary>
		/// s_BackGroundBT holds the left, middle and right pieces for active captions and
		/// s_BackGroundGY those for inactive ones; they are loaded on the first construction and
		/// shared by every instance.
		/// </summary>
		static Image[] s_BackGroundBT = null;
		static Image[] s_BackGroundGY = null;
		protected Font _font;

		internal CaptionPainterBase()
		{
			if (s_BackGroundBT == null)
			{
				s_BackGroundBT = new Image[3];
				s_BackGroundBT[0] = Image.FromStream(Assembly.GetExecutingAssembly().GetManifestResourceStream("pelvavio.GUIBase.FormRes.Images.win_bar_left_BG.png"));
				s_BackGroundBT[1] = Image.FromStream(Assembly.GetExecutingAssembly().GetManifestResourceStream("pelvavio.GUIBase.FormRes.Images.win_bar_mid_BG.png"));
				s_BackGroundBT[2] = Image.FromStream(Assembly.GetExecutingAssembly().GetManifestResourceStream("pelvavio.GUIBase.FormRes.Images.win_bar_right_BG.png"));
			}
			if (s_BackGroundGY == null)
			{
				s_BackGroundGY = new Image[3];
				s_BackGroundGY[0] = Image.FromStream(Assembly.GetExecutingAssembly().GetManifestResourceStream("pelvavio.GUIBase.FormRes.Images.win_bar_left_GY.png"));
				s_BackGroundGY[1] = Image.FromStream(Assembly.GetExecutingAssembly().GetManifestResourceStream("pelvavio.GUIBase.FormRes.Images.win_bar_mid_GY.png"));
				s_BackGroundGY[2] = Image.FromStream(Assembly.GetExecutingAssembly().GetManifestResourceStream("pelvavio.GUIBase.FormRes.Images.win_bar_right_GY.png"));
			}
			// Title text stays on one line, is cut with an ellipsis when too long and is centered
			// vertically in its rectangle.
			_stringFormater = new StringFormat();
			_stringFormater.Trimming = StringTrimming.EllipsisCharacter;
			_stringFormater.FormatFlags |= StringFormatFlags.NoWrap;
			_stringFormater.LineAlignment = StringAlignment.Center;
		}

		protected int Width
		{
			get { return _width; }
		}

		/// <summary>
		/// Reading this recomputes the height and stores it in _captionHeight, which PaintCaption
		/// uses directly.
		/// </summary>
		internal int CaptionHeight
		{
			get
			{
				_captionHeight = GetCaptionHeight();
				return _captionHeight;
			}
		}

		internal abstract int GetCaptionHeight();

		protected Color TopColor
		{
			get
			{
				if (!_isActive)
					return _topColorInactive;
				else
					return _topColorActive;
			}
		}

		protected Color BottomColor
		{
			get
			{
				if (!_isActive)
					return _bottomColorInactive;
				else
					return _bottomColorActive;
			}
		}

		/// <summary>
		/// Both setters recompute the cached height so that later PaintCaption calls use a height
		/// matching the new window state or menu flag.
		/// </summary>
		internal void SetWindowState(FormWindowState windowState)
		{
			_windowState = windowState;
			_captionHeight = GetCaptionHeight();
		}

		internal void SetMenu(bool haveMenu)
		{
			_haveMenu = haveMenu;
			_captionHeight = GetCaptionHeight();
		}

		protected abstract LinearGradientBrush TopBrush
		{
			get;
		}

		protected abstract LinearGradientBrush BottomBrush
		{
			get;
		}

		protected abstract Brush TextBrush
		{
			get;
		}

		internal abstract Font Font
		{
			get;
		}

		#region Paint

		internal virtual void PaintMenu(Graphics g, Win32.RECT r, Form frm)
		{
			PaintMenuWhiteSpace(g, frm, r);
		}

		internal virtual void Paint(Graphics g, Win32.RECT r, Form frm, Rectangle iconPosition, Rectangle excludeMinimizeButton, Rectangle excludeMaximizeButton, Rectangle excludeCloseButton, bool isActive)
		{
			// _isActiveOld keeps the state from the previous paint so subclasses can tell that
			// activation changed and rebuild their brushes.
			_isActiveOld = _isActive;
			_isActive = isActive;
			_width = r.right - r.left;
			// r is in the same coordinates as the passed rectangles, so subtracting its corner
			// makes them caption-relative; e.g. a close button at x=580 in a window whose left is
			// 500 ends up at x=80.
			iconPosition.Offset(-r.left, -r.top);
			excludeMinimizeButton.Offset(-r.left, -r.top);
			excludeMaximizeButton.Offset(-r.left, -r.top);
			excludeCloseButton.Offset(-r.left, -r.top);

			PaintCaption(g, frm, excludeMinimizeButton, excludeMaximizeButton, excludeCloseButton);

			// Forms without an owner get two light lines just above the bottom of the caption,
			// inset by the frame thickness; owned forms get one dark line across the full width.
			// Both use the height just refreshed by CaptionHeight.
			if (frm.Owner == null)
			{
				int y = CaptionHeight;



				using (Pen dkBorder = new Pen(Color.FromArgb(200, 200, 200), 1))
					g.DrawLine(dkBorder, _frameThickness, y - 2, Width - _frameThickness, y - 2);
				using (Pen dkBorder = new Pen(Color.FromArgb(225, 225, 225), 1))
					g.DrawLine(dkBorder, _frameThickness, y - 1, Width - _frameThickness, y - 1);
			}
			else
			{
				int y = CaptionHeight;

				using (Pen dkBorder = new Pen(Color.FromArgb(80, 80, 80), 1))
					g.DrawLine(dkBorder, 0, y - 2, Width - 1, y - 2);
			}

			// The title ends at the leftmost visible caption button, or 4 px short of the edge
			// when none is shown; without the control box no caption button is shown.
			int titleRight = frm.ControlBox && frm.MinimizeBox ? excludeMinimizeButton.Left :
				frm.ControlBox && frm.MaximizeBox ? excludeMaximizeButton.Left :
				frm.ControlBox ? excludeCloseButton.Left :
				_width - 4;

			int titleLeft = frm.ControlBox ? iconPosition.Right + 2 : 2;

			// 20 px is reserved per extra caption image, whether it is shown or not; the text
			// height adds the VistaCaption value to the caption height.
			int controlWidth = frm.CaptionIcon.Length * 20;
			Rectangle textRect = new Rectangle(titleLeft, 0, titleRight - titleLeft - controlWidth, this.GetCaptionHeight() + _vistaCaption);

			int titleWidth = PaintFormTitle(g, frm, textRect);

			// The extra images start right after the measured title, counted from the right of the
			// icon slot, so a shorter title moves them left.
			if (frm.CaptionIcon.Length > 0)
				PaintFormTitleIcon(g, frm, titleWidth + iconPosition.X + iconPosition.Width + 2);

			if (frm.ControlBox)
				PaintProgramIcon(g, frm, iconPosition);
		}

		protected virtual void PaintCaption(Graphics g, Form frm, Rectangle excludeMinimizeButton, Rectangle excludeMaximizeButton, Rectangle excludeCloseButton)
		{
			Image[] bg = _isActive ? s_BackGroundBT : s_BackGroundGY;
			// The left piece starts at x=-1 and the right piece ends 1 px past Width; middle tiles
			// start 1 px inside the left piece. With pieces 10, 4 and 10 px wide and Width 100,
			// tiles start at 9, 13 … 89 and the right piece at 91, so they overlap and leave no
			// gap. Uses the cached _captionHeight, so that field must be set before the first
			// call.
			g.DrawImage(bg[0], -1, 0, bg[0].Width, _captionHeight);
			for (int i = bg[0].Width - 1; i < Width - bg[2].Width + 1; i += bg[1].Width)
				g.DrawImage(bg[1], i, 0, bg[1].Width, _captionHeight);
			g.DrawImage(bg[2], Width - bg[2].Width + 1, 0, bg[2].Width, _captionHeight);
		}

		protected virtual int PaintFormTitle(Graphics g, Form frm, Rectangle textRect)
		{
			g.DrawString(frm.Text, Font, TextBrush, textRect, _stringFormater);

			// The width is measured with the same font and format, within textRect.Width, so a
			// trimmed title reports the space it actually fills.
			return g.MeasureString(frm.Text, Font, textRect.Width, _stringFormater).ToSize().Width;
		}

		protected virtual void PaintFormTitleIcon(Graphics g, Form frm, int x)
		{
			for (int i = 0; i < frm.CaptionIcon.Length; i++)
			{
				Image img = frm.CaptionIcon[i];
				if (frm.CaptionIconShow[i])
				{
					// Each image is centered vertically, e.g. 16 px high in a 24 px caption gives
					// top 4; x advances even for hidden images, so each keeps its slot.
					int top = (GetCaptionHeight() - img.Height) / 2;
					g.DrawImage(img, new Rectangle(x, top, img.Width, img.Height));
				}
				x += img.Width;
			}
		}

		protected virtual void PaintProgramIcon(Graphics g, Form frm, Rectangle iconPosition)
		{
			if (frm.Icon == null)
				return;
			SmoothingMode oldMode = g.SmoothingMode;
			g.SmoothingMode = SmoothingMode.AntiAlias;

			// The slot width picks the largest of 32, 24 or 16 that fits; e.g. a 28×28 slot gives
			// 24, centered 2 px in from its left and top.
			int iconSize = iconPosition.Width >= 32 ? 32 : (iconPosition.Width >= 24 ? 24 : 16);
			Size stretchedIconSize = new Size(iconSize, iconSize);
			try
			{
				// The stretched icon is cached by size and source. It is rebuilt when the slot
				// calls for another size or the form has another icon.
				if (iconSize != _stretchedIconSize || frm.Icon != _stretchedIconSource)
				{
					if (_stretchedIcon != null)
						_stretchedIcon.Dispose();

					_stretchedIcon = new Icon(frm.Icon, stretchedIconSize);
					_stretchedIconSize = iconSize;
					_stretchedIconSource = frm.Icon;
				}

				Point stretchedIconPoint = new Point(iconPosition.X + (iconPosition.Width - iconSize) / 2, iconPosition.Y + (iconPosition.Height - iconSize) / 2);
				g.DrawIconUnstretched(_stretchedIcon, new Rectangle(stretchedIconPoint, stretchedIconSize));
			}
			catch { /* an interop call could occur in the middle of painting and cause us to crash.  just catch and continue */ }
			// Restored outside the try, so a failed draw still leaves the previous smoothing mode.
			g.SmoothingMode = oldMode;
		}

		protected virtual void PaintMenuWhiteSpace(Graphics g, Form frm, Win32.RECT r)
		{
			if (frm.Menu != null)
			{
				// The menu region is moved to caption-local coordinates and its bounding box gives
				// the menu height. The band under the caption, between the frame borders and one
				// row taller than the menu, minus the menu region itself, is filled with the light
				// background.
				int W = r.right - r.left;
				IntPtr menuRgn = frm.GetMenuRegion();
				Win32.RECT rr = new Win32.RECT();
				Win32.GDI.OffsetRgn(menuRgn, -r.left, -r.top);
				Win32.GDI.GetRgnBox(menuRgn, ref rr);
				int menu_height = rr.bottom - rr.top;
				int border = frm.FrameThickness;
				Region menu_rgn = Region.FromHrgn(menuRgn);
				Region R = new Region(new Rectangle(border, this.CaptionHeight, W - 2 * border, menu_height + 1));
				R.Exclude(menu_rgn);

				using (SolidBrush BackBrush = new SolidBrush(ColorCollection.LightBackGround))
					g.FillRegion(BackBrush, R);

				// The managed Regions are disposed first, then the native menu region is deleted.
				R.Dispose();
				menu_rgn.Dispose();
				Win32.GDI.DeleteObject(menuRgn);
			}
		}

		internal static void PaintSystemButton(Graphics g, Image button, Rectangle position)
		{
			g.DrawImage(button, position);
		}

		/// <summary>
		/// Extra height added to the title text rectangle in Paint; FrameThickness below insets the
		/// separator lines of forms without an owner.
		/// </summary>
		internal int VistaCaption
		{
			set { _vistaCaption = value; }
		}

		internal int FrameThickness
		{
			set { _frameThickness = value; }
		}

		#endregion
	}
}
