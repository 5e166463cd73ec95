namespace pelvavio.Base
{
	/// <summary>
	/// Embossed look of text and frames. DownDark is Sunken (dark on top and left) and UpLight is
	/// Raised, under other names.
	/// </summary>
	public enum EmbossStyles
	{
		NotEmbossed = 0,
		Sunken = 1,
		Raised = 2,
		DownDark = Sunken,
		UpLight = Raised
	}
}
