/*
 * Stand-in for the maker's VISA-based PXI card driver pipx40_32.dll: the pipx40_ functions that
 * Obnotra.Pipx40.Interop Pipx40Module declares, over the simulated cards of cardmodel.c. A session (vi) is opened on
 * a resource "PXI<bus>::<slot>::INSTR"; codes are Obnotra.Pipx40.Interop ErrorCode (the card model's codes moved to
 * the driver's base, a closed or unknown session giving BadSession).
 */
#include <stdio.h>
#include <string.h>
#include <strings.h>
#include "cardmodel.h"

#define API __attribute__((visibility("default")))
#define BASE (-1074001920)

static int lasterr[64];   /* the last code of each session, for error_query */

static int code(int e) { return e == CM_OK ? 0 : BASE + e - 1; }

/* Runs a card-model call for session vi: the card behind it, or BadSession. */
#define CARD(vi) int card = cm_vi_card(vi); if (!card) return BASE;
#define RET(vi, e) return (lasterr[(vi) & 63] = code(e))

static int sh(int e, const int *v, short *out)
{
	if (!e && out) *out = (short)*v;
	return e;
}

/* System */
API int pipx40_init(const char *rsrc, short id_query, short reset, int *vi)
{
	int bus, slot, card, e;
	char tail[16] = "";
	(void)id_query;
	if (!vi) return code(CM_INVALIDPOINTER);
	*vi = 0;
	if (!rsrc || sscanf(rsrc, "PXI%d::%d::%15s", &bus, &slot, tail) != 3 || strcasecmp(tail, "INSTR"))
		return code(CM_BADLOCATION);
	if ((e = cm_open_at(bus, slot, &card)) || (e = cm_vi_open(card, vi))) return code(e);
	if (reset) cm_clear_card(card);
	lasterr[*vi & 63] = 0;
	return 0;
}
API int pipx40_close(int vi) { return cm_vi_card(vi) ? code(cm_vi_close(vi)) : BASE; }
API int pipx40_self_test(int vi, short *result, char *message)
{
	CARD(vi);
	*result = cm_status(card) != 0;
	RET(vi, cm_copy_text(*result ? "Self-test found a fault" : "Self-test passed", message, -1));
}
API int pipx40_reset(int vi) { CARD(vi); RET(vi, cm_clear_card(card)); }
API int pipx40_revision_query(int vi, char *driver_rev, char *instr_rev)
{
	CARD(vi);
	cm_copy_text("4.50", driver_rev, -1);
	RET(vi, cm_copy_text("1.00", instr_rev, -1));
}
API int pipx40_error_query(int vi, int *ecode, char *message)
{
	int e;
	CARD(vi);
	(void)card;
	e = lasterr[vi & 63];
	lasterr[vi & 63] = 0;
	*ecode = e;
	return cm_copy_text(e ? cm_error_text(e - BASE + 1) : "No error", message, -1) ? code(CM_INVALIDPOINTER) : 0;
}
API int pipx40_error_message(int vi, int status, char *message)
{
	const char *t = status == 0 ? "No error" : status == BASE ? "Invalid session handle"
		: status > BASE && status <= BASE + CM_LASTERROR - 1 ? cm_error_text(status - BASE + 1) : NULL;
	char text[64];
	(void)vi;
	if (!t) { sprintf(text, "Unknown status code %d", status); t = text; }
	return code(cm_copy_text(t, message, -1));
}
API int pipx40_getCardId(int vi, char *id) { CARD(vi); RET(vi, cm_card_id(card, id, -1)); }
API int pipx40_getClosureLimit(int vi, int sub, int *limit) { CARD(vi); RET(vi, cm_closure_limit(card, sub, limit)); }
API int pipx40_getDiagnostic(int vi, char *message) { CARD(vi); RET(vi, cm_diagnostic(card, message, -1)); }
API int pipx40_getSettlingTime(int vi, int sub, int *t) { CARD(vi); RET(vi, cm_settle_time(card, sub, t)); }
API int pipx40_getSubCounts(int vi, int *in, int *out) { CARD(vi); RET(vi, cm_enum_subs(card, in, out)); }
API int pipx40_getSubType(int vi, int sub, short out, char *type) { CARD(vi); RET(vi, cm_sub_type(card, sub, out, type, -1)); }
API int pipx40_getSubInfo(int vi, int sub, short out, int *type, int *rows, int *cols) { CARD(vi); RET(vi, cm_sub_info(card, sub, out, type, rows, cols)); }
API int pipx40_getCardStatus(int vi, int *status) { CARD(vi); *status = cm_status(card); return 0; }
API int pipx40_getSubStatus(int vi, int sub, int *status)
{
	int in, out;
	CARD(vi);
	cm_enum_subs(card, &in, &out);
	if (sub < 1 || sub > out) RET(vi, CM_BADSUB);
	*status = cm_sub_status(card, sub);
	return 0;
}
API int pipx40_setDriverMode(int mode, int *previous) { *previous = cm_set_mode(mode); return 0; }

