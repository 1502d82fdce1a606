/*
 * Stand-in for the maker's PXI card driver pilpxi.dll (direct I/O): the PIL_ functions that
 * Obnotra.Pilpxi.Interop PilpxiModule declares, over the simulated cards of cardmodel.c. Card numbers are those of
 * the card model; codes are Obnotra.Pilpxi.Interop ErrorCode.
 */
#include <stdio.h>
#include <string.h>
#include "cardmodel.h"

#define API __attribute__((visibility("default")))

static int sh(int e, const int *v, short *out)
{
	if (!e && out) *out = (short)*v;
	return e;
}

/* General */
API int PIL_ErrorMessage(int code, char *str)
{
	const char *t = cm_error_text(code);
	char text[64];
	if (!t) { sprintf(text, "Unknown error code %d", code); t = text; }
	return cm_copy_text(t, str, -1);
}
API int PIL_OpenCards(void) { int n = 0; cm_open_all(&n); return n; }
API int PIL_OpenSpecifiedCard(int bus, int slot, int *card) { return cm_open_at(bus, slot, card); }
API int PIL_CloseCards(void) { return cm_close_all(); }
API int PIL_CloseSpecifiedCard(int card) { return cm_close(card); }
API int PIL_CardId(int card, char *str) { return cm_card_id(card, str, -1); }
API int PIL_CardLoc(int card, int *bus, int *slot) { return cm_card_loc(card, bus, slot); }
API int PIL_CardOpsCount(int card, int *count) { return cm_ops_count(card, count); }
API int PIL_ClosureLimit(int card, int sub, int *limit) { return cm_closure_limit(card, sub, limit); }
API int PIL_CountFreeCards(int *n) { return cm_count_free(n); }
API int PIL_Diagnostic(int card, char *str) { return cm_diagnostic(card, str, -1); }
API int PIL_EnumerateSubs(int card, int *in, int *out) { return cm_enum_subs(card, in, out); }
API int PIL_FindFreeCards(int n, int *bus, int *slot) { return cm_find_free(n, bus, slot); }
API int PIL_SettleTime(int card, int sub, int *t) { return cm_settle_time(card, sub, t); }
API int PIL_Status(int card) { return cm_status(card); }
API int PIL_SubAttribute(int card, int sub, int out, int code, int *v) { return cm_sub_attribute(card, sub, out, code, v); }
API int PIL_SubInfo(int card, int sub, int out, int *type, int *rows, int *cols) { return cm_sub_info(card, sub, out, type, rows, cols); }
API int PIL_SubStatus(int card, int sub) { return cm_sub_status(card, sub); }
API int PIL_SubType(int card, int sub, int out, char *str) { return cm_sub_type(card, sub, out, str, -1); }
API int PIL_Version(void) { return CM_VERSION; }

/* Relay switching */
API int PIL_ClearAll(void) { return cm_clear_all(); }
API int PIL_ClearCard(int card) { return cm_clear_card(card); }
API int PIL_ClearSub(int card, int sub) { return cm_clear_sub(card, sub); }
API int PIL_OpBit(int card, int sub, int bit, short action) { return cm_op_bit(card, sub, bit, action); }
API int PIL_ViewBit(int card, int sub, int bit, short *state) { int v; return sh(cm_view_bit(card, sub, bit, &v), &v, state); }
API int PIL_ViewSub(int card, int sub, unsigned *data) { return cm_view_sub(card, sub, data, -1); }
API int PIL_WriteSub(int card, int sub, const unsigned *data) { return cm_write_sub(card, sub, data, -1); }
API int PIL_ClearMask(int card, int sub) { return cm_clear_mask(card, sub); }
API int PIL_MaskBit(int card, int sub, int bit, short action) { return cm_mask_bit(card, sub, bit, action); }
API int PIL_MaskCrosspoint(int card, int sub, int row, int col, short action) { return cm_mask_crosspoint(card, sub, row, col, action); }
API int PIL_OpCrosspoint(int card, int sub, int row, int col, short action) { return cm_op_crosspoint(card, sub, row, col, action); }
API int PIL_OpSwitch(int card, int sub, int func, int seg, int sw, int subsw, int action, short *state)
{
	int v;
	return sh(cm_op_switch(card, sub, func, seg, sw, subsw, action, &v), &v, state);
}
API int PIL_ViewCrosspoint(int card, int sub, int row, int col, short *state) { int v; return sh(cm_view_crosspoint(card, sub, row, col, &v), &v, state); }
API int PIL_ViewMask(int card, int sub, unsigned *data) { return cm_view_mask(card, sub, data, -1); }
API int PIL_ViewMaskBit(int card, int sub, int bit, short *state) { int v; return sh(cm_view_mask_bit(card, sub, bit, &v), &v, state); }
API int PIL_ViewMaskCrosspoint(int card, int sub, int row, int col, short *state) { int v; return sh(cm_view_mask_crosspoint(card, sub, row, col, &v), &v, state); }
API int PIL_WriteMask(int card, int sub, const unsigned *data) { return cm_write_mask(card, sub, data, -1); }
API int PIL_ReadBit(int card, int sub, int bit, short *state) { int v; return sh(cm_read_bit(card, sub, bit, &v), &v, state); }
API int PIL_ReadSub(int card, int sub, unsigned *data) { return cm_read_sub(card, sub, data, -1); }

