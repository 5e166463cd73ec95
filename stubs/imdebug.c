/*
 * Stand-in for Imdebug.dll, the image debugging viewer. There is no viewer here: the line the
 * format makes of the width and height goes to standard error.
 */
#include <stdio.h>

int imdebug(const char *format, int width, int height, void *pixels)
{
	fprintf(stderr, format, width, height, pixels);
	fputc('\n', stderr);
	return 1;
}