/* Cards and switching */
API int pipx40_clearCard(int vi) { CARD(vi); RET(vi, cm_clear_card(card)); }
API int pipx40_clearSub(int vi, int sub) { CARD(vi); RET(vi, cm_clear_sub(card, sub)); }
API int pipx40_setChannelState(int vi, int sub, int ch, short state) { CARD(vi); RET(vi, cm_op_bit(card, sub, ch, state)); }
API int pipx40_setCrosspointState(int vi, int sub, int row, int col, short state) { CARD(vi); RET(vi, cm_op_crosspoint(card, sub, row, col, state)); }
API int pipx40_setChannelPattern(int vi, int sub, const unsigned *pattern) { CARD(vi); RET(vi, cm_write_sub(card, sub, pattern, -1)); }
API int pipx40_getChannelState(int vi, int sub, int ch, short *state) { int v; CARD(vi); RET(vi, sh(cm_view_bit(card, sub, ch, &v), &v, state)); }
API int pipx40_getCrosspointState(int vi, int sub, int row, int col, short *state) { int v; CARD(vi); RET(vi, sh(cm_view_crosspoint(card, sub, row, col, &v), &v, state)); }
API int pipx40_getChannelPattern(int vi, int sub, unsigned *pattern) { CARD(vi); RET(vi, cm_view_sub(card, sub, pattern, -1)); }
API int pipx40_clearMask(int vi, int sub) { CARD(vi); RET(vi, cm_clear_mask(card, sub)); }
API int pipx40_setMaskState(int vi, int sub, int ch, short state) { CARD(vi); RET(vi, cm_mask_bit(card, sub, ch, state)); }
API int pipx40_setCrosspointMask(int vi, int sub, int row, int col, short state) { CARD(vi); RET(vi, cm_mask_crosspoint(card, sub, row, col, state)); }
API int pipx40_setMaskPattern(int vi, int sub, const unsigned *pattern) { CARD(vi); RET(vi, cm_write_mask(card, sub, pattern, -1)); }
API int pipx40_getMaskState(int vi, int sub, int ch, short *state) { int v; CARD(vi); RET(vi, sh(cm_view_mask_bit(card, sub, ch, &v), &v, state)); }
API int pipx40_getCrosspointMask(int vi, int sub, int row, int col, short *state) { int v; CARD(vi); RET(vi, sh(cm_view_mask_crosspoint(card, sub, row, col, &v), &v, state)); }
API int pipx40_getMaskPattern(int vi, int sub, unsigned *pattern) { CARD(vi); RET(vi, cm_view_mask(card, sub, pattern, -1)); }
API int pipx40_readInputState(int vi, int sub, int ch, short *state) { int v; CARD(vi); RET(vi, sh(cm_read_bit(card, sub, ch, &v), &v, state)); }
API int pipx40_readInputPattern(int vi, int sub, unsigned *pattern) { CARD(vi); RET(vi, cm_read_sub(card, sub, pattern, -1)); }
API int pipx40_getSubAttribute(int vi, int sub, short out, int attr, int *value) { CARD(vi); RET(vi, cm_sub_attribute(card, sub, out, attr, value)); }
API int pipx40_operateSwitch(int vi, int sub, int func, int seg, int sw, int subsw, int action, short *state)
{
	int v;
	CARD(vi);
	RET(vi, sh(cm_op_switch(card, sub, func, seg, sw, subsw, action, &v), &v, state));
}

