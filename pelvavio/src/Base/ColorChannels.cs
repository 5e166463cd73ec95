/*
 * Enumerates selectable color channels with fixed integer values zero through five.
 */
namespace pelvavio.Base
{
	public enum ColorChannels
	{
		all = 0,
		red = 1,
		green = 2,
		blue = 3,
		luminance = 4,
		cep2 = 5
	}
}
