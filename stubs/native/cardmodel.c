/*
 * Stand-in for the maker's PXI switching and simulation cards (see cardmodel.h): the one card
 * model behind libpilpxi.so (PIL_, PILFG_), libpipx40_32.so (pipx40_, pipxfg_) and libpiplx_w32.so
 * (PIPLX_). A fixed set of cards on bus 1; card numbers are the positions in that set (1..N).
 */
#include <math.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <time.h>
#include "cardmodel.h"

#define MAXSUB 10
#define MAXWORDS 64            /* 2048 bits per subunit */
#define NCAL 128               /* integer calibration values per subunit */
#define NCALFP 256             /* floating-point calibration values per store */
#define NBCAL 64               /* BIRST calibration values per pole */
#define NPAT 256               /* DIO pattern memory */
#define ATTRLEN 256

#define CAP_HWIL 1
#define CAP_MEAS 2
#define CAP_RCOUNT 4

typedef struct { int type, rows, cols; } subspec;
typedef struct {
	const char *code; int serial; int slot; int caps;
	int nin; subspec in[2]; int nout; subspec out[MAXSUB];
} cardspec;

/* The card set: every subunit type the libraries handle. */
static const cardspec specs[] = {
	{ "40-100-001", 1001, 1, CAP_RCOUNT, 2, { { CM_INPUT, 1, 16 }, { CM_INPUTCMP, 1, 8 } },
	  6, { { CM_SW, 1, 16 }, { CM_MUX, 1, 8 }, { CM_MUXM, 1, 8 }, { CM_DIG, 1, 16 }, { CM_MUXMS, 1, 8 }, { CM_FI, 1, 8 } } },
	{ "40-500-001", 1002, 2, CAP_RCOUNT, 0, { { 0 } },
	  4, { { CM_MAT, 8, 16 }, { CM_MATR, 4, 4 }, { CM_MATP, 4, 8 }, { CM_MATS, 4, 8 } } },
	{ "40-297-001", 1003, 3, 0, 0, { { 0 } }, 2, { { CM_RES, 1, 24 }, { CM_RES, 1, 16 } } },
	{ "40-884-001", 1004, 4, 0, 0, { { 0 } }, 1, { { CM_ATTEN, 1, 6 } } },
	{ "41-650-001", 1005, 5, 0, 0, { { 0 } }, 1, { { CM_MUX, 1, 8 } } },
	{ "41-750-001", 1006, 6, CAP_HWIL, 0, { { 0 } }, 2, { { CM_PSUDC, 1, 1 }, { CM_PWRSRC, 1, 1 } } },
	{ "41-752-001", 1007, 7, CAP_HWIL | CAP_MEAS, 0, { { 0 } }, 2, { { CM_BATT, 1, 1 }, { CM_BATT, 1, 1 } } },
	{ "41-610-001", 1008, 8, 0, 0, { { 0 } }, 2, { { CM_VSOURCE, 1, 1 }, { CM_VSOURCE, 1, 1 } } },
	{ "40-412-001", 1009, 9, 0, 0, { { 0 } }, 3, { { CM_DIO, 1, 8 }, { CM_DIO, 1, 8 }, { CM_DAC, 1, 4 } } },
	{ "40-265-001", 1010, 10, 0, 0, { { 0 } }, 1, { { CM_DM, 1, 1 } } },
	{ "60-590-001", 1011, 11, 0, 0, { { 0 } },
	  5, { { CM_MAT, 20, 40 }, { CM_SW, 1, 20 }, { CM_SW, 1, 40 }, { CM_SW, 1, 40 }, { CM_SW, 1, 40 } } },
	{ "60-590-002", 1012, 12, 0, 0, { { 0 } },
	  9, { { CM_MAT, 40, 40 }, { CM_SW, 1, 20 }, { CM_SW, 1, 40 }, { CM_SW, 1, 40 }, { CM_SW, 1, 40 },
	       { CM_SW, 1, 20 }, { CM_SW, 1, 40 }, { CM_SW, 1, 40 }, { CM_SW, 1, 40 } } },
	{ "41-620-001", 1013, 13, 0, 0, { { 0 } }, 3, { { CM_FG, 1, 1 }, { CM_FG, 1, 1 }, { CM_FG, 1, 1 } } },
};
#define NCARDS ((int)(sizeof specs / sizeof specs[0]))
#define BUS 1
#define BIRSTCARD 2

typedef struct {
	int type, rows, cols, bits, words, settle, limit;
	unsigned state[MAXWORDS], mask[MAXWORDS];
	unsigned long long xiso, yiso;
	double val[2];            /* resistance | attenuation | PSU voltage | battery V, I | vsource range, V */
	int enable;
	int cal[NCAL];
	double calfp[2][NCALFP];
	int caldate[2][3], calset[2];
	unsigned bcal[2][NBCAL], bdate[2], bdateset;
	unsigned dirs; int portdis;
	unsigned pattern[NPAT];
} sub_t;

typedef struct { int sub, out, code, len; unsigned char data[ATTRLEN]; } attr_t;

typedef struct {
	const cardspec *spec;
	int open, ops;
	sub_t in[2], out[MAXSUB];
	attr_t *attrs; int nattr;
	unsigned birst[3];
	sub_t birstcard;          /* BIRST calibration values and date of the card as a whole (subunit 0) */
	char validation[ATTRLEN];
} card_t;

static card_t cards[NCARDS];
static int ready, mode;
#define MAXVI 32
static int vis[MAXVI];   /* pipx40 sessions: card number per slot */
#define VIBASE 0x4000

static int is_matrix(int t) { return t == CM_MAT || t == CM_MATR || t == CM_MATP || t == CM_MATS; }

static void init_sub(sub_t *s, const subspec *sp, int out)
{
	memset(s, 0, sizeof *s);
	s->type = sp->type; s->rows = sp->rows; s->cols = sp->cols;
	s->bits = sp->rows * sp->cols;
	s->words = (s->bits + 31) / 32;
	s->limit = (out && sp->type == CM_MUX) ? 1 : s->bits;
	s->settle = (!out || sp->type == CM_DIG || sp->type == CM_DIO || sp->type >= CM_PSUDC) ? 0 : 3000;
	s->caldate[1][0] = 2026; s->caldate[1][1] = 1; s->caldate[1][2] = 365; s->calset[1] = 1;
	if (out && sp->type == CM_VSOURCE) s->val[0] = 20.0;
	if (out && sp->type == CM_RES) s->val[0] = sp->cols > 16 ? 10.0 : 0.0;
}

static void init(void)
{
	int c, i;
	if (ready) return;
	for (c = 0; c < NCARDS; c++) {
		card_t *k = &cards[c];
		k->spec = &specs[c];
		for (i = 0; i < specs[c].nin; i++) init_sub(&k->in[i], &specs[c].in[i], 0);
		for (i = 0; i < specs[c].nout; i++) init_sub(&k->out[i], &specs[c].out[i], 1);
	}
	cards[BIRSTCARD - 1].out[0].limit = 16;   /* the BIRST matrix card limits its closures */
	ready = 1;
}

static card_t *get_card(int card)
{
	init();
	if (card < 1 || card > NCARDS || !cards[card - 1].open) return NULL;
	return &cards[card - 1];
}

/* Looks up a subunit; out selects the output (1) or input (0) list. */
static int get_sub(int card, int sub, int out, card_t **kp, sub_t **sp)
{
	card_t *k = get_card(card);
	if (!k) return CM_NOCARD;
	if (sub < 1 || sub > (out ? k->spec->nout : k->spec->nin)) return CM_BADSUB;
	if (kp) *kp = k;
	*sp = out ? &k->out[sub - 1] : &k->in[sub - 1];
	return CM_OK;
}

static int get_typed(int card, int sub, int type, card_t **kp, sub_t **sp)
{
	int e = get_sub(card, sub, 1, kp, sp);
	if (e) return e;
	return (*sp)->type == type ? CM_OK : CM_SUBTYPE;
}

static int getbit(const unsigned *w, int bit) { return (w[(bit - 1) / 32] >> ((bit - 1) % 32)) & 1; }
static void setbit(unsigned *w, int bit, int on)
{
	if (on) w[(bit - 1) / 32] |= 1u << ((bit - 1) % 32);
	else w[(bit - 1) / 32] &= ~(1u << ((bit - 1) % 32));
}

static int count_bits(const unsigned *w, int words)
{
	int i, n = 0;
	for (i = 0; i < words; i++) n += __builtin_popcount(w[i]);
	return n;
}

