/*
 * Stand-in for gdi32.dll's GetDeviceCaps, which libgdiplus (Mono's gdi32) does not have.
 * The screen here has 96 dots per inch.
 */
#define LOGPIXELSX 88
#define LOGPIXELSY 90

int GetDeviceCaps(void *hdc, int index)
{
	if (index == LOGPIXELSX || index == LOGPIXELSY)
		return 96;
	return 0;
}
