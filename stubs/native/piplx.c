/*
 * Stand-in for the maker's cards-over-LXI driver piplx_w32.dll: the PIPLX_ functions that
 * Obnotra.Piplx.Interop PiplxModule declares, over the simulated cards of cardmodel.c (as if the chassis were
 * local). Any positive session id is accepted (the picmlx stand-in hands out positive ids); codes
 * are Obnotra.Piplx.Interop LXIErrorCode, with PiplxErrorCode.InvalidSession for a session that is not positive.
 */
#include <stdio.h>
#include <string.h>
#include <strings.h>
#include "cardmodel.h"

#define API __attribute__((visibility("default")))
#define INVALIDSESSION 0x2001
#define PARAMSIZE 0x2006

/* The last code of each session, for GetLastErrorCode / IsError. */
static struct { int session, code; } last[64];

static int remember(int session, int e)
{
	int i, free = -1;
	for (i = 0; i < 64; i++) {
		if (last[i].session == session) { last[i].code = e; return e; }
		if (!last[i].session && free < 0) free = i;
	}
	if (free < 0) free = session & 63;
	last[free].session = session; last[free].code = e;
	return e;
}

static int last_code(int session)
{
	int i;
	for (i = 0; i < 64; i++) if (last[i].session == session) return last[i].code;
	return 0;
}

static const char *piplx_text(int code)
{
	static const char *const texts[] = { "Invalid session", "Function not loaded", "Not connected",
		"Function not available locally", "Not initialised", "Parameter size or value out of range",
		"Resource manager not available" };
	if (code > 0x2000 && code < 0x2008) return texts[code - 0x2001];
	return cm_error_text(code);
}

#define SES(s) if ((s) <= 0) return INVALIDSESSION
#define R(s, e) return remember(s, e)

static int sh(int e, const int *v, short *out)
{
	if (!e && out) *out = (short)*v;
	return e;
}

/* Errors and versions */
API int PIPLX_GetLastErrorCode(int s, int *code) { SES(s); *code = last_code(s); return 0; }
API int PIPLX_GetLastErrorMessage(int s, char *buf, int len) { SES(s); return cm_copy_text(piplx_text(last_code(s)), buf, len); }
API int PIPLX_ErrorCodeToMessage(int code, char *buf, int len)
{
	const char *t = piplx_text(code);
	char text[64];
	if (!t) { sprintf(text, "Unknown error code %d", code); t = text; }
	return cm_copy_text(t, buf, len);
}
API int PIPLX_StatusCodeToMessage(int status, char *buf, int len) { return cm_status_text(status, buf, len); }
API short PIPLX_IsError(int s) { return s > 0 && last_code(s) != 0; }
API int PIPLX_GetVersion(void) { return CM_VERSION; }
API int PIPLX_Version(int s) { SES(s); return CM_VERSION; }

/* Cards */
API int PIPLX_Close(int s, int card) { SES(s); R(s, cm_close(card)); }
API int PIPLX_CloseCards(int s) { SES(s); R(s, cm_close_all()); }
API int PIPLX_CloseSpecifiedCard(int s, int card) { SES(s); R(s, cm_close(card)); }

static int open_resource(const char *rsrc, int *card)
{
	int bus, slot;
	if (!rsrc || !card) return CM_INVALIDPOINTER;
	if (sscanf(rsrc, "PXI%d::%d", &bus, &slot) != 2 && sscanf(rsrc, "%d:%d", &bus, &slot) != 2) return CM_BADLOCATION;
	return cm_open_at(bus, slot, card);
}

/* Opens the card an alias names ("PXI<bus>::<slot>[::INSTR]" or "<bus>:<slot>"); a session that is
 * not positive is given one. */
