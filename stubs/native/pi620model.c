/* Stand-in for the 41-620 function generator cards behind the maker's drivers Pi620lx_w32.dll and
 * pi620_32.dll: the simulated cards (found at fixed PXI bus/device numbers), their sessions, channel
 * settings mirrored into the card's registers, instrument memory with its address counters, EEPROM
 * holding calibration date, card id and calibration data, and soft triggers. See pi620model.h. */
#include <math.h>
#include <stddef.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <strings.h>
#include "pi620model.h"

#define NCARDS    2
#define NSESSIONS 32

static const int card_bus[NCARDS] = { 2, 3 };
static const int card_device[NCARDS] = { 12, 9 };
static p620_card cards[NCARDS];
static int ready;

typedef struct { int vi, sid, card, lasterr; } session;
static session sessions[NSESSIONS];
static int next_vi = 0x6200001;

static const struct { int code; const char *text; } messages[] = {
	{ P620_OK, "No error" },
	{ P620_ERR_FUNC_NOT_LOADED, "Function not loaded in the LXI device" },
	{ P620_ERR_FUNC_NOT_LOCAL, "Function not available on a local card" },
	{ P620_ERR_MEMTEST, "Instrument memory test failed" },
	{ P620_ERR_OPEN, "Unable to open the instrument or file" },
	{ P620_ERR_INVALID_RSCNAME, "Invalid resource name (expected PXI<bus>::<device>::INSTR)" },
	{ P620_ERR_DRIVER, "Driver error" },
	{ P620_ERR_ALLOC, "No free instrument session" },
	{ P620_ERR_INV_HANDLE, "Invalid instrument handle" },
	{ P620_ERR_PARAMETER, "Parameter out of range" },
	{ P620_WARN_EEPROMCHECK, "Warning: EEPROM check failed" },
	{ P620_WARN_CALPARAMETER, "Warning: calibration parameter out of range" },
};

static int sext16(int v) { return (short)(v & 0xFFFF); }

/* Loads the calibration data stored in EEPROM. */
static void load_calibration(p620_card *c)
{
	int i;
	for (i = 0; i < P620_OFFSETS; i++)
		c->offcal[i] = c->eeprom[EE_CALDATA + i];
	c->calmax = sext16(c->eeprom[EE_CALDATA + P620_OFFSETS]) / 1000.0;
	c->calmin = sext16(c->eeprom[EE_CALDATA + P620_OFFSETS + 1]) / 1000.0;
	c->rangemax = sext16(c->eeprom[EE_CALDATA + P620_OFFSETS + 2]) / 1000.0;
	c->rangemin = sext16(c->eeprom[EE_CALDATA + P620_OFFSETS + 3]) / 1000.0;
}

/* Mirrors the channel settings into the card's registers, as the driver writes them. */
static int sync_regs(p620_card *c)
{
	int n;
	c->regs[REG_CHANNEL] = c->active;
	for (n = 0; n < P620_CHANNELS; n++) {
		p620_channel *h = &c->ch[n];
		int *r = &c->regs[16 * (n + 1)];
		r[REG_CTRL] = h->generate | h->output << 1 | h->shape << 2 | h->clockmode << 4 | h->ammode << 6
			| h->fskpin << 7 | h->fsksource << 8 | h->trigsource << 12 | h->trigmode << 16
			| h->lock << 20 | h->connect << 21 | h->clocksource << 22;
		r[REG_FREQ] = (int)lround(h->frequency);
		r[REG_MAINDAC] = h->maindac;
		r[REG_RANGEDAC] = h->rangedac;
		r[REG_OFFSDAC] = h->offsdac;
		r[REG_STEP] = h->step;
		r[REG_ADDRESS] = h->address;
		r[REG_ARBLEN] = h->arblen;
	}
	return P620_OK;
}

void p620_reset(p620_card *c)
{
	int n;
	for (n = 0; n < P620_CHANNELS; n++) {
		p620_channel *h = &c->ch[n];
		memset(h, 0, offsetof(p620_channel, memory));
		h->frequency = 1000.0;
		h->amplitude = 1.0;
		h->symmetry = 50.0;
		h->step = 1;
		h->clockmul = 1;
		h->trigmode = 6;
		h->reprate = 1.0;
	}
	c->active = 1;
	memset(c->stenabled, 0, sizeof c->stenabled);
	memset(c->ststatus, 0, sizeof c->ststatus);
	load_calibration(c);
	sync_regs(c);
}