/* Calibration */
API int PIL_ReadCal(int card, int sub, int idx, int *data) { return cm_read_cal(card, sub, idx, data); }
API int PIL_WriteCal(int card, int sub, int idx, int data) { return cm_write_cal(card, sub, idx, data); }
API int PIL_WriteCalFP(int card, int sub, int store, int offset, int n, const double *data) { return cm_write_cal_fp(card, sub, store, offset, n, data); }
API int PIL_ReadCalFP(int card, int sub, int store, int offset, int n, double *data) { return cm_read_cal_fp(card, sub, store, offset, n, data); }
API int PIL_WriteCalDate(int card, int sub, int store, int interval) { return cm_write_cal_date(card, sub, store, interval); }
API int PIL_ReadCalDate(int card, int sub, int store, int *year, int *day, int *interval) { return cm_read_cal_date(card, sub, store, year, day, interval); }
API int PIL_SetCalPoint(int card, int sub, int idx) { return cm_set_cal_point(card, sub, idx); }

/* Attenuator */
API int PIL_AttenGetAttenuation(int card, int sub, float *db) { return cm_atten_get(card, sub, db); }
API int PIL_AttenInfo(int card, int sub, int *type, int *steps, float *step) { return cm_atten_info(card, sub, type, steps, step); }
API int PIL_AttenPadValue(int card, int sub, int pad, float *db) { return cm_atten_pad(card, sub, pad, db); }
API int PIL_AttenSetAttenuation(int card, int sub, float db) { return cm_atten_set(card, sub, db); }
API int PIL_AttenType(int card, int sub, char *str) { return cm_atten_type(card, sub, str, -1); }

/* PSU */
API int PIL_PsuEnable(int card, int sub, short state) { return cm_psu_enable(card, sub, state); }
API int PIL_PsuGetVoltage(int card, int sub, double *v) { return cm_psu_get_voltage(card, sub, v); }
API int PIL_PsuInfo(int card, int sub, int *type, double *v, double *i, int *precis, int *caps) { return cm_psu_info(card, sub, type, v, i, precis, caps); }
API int PIL_PsuSetVoltage(int card, int sub, double v) { return cm_psu_set_voltage(card, sub, v); }
API int PIL_PsuType(int card, int sub, char *str) { return cm_psu_type(card, sub, str, -1); }

/* Other */
API int PIL_SetMode(int flags) { return cm_set_mode(flags); }

/* Resistor */
API int PIL_ResSetResistance(int card, int sub, int mode, double r) { return cm_res_set(card, sub, mode, r); }
API int PIL_ResGetResistance(int card, int sub, double *r) { return cm_res_get(card, sub, r); }
API int PIL_ResInfo(int card, int sub, double *min, double *max, double *ref, double *precpc, double *precdelta,
	double *int1, double *intdelta, int *caps) { return cm_res_info(card, sub, min, max, ref, precpc, precdelta, int1, intdelta, caps); }

/* Battery simulator */
API int PIL_BattGetCurrent(int card, int sub, double *i) { return cm_batt_get(card, sub, 1, i); }
API int PIL_BattGetEnable(int card, int sub, int *pattern) { return cm_get_enable(card, sub, CM_BATT, pattern); }
API int PIL_BattGetVoltage(int card, int sub, double *v) { return cm_batt_get(card, sub, 0, v); }
API int PIL_BattReadInterlockState(int card, int sub, short *state) { int v; return sh(cm_batt_interlock(card, sub, &v), &v, state); }
API int PIL_BattSetCurrent(int card, int sub, double i) { return cm_batt_set(card, sub, 1, i); }
API int PIL_BattSetEnable(int card, int sub, int pattern) { return cm_set_enable(card, sub, CM_BATT, pattern); }
API int PIL_BattSetVoltage(int card, int sub, double v) { return cm_batt_set(card, sub, 0, v); }

