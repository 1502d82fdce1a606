/* Stand-in for the function-generator cards behind the maker's drivers (PIFGLX_, PILFG_, pipxfg_):
 * the one model the three front ends share; see fgmodel.h. */
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <time.h>
#include "fgmodel.h"

enum { WAVE_ARBITRARY = 8, WAVE_COUNT = 9 };                  /* Waveforms: Sine = 0 ... Arbitrary = 8 */
enum { MODE_CONTINUOUS, MODE_ONESHOT };                       /* GenerationModes */
enum { OUT_GEN_LEVEL_HIGH = 4, OUT_GEN_LEVEL_LOW = 5, OUT_SOFT_LEVEL = 6, OUT_MODES = 7 }; /* TriggerOutputModes */
#define BUFFER_MIN 1
#define BUFFER_MAX 65536  /* ParamDword.BufferSize: samples of an arbitrary waveform, cycles of a one-shot */

struct fg_sub {
	double p[FG_NPARAMS];
	int waveform, mode, cycles, running, samples;
	double started;
	int lines[2][FG_TRIGLINES];
};

struct fg_card {
	int ns, card;
	int clock, in_source, in_mode, out_mode, soft_level;
	struct fg_sub sub[FG_SUBUNITS];
};

/* Limits of the double parameters and the code for a value outside them; the pulse width is
 * further bounded by the period. */
static const struct { double min, max; int code; } limits[FG_NPARAMS] = {
	{ 0, 20, FG_BADVOLTAGE },      /* amplitude, Vpp (ParamDouble.Amplitude) */
	{ -10, 10, FG_BADVOLTAGE },    /* DC offset, V (ParamDouble.Voltage) */
	{ 0.001, 1e7, FG_BADRANGE },   /* frequency, Hz (ParamDouble.Frequency) */
	{ 0, 360, FG_BADRANGE },       /* start phase, degrees */
	{ 0, 100, FG_BADRANGE },       /* duty cycle high, percent */
	{ 1e-9, 1000, FG_BADRANGE },   /* pulse width, s */
};

/* Weak: libpifglx_w32.so has this file without the card model and never calls fg_cm_card. */
int cm_card_is_open(int card) __attribute__((weak, visibility("hidden")));
int cm_sub_info(int card, int sub, int out, int *type, int *rows, int *cols) __attribute__((weak, visibility("hidden")));
#define CM_FG 21 /* the card model's function-generator subunit type (Obnotra.Pilpxi.Interop SubunitType.FunctionGenerator) */

static fg_card **cards;
static int ncards;

fg_card *fg_card_for(int ns, int card)
{
	int i, k;
	fg_card *c;
	for (i = 0; i < ncards; i++)
		if (cards[i]->ns == ns && cards[i]->card == card)
			return cards[i];
	c = calloc(1, sizeof *c);
	c->ns = ns;
	c->card = card;
	for (k = 0; k < FG_SUBUNITS; k++) {
		struct fg_sub *s = &c->sub[k];
		s->p[FG_AMPLITUDE] = 1;
		s->p[FG_FREQUENCY] = 1000;
		s->p[FG_DUTYCYCLE] = 50;
		s->p[FG_PULSEWIDTH] = 0.0005;
		s->cycles = 1;
	}
	cards = realloc(cards, (ncards + 1) * sizeof *cards);
	cards[ncards++] = c;
	return c;
}

fg_card *fg_cm_card(int card, int sub, int *code)
{
	int type, rows, cols;
	*code = FG_OK;
	if (!cm_card_is_open(card))
		*code = FG_NOCARD;
	else if ((*code = cm_sub_info(card, sub, 1, &type, &rows, &cols)) == FG_OK && type != CM_FG)
		*code = FG_SUBTYPE;
	return *code ? NULL : fg_card_for(0, card);
}

const char *fg_message(int code)
{
	switch (code) {
	case FG_OK: return "No error.";
	case FG_NOCARD: return "The specified card is not open or does not exist.";
	case FG_BADSUB: return "Illegal subunit number for this card.";
	case FG_SUBTYPE: return "The subunit is not a function generator.";
	case FG_BADARRAY: return "Illegal array size passed to the function.";
	case FG_BADVOLTAGE: return "The voltage is outside the limits of the function generator.";
	case FG_BADATTRCODE: return "Unknown parameter code.";
	case FG_ILLEGALOP: return "The operation is illegal in the present state of the function generator.";
	case FG_BADFPFORMAT: return "A sample of the arbitrary waveform is not a valid number.";
	case FG_BADMODE: return "Illegal mode, waveform, trigger or clock selection.";
	case FG_BADRANGE: return "The value is outside the range of the parameter.";
	case FG_BUFFERUNDERSIZE: return "The buffer is too small for the text.";
	case FG_INVALIDPOINTER: return "A pointer parameter is null.";
	}
	return NULL;
}

#define SUBUNIT(s) struct fg_sub *s; { int e_ = find_sub(c, sub, &s); if (e_) return e_; }

