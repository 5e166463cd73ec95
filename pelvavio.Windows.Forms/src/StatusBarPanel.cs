namespace pelvavio.Windows.Forms
{
	/// <summary>
	/// Status bar panel that StatusBar paints no wider than MaxWidth.
	/// </summary>
	public class StatusBarPanel : System.Windows.Forms.StatusBarPanel
	{
		private int _maxWidth = int.MaxValue;
		private int _currentWidth;
		private bool _enabled = true;

		/// <summary>
		/// Widest the panel is painted; no limit unless set.
		/// </summary>
		public int MaxWidth
		{
			get { return _maxWidth; }
			set { _maxWidth = value; }
		}

		/// <summary>
		/// Width StatusBar last painted the panel with.
		/// </summary>
		public int CurrentWidth
		{
			get { return _currentWidth; }
			set { _currentWidth = value; }
		}

		/// <summary>
		/// A disabled panel's text is painted light.
		/// </summary>
		public bool Enabled
		{
			get { return _enabled; }
			set { _enabled = value; }
		}
	}
}