API int PIPLX_Init(const char *alias, const char *storage, int access, int *s, int *card, int timeout)
{
	(void)storage;
	if (!s || !card) return CM_INVALIDPOINTER;
	if (timeout < 0) return PARAMSIZE;
	if (access < 1 || access > 3) return CM_BADMODE;
	if (*s <= 0) *s = 1;
	R(*s, open_resource(alias, card));
}
API int PIPLX_OpenCards(int s) { int n = 0; SES(s); cm_open_all(&n); remember(s, 0); return n; }
API int PIPLX_OpenCardsForRead(int s) { return PIPLX_OpenCards(s); }
API int PIPLX_OpenSpecifiedCard(int s, int bus, int slot, int *card) { SES(s); R(s, cm_open_at(bus, slot, card)); }
API int PIPLX_OpenSpecifiedCardForRead(int s, int bus, int slot, int *card) { return PIPLX_OpenSpecifiedCard(s, bus, slot, card); }
API int PIPLX_OpenCardByResource(const char *rsrc, int s, int *card) { SES(s); R(s, open_resource(rsrc, card)); }
API int PIPLX_CardId(int s, int card, char *buf, int len) { SES(s); R(s, cm_card_id(card, buf, len)); }
API int PIPLX_CardLoc(int s, int card, int *bus, int *slot) { SES(s); R(s, cm_card_loc(card, bus, slot)); }
API int PIPLX_CardOpsCount(int s, int card, int *count) { SES(s); R(s, cm_ops_count(card, count)); }
API int PIPLX_ClosureLimit(int s, int card, int sub, int *limit) { SES(s); R(s, cm_closure_limit(card, sub, limit)); }
API int PIPLX_CountFreeCards(int s, int *n) { SES(s); R(s, cm_count_free(n)); }
API int PIPLX_Diagnostic(int s, int card, char *buf, int len) { SES(s); R(s, cm_diagnostic(card, buf, len)); }
API int PIPLX_EnumerateSubs(int s, int card, int *in, int *out) { SES(s); R(s, cm_enum_subs(card, in, out)); }
API int PIPLX_FindFreeCards(int s, int n, int *bus, int *slot) { SES(s); R(s, cm_find_free(n, bus, slot)); }
API int PIPLX_SettleTime(int s, int card, int sub, int *t) { SES(s); R(s, cm_settle_time(card, sub, t)); }
API int PIPLX_Status(int s, int card) { SES(s); return cm_status(card); }
API int PIPLX_SubAttribute(int s, int card, int sub, int out, int code, int *v) { SES(s); R(s, cm_sub_attribute(card, sub, out, code, v)); }
API int PIPLX_SubInfo(int s, int card, int sub, int out, int *type, int *rows, int *cols) { SES(s); R(s, cm_sub_info(card, sub, out, type, rows, cols)); }
API int PIPLX_SubStatus(int s, int card, int sub) { SES(s); return cm_sub_status(card, sub); }
API int PIPLX_SubType(int s, int card, int sub, int out, char *buf, int len) { SES(s); R(s, cm_sub_type(card, sub, out, buf, len)); }
API int PIPLX_GetStatusMessage(int s, int card, char *buf, int len) { SES(s); R(s, cm_status_text(cm_status(card), buf, len)); }

/* Switching */
API int PIPLX_ClearAll(int s) { SES(s); R(s, cm_clear_all()); }
API int PIPLX_ClearCard(int s, int card) { SES(s); R(s, cm_clear_card(card)); }
API int PIPLX_ClearSub(int s, int card, int sub) { SES(s); R(s, cm_clear_sub(card, sub)); }
API int PIPLX_OpBit(int s, int card, int sub, int bit, int action) { SES(s); R(s, cm_op_bit(card, sub, bit, action)); }
API int PIPLX_ViewBit(int s, int card, int sub, int bit, short *state) { int v; SES(s); R(s, sh(cm_view_bit(card, sub, bit, &v), &v, state)); }
API int PIPLX_ViewSub(int s, int card, int sub, unsigned *data, int len) { SES(s); R(s, cm_view_sub(card, sub, data, len)); }
API int PIPLX_WriteSub(int s, int card, int sub, const unsigned *data, int len) { SES(s); R(s, cm_write_sub(card, sub, data, len)); }
API int PIPLX_ClearMask(int s, int card, int sub) { SES(s); R(s, cm_clear_mask(card, sub)); }
API int PIPLX_MaskBit(int s, int card, int sub, int bit, int action) { SES(s); R(s, cm_mask_bit(card, sub, bit, action)); }
API int PIPLX_MaskCrosspoint(int s, int card, int sub, int row, int col, int action) { SES(s); R(s, cm_mask_crosspoint(card, sub, row, col, action)); }
API int PIPLX_OpCrosspoint(int s, int card, int sub, int row, int col, int action) { SES(s); R(s, cm_op_crosspoint(card, sub, row, col, action)); }
API int PIPLX_OpSwitch(int s, int card, int sub, int func, int seg, int sw, int subsw, int action, int *state)
{
	SES(s);
	*state = 0;
	R(s, cm_op_switch(card, sub, func, seg, sw, subsw, action, state));
}
API int PIPLX_ViewCrosspoint(int s, int card, int sub, int row, int col, short *state) { int v; SES(s); R(s, sh(cm_view_crosspoint(card, sub, row, col, &v), &v, state)); }
API int PIPLX_ViewMask(int s, int card, int sub, unsigned *data, int len) { SES(s); R(s, cm_view_mask(card, sub, data, len)); }
API int PIPLX_ViewMaskBit(int s, int card, int sub, int bit, short *state) { int v; SES(s); R(s, sh(cm_view_mask_bit(card, sub, bit, &v), &v, state)); }
API int PIPLX_ViewMaskCrosspoint(int s, int card, int sub, int row, int col, short *state) { int v; SES(s); R(s, sh(cm_view_mask_crosspoint(card, sub, row, col, &v), &v, state)); }
API int PIPLX_WriteMask(int s, int card, int sub, const unsigned *data, int len) { SES(s); R(s, cm_write_mask(card, sub, data, len)); }
API int PIPLX_ReadBit(int s, int card, int sub, int bit, short *state) { int v; SES(s); R(s, sh(cm_read_bit(card, sub, bit, &v), &v, state)); }
/* The first word of an input subunit. */
API int PIPLX_ReadSub(int s, int card, int sub, unsigned *data)
{
	unsigned words[64];
	int e;
	SES(s);
	if (!(e = cm_read_sub(card, sub, words, 64))) *data = words[0];
	R(s, e);
}
API int PIPLX_ReadInputSub(int s, int card, int sub, unsigned *data, int len) { SES(s); R(s, cm_read_sub(card, sub, data, len)); }