int cm_copy_text(const char *text, char *buf, int len)
{
	int n = (int)strlen(text);
	if (!buf) return CM_INVALIDPOINTER;
	if (len >= 0 && n + 1 > len) {
		if (len > 0) { memcpy(buf, text, len - 1); buf[len - 1] = 0; }
		return CM_BUFFERUNDERSIZE;
	}
	memcpy(buf, text, n + 1);
	return CM_OK;
}

static const char *const errors[] = {
	"No error", "Specified card is not open", "Cannot obtain information for specified card",
	"Specified card is disabled", "Sub-unit value out-of-range for target card",
	"Bit-number out-of-range for target sub-unit", "Target sub-unit has no calibration data to read/write",
	"SAFEARRAY dimension or size is incorrect", "Non-zero write data is illegal for MUX sub-unit",
	"Execution would cause closure limit to be exceeded", "One or more of the specified channels cannot be masked",
	"Cannot activate an output that is masked", "Cannot open a card at the specified location",
	"Failed read from hardware", "Failed write to hardware", "Hardware driver could not perform the operation",
	"Incompatible hardware driver version", "Function call incompatible with sub-unit type or capabilities",
	"Matrix row value out-of-range", "Matrix column value out-of-range", "Attenuation value out-of-range",
	"Voltage value out-of-range", "Calibration index value out-of-range", "Segment number out-of-range",
	"Function code value out-of-range", "Subswitch value out-of-range", "Action code out-of-range",
	"Cannot execute due to corrupt sub-unit state", "Illegal attribute code", "Timeout writing to EEPROM",
	"Operation is illegal in the sub-unit's current state", "Invalid potentiometer number",
	"Operation would close more than one crosspoint in a row or column of an RF matrix",
	"Sub-unit channel is missing", "Card cannot be accessed (failed or removed)",
	"Floating-point format is not supported", "Sub-unit is not calibrated",
	"Resistance value out-of-range", "Invalid calibration store number", "Invalid mode value",
	"Conflicting device settings", "Function call incompatible with card type or capabilities",
	"Switch pole value out-of-range", "Card lacks the capability for this operation",
	"Card lacks the hardware for this operation", "Hardware fault", "Command execution failed",
	"Current value out-of-range", "Range value out-of-range", "Attribute is not supported by this sub-unit",
	"Register number out-of-range", "Operation is illegal for a MATRIXP sub-unit",
	"Buffer is too small for the data", "Access mode is inconsistent with the open card",
	"Resistance cannot be obtained", "Attribute value is invalid", "Invalid pointer",
	"Attribute is read-only", "Attribute is disabled", "PSU main output is disabled",
	"Out of heap memory", "Invalid process id", "Shared memory failure",
	"Card is opened by another process", "DIO port is disabled", "DIO pattern file is invalid",
	"DIO dynamic operation is active", "DIO pattern file entry error", "Reserved",
	"Hardware interlock is not supported", "Hardware interlock error",
	"Channel is in another measurement set", "Measured current exceeds its limit",
	"Temperature value out-of-range", "Comparator engine is running", "Pattern length is invalid for the DIO sub-unit",
};

const char *cm_error_text(int code)
{
	if (code < 0 || code > CM_LASTERROR) return NULL;
	return errors[code];
}

int cm_status_text(int status, char *buf, int len)
{
	static const struct { unsigned bit; const char *text; } st[] = {
		{ 0x80000000u, "No card" }, { 0x40000000u, "Wrong driver" }, { 0x20000000u, "EEPROM error" },
		{ 0x10000000u, "Disabled" }, { 0x08000000u, "No sub-unit" }, { 0x04000000u, "Busy" },
		{ 0x02000000u, "Hardware fault" }, { 0x00010000u, "BIRST enabled" },
	};
	char text[256] = "";
	unsigned i;
	if (status == 0) strcpy(text, "OK");
	for (i = 0; i < sizeof st / sizeof st[0]; i++)
		if ((unsigned)status & st[i].bit) { if (*text) strcat(text, ", "); strcat(text, st[i].text); }
	if (!*text) sprintf(text, "Status 0x%08X", (unsigned)status);
	return cm_copy_text(text, buf, len);
}

int cm_set_mode(int flags)
{
	int old = mode;
	mode = flags;
	return old;
}

/* ---- cards ---- */

int cm_count_free(int *n)
{
	int c, k = 0;
	init();
	if (!n) return CM_INVALIDPOINTER;
	for (c = 0; c < NCARDS; c++) if (!cards[c].open) k++;
	*n = k;
	return CM_OK;
}

int cm_find_free(int n, int *bus, int *slot)
{
	int c, k = 0;
	init();
	if (n < 0 || (n > 0 && (!bus || !slot))) return CM_BADARRAY;
	for (c = 0; c < NCARDS && k < n; c++)
		if (!cards[c].open) { bus[k] = BUS; slot[k] = specs[c].slot; k++; }
	return CM_OK;
}

int cm_open_all(int *count)
{
	int c;
	init();
	for (c = 0; c < NCARDS; c++) cards[c].open = 1;
	if (count) *count = NCARDS;
	return CM_OK;
}

int cm_open_at(int bus, int slot, int *card)
{
	int c;
	init();
	if (!card) return CM_INVALIDPOINTER;
	for (c = 0; c < NCARDS; c++)
		if (bus == BUS && specs[c].slot == slot) { cards[c].open = 1; *card = c + 1; return CM_OK; }
	return CM_BADLOCATION;
}

int cm_close(int card)
{
	card_t *k = get_card(card);
	int i;
	if (!k) return CM_NOCARD;
	k->open = 0;
	for (i = 0; i < MAXVI; i++) if (vis[i] == card) vis[i] = 0;
	return CM_OK;
}

int cm_close_all(void)
{
	int c;
	init();
	for (c = 0; c < NCARDS; c++) cards[c].open = 0;
	memset(vis, 0, sizeof vis);
	return CM_OK;
}

int cm_card_is_open(int card) { return get_card(card) != NULL; }

int cm_vi_card(int vi)
{
	if (vi < VIBASE || vi >= VIBASE + MAXVI) return 0;
	return cm_card_is_open(vis[vi - VIBASE]) ? vis[vi - VIBASE] : 0;
}

int cm_vi_open(int card, int *vi)
{
	int i;
	if (!get_card(card)) return CM_NOCARD;
	for (i = 0; i < MAXVI; i++)
		if (!cm_vi_card(VIBASE + i)) { vis[i] = card; *vi = VIBASE + i; return CM_OK; }
	return CM_DRIVEROP;
}

int cm_vi_close(int vi)
{
	int card = cm_vi_card(vi);
	if (!card) return CM_NOCARD;
	vis[vi - VIBASE] = 0;
	return cm_close(card);
}

int cm_card_id(int card, char *buf, int len)
{
	card_t *k = get_card(card);
	char text[64];
	if (!k) return CM_NOCARD;
	sprintf(text, "%s,%d,1.00", k->spec->code, k->spec->serial);
	return cm_copy_text(text, buf, len);
}

int cm_card_loc(int card, int *bus, int *slot)
{
	card_t *k = get_card(card);
	if (!k) return CM_NOCARD;
	*bus = BUS; *slot = k->spec->slot;
	return CM_OK;
}

int cm_ops_count(int card, int *n)
{
	card_t *k = get_card(card);
	if (!k) return CM_NOCARD;
	*n = k->ops;
	return CM_OK;
}

int cm_diagnostic(int card, char *buf, int len)
{
	card_t *k = get_card(card);
	char text[128];
	if (!k) return CM_NOCARD;
	sprintf(text, "%s: no faults, %d operations", k->spec->code, k->ops);
	return cm_copy_text(text, buf, len);
}

int cm_enum_subs(int card, int *in, int *out)
{
	card_t *k = get_card(card);
	if (!k) return CM_NOCARD;
	*in = k->spec->nin; *out = k->spec->nout;
	return CM_OK;
}

int cm_status(int card)
{
	card_t *k = get_card(card);
	if (!k) return (int)0x80000000u;
	return (card == BIRSTCARD && (k->birst[1] & 1)) ? 0x00010000 : 0;
}

/* The user store's calibration is due once its interval (days) from the date written has run out. */
static int cal_due(const sub_t *s)
{
	struct tm tm;
	if (!s->calset[0]) return 0;
	memset(&tm, 0, sizeof tm);
	tm.tm_year = s->caldate[0][0] - 1900; tm.tm_mday = s->caldate[0][1];
	return time(NULL) >= timegm(&tm) + (time_t)s->caldate[0][2] * 86400;
}

