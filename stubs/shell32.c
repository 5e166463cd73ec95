/*
 * Stand-in for shell32.dll's file operations. There is no recycle bin here: FO_DELETE moves
 * each file into the user's trash folder, $XDG_DATA_HOME/Trash/files or
 * ~/.local/share/Trash/files. Other operations are not supported.
 */
#include <errno.h>
#include <stdint.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <sys/stat.h>
#include <unistd.h>

#define FO_DELETE 3

typedef uint16_t WCHAR;

typedef struct {
	void *hwnd;
	unsigned wFunc;
	const WCHAR *pFrom;
	const WCHAR *pTo;
	unsigned short fFlags;
	int fAnyOperationsAborted;
	void *hNameMappings;
	const WCHAR *lpszProgressTitle;
} SHFILEOPSTRUCT;

/* Converts one UTF-16 name to UTF-8; returns the position after its terminating zero. */
static const WCHAR *to_utf8(const WCHAR *in, char *out, size_t size)
{
	size_t n = 0;
	while (*in) {
		uint32_t c = *in++;
		if (c >= 0xD800 && c < 0xDC00 && *in >= 0xDC00 && *in < 0xE000)
			c = 0x10000 + ((c - 0xD800) << 10) + (*in++ - 0xDC00);
		if (n + 4 >= size)
			continue;
		if (c < 0x80) {
			out[n++] = (char)c;
		} else if (c < 0x800) {
			out[n++] = (char)(0xC0 | c >> 6);
			out[n++] = (char)(0x80 | (c & 0x3F));
		} else if (c < 0x10000) {
			out[n++] = (char)(0xE0 | c >> 12);
			out[n++] = (char)(0x80 | (c >> 6 & 0x3F));
			out[n++] = (char)(0x80 | (c & 0x3F));
		} else {
			out[n++] = (char)(0xF0 | c >> 18);
			out[n++] = (char)(0x80 | (c >> 12 & 0x3F));
			out[n++] = (char)(0x80 | (c >> 6 & 0x3F));
			out[n++] = (char)(0x80 | (c & 0x3F));
		}
	}
	out[n] = 0;
	return in + 1;
}

static int make_dirs(char *path)
{
	char *p;
	for (p = path + 1; *p; p++) {
		if (*p == '/') {
			*p = 0;
			if (mkdir(path, 0700) != 0 && errno != EEXIST)
				return -1;
			*p = '/';
		}
	}
	return mkdir(path, 0700) == 0 || errno == EEXIST ? 0 : -1;
}

static int copy_file(const char *from, const char *to)
{
	char buf[65536];
	size_t n;
	int ok = 1;
	FILE *in = fopen(from, "rb");
	FILE *out;
	if (!in)
		return -1;
	out = fopen(to, "wb");
	if (!out) {
		fclose(in);
		return -1;
	}
	while ((n = fread(buf, 1, sizeof buf, in)) > 0)
		if (fwrite(buf, 1, n, out) != n)
			ok = 0;
	if (ferror(in))
		ok = 0;
	fclose(in);
	if (fclose(out) != 0)
		ok = 0;
	return ok ? 0 : -1;
}

/* Moves one file into the trash folder under a name not yet taken there. */
static int move_to_trash(const char *file, const char *trash)
{
	char target[4096];
	const char *base = strrchr(file, '/');
	int i;
	base = base ? base + 1 : file;
	snprintf(target, sizeof target, "%s/%s", trash, base);
	for (i = 2; access(target, F_OK) == 0; i++)
		snprintf(target, sizeof target, "%s/%s.%d", trash, base, i);
	if (rename(file, target) == 0)
		return 0;
	if (errno != EXDEV || copy_file(file, target) != 0)
		return -1;
	return unlink(file);
}

int SHFileOperation(SHFILEOPSTRUCT *op)
{
	char trash[4096], file[4096];
	const char *data = getenv("XDG_DATA_HOME");
	const WCHAR *p;
	int failed = 0;

	if (op->wFunc != FO_DELETE || !op->pFrom)
		return 1;
	if (data && *data)
		snprintf(trash, sizeof trash, "%s/Trash/files", data);
	else if (getenv("HOME"))
		snprintf(trash, sizeof trash, "%s/.local/share/Trash/files", getenv("HOME"));
	else
		return 1;
	if (make_dirs(trash) != 0)
		return 1;
	for (p = op->pFrom; *p; ) {
		p = to_utf8(p, file, sizeof file);
		if (move_to_trash(file, trash) != 0)
			failed = 1;
	}
	return failed;
}

void SHChangeNotify(unsigned event, unsigned flags, void *item1, void *item2)
{
}