static void init_cards(void)
{
	int i, k;
	if (ready)
		return;
	for (i = 0; i < NCARDS; i++) {
		p620_card *c = &cards[i];
		memset(c, 0, sizeof *c);
		c->bus = card_bus[i];
		c->device = card_device[i];
		c->eeprom[EE_CALYEAR] = 2024;
		c->eeprom[EE_CALMONTH] = 1;
		c->eeprom[EE_CALDAY] = 15;
		c->eeprom[EE_CARDID] = 41620;
		for (k = 0; k < P620_OFFSETS; k++)
			c->eeprom[EE_CALDATA + k] = 0x8000;
		c->eeprom[EE_CALDATA + P620_OFFSETS] = 5000;
		c->eeprom[EE_CALDATA + P620_OFFSETS + 1] = -5000 & 0xFFFF;
		c->eeprom[EE_CALDATA + P620_OFFSETS + 2] = 10000;
		c->eeprom[EE_CALDATA + P620_OFFSETS + 3] = -10000 & 0xFFFF;
		p620_reset(c);
	}
	ready = 1;
}

int p620_find(int *buslist, int *devicelist, int *count)
{
	int i;
	if (!count || (*count > 0 && (!buslist || !devicelist)))
		return P620_ERR_PARAMETER;
	for (i = 0; i < NCARDS && i < *count; i++) {
		buslist[i] = card_bus[i];
		devicelist[i] = card_device[i];
	}
	*count = NCARDS;
	return P620_OK;
}

int p620_open(int sid, const char *resource, int reset, int *vi)
{
	const char *p;
	char *end;
	long bus, device;
	int i, s;
	if (!resource || !vi)
		return P620_ERR_PARAMETER;
	*vi = 0;
	init_cards();
	if (strncasecmp(resource, "PXI", 3))
		return P620_ERR_INVALID_RSCNAME;
	bus = strtol(resource + 3, &end, 10);
	if (end == resource + 3 || strncmp(end, "::", 2))
		return P620_ERR_INVALID_RSCNAME;
	p = end + 2;
	device = strtol(p, &end, 10);
	if (end == p || strcasecmp(end, "::INSTR"))
		return P620_ERR_INVALID_RSCNAME;
	for (i = 0; i < NCARDS && !(card_bus[i] == bus && card_device[i] == device); i++)
		;
	if (i == NCARDS)
		return P620_ERR_OPEN;
	for (s = 0; s < NSESSIONS && sessions[s].vi; s++)
		;
	if (s == NSESSIONS)
		return P620_ERR_ALLOC;
	sessions[s].vi = next_vi++;
	sessions[s].sid = sid;
	sessions[s].card = i;
	sessions[s].lasterr = 0;
	if (reset)
		p620_reset(&cards[i]);
	*vi = sessions[s].vi;
	return P620_OK;
}

static session *session_of(int sid, int vi)
{
	int s;
	for (s = 0; s < NSESSIONS; s++)
		if (vi && sessions[s].vi == vi && sessions[s].sid == sid)
			return &sessions[s];
	return NULL;
}

int p620_close(int sid, int vi)
{
	session *s = session_of(sid, vi);
	if (!s)
		return P620_ERR_INV_HANDLE;
	memset(s, 0, sizeof *s);
	return P620_OK;
}

p620_card *p620_card_of(int sid, int vi)
{
	session *s = session_of(sid, vi);
	return s ? &cards[s->card] : NULL;
}

int p620_status(int sid, int vi, int status)
{
	session *s = session_of(sid, vi);
	if (s && status)
		s->lasterr = status;
	return status;
}

const char *p620_message(int status)
{
	size_t i;
	for (i = 0; i < sizeof messages / sizeof messages[0]; i++)
		if (messages[i].code == status)
			return messages[i].text;
	return NULL;
}

int p620_error_message(int status, char *message)
{
	const char *text = p620_message(status);
	if (!message)
		return P620_ERR_PARAMETER;
	if (!text) {
		snprintf(message, P620_TEXTLEN, "Unknown status code %d", status);
		return P620_ERR_PARAMETER;
	}
	snprintf(message, P620_TEXTLEN, "%s", text);
	return P620_OK;
}

