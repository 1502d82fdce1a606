/* Stand-in for the 41-620 function generator cards behind the maker's drivers Pi620lx_w32.dll (over LXI,
 * PI620LX_*, pi620lx.c) and pi620_32.dll (local, pi620_*, pi620.c): one simulated model of the cards,
 * their sessions and their state, shared by both fronts. */
#ifndef PI620MODEL_H
#define PI620MODEL_H

/* The model stays inside each library: only the drivers' functions are exported. */
#pragma GCC visibility push(hidden)

/* Status codes: the drivers' own (Obnotra.Pi620lx.Interop ErrorCode / WarningCode, Obnotra.Pi620.Interop ErrorCode / WarningCode). */
#define P620_OK                 0
#define P620_ERR_FUNC_NOT_LOADED 24576
#define P620_ERR_FUNC_NOT_LOCAL  24577
#define P620_ERR_MEMTEST        (-1074001663)
#define P620_ERR_OPEN           (-1074001662)
#define P620_ERR_INVALID_RSCNAME (-1074001661)
#define P620_ERR_DRIVER         (-1074001660)
#define P620_ERR_ALLOC          (-1074001659)
#define P620_ERR_INV_HANDLE     (-1074001658)
#define P620_ERR_PARAMETER      (-521983)
#define P620_WARN_EEPROMCHECK   1073481985
#define P620_WARN_CALPARAMETER  1073481986

#define P620_TEXTLEN   256      /* text buffers passed without a length */
#define P620_CHANNELS  3        /* channels 1..3 */
#define P620_MEMSIZE   4096     /* instrument memory words per channel */
#define P620_EESIZE    256      /* EEPROM words */
#define P620_REGS      64       /* registers */
#define P620_OFFSETS   16       /* offset calibration codes */
#define P620_SOURCES   10       /* trigger sources (Front, Pxi0..7, PxiStar) */
#define P620_FREQMAX   20e6

/* EEPROM layout: calibration date, card id, then the stored calibration data. */
#define EE_CALYEAR   0
#define EE_CALMONTH  1
#define EE_CALDAY    2
#define EE_CARDID    3
#define EE_CALDATA   16

/* Registers: 0 holds the active channel; channel c (1..3) has its block at 16*c. */
#define REG_CHANNEL  0
#define REG_CTRL     0          /* + 16*c: bit0 generate, bit1 output on, bits2-3 shape, bits4-5 clock
                                   mode, bit6 AM, bit7 FSK pin, bits8-11 FSK source, bits12-15 trigger
                                   source, bits16-19 trigger mode, bit20 lock, bit21 offset connected,
                                   bit22 external clock */
#define REG_FREQ     1          /* frequency in Hz (rounded) */
#define REG_MAINDAC  2
#define REG_RANGEDAC 3
#define REG_OFFSDAC  4
#define REG_STEP     5          /* counter step */
#define REG_ADDRESS  6          /* address counter */
#define REG_ARBLEN   7          /* arbitrary waveform length */

typedef struct {
	int shape, generate, output, ammode, fskpin, fsksource, trigsource, trigmode, lock;
	int clockmode, clocksource, clockmul, sweepmode, connect, method;
	double frequency, amplitude, startphase, symmetry, attenuation, extclock;
	double startfreq, endfreq, freqstep, steptime, offsetvolt, outvolt, reprate;
	int maindac, rangedac, offsdac, step, address, arblen;
	int memory[P620_MEMSIZE];
} p620_channel;

typedef struct {
	int bus, device, id;
	int active;                             /* 1..3 */
	p620_channel ch[P620_CHANNELS];
	int eeprom[P620_EESIZE];
	int regs[P620_REGS];
	int offcal[P620_OFFSETS];
	double rangemax, rangemin, calmax, calmin;
	int stenabled[P620_SOURCES], ststatus[P620_SOURCES];
} p620_card;

