/*
 * Stand-in for the maker's IVI switch drivers pi40iv32.dll (Obnotra.Pi40iv.Interop, prefix pi40iv_) and
 * pi40ivrt32.dll (Obnotra.Pi40ivrt.Interop, prefix pi40ivrt_): one source built twice, the prefix given by -DPREFIX in
 * the Makefile. The 56 functions the two libraries declare, over a simulated instrument per session:
 *   output subunit 1  a 4 x 8 matrix (channels R1..R4 and C1..C8, crosspoint bit = row * 8 + column + 1)
 *   output subunit 2  40 digital output bits
 *   output subunit 3  a battery simulator (battery subunit 1)
 *   input subunit 1   16 digital input bits, wired back from the low 16 bits of output subunit 2
 * Paths between channels close crosspoints; two rows (or two columns) connect through a column (row)
 * marked as configuration channel. Typed attributes are kept by id (and by channel where the id is
 * channel-based) with the ids the libraries' enums declare. Errors use the libraries' ErrorCode values
 * and every one of them has a message.
 */
#include <errno.h>
#include <math.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <strings.h>
#include <time.h>

#ifndef PREFIX
#define PREFIX pi40iv_
#endif
#define CAT2(a, b) a##b
#define CAT(a, b) CAT2(a, b)
#define FN(name) CAT(PREFIX, name)
#define STR2(a) #a
#define STR(a) STR2(a)

#define CLASS_WARN(n) (0x3FFA2000 + (n))
#define CLASS_ERR(n) ((int)0xBFFA2000 + (n))
#define SPEC_ERR(n) ((int)0xBFFA4000 + (n))

enum {
	INVALID_SWITCH_PATH = CLASS_ERR(1), RSRC_IN_USE = CLASS_ERR(3), EMPTY_SWITCH_PATH = CLASS_ERR(5),
	NO_SUCH_PATH = CLASS_ERR(8), IS_CONFIGURATION_CHANNEL = CLASS_ERR(9),
	NOT_A_CONFIGURATION_CHANNEL = CLASS_ERR(10), ATTEMPT_TO_CONNECT_SOURCES = CLASS_ERR(11),
	EXPLICIT_CONNECTION_EXISTS = CLASS_ERR(12), LEG_MISSING_FIRST_CHANNEL = CLASS_ERR(13),
	LEG_MISSING_SECOND_CHANNEL = CLASS_ERR(14), CHANNEL_DUPLICATED_IN_LEG = CLASS_ERR(15),
	CHANNEL_DUPLICATED_IN_PATH = CLASS_ERR(16), PATH_NOT_FOUND = CLASS_ERR(17),
	CANNOT_CONNECT_DIRECTLY = CLASS_ERR(19), CANNOT_CONNECT_TO_ITSELF = CLASS_ERR(21),
	MAX_TIME_EXCEEDED = CLASS_ERR(22),
	BAD_SESSION = SPEC_ERR(1), NO_INFO = SPEC_ERR(2), BAD_SUB = SPEC_ERR(4), BAD_CHANNEL = SPEC_ERR(5),
	BAD_ARRAY = SPEC_ERR(7), FAILED_INIT = SPEC_ERR(12), SUB_TYPE = SPEC_ERR(17), BAD_VOLTAGE = SPEC_ERR(21),
	BAD_ATTR_CODE = SPEC_ERR(28), ILLEGAL_OP = SPEC_ERR(30), MISSING_CHANNEL = SPEC_ERR(33),
	BAD_CURRENT = SPEC_ERR(123), BAD_RANGE = SPEC_ERR(124)
};

/* PathCapability */
enum { PATH_AVAILABLE = 1, PATH_EXISTS, PATH_UNSUPPORTED, CAP_RSRC_IN_USE, SOURCE_CONFLICT, CHANNEL_NOT_AVAILABLE };