int p620_error_query(int sid, int vi, int *code, char *message)
{
	session *s = session_of(sid, vi);
	if (!s)
		return P620_ERR_INV_HANDLE;
	if (!code || !message)
		return P620_ERR_PARAMETER;
	*code = s->lasterr;
	s->lasterr = 0;
	snprintf(message, P620_TEXTLEN, "%s", p620_message(*code));
	return P620_OK;
}

int p620_revision(char *driverRev, char *instrumentRev, const char *driver)
{
	if (!driverRev || !instrumentRev)
		return P620_ERR_PARAMETER;
	snprintf(driverRev, P620_TEXTLEN, "%s 1.00 (stand-in)", driver);
	snprintf(instrumentRev, P620_TEXTLEN, "41-620 rev 1.0");
	return P620_OK;
}

int p620_memory_test(p620_card *c, int *erroraddress, int *errordata, int *expectdata)
{
	static int saved[P620_MEMSIZE];
	int n, a;
	if (!erroraddress || !errordata || !expectdata)
		return P620_ERR_PARAMETER;
	*erroraddress = *errordata = *expectdata = 0;
	for (n = 0; n < P620_CHANNELS; n++) {
		int *m = c->ch[n].memory;
		memcpy(saved, m, sizeof saved);
		for (a = 0; a < P620_MEMSIZE; a++)
			m[a] = (a * 0x9E37) ^ 0x5A5A;
		for (a = 0; a < P620_MEMSIZE; a++)
			if (m[a] != ((a * 0x9E37) ^ 0x5A5A)) {
				*erroraddress = a;
				*errordata = m[a];
				*expectdata = (a * 0x9E37) ^ 0x5A5A;
				memcpy(m, saved, sizeof saved);
				return P620_ERR_MEMTEST;
			}
		memcpy(m, saved, sizeof saved);
	}
	return P620_OK;
}

int p620_self_test(p620_card *c, short *result, char *message)
{
	int a, d, e, status;
	if (!result || !message)
		return P620_ERR_PARAMETER;
	status = p620_memory_test(c, &a, &d, &e);
	*result = status != P620_OK;
	snprintf(message, P620_TEXTLEN, "%s", status ? p620_message(status) : "Self test passed");
	return P620_OK;
}

#define CH(c) (&(c)->ch[(c)->active - 1])

int p620_set_active_channel(p620_card *c, int channel)
{
	if (channel < 1 || channel > P620_CHANNELS)
		return P620_ERR_PARAMETER;
	c->active = channel;
	return sync_regs(c);
}

static int bad_signal(int shape, double amplitude, double startphase, double symmetry)
{
	return shape < 0 || shape > 2 || amplitude < 0 || amplitude > 10 || startphase < 0 || startphase > 360
		|| symmetry < 0 || symmetry > 100;
}

int p620_set_signal(p620_card *c, int shape, double amplitude, double startphase, double symmetry)
{
	p620_channel *h = CH(c);
	if (bad_signal(shape, amplitude, startphase, symmetry))
		return P620_ERR_PARAMETER;
	h->shape = shape;
	h->amplitude = amplitude;
	h->startphase = startphase;
	h->symmetry = symmetry;
	return sync_regs(c);
}

int p620_generate_signal(p620_card *c, double frequency, int shape, double symmetry, double startphase, int generate)
{
	p620_channel *h = CH(c);
	if (bad_signal(shape, h->amplitude, startphase, symmetry) || !(frequency > 0 && frequency <= P620_FREQMAX))
		return P620_ERR_PARAMETER;
	h->frequency = frequency;
	h->shape = shape;
	h->symmetry = symmetry;
	h->startphase = startphase;
	h->clockmode = 0;
	h->generate = generate != 0;
	return sync_regs(c);
}

static int bad_sweep(double start, double end, double step, double steptime)
{
	return !(start > 0 && start <= P620_FREQMAX && end > 0 && end <= P620_FREQMAX && start != end
		&& step > 0 && step <= fabs(end - start) && steptime > 0);
}