/* Calibration */
API int pipx40_readCalibration(int vi, int sub, int idx, int *data) { CARD(vi); RET(vi, cm_read_cal(card, sub, idx, data)); }
API int pipx40_writeCalibration(int vi, int sub, int idx, int data) { CARD(vi); RET(vi, cm_write_cal(card, sub, idx, data)); }
API int pipx40_writeCalibrationFP(int vi, int sub, int store, int offset, int n, const double *data) { CARD(vi); RET(vi, cm_write_cal_fp(card, sub, store, offset, n, data)); }
API int pipx40_readCalibrationFP(int vi, int sub, int store, int offset, int n, double *data) { CARD(vi); RET(vi, cm_read_cal_fp(card, sub, store, offset, n, data)); }
API int pipx40_writeCalibrationDate(int vi, int sub, int store, int interval) { CARD(vi); RET(vi, cm_write_cal_date(card, sub, store, interval)); }
API int pipx40_readCalibrationDate(int vi, int sub, int store, int *year, int *day, int *interval) { CARD(vi); RET(vi, cm_read_cal_date(card, sub, store, year, day, interval)); }
API int pipx40_setCalibrationPoint(int vi, int sub, int idx) { CARD(vi); RET(vi, cm_set_cal_point(card, sub, idx)); }

/* Attenuator (the step size is a double here) */
API int pipx40_attenGetType(int vi, int sub, char *type) { CARD(vi); RET(vi, cm_atten_type(card, sub, type, -1)); }
API int pipx40_attenGetInfo(int vi, int sub, int *type, int *steps, double *step)
{
	float f = 0;
	int e;
	CARD(vi);
	if (!(e = cm_atten_info(card, sub, type, steps, &f))) *step = f;
	RET(vi, e);
}
API int pipx40_attenSetAttenuation(int vi, int sub, float db) { CARD(vi); RET(vi, cm_atten_set(card, sub, db)); }
API int pipx40_attenGetAttenuation(int vi, int sub, float *db) { CARD(vi); RET(vi, cm_atten_get(card, sub, db)); }
API int pipx40_attenGetPadValue(int vi, int sub, int pad, float *db) { CARD(vi); RET(vi, cm_atten_pad(card, sub, pad, db)); }

/* PSU */
API int pipx40_psuEnable(int vi, int sub, short state) { CARD(vi); RET(vi, cm_psu_enable(card, sub, state)); }
API int pipx40_psuGetInfo(int vi, int sub, int *type, double *v, double *i, int *precis, int *caps) { CARD(vi); RET(vi, cm_psu_info(card, sub, type, v, i, precis, caps)); }
API int pipx40_psuGetType(int vi, int sub, char *type) { CARD(vi); RET(vi, cm_psu_type(card, sub, type, -1)); }
API int pipx40_psuGetVoltage(int vi, int sub, double *v) { CARD(vi); RET(vi, cm_psu_get_voltage(card, sub, v)); }
API int pipx40_psuSetVoltage(int vi, int sub, double v) { CARD(vi); RET(vi, cm_psu_set_voltage(card, sub, v)); }

/* Resistor */
API int pipx40_resSetResistance(int vi, int sub, int mode, double r) { CARD(vi); RET(vi, cm_res_set(card, sub, mode, r)); }
API int pipx40_resGetResistance(int vi, int sub, double *r) { CARD(vi); RET(vi, cm_res_get(card, sub, r)); }
API int pipx40_resGetInfo(int vi, int sub, double *min, double *max, double *ref, double *precpc, double *precdelta,
	double *int1, double *intdelta, int *caps)
{
	CARD(vi);
	RET(vi, cm_res_info(card, sub, min, max, ref, precpc, precdelta, int1, intdelta, caps));
}