int cm_sub_status(int card, int sub)
{
	card_t *k = get_card(card);
	int st;
	if (!k) return (int)0x80000000u;
	if (sub < 1 || sub > k->spec->nout) return 0x08000000;
	st = cal_due(&k->out[sub - 1]) ? 0x00020000 : 0;                           /* calibration due */
	if (k->out[sub - 1].type == CM_PSUDC && !k->out[sub - 1].enable) st |= 0x00800000;   /* PSU inhibited */
	return st;
}

int cm_sub_info(int card, int sub, int out, int *type, int *rows, int *cols)
{
	sub_t *s;
	int e = get_sub(card, sub, out, NULL, &s);
	if (e) return e;
	*type = s->type; *rows = s->rows; *cols = s->cols;
	return CM_OK;
}

static const char *type_name(int type, int out)
{
	static const char *const names[] = { "", "SWITCH", "MUX", "MUXM", "MATRIX", "MATRIXR", "DIGITAL", "RES",
		"ATTEN", "PSUDC", "BATT", "VSOURCE", "MATRIXP", "MUXMS", "FI", "DM", "PWRSRC", "DIO", "MATRIXS",
		"DAC", "CMP", "FG" };
	if (!out) return type == CM_INPUT ? "INPUT" : "INPUTCMP";
	return names[type];
}

int cm_sub_type(int card, int sub, int out, char *buf, int len)
{
	sub_t *s;
	char text[64];
	int e = get_sub(card, sub, out, NULL, &s);
	if (e) return e;
	if (is_matrix(s->type) && out) sprintf(text, "%s(%dX%d)", type_name(s->type, out), s->rows, s->cols);
	else sprintf(text, "%s(%d)", type_name(s->type, out), s->bits);
	return cm_copy_text(text, buf, len);
}

int cm_settle_time(int card, int sub, int *t)
{
	sub_t *s;
	int e = get_sub(card, sub, 1, NULL, &s);
	if (e) return e;
	*t = s->settle;
	return CM_OK;
}

int cm_closure_limit(int card, int sub, int *l)
{
	sub_t *s;
	int e = get_sub(card, sub, 1, NULL, &s);
	if (e) return e;
	*l = s->limit;
	return CM_OK;
}

int cm_sub_attribute(int card, int sub, int out, int code, int *v)
{
	sub_t *s;
	int e = get_sub(card, sub, out, NULL, &s);
	if (e) return e;
	switch (code) {
	case 1: *v = 1; break;                                         /* channel subswitches */
	case 2: case 3: *v = s->type == CM_MAT ? 1 : 0; break;          /* X/Y isolation subswitches */
	case 4: case 5: *v = 0; break;                                  /* loop-thru subswitches */
	case 6: *v = s->type == CM_MATP ? 1 : 0; break;                 /* MATRIXP topology: restrictive X */
	case 256: case 512: *v = 1; break;                              /* one X and one Y segment */
	case 257: *v = s->cols; break;
	case 513: *v = s->rows; break;
	default:
		if ((code > 257 && code <= 268) || code == 514) { *v = 0; break; }
		return CM_BADATTRCODE;
	}
	return CM_OK;
}

/* ---- switching ---- */

static int switchable(const sub_t *s)
{
	return s->bits > 0 && s->type != CM_PSUDC && s->type != CM_BATT && s->type != CM_VSOURCE
		&& s->type != CM_PWRSRC && s->type != CM_DM && s->type != CM_FG && s->type != CM_DAC;
}

/* Checks that a new state of the subunit obeys its rules, then takes it. */
static int apply(card_t *k, sub_t *s, const unsigned *w)
{
	int i, r, c, n = count_bits(w, s->words);
	for (i = 0; i < s->words; i++)
		if (w[i] & s->mask[i] & ~s->state[i]) return CM_OUTPUTMASKED;
	if (s->type == CM_MUX && n > 1) return CM_MUXILLEGAL;
	if (n > s->limit) return CM_EXCESSCLOSURE;
	if (s->type == CM_MATR)
		for (r = 1; r <= s->rows; r++)
			for (c = 1; c <= s->cols; c++) {
				int j, b = (r - 1) * s->cols + c;
				if (!getbit(w, b)) continue;
				for (j = 1; j <= s->cols; j++) if (j != c && getbit(w, (r - 1) * s->cols + j)) return CM_MATRIXRILLEGAL;
				for (j = 1; j <= s->rows; j++) if (j != r && getbit(w, (j - 1) * s->cols + c)) return CM_MATRIXRILLEGAL;
			}
	if (s->type == CM_DIO) {
		for (i = 1; i <= s->bits; i++)
			if (getbit(w, i) && !((s->dirs >> (i - 1)) & 1)) { s->portdis = 1; return CM_DIOPORTDISABLED; }
	}
	memcpy(s->state, w, s->words * sizeof(unsigned));
	k->ops++;
	return CM_OK;
}

static int out_sub(int card, int sub, card_t **k, sub_t **s)
{
	int e = get_sub(card, sub, 1, k, s);
	if (e) return e;
	if (!switchable(*s)) return CM_SUBTYPE;
	if ((*s)->type == CM_DIO && (*s)->portdis) return CM_DIOPORTDISABLED;
	return CM_OK;
}

int cm_clear_sub(int card, int sub)
{
	card_t *k;
	sub_t *s;
	int e = get_sub(card, sub, 1, &k, &s);
	if (e) return e;
	memset(s->state, 0, sizeof s->state);
	s->xiso = s->yiso = 0;
	k->ops++;
	return CM_OK;
}

int cm_clear_card(int card)
{
	card_t *k = get_card(card);
	int i;
	if (!k) return CM_NOCARD;
	for (i = 1; i <= k->spec->nout; i++) cm_clear_sub(card, i);
	return CM_OK;
}

int cm_clear_all(void)
{
	int c;
	init();
	for (c = 1; c <= NCARDS; c++) if (cards[c - 1].open) cm_clear_card(c);
	return CM_OK;
}

int cm_op_bit(int card, int sub, int bit, int action)
{
	card_t *k;
	sub_t *s;
	unsigned w[MAXWORDS];
	int e = out_sub(card, sub, &k, &s);
	if (e) return e;
	if (bit < 1 || bit > s->bits) return CM_BADBIT;
	memcpy(w, s->state, sizeof w);
	if (action && s->type == CM_MUX) memset(w, 0, sizeof w);   /* a multiplexer switches to the new channel */
	setbit(w, bit, action != 0);
	return apply(k, s, w);
}

int cm_view_bit(int card, int sub, int bit, int *state)
{
	sub_t *s;
	int e = get_sub(card, sub, 1, NULL, &s);
	if (e) return e;
	if (bit < 1 || bit > s->bits) return CM_BADBIT;
	*state = getbit(s->state, bit);
	return CM_OK;
}

static int copy_words(const unsigned *from, int have, unsigned *to, int words)
{
	if (!to) return CM_INVALIDPOINTER;
	if (words >= 0 && words < have) return CM_BADARRAY;
	memcpy(to, from, have * sizeof(unsigned));
	return CM_OK;
}

int cm_view_sub(int card, int sub, unsigned *data, int words)
{
	sub_t *s;
	int e = get_sub(card, sub, 1, NULL, &s);
	if (e) return e;
	return copy_words(s->state, s->words, data, words);
}

static int take_words(const sub_t *s, const unsigned *data, int words, unsigned *w)
{
	int i;
	if (!data) return CM_INVALIDPOINTER;
	if (words >= 0 && words < s->words) return CM_BADARRAY;
	memset(w, 0, MAXWORDS * sizeof(unsigned));
	memcpy(w, data, s->words * sizeof(unsigned));
	for (i = s->bits + 1; i <= s->words * 32; i++) setbit(w, i, 0);
	return CM_OK;
}

int cm_write_sub(int card, int sub, const unsigned *data, int words)
{
	card_t *k;
	sub_t *s;
	unsigned w[MAXWORDS];
	int e = out_sub(card, sub, &k, &s);
	if (e || (e = take_words(s, data, words, w))) return e;
	return apply(k, s, w);
}

int cm_clear_mask(int card, int sub)
{
	sub_t *s;
	int e = get_sub(card, sub, 1, NULL, &s);
	if (e) return e;
	memset(s->mask, 0, sizeof s->mask);
	return CM_OK;
}