static const struct { int code; const char *text; } messages[] = {
	{ 0, "Success." },
	{ CLASS_WARN(1), "Warning: a path remains connected." },
	{ CLASS_WARN(2), "Warning: an implicit connection exists between the channels." },
	{ CLASS_ERR(1), "Invalid switch path." },
	{ CLASS_ERR(3), "Resource in use." },
	{ CLASS_ERR(5), "Empty switch path." },
	{ CLASS_ERR(8), "No such path." },
	{ CLASS_ERR(9), "The channel is a configuration channel." },
	{ CLASS_ERR(10), "The channel is not a configuration channel." },
	{ CLASS_ERR(11), "Attempt to connect sources." },
	{ CLASS_ERR(12), "An explicit connection exists between the channels." },
	{ CLASS_ERR(13), "A leg is missing its first channel." },
	{ CLASS_ERR(14), "A leg is missing its second channel." },
	{ CLASS_ERR(15), "Channel duplicated in leg." },
	{ CLASS_ERR(16), "Channel duplicated in path." },
	{ CLASS_ERR(17), "Path not found." },
	{ CLASS_ERR(18), "Discontinuous path." },
	{ CLASS_ERR(19), "The channels cannot be connected directly." },
	{ CLASS_ERR(20), "The channels are already connected." },
	{ CLASS_ERR(21), "A channel cannot be connected to itself." },
	{ CLASS_ERR(22), "Maximum time exceeded." },
	{ SPEC_ERR(1), "Bad session." },
	{ SPEC_ERR(2), "No information available." },
	{ SPEC_ERR(3), "Card disabled." },
	{ SPEC_ERR(4), "Bad subunit." },
	{ SPEC_ERR(5), "Bad channel." },
	{ SPEC_ERR(6), "No calibration data." },
	{ SPEC_ERR(7), "Bad array." },
	{ SPEC_ERR(8), "Illegal multiplexer operation." },
	{ SPEC_ERR(9), "Excess closure." },
	{ SPEC_ERR(10), "Illegal mask." },
	{ SPEC_ERR(11), "Output disabled." },
	{ SPEC_ERR(12), "Initialization failed." },
	{ SPEC_ERR(13), "Read failed." },
	{ SPEC_ERR(14), "Write failed." },
	{ SPEC_ERR(15), "VISA operation failed." },
	{ SPEC_ERR(16), "Wrong VISA version." },
	{ SPEC_ERR(17), "Wrong subunit type." },
	{ SPEC_ERR(18), "Bad row." },
	{ SPEC_ERR(19), "Bad column." },
	{ SPEC_ERR(20), "Bad attenuation." },
	{ SPEC_ERR(21), "Bad voltage." },
	{ SPEC_ERR(22), "Bad calibration index." },
	{ SPEC_ERR(23), "Bad segment." },
	{ SPEC_ERR(24), "Bad function code." },
	{ SPEC_ERR(25), "Bad sub-switch." },
	{ SPEC_ERR(26), "Bad action." },
	{ SPEC_ERR(27), "State corrupt." },
	{ SPEC_ERR(28), "Bad attribute code." },
	{ SPEC_ERR(29), "EEPROM write timeout." },
	{ SPEC_ERR(30), "Illegal operation." },
	{ SPEC_ERR(31), "Bad potentiometer." },
	{ SPEC_ERR(32), "Illegal MATRIXR operation." },
	{ SPEC_ERR(33), "Missing channel." },
	{ SPEC_ERR(34), "Card inaccessible." },
	{ SPEC_ERR(35), "Bad floating-point format." },
	{ SPEC_ERR(36), "Uncalibrated." },
	{ SPEC_ERR(37), "Bad resistance." },
	{ SPEC_ERR(38), "Bad store." },
	{ SPEC_ERR(39), "Bad mode." },
	{ SPEC_ERR(40), "Core driver unknown." },
	{ SPEC_ERR(41), "Card status: no card." },
	{ SPEC_ERR(42), "Card status: wrong driver." },
	{ SPEC_ERR(43), "Card status: EEPROM error." },
	{ SPEC_ERR(44), "Card status: disabled." },
	{ SPEC_ERR(45), "Card status: no subunit." },
	{ SPEC_ERR(46), "Card status: busy." },
	{ SPEC_ERR(47), "Card status: hardware fault." },
	{ SPEC_ERR(48), "Card status: parity error." },
	{ SPEC_ERR(49), "Card status: PSU inhibited." },
	{ SPEC_ERR(50), "Card status: PSU shutdown." },
	{ SPEC_ERR(51), "Card status: PSU current limit." },
	{ SPEC_ERR(52), "Card status: corrupted." },
	{ SPEC_ERR(53), "Card status: card inaccessible." },
	{ SPEC_ERR(54), "Card status: uncalibrated." },
	{ SPEC_ERR(55), "Card status: calibration due." },
	{ SPEC_ERR(56), "Card status: OK." },
	{ SPEC_ERR(57), "INI module not found." },
	{ SPEC_ERR(58), "INI format version." },
	{ SPEC_ERR(59), "INI file not found." },
	{ SPEC_ERR(60), "INI manufacturer number." },
	{ SPEC_ERR(61), "No setup model information." },
	{ SPEC_ERR(62), "Error reading the registry." },
	{ SPEC_ERR(63), "Wrong card values." },
	{ SPEC_ERR(64), "Driver setup option." },
	{ SPEC_ERR(65), "Resistor value exceeded." },
	{ SPEC_ERR(66), "LXI client not initialized." },
	{ SPEC_ERR(67), "LXI client: invalid session." },
	{ SPEC_ERR(68), "LXI client: host unavailable." },
	{ SPEC_ERR(69), "LXI client: ping library failure." },
	{ SPEC_ERR(70), "LXI client: ping handle failure." },
	{ SPEC_ERR(71), "LXI client: ping timeout." },
	{ SPEC_ERR(72), "LXI client: echo broadcast server failure." },
	{ SPEC_ERR(73), "LXI client: echo broadcast send failure." },
	{ SPEC_ERR(74), "LXI client: echo broadcast option failure." },
	{ SPEC_ERR(75), "LXI client: echo broadcast create failure." },
	{ SPEC_ERR(76), "LXI client: echo direct data error." },
	{ SPEC_ERR(77), "LXI client: echo direct host failure." },
	{ SPEC_ERR(78), "LXI client: echo direct receive failure." },
	{ SPEC_ERR(79), "LXI client: echo direct create failure." },
	{ SPEC_ERR(80), "LXI client: session error." },
	{ SPEC_ERR(81), "LXI client: connect failure." },
	{ SPEC_ERR(82), "LXI client: receive failed." },
	{ SPEC_ERR(83), "LXI client: receive data error." },
	{ SPEC_ERR(84), "LXI client: send failed." },
	{ SPEC_ERR(85), "LXI client: function not local." },
	{ SPEC_ERR(86), "LXI client: not connected." },
	{ SPEC_ERR(87), "LXI client: parameter size." },
	{ SPEC_ERR(88), "LXI client: service discovery failed." },
	{ SPEC_ERR(89), "LXI server: invalid function id." },
	{ SPEC_ERR(90), "LXI server: RPC data error." },
	{ SPEC_ERR(91), "LXI server: invalid card id." },
	{ SPEC_ERR(92), "LXI server: invalid address." },
	{ SPEC_ERR(93), "LXI server: card open failure." },
	{ SPEC_ERR(94), "LXI server: access denied." },
	{ SPEC_ERR(95), "LXI server: not supported." },
	{ SPEC_ERR(96), "LXI server: device information error." },
	{ SPEC_ERR(97), "LXI server: out of resources." },
	{ SPEC_ERR(98), "LXI server: data length error." },
	{ SPEC_ERR(99), "LXI server: card type error." },
	{ SPEC_ERR(100), "LXI server: function not implemented." },
	{ SPEC_ERR(101), "LXI server: card used by another client." },
	{ SPEC_ERR(102), "LXI server: undefined error." },
	{ SPEC_ERR(103), "LXI server: wait timeout." },
	{ SPEC_ERR(104), "LXI server: device locked." },
	{ SPEC_ERR(105), "LXI card driver: invalid session." },
	{ SPEC_ERR(106), "LXI card driver: function not loaded." },
	{ SPEC_ERR(107), "LXI card driver: not connected." },
	{ SPEC_ERR(108), "LXI card driver: function not local." },
	{ SPEC_ERR(109), "LXI card driver: not initialized." },
	{ SPEC_ERR(110), "LXI card driver: parameter size." },
	{ SPEC_ERR(111), "Driver unknown." },
	{ SPEC_ERR(112), "LXI client: begin transaction failed." },
	{ SPEC_ERR(113), "LXI client: end transaction failed." },
	{ SPEC_ERR(114), "LXI client: invalid index." },
	{ SPEC_ERR(115), "LXI client: direct echo failed." },
	{ SPEC_ERR(116), "LXI client: broadcast echo failed." },
	{ SPEC_ERR(117), "Wrong card type." },
	{ SPEC_ERR(118), "Bad pole." },
	{ SPEC_ERR(119), "Missing capability." },
	{ SPEC_ERR(120), "Missing hardware." },
	{ SPEC_ERR(121), "Hardware fault." },
	{ SPEC_ERR(122), "Execution failed." },
	{ SPEC_ERR(123), "Bad current." },
	{ SPEC_ERR(124), "Value out of range." },
};

static const char *message_of(int code)
{
	for (size_t i = 0; i < sizeof messages / sizeof messages[0]; i++)
		if (messages[i].code == code)
			return messages[i].text;
	return NULL;
}

/* ---- the simulated instrument ---- */
#define NROWS 4
#define NCOLS 8
#define NCHAN (NROWS + NCOLS)
#define DIG_BITS 40
#define IN_BITS 16
#define MAX_SESSIONS 16
#define MAX_PATHS 32
#define MAX_COERCIONS 16
#define TEXT 256