int p620_generate_sweep(p620_card *c, int shape, double symmetry, int mode, double start, double end,
	double step, double steptime, int generate)
{
	p620_channel *h = CH(c);
	if (bad_signal(shape, h->amplitude, h->startphase, symmetry) || mode < 0 || mode > 1
		|| bad_sweep(start, end, step, steptime))
		return P620_ERR_PARAMETER;
	h->shape = shape;
	h->symmetry = symmetry;
	h->sweepmode = mode;
	h->clockmode = 1 + mode;
	h->startfreq = h->frequency = start;
	h->endfreq = end;
	h->freqstep = step;
	h->steptime = steptime;
	h->generate = generate != 0;
	return sync_regs(c);
}

int p620_set_clock_mode(p620_card *c, int mode, double start, double end, double step, double steptime)
{
	p620_channel *h = CH(c);
	if (mode < 0 || mode > 3 || ((mode == 1 || mode == 2) && bad_sweep(start, end, step, steptime)))
		return P620_ERR_PARAMETER;
	h->clockmode = mode;
	h->startfreq = start;
	h->endfreq = end;
	h->freqstep = step;
	h->steptime = steptime;
	return sync_regs(c);
}

int p620_set_clock_source(p620_card *c, int source, double extclock, int clockmul)
{
	p620_channel *h = CH(c);
	if (source < 0 || source > 1 || (source == 1 && !(extclock > 0 && extclock <= 100e6)) || clockmul < 1)
		return P620_ERR_PARAMETER;
	h->clocksource = source;
	h->extclock = extclock;
	h->clockmul = clockmul;
	return sync_regs(c);
}

int p620_set_int(p620_card *c, int what, int value)
{
	static const int max[] = { 1, P620_MEMSIZE - 1, 1, P620_SOURCES, 1, 1, 0xFFFF, 0xFFFF };
	static const int min[] = { 0, 1, 0, 0, 0, 0, 0, 0 };
	p620_channel *h = CH(c);
	int *field[] = { &h->ammode, &h->step, &h->fskpin, &h->fsksource, &h->generate, &h->lock,
		&h->maindac, &h->rangedac };
	if (value < min[what] || value > max[what])
		return P620_ERR_PARAMETER;
	*field[what] = value;
	return sync_regs(c);
}

int p620_set_attenuation(p620_card *c, double attenuation)
{
	if (!(attenuation >= 0 && attenuation <= 100))
		return P620_ERR_PARAMETER;
	CH(c)->attenuation = attenuation;
	return sync_regs(c);
}

/* DAC code of a voltage between min and max. */
static int dac_code(double v, double max, double min)
{
	return (int)lround((v - min) / (max - min) * 0xFFFF);
}

int p620_set_output_offset_voltage(p620_card *c, double voltage, int connect)
{
	p620_channel *h = CH(c);
	if (!(voltage >= c->calmin && voltage <= c->calmax) || connect < 0 || connect > 1)
		return P620_ERR_PARAMETER;
	h->offsetvolt = voltage;
	h->offsdac = dac_code(voltage, c->calmax, c->calmin);
	h->connect = connect;
	return sync_regs(c);
}

int p620_set_offset_dac(p620_card *c, int code, int connect)
{
	p620_channel *h = CH(c);
	if (code < 0 || code > 0xFFFF || connect < 0 || connect > 1)
		return P620_ERR_PARAMETER;
	h->offsdac = code;
	h->connect = connect;
	return sync_regs(c);
}

int p620_set_output_voltage(p620_card *c, double voltage, int method)
{
	p620_channel *h = CH(c);
	if (!(voltage >= c->rangemin && voltage <= c->rangemax) || method < 0 || method > 1)
		return P620_ERR_PARAMETER;
	h->outvolt = voltage;
	h->method = method;
	h->maindac = dac_code(voltage, c->rangemax, c->rangemin);
	return sync_regs(c);
}

int p620_set_range_limits(p620_card *c, double maxvolt, double minvolt)
{
	if (!(maxvolt > minvolt && maxvolt <= 30 && minvolt >= -30))
		return P620_ERR_PARAMETER;
	c->rangemax = maxvolt;
	c->rangemin = minvolt;
	return P620_OK;
}

