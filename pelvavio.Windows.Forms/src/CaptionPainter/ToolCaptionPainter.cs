/*
 * Caption painter for tool windows: a bold Arial 8 font, black or gray text by activation, a
 * height taken from the system tool-window caption height, and a pair of cached gradient brushes
 * between the active or inactive colors.
 */
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Drawing2D;

namespace pelvavio.Windows.Forms.CaptionPainter
{
	class ToolCaptionPainter : CaptionPainterBase
	{
		LinearGradientBrush _topBrush;
		LinearGradientBrush _bottomBrush;
		/// <summary>
		/// Width the brushes were built for; -1 forces a build on first use. It is separate from
		/// the base class width.
		/// </summary>
		int _width = -1;

		internal ToolCaptionPainter()
		{
			_font = new Font("Arial", 8, FontStyle.Bold);
		}

		internal override int GetCaptionHeight()
		{
			return SystemInformation.ToolWindowCaptionHeight + SystemInformation.FrameBorderSize.Height + 2;
		}

		protected override LinearGradientBrush TopBrush
		{
			get
			{
				// Both getters rebuild both brushes, so whichever is read first after a width or
				// activation change refreshes the pair. The top brush spans all but the bottom 10
				// px, and the bottom brush spans 10 px with the colors reversed.
				if (_width != Width || _isActive != _isActiveOld)
				{
					if (_topBrush != null)
						_topBrush.Dispose();
					if (_bottomBrush != null)
						_bottomBrush.Dispose();

					_width = Width;

					Rectangle R = new Rectangle(0, 0, Width, CaptionHeight - 10);

					_topBrush = new LinearGradientBrush(R, TopColor, BottomColor, 90f);

					R = new Rectangle(0, 0, Width, 10);

					_bottomBrush = new LinearGradientBrush(R, BottomColor, TopColor, 90f);
				}
				return _topBrush;
			}
		}

		protected override LinearGradientBrush BottomBrush
		{
			get
			{
				if (_width != Width || _isActive != _isActiveOld)
				{
					if (_topBrush != null)
						_topBrush.Dispose();
					if (_bottomBrush != null)
						_bottomBrush.Dispose();

					_width = Width;

					Rectangle R = new Rectangle(0, 0, Width, CaptionHeight - 10);

					_topBrush = new LinearGradientBrush(R, TopColor, BottomColor, 90f);

					R = new Rectangle(0, 0, Width, 10);

					_bottomBrush = new LinearGradientBrush(R, BottomColor, TopColor, 90f);
				}
				return _bottomBrush;
			}
		}

		protected override Brush TextBrush
		{
			get
			{
				if (_isActive)
					return Brushes.Black;
				else
					return Brushes.Gray;
			}
		}

		internal override Font Font
		{
			get { return _font; }
		}
	}
}