/* attribute ids the enums declare */
enum {
	A_RANGE_CHECK = 1050002, A_QUERY_STATUS, A_CACHE, A_SIMULATE, A_RECORD_COERCIONS,
	A_DRIVER_SETUP = 1050007, A_INTERCHANGE_CHECK = 1050021,
	A_PRIMARY_ERROR = 1050101, A_SECONDARY_ERROR, A_ERROR_ELABORATION,
	A_CHANNEL_COUNT = 1050203, A_PREFIX = 1050302, A_IO_SESSION = 1050322, A_IO_RESOURCE = 1050304,
	A_LOGICAL_NAME = 1050305, A_IO_SESSION_TYPE = 1050324, A_SUPPORTED_MODELS = 1050327,
	A_GROUP_CAPABILITIES = 1050401, A_DRIVER_MAJOR = 1050503, A_DRIVER_MINOR,
	A_FIRMWARE = 1050510, A_MANUFACTURER, A_MODEL, A_VENDOR, A_DESCRIPTION, A_CLASS_MAJOR, A_CLASS_MINOR,
	A_DRIVER_REVISION = 1050551,
	A_IS_SOURCE = 1250001, A_IS_DEBOUNCED, A_IS_CONFIGURATION, A_SETTLING_TIME, A_BANDWIDTH,
	A_MAX_DC_VOLTAGE, A_MAX_AC_VOLTAGE, A_MAX_SW_DC_CURRENT, A_MAX_SW_AC_CURRENT, A_MAX_CARRY_DC_CURRENT,
	A_MAX_CARRY_AC_CURRENT, A_MAX_SW_DC_POWER, A_MAX_SW_AC_POWER, A_MAX_CARRY_DC_POWER,
	A_MAX_CARRY_AC_POWER, A_IMPEDANCE, A_WIRE_MODE, A_NUM_ROWS, A_NUM_COLUMNS,
	A_VXI_MANF_ID = 1150001, A_VXI_MODEL_CODE, A_CHANGEOVER, A_INSTRUMENT_CONFIG
};

/* type: I int32, R real64, S string, B boolean, H session; chan: channel-based; rw: writable */
typedef struct { int id; char type, chan, rw; double def, lo, hi; const char *text; } AttrDef;

static const AttrDef attrs[] = {
	{ A_RANGE_CHECK, 'B', 0, 1, 1, 0, 1, NULL },
	{ A_QUERY_STATUS, 'B', 0, 1, 0, 0, 1, NULL },
	{ A_CACHE, 'B', 0, 1, 1, 0, 1, NULL },
	{ A_SIMULATE, 'B', 0, 0, 0, 0, 1, NULL },
	{ A_RECORD_COERCIONS, 'B', 0, 1, 0, 0, 1, NULL },
	{ A_DRIVER_SETUP, 'S', 0, 0, 0, 0, 0, "" },
	{ A_INTERCHANGE_CHECK, 'B', 0, 1, 0, 0, 1, NULL },
	{ A_PRIMARY_ERROR, 'I', 0, 1, 0, 0, 0, NULL },
	{ A_SECONDARY_ERROR, 'I', 0, 1, 0, 0, 0, NULL },
	{ A_ERROR_ELABORATION, 'S', 0, 1, 0, 0, 0, "" },
	{ A_CHANNEL_COUNT, 'I', 0, 0, NCHAN, 0, 0, NULL },
	{ A_PREFIX, 'S', 0, 0, 0, 0, 0, "" },
	{ A_IO_SESSION, 'H', 0, 0, 0, 0, 0, NULL },
	{ A_IO_RESOURCE, 'S', 0, 0, 0, 0, 0, "" },
	{ A_LOGICAL_NAME, 'S', 0, 0, 0, 0, 0, "" },
	{ A_IO_SESSION_TYPE, 'S', 0, 0, 0, 0, 0, "Simulated" },
	{ A_SUPPORTED_MODELS, 'S', 0, 0, 0, 0, 0, "Simulated 4x8 matrix" },
	{ A_GROUP_CAPABILITIES, 'S', 0, 0, 0, 0, 0, "IviSwtchBase" },
	{ A_DRIVER_MAJOR, 'I', 0, 0, 1, 0, 0, NULL },
	{ A_DRIVER_MINOR, 'I', 0, 0, 0, 0, 0, NULL },
	{ A_FIRMWARE, 'S', 0, 0, 0, 0, 0, "1.0" },
	{ A_MANUFACTURER, 'S', 0, 0, 0, 0, 0, "Stand-in" },
	{ A_MODEL, 'S', 0, 0, 0, 0, 0, "Simulated 4x8 matrix" },
	{ A_VENDOR, 'S', 0, 0, 0, 0, 0, "Stand-in" },
	{ A_DESCRIPTION, 'S', 0, 0, 0, 0, 0, "IVI switch driver stand-in" },
	{ A_CLASS_MAJOR, 'I', 0, 0, 4, 0, 0, NULL },
	{ A_CLASS_MINOR, 'I', 0, 0, 0, 0, 0, NULL },
	{ A_DRIVER_REVISION, 'S', 0, 0, 0, 0, 0, "1.0.0" },
	{ A_IS_SOURCE, 'B', 1, 1, 0, 0, 1, NULL },
	{ A_IS_DEBOUNCED, 'B', 0, 0, 1, 0, 1, NULL },
	{ A_IS_CONFIGURATION, 'B', 1, 1, 0, 0, 1, NULL },
	{ A_SETTLING_TIME, 'R', 1, 1, 0.002, 0, 10, NULL },
	{ A_BANDWIDTH, 'R', 1, 0, 5e8, 0, 0, NULL },
	{ A_MAX_DC_VOLTAGE, 'R', 1, 0, 100, 0, 0, NULL },
	{ A_MAX_AC_VOLTAGE, 'R', 1, 0, 70, 0, 0, NULL },
	{ A_MAX_SW_DC_CURRENT, 'R', 1, 0, 1, 0, 0, NULL },
	{ A_MAX_SW_AC_CURRENT, 'R', 1, 0, 1, 0, 0, NULL },
	{ A_MAX_CARRY_DC_CURRENT, 'R', 1, 0, 2, 0, 0, NULL },
	{ A_MAX_CARRY_AC_CURRENT, 'R', 1, 0, 2, 0, 0, NULL },
	{ A_MAX_SW_DC_POWER, 'R', 1, 0, 60, 0, 0, NULL },
	{ A_MAX_SW_AC_POWER, 'R', 1, 0, 62.5, 0, 0, NULL },
	{ A_MAX_CARRY_DC_POWER, 'R', 1, 0, 100, 0, 0, NULL },
	{ A_MAX_CARRY_AC_POWER, 'R', 1, 0, 100, 0, 0, NULL },
	{ A_IMPEDANCE, 'R', 1, 0, 50, 0, 0, NULL },
	{ A_WIRE_MODE, 'I', 1, 0, 1, 0, 0, NULL },
	{ A_NUM_ROWS, 'I', 0, 0, NROWS, 0, 0, NULL },
	{ A_NUM_COLUMNS, 'I', 0, 0, NCOLS, 0, 0, NULL },
	{ A_VXI_MANF_ID, 'I', 0, 0, 0xFFF, 0, 0, NULL },
	{ A_VXI_MODEL_CODE, 'I', 0, 0, 0x400, 0, 0, NULL },
	{ A_CHANGEOVER, 'I', 0, 1, 0, 0, 1, NULL },
	{ A_INSTRUMENT_CONFIG, 'I', 0, 1, 0, 0, 3, NULL },
};
#define NATTR ((int)(sizeof attrs / sizeof attrs[0]))

