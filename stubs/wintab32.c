/*
 * Stand-in for wintab32.dll, the tablet driver: one tablet with one pen. Mono reaches the
 * ordinal entry points ("#20" ...) through the dllentry lines of pelvavio.dll.config.
 * Pen movement comes from the device; here wintab_queue_packet, called only by tests and
 * tries, puts a packet into the queue of the context opened last, and wintab_set_device_name
 * names the device; an empty name is a machine with no tablet attached.
 */
#include <stdint.h>
#include <stdlib.h>
#include <string.h>

#define WTI_DEFSYSCTX 4
#define WTI_DEVICES 100
#define DVC_NAME 1
#define DVC_ORIENTATION 17
#define WT_DEFBASE 0x7FF0
#define CXO_SYSTEM 0x0001
#define QUEUE_SIZE 32

/* The packet layout the caller asks for: serial, cursor, buttons, x, y, pressure. */
typedef struct {
	uint32_t serial;
	uint32_t cursor;
	uint32_t buttons;
	int32_t x;
	int32_t y;
	uint32_t pressure;
} PACKET;

typedef struct {
	char lcName[40];
	uint32_t lcOptions, lcStatus, lcLocks, lcMsgBase, lcDevice, lcPktRate, lcPktData, lcPktMode,
		lcMoveMask, lcBtnDnMask, lcBtnUpMask;
	int32_t lcInOrgX, lcInOrgY, lcInOrgZ, lcInExtX, lcInExtY, lcInExtZ,
		lcOutOrgX, lcOutOrgY, lcOutOrgZ, lcOutExtX, lcOutExtY, lcOutExtZ;
	uint32_t lcSensX, lcSensY, lcSensZ, lcSysMode;
	int32_t lcSysOrgX, lcSysOrgY, lcSysExtX, lcSysExtY;
	uint32_t lcSysSensX, lcSysSensY;
} LOGCONTEXT;

typedef struct {
	LOGCONTEXT lc;
	int enabled;
	PACKET queue[QUEUE_SIZE];
	int count;
} CONTEXT;

static char device_name[512] = "Stand-in tablet";
static CONTEXT *last_opened;

static void default_context(LOGCONTEXT *lc)
{
	memset(lc, 0, sizeof *lc);
	strncpy(lc->lcName, device_name, sizeof lc->lcName - 1);
	lc->lcOptions = CXO_SYSTEM;
	lc->lcMsgBase = WT_DEFBASE;
	lc->lcPktRate = 100;
	lc->lcBtnDnMask = lc->lcBtnUpMask = 0xFFFFFFFF;
	lc->lcInExtX = lc->lcOutExtX = 10000;
	lc->lcInExtY = lc->lcOutExtY = 10000;
	lc->lcInExtZ = lc->lcOutExtZ = 1024;
	lc->lcSensX = lc->lcSensY = lc->lcSensZ = 0x10000;
	lc->lcSysExtX = 1024;
	lc->lcSysExtY = 768;
	lc->lcSysSensX = lc->lcSysSensY = 0x10000;
}

unsigned WTInfo(unsigned category, unsigned index, void *output)
{
	if (category == WTI_DEVICES && index == DVC_NAME) {
		if (!device_name[0])
			return 0;
		if (output)
			memcpy(output, device_name, strlen(device_name) + 1);
		return strlen(device_name) + 1;
	}
	if (category == WTI_DEFSYSCTX) {
		if (output)
			default_context((LOGCONTEXT *)output);
		return sizeof(LOGCONTEXT);
	}
	/* DVC_ORIENTATION and everything else: the pen has no tilt axes, nothing to report. */
	return 0;
}

void *WTOpen(void *hwnd, LOGCONTEXT *lc, int enable)
{
	CONTEXT *ctx = calloc(1, sizeof *ctx);
	if (!ctx)
		return NULL;
	ctx->lc = *lc;
	ctx->enabled = enable;
	last_opened = ctx;
	return ctx;
}

unsigned WTClose(CONTEXT *ctx)
{
	if (ctx == last_opened)
		last_opened = NULL;
	free(ctx);
	return 1;
}

/* Hands out up to max packets in the order queued and removes them from the queue. */
int WTPacketsGet(CONTEXT *ctx, int max, PACKET *packets)
{
	int n;
	if (!ctx || max <= 0)
		return 0;
	n = ctx->count < max ? ctx->count : max;
	memcpy(packets, ctx->queue, n * sizeof(PACKET));
	memmove(ctx->queue, ctx->queue + n, (ctx->count - n) * sizeof(PACKET));
	ctx->count -= n;
	return n;
}

unsigned WTEnable(CONTEXT *ctx, unsigned enable)
{
	ctx->enabled = enable != 0;
	return 1;
}

unsigned WTOverlap(CONTEXT *ctx, unsigned toTop)
{
	return 1;
}

unsigned WTGet(CONTEXT *ctx, LOGCONTEXT *lc)
{
	*lc = ctx->lc;
	return 1;
}

unsigned WTSet(CONTEXT *ctx, LOGCONTEXT *lc)
{
	ctx->lc = *lc;
	return 1;
}

unsigned WTQueueSizeGet(CONTEXT *ctx)
{
	return QUEUE_SIZE;
}

/* Queues one packet as the pen would; returns the context it went to, or NULL. */
void *wintab_queue_packet(uint32_t serial, uint32_t cursor, uint32_t buttons, int32_t x, int32_t y, uint32_t pressure)
{
	PACKET *p;
	if (!last_opened || last_opened->count == QUEUE_SIZE)
		return NULL;
	p = &last_opened->queue[last_opened->count++];
	p->serial = serial;
	p->cursor = cursor;
	p->buttons = buttons;
	p->x = x;
	p->y = y;
	p->pressure = pressure;
	return last_opened;
}

void wintab_set_device_name(const char *name)
{
	strncpy(device_name, name, sizeof device_name - 1);
}