/* Cards found by FindInstruments: writes at most *count entries, then sets *count to the number found. */
int p620_find(int *buslist, int *devicelist, int *count);
/* Opens "PXI<bus>::<device>::INSTR" for session owner sid (0 for the local driver); writes *vi. */
int p620_open(int sid, const char *resource, int reset, int *vi);
int p620_close(int sid, int vi);
/* The card of session vi of owner sid, or NULL. */
p620_card *p620_card_of(int sid, int vi);
/* Remembers a failed call's status for error_query and passes it on. */
int p620_status(int sid, int vi, int status);
int p620_error_query(int sid, int vi, int *code, char *message);
/* Text of a status code (NULL when unknown). */
const char *p620_message(int status);
int p620_error_message(int status, char *message);
void p620_reset(p620_card *c);
int p620_revision(char *driverRev, char *instrumentRev, const char *driver);
int p620_self_test(p620_card *c, short *result, char *message);
int p620_memory_test(p620_card *c, int *erroraddress, int *errordata, int *expectdata);

int p620_set_active_channel(p620_card *c, int channel);
int p620_set_signal(p620_card *c, int shape, double amplitude, double startphase, double symmetry);
int p620_generate_signal(p620_card *c, double frequency, int shape, double symmetry, double startphase, int generate);
int p620_generate_sweep(p620_card *c, int shape, double symmetry, int mode, double start, double end,
	double step, double steptime, int generate);
int p620_set_clock_mode(p620_card *c, int mode, double start, double end, double step, double steptime);
int p620_set_clock_source(p620_card *c, int source, double extclock, int clockmul);
int p620_set_int(p620_card *c, int what, int value);
int p620_set_attenuation(p620_card *c, double attenuation);
int p620_set_output_offset_voltage(p620_card *c, double voltage, int connect);
int p620_set_output_voltage(p620_card *c, double voltage, int method);
int p620_set_offset_dac(p620_card *c, int code, int connect);
int p620_set_range_limits(p620_card *c, double maxvolt, double minvolt);
int p620_set_offset_cal_voltages(p620_card *c, double maxvolt, double minvolt);
int p620_get_voltages(p620_card *c, int range, double *maxvolt, double *minvolt);
int p620_set_offset_cal_code(p620_card *c, int code, int offset);
int p620_get_offset_cal_code(p620_card *c, int *code, int offset);
int p620_set_trigger_mode(p620_card *c, int source, int mode);
int p620_output(p620_card *c, int on);
int p620_sync_channels(p620_card *c);
int p620_store_calibration(p620_card *c);
int p620_write_cal_date(p620_card *c, int yy, int mm, int dd);
int p620_get_cal_date(p620_card *c, int *yy, int *mm, int *dd);
int p620_write_card_id(p620_card *c, int id);
int p620_get_card_id(p620_card *c, int *id);
int p620_read_eeprom(p620_card *c, int address, int *data);
int p620_write_eeprom(p620_card *c, int address, int data);
int p620_read_register(p620_card *c, int address, int *data);
int p620_write_register(p620_card *c, int address, int data);
int p620_load_waveform(p620_card *c, int length, const double *waveform, double reprate);
int p620_read_waveform_file(const char *filename, int fieldsize, double *waveform, int *length);
int p620_reset_address_counter(p620_card *c, int all);
int p620_read_memory(p620_card *c, int length, int *data);
int p620_write_memory(p620_card *c, int length, const int *data);
/* Soft triggers of one source: prepare, launch, clear, set and get (enable, status). */
int p620_soft_trigger(p620_card *c, int what, int source);
int p620_set_soft_trigger_status(p620_card *c, int source, int enable, int status);
int p620_get_soft_trigger_status(p620_card *c, int source, int *enable, int *status);

/* what of p620_set_int */
enum { P620_AMMODE, P620_COUNTERSTEP, P620_FSKPIN, P620_FSKSOURCE, P620_INSTRMODE, P620_LOCKMODE,
	P620_MAINDAC, P620_RANGEDAC };
/* what of p620_soft_trigger */
enum { P620_PREPARE, P620_LAUNCH, P620_CLEAR };

#pragma GCC visibility pop

#endif