typedef struct { int n; int ch[NCHAN]; } Path;

typedef struct {
	int vi;
	int lockCount;
	unsigned char xp[NROWS][NCOLS];
	Path paths[MAX_PATHS];
	int npaths;
	unsigned int dig[2];
	double battVoltage, battCurrent;
	int battEnable;
	double settledAt;
	double num[NATTR][NCHAN];
	char str[NATTR][TEXT];
	char coercions[MAX_COERCIONS][TEXT];
	int ncoercions;
} Session;

static Session *sessions[MAX_SESSIONS];
static int nextVi = 1;

static const char *channelNames[NCHAN] = { "R1", "R2", "R3", "R4", "C1", "C2", "C3", "C4", "C5", "C6", "C7", "C8" };

static Session *get_session(int vi)
{
	for (int i = 0; i < MAX_SESSIONS; i++)
		if (sessions[i] && sessions[i]->vi == vi)
			return sessions[i];
	return NULL;
}

static int attr_index(int id)
{
	for (int i = 0; i < NATTR; i++)
		if (attrs[i].id == id)
			return i;
	return -1;
}

static double attr_num(Session *s, int id, int ch)
{
	return s->num[attr_index(id)][ch < 0 ? 0 : ch];
}

/* Keeps a failure as the session's primary error (read by error_query) and returns it. */
static int fail(Session *s, int code)
{
	if (s && code < 0) {
		s->num[attr_index(A_PRIMARY_ERROR)][0] = code;
		s->num[attr_index(A_SECONDARY_ERROR)][0] = 0;
		s->str[attr_index(A_ERROR_ELABORATION)][0] = 0;
	}
	return code;
}

static double now_s(void)
{
	struct timespec t;
	clock_gettime(CLOCK_MONOTONIC, &t);
	return t.tv_sec + t.tv_nsec / 1e9;
}

/* Sleeps until the monotonic time t, also when a signal breaks the sleep. */
static void sleep_until(double t)
{
	struct timespec ts = { (time_t)t, (long)((t - (time_t)t) * 1e9) };
	while (clock_nanosleep(CLOCK_MONOTONIC, TIMER_ABSTIME, &ts, NULL) == EINTR)
		;
}

/* After a relay change the switch is debounced once the longest settling time of the channels passes. */
static void settle(Session *s, const int *ch, int n)
{
	double t = 0;
	for (int i = 0; i < (n ? n : NCHAN); i++) {
		double v = attr_num(s, A_SETTLING_TIME, n ? ch[i] : i);
		if (v > t)
			t = v;
	}
	s->settledAt = now_s() + t;
}

/* Copies text into an IVI buffer: 0 when it fits, else the size needed (text truncated). */
static int copy_out(char *buf, int size, const char *text)
{
	int need = (int)strlen(text) + 1;
	if (size <= 0 || !buf)
		return need;
	snprintf(buf, size, "%s", text);
	return need > size ? need : 0;
}

static int channel_of(const char *name)
{
	if (!name)
		return -1;
	for (int i = 0; i < NCHAN; i++)
		if (strcasecmp(name, channelNames[i]) == 0)
			return i;
	return -1;
}

#define IS_ROW(c) ((c) < NROWS)

static int is_config(Session *s, int ch) { return attr_num(s, A_IS_CONFIGURATION, ch) != 0; }
static int is_source(Session *s, int ch) { return attr_num(s, A_IS_SOURCE, ch) != 0; }

/* the crosspoint of a row-column leg */
static unsigned char *leg(Session *s, int a, int b)
{
	if (IS_ROW(a) == IS_ROW(b))
		return NULL;
	return IS_ROW(a) ? &s->xp[a][b - NROWS] : &s->xp[b][a - NROWS];
}

static int find_path(Session *s, int a, int b)
{
	for (int i = 0; i < s->npaths; i++) {
		Path *p = &s->paths[i];
		if ((p->ch[0] == a && p->ch[p->n - 1] == b) || (p->ch[0] == b && p->ch[p->n - 1] == a))
			return i;
	}
	return -1;
}

static int line_free(Session *s, int ch)
{
	for (int i = 0; i < (IS_ROW(ch) ? NCOLS : NROWS); i++)
		if (IS_ROW(ch) ? s->xp[ch][i] : s->xp[i][ch - NROWS])
			return 0;
	return 1;
}

/* Finds a route from a to b: directly for a row and a column, else through a free configuration line. */
static int plan_path(Session *s, int a, int b, Path *p)
{
	if (a == b)
		return CANNOT_CONNECT_TO_ITSELF;
	if (is_config(s, a) || is_config(s, b))
		return IS_CONFIGURATION_CHANNEL;
	if (is_source(s, a) && is_source(s, b))
		return ATTEMPT_TO_CONNECT_SOURCES;
	if (find_path(s, a, b) >= 0)
		return EXPLICIT_CONNECTION_EXISTS;
	if (IS_ROW(a) != IS_ROW(b)) {
		if (*leg(s, a, b))
			return RSRC_IN_USE;
		p->n = 2, p->ch[0] = a, p->ch[1] = b;
		return 0;
	}
	int found = 0;
	for (int c = IS_ROW(a) ? NROWS : 0; c < (IS_ROW(a) ? NCHAN : NROWS); c++) {
		if (!is_config(s, c))
			continue;
		found = 1;
		if (line_free(s, c)) {
			p->n = 3, p->ch[0] = a, p->ch[1] = c, p->ch[2] = b;
			return 0;
		}
	}
	return found ? RSRC_IN_USE : PATH_NOT_FOUND;
}

static int add_path(Session *s, const Path *p)
{
	if (s->npaths == MAX_PATHS)
		return RSRC_IN_USE;
	for (int i = 0; i + 1 < p->n; i++)
		*leg(s, p->ch[i], p->ch[i + 1]) = 1;
	s->paths[s->npaths++] = *p;
	settle(s, p->ch, p->n);
	return 0;
}

static void remove_path(Session *s, int i)
{
	Path *p = &s->paths[i];
	for (int k = 0; k + 1 < p->n; k++)
		*leg(s, p->ch[k], p->ch[k + 1]) = 0;
	settle(s, p->ch, p->n);
	s->paths[i] = s->paths[--s->npaths];
}