int cm_mask_bit(int card, int sub, int bit, int action)
{
	card_t *k;
	sub_t *s;
	int e = out_sub(card, sub, &k, &s);
	if (e) return e;
	if (bit < 1 || bit > s->bits) return CM_BADBIT;
	setbit(s->mask, bit, action != 0);
	return CM_OK;
}

int cm_view_mask_bit(int card, int sub, int bit, int *state)
{
	sub_t *s;
	int e = get_sub(card, sub, 1, NULL, &s);
	if (e) return e;
	if (bit < 1 || bit > s->bits) return CM_BADBIT;
	*state = getbit(s->mask, bit);
	return CM_OK;
}

int cm_view_mask(int card, int sub, unsigned *data, int words)
{
	sub_t *s;
	int e = get_sub(card, sub, 1, NULL, &s);
	if (e) return e;
	return copy_words(s->mask, s->words, data, words);
}

int cm_write_mask(int card, int sub, const unsigned *data, int words)
{
	card_t *k;
	sub_t *s;
	unsigned w[MAXWORDS];
	int e = out_sub(card, sub, &k, &s);
	if (e || (e = take_words(s, data, words, w))) return e;
	memcpy(s->mask, w, sizeof s->mask);
	return CM_OK;
}

static int crosspoint(int card, int sub, int row, int col, card_t **k, sub_t **s, int *bit)
{
	int e = get_sub(card, sub, 1, k, s);
	if (e) return e;
	if (!is_matrix((*s)->type)) return CM_SUBTYPE;
	if (row < 1 || row > (*s)->rows) return CM_BADROW;
	if (col < 1 || col > (*s)->cols) return CM_BADCOLUMN;
	*bit = (row - 1) * (*s)->cols + col;
	return CM_OK;
}

int cm_op_crosspoint(int card, int sub, int row, int col, int action)
{
	card_t *k;
	sub_t *s;
	int bit, e = crosspoint(card, sub, row, col, &k, &s, &bit);
	return e ? e : cm_op_bit(card, sub, bit, action);
}

int cm_view_crosspoint(int card, int sub, int row, int col, int *state)
{
	card_t *k;
	sub_t *s;
	int bit, e = crosspoint(card, sub, row, col, &k, &s, &bit);
	return e ? e : cm_view_bit(card, sub, bit, state);
}

int cm_mask_crosspoint(int card, int sub, int row, int col, int action)
{
	card_t *k;
	sub_t *s;
	int bit, e = crosspoint(card, sub, row, col, &k, &s, &bit);
	return e ? e : cm_mask_bit(card, sub, bit, action);
}

int cm_view_mask_crosspoint(int card, int sub, int row, int col, int *state)
{
	card_t *k;
	sub_t *s;
	int bit, e = crosspoint(card, sub, row, col, &k, &s, &bit);
	return e ? e : cm_view_mask_bit(card, sub, bit, state);
}

/* Channel switches are numbered like bits (segment 1); isolation switches: X one per column, Y one per row. */
int cm_op_switch(int card, int sub, int func, int seg, int sw, int subsw, int action, int *state)
{
	card_t *k;
	sub_t *s;
	unsigned long long *iso;
	int n, e = out_sub(card, sub, &k, &s);
	if (e) return e;
	if (action < 0 || action > 2) return CM_BADACTION;
	if (seg != 1) return CM_BADSEGMENT;
	if (subsw != 1) return CM_BADSUBSWITCH;
	if (func == 0) {
		if (sw < 1 || sw > s->bits) return CM_BADBIT;
		if (action && (e = cm_op_bit(card, sub, sw, action == 2))) return e;
		*state = getbit(s->state, sw);
		return CM_OK;
	}
	if ((func != 1 && func != 2) || s->type != CM_MAT) return CM_BADFUNCCODE;
	iso = func == 1 ? &s->xiso : &s->yiso;
	n = func == 1 ? s->cols : s->rows;
	if (sw < 1 || sw > n) return CM_BADBIT;
	if (action == 2) *iso |= 1ull << (sw - 1);
	if (action == 1) *iso &= ~(1ull << (sw - 1));
	if (action) k->ops++;
	*state = (int)((*iso >> (sw - 1)) & 1);
	return CM_OK;
}

/* Inputs are wired back to the outputs: input subunit n reads the state of output subunit n. */
static void input_words(card_t *k, int sub, unsigned *w)
{
	sub_t *in = &k->in[sub - 1];
	int i;
	memset(w, 0, MAXWORDS * sizeof(unsigned));
	if (sub <= k->spec->nout)
		for (i = 1; i <= in->bits && i <= k->out[sub - 1].bits; i++) setbit(w, i, getbit(k->out[sub - 1].state, i));
}

int cm_read_bit(int card, int sub, int bit, int *state)
{
	card_t *k;
	sub_t *s;
	unsigned w[MAXWORDS];
	int e = get_sub(card, sub, 0, &k, &s);
	if (e) return e;
	if (bit < 1 || bit > s->bits) return CM_BADBIT;
	input_words(k, sub, w);
	*state = getbit(w, bit);
	return CM_OK;
}

int cm_read_sub(int card, int sub, unsigned *data, int words)
{
	card_t *k;
	sub_t *s;
	unsigned w[MAXWORDS];
	int e = get_sub(card, sub, 0, &k, &s);
	if (e) return e;
	input_words(k, sub, w);
	return copy_words(w, s->words, data, words);
}

/* ---- calibration ---- */

int cm_read_cal(int card, int sub, int idx, int *data)
{
	sub_t *s;
	int e = get_sub(card, sub, 1, NULL, &s);
	if (e) return e;
	if (idx < 0 || idx >= NCAL) return CM_BADCALINDEX;
	*data = s->cal[idx];
	return CM_OK;
}

int cm_write_cal(int card, int sub, int idx, int data)
{
	sub_t *s;
	int e = get_sub(card, sub, 1, NULL, &s);
	if (e) return e;
	if (idx < 0 || idx >= NCAL) return CM_BADCALINDEX;
	s->cal[idx] = data;
	return CM_OK;
}

static int cal_fp(int card, int sub, int store, int offset, int n, sub_t **s)
{
	int e = get_sub(card, sub, 1, NULL, s);
	if (e) return e;
	if (store != 0 && store != 1) return CM_BADSTORE;
	if (offset < 0 || n < 0 || offset + n > NCALFP) return CM_BADCALINDEX;
	return CM_OK;
}

int cm_write_cal_fp(int card, int sub, int store, int offset, int n, const double *data)
{
	sub_t *s;
	int e = cal_fp(card, sub, store, offset, n, &s);
	if (e) return e;
	memcpy(&s->calfp[store][offset], data, n * sizeof(double));
	return CM_OK;
}

int cm_read_cal_fp(int card, int sub, int store, int offset, int n, double *data)
{
	sub_t *s;
	int e = cal_fp(card, sub, store, offset, n, &s);
	if (e) return e;
	memcpy(data, &s->calfp[store][offset], n * sizeof(double));
	return CM_OK;
}

static void today(unsigned *year, unsigned *day)
{
	time_t t = time(NULL);
	struct tm tm;
	gmtime_r(&t, &tm);
	*year = tm.tm_year + 1900; *day = tm.tm_yday + 1;
}

int cm_write_cal_date(int card, int sub, int store, int interval)
{
	sub_t *s;
	unsigned y, d;
	int e = cal_fp(card, sub, store, 0, 0, &s);
	if (e) return e;
	if (interval < 0) return CM_BADATTRVALUE;
	today(&y, &d);
	s->caldate[store][0] = y; s->caldate[store][1] = d; s->caldate[store][2] = interval;
	s->calset[store] = 1;
	return CM_OK;
}

int cm_read_cal_date(int card, int sub, int store, int *year, int *day, int *interval)
{
	sub_t *s;
	int e = cal_fp(card, sub, store, 0, 0, &s);
	if (e) return e;
	if (!s->calset[store]) return CM_NOCALDATA;
	*year = s->caldate[store][0]; *day = s->caldate[store][1]; *interval = s->caldate[store][2];
	return CM_OK;
}

/* A calibration point sets a resistor to the value held at that index of its user store. */
int cm_set_cal_point(int card, int sub, int idx)
{
	sub_t *s;
	int e = get_typed(card, sub, CM_RES, NULL, &s);
	if (e) return e;
	if (idx < 0 || idx >= NCALFP) return CM_BADCALINDEX;
	s->val[0] = s->calfp[0][idx];
	return CM_OK;
}

