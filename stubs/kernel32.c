/*
 * Stand-in for kernel32.dll's SetErrorMode. There are no system error boxes here; the mode is
 * only kept, and the call returns the mode set before.
 */
static unsigned error_mode;

unsigned SetErrorMode(unsigned mode)
{
	unsigned previous = error_mode;
	error_mode = mode;
	return previous;
}
