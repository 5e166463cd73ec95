using System;

namespace pelvavio.Windows.Forms
{
	/// <summary>
	/// A control that Tooltip.setTooltip can show a tooltip for.
	/// </summary>
	public interface ITooltip
	{
		/// <summary>
		/// Text of the tooltip; null or empty shows none.
		/// </summary>
		string TooltipText { get; }

		/// <summary>
		/// Window that owns the tooltip.
		/// </summary>
		IntPtr WindowHandle { get; }
	}
}
