using System.Windows.Forms;

namespace pelvavio.Windows.Forms
{
	/// <summary>
	/// A text control that takes over the editing meaning of keys registered as shortcuts.
	/// </summary>
	public interface IShortCutReceiver
	{
		Keys LastKey { get; set; }

		/// <summary>
		/// Position of the caret within its line.
		/// </summary>
		int CaretPosition { get; set; }

		void ShortCutKeyPressed(char ch);
	}
}