/* ---- attenuator: pad n attenuates 2^(n-1) dB ---- */

int cm_atten_info(int card, int sub, int *type, int *steps, float *step)
{
	sub_t *s;
	int e = get_typed(card, sub, CM_ATTEN, NULL, &s);
	if (e) return e;
	*type = s->type; *steps = 1 << s->bits; *step = 1.0f;
	return CM_OK;
}

int cm_atten_set(int card, int sub, float db)
{
	card_t *k;
	sub_t *s;
	unsigned w[MAXWORDS] = { 0 };
	int e = get_typed(card, sub, CM_ATTEN, &k, &s);
	if (e) return e;
	if (db < 0 || db > (1 << s->bits) - 1 || db != floorf(db)) return CM_BADATTEN;
	w[0] = (unsigned)db;
	return apply(k, s, w);
}

int cm_atten_get(int card, int sub, float *db)
{
	sub_t *s;
	int e = get_typed(card, sub, CM_ATTEN, NULL, &s);
	if (e) return e;
	*db = (float)s->state[0];
	return CM_OK;
}

int cm_atten_pad(int card, int sub, int pad, float *db)
{
	sub_t *s;
	int e = get_typed(card, sub, CM_ATTEN, NULL, &s);
	if (e) return e;
	if (pad < 1 || pad > s->bits) return CM_BADBIT;
	*db = (float)(1 << (pad - 1));
	return CM_OK;
}

int cm_atten_type(int card, int sub, char *buf, int len)
{
	sub_t *s;
	int e = get_typed(card, sub, CM_ATTEN, NULL, &s);
	return e ? e : cm_copy_text("Programmable RF attenuator, 0-63 dB in 1 dB steps", buf, len);
}

/* ---- power supply: 0-30 V, 2 A ---- */

int cm_psu_info(int card, int sub, int *type, double *v, double *i, int *precis, int *caps)
{
	sub_t *s;
	int e = get_typed(card, sub, CM_PSUDC, NULL, &s);
	if (e) return e;
	*type = s->type; *v = 30.0; *i = 2.0; *precis = 12; *caps = 1 | 2 | 4;
	return CM_OK;
}

int cm_psu_set_voltage(int card, int sub, double v)
{
	card_t *k;
	sub_t *s;
	int e = get_typed(card, sub, CM_PSUDC, &k, &s);
	if (e) return e;
	if (v < 0 || v > 30.0) return CM_BADVOLTAGE;
	s->val[0] = v;
	k->ops++;
	return CM_OK;
}

int cm_psu_get_voltage(int card, int sub, double *v)
{
	sub_t *s;
	int e = get_typed(card, sub, CM_PSUDC, NULL, &s);
	if (e) return e;
	*v = s->val[0];
	return CM_OK;
}

int cm_psu_enable(int card, int sub, int state)
{
	sub_t *s;
	int e = get_typed(card, sub, CM_PSUDC, NULL, &s);
	if (e) return e;
	s->enable = state != 0;
	s->state[0] = s->enable;
	return CM_OK;
}

int cm_psu_type(int card, int sub, char *buf, int len)
{
	sub_t *s;
	int e = get_typed(card, sub, CM_PSUDC, NULL, &s);
	return e ? e : cm_copy_text("PSUDC 30V 2A", buf, len);
}

/* ---- resistor: the 24-bit one is a precision resistor (10 ohm - 1 Mohm, 0.01 ohm steps),
 *      the 16-bit one a plain chain (0 - 65535 ohm, 1 ohm steps) ---- */

int cm_res_info(int card, int sub, double *min, double *max, double *ref, double *precpc,
	double *precdelta, double *int1, double *intdelta, int *caps)
{
	sub_t *s;
	int e = get_typed(card, sub, CM_RES, NULL, &s);
	if (e) return e;
	if (s->bits > 16) { *min = 10.0; *max = 1e6; *ref = 1000.0; *precpc = 0.1; *precdelta = 0.01; *int1 = 0; *intdelta = 0; *caps = 1 | 2 | 8; }
	else { *min = 0; *max = 65535.0; *ref = 0; *precpc = 0; *precdelta = 0; *int1 = 0; *intdelta = 0; *caps = 0; }
	return CM_OK;
}

int cm_res_set(int card, int sub, int mode_, double r)
{
	card_t *k;
	sub_t *s;
	double min, max, step;
	int e = get_typed(card, sub, CM_RES, &k, &s);
	if (e) return e;
	if ((mode_ < 0 || mode_ > 7) && mode_ != 999) return CM_BADMODE;
	min = s->bits > 16 ? 10.0 : 0.0; max = s->bits > 16 ? 1e6 : 65535.0; step = s->bits > 16 ? 0.01 : 1.0;
	if (r < min || r > max) return CM_BADRESISTANCE;
	if (mode_ == 999) return CM_OK;
	s->val[0] = floor(r / step + 0.5) * step;
	s->state[0] = (unsigned)floor(r / step + 0.5) & ((1u << s->bits) - 1);
	k->ops++;
	return CM_OK;
}

int cm_res_get(int card, int sub, double *r)
{
	sub_t *s;
	int e = get_typed(card, sub, CM_RES, NULL, &s);
	if (e) return e;
	*r = s->val[0];
	return CM_OK;
}

/* ---- battery simulator (0-20 V, 0-2 A) and voltage source (ranges of the SetRange attribute) ---- */

static const double vs_range[4] = { 20.0, 0.02, 2.0, 20.0 };

/* Runs f on one subunit of the type, or on every one for sub 0. */
static int each(int card, int sub, int type, int (*f)(card_t *, sub_t *, void *), void *arg)
{
	card_t *k;
	sub_t *s;
	int i, e, found = 0;
	if (sub != 0) {
		if ((e = get_typed(card, sub, type, &k, &s))) return e;
		return f(k, s, arg);
	}
	if (!(k = get_card(card))) return CM_NOCARD;
	for (i = 0; i < k->spec->nout; i++)
		if (k->out[i].type == type) { found = 1; if ((e = f(k, &k->out[i], arg))) return e; }
	return found ? CM_OK : CM_SUBTYPE;
}

typedef struct { int which; double v; } setarg;

static int batt_set1(card_t *k, sub_t *s, void *p)
{
	setarg *a = p;
	if (a->which == 0 && (a->v < 0 || a->v > 20.0)) return CM_BADVOLTAGE;
	if (a->which == 1 && (a->v < 0 || a->v > 2.0)) return CM_BADCURRENT;
	s->val[a->which] = a->v;
	k->ops++;
	return CM_OK;
}

int cm_batt_set(int card, int sub, int which, double v)
{
	setarg a = { which, v };
	return each(card, sub, CM_BATT, batt_set1, &a);
}

static int get_value(int card, int sub, int type, int which, double *v)
{
	card_t *k;
	sub_t *s;
	int i, e;
	if (sub == 0) {
		if (!(k = get_card(card))) return CM_NOCARD;
		for (i = 0; i < k->spec->nout && k->out[i].type != type; i++) ;
		if (i == k->spec->nout) return CM_SUBTYPE;
		sub = i + 1;
	}
	if ((e = get_typed(card, sub, type, &k, &s))) return e;
	*v = s->val[which];
	return CM_OK;
}

int cm_batt_get(int card, int sub, int which, double *v) { return get_value(card, sub, CM_BATT, which, v); }

static int range_code(double r)
{
	int i;
	for (i = 1; i < 4; i++) if (r <= vs_range[i]) return i;
	return -1;
}

static int vs_set1(card_t *k, sub_t *s, void *p)
{
	setarg *a = p;
	if (a->which == 0) {
		if (a->v <= 0 || range_code(a->v) < 0) return CM_BADRANGE;
		s->val[0] = vs_range[range_code(a->v)];
	} else {
		if (fabs(a->v) > s->val[0]) return CM_BADVOLTAGE;
		s->val[1] = a->v;
	}
	k->ops++;
	return CM_OK;
}

int cm_vs_set(int card, int sub, int which, double v)
{
	setarg a = { which, v };
	return each(card, sub, CM_VSOURCE, vs_set1, &a);
}

int cm_vs_get(int card, int sub, int which, double *v) { return get_value(card, sub, CM_VSOURCE, which, v); }

static int enable1(card_t *k, sub_t *s, void *p)
{
	(void)k;
	s->enable = *(int *)p;
	s->state[0] = s->enable != 0;
	return CM_OK;
}

