/*
 * Stand-in for the maker's power-sequencer driver pipslx_w32.dll (built as libpipslx_w32.so), the 20
 * PIPSLX_* functions that Obnotra.Pipslx.Interop declares, over a plain model of one power sequencer
 * shared by every session id: PSLX_CHANS channels with state, enabled flag (member of the sequence)
 * and start/stop delays, and a settle time; each session id keeps its open mode (closed / open / open
 * for read). Sequence(1) switches the
 * enabled channels on, Sequence(0) switches them off, Shutdown switches every channel off; the
 * channel test reports the real state of each channel. Errors carry Obnotra.Pipslx.Interop's PipslxErrorCode numbers:
 * a bad session id is InvalidSession, a closed session NotConnected, a setter while the session is
 * open for read only FuncNotLocal, a bad channel, time type, time or sequence type BadFormatData, a
 * too small text buffer ParamSize.
 */
#include <string.h>

#define PSLX_BASE          0x3000
#define PSLX_INVALID_SESS  (PSLX_BASE + 1)
#define PSLX_FUNC_NOT_LOC  (PSLX_BASE + 2)
#define PSLX_NOT_CONNECTED (PSLX_BASE + 3)
#define PSLX_NOT_INIT      (PSLX_BASE + 4)
#define PSLX_SWITCH_FAULT  (PSLX_BASE + 5)
#define PSLX_BAD_FORMAT    (PSLX_BASE + 6)
#define PSLX_UNKNOWN_CMD   (PSLX_BASE + 7)
#define PSLX_BUSY          (PSLX_BASE + 8)
#define PSLX_SEQUP         (PSLX_BASE + 9)
#define PSLX_SEQDOWN       (PSLX_BASE + 10)
#define PSLX_CHANTEST      (PSLX_BASE + 11)
#define PSLX_EMERGENCY     (PSLX_BASE + 12)
#define PSLX_PARAM_SIZE    (PSLX_BASE + 13)
#define PSLX_END_MARK      (PSLX_BASE + 14)

#define PSLX_SESSIONS 64
#define PSLX_CHANS    8
#define PSLX_VERSION  100
#define PSLX_PIC      0x0102
#define PSLX_SETTLE   25

enum { CLOSED, OPEN, OPEN_READ };

struct chan { short state, enabled; int stop_time, start_time; };
struct session { int mode, last_error; };

static struct session sessions[PSLX_SESSIONS];
static struct chan chans[PSLX_CHANS];
static int last_error_no_session;

static const char *messages[] = {
	"Invalid session",
	"Function not available in a remote session",
	"Session not connected or not open",
	"Sequencer not initialised",
	"Switch controller fault",
	"Bad format data",
	"Unknown command",
	"Sequencer busy",
	"Sequence up in progress",
	"Sequence down in progress",
	"Channel test in progress",
	"Emergency stop",
	"Parameter size",
};

static int valid_sid(int sid) { return sid > 0 && sid < PSLX_SESSIONS; }

static int fail(int sid, int code)
{
	if (valid_sid(sid))
		sessions[sid].last_error = code;
	else
		last_error_no_session = code;
	return code;
}

static int ok(int sid) { sessions[sid].last_error = 0; return 0; }

/* Checks the session; wr asks for write access. */
static int check(int sid, int wr)
{
	if (!valid_sid(sid))
		return fail(sid, PSLX_INVALID_SESS);
	if (sessions[sid].mode == CLOSED)
		return fail(sid, PSLX_NOT_CONNECTED);
	if (wr && sessions[sid].mode == OPEN_READ)
		return fail(sid, PSLX_FUNC_NOT_LOC);
	return 0;
}

static struct chan *channel(int sid, int chan, int wr, int *err)
{
	if ((*err = check(sid, wr)) != 0)
		return NULL;
	if (chan < 1 || chan > PSLX_CHANS) {
		*err = fail(sid, PSLX_BAD_FORMAT);
		return NULL;
	}
	return &chans[chan - 1];
}

static int copy_text(int sid, const char *text, char *buffer, int length)
{
	if (buffer == NULL || length <= (int)strlen(text))
		return valid_sid(sid) ? fail(sid, PSLX_PARAM_SIZE) : PSLX_PARAM_SIZE;
	strcpy(buffer, text);
	return 0;
}

int PIPSLX_GetLastErrorCode(int sid, int *errorCode)
{
	*errorCode = valid_sid(sid) ? sessions[sid].last_error : last_error_no_session;
	return 0;
}

int PIPSLX_ErrorCodeToMessage(int errorCode, char *buffer, int bufferLength)
{
	const char *text = errorCode == 0 ? "No error" : NULL;

	if (errorCode > PSLX_BASE && errorCode < PSLX_END_MARK)
		text = messages[errorCode - PSLX_BASE - 1];
	if (text == NULL)
		return PSLX_BAD_FORMAT;
	return copy_text(0, text, buffer, bufferLength);
}