static void path_text(const Path *p, int from, char *out, size_t size)
{
	int rev = p->ch[0] != from && p->ch[p->n - 1] == from;
	size_t len = strlen(out);
	for (int i = 0; i < p->n; i++)
		len += snprintf(out + len, len < size ? size - len : 0, "%s%s", i ? "-" : "", channelNames[p->ch[rev ? p->n - 1 - i : i]]);
}

static void reset_state(Session *s)
{
	memset(s->xp, 0, sizeof s->xp);
	s->npaths = 0;
	s->dig[0] = s->dig[1] = 0;
	s->battVoltage = s->battCurrent = 0;
	s->battEnable = 0;
	settle(s, NULL, 0);
}

static int parse_bool(const char *v, int *out)
{
	if (strcasecmp(v, "true") == 0 || strcmp(v, "1") == 0)
		*out = 1;
	else if (strcasecmp(v, "false") == 0 || strcmp(v, "0") == 0)
		*out = 0;
	else
		return 0;
	return 1;
}

/* "Name=Value, Name=Value"; DriverSetup takes the rest of the string. */
static int apply_options(Session *s, const char *options)
{
	static const struct { const char *name; int id; } names[] = {
		{ "RangeCheck", A_RANGE_CHECK }, { "QueryInstrStatus", A_QUERY_STATUS }, { "Cache", A_CACHE },
		{ "Simulate", A_SIMULATE }, { "RecordCoercions", A_RECORD_COERCIONS } };
	const char *p = options ? options : "";
	while (*p) {
		while (*p == ' ' || *p == ',')
			p++;
		if (!*p)
			break;
		const char *eq = strchr(p, '=');
		if (!eq)
			return FAILED_INIT;
		char name[64], value[TEXT];
		int n = (int)(eq - p);
		while (n > 0 && p[n - 1] == ' ')
			n--;
		snprintf(name, sizeof name, "%.*s", n, p);
		p = eq + 1;
		while (*p == ' ')
			p++;
		if (strcasecmp(name, "DriverSetup") == 0) {
			snprintf(s->str[attr_index(A_DRIVER_SETUP)], TEXT, "%s", p);
			break;
		}
		n = (int)strcspn(p, ",");
		snprintf(value, sizeof value, "%.*s", n, p);
		for (char *e = value + strlen(value); e > value && e[-1] == ' '; )
			*--e = 0;
		p += n;
		int i, b;
		for (i = 0; i < 5 && strcasecmp(name, names[i].name) != 0; i++)
			;
		if (i == 5 || !parse_bool(value, &b))
			return FAILED_INIT;
		s->num[attr_index(names[i].id)][0] = b;
	}
	return 0;
}

/* ---- session ---- */

int FN(InitWithOptions)(const char *resourceName, short idQuery, short resetDevice, const char *optionString, int *newVi)
{
	(void)idQuery;
	if (newVi)
		*newVi = 0;
	if (!resourceName || !*resourceName || !newVi)
		return FAILED_INIT;
	int slot;
	for (slot = 0; slot < MAX_SESSIONS && sessions[slot]; slot++)
		;
	if (slot == MAX_SESSIONS)
		return FAILED_INIT;
	Session *s = calloc(1, sizeof *s);
	for (int i = 0; i < NATTR; i++) {
		for (int c = 0; c < NCHAN; c++)
			s->num[i][c] = attrs[i].def;
		if (attrs[i].text)
			snprintf(s->str[i], TEXT, "%s", attrs[i].text);
	}
	snprintf(s->str[attr_index(A_PREFIX)], TEXT, "%.*s", (int)strlen(STR(PREFIX)) - 1, STR(PREFIX));
	snprintf(s->str[attr_index(A_IO_RESOURCE)], TEXT, "%s", resourceName);
	if (!strstr(resourceName, "::"))
		snprintf(s->str[attr_index(A_LOGICAL_NAME)], TEXT, "%s", resourceName);
	int rc = apply_options(s, optionString);
	if (rc) {
		free(s);
		return rc;
	}
	s->vi = nextVi++;
	if (resetDevice)
		reset_state(s);
	sessions[slot] = s;
	*newVi = s->vi;
	return 0;
}

int FN(init)(const char *resourceName, short idQuery, short resetDevice, int *newVi)
{
	return FN(InitWithOptions)(resourceName, idQuery, resetDevice, "", newVi);
}

int FN(close)(int vi)
{
	for (int i = 0; i < MAX_SESSIONS; i++)
		if (sessions[i] && sessions[i]->vi == vi) {
			free(sessions[i]);
			sessions[i] = NULL;
			return 0;
		}
	return BAD_SESSION;
}

#define SESSION(vi) Session *s = get_session(vi); if (!s) return BAD_SESSION

int FN(GetNextCoercionRecord)(int vi, int bufSize, char *record)
{
	SESSION(vi);
	char text[TEXT] = "";
	if (s->ncoercions) {
		strcpy(text, s->coercions[0]);
		memmove(s->coercions[0], s->coercions[1], (size_t)--s->ncoercions * TEXT);
	}
	return copy_out(record, bufSize, text);
}

int FN(LockSession)(int vi, short *callerHasLock)
{
	SESSION(vi);
	if (callerHasLock && *callerHasLock)
		return 0;
	s->lockCount++;
	if (callerHasLock)
		*callerHasLock = 1;
	return 0;
}

int FN(UnlockSession)(int vi, short *callerHasLock)
{
	SESSION(vi);
	if (callerHasLock && !*callerHasLock)
		return 0;
	if (s->lockCount == 0)
		return fail(s, ILLEGAL_OP);
	s->lockCount--;
	if (callerHasLock)
		*callerHasLock = 0;
	return 0;
}

/* ---- paths ---- */

static int two_channels(Session *s, const char *channel1, const char *channel2, int *a, int *b)
{
	*a = channel_of(channel1);
	*b = channel_of(channel2);
	if (*a < 0 || *b < 0)
		return fail(s, BAD_CHANNEL);
	return 0;
}

int FN(Connect)(int vi, const char *channel1, const char *channel2)
{
	SESSION(vi);
	int a, b, rc;
	Path p;
	if ((rc = two_channels(s, channel1, channel2, &a, &b)) || (rc = plan_path(s, a, b, &p)) || (rc = add_path(s, &p)))
		return fail(s, rc);
	return 0;
}

int FN(Disconnect)(int vi, const char *channel1, const char *channel2)
{
	SESSION(vi);
	int a, b, rc, i;
	if ((rc = two_channels(s, channel1, channel2, &a, &b)))
		return rc;
	if ((i = find_path(s, a, b)) < 0)
		return fail(s, NO_SUCH_PATH);
	remove_path(s, i);
	return 0;
}

int FN(DisconnectAll)(int vi)
{
	SESSION(vi);
	memset(s->xp, 0, sizeof s->xp);
	s->npaths = 0;
	settle(s, NULL, 0);
	return 0;
}