/* For sub 0 the pattern holds one bit per subunit of the type, in subunit order. */
int cm_set_enable(int card, int sub, int type, int pattern)
{
	card_t *k;
	int i, n = 0, on;
	if (sub != 0) { on = pattern != 0; return each(card, sub, type, enable1, &on); }
	if (!(k = get_card(card))) return CM_NOCARD;
	for (i = 0; i < k->spec->nout; i++)
		if (k->out[i].type == type) { on = (pattern >> n++) & 1; enable1(k, &k->out[i], &on); }
	return n ? CM_OK : CM_SUBTYPE;
}

int cm_get_enable(int card, int sub, int type, int *pattern)
{
	card_t *k;
	sub_t *s;
	int i, n = 0, e;
	if (sub != 0) {
		if ((e = get_typed(card, sub, type, &k, &s))) return e;
		*pattern = s->enable != 0;
		return CM_OK;
	}
	if (!(k = get_card(card))) return CM_NOCARD;
	*pattern = 0;
	for (i = 0; i < k->spec->nout; i++)
		if (k->out[i].type == type) *pattern |= (k->out[i].enable != 0) << n++;
	return n ? CM_OK : CM_SUBTYPE;
}

int cm_batt_interlock(int card, int sub, int *state)
{
	card_t *k = get_card(card);
	sub_t *s;
	int e;
	if (!k) return CM_NOCARD;
	if (sub != 0 && (e = get_typed(card, sub, CM_BATT, NULL, &s))) return e;
	if (!(k->spec->caps & CAP_HWIL)) return CM_HWILNOTSUPPORTED;
	*state = 1;
	return CM_OK;
}

/* ---- typed attributes ---- */

static int in_ranges(int code, const int *r)
{
	for (; r[0]; r += 2) if (code >= r[0] && code <= r[1]) return 1;
	return 0;
}

/* 'i' int32, 'd' double, 'b' byte, 's' text, 'D' double array; 0 for a code the driver lacks. */
static int attr_kind(int code)
{
	static const int valid[] = { 1024, 1057, 1070, 1073, 1085, 1091, 1104, 1134, 1136, 1142, 1152, 1158,
		1168, 1174, 1184, 1184, 1200, 1217, 1232, 1234, 4096, 4101, 4103, 4114, 4352, 4358, 4608, 4630, 0 };
	static const int dbl[] = { 1028, 1028, 1035, 1052, 1088, 1089, 1107, 1110, 1124, 1124, 1129, 1134,
		1138, 1140, 1142, 1142, 1155, 1155, 1200, 1200, 1203, 1206, 1209, 1216, 4097, 4097,
		4613, 4613, 0 };                          /* VDT positions, delays, levels, offsets: int, as Obnotra.Lxi.Piplx reads them */
	static const int byt[] = { 1053, 1055, 1090, 1090, 0 };
	static const int str[] = { 1056, 1056, 1119, 1119, 4103, 4103, 4110, 4112, 4358, 4358, 0 };
	if (!in_ranges(code, valid)) return 0;
	if (code == 1070 || code == 1071 || code == 1157) return 'D';
	if (in_ranges(code, dbl)) return 'd';
	if (in_ranges(code, byt)) return 'b';
	if (in_ranges(code, str)) return 's';
	return 'i';
}

static int kind_size(int kind, const sub_t *s)
{
	switch (kind) {
	case 'd': return 8;
	case 'b': return 1;
	case 's': return ATTRLEN;
	case 'D': return 8 * (s ? (s->bits < ATTRLEN / 8 ? s->bits : ATTRLEN / 8) : 2);
	default: return 4;
	}
}

static attr_t *find_attr(card_t *k, int sub, int out, int code, int create)
{
	int i;
	for (i = 0; i < k->nattr; i++)
		if (k->attrs[i].sub == sub && k->attrs[i].out == out && k->attrs[i].code == code) return &k->attrs[i];
	if (!create) return NULL;
	k->attrs = realloc(k->attrs, (k->nattr + 1) * sizeof(attr_t));
	memset(&k->attrs[k->nattr], 0, sizeof(attr_t));
	k->attrs[k->nattr].sub = sub; k->attrs[k->nattr].out = out; k->attrs[k->nattr].code = code;
	return &k->attrs[k->nattr++];
}

static double stored_double(card_t *k, int sub, int code, double dflt)
{
	attr_t *a = find_attr(k, sub, 1, code, 0);
	double v = dflt;
	if (a) memcpy(&v, a->data, sizeof v);
	return v;
}

static int stored_int(card_t *k, int sub, int out, int code, int dflt)
{
	attr_t *a = find_attr(k, sub, out, code, 0);
	int v = dflt;
	if (a) memcpy(&v, a->data, sizeof v);
	return v;
}

/* Thermocouple simulation: a linear Seebeck coefficient per type (B E J K N R S T), in V per kelvin. */
static const double seebeck[8] = { 6e-6, 68e-6, 55e-6, 41e-6, 39e-6, 10e-6, 10e-6, 43e-6 };

static double thermo_k(card_t *k, int sub)
{
	int t = stored_int(k, sub, 1, 1201, 3);
	return seebeck[t >= 0 && t < 8 ? t : 3];
}

static double to_celsius(card_t *k, int sub, double t)
{
	int scale = stored_int(k, sub, 1, 1202, 0);
	return scale == 1 ? (t - 32.0) * 5.0 / 9.0 : scale == 2 ? t - 273.15 : t;
}

static double from_celsius(card_t *k, int sub, double c)
{
	int scale = stored_int(k, sub, 1, 1202, 0);
	return scale == 1 ? c * 9.0 / 5.0 + 32.0 : scale == 2 ? c + 273.15 : c;
}

/* DioAllPortData: the pattern at pos of each DIO port of the card, one int a port, copied into get
 * and from set where given; gives their bytes. */
static int all_ports(card_t *k, int pos, unsigned char *get, const unsigned char *set)
{
	int i, n = 0;
	for (i = 0; i < k->spec->nout; i++)
		if (k->out[i].type == CM_DIO) {
			if (get) memcpy(get + n, &k->out[i].pattern[pos], 4);
			if (set) memcpy(&k->out[i].pattern[pos], set + n, 4);
			n += 4;
		}
	return n;
}

/* Default of an attribute never set. */
static void attr_default(card_t *k, sub_t *s, int code, unsigned char *buf)
{
	static const double rng[3][6] = {   /* min, med, max, max deviation, precision %, precision delta */
		{ -0.02, 0.0, 0.02, 1e-5, 0.01, 1e-6 }, { -2.0, 0.0, 2.0, 1e-3, 0.01, 1e-4 }, { -20.0, 0.0, 20.0, 1e-2, 0.01, 1e-3 } };
	int i = 0;
	double d = 0;
	if (code >= 1035 && code <= 1052) {
		int r = (code - 1035) / 6, f = (code - 1035) % 6;
		d = rng[r][f];
		memcpy(buf, &d, 8);
		return;
	}
	switch (code) {
	case 1034: i = s && s->type == CM_VSOURCE ? range_code(s->val[0]) : 0; break;
	case 1029: i = 1; break;
	case 1085: i = 40000 + k->spec->slot; break;
	case 1086: i = 1; break;
	case 1087: i = 100; break;
	case 1156: i = s && s->type == CM_INPUTCMP ? 1 : 0; break;
	case 1158: i = kind_size('D', s) / 8; break;   /* one threshold per channel, as ProgThresholdArray holds */
	case 4352: i = k->spec->caps; break;
	case 4354: i = 2; break;
	case 4355: i = k->spec->slot; break;
	}
	memcpy(buf, &i, 4);
}