static int find_sub(fg_card *c, int sub, struct fg_sub **s)
{
	if (!c)
		return FG_NOCARD;
	if (sub < 1 || sub > FG_SUBUNITS)
		return FG_BADSUB;
	*s = &c->sub[sub - 1];
	return FG_OK;
}

static int check_array(const void *a, int size, int max)
{
	if (!a)
		return FG_INVALIDPOINTER;
	return size < 1 || size > max ? FG_BADARRAY : FG_OK;
}

static int check_param(int param, double v, double frequency)
{
	if (!(v >= limits[param].min && v <= limits[param].max))
		return limits[param].code;
	return param == FG_PULSEWIDTH && v > 1 / frequency ? FG_BADRANGE : FG_OK;
}

static double now(void)
{
	struct timespec t;
	clock_gettime(CLOCK_MONOTONIC, &t);
	return t.tv_sec + t.tv_nsec / 1e9;
}

/* A one-shot generation stops by itself once its cycles have been generated. */
static int generating(struct fg_sub *s)
{
	if (s->running && s->mode == MODE_ONESHOT && now() - s->started >= s->cycles / s->p[FG_FREQUENCY])
		s->running = 0;
	return s->running;
}

int fg_set(fg_card *c, int sub, int param, double value)
{
	SUBUNIT(s);
	int e = check_param(param, value, s->p[FG_FREQUENCY]);
	if (!e)
		s->p[param] = value;
	return e;
}

int fg_get(fg_card *c, int sub, int param, double *value)
{
	SUBUNIT(s);
	*value = s->p[param];
	return FG_OK;
}

int fg_set_waveform(fg_card *c, int sub, int waveform)
{
	SUBUNIT(s);
	if (waveform < 0 || waveform >= WAVE_COUNT)
		return FG_BADMODE;
	s->waveform = waveform;
	return FG_OK;
}

int fg_get_waveform(fg_card *c, int sub, int *waveform)
{
	SUBUNIT(s);
	*waveform = s->waveform;
	return FG_OK;
}

int fg_configure(fg_card *c, int sub, int waveform, double amplitude, double dcOffset, double frequency,
		double startPhase, double dutyCycleHigh, double pulseWidth)
{
	double v[FG_NPARAMS] = { amplitude, dcOffset, frequency, startPhase, dutyCycleHigh, pulseWidth };
	int i, e;
	SUBUNIT(s);
	if (waveform < 0 || waveform >= WAVE_COUNT)
		return FG_BADMODE;
	for (i = 0; i < FG_NPARAMS; i++)
		if ((e = check_param(i, v[i], frequency)))
			return e;
	s->waveform = waveform;
	memcpy(s->p, v, sizeof v);
	return FG_OK;
}

/* The mode array: [0] the GenerationModes value, [1] the cycles of a one-shot generation. */
int fg_get_mode(fg_card *c, int sub, int *mode, int size)
{
	SUBUNIT(s);
	int e = check_array(mode, size, 2);
	if (e)
		return e;
	mode[0] = s->mode;
	if (size > 1)
		mode[1] = s->cycles;
	return FG_OK;
}

int fg_set_mode(fg_card *c, int sub, const int *mode, int size)
{
	SUBUNIT(s);
	int e = check_array(mode, size, 2);
	if (e)
		return e;
	if (mode[0] != MODE_CONTINUOUS && mode[0] != MODE_ONESHOT)
		return FG_BADMODE;
	if (size > 1 && (mode[1] < BUFFER_MIN || mode[1] > BUFFER_MAX))
		return FG_BADRANGE;
	s->mode = mode[0];
	if (size > 1)
		s->cycles = mode[1];
	return FG_OK;
}

int fg_initiate(fg_card *c, int sub)
{
	SUBUNIT(s);
	if (s->waveform == WAVE_ARBITRARY && !s->samples)
		return FG_ILLEGALOP;
	s->running = 1;
	s->started = now();
	return FG_OK;
}

int fg_abort(fg_card *c, int sub)
{
	SUBUNIT(s);
	s->running = 0;
	return FG_OK;
}

/* state[i] starts (nonzero) or stops (0) the generation of subunit i + 1. */
int fg_start_stop(fg_card *c, const int *state, int size)
{
	int i, e;
	if (!c)
		return FG_NOCARD;
	if ((e = check_array(state, size, FG_SUBUNITS)))
		return e;
	for (i = 0; i < size; i++)
		if ((e = state[i] ? fg_initiate(c, i + 1) : fg_abort(c, i + 1)))
			return e;
	return FG_OK;
}

/* state[0]: 1 while the subunit generates. */
int fg_get_state(fg_card *c, int sub, int *state, int size)
{
	SUBUNIT(s);
	int e = check_array(state, size, size);
	if (e)
		return e;
	state[0] = generating(s);
	return FG_OK;
}

/* The samples, separated by commas, semicolons or white space, come from the file that
 * sampleSource names, or else from sampleSource itself. */
