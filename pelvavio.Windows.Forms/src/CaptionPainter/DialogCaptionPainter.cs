/*
 * Paints a dialog-style caption by giving the base painter gradient brushes, a text brush and a
 * bold font that depend on whether the window is active. The caption height comes from system
 * metrics, and a change in it marks the static brushes as stale. The brush getters then dispose
 * and rebuild them before returning one.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace pelvavio.Windows.Forms.CaptionPainter
{
	internal class DialogCaptionPainter : CaptionPainterBase
	{
		private static LinearGradientBrush _topBrushActive = null;
		private static LinearGradientBrush _topBrushInactive = null;
		private static LinearGradientBrush _bottomBrushActive = null;
		private static LinearGradientBrush _bottomBrushInactive = null;
		/// <summary>
		/// Int32.MinValue means no height has been measured yet, so the first measurement is not
		/// counted as a change.
		/// </summary>
		private int oldCaptionHeight = Int32.MinValue;
		/// <summary>
		/// Starts true so the first brush request builds the brushes.
		/// </summary>
		private bool _captionHeightChanged = true;

		internal DialogCaptionPainter()
		{
			_font = new Font("Arial", 10f, FontStyle.Bold);
		}

		internal override int GetCaptionHeight()
		{
			int borderHeight = SystemInformation.FrameBorderSize.Height;
			int result = SystemInformation.CaptionHeight + borderHeight;

			if (oldCaptionHeight != Int32.MinValue && oldCaptionHeight != result)
			{
				_captionHeightChanged = true;
			}
			oldCaptionHeight = result;
			return result;
		}
		
		private void UpdateBrushes()
		{
			if (_captionHeightChanged)
			{
				_topBrushActive?.Dispose();
				_topBrushInactive?.Dispose();
				_bottomBrushActive?.Dispose();
				_bottomBrushInactive?.Dispose();
				// The top band fills all but the last 10 pixels, and the bottom band repeats the
				// gradient with its colors reversed. For example, a height of 30 gives top rows
				// 0–19 and bottom rows 20–29.
				var r = new Rectangle(0, 0, 128, CaptionHeight - 10);
			
				_topBrushActive = new LinearGradientBrush(r, _topColorActive, _bottomColorActive, LinearGradientMode.Vertical);
				_topBrushInactive = new LinearGradientBrush(r, _topColorInactive, _bottomColorInactive, LinearGradientMode.Vertical);
				r = new Rectangle(0, CaptionHeight - 10, 128, 10);
				
				_bottomBrushActive = new LinearGradientBrush(r, _bottomColorActive, _topColorActive, LinearGradientMode.Vertical);
				_bottomBrushInactive = new LinearGradientBrush(r, _bottomColorInactive, _topColorInactive, LinearGradientMode.Vertical);

				_captionHeightChanged = false;
			}
		}
		
		protected override LinearGradientBrush TopBrush
		{
			get 
			{
				UpdateBrushes();
				if (!_isActive)
				{
					return _topBrushInactive;
				}
				return _topBrushActive;
			}
		}

		protected override LinearGradientBrush BottomBrush
		{
			get 
			{
				UpdateBrushes();
				if (!_isActive)
				{
					return _bottomBrushInactive;
				}
				return _bottomBrushActive;
			}
		}

		protected override Brush TextBrush
		{
			get
			{
				// Active captions get black text and inactive ones gray.
				if (_isActive)
				{
					return Brushes.Black;
				}
				return Brushes.Gray;
			}
		}

		internal override Font Font
		{
			get { return _font; }
		}
	}
}