/* Calibration */
API int PIPLX_ReadCal(int s, int card, int sub, int idx, int *data) { SES(s); R(s, cm_read_cal(card, sub, idx, data)); }
API int PIPLX_WriteCal(int s, int card, int sub, int idx, int data) { SES(s); R(s, cm_write_cal(card, sub, idx, data)); }
API int PIPLX_WriteCalFP(int s, int card, int sub, int store, int offset, int n, const double *data) { SES(s); R(s, cm_write_cal_fp(card, sub, store, offset, n, data)); }
API int PIPLX_ReadCalFP(int s, int card, int sub, int store, int offset, int n, double *data) { SES(s); R(s, cm_read_cal_fp(card, sub, store, offset, n, data)); }
API int PIPLX_WriteCalDate(int s, int card, int sub, int store, int interval) { SES(s); R(s, cm_write_cal_date(card, sub, store, interval)); }
API int PIPLX_ReadCalDate(int s, int card, int sub, int store, int *year, int *day, int *interval) { SES(s); R(s, cm_read_cal_date(card, sub, store, year, day, interval)); }
API int PIPLX_SetCalPoint(int s, int card, int sub, int idx) { SES(s); R(s, cm_set_cal_point(card, sub, idx)); }

/* Attenuator */
API int PIPLX_AttenGetAttenuation(int s, int card, int sub, float *db) { SES(s); R(s, cm_atten_get(card, sub, db)); }
API int PIPLX_AttenInfo(int s, int card, int sub, int *type, int *steps, float *step) { SES(s); R(s, cm_atten_info(card, sub, type, steps, step)); }
API int PIPLX_AttenPadValue(int s, int card, int sub, int pad, float *db) { SES(s); R(s, cm_atten_pad(card, sub, pad, db)); }
API int PIPLX_AttenSetAttenuation(int s, int card, int sub, float db) { SES(s); R(s, cm_atten_set(card, sub, db)); }
API int PIPLX_AttenType(int s, int card, int sub, char *buf, int len) { SES(s); R(s, cm_atten_type(card, sub, buf, len)); }

/* PSU */
API int PIPLX_PsuEnable(int s, int card, int sub, int state) { SES(s); R(s, cm_psu_enable(card, sub, state)); }
API int PIPLX_PsuGetVoltage(int s, int card, int sub, double *v) { SES(s); R(s, cm_psu_get_voltage(card, sub, v)); }
API int PIPLX_PsuInfo(int s, int card, int sub, int *type, double *v, double *i, int *precis, int *caps) { SES(s); R(s, cm_psu_info(card, sub, type, v, i, precis, caps)); }
API int PIPLX_PsuSetVoltage(int s, int card, int sub, double v) { SES(s); R(s, cm_psu_set_voltage(card, sub, v)); }
API int PIPLX_PsuType(int s, int card, int sub, char *buf, int len) { SES(s); R(s, cm_psu_type(card, sub, buf, len)); }
API int PIPLX_SetMode(int s, int flags) { (void)s; return cm_set_mode(flags); }

/* Resistor */
API int PIPLX_ResSetResistance(int s, int card, int sub, int mode, double r) { SES(s); R(s, cm_res_set(card, sub, mode, r)); }
API int PIPLX_ResGetResistance(int s, int card, int sub, double *r) { SES(s); R(s, cm_res_get(card, sub, r)); }
API int PIPLX_ResInfo(int s, int card, int sub, double *min, double *max, double *ref, double *precpc, double *precdelta,
	double *int1, double *intdelta, int *caps)
{
	SES(s);
	R(s, cm_res_info(card, sub, min, max, ref, precpc, precdelta, int1, intdelta, caps));
}

