using System.Windows.Forms;
using pelvavio.GUIBase.Helper;
using ImagesCPP;

namespace pelvavio.GUIBase.Controls {
	/// <summary>
	/// Immutable value pairing an id and a title with a ListPage. Empty is the default struct, and
	/// IsEmpty tests only the id and the page, not the title.
	/// </summary>
	public struct ListPageContent {
		private string _id;
		private string _title;
		private ListPage _page;

		public ListPageContent(string id, string title, ListPage page) {
			_id = id;
			_title = title;
			_page = page;
		}

		public string Title { get { return _title; } }

		public string Id { get { return _id; } }

		public ListPage Page { get { return _page; } }

		public static ListPageContent Empty { get { return new ListPageContent(); } }

		public bool IsEmpty { get { return _id == null && _page == null; } }
	}
}
