/*
 * Stand-in for user32.dll, the Windows window manager, which Mono on Linux lacks.
 * Only the functions pelvavio calls. There are no native windows here: geometry is
 * unknown, messages find no receiver and no CBT hook is ever called.
 * GetWindowDC hands back a GDI+ graphics on a scratch bitmap, the form of a device
 * context under Mono, so that what the controls paint in the non-client area lands there.
 */
#include <stdint.h>
#include <stdlib.h>
#include <string.h>

typedef struct { int left, top, right, bottom; } RECT;
typedef struct { int x, y; } POINT;
typedef uint16_t WCHAR;

/* libgdiplus */
extern int GdiplusStartup(uintptr_t *token, const void *input, void *output);
extern int GdipCreateBitmapFromScan0(int width, int height, int stride, int format, void *scan0, void **bitmap);
extern int GdipGetImageGraphicsContext(void *image, void **graphics);
extern int GdipGetDC(void *graphics, void **hdc);
extern int GdipReleaseDC(void *graphics, void *hdc);
extern int GdipDeleteGraphics(void *graphics);
extern int GdipDisposeImage(void *image);

#define PixelFormat32bppARGB 0x26200A
#define SCRATCH_SIZE 512

/* One entry for each device context handed out and not yet released. */
struct dc {
	void *hdc;
	void *graphics;
	void *bitmap;
	struct dc *next;
};

static struct dc *dcs;
static int gdiplus_started;

void *FindWindow(const WCHAR *cls, const WCHAR *title)
{
	return NULL;
}

void *GetWindowDC(void *hwnd)
{
	struct dc *d;
	if (!gdiplus_started) {
		struct { uint32_t version; void *callback; int suppressThread; int suppressCodecs; } input = { 1, NULL, 0, 0 };
		uintptr_t token;
		if (GdiplusStartup(&token, &input, NULL) != 0)
			return NULL;
		gdiplus_started = 1;
	}
	d = calloc(1, sizeof *d);
	if (!d)
		return NULL;
	if (GdipCreateBitmapFromScan0(SCRATCH_SIZE, SCRATCH_SIZE, 0, PixelFormat32bppARGB, NULL, &d->bitmap) != 0
	    || GdipGetImageGraphicsContext(d->bitmap, &d->graphics) != 0
	    || GdipGetDC(d->graphics, &d->hdc) != 0) {
		if (d->graphics)
			GdipDeleteGraphics(d->graphics);
		if (d->bitmap)
			GdipDisposeImage(d->bitmap);
		free(d);
		return NULL;
	}
	d->next = dcs;
	dcs = d;
	return d->hdc;
}

int ReleaseDC(void *hwnd, void *hdc)
{
	struct dc **p;
	for (p = &dcs; *p; p = &(*p)->next) {
		if ((*p)->hdc == hdc) {
			struct dc *d = *p;
			*p = d->next;
			GdipReleaseDC(d->graphics, d->hdc);
			GdipDeleteGraphics(d->graphics);
			GdipDisposeImage(d->bitmap);
			free(d);
			return 1;
		}
	}
	return 0;
}

int GetWindowRect(void *hwnd, RECT *rect)
{
	memset(rect, 0, sizeof *rect);
	return 0;
}

int GetClientRect(void *hwnd, RECT *rect)
{
	memset(rect, 0, sizeof *rect);
	return 0;
}

int SetWindowPos(void *hwnd, void *after, int x, int y, int cx, int cy, unsigned flags)
{
	return 1;
}

int MoveWindow(void *hwnd, int x, int y, int width, int height, int repaint)
{
	return 1;
}

int ScreenToClient(void *hwnd, POINT *point)
{
	return 1;
}

int ReleaseCapture(void)
{
	return 1;
}

intptr_t SendMessage(void *hwnd, int msg, intptr_t wparam, intptr_t lparam)
{
	return 0;
}

void *GetDlgItem(void *dialog, int id)
{
	return NULL;
}

void *CreateWindowEx(int exStyle, const WCHAR *cls, const WCHAR *title, int style, int x, int y,
	int width, int height, void *parent, void *menu, void *instance, void *param)
{
	return NULL;
}

unsigned PeekMessage(void *msg, void *hwnd, unsigned filterMin, unsigned filterMax, unsigned remove)
{
	return 0;
}

/* Hooks are accepted and never called. */
static intptr_t next_hook;

void *SetWindowsHookEx(int id, void *proc, void *module, int thread)
{
	return (void *)++next_hook;
}

int UnhookWindowsHookEx(void *hook)
{
	return 1;
}

intptr_t CallNextHookEx(void *hook, int code, intptr_t wparam, intptr_t lparam)
{
	return 0;
}

int GetWindowText(void *hwnd, WCHAR *text, int max)
{
	if (max > 0)
		text[0] = 0;
	return 0;
}

int GetClassName(void *hwnd, WCHAR *name, int max)
{
	if (max > 0)
		name[0] = 0;
	return 0;
}

int GetWindowLong(void *hwnd, int index)
{
	return 0;
}