int FN(GetPath)(int vi, const char *channel1, const char *channel2, int bufSize, char *pathList)
{
	SESSION(vi);
	int a = channel_of(channel1), b = (channel2 && *channel2) ? channel_of(channel2) : -2;
	if (a < 0 || b == -1)
		return fail(s, BAD_CHANNEL);
	char text[NCHAN * MAX_PATHS * 4] = "";
	for (int i = 0; i < s->npaths; i++) {
		Path *p = &s->paths[i];
		int other = p->ch[0] == a ? p->ch[p->n - 1] : p->ch[p->n - 1] == a ? p->ch[0] : -3;
		if (other == -3 || (b >= 0 && other != b))
			continue;
		if (*text)
			strcat(text, ", ");
		path_text(p, a, text, sizeof text);
	}
	if (!*text)
		return fail(s, NO_SUCH_PATH);
	return copy_out(pathList, bufSize, text);
}

/* "R1-C3-R2": a chain of row-column legs, the inner channels being configuration channels */
int FN(SetPath)(int vi, const char *pathList)
{
	SESSION(vi);
	if (!pathList || !*pathList)
		return fail(s, EMPTY_SWITCH_PATH);
	if (strchr(pathList, ' '))
		return fail(s, INVALID_SWITCH_PATH);
	Path p = { 0 };
	const char *q = pathList;
	for (;;) {
		int n = (int)strcspn(q, "-");
		char name[16];
		if (n == 0)
			return fail(s, p.n == 0 ? LEG_MISSING_FIRST_CHANNEL : LEG_MISSING_SECOND_CHANNEL);
		snprintf(name, sizeof name, "%.*s", n, q);
		int c = channel_of(name);
		if (c < 0)
			return fail(s, BAD_CHANNEL);
		for (int i = 0; i < p.n; i++)
			if (p.ch[i] == c)
				return fail(s, i == p.n - 1 ? CHANNEL_DUPLICATED_IN_LEG : CHANNEL_DUPLICATED_IN_PATH);
		p.ch[p.n++] = c;
		q += n;
		if (!*q++)
			break;
	}
	if (p.n < 2)
		return fail(s, LEG_MISSING_SECOND_CHANNEL);
	int a = p.ch[0], b = p.ch[p.n - 1];
	if (is_config(s, a) || is_config(s, b))
		return fail(s, IS_CONFIGURATION_CHANNEL);
	for (int i = 1; i + 1 < p.n; i++)
		if (!is_config(s, p.ch[i]))
			return fail(s, NOT_A_CONFIGURATION_CHANNEL);
	for (int i = 0; i + 1 < p.n; i++)
		if (!leg(s, p.ch[i], p.ch[i + 1]))
			return fail(s, CANNOT_CONNECT_DIRECTLY);
	if (is_source(s, a) && is_source(s, b))
		return fail(s, ATTEMPT_TO_CONNECT_SOURCES);
	if (find_path(s, a, b) >= 0)
		return fail(s, EXPLICIT_CONNECTION_EXISTS);
	for (int i = 0; i + 1 < p.n; i++)
		if (*leg(s, p.ch[i], p.ch[i + 1]))
			return fail(s, RSRC_IN_USE);
	return fail(s, add_path(s, &p));
}

int FN(CanConnect)(int vi, const char *channel1, const char *channel2, int *pathCapability)
{
	SESSION(vi);
	int a, b, rc;
	Path p;
	if ((rc = two_channels(s, channel1, channel2, &a, &b)))
		return rc;
	switch (plan_path(s, a, b, &p)) {
	case 0: *pathCapability = PATH_AVAILABLE; break;
	case EXPLICIT_CONNECTION_EXISTS: *pathCapability = PATH_EXISTS; break;
	case ATTEMPT_TO_CONNECT_SOURCES: *pathCapability = SOURCE_CONFLICT; break;
	case IS_CONFIGURATION_CHANNEL: *pathCapability = CHANNEL_NOT_AVAILABLE; break;
	case RSRC_IN_USE: *pathCapability = CAP_RSRC_IN_USE; break;
	case PATH_NOT_FOUND: *pathCapability = PATH_UNSUPPORTED; break;
	default: return fail(s, CANNOT_CONNECT_TO_ITSELF);
	}
	return 0;
}

int FN(IsDebounced)(int vi, int *isDebounced)
{
	SESSION(vi);
	*isDebounced = now_s() >= s->settledAt;
	return 0;
}

int FN(WaitForDebounce)(int vi, int maxTime)
{
	SESSION(vi);
	double limit = now_s() + maxTime / 1000.0;
	if (s->settledAt > limit) {
		sleep_until(limit);
		return fail(s, MAX_TIME_EXCEEDED);
	}
	sleep_until(s->settledAt + 1e-6);
	return 0;
}

/* ---- errors, utility ---- */

int FN(error_query)(int vi, int *errorCode, char *errorMessage)
{
	SESSION(vi);
	int code = (int)attr_num(s, A_PRIMARY_ERROR, 0);
	*errorCode = code;
	if (errorMessage)
		snprintf(errorMessage, TEXT, "%s", message_of(code) ? message_of(code) : "Unknown status code.");
	s->num[attr_index(A_PRIMARY_ERROR)][0] = 0;
	return 0;
}

int FN(error_message)(int vi, int errorCode, char *errorMessage)
{
	const char *text = message_of(errorCode);
	if (vi && !get_session(vi))
		return BAD_SESSION;
	snprintf(errorMessage, TEXT, "%s", text ? text : "Unknown status code.");
	return text ? 0 : NO_INFO;
}

int FN(reset)(int vi)
{
	SESSION(vi);
	reset_state(s);
	return 0;
}

int FN(self_test)(int vi, short *selfTestResult, char *selfTestMessage)
{
	SESSION(vi);
	*selfTestResult = 0;
	snprintf(selfTestMessage, TEXT, "Self test passed.");
	return 0;
}

int FN(revision_query)(int vi, char *instrumentDriverRevision, char *firmwareRevision)
{
	SESSION(vi);
	int simulated = attr_num(s, A_SIMULATE, 0) != 0;
	snprintf(instrumentDriverRevision, TEXT, "%s", simulated ? "Simulated Only" : s->str[attr_index(A_DRIVER_REVISION)]);
	snprintf(firmwareRevision, TEXT, "%s", simulated ? "Simulated Only" : s->str[attr_index(A_FIRMWARE)]);
	return 0;
}

int FN(GetChannelName)(int vi, int index, int bufSize, char *name)
{
	SESSION(vi);
	if (index < 0 || index >= NCHAN)
		return fail(s, BAD_CHANNEL);
	return copy_out(name, bufSize, channelNames[index]);
}

/* ---- attributes ---- */

/* Finds the attribute and its channel slot; checks type, channel and (for writes) access. */
static int attr_lookup(Session *s, const char *channelName, int attribute, char type, int write, int *ai, int *ch)
{
	*ai = attr_index(attribute);
	if (*ai < 0 || attrs[*ai].type != type)
		return BAD_ATTR_CODE;
	*ch = 0;
	if (attrs[*ai].chan) {
		if (!channelName || !*channelName)
			return MISSING_CHANNEL;
		if ((*ch = channel_of(channelName)) < 0)
			return BAD_CHANNEL;
	}
	if (write && !attrs[*ai].rw)
		return ILLEGAL_OP;
	(void)s;
	return 0;
}