/* Battery simulator */
API int PIPLX_BattGetCurrent(int s, int card, int sub, double *i) { SES(s); R(s, cm_batt_get(card, sub, 1, i)); }
API int PIPLX_BattGetEnable(int s, int card, int sub, int *pattern) { SES(s); R(s, cm_get_enable(card, sub, CM_BATT, pattern)); }
API int PIPLX_BattGetVoltage(int s, int card, int sub, double *v) { SES(s); R(s, cm_batt_get(card, sub, 0, v)); }
API int PIPLX_BattReadInterlockState(int s, int card, int sub, short *state) { int v; SES(s); R(s, sh(cm_batt_interlock(card, sub, &v), &v, state)); }
API int PIPLX_BattSetCurrent(int s, int card, int sub, double i) { SES(s); R(s, cm_batt_set(card, sub, 1, i)); }
API int PIPLX_BattSetEnable(int s, int card, int sub, int pattern) { SES(s); R(s, cm_set_enable(card, sub, CM_BATT, pattern)); }
API int PIPLX_BattSetVoltage(int s, int card, int sub, double v) { SES(s); R(s, cm_batt_set(card, sub, 0, v)); }

/* Voltage source */
API int PIPLX_VsourceSetRange(int s, int card, int sub, double r) { SES(s); R(s, cm_vs_set(card, sub, 0, r)); }
API int PIPLX_VsourceGetRange(int s, int card, int sub, double *r) { SES(s); R(s, cm_vs_get(card, sub, 0, r)); }
API int PIPLX_VsourceSetVoltage(int s, int card, int sub, double v) { SES(s); R(s, cm_vs_set(card, sub, 1, v)); }
API int PIPLX_VsourceGetVoltage(int s, int card, int sub, double *v) { SES(s); R(s, cm_vs_get(card, sub, 1, v)); }
API int PIPLX_VsourceSetEnable(int s, int card, int sub, int pattern) { SES(s); R(s, cm_set_enable(card, sub, CM_VSOURCE, pattern)); }
API int PIPLX_VsourceGetEnable(int s, int card, int sub, int *pattern) { SES(s); R(s, cm_get_enable(card, sub, CM_VSOURCE, pattern)); }

/* Attributes, with the length of the caller's buffer */
API int PIPLX_GetAttribute(int s, int card, int sub, int out, int code, void *value, int len) { SES(s); R(s, cm_get_attribute(card, sub, out, code, value, len)); }
API int PIPLX_SetAttribute(int s, int card, int sub, int out, int code, const void *value, int len) { SES(s); R(s, cm_set_attribute(card, sub, out, code, value, len)); }

/* DIO; the pattern files are those of the card's first DIO subunit (download: file to card,
 * upload: card to file) */
API int PIPLX_DioCheckPortDisabled(int s, int card, int sub, int *disabled) { SES(s); R(s, cm_dio_port_disabled(card, sub, disabled)); }
API int PIPLX_DioDownloadPatterFile(int s, int card, const char *file) { SES(s); R(s, cm_dio_load_pattern(card, 0, file)); }
API int PIPLX_DioGetChannelDirection(int s, int card, int sub, int ch, int *dir) { SES(s); R(s, cm_dio_get_channel_dir(card, sub, ch, dir)); }
API int PIPLX_DioGetPatternFileValidationResult(int s, int card, char *buf, int len)
{
	char text[256];
	int e;
	SES(s);
	if ((e = cm_get_attribute(card, 0, 1, 4110, text, sizeof text))) R(s, e);
	R(s, cm_copy_text(text, buf, len));
}
API int PIPLX_DioGetPortDirection(int s, int card, int sub, int *dir) { SES(s); R(s, cm_dio_get_port_dir(card, sub, dir)); }
API int PIPLX_DioPortReEnable(int s, int card, int sub) { SES(s); R(s, cm_dio_port_reenable(card, sub)); }
API int PIPLX_DioSetChannelDirection(int s, int card, int sub, int ch, int dir) { SES(s); R(s, cm_dio_set_channel_dir(card, sub, ch, dir)); }
API int PIPLX_DioSetPortDirection(int s, int card, int sub, int dir) { SES(s); R(s, cm_dio_set_port_dir(card, sub, dir)); }
API int PIPLX_DioUploadPatterFile(int s, int card, const char *file) { SES(s); R(s, cm_dio_save_pattern(card, 0, file)); }
API int PIPLX_DioValidatePatternFile(int s, int card, const char *file) { SES(s); R(s, cm_dio_validate_pattern(card, file, NULL, 0)); }