int p620_set_offset_cal_voltages(p620_card *c, double maxvolt, double minvolt)
{
	if (!(maxvolt > minvolt && maxvolt <= 30 && minvolt >= -30))
		return P620_ERR_PARAMETER;
	c->calmax = maxvolt;
	c->calmin = minvolt;
	return P620_OK;
}

/* The offset calibration voltages (range 0) or the range limit voltages (range 1). */
int p620_get_voltages(p620_card *c, int range, double *maxvolt, double *minvolt)
{
	if (!maxvolt || !minvolt)
		return P620_ERR_PARAMETER;
	*maxvolt = range ? c->rangemax : c->calmax;
	*minvolt = range ? c->rangemin : c->calmin;
	return P620_OK;
}

int p620_set_offset_cal_code(p620_card *c, int code, int offset)
{
	if (code < 0 || code > 0xFFFF || offset < 0 || offset >= P620_OFFSETS)
		return P620_ERR_PARAMETER;
	c->offcal[offset] = code;
	return P620_OK;
}

int p620_get_offset_cal_code(p620_card *c, int *code, int offset)
{
	if (!code || offset < 0 || offset >= P620_OFFSETS)
		return P620_ERR_PARAMETER;
	*code = c->offcal[offset];
	return P620_OK;
}

int p620_set_trigger_mode(p620_card *c, int source, int mode)
{
	if (source < 0 || source >= P620_SOURCES || mode < 0 || mode > 6)
		return P620_ERR_PARAMETER;
	CH(c)->trigsource = source;
	CH(c)->trigmode = mode;
	return sync_regs(c);
}

int p620_output(p620_card *c, int on)
{
	CH(c)->output = on;
	return sync_regs(c);
}

/* Restarts every generating channel together: phase accumulators and address counters from 0. */
int p620_sync_channels(p620_card *c)
{
	int n;
	for (n = 0; n < P620_CHANNELS; n++)
		if (c->ch[n].generate)
			c->ch[n].address = 0;
	return sync_regs(c);
}

int p620_store_calibration(p620_card *c)
{
	int i;
	for (i = 0; i < P620_OFFSETS; i++)
		c->eeprom[EE_CALDATA + i] = c->offcal[i];
	c->eeprom[EE_CALDATA + P620_OFFSETS] = (int)lround(c->calmax * 1000) & 0xFFFF;
	c->eeprom[EE_CALDATA + P620_OFFSETS + 1] = (int)lround(c->calmin * 1000) & 0xFFFF;
	c->eeprom[EE_CALDATA + P620_OFFSETS + 2] = (int)lround(c->rangemax * 1000) & 0xFFFF;
	c->eeprom[EE_CALDATA + P620_OFFSETS + 3] = (int)lround(c->rangemin * 1000) & 0xFFFF;
	return P620_OK;
}

int p620_write_cal_date(p620_card *c, int yy, int mm, int dd)
{
	if (yy < 0 || yy > 9999 || mm < 1 || mm > 12 || dd < 1 || dd > 31)
		return P620_ERR_PARAMETER;
	c->eeprom[EE_CALYEAR] = yy;
	c->eeprom[EE_CALMONTH] = mm;
	c->eeprom[EE_CALDAY] = dd;
	return P620_OK;
}

int p620_get_cal_date(p620_card *c, int *yy, int *mm, int *dd)
{
	if (!yy || !mm || !dd)
		return P620_ERR_PARAMETER;
	*yy = c->eeprom[EE_CALYEAR];
	*mm = c->eeprom[EE_CALMONTH];
	*dd = c->eeprom[EE_CALDAY];
	return P620_OK;
}

int p620_write_card_id(p620_card *c, int id)
{
	return p620_write_eeprom(c, EE_CARDID, id);
}

int p620_get_card_id(p620_card *c, int *id)
{
	return p620_read_eeprom(c, EE_CARDID, id);
}

int p620_read_eeprom(p620_card *c, int address, int *data)
{
	if (!data || address < 0 || address >= P620_EESIZE)
		return P620_ERR_PARAMETER;
	*data = c->eeprom[address];
	return P620_OK;
}

int p620_write_eeprom(p620_card *c, int address, int data)
{
	if (address < 0 || address >= P620_EESIZE || data < 0 || data > 0xFFFF)
		return P620_ERR_PARAMETER;
	c->eeprom[address] = data;
	return P620_OK;
}