static int check_num(Session *s, const char *channelName, int attribute, char type, double value, int *ai, int *ch)
{
	int rc = attr_lookup(s, channelName, attribute, type, 1, ai, ch);
	if (rc == 0 && attrs[*ai].lo < attrs[*ai].hi && (value < attrs[*ai].lo || value > attrs[*ai].hi))
		rc = BAD_RANGE;
	return rc;
}

static int get_num(int vi, const char *channelName, int attribute, char type, double *value)
{
	SESSION(vi);
	int ai, ch, rc = attr_lookup(s, channelName, attribute, type, 0, &ai, &ch);
	if (rc)
		return fail(s, rc);
	*value = attribute == A_IS_DEBOUNCED ? now_s() >= s->settledAt : s->num[ai][ch];
	return 0;
}

/* Sets a numeric attribute; out-of-range values are refused only while RangeCheck is on. */
static int set_num(int vi, const char *channelName, int attribute, char type, double value, int checkOnly)
{
	SESSION(vi);
	int ai, ch, rc = check_num(s, channelName, attribute, type, value, &ai, &ch);
	if (rc == BAD_RANGE && !checkOnly && !attr_num(s, A_RANGE_CHECK, 0))
		rc = 0;
	if (rc)
		return fail(s, rc);
	if (!checkOnly)
		s->num[ai][ch] = value;
	return 0;
}

int FN(GetAttributeViInt32)(int vi, const char *channelName, int attribute, int *value)
{
	double v;
	int rc = get_num(vi, channelName, attribute, 'I', &v);
	if (rc == 0)
		*value = (int)v;
	return rc;
}

int FN(GetAttributeViReal64)(int vi, const char *channelName, int attribute, double *value)
{
	return get_num(vi, channelName, attribute, 'R', value);
}

int FN(GetAttributeViString)(int vi, const char *channelName, int attribute, int bufsize, char *value)
{
	SESSION(vi);
	int ai, ch, rc = attr_lookup(s, channelName, attribute, 'S', 0, &ai, &ch);
	if (rc)
		return fail(s, rc);
	return copy_out(value, bufsize, s->str[ai]);
}

int FN(GetAttributeViSession)(int vi, const char *channelName, int attribute, int *value)
{
	double v;
	int rc = get_num(vi, channelName, attribute, 'H', &v);
	if (rc == 0)
		*value = (int)v;
	return rc;
}

int FN(GetAttributeViBoolean)(int vi, const char *channelName, int attribute, short *value)
{
	double v;
	int rc = get_num(vi, channelName, attribute, 'B', &v);
	if (rc == 0)
		*value = (short)v;
	return rc;
}

int FN(SetAttributeViInt32)(int vi, const char *channelName, int attribute, int value)
{
	return set_num(vi, channelName, attribute, 'I', value, 0);
}

int FN(SetAttributeViReal64)(int vi, const char *channelName, int attribute, double value)
{
	return set_num(vi, channelName, attribute, 'R', value, 0);
}

static int set_string(int vi, const char *channelName, int attribute, const char *value, int checkOnly)
{
	SESSION(vi);
	int ai, ch, rc = attr_lookup(s, channelName, attribute, 'S', 1, &ai, &ch);
	if (rc == 0 && !value)
		rc = BAD_RANGE;
	if (rc)
		return fail(s, rc);
	if (!checkOnly)
		snprintf(s->str[ai], TEXT, "%s", value);
	return 0;
}

int FN(SetAttributeViString)(int vi, const char *channelName, int attribute, const char *value)
{
	return set_string(vi, channelName, attribute, value, 0);
}

int FN(SetAttributeViSession)(int vi, const char *channelName, int attribute, int value)
{
	return set_num(vi, channelName, attribute, 'H', value, 0);
}

int FN(SetAttributeViBoolean)(int vi, const char *channelName, int attribute, short value)
{
	return set_num(vi, channelName, attribute, 'B', value, 0);
}

int FN(CheckAttributeViInt32)(int vi, const char *channelName, int attribute, int value)
{
	return set_num(vi, channelName, attribute, 'I', value, 1);
}

int FN(CheckAttributeViReal64)(int vi, const char *channelName, int attribute, double value)
{
	return set_num(vi, channelName, attribute, 'R', value, 1);
}

int FN(CheckAttributeViString)(int vi, const char *channelName, int attribute, const char *value)
{
	return set_string(vi, channelName, attribute, value, 1);
}

int FN(CheckAttributeViSession)(int vi, const char *channelName, int attribute, int value)
{
	return set_num(vi, channelName, attribute, 'H', value, 1);
}

int FN(CheckAttributeViBoolean)(int vi, const char *channelName, int attribute, short value)
{
	return set_num(vi, channelName, attribute, 'B', value, 1);
}

/* ---- input and output subunits ---- */

enum { OUT_MATRIX = 1, OUT_DIGITAL, OUT_BATTERY, NOUT = 3, NIN = 1 };

static int out_bits(int sub)
{
	return sub == OUT_MATRIX ? NROWS * NCOLS : sub == OUT_DIGITAL ? DIG_BITS : 0;
}

static int get_out_bit(Session *s, int sub, int bit)
{
	if (sub == OUT_MATRIX)
		return s->xp[(bit - 1) / NCOLS][(bit - 1) % NCOLS];
	return (s->dig[(bit - 1) / 32] >> ((bit - 1) % 32)) & 1;
}

/* A crosspoint opened by a bit write takes the paths through it away. */
static void put_out_bit(Session *s, int sub, int bit, int state)
{
	if (sub == OUT_MATRIX) {
		int r = (bit - 1) / NCOLS, c = (bit - 1) % NCOLS;
		s->xp[r][c] = state != 0;
		for (int i = s->npaths - 1; i >= 0 && !state; i--)
			for (int k = 0; k + 1 < s->paths[i].n; k++)
				if (leg(s, s->paths[i].ch[k], s->paths[i].ch[k + 1]) == &s->xp[r][c]) {
					remove_path(s, i);
					s->xp[r][c] = 0;
					break;
				}
		return;
	}
	unsigned int m = 1u << ((bit - 1) % 32);
	s->dig[(bit - 1) / 32] = state ? s->dig[(bit - 1) / 32] | m : s->dig[(bit - 1) / 32] & ~m;
}

static int out_sub(Session *s, int sub)
{
	if (sub < 1 || sub > NOUT)
		return BAD_SUB;
	return out_bits(sub) ? 0 : SUB_TYPE;
}

int FN(GetNumberInputSubs)(int vi, int *inSubs)
{
	SESSION(vi);
	*inSubs = NIN;
	return 0;
}

