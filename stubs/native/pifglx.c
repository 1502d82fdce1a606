/* Stand-in for the maker's pifglx_w32.dll (Obnotra.Pifglx.Interop PifglxModule, PIFGLX_*): the function-generator cards of
 * an LXI chassis, reached through a session of the chassis-management driver (any positive session id,
 * as the picmlx stand-in hands them out), on the shared model of fgmodel.c. Codes: the card codes of
 * fgmodel.h (the LXI numbering) and the picmlx client code for an unknown session; the last code of
 * each session is kept for GetLastErrorCode/GetLastErrorMessage/IsError. */
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include "fgmodel.h"

#define INVALID_SESSION 0x1002   /* PicmlxErrorCode.CliInvalidSession */
#define INVALID_ERROR_CODE 0x102C /* PicmlxErrorCode.SrvInvalidErrorCode */
#define LXI_CARDS 4              /* function-generator cards 1..4 of the chassis */

typedef struct { int Major, Minor, Patch; } Version_Info;

static struct last { int sid, code; } *last;
static int nlast;

static int *last_code(int sid)
{
	int i;
	for (i = 0; i < nlast; i++)
		if (last[i].sid == sid)
			return &last[i].code;
	last = realloc(last, (nlast + 1) * sizeof *last);
	last[nlast].sid = sid;
	last[nlast].code = 0;
	return &last[nlast++].code;
}

static fg_card *lxi_card(int sid, int card)
{
	return sid > 0 && card >= 1 && card <= LXI_CARDS ? fg_card_for(sid, card) : NULL;
}

/* The code of a call on session sid, kept as its last. */
static int done(int sid, int code)
{
	if (sid <= 0)
		return INVALID_SESSION;
	return *last_code(sid) = code;
}

static const char *message(int code)
{
	switch (code) {
	case INVALID_SESSION: return "Invalid session.";
	case INVALID_ERROR_CODE: return "Error code out of range.";
	}
	return fg_message(code);
}

static int copy_text(const char *text, char *buf, int size)
{
	if (!buf)
		return FG_INVALIDPOINTER;
	if (size < (int)strlen(text) + 1)
		return FG_BUFFERUNDERSIZE;
	strcpy(buf, text);
	return FG_OK;
}

int PIFGLX_GetVersion(void)
{
	return 123;
}

Version_Info PIFGLX_GetVersionEx(void)
{
	Version_Info v = { 1, 2, 3 };
	return v;
}

int PIFGLX_GetVersionString(char *Version, int Size)
{
	return copy_text("1.2.3", Version, Size);
}

int PIFGLX_ErrorCodeToMessage(int ErrorCode, char *ErrorMessage, int Length)
{
	const char *text = message(ErrorCode);
	return text ? copy_text(text, ErrorMessage, Length) : INVALID_ERROR_CODE;
}

int PIFGLX_GetLastErrorCode(int Sid, int *ErrorCode)
{
	if (Sid <= 0)
		return INVALID_SESSION;
	*ErrorCode = *last_code(Sid);
	return FG_OK;
}

int PIFGLX_GetLastErrorMessage(int Sid, char *ErrorMessage, int Length)
{
	if (Sid <= 0)
		return INVALID_SESSION;
	return copy_text(message(*last_code(Sid)), ErrorMessage, Length);
}

int PIFGLX_IsError(int Sid)
{
	return Sid <= 0 || *last_code(Sid) != 0;
}

#define SUB(Name, name, fn, params, args) \
	int PIFGLX_##Name(int Sid, int CardNum, int SubNum FG_TAIL params) \
	{ return done(Sid, fn(lxi_card(Sid, CardNum), SubNum FG_TAIL args)); }
#define CARD(Name, name, fn, params, args) \
	int PIFGLX_##Name(int Sid, int CardNum FG_TAIL params) \
	{ return done(Sid, fn(lxi_card(Sid, CardNum) FG_TAIL args)); }
FG_CALLS(SUB, CARD)
