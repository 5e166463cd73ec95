namespace pelvavio.GUIBase.Helper {
	/// <summary>
	/// Translation and number formatting of the running program. A program sets Instance before
	/// using the controls; setting it to null selects a quiet fallback.
	/// </summary>
	public abstract class Language {
		private static Language _instance;

		/// <summary>
		/// The language that was set. While none was set, a fallback that warns once; after null
		/// was set, a fallback that does not warn.
		/// </summary>
		public static Language Instance {
			get {
				if(_instance == null) {
					_instance = new DummyLanguage(true);
				}
				return _instance;
			}
			set {
				_instance = value ?? new DummyLanguage(false);
			}
		}

		/// <summary>
		/// Text for an id such as "@Application.Generic.OK".
		/// </summary>
		public abstract string getStringForId(string id);

		public abstract double StringToDoubleCurrentCulture(string val);

		public abstract string DoubleToStringCurrentCulture(double val, string accuracy);

		public abstract bool IsAsianLanguage { get; }

		public abstract string NumberDecimalSeparator { get; }
	}
}
