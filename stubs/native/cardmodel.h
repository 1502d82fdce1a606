/*
 * Stand-in for the switching and simulation cards behind the maker's drivers pilpxi.dll,
 * pipx40_32.dll and piplx_w32.dll: one simulated card model (a fixed set of PXI cards with their
 * subunits, states, masks, calibration stores and attributes) shared by libpilpxi.so,
 * libpipx40_32.so and libpiplx_w32.so. Every call answers with the error numbering of
 * Obnotra.Pilpxi.Interop ErrorCode (Obnotra.Piplx.Interop LXIErrorCode uses the same numbers; Obnotra.Pipx40.Interop maps them to its own base).
 */
#ifndef CARDMODEL_H
#define CARDMODEL_H

/* The model's functions stay inside each library, so that every driver keeps its own cards. */
#pragma GCC visibility push(hidden)

/* Error codes (Obnotra.Pilpxi.Interop ErrorCode). */
enum {
	CM_OK = 0, CM_NOCARD = 1, CM_NOINFO = 2, CM_DISABLED = 3, CM_BADSUB = 4, CM_BADBIT = 5,
	CM_NOCALDATA = 6, CM_BADARRAY = 7, CM_MUXILLEGAL = 8, CM_EXCESSCLOSURE = 9, CM_ILLEGALMASK = 10,
	CM_OUTPUTMASKED = 11, CM_BADLOCATION = 12, CM_READFAIL = 13, CM_WRITEFAIL = 14, CM_DRIVEROP = 15,
	CM_SUBTYPE = 17, CM_BADROW = 18, CM_BADCOLUMN = 19, CM_BADATTEN = 20, CM_BADVOLTAGE = 21,
	CM_BADCALINDEX = 22, CM_BADSEGMENT = 23, CM_BADFUNCCODE = 24, CM_BADSUBSWITCH = 25,
	CM_BADACTION = 26, CM_BADATTRCODE = 28, CM_ILLEGALOP = 30, CM_MATRIXRILLEGAL = 32,
	CM_BADRESISTANCE = 37, CM_BADSTORE = 38, CM_BADMODE = 39, CM_BADPOLE = 42,
	CM_MISSINGCAPABILITY = 43, CM_BADCURRENT = 47, CM_BADRANGE = 48, CM_ATTRUNSUPPORTED = 49,
	CM_BADREGISTER = 50, CM_BUFFERUNDERSIZE = 52, CM_BADATTRVALUE = 55, CM_INVALIDPOINTER = 56,
	CM_ATTRREADONLY = 57, CM_DIOPORTDISABLED = 64, CM_DIOINVALIDFILE = 65, CM_DIOFILEENTRY = 67,
	CM_HWILNOTSUPPORTED = 69, CM_BADTEMPERATURE = 73,
	CM_LASTERROR = 75
};

/* Subunit type codes (Obnotra.Pilpxi.Interop SubunitType). */
enum {
	CM_INPUT = 1, CM_INPUTCMP = 2, CM_SW = 1, CM_MUX = 2, CM_MUXM = 3, CM_MAT = 4, CM_MATR = 5,
	CM_DIG = 6, CM_RES = 7, CM_ATTEN = 8, CM_PSUDC = 9, CM_BATT = 10, CM_VSOURCE = 11, CM_MATP = 12,
	CM_MUXMS = 13, CM_FI = 14, CM_DM = 15, CM_PWRSRC = 16, CM_DIO = 17, CM_MATS = 18, CM_DAC = 19,
	CM_CMP = 20, CM_FG = 21
};

#define CM_VERSION 5160450 /* 450 after the MINVALUE offset, above the MINVERSION gate (435) */

const char *cm_error_text(int code);
int cm_status_text(int status, char *buf, int len);
int cm_set_mode(int flags);

int cm_count_free(int *n);
int cm_find_free(int n, int *bus, int *slot);
int cm_open_all(int *count);
int cm_open_at(int bus, int slot, int *card);
int cm_close(int card);
int cm_close_all(void);
int cm_card_is_open(int card);   /* nonzero when this card number (as PIL_OpenSpecifiedCard etc. hand out) is open */
int cm_vi_card(int vi);          /* the card number behind an open pipx40 session vi, or 0 when vi is no open session */
int cm_vi_open(int card, int *vi);
int cm_vi_close(int vi);
int cm_card_id(int card, char *buf, int len);
int cm_card_loc(int card, int *bus, int *slot);
int cm_ops_count(int card, int *n);
int cm_diagnostic(int card, char *buf, int len);
int cm_enum_subs(int card, int *in, int *out);
int cm_status(int card);
int cm_sub_status(int card, int sub);
int cm_sub_info(int card, int sub, int out, int *type, int *rows, int *cols);
int cm_sub_type(int card, int sub, int out, char *buf, int len);
int cm_settle_time(int card, int sub, int *t);
int cm_closure_limit(int card, int sub, int *l);
int cm_sub_attribute(int card, int sub, int out, int code, int *v);