/* Voltage source */
API int PIL_VsourceSetRange(int card, int sub, double r) { return cm_vs_set(card, sub, 0, r); }
API int PIL_VsourceGetRange(int card, int sub, double *r) { return cm_vs_get(card, sub, 0, r); }
API int PIL_VsourceSetVoltage(int card, int sub, double v) { return cm_vs_set(card, sub, 1, v); }
API int PIL_VsourceGetVoltage(int card, int sub, double *v) { return cm_vs_get(card, sub, 1, v); }
API int PIL_VsourceSetEnable(int card, int sub, int pattern) { return cm_set_enable(card, sub, CM_VSOURCE, pattern); }
API int PIL_VsourceGetEnable(int card, int sub, int *pattern) { return cm_get_enable(card, sub, CM_VSOURCE, pattern); }

/* Attributes */
API int PIL_GetAttribute(int card, int sub, short out, int code, void *value) { return cm_get_attribute(card, sub, out, code, value, -1); }
API int PIL_SetAttribute(int card, int sub, short out, int code, const void *value) { return cm_set_attribute(card, sub, out, code, value, -1); }

/* BIRST */
API int PIL_BirstCapabilities(int card, unsigned *topology, unsigned *caps, unsigned *refres) { return cm_birst_capabilities(card, topology, caps, refres); }
API int PIL_BirstInfo(int card, int sub, unsigned *poles, unsigned char *axis1, unsigned *line1, unsigned char *axis2, unsigned *line2)
{
	return cm_birst_info(card, sub, poles, axis1, line1, axis2, line2);
}
API int PIL_BirstSetControls(int card, unsigned data) { return cm_birst_set_controls(card, 1, data); }
API int PIL_BirstGetControls(int card, unsigned *data) { return cm_birst_get_controls(card, 1, data); }
API int PIL_BirstMeasurement(int card, int sub, unsigned *value) { return cm_birst_measurement(card, sub, value); }
API int PIL_BirstWriteCal(int card, int sub, unsigned pole, unsigned offset, unsigned n, const unsigned *data) { return cm_birst_write_cal(card, sub, pole, offset, n, data); }
API int PIL_BirstReadCal(int card, int sub, unsigned pole, unsigned offset, unsigned n, unsigned *data) { return cm_birst_read_cal(card, sub, pole, offset, n, data); }
API int PIL_BirstWriteCalDate(int card, int sub) { return cm_birst_write_cal_date(card, sub); }
API int PIL_BirstReadCalDate(int card, int sub, unsigned *year, unsigned *day) { return cm_birst_read_cal_date(card, sub, year, day); }
API int PIL_BirstGetAttribute(int card, int sub, int out, unsigned code, unsigned *value) { return cm_birst_get_attribute(card, sub, out, code, value); }
API int PIL_BirstSetControlsEx(int card, unsigned reg, unsigned data) { return cm_birst_set_controls(card, reg, data); }
API int PIL_BirstGetControlsEx(int card, unsigned reg, unsigned *data) { return cm_birst_get_controls(card, reg, data); }

/* DIO */
API int PIL_DIOCheckPortDisabled(int card, int sub, int *disabled) { return cm_dio_port_disabled(card, sub, disabled); }
API int PIL_DIOGetChannelDirection(int card, int sub, int channel, int *dir) { return cm_dio_get_channel_dir(card, sub, channel, dir); }
API int PIL_DIOGetPortDirection(int card, int sub, int *dir) { return cm_dio_get_port_dir(card, sub, dir); }
API int PIL_DIOPortReEnable(int card, int sub) { return cm_dio_port_reenable(card, sub); }
API int PIL_DIOSetChannelDirection(int card, int sub, int channel, int dir) { return cm_dio_set_channel_dir(card, sub, channel, dir); }
API int PIL_DIOSetPortDirection(int card, int sub, int dir) { return cm_dio_set_port_dir(card, sub, dir); }

/* Opens the card an alias names: "PXI<bus>::<slot>" (or "<bus>:<slot>"); the storage is not used. */
API int PIL_Init(const char *alias, const char *storage, int access, int *card)
{
	int bus, slot;
	(void)storage;
	if (!alias || !card) return CM_INVALIDPOINTER;
	if (access < 1 || access > 3) return CM_BADMODE;
	if (sscanf(alias, "PXI%d::%d", &bus, &slot) != 2 && sscanf(alias, "%d:%d", &bus, &slot) != 2) return CM_BADLOCATION;
	return cm_open_at(bus, slot, card);
}