int cm_get_attribute(int card, int sub, int out, int code, void *value, int len)
{
	card_t *k = get_card(card);
	sub_t *s = NULL;
	attr_t *a;
	unsigned char tmp[ATTRLEN * 8];
	char text[ATTRLEN];
	int kind, size, e, i;
	if (!k) return CM_NOCARD;
	out = out != 0;
	if (sub != 0 && (e = get_sub(card, sub, out, NULL, &s))) return e;
	if (!(kind = attr_kind(code))) return CM_BADATTRCODE;
	if (!value) return CM_INVALIDPOINTER;
	if (code == 1029 && !(k->spec->caps & CAP_HWIL)) return CM_HWILNOTSUPPORTED;
	size = kind_size(kind, s);
	memset(tmp, 0, sizeof tmp);
	if (code == 1070 || code == 1071) {
		double t[2] = { 35.5, 36.25 };
		size = 16;
		for (i = 0; i < 2; i++) if (code == 1071) t[i] = t[i] * 9.0 / 5.0 + 32.0;
		memcpy(tmp, t, size);
	} else if (code == 1203) {                 /* voltage of the temperature last given to ThermoCalcVoltage */
		double v = to_celsius(k, sub, stored_double(k, sub, 1204, 0.0)) * thermo_k(k, sub);
		memcpy(tmp, &v, 8);
	} else if (code == 1205) {                 /* temperature of the source's present output */
		double v = 0;
		if (s && s->type == CM_VSOURCE) v = s->val[1];
		v = from_celsius(k, sub, v / thermo_k(k, sub));
		memcpy(tmp, &v, 8);
	} else if (code == 1056) {                 /* data dump: the subunit's state */
		int n = 0;
		if (!s) return CM_BADSUB;
		n += sprintf(text, "%s", type_name(s->type, out));
		for (i = s->words - 1; i >= 0 && n < ATTRLEN - 12; i--) n += sprintf(text + n, " %08X", s->state[i]);
		if (s->type >= CM_RES) sprintf(text + n, " %g %g", s->val[0], s->val[1]);
		strcpy((char *)tmp, text);
		size = (int)strlen(text) + 1;
	} else if (code == 1170 && s && s->type == CM_DIO) {
		i = stored_int(k, sub, out, 1171, 0);
		if (i < 0 || i >= NPAT) return CM_BADATTRVALUE;
		memcpy(tmp, &s->pattern[i], 4);
	} else if (code == 4106) {                 /* one pattern a DIO port, at DioAllPortDataOffset */
		i = stored_int(k, sub, out, 4107, 0);
		if (i < 0 || i >= NPAT) return CM_BADATTRVALUE;
		size = all_ports(k, i, tmp, NULL);
	} else if (code == 4110) {
		strcpy((char *)tmp, k->validation);
		size = (int)strlen(k->validation) + 1;
	} else if ((a = find_attr(k, sub, out, code, 0))) {
		memcpy(tmp, a->data, a->len);
		if (kind == 's') size = (int)strlen((char *)tmp) + 1;
	} else {
		attr_default(k, s, code, tmp);
		if (kind == 's') size = (int)strlen((char *)tmp) + 1;
	}
	if (len >= 0 && len < size) {
		if (kind != 's') return CM_BUFFERUNDERSIZE;
		return cm_copy_text((char *)tmp, value, len);
	}
	memcpy(value, tmp, size);
	return CM_OK;
}

int cm_set_attribute(int card, int sub, int out, int code, const void *value, int len)
{
	card_t *k = get_card(card);
	sub_t *s = NULL;
	attr_t *a;
	int kind, size, e, v = 0;
	double d = 0;
	if (!k) return CM_NOCARD;
	out = out != 0;
	if (sub != 0 && (e = get_sub(card, sub, out, NULL, &s))) return e;
	if (!(kind = attr_kind(code))) return CM_BADATTRCODE;
	if (!value) return CM_INVALIDPOINTER;
	switch (code) {                             /* read-only attributes */
	case 1029: case 1056: case 1070: case 1071: case 1085: case 1086: case 1087: case 1156: case 1203:
	case 1205: case 4110: case 4352: case 4354: case 4355:
		return CM_ATTRREADONLY;
	}
	size = kind == 's' ? (int)strnlen(value, ATTRLEN - 1) + 1 : kind_size(kind, s);
	if (code == 4106) size = all_ports(k, 0, NULL, NULL);
	if (len >= 0 && kind != 's' && len < size) return CM_BUFFERUNDERSIZE;
	if (kind == 'i') memcpy(&v, value, 4);
	if (kind == 'd') memcpy(&d, value, 8);
	switch (code) {
	case 1034:                                  /* voltage source range: auto, low, medium, high */
		if (!s || s->type != CM_VSOURCE) break;
		if (v < 0 || v > 3) return CM_BADRANGE;
		s->val[0] = vs_range[v];
		break;
	case 1054: case 1055:                       /* SetPot / SavePot: the value GetPot reads */
		code = 1053;
		break;
	case 1200:                                  /* thermocouple temperature: sets the source's output */
		if (!s || s->type != CM_VSOURCE) return CM_ATTRUNSUPPORTED;
		if ((e = cm_vs_set(card, sub, 1, to_celsius(k, sub, d) * thermo_k(k, sub)))) return e == CM_BADVOLTAGE ? CM_BADTEMPERATURE : e;
		break;
	case 1170:                                  /* DIO pattern at DioPatternOffset */
		if (!s || s->type != CM_DIO) return CM_ATTRUNSUPPORTED;
		e = stored_int(k, sub, out, 1171, 0);
		if (e < 0 || e >= NPAT) return CM_BADATTRVALUE;
		s->pattern[e] = (unsigned)v;
		return CM_OK;
	case 4106:                                  /* one pattern a DIO port, at DioAllPortDataOffset */
		e = stored_int(k, sub, out, 4107, 0);
		if (e < 0 || e >= NPAT) return CM_BADATTRVALUE;
		all_ports(k, e, NULL, value);
		return CM_OK;
	case 4356:                                  /* relay counting flush / database file */
		if (!(k->spec->caps & CAP_RCOUNT)) return CM_ATTRUNSUPPORTED;
		if (v != 1 && v != 2) return CM_BADATTRVALUE;
		break;
	case 4103: return cm_dio_load_pattern(card, sub, value);
	case 4111: return cm_dio_save_pattern(card, sub, value);
	case 4112: return cm_dio_validate_pattern(card, value, NULL, 0);
	}
	a = find_attr(k, sub, out, code, 1);
	a->len = size > ATTRLEN ? ATTRLEN : size;
	memcpy(a->data, value, a->len);
	if (kind == 's') a->data[ATTRLEN - 1] = 0;
	return CM_OK;
}

/* ---- BIRST (the matrices of card 2) ---- */

static int birst_card(int card, card_t **k)
{
	if (!(*k = get_card(card))) return CM_NOCARD;
	return card == BIRSTCARD ? CM_OK : CM_MISSINGCAPABILITY;
}

int cm_birst_capabilities(int card, unsigned *topology, unsigned *caps, unsigned *refres)
{
	card_t *k = get_card(card);
	if (!k) return CM_NOCARD;
	*topology = card == BIRSTCARD ? 1 : 0;
	*caps = card == BIRSTCARD ? 0x0F : 0;
	*refres = card == BIRSTCARD ? 1000 : 0;
	return CM_OK;
}

int cm_birst_info(int card, int sub, unsigned *poles, unsigned char *axis1, unsigned *line1,
	unsigned char *axis2, unsigned *line2)
{
	sub_t *s;
	int e = get_sub(card, sub, 1, NULL, &s);
	if (e) return e;
	*poles = 0; *axis1 = *axis2 = 0; *line1 = *line2 = 0;
	if (card == BIRSTCARD && is_matrix(s->type)) {
		*poles = 1; *axis1 = 'X'; *line1 = s->cols; *axis2 = 'Y'; *line2 = s->rows;
	}
	return CM_OK;
}

int cm_birst_set_controls(int card, unsigned reg, unsigned data)
{
	card_t *k;
	int e = birst_card(card, &k);
	if (e) return e;
	if (reg < 1 || reg > 2) return CM_BADREGISTER;
	k->birst[reg] = data;
	return CM_OK;
}

int cm_birst_get_controls(int card, unsigned reg, unsigned *data)
{
	card_t *k;
	int e = birst_card(card, &k);
	if (e) return e;
	if (reg < 1 || reg > 2) return CM_BADREGISTER;
	*data = k->birst[reg];
	return CM_OK;
}

/* Measured loop resistance in milliohms, signed by the current's polarity (register 1 bit 0 reverses
 * it), so the two polarities differ by twice the resistance. With Connect (bit 1) the loop runs through
 * the subunit's closed crosspoints, 50 milliohms each (none closed: open loop, full scale), else
 * through the 1000 milliohm reference resistor. */
int cm_birst_measurement(int card, int sub, unsigned *value)
{
	card_t *k;
	sub_t *s;
	int n, e = birst_card(card, &k);
	if (e || (e = get_sub(card, sub, 1, NULL, &s))) return e;
	n = (k->birst[1] & 2) ? 50 * count_bits(s->state, s->words) : 1000;
	*value = !n ? 0xFFFFFFFFu : (k->birst[1] & 1) ? (unsigned)-n : (unsigned)n;
	return CM_OK;
}

