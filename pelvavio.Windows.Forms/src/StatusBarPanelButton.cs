using System;
using System.Windows.Forms;

namespace pelvavio.Windows.Forms
{
	/// <summary>
	/// Status bar panel that acts as a button: sunken while pressed, raised otherwise, and Click
	/// when the mouse goes up on it after going down on it. StatusBar hands on the mouse events.
	/// </summary>
	public class StatusBarPanelButton : StatusBarPanel
	{
		private bool _mouseDown;

		public event EventHandler Click;

		public StatusBarPanelButton()
		{
			BorderStyle = StatusBarPanelBorderStyle.Raised;
		}

		public void OnMouseDown(StatusBar sender, MouseEventArgs e)
		{
			_mouseDown = true;
			BorderStyle = StatusBarPanelBorderStyle.Sunken;
			sender.Invalidate();
		}

		public void OnMouseUp(StatusBar sender, MouseEventArgs e)
		{
			bool wasDown = _mouseDown;
			ResetMouseDown();
			sender.Invalidate();
			if (wasDown && Click != null)
				Click(this, EventArgs.Empty);
		}

		/// <summary>
		/// A button held down looks pressed again when the mouse comes back onto it.
		/// </summary>
		public void OnMouseEnter(StatusBar sender, EventArgs e)
		{
			if (_mouseDown && BorderStyle != StatusBarPanelBorderStyle.Sunken)
			{
				BorderStyle = StatusBarPanelBorderStyle.Sunken;
				sender.Invalidate();
			}
		}

		public void OnMouseLeave(StatusBar sender, EventArgs e)
		{
			if (BorderStyle != StatusBarPanelBorderStyle.Raised)
			{
				BorderStyle = StatusBarPanelBorderStyle.Raised;
				sender.Invalidate();
			}
		}

		/// <summary>
		/// Drops a press that was released elsewhere.
		/// </summary>
		public void ResetMouseDown()
		{
			_mouseDown = false;
			BorderStyle = StatusBarPanelBorderStyle.Raised;
		}
	}
}