int p620_read_register(p620_card *c, int address, int *data)
{
	if (!data || address < 0 || address >= P620_REGS)
		return P620_ERR_PARAMETER;
	*data = c->regs[address];
	return P620_OK;
}

int p620_write_register(p620_card *c, int address, int data)
{
	if (address < 0 || address >= P620_REGS)
		return P620_ERR_PARAMETER;
	c->regs[address] = data;
	return P620_OK;
}

/* Samples in -1..1 go into the channel's memory as signed 16-bit codes from address 0. */
int p620_load_waveform(p620_card *c, int length, const double *waveform, double reprate)
{
	p620_channel *h = CH(c);
	int i;
	if (!waveform || length < 1 || length > P620_MEMSIZE || !(reprate > 0))
		return P620_ERR_PARAMETER;
	for (i = 0; i < length; i++)
		if (!(waveform[i] >= -1 && waveform[i] <= 1))
			return P620_ERR_PARAMETER;
	for (i = 0; i < length; i++)
		h->memory[i] = (int)lround(waveform[i] * 32767);
	h->arblen = length;
	h->reprate = reprate;
	h->address = 0;
	return sync_regs(c);
}

/* A text file of numbers separated by white space, commas or semicolons. */
int p620_read_waveform_file(const char *filename, int fieldsize, double *waveform, int *length)
{
	FILE *f;
	int n = 0;
	char sep[2];
	if (!filename || !waveform || !length || fieldsize < 1)
		return P620_ERR_PARAMETER;
	f = fopen(filename, "r");
	if (!f)
		return P620_ERR_OPEN;
	while (n < fieldsize && fscanf(f, " %lf", &waveform[n]) == 1) {
		n++;
		if (fscanf(f, " %1[,;]", sep) < 0)
			break;
	}
	fclose(f);
	*length = n;
	return n ? P620_OK : P620_ERR_PARAMETER;
}

int p620_reset_address_counter(p620_card *c, int all)
{
	int n;
	for (n = 0; n < P620_CHANNELS; n++)
		if (all || n == c->active - 1)
			c->ch[n].address = 0;
	return sync_regs(c);
}

int p620_read_memory(p620_card *c, int length, int *data)
{
	p620_channel *h = CH(c);
	int i;
	if (!data || length < 1 || length > P620_MEMSIZE)
		return P620_ERR_PARAMETER;
	for (i = 0; i < length; i++) {
		data[i] = h->memory[h->address];
		h->address = (h->address + h->step) % P620_MEMSIZE;
	}
	return sync_regs(c);
}

int p620_write_memory(p620_card *c, int length, const int *data)
{
	p620_channel *h = CH(c);
	int i;
	if (!data || length < 1 || length > P620_MEMSIZE)
		return P620_ERR_PARAMETER;
	for (i = 0; i < length; i++) {
		h->memory[h->address] = data[i];
		h->address = (h->address + h->step) % P620_MEMSIZE;
	}
	return sync_regs(c);
}

/* Prepare routes the source to the active channel's trigger and arms it; launch fires an armed
 * source; clear resets its status. */
int p620_soft_trigger(p620_card *c, int what, int source)
{
	if (source < 0 || source >= P620_SOURCES)
		return P620_ERR_PARAMETER;
	if (what == P620_PREPARE) {
		CH(c)->trigsource = source;
		c->stenabled[source] = 1;
		c->ststatus[source] = 0;
	} else if (what == P620_LAUNCH) {
		if (c->stenabled[source])
			c->ststatus[source] = 1;
	} else
		c->ststatus[source] = 0;
	return sync_regs(c);
}

int p620_set_soft_trigger_status(p620_card *c, int source, int enable, int status)
{
	if (source < 0 || source >= P620_SOURCES)
		return P620_ERR_PARAMETER;
	c->stenabled[source] = enable != 0;
	c->ststatus[source] = status != 0;
	return P620_OK;
}

int p620_get_soft_trigger_status(p620_card *c, int source, int *enable, int *status)
{
	if (!enable || !status || source < 0 || source >= P620_SOURCES)
		return P620_ERR_PARAMETER;
	*enable = c->stenabled[source];
	*status = c->ststatus[source];
	return P620_OK;
}