int cm_clear_all(void);
int cm_clear_card(int card);
int cm_clear_sub(int card, int sub);
int cm_op_bit(int card, int sub, int bit, int action);
int cm_view_bit(int card, int sub, int bit, int *state);
int cm_view_sub(int card, int sub, unsigned *data, int words);  /* words < 0: the subunit's own size */
int cm_write_sub(int card, int sub, const unsigned *data, int words);
int cm_clear_mask(int card, int sub);
int cm_mask_bit(int card, int sub, int bit, int action);
int cm_view_mask_bit(int card, int sub, int bit, int *state);
int cm_view_mask(int card, int sub, unsigned *data, int words);
int cm_write_mask(int card, int sub, const unsigned *data, int words);
int cm_op_crosspoint(int card, int sub, int row, int col, int action);
int cm_view_crosspoint(int card, int sub, int row, int col, int *state);
int cm_mask_crosspoint(int card, int sub, int row, int col, int action);
int cm_view_mask_crosspoint(int card, int sub, int row, int col, int *state);
int cm_op_switch(int card, int sub, int func, int seg, int sw, int subsw, int action, int *state);
int cm_read_bit(int card, int sub, int bit, int *state);
int cm_read_sub(int card, int sub, unsigned *data, int words);

int cm_read_cal(int card, int sub, int idx, int *data);
int cm_write_cal(int card, int sub, int idx, int data);
int cm_write_cal_fp(int card, int sub, int store, int offset, int n, const double *data);
int cm_read_cal_fp(int card, int sub, int store, int offset, int n, double *data);
int cm_write_cal_date(int card, int sub, int store, int interval);
int cm_read_cal_date(int card, int sub, int store, int *year, int *day, int *interval);
int cm_set_cal_point(int card, int sub, int idx);

int cm_atten_info(int card, int sub, int *type, int *steps, float *step);
int cm_atten_set(int card, int sub, float db);
int cm_atten_get(int card, int sub, float *db);
int cm_atten_pad(int card, int sub, int pad, float *db);
int cm_atten_type(int card, int sub, char *buf, int len);

int cm_psu_info(int card, int sub, int *type, double *v, double *i, int *precis, int *caps);
int cm_psu_set_voltage(int card, int sub, double v);
int cm_psu_get_voltage(int card, int sub, double *v);
int cm_psu_enable(int card, int sub, int state);
int cm_psu_type(int card, int sub, char *buf, int len);

int cm_res_set(int card, int sub, int mode, double r);
int cm_res_get(int card, int sub, double *r);
int cm_res_info(int card, int sub, double *min, double *max, double *ref, double *precpc,
	double *precdelta, double *int1, double *intdelta, int *caps);

/* Battery simulator (which = 0 voltage, 1 current) and voltage source (which = 0 range, 1 voltage);
 * sub 0 addresses every subunit of the kind. */
int cm_batt_set(int card, int sub, int which, double v);
int cm_batt_get(int card, int sub, int which, double *v);
int cm_vs_set(int card, int sub, int which, double v);
int cm_vs_get(int card, int sub, int which, double *v);
int cm_set_enable(int card, int sub, int type, int pattern);
int cm_get_enable(int card, int sub, int type, int *pattern);
int cm_batt_interlock(int card, int sub, int *state);

/* Typed attributes: len < 0 means the caller gave no length (the attribute's natural size is used). */
int cm_get_attribute(int card, int sub, int out, int code, void *value, int len);
int cm_set_attribute(int card, int sub, int out, int code, const void *value, int len);

int cm_birst_capabilities(int card, unsigned *topology, unsigned *caps, unsigned *refres);
int cm_birst_info(int card, int sub, unsigned *poles, unsigned char *axis1, unsigned *line1,
	unsigned char *axis2, unsigned *line2);
int cm_birst_set_controls(int card, unsigned reg, unsigned data);
int cm_birst_get_controls(int card, unsigned reg, unsigned *data);
int cm_birst_measurement(int card, int sub, unsigned *value);
int cm_birst_write_cal(int card, int sub, unsigned pole, unsigned offset, unsigned n, const unsigned *data);
int cm_birst_read_cal(int card, int sub, unsigned pole, unsigned offset, unsigned n, unsigned *data);
int cm_birst_write_cal_date(int card, int sub);
int cm_birst_read_cal_date(int card, int sub, unsigned *year, unsigned *day);
int cm_birst_get_attribute(int card, int sub, int out, unsigned code, unsigned *value);

int cm_dio_port_disabled(int card, int sub, int *disabled);
int cm_dio_port_reenable(int card, int sub);
int cm_dio_set_channel_dir(int card, int sub, int channel, int dir);
int cm_dio_get_channel_dir(int card, int sub, int channel, int *dir);
int cm_dio_set_port_dir(int card, int sub, int dir);
int cm_dio_get_port_dir(int card, int sub, int *dir);
int cm_dio_save_pattern(int card, int sub, const char *file);
int cm_dio_load_pattern(int card, int sub, const char *file);
int cm_dio_validate_pattern(int card, const char *file, char *result, int len);

/* Copies a text into a caller's buffer of len bytes (len < 0: unknown, the text is copied whole). */
int cm_copy_text(const char *text, char *buf, int len);

#pragma GCC visibility pop
#endif
