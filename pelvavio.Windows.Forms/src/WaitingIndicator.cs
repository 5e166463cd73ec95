/*
 * Shows a 24x24 waiting icon. It shows a still image when idle and cycles through eight frames
 * every 100 ms while spinning. The timer's Enabled flag is the spinning state, and OnPaint uses it
 * to choose between the frame at _activeIndex and the inactive image. ActivateSpinning can be set
 * from any thread because it marshals the change to the UI thread.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using ImagesCPP;
using pelvavio.GUIBase.Helper;

namespace pelvavio.Windows.Forms
{
	public class WaitingIndicator : UserControl {
		private Image _inactiveImage;
		private Image[] _activeImages;
		private int _activeIndex;
		private Timer _refreshTimer;
		private Rectangle _drawingRect;
		/// <summary>
		/// DateTime ticks of the last toggle that advanced a frame at once.
		/// </summary>
		private long _lastChanged;

		public WaitingIndicator() {
			SetStyle(ControlStyles.SupportsTransparentBackColor |
				ControlStyles.AllPaintingInWmPaint |
				ControlStyles.OptimizedDoubleBuffer, true);
			BackColor = Color.Transparent;
			_activeImages = new Image[] {
				ImageContainer.Instance[ImageEnum.WaitingControl_Active0],
				ImageContainer.Instance[ImageEnum.WaitingControl_Active1],
				ImageContainer.Instance[ImageEnum.WaitingControl_Active2],
				ImageContainer.Instance[ImageEnum.WaitingControl_Active3],
				ImageContainer.Instance[ImageEnum.WaitingControl_Active4],
				ImageContainer.Instance[ImageEnum.WaitingControl_Active5],
				ImageContainer.Instance[ImageEnum.WaitingControl_Active6],
				ImageContainer.Instance[ImageEnum.WaitingControl_Active7]};
			_inactiveImage = ImageContainer.Instance[ImageEnum.WaitingControl_Inactive];
			_refreshTimer = new Timer();
			_refreshTimer.Interval = 100;
			_refreshTimer.Tick += new EventHandler(_refreshTimer_Tick);
			// All images are drawn into this fixed 24x24 rectangle at the origin.
			_drawingRect = new Rectangle(Point.Empty, this.DefaultMinimumSize);
		}

		private delegate void ActivateTimerDelegate();

		private void _refreshTimer_Tick(object sender, EventArgs e) {
			_activeIndex++;
			// Keeps the index in 0..7, wrapping after the last frame.
			if(_activeIndex == _activeImages.Length)
				_activeIndex = 0;
			Refresh();
		}

		public bool ActivateSpinning {
			get { return _refreshTimer.Enabled; }
			set {
				// Runs on the UI thread; from another thread BeginInvoke queues it and the setter
				// returns without waiting.
				ActivateTimerDelegate td = delegate() {
					if(_refreshTimer.Enabled == value)
						return;
					_refreshTimer.Enabled = value;
					long now = DateTime.Now.Ticks;
					// 1,000,000 ticks is 100 ms. A toggle within 100 ms of the last advancing one
					// only repaints, and any later toggle advances a frame immediately and
					// restamps the time.
					if(now - _lastChanged < 1000000) {
						Refresh();
						return;
					}
					_refreshTimer_Tick(_refreshTimer, EventArgs.Empty);
					_lastChanged = now;
				};
				if(InvokeRequired)
					BeginInvoke(td);
				else
					td();
			}
		}

		protected override void Dispose(bool disposing) {
			// The timer stops with the control, so it keeps neither ticking nor the control alive.
			if(disposing)
				_refreshTimer.Dispose();
			base.Dispose(disposing);
		}

		protected override Size DefaultMinimumSize {
			get { return new Size(24, 24); }
		}

		protected override Size DefaultSize {
			get { return this.DefaultMinimumSize; }
		}

		protected override Size DefaultMaximumSize {
			get { return this.DefaultMinimumSize; }
		}

		protected override void OnPaint(PaintEventArgs e) {
			Image image;
			if(_refreshTimer.Enabled)
				image = _activeImages[_activeIndex];
			else
				image = _inactiveImage;
			e.Graphics.DrawImage(image, _drawingRect);
		}
	}
}
