using System;
using System.Windows.Forms;

namespace pelvavio.Windows.Forms
{
	/// <summary>
	/// Base of VScrollBar and HScrollBar: a value between Minimum and Maximum, two 16 pixel step
	/// buttons at the ends and a thumb between them that can be dragged. A press on the track
	/// beside the thumb pages by LargeChange. The subclasses create the buttons and paint.
	/// </summary>
	public class BasicScrollBar : Control
	{
		private const int ButtonLength = 16;
		private const int MinThumbSize = 16;

		private int _minimum = 0;
		private int _maximum = 100;
		private int _value = 0;
		private int _smallChange = 1;
		private int _largeChange = 10;
		private int _length;
		private ScrollOrientation _orientation = ScrollOrientation.VerticalScroll;
		private Button _decrementButton;
		private Button _incrementButton;
		private readonly Timer _repeatTimer = new Timer();
		private int _repeatStep;
		private bool _dragging;
		private int _dragOffset;

		public event EventHandler ValueChanged;

		public BasicScrollBar()
		{
			SetStyle(ControlStyles.UserPaint | ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer, true);
			_repeatTimer.Tick += new EventHandler(RepeatTimerTick);
		}

		public int Minimum
		{
			get { return _minimum; }
			set
			{
				_minimum = value;
				if (_maximum < value)
					_maximum = value;
				Value = _value;
				Invalidate();
			}
		}

		public int Maximum
		{
			get { return _maximum; }
			set
			{
				_maximum = value;
				if (_minimum > value)
					_minimum = value;
				Value = _value;
				Invalidate();
			}
		}

		/// <summary>
		/// Kept within Minimum and Maximum; a change raises ValueChanged.
		/// </summary>
		public int Value
		{
			get { return _value; }
			set
			{
				int v = Math.Max(_minimum, Math.Min(_maximum, value));
				if (v == _value)
					return;
				_value = v;
				Invalidate();
				OnValueChanged(EventArgs.Empty);
			}
		}

		public int SmallChange
		{
			get { return _smallChange; }
			set { _smallChange = value; }
		}

		public int LargeChange
		{
			get { return _largeChange; }
			set
			{
				_largeChange = value;
				Invalidate();
			}
		}

		/// <summary>
		/// Length of the bar in pixels, buttons included.
		/// </summary>
		public int Length
		{
			get { return _length; }
			set
			{
				_length = value;
				Invalidate();
			}
		}

		public ScrollOrientation ScrollOrientation
		{
			get { return _orientation; }
			set { _orientation = value; }
		}

		protected Button DecrementButton
		{
			get { return _decrementButton; }
			set { _decrementButton = value; }
		}

		protected Button IncrementButton
		{
			get { return _incrementButton; }
			set { _incrementButton = value; }
		}

		/// <summary>
		/// Pixels between the two buttons.
		/// </summary>
		private int Track
		{
			get { return Math.Max(0, _length - 2 * ButtonLength); }
		}

		/// <summary>
		/// Thumb length in pixels: LargeChange against the range plus LargeChange, at least 16
		/// and at most the track.
		/// </summary>
		public float ThumbSize
		{
			get
			{
				int range = _maximum - _minimum;
				float size = Track;
				if (range + _largeChange > 0)
					size = (float)Track * _largeChange / (range + _largeChange);
				return Math.Min(Track, Math.Max(MinThumbSize, size));
			}
		}

		/// <summary>
		/// Start of the thumb in pixels from the bar's start: right after the first button at
		/// Minimum, ending at the second button at Maximum.
		/// </summary>
		public float ThumbPosition
		{
			get
			{
				int range = _maximum - _minimum;
				if (range <= 0)
					return ButtonLength;
				return ButtonLength + (Track - ThumbSize) * (_value - _minimum) / range;
			}
		}

		protected virtual void OnValueChanged(EventArgs e)
		{
			if (ValueChanged != null)
				ValueChanged(this, e);
		}

		protected void DecrementMouseDown(object sender, MouseEventArgs e)
		{
			StartRepeat(-_smallChange);
		}

		protected void DecrementMouseUp(object sender, MouseEventArgs e)
		{
			_repeatTimer.Stop();
		}

		protected void IncrementMouseDown(object sender, MouseEventArgs e)
		{
			StartRepeat(_smallChange);
		}

		protected void IncrementMouseUp(object sender, MouseEventArgs e)
		{
			_repeatTimer.Stop();
		}

		/// <summary>
		/// Steps once at once, then repeats while the button or track is held.
		/// </summary>
		private void StartRepeat(int step)
		{
			_repeatStep = step;
			Value = _value + step;
			_repeatTimer.Interval = 400;
			_repeatTimer.Start();
		}

		private void RepeatTimerTick(object sender, EventArgs e)
		{
			_repeatTimer.Interval = 50;
			Value = _value + _repeatStep;
		}

		private int PositionOf(MouseEventArgs e)
		{
			return _orientation == ScrollOrientation.VerticalScroll ? e.Y : e.X;
		}

		protected override void OnMouseDown(MouseEventArgs e)
		{
			base.OnMouseDown(e);
			if (e.Button != MouseButtons.Left)
				return;
			int pos = PositionOf(e);
			float thumbStart = ThumbPosition;
			if (pos < thumbStart)
				StartRepeat(-_largeChange);
			else if (pos >= thumbStart + ThumbSize)
				StartRepeat(_largeChange);
			else
			{
				_dragging = true;
				_dragOffset = pos - (int)thumbStart;
			}
		}

		protected override void OnMouseMove(MouseEventArgs e)
		{
			base.OnMouseMove(e);
			float free = Track - ThumbSize;
			if (!_dragging || free <= 0)
				return;
			float offset = PositionOf(e) - _dragOffset - ButtonLength;
			Value = _minimum + (int)Math.Round(offset * (_maximum - _minimum) / free);
		}

		protected override void OnMouseUp(MouseEventArgs e)
		{
			base.OnMouseUp(e);
			_dragging = false;
			_repeatTimer.Stop();
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing)
				_repeatTimer.Dispose();
			base.Dispose(disposing);
		}
	}
}