/* Battery simulator */
API int pipx40_battSetVoltage(int vi, int sub, double v) { CARD(vi); RET(vi, cm_batt_set(card, sub, 0, v)); }
API int pipx40_battGetVoltage(int vi, int sub, double *v) { CARD(vi); RET(vi, cm_batt_get(card, sub, 0, v)); }
API int pipx40_battSetCurrent(int vi, int sub, double i) { CARD(vi); RET(vi, cm_batt_set(card, sub, 1, i)); }
API int pipx40_battGetCurrent(int vi, int sub, double *i) { CARD(vi); RET(vi, cm_batt_get(card, sub, 1, i)); }
API int pipx40_battSetEnable(int vi, int sub, int pattern) { CARD(vi); RET(vi, cm_set_enable(card, sub, CM_BATT, pattern)); }
API int pipx40_battGetEnable(int vi, int sub, int *pattern) { CARD(vi); RET(vi, cm_get_enable(card, sub, CM_BATT, pattern)); }
API int pipx40_battReadInterlockState(int vi, int sub, short *state) { int v; CARD(vi); RET(vi, sh(cm_batt_interlock(card, sub, &v), &v, state)); }

/* Voltage source */
API int pipx40_vsourceSetRange(int vi, int sub, double r) { CARD(vi); RET(vi, cm_vs_set(card, sub, 0, r)); }
API int pipx40_vsourceGetRange(int vi, int sub, double *r) { CARD(vi); RET(vi, cm_vs_get(card, sub, 0, r)); }
API int pipx40_vsourceSetVoltage(int vi, int sub, double v) { CARD(vi); RET(vi, cm_vs_set(card, sub, 1, v)); }
API int pipx40_vsourceGetVoltage(int vi, int sub, double *v) { CARD(vi); RET(vi, cm_vs_get(card, sub, 1, v)); }
API int pipx40_vsourceSetEnable(int vi, int sub, int pattern) { CARD(vi); RET(vi, cm_set_enable(card, sub, CM_VSOURCE, pattern)); }
API int pipx40_vsourceGetEnable(int vi, int sub, int *pattern) { CARD(vi); RET(vi, cm_get_enable(card, sub, CM_VSOURCE, pattern)); }

/* Attributes and DIO: the first argument is the session */
API int pipx40_GetAttribute(int vi, int sub, short out, int attr, void *value) { CARD(vi); RET(vi, cm_get_attribute(card, sub, out, attr, value, -1)); }
API int pipx40_SetAttribute(int vi, int sub, short out, int attr, const void *value) { CARD(vi); RET(vi, cm_set_attribute(card, sub, out, attr, value, -1)); }
API int pipx40_dioCheckPortDisabled(int vi, int sub, int *disabled) { CARD(vi); RET(vi, cm_dio_port_disabled(card, sub, disabled)); }
API int pipx40_dioGetChannelDirection(int vi, int sub, int ch, int *dir) { CARD(vi); RET(vi, cm_dio_get_channel_dir(card, sub, ch, dir)); }
API int pipx40_dioGetPortDirection(int vi, int sub, int *dir) { CARD(vi); RET(vi, cm_dio_get_port_dir(card, sub, dir)); }
API int pipx40_dioPortReEnable(int vi, int sub) { CARD(vi); RET(vi, cm_dio_port_reenable(card, sub)); }
API int pipx40_dioSetChannelDirection(int vi, int sub, int ch, int dir) { CARD(vi); RET(vi, cm_dio_set_channel_dir(card, sub, ch, dir)); }
API int pipx40_dioSetPortDirection(int vi, int sub, int dir) { CARD(vi); RET(vi, cm_dio_set_port_dir(card, sub, dir)); }
