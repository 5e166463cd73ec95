/*
 * Carries one string argument, set once at construction and only readable afterwards through
 * Arguments.
 */
namespace pelvavio.Windows.Forms
{
	public class DataExchangeEventArgs
	{
		#region fields
		private string _args;
		#endregion

		#region constructors
		public DataExchangeEventArgs(string args)
		{
			this._args = args;
		}
		#endregion

		#region properties
		public string Arguments
		{
			get { return _args; }
		}
		#endregion
	}
}