static int birst_cal(int card, int sub, unsigned pole, unsigned offset, unsigned n, sub_t **s)
{
	card_t *k;
	int e = birst_card(card, &k);
	if (!e && sub == 0) *s = &k->birstcard;   /* subunit 0: the card-level area */
	else if (e || (e = get_sub(card, sub, 1, NULL, s))) return e;
	if (pole > 1) return CM_BADPOLE;
	if (offset > NBCAL || n > NBCAL - offset) return CM_BADCALINDEX;
	return CM_OK;
}

int cm_birst_write_cal(int card, int sub, unsigned pole, unsigned offset, unsigned n, const unsigned *data)
{
	sub_t *s;
	int e = birst_cal(card, sub, pole, offset, n, &s);
	if (e) return e;
	memcpy(&s->bcal[pole][offset], data, n * sizeof(unsigned));
	return CM_OK;
}

int cm_birst_read_cal(int card, int sub, unsigned pole, unsigned offset, unsigned n, unsigned *data)
{
	sub_t *s;
	int e = birst_cal(card, sub, pole, offset, n, &s);
	if (e) return e;
	memcpy(data, &s->bcal[pole][offset], n * sizeof(unsigned));
	return CM_OK;
}

int cm_birst_write_cal_date(int card, int sub)
{
	sub_t *s;
	int e = birst_cal(card, sub, 0, 0, 0, &s);
	if (e) return e;
	today(&s->bdate[0], &s->bdate[1]);
	s->bdateset = 1;
	return CM_OK;
}

int cm_birst_read_cal_date(int card, int sub, unsigned *year, unsigned *day)
{
	sub_t *s;
	int e = birst_cal(card, sub, 0, 0, 0, &s);
	if (e) return e;
	if (!s->bdateset) return CM_NOCALDATA;
	*year = s->bdate[0]; *day = s->bdate[1];
	return CM_OK;
}

int cm_birst_get_attribute(int card, int sub, int out, unsigned code, unsigned *value)
{
	static const unsigned card_attr[7] = { 0, 1, 1000, 100, 0x0F, 0x03, 4 };
	card_t *k;
	sub_t *s;
	int e = birst_card(card, &k);
	if (e) return e;
	if (code >= 1 && code <= 6) { *value = card_attr[code]; return CM_OK; }
	if (code < 7 || code > 12) return CM_BADATTRCODE;
	if ((e = get_sub(card, sub, out != 0, NULL, &s))) return e;
	*value = code == 7 ? (is_matrix(s->type) ? 1 : 0) : code == 8 || code >= 11 ? 1 : NBCAL;   /* 11, 12: default current and gain index */
	return CM_OK;
}

/* ---- DIO: each DIO subunit is one port of 8 channels, each an input (0) or an output (1); the
 *      port direction is 0 (all inputs), 1 (all outputs) or, read back, 2 (mixed) ---- */

static int dio_sub(int card, int sub, card_t **k, sub_t **s)
{
	int e = get_typed(card, sub, CM_DIO, k, s);
	if (e) return e;
	return (*s)->portdis ? CM_DIOPORTDISABLED : CM_OK;
}

int cm_dio_port_disabled(int card, int sub, int *disabled)
{
	sub_t *s;
	int e = get_typed(card, sub, CM_DIO, NULL, &s);
	if (e) return e;
	*disabled = s->portdis;
	return CM_OK;
}

int cm_dio_port_reenable(int card, int sub)
{
	sub_t *s;
	int e = get_typed(card, sub, CM_DIO, NULL, &s);
	if (e) return e;
	s->portdis = 0;
	return CM_OK;
}

int cm_dio_set_channel_dir(int card, int sub, int channel, int dir)
{
	card_t *k;
	sub_t *s;
	int e = dio_sub(card, sub, &k, &s);
	if (e) return e;
	if (channel < 1 || channel > s->bits) return CM_BADBIT;
	if (dir != 0 && dir != 1) return CM_BADATTRVALUE;
	s->dirs = (s->dirs & ~(1u << (channel - 1))) | ((unsigned)dir << (channel - 1));
	if (!dir) setbit(s->state, channel, 0);
	return CM_OK;
}

int cm_dio_get_channel_dir(int card, int sub, int channel, int *dir)
{
	card_t *k;
	sub_t *s;
	int e = dio_sub(card, sub, &k, &s);
	if (e) return e;
	if (channel < 1 || channel > s->bits) return CM_BADBIT;
	*dir = (s->dirs >> (channel - 1)) & 1;
	return CM_OK;
}

int cm_dio_set_port_dir(int card, int sub, int dir)
{
	card_t *k;
	sub_t *s;
	int e = dio_sub(card, sub, &k, &s);
	if (e) return e;
	if (dir != 0 && dir != 1) return CM_BADATTRVALUE;
	s->dirs = dir ? (1u << s->bits) - 1 : 0;
	s->state[0] &= s->dirs;
	return CM_OK;
}

int cm_dio_get_port_dir(int card, int sub, int *dir)
{
	card_t *k;
	sub_t *s;
	int e = dio_sub(card, sub, &k, &s);
	if (e) return e;
	*dir = s->dirs == 0 ? 0 : s->dirs == (1u << s->bits) - 1 ? 1 : 2;
	return CM_OK;
}

/* Pattern files: a header line, then "index value" lines (value in hex), for the positions from
 * DioStartPosition (4098) to DioEndPosition (4099); patterns are written with DioPattern (1170) at
 * DioPatternOffset (1171). For sub 0 the first DIO subunit of the card is used. */
static int dio_first(int card, int sub)
{
	card_t *k = get_card(card);
	int i;
	if (sub != 0 || !k) return sub;
	for (i = 0; i < k->spec->nout; i++) if (k->out[i].type == CM_DIO) return i + 1;
	return -1;
}

int cm_dio_save_pattern(int card, int sub, const char *file)
{
	card_t *k;
	sub_t *s;
	FILE *f;
	int i, from, to, e = get_typed(card, sub = dio_first(card, sub), CM_DIO, &k, &s);
	if (e) return e;
	from = stored_int(k, sub, 1, 4098, 0); to = stored_int(k, sub, 1, 4099, NPAT - 1);
	if (from < 0 || to >= NPAT || from > to) return CM_BADATTRVALUE;
	if (!(f = fopen(file, "w"))) return CM_WRITEFAIL;
	fprintf(f, "DIO PATTERN %d\n", to - from + 1);
	for (i = from; i <= to; i++) fprintf(f, "%d %X\n", i, s->pattern[i]);
	fclose(f);
	return CM_OK;
}

/* Parses a pattern file into pat (when given); gives the first faulty line in msg. */
static int parse_pattern(const char *file, unsigned *pat, char *msg)
{
	FILE *f = fopen(file, "r");
	char line[128];
	int n = 0, count = -1, idx, ln = 1;
	unsigned v;
	if (!f) { sprintf(msg, "cannot open file"); return CM_DIOINVALIDFILE; }
	if (!fgets(line, sizeof line, f) || sscanf(line, "DIO PATTERN %d", &count) != 1) {
		fclose(f); sprintf(msg, "line 1: no pattern header"); return CM_DIOINVALIDFILE;
	}
	while (fgets(line, sizeof line, f)) {
		ln++;
		if (sscanf(line, "%d %X", &idx, &v) != 2 || idx < 0 || idx >= NPAT) {
			fclose(f); sprintf(msg, "line %d: bad entry", ln); return CM_DIOFILEENTRY;
		}
		if (pat) pat[idx] = v;
		n++;
	}
	fclose(f);
	if (n != count) { sprintf(msg, "%d entries, header says %d", n, count); return CM_DIOFILEENTRY; }
	sprintf(msg, "OK: %d entries", n);
	return CM_OK;
}

int cm_dio_load_pattern(int card, int sub, const char *file)
{
	card_t *k;
	sub_t *s;
	unsigned pat[NPAT];
	int e = get_typed(card, sub = dio_first(card, sub), CM_DIO, &k, &s);
	if (e) return e;
	memcpy(pat, s->pattern, sizeof pat);
	if ((e = parse_pattern(file, pat, k->validation))) return e;
	memcpy(s->pattern, pat, sizeof pat);
	return CM_OK;
}

int cm_dio_validate_pattern(int card, const char *file, char *result, int len)
{
	card_t *k = get_card(card);
	int e;
	if (!k) return CM_NOCARD;
	e = parse_pattern(file, NULL, k->validation);
	if (result) cm_copy_text(k->validation, result, len);
	return e;
}