int FN(GetInputSizeBits)(int vi, int inSub, int *size)
{
	SESSION(vi);
	if (inSub != 1)
		return fail(s, BAD_SUB);
	*size = IN_BITS;
	return 0;
}

int FN(GetInputSizeDwords)(int vi, int inSub, int *size)
{
	SESSION(vi);
	if (inSub != 1)
		return fail(s, BAD_SUB);
	*size = (IN_BITS + 31) / 32;
	return 0;
}

int FN(GetInputBit)(int vi, int inSub, int bitNum, int *state)
{
	SESSION(vi);
	if (inSub != 1)
		return fail(s, BAD_SUB);
	if (bitNum < 1 || bitNum > IN_BITS)
		return fail(s, BAD_CHANNEL);
	*state = (s->dig[0] >> (bitNum - 1)) & 1;
	return 0;
}

int FN(GetInputSub)(int vi, int inSub, int *data)
{
	SESSION(vi);
	if (inSub != 1)
		return fail(s, BAD_SUB);
	if (!data)
		return fail(s, BAD_ARRAY);
	data[0] = (int)(s->dig[0] & ((1u << IN_BITS) - 1));
	return 0;
}

int FN(GetNumberOutputSubs)(int vi, int *outSubs)
{
	SESSION(vi);
	*outSubs = NOUT;
	return 0;
}

int FN(GetOutputSizeBits)(int vi, int outSub, int *size)
{
	SESSION(vi);
	if (outSub < 1 || outSub > NOUT)
		return fail(s, BAD_SUB);
	*size = out_bits(outSub);
	return 0;
}

int FN(GetOutputSizeDwords)(int vi, int outSub, int *size)
{
	SESSION(vi);
	if (outSub < 1 || outSub > NOUT)
		return fail(s, BAD_SUB);
	*size = (out_bits(outSub) + 31) / 32;
	return 0;
}

int FN(SetOutputBit)(int vi, int outSub, int bitNum, int state)
{
	SESSION(vi);
	int rc = out_sub(s, outSub);
	if (rc)
		return fail(s, rc);
	if (bitNum < 1 || bitNum > out_bits(outSub))
		return fail(s, BAD_CHANNEL);
	put_out_bit(s, outSub, bitNum, state);
	settle(s, NULL, 0);
	return 0;
}

int FN(GetOutputBit)(int vi, int outSub, int bitNum, int *state)
{
	SESSION(vi);
	int rc = out_sub(s, outSub);
	if (rc)
		return fail(s, rc);
	if (bitNum < 1 || bitNum > out_bits(outSub))
		return fail(s, BAD_CHANNEL);
	*state = get_out_bit(s, outSub, bitNum);
	return 0;
}

int FN(SetOutputSub)(int vi, int outSub, const int *data)
{
	SESSION(vi);
	int rc = out_sub(s, outSub);
	if (rc)
		return fail(s, rc);
	if (!data)
		return fail(s, BAD_ARRAY);
	for (int b = 1; b <= out_bits(outSub); b++)
		put_out_bit(s, outSub, b, ((unsigned int)data[(b - 1) / 32] >> ((b - 1) % 32)) & 1);
	settle(s, NULL, 0);
	return 0;
}

int FN(GetOutputSub)(int vi, int outSub, int *data)
{
	SESSION(vi);
	int rc = out_sub(s, outSub);
	if (rc)
		return fail(s, rc);
	if (!data)
		return fail(s, BAD_ARRAY);
	memset(data, 0, (size_t)(out_bits(outSub) + 31) / 32 * sizeof(int));
	for (int b = 1; b <= out_bits(outSub); b++)
		data[(b - 1) / 32] |= get_out_bit(s, outSub, b) << ((b - 1) % 32);
	return 0;
}

int FN(SubInfo)(int vi, int sub, short inOut, int *type, int *rows, int *cols)
{
	SESSION(vi);
	static const int outInfo[NOUT][3] = { { 4, NROWS, NCOLS }, { 6, 1, DIG_BITS }, { 10, 1, 1 } };
	if (inOut != 0 && inOut != 1)
		return fail(s, ILLEGAL_OP);
	if (sub < 1 || sub > (inOut ? NOUT : NIN))
		return fail(s, BAD_SUB);
	*type = inOut ? outInfo[sub - 1][0] : 6;
	*rows = inOut ? outInfo[sub - 1][1] : 1;
	*cols = inOut ? outInfo[sub - 1][2] : IN_BITS;
	return 0;
}

/* ---- battery simulator (battery subunit 1; 0 = all for the setters) ---- */

#define BATT_SET(s, subNum) if ((subNum) != 0 && (subNum) != 1) return fail(s, BAD_SUB)
#define BATT_GET(s, subNum) if ((subNum) != 1) return fail(s, BAD_SUB)

int FN(BattSetVoltage)(int vi, int subNum, double voltage)
{
	SESSION(vi);
	BATT_SET(s, subNum);
	if (voltage < 0 || voltage > 20)
		return fail(s, BAD_VOLTAGE);
	double v = round(voltage * 1000) / 1000;
	if (v != voltage && attr_num(s, A_RECORD_COERCIONS, 0) && s->ncoercions < MAX_COERCIONS)
		snprintf(s->coercions[s->ncoercions++], TEXT, "Battery voltage \"%g\" was coerced to \"%.3f\".", voltage, v);
	s->battVoltage = v;
	return 0;
}

int FN(BattGetVoltage)(int vi, int subNum, double *voltage)
{
	SESSION(vi);
	BATT_GET(s, subNum);
	*voltage = s->battVoltage;
	return 0;
}

int FN(BattSetCurrent)(int vi, int subNum, double current)
{
	SESSION(vi);
	BATT_SET(s, subNum);
	if (current < 0 || current > 2)
		return fail(s, BAD_CURRENT);
	s->battCurrent = current;
	return 0;
}

int FN(BattGetCurrent)(int vi, int subNum, double *current)
{
	SESSION(vi);
	BATT_GET(s, subNum);
	*current = s->battCurrent;
	return 0;
}

int FN(BattSetEnable)(int vi, int subNum, int pattern)
{
	SESSION(vi);
	BATT_SET(s, subNum);
	s->battEnable = pattern & 1;
	return 0;
}

int FN(BattGetEnable)(int vi, int subNum, int *pattern)
{
	SESSION(vi);
	BATT_GET(s, subNum);
	*pattern = s->battEnable;
	return 0;
}

/* The simulated interlock is always closed. */
int FN(BattReadInterlockState)(int vi, int subNum, short *interlock)
{
	SESSION(vi);
	BATT_GET(s, subNum);
	*interlock = 1;
	return 0;
}

/* The split of the matrix is the InstrumentConfig attribute (0 = not split, 1 to 3). */
int FN(GetMatrixSplit)(int vi, int *value)
{
	SESSION(vi);
	*value = (int)attr_num(s, A_INSTRUMENT_CONFIG, 0);
	return 0;
}