int fg_create_arbitrary(fg_card *c, int sub, const char *sampleSource)
{
	SUBUNIT(s);
	char *text = NULL, *p, *end;
	int n = 0, e = FG_OK;
	FILE *f;
	long len;
	if (!sampleSource)
		return FG_INVALIDPOINTER;
	if ((f = fopen(sampleSource, "rb"))) {
		fseek(f, 0, SEEK_END);
		len = ftell(f);
		rewind(f);
		if (len >= 0 && len < 1 << 24 && (text = calloc(1, len + 1)))
			len = fread(text, 1, len, f);
		fclose(f);
	}
	for (p = text ? text : (char *)sampleSource; !e; p = end) {
		p += strspn(p, " \t\r\n,;");
		if (!*p)
			break;
		strtod(p, &end);
		if (end == p)
			e = FG_BADFPFORMAT;
		n++;
	}
	free(text);
	if (!e && (n < BUFFER_MIN || n > BUFFER_MAX))
		e = FG_BADARRAY;
	if (!e)
		s->samples = n;
	return e;
}

int fg_set_input_config(fg_card *c, int source, int mode)
{
	if (!c)
		return FG_NOCARD;
	if (source != 0 || mode < 0 || mode > 3)
		return FG_BADMODE;
	c->in_source = source;
	c->in_mode = mode;
	return FG_OK;
}

int fg_get_input_config(fg_card *c, int *source, int *mode)
{
	if (!c)
		return FG_NOCARD;
	*source = c->in_source;
	*mode = c->in_mode;
	return FG_OK;
}

int fg_set_output_config(fg_card *c, int mode)
{
	if (!c)
		return FG_NOCARD;
	if (mode < 0 || mode >= OUT_MODES)
		return FG_BADMODE;
	c->out_mode = mode;
	return FG_OK;
}

int fg_get_output_config(fg_card *c, int *mode)
{
	if (!c)
		return FG_NOCARD;
	*mode = c->out_mode;
	return FG_OK;
}

/* lines[i]: trigger line i is routed to the subunit's trigger input (FG_INPUT) or driven by its
 * trigger output (FG_OUTPUT). */
int fg_set_lines(fg_card *c, int sub, int which, const int *lines, int size)
{
	SUBUNIT(s);
	int i, e = check_array(lines, size, FG_TRIGLINES);
	if (e)
		return e;
	for (i = 0; i < size; i++)
		s->lines[which][i] = lines[i] != 0;
	return FG_OK;
}

int fg_get_lines(fg_card *c, int sub, int which, int *lines, int size)
{
	SUBUNIT(s);
	int e = check_array(lines, size, FG_TRIGLINES);
	if (e)
		return e;
	memcpy(lines, s->lines[which], size * sizeof *lines);
	return FG_OK;
}

/* A software output trigger; only the software modes (OutSoftPulse..., OutSoftLevel) take one. */
int fg_output_trigger(fg_card *c, int state)
{
	if (!c)
		return FG_NOCARD;
	if (c->out_mode < 2 || c->out_mode == OUT_GEN_LEVEL_HIGH || c->out_mode == OUT_GEN_LEVEL_LOW)
		return FG_ILLEGALOP;
	if (state != 0 && state != 1)
		return FG_BADRANGE;
	if (c->out_mode == OUT_SOFT_LEVEL)
		c->soft_level = state;
	return FG_OK;
}

/* The level of each trigger line: high where a subunit's trigger output drives it high (pulses are over). */
int fg_monitor(fg_card *c, int sub, int *state, int size)
{
	SUBUNIT(s);
	int i, k, level, e = check_array(state, size, FG_TRIGLINES);
	(void)s;
	if (e)
		return e;
	memset(state, 0, size * sizeof *state);
	for (k = 0; k < FG_SUBUNITS; k++) {
		switch (c->out_mode) {
		case OUT_GEN_LEVEL_HIGH: level = generating(&c->sub[k]); break;
		case OUT_GEN_LEVEL_LOW: level = !generating(&c->sub[k]); break;
		case OUT_SOFT_LEVEL: level = c->soft_level; break;
		default: level = 0;
		}
		for (i = 0; i < size; i++)
			state[i] |= level && c->sub[k].lines[FG_OUTPUT][i];
	}
	return FG_OK;
}

int fg_set_clock(fg_card *c, int source)
{
	if (!c)
		return FG_NOCARD;
	if (source != 0 && source != 1)
		return FG_BADMODE;
	c->clock = source;
	return FG_OK;
}

int fg_get_clock(fg_card *c, int *source)
{
	if (!c)
		return FG_NOCARD;
	*source = c->clock;
	return FG_OK;
}

int fg_limits_dword(fg_card *c, int param, int *min, int *max)
{
	if (!c)
		return FG_NOCARD;
	if (param != 0)
		return FG_BADATTRCODE;
	*min = BUFFER_MIN;
	*max = BUFFER_MAX;
	return FG_OK;
}

/* ParamDouble: Amplitude, Voltage (the DC offset), Frequency, the first three parameters. */
int fg_limits_double(fg_card *c, int param, double *min, double *max)
{
	if (!c)
		return FG_NOCARD;
	if (param < 0 || param > FG_FREQUENCY)
		return FG_BADATTRCODE;
	*min = limits[param].min;
	*max = limits[param].max;
	return FG_OK;
}