int PIPSLX_GetLastErrorMessage(int sid, char *buffer, int bufferLength)
{
	int code;

	PIPSLX_GetLastErrorCode(sid, &code);
	return PIPSLX_ErrorCodeToMessage(code, buffer, bufferLength);
}

short PIPSLX_IsError(int sid)
{
	int code;

	PIPSLX_GetLastErrorCode(sid, &code);
	return code != 0;
}

int PIPSLX_GetVersion(void) { return PSLX_VERSION; }

static int open_mode(int sid, int mode)
{
	if (!valid_sid(sid))
		return fail(sid, PSLX_INVALID_SESS);
	sessions[sid].mode = mode;
	return ok(sid);
}

int PIPSLX_Open(int sid) { return open_mode(sid, OPEN); }

int PIPSLX_OpenForRead(int sid) { return open_mode(sid, OPEN_READ); }

int PIPSLX_Close(int sid)
{
	int err = check(sid, 0);

	if (err)
		return err;
	sessions[sid].mode = CLOSED;
	return ok(sid);
}

int PIPSLX_GetChanState(int sid, int chan, short *state)
{
	int err;
	struct chan *c = channel(sid, chan, 0, &err);

	if (c == NULL)
		return err;
	*state = c->state;
	return ok(sid);
}

int PIPSLX_SetChanState(int sid, int chan, short state)
{
	int err;
	struct chan *c = channel(sid, chan, 1, &err);

	if (c == NULL)
		return err;
	c->state = state != 0;
	return ok(sid);
}

int PIPSLX_GetChanTime(int sid, int chan, int timeType, int *time)
{
	int err;
	struct chan *c = channel(sid, chan, 0, &err);

	if (c == NULL)
		return err;
	if (timeType != 0 && timeType != 1)
		return fail(sid, PSLX_BAD_FORMAT);
	*time = timeType ? c->start_time : c->stop_time;
	return ok(sid);
}

int PIPSLX_SetChanTime(int sid, int chan, int timeType, int time)
{
	int err;
	struct chan *c = channel(sid, chan, 1, &err);

	if (c == NULL)
		return err;
	if ((timeType != 0 && timeType != 1) || time < 0)
		return fail(sid, PSLX_BAD_FORMAT);
	if (timeType)
		c->start_time = time;
	else
		c->stop_time = time;
	return ok(sid);
}

int PIPSLX_GetChanEnabled(int sid, int chan, short *enabled)
{
	int err;
	struct chan *c = channel(sid, chan, 0, &err);

	if (c == NULL)
		return err;
	*enabled = c->enabled;
	return ok(sid);
}

int PIPSLX_SetChanEnabled(int sid, int chan, short enabled)
{
	int err;
	struct chan *c = channel(sid, chan, 1, &err);

	if (c == NULL)
		return err;
	c->enabled = enabled != 0;
	return ok(sid);
}

/* Fills badChans with the real state (1 on, 0 off) of channels 1.. up to the caller's length. */
int PIPSLX_ChanTest(int sid, int *badChans, int *badChansLength)
{
	int i, err = check(sid, 0);

	if (err)
		return err;
	if (*badChansLength < 0 || (badChans == NULL && *badChansLength > 0))
		return fail(sid, PSLX_PARAM_SIZE);
	if (*badChansLength > PSLX_CHANS)
		*badChansLength = PSLX_CHANS;
	for (i = 0; i < *badChansLength; i++)
		badChans[i] = chans[i].state;
	return ok(sid);
}

int PIPSLX_Sequence(int sid, int sequenceType)
{
	int i, err = check(sid, 1);

	if (err)
		return err;
	if (sequenceType != 0 && sequenceType != 1)
		return fail(sid, PSLX_BAD_FORMAT);
	for (i = 0; i < PSLX_CHANS; i++)
		if (chans[i].enabled)
			chans[i].state = (short)sequenceType;
	return ok(sid);
}

int PIPSLX_SettleTime(int sid, int *time)
{
	int err = check(sid, 0);

	if (err)
		return err;
	*time = PSLX_SETTLE;
	return ok(sid);
}

int PIPSLX_Shutdown(int sid)
{
	int i, err = check(sid, 1);

	if (err)
		return err;
	for (i = 0; i < PSLX_CHANS; i++)
		chans[i].state = 0;
	return ok(sid);
}

int PIPSLX_GetChanCount(int sid, int *chanCount)
{
	int err = check(sid, 0);

	if (err)
		return err;
	*chanCount = PSLX_CHANS;
	return ok(sid);
}

int PIPSLX_GetPICVersion(int sid, int *picVersion)
{
	int err = check(sid, 0);

	if (err)
		return err;
	*picVersion = PSLX_PIC;
	return ok(sid);
}
