/*
 * Stand-in for the maker's LXI chassis-management driver picmlx_w32.dll (Obnotra.Picmlx.Interop, the 52 PICMLX_*
 * functions). It answers from a local model of one chassis and sends nothing over the network:
 *   - the chassis is found at the address named by PICMLX_CHASSIS (default 127.0.0.1) and the port
 *     named by PICMLX_CHASSIS_PORT (default 1024; port 0 in a call means that port);
 *   - its modules hold PIC cards (4 in 3 modules), one PS card and one PI620 card, numbered from 1 by type;
 *   - Connect hands out positive session ids with a token each; sessions can use foreign sessions,
 *     use and release cards (shared or exclusive) and lock the device;
 *   - the chassis file system is the folder named by PICMLX_FS_ROOT (default a new temporary folder);
 *     attributes are chmod permissions written as decimal digits (644 = rw-r--r--).
 * Results are the PicmlxErrorCode values; the last one of each session is kept for GetLastError*.
 */
#include <dirent.h>
#include <errno.h>
#include <fnmatch.h>
#include <arpa/inet.h>
#include <limits.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <strings.h>
#include <sys/stat.h>
#include <time.h>
#include <unistd.h>

enum {
	CLI_INVALID_SESSION = 0x1002, CLI_HOST_UNAVAILABLE = 0x1003, CLI_ECHOB_OPTION = 0x1006,
	CLI_CONNECT = 0x100D, CLI_PARAM_SIZE = 0x1013, SRV_INVALID_CARDID = 0x1016, SRV_OUT_OF_RESOURCES = 0x101C,
	SRV_CARD_TYPE = 0x101E, SRV_CARD_USED_BYCLI = 0x1020, SRV_WAIT_TIMEOUT = 0x1022, SRV_DEVICE_LOCKED = 0x1023,
	CLI_INVALID_INDEX = 0x1027, CLI_DIRECTECHO_FAILED = 0x1028, SRV_INVALID_SESSION = 0x102A,
	SRV_INVALID_TOKEN = 0x102B, SRV_INVALID_ERROR_CODE = 0x102C, SRV_CREATE_DIRECTORY_FAILED = 0x1032,
	SRV_DELETE_DIRECTORY_FAILED = 0x1033, SRV_DELETE_FILE_FAILED = 0x1034, SRV_DIRECTORY_NOT_EXISTS = 0x1035,
	SRV_FILE_NOT_EXISTS = 0x1036, SRV_FILE_OPEN_FAILED = 0x1037, SRV_FILE_READ_FAILED = 0x1038,
	SRV_NO_FILE_TRANSFER = 0x1039, SRV_FILE_WRITE_FAILED = 0x103A, SRV_SET_ATTRIBUTES_FAILED = 0x103B,
	CLI_OPEN_FILE_FAILED = 0x103C
};

static const char *const messages[] = {
	"Client not initialized.", "Invalid session.", "Host not available.", "System echo server failure.",
	"Error on echo broadcast reply data transfer.", "Error on setting up echo broadcast reply data transfer.",
	"Error on echo broadcast notification transfer.", "Echo client data error.",
	"Error on echo direct reply notification transfer.", "Error on echo direct client connection.",
	"Error on echo direct notification transfer.", "Error on session data transfer.", "Error on connect notifications.",
	"Error on receive notifications.", "Error on receive data.", "Error on send request.", "Function not local.",
	"Session has been disconnected.", "Size request error.", "The function id does not exist.", "Invalid RPC data.",
	"Invalid card ID.", "Invalid address.", "Error on open card session.", "Access denied.", "Function not supported.",
	"Device info does exist.", "Out of resources.", "Wrong data length.", "Invalid card type.",
	"Function not implemented.", "Card in use by another client.", "Undefined error.", "Timeout error.",
	"Device locked by another session.", "Error on bonjour initialization.", "Error on auto transaction initiate.",
	"Error on auto transaction end.", "Error on accessing an invalid index on a collection.",
	"Error on direct echo processing.", "Error on broadcast echo processing.", "Server session not available.",
	"Server token not available.", "Error code out of range.", "Fatal error 01.",
	"Timeout configuration was not accepted due invalid value or purpose.",
	"LXI device did not receive data. Timeout elapsed.",
	"A resource of the client's operating system has been temporarily unavailable.",
	"Problems transfering data between user and kernel space.", "Create directory error.", "Delete directory error.",
	"Delete file error.", "Directory not exists.", "File not exists.", "File open failed.", "Invalid file reading.",
	"File transfer not allowed.", "Invalid file writing.", "Error on getting or setting of attributes.",
	"File open failed.", "Out of resources.", "VXI-11 access denied.", "VXI-11 parameter error.",
	"Protection reset performed."
};
#define NMESSAGES ((int)(sizeof messages / sizeof messages[0]))

static const char *message_of(int code)
{
	if (code == 0)
		return "No error.";
	return code > 0x1000 && code <= 0x1000 + NMESSAGES ? messages[code - 0x1001] : NULL;
}

typedef struct {
	int ListenPort, CardCount, ClientCount, OpenedCardCount;
	char Description[260];
	char IP[20];
} LxiEntry;

typedef struct {
	int attributes;
	char fileNameDst[260];
	long long fileSize;
} LxiFindData;

_Static_assert(sizeof(LxiEntry) == 296, "LxiEntry as Obnotra.Picmlx.Interop lays it out");
_Static_assert(sizeof(LxiFindData) == 272, "LxiFindData as Obnotra.Picmlx.Interop lays it out");

typedef void (*ProgressCallBack)(int size, int transfered, int percentage);

/* ---- the chassis model ---- */
#define NTYPES 8
#define MAX_CARDS 8
#define MAX_SESSIONS 100
#define MAX_FOREIGN 8
#define MAX_GATES 8
#define CHUNK 512

static const struct { int type, cards; } modules[] = { { 0, 2 }, { 0, 1 }, { 0, 1 }, { 1, 1 }, { 3, 1 } };
#define NMODULES ((int)(sizeof modules / sizeof modules[0]))
/* the card types CardType declares (0 to 7 without 4) */
#define VALID_TYPE(t) ((t) >= 0 && (t) < NTYPES && (t) != 4)

typedef struct {
	int exclusive;              /* sid holding the card exclusively, 0 for none */
	int owners[MAX_SESSIONS];   /* sids using the card */
	int nowners;
} Card;

typedef struct {
	int sid, active, lastError;
	char token[32];
	int foreign[MAX_FOREIGN], nforeign;
	int gates[MAX_GATES], ngates;
	char findDir[PATH_MAX], findPattern[260];
} Session;

static Card cards[NTYPES][MAX_CARDS];
static Session *sessions[MAX_SESSIONS];
static int nextSid = 1, nextGate = 1, lockOwner, lastError, nfound;
static LxiEntry found[1];

static const char *chassis_address(void)
{
	const char *a = getenv("PICMLX_CHASSIS");
	return a && *a ? a : "127.0.0.1";
}

static int chassis_port(void)
{
	const char *p = getenv("PICMLX_CHASSIS_PORT");
	return p && *p ? atoi(p) : 1024;
}

static int card_count(int type)
{
	int n = 0;
	for (int i = 0; i < NMODULES; i++)
		if (modules[i].type == type)
			n += modules[i].cards;
	return n;
}

static Session *get_session(int sid)
{
	for (int i = 0; i < MAX_SESSIONS; i++)
		if (sessions[i] && sessions[i]->sid == sid)
			return sessions[i];
	return NULL;
}

/* Keeps the result as the last error of the session (or of the client when there is none). */
static int done(Session *s, int rc)
{
	if (s)
		s->lastError = rc;
	else
		lastError = rc;
	return rc;
}

#define SESSION(sid) Session *s = get_session(sid); if (!s) return done(NULL, CLI_INVALID_SESSION)

static int session_count(void)
{
	int n = 0;
	for (int i = 0; i < MAX_SESSIONS; i++)
		n += sessions[i] != NULL;
	return n;
}

static int opened_cards(void)
{
	int n = 0;
	for (int t = 0; t < NTYPES; t++)
		for (int c = 0; c < MAX_CARDS; c++)
			n += cards[t][c].nowners > 0;
	return n;
}

static void model_entry(LxiEntry *e)
{
	memset(e, 0, sizeof *e);
	e->ListenPort = chassis_port();
	for (int t = 0; t < NTYPES; t++)
		e->CardCount += card_count(t);
	e->ClientCount = session_count();
	e->OpenedCardCount = opened_cards();
	snprintf(e->Description, sizeof e->Description, "LXI chassis (stand-in model)");
	snprintf(e->IP, sizeof e->IP, "%s", chassis_address());
}

static int copy_text(char *buf, int len, const char *text)
{
	if (!buf || len <= (int)strlen(text))
		return CLI_PARAM_SIZE;
	strcpy(buf, text);
	return 0;
}

/* ---- sessions, discovery, errors ---- */

int PICMLX_Connect(int Board, const char *Address, int Port, int Timeout, int *Sid)
{
	if (!Sid || Board < 0 || Timeout < 0)
		return done(NULL, CLI_PARAM_SIZE);
	*Sid = 0;
	if (!Address || strcasecmp(Address, chassis_address()) != 0)
		return done(NULL, CLI_HOST_UNAVAILABLE);
	if (Port != 0 && Port != chassis_port())
		return done(NULL, CLI_CONNECT);
	int slot;
	for (slot = 0; slot < MAX_SESSIONS && sessions[slot]; slot++)
		;
	if (slot == MAX_SESSIONS)
		return done(NULL, SRV_OUT_OF_RESOURCES);
	Session *s = calloc(1, sizeof *s);
	s->sid = s->active = nextSid++;
	snprintf(s->token, sizeof s->token, "%08X%04X", (unsigned)s->sid * 2654435761u, (unsigned)time(NULL) & 0xFFFF);
	sessions[slot] = s;
	*Sid = s->sid;
	return done(NULL, 0);
}

static void card_drop(Card *c, int sid)
{
	for (int i = 0; i < c->nowners; i++)
		if (c->owners[i] == sid)
			c->owners[i--] = c->owners[--c->nowners];
	if (c->exclusive == sid)
		c->exclusive = 0;
}

int PICMLX_Disconnect(int Sid)
{
	SESSION(Sid);
	for (int t = 0; t < NTYPES; t++)
		for (int c = 0; c < MAX_CARDS; c++)
			card_drop(&cards[t][c], Sid);
	if (lockOwner == Sid)
		lockOwner = 0;
	for (int i = 0; i < MAX_SESSIONS; i++) {
		Session *o = sessions[i];
		if (o == s)
			sessions[i] = NULL;
		else if (o && o->active == Sid)
			o->active = o->sid;
	}
	free(s);
	return done(NULL, 0);
}

static int echo(const char *BroadcastAddress, int ListenPort, int *LxiCount)
{
	unsigned char a[4];
	if (!LxiCount || ListenPort < 0)
		return done(NULL, CLI_PARAM_SIZE);
	if (BroadcastAddress && inet_pton(AF_INET, BroadcastAddress, a) != 1)
		return done(NULL, CLI_ECHOB_OPTION);
	model_entry(&found[0]);
	nfound = 1;
	*LxiCount = nfound;
	return done(NULL, 0);
}

int PICMLX_EchoBroadcast(int ListenPort, int Timeout, int *LxiCount)
{
	(void)Timeout;
	return echo(NULL, ListenPort, LxiCount);
}

int PICMLX_EchoBroadcastEx(const char *BroadcastAddress, int ListenPort, int Timeout, int *LxiCount)
{
	(void)Timeout;
	return echo(BroadcastAddress, ListenPort, LxiCount);
}

int PICMLX_EchoDirect(const char *Address, int Port, int Timeout, LxiEntry *LXI)
{
	(void)Timeout;
	if (!LXI)
		return done(NULL, CLI_PARAM_SIZE);
	if (!Address || strcasecmp(Address, chassis_address()) != 0 || (Port != 0 && Port != chassis_port()))
		return done(NULL, CLI_DIRECTECHO_FAILED);
	model_entry(LXI);
	return done(NULL, 0);
}

int PICMLX_GetAvailableLXICount(void)
{
	return nfound;
}

int PICMLX_GetAvailableLXIEntry(int Index, LxiEntry *LXI)
{
	if (Index < 0 || Index >= nfound)
		return done(NULL, CLI_INVALID_INDEX);
	if (!LXI)
		return done(NULL, CLI_PARAM_SIZE);
	*LXI = found[Index];
	return done(NULL, 0);
}

static int last_error_of(int Sid)
{
	Session *s = get_session(Sid);
	return s ? s->lastError : lastError;
}

int PICMLX_GetLastErrorCode(int Sid, int *ErrorCode)
{
	if (!ErrorCode)
		return CLI_PARAM_SIZE;
	*ErrorCode = last_error_of(Sid);
	return 0;
}

int PICMLX_ErrorCodeToMessage(int ErrorCode, char *Str, int StrLen)
{
	const char *text = message_of(ErrorCode);
	if (!text)
		return SRV_INVALID_ERROR_CODE;
	return copy_text(Str, StrLen, text);
}

int PICMLX_GetLastErrorMessage(int Sid, char *Buffer, int BuffLen)
{
	return PICMLX_ErrorCodeToMessage(last_error_of(Sid), Buffer, BuffLen);
}

int PICMLX_IsError(int Sid)
{
	return last_error_of(Sid) != 0;
}

int PICMLX_GetVersion(void)
{
	return 100;
}

int PICMLX_SbVersion(int Sid)
{
	Session *s = get_session(Sid);
	done(s, s ? 0 : CLI_INVALID_SESSION);
	return s ? 100 : -1;
}

/* ---- device lock ---- */

static int locked_out(Session *s)
{
	return lockOwner != 0 && lockOwner != s->sid;
}

int PICMLX_DeviceLock(int Sid, int Timeout)
{
	SESSION(Sid);
	struct timespec ms = { 0, 1000000 };
	for (int waited = 0; locked_out(s); waited++) {
		if (waited >= Timeout)
			return done(s, SRV_WAIT_TIMEOUT);
		nanosleep(&ms, NULL);
	}
	lockOwner = Sid;
	return done(s, 0);
}

int PICMLX_DeviceUnlock(int Sid)
{
	SESSION(Sid);
	if (locked_out(s))
		return done(s, SRV_DEVICE_LOCKED);
	lockOwner = 0;
	return done(s, 0);
}

/* ---- counts ---- */

int PICMLX_GetCountCardType(int Sid, int Type)
{
	Session *s = get_session(Sid);
	if (!s || !VALID_TYPE(Type)) {
		done(s, s ? SRV_CARD_TYPE : CLI_INVALID_SESSION);
		return -1;
	}
	done(s, 0);
	return card_count(Type);
}

int PICMLX_GetTotalCardsCount(int SID, int *count)
{
	SESSION(SID);
	LxiEntry e;
	model_entry(&e);
	*count = e.CardCount;
	return done(s, 0);
}

int PICMLX_GetTotalOpenedCards(int SID, int *count)
{
	SESSION(SID);
	*count = opened_cards();
	return done(s, 0);
}

int PICMLX_GetTotalModulesCount(int SID, int *count)
{
	SESSION(SID);
	*count = NMODULES;
	return done(s, 0);
}

int PICMLX_GetSessionsCount(int SID, int *count)
{
	SESSION(SID);
	*count = session_count();
	return done(s, 0);
}

/* ---- foreign sessions and tokens ---- */

static int foreign_index(Session *s, int session)
{
	for (int i = 0; i < s->nforeign; i++)
		if (s->foreign[i] == session)
			return i;
	return -1;
}

int PICMLX_UseForeignSession(int SID, int session, const char *token, int length)
{
	SESSION(SID);
	Session *f = get_session(session);
	if (!f || f == s)
		return done(s, SRV_INVALID_SESSION);
	if (!token || length != (int)strlen(f->token) || strncmp(token, f->token, length) != 0)
		return done(s, SRV_INVALID_TOKEN);
	if (foreign_index(s, session) < 0) {
		if (s->nforeign == MAX_FOREIGN)
			return done(s, SRV_OUT_OF_RESOURCES);
		s->foreign[s->nforeign++] = session;
	}
	s->active = session;
	return done(s, 0);
}

int PICMLX_ReleaseForeignSession(int SID, int session)
{
	SESSION(SID);
	int i = foreign_index(s, session);
	if (i < 0)
		return done(s, SRV_INVALID_SESSION);
	s->foreign[i] = s->foreign[--s->nforeign];
	if (s->active == session)
		s->active = s->sid;
	return done(s, 0);
}

int PICMLX_GetActiveSession(int SID, int *session, char *token, int length)
{
	SESSION(SID);
	*session = s->active;
	return done(s, copy_text(token, length, get_session(s->active)->token));
}

static int list_out(int *items, int n, int *out, int *num)
{
	if (!num || (!out && *num > 0))
		return CLI_PARAM_SIZE;
	int fits = n <= *num;
	for (int i = 0; i < n && i < *num; i++)
		out[i] = items[i];
	*num = n;
	return fits ? 0 : CLI_PARAM_SIZE;
}

int PICMLX_GetForeignSessions(int SID, int *sessionList, int *numSessions)
{
	SESSION(SID);
	return done(s, list_out(s->foreign, s->nforeign, sessionList, numSessions));
}

/* ---- cards ---- */

static int card_of(int cardType, int card, Card **c)
{
	if (!VALID_TYPE(cardType))
		return SRV_CARD_TYPE;
	if (card < 1 || card > card_count(cardType))
		return SRV_INVALID_CARDID;
	*c = &cards[cardType][card - 1];
	return 0;
}

static int card_has(Card *c, int sid)
{
	for (int i = 0; i < c->nowners; i++)
		if (c->owners[i] == sid)
			return 1;
	return 0;
}

/* Cards are used under the session's active id (its own or a foreign one). */
static int can_use(Session *s, Card *c, int exclusive)
{
	if (exclusive < 1 || exclusive > 3)
		return CLI_PARAM_SIZE;
	if (exclusive == 3)
		return 0;
	if (c->exclusive && c->exclusive != s->active)
		return SRV_CARD_USED_BYCLI;
	if (exclusive == 2 && c->nowners > card_has(c, s->active))
		return SRV_CARD_USED_BYCLI;
	return 0;
}

static void use(Session *s, Card *c, int exclusive)
{
	if (exclusive == 3)
		c->nowners = 0;
	if (!card_has(c, s->active))
		c->owners[c->nowners++] = s->active;
	if (exclusive > 1)
		c->exclusive = s->active;
}

int PICMLX_UseCard(int SID, int cardType, int card, int exclusive)
{
	SESSION(SID);
	Card *c;
	int rc = card_of(cardType, card, &c);
	if (rc == 0 && locked_out(s))
		rc = SRV_DEVICE_LOCKED;
	if (rc == 0 && (rc = can_use(s, c, exclusive)) == 0)
		use(s, c, exclusive);
	return done(s, rc);
}

int PICMLX_UseCards(int SID, int cardType, int exclusive)
{
	SESSION(SID);
	Card *c;
	int rc = card_of(cardType, 1, &c), n = card_count(cardType);
	if (rc == SRV_INVALID_CARDID)
		rc = 0;
	if (rc == 0 && locked_out(s))
		rc = SRV_DEVICE_LOCKED;
	for (int i = 0; rc == 0 && i < n; i++)
		rc = can_use(s, &cards[cardType][i], exclusive);
	for (int i = 0; rc == 0 && i < n; i++)
		use(s, &cards[cardType][i], exclusive);
	return done(s, rc);
}

int PICMLX_ReleaseCard(int SID, int cardType, int card)
{
	SESSION(SID);
	Card *c;
	int rc = card_of(cardType, card, &c);
	if (rc == 0 && locked_out(s))
		rc = SRV_DEVICE_LOCKED;
	if (rc == 0)
		card_drop(c, s->active);
	return done(s, rc);
}

int PICMLX_ReleaseCards(int SID, int cardType)
{
	SESSION(SID);
	if (!VALID_TYPE(cardType))
		return done(s, SRV_CARD_TYPE);
	if (locked_out(s))
		return done(s, SRV_DEVICE_LOCKED);
	for (int i = 0; i < card_count(cardType); i++)
		card_drop(&cards[cardType][i], s->active);
	return done(s, 0);
}

/* OwnerType flags: 1 the session itself, 2 the foreign sessions it uses, 4 any other session. */
static int owner_matches(Session *s, int sid, int ownerType)
{
	int kind = sid == s->sid ? 1 : foreign_index(s, sid) >= 0 ? 2 : 4;
	return (ownerType & kind) != 0;
}

static int card_query(int SID, int cardType, int card, int ownerType, int *result, int exclusiveOnly)
{
	SESSION(SID);
	Card *c;
	int rc = card_of(cardType, card, &c);
	if (rc == 0 && (ownerType < 1 || ownerType > 7 || !result))
		rc = CLI_PARAM_SIZE;
	if (rc)
		return done(s, rc);
	*result = 0;
	if (exclusiveOnly)
		*result = c->exclusive && owner_matches(s, c->exclusive, ownerType);
	else
		for (int i = 0; i < c->nowners; i++)
			*result |= owner_matches(s, c->owners[i], ownerType);
	return done(s, 0);
}

int PICMLX_HasExclusiveAccess(int SID, int cardType, int card, int ownerType, int *isExclusive)
{
	return card_query(SID, cardType, card, ownerType, isExclusive, 1);
}

int PICMLX_IsCardUsed(int SID, int cardType, int card, int ownerType, int *isUsed)
{
	return card_query(SID, cardType, card, ownerType, isUsed, 0);
}

/* Sessions using the card, not counting the calling session. */
int PICMLX_GetCardSessionsCount(int SID, int cardType, int card, int *count)
{
	SESSION(SID);
	Card *c;
	int rc = card_of(cardType, card, &c);
	if (rc)
		return done(s, rc);
	*count = c->nowners - card_has(c, s->active);
	return done(s, 0);
}

/* "<id>-<address>;" for each client; every client of the model runs on this machine. */
static int clients_out(int *sids, int n, char *clients, int length)
{
	char text[MAX_SESSIONS * 24] = "";
	for (int i = 0; i < n; i++)
		snprintf(text + strlen(text), sizeof text - strlen(text), "%d-127.0.0.1;", sids[i]);
	return copy_text(clients, length, text);
}

int PICMLX_GetConnectedClients(int SID, char *clients, int length)
{
	SESSION(SID);
	int sids[MAX_SESSIONS], n = 0;
	for (int i = 0; i < MAX_SESSIONS; i++)
		if (sessions[i])
			sids[n++] = sessions[i]->sid;
	return done(s, clients_out(sids, n, clients, length));
}

int PICMLX_GetConnectedCardClients(int SID, int cardType, int card, char *clients, int length)
{
	SESSION(SID);
	Card *c;
	int rc = card_of(cardType, card, &c);
	if (rc)
		return done(s, rc);
	return done(s, clients_out(c->owners, c->nowners, clients, length));
}

static int card_list(int SID, int cardType, int *list, int *numCards, int usable)
{
	SESSION(SID);
	int ids[MAX_CARDS], n = 0;
	if (!VALID_TYPE(cardType))
		return done(s, SRV_CARD_TYPE);
	for (int i = 0; i < card_count(cardType); i++) {
		Card *c = &cards[cardType][i];
		if (usable ? !c->exclusive || c->exclusive == s->active : card_has(c, s->active))
			ids[n++] = i + 1;
	}
	return done(s, list_out(ids, n, list, numCards));
}

int PICMLX_GetUsedCards(int SID, int cardType, int *list, int *numCards)
{
	return card_list(SID, cardType, list, numCards, 0);
}

int PICMLX_GetUsableCards(int SID, int cardType, int *list, int *numCards)
{
	return card_list(SID, cardType, list, numCards, 1);
}

/* ---- the chassis file system ---- */

static char root[PATH_MAX];

/* The default temporary folder goes away with the process when nothing was left in it. */
static void remove_root(void)
{
	rmdir(root);
}

static const char *fs_root(void)
{
	if (!*root) {
		const char *r = getenv("PICMLX_FS_ROOT"), *tmp = getenv("TMPDIR");
		if (r && *r)
			snprintf(root, sizeof root, "%s", r);
		else {
			snprintf(root, sizeof root, "%s/picmlx-fs-XXXXXX", tmp && *tmp ? tmp : "/tmp");
			if (!mkdtemp(root))
				*root = 0;
			else
				atexit(remove_root);
		}
	}
	return root;
}

/* the local path of a remote one ('\\' or '/' separated, relative to the root) */
static int remote(const char *path, char *out)
{
	if (!path || !*fs_root())
		return !path ? CLI_PARAM_SIZE : SRV_DIRECTORY_NOT_EXISTS;
	while (*path == '/' || *path == '\\')
		path++;
	snprintf(out, PATH_MAX, "%s/%s", fs_root(), path);
	for (char *p = out; *p; p++)
		if (*p == '\\')
			*p = '/';
	return 0;
}

static int kind_of(const char *path)
{
	struct stat st;
	if (stat(path, &st) != 0)
		return 0;
	return S_ISDIR(st.st_mode) ? 'd' : S_ISREG(st.st_mode) ? 'f' : 0;
}

/* 644 -> 0644 */
static int mode_of(int attributes)
{
	int mode = 0, shift = 0;
	if (attributes < 0 || attributes > 7777)
		return -1;
	for (; attributes; attributes /= 10, shift += 3) {
		if (attributes % 10 > 7)
			return -1;
		mode |= (attributes % 10) << shift;
	}
	return mode;
}

static int attributes_of(const char *path)
{
	struct stat st;
	int mode, attributes = 0, scale = 1;
	stat(path, &st);
	for (mode = st.st_mode & 07777; mode; mode >>= 3, scale *= 10)
		attributes += (mode & 7) * scale;
	return attributes;
}

/* Attributes 0 keep the permissions the file or directory got. */
static int set_attributes(const char *path, int attributes)
{
	int mode = mode_of(attributes);
	if (mode < 0 || (attributes && chmod(path, mode) != 0))
		return SRV_SET_ATTRIBUTES_FAILED;
	return 0;
}

#define REMOTE(s, path, local) char local[PATH_MAX]; int rcPath = remote(path, local); if (rcPath) return done(s, rcPath)

int PICMLX_FsCreateDirectory(int SID, const char *remoteDirectory, int force, int attributes)
{
	SESSION(SID);
	REMOTE(s, remoteDirectory, dir);
	if (locked_out(s))
		return done(s, SRV_DEVICE_LOCKED);
	int kind = kind_of(dir);
	if (kind == 'f' && (!force || unlink(dir) != 0))
		return done(s, SRV_CREATE_DIRECTORY_FAILED);
	if (kind != 'd' && mkdir(dir, 0755) != 0)
		return done(s, SRV_CREATE_DIRECTORY_FAILED);
	return done(s, set_attributes(dir, attributes));
}

int PICMLX_FsDeleteDirectory(int SID, const char *remoteDirectory)
{
	SESSION(SID);
	REMOTE(s, remoteDirectory, dir);
	if (locked_out(s))
		return done(s, SRV_DEVICE_LOCKED);
	return done(s, rmdir(dir) == 0 || errno == ENOENT ? 0 : SRV_DELETE_DIRECTORY_FAILED);
}

int PICMLX_FsDeleteFile(int SID, const char *remoteFile)
{
	SESSION(SID);
	REMOTE(s, remoteFile, file);
	if (locked_out(s))
		return done(s, SRV_DEVICE_LOCKED);
	return done(s, unlink(file) == 0 || errno == ENOENT ? 0 : SRV_DELETE_FILE_FAILED);
}

int PICMLX_FsDirectoryExists(int SID, const char *remoteDirectory, int *exists)
{
	SESSION(SID);
	REMOTE(s, remoteDirectory, dir);
	*exists = kind_of(dir) == 'd';
	return done(s, 0);
}

int PICMLX_FsFileExists(int SID, const char *remoteFile, int *exist)
{
	SESSION(SID);
	REMOTE(s, remoteFile, file);
	*exist = kind_of(file) == 'f';
	return done(s, 0);
}

/* Copies in chunks, telling the callback the size, the bytes moved so far and the percentage. */
static int transfer(FILE *from, FILE *to, ProgressCallBack progress, int readError, int writeError)
{
	char buf[CHUNK];
	long size, moved = 0;
	size_t n;
	fseek(from, 0, SEEK_END);
	size = ftell(from);
	rewind(from);
	do {
		n = fread(buf, 1, sizeof buf, from);
		if (ferror(from))
			return readError;
		if (fwrite(buf, 1, n, to) != n)
			return writeError;
		moved += (long)n;
		if (progress)
			progress((int)size, (int)moved, size ? (int)(moved * 100 / size) : 100);
	} while (n == sizeof buf);
	return 0;
}

static int download(int SID, const char *remoteFile, const char *localFile, ProgressCallBack progress)
{
	SESSION(SID);
	REMOTE(s, remoteFile, file);
	if (!localFile)
		return done(s, CLI_PARAM_SIZE);
	if (kind_of(file) != 'f')
		return done(s, SRV_FILE_NOT_EXISTS);
	FILE *from = fopen(file, "rb"), *to;
	if (!from)
		return done(s, SRV_FILE_OPEN_FAILED);
	if (!(to = fopen(localFile, "wb"))) {
		fclose(from);
		return done(s, CLI_OPEN_FILE_FAILED);
	}
	int rc = transfer(from, to, progress, SRV_FILE_READ_FAILED, CLI_OPEN_FILE_FAILED);
	fclose(from);
	if (fclose(to) != 0 && rc == 0)
		rc = CLI_OPEN_FILE_FAILED;
	return done(s, rc);
}

int PICMLX_FsDownloadFile(int SID, const char *remoteFile, const char *localFile)
{
	return download(SID, remoteFile, localFile, NULL);
}

int PICMLX_FsDownloadFileEx(int SID, const char *remoteFile, const char *localFile, ProgressCallBack progressStatus)
{
	return download(SID, remoteFile, localFile, progressStatus);
}

static int upload(int SID, const char *localFile, const char *remoteFile, ProgressCallBack progress, int force, int attributes)
{
	SESSION(SID);
	REMOTE(s, remoteFile, file);
	if (locked_out(s))
		return done(s, SRV_DEVICE_LOCKED);
	FILE *from = localFile ? fopen(localFile, "rb") : NULL, *to;
	if (!from)
		return done(s, CLI_OPEN_FILE_FAILED);
	char *slash = strrchr(file, '/');
	*slash = 0;
	int rc = kind_of(file) != 'd' ? SRV_DIRECTORY_NOT_EXISTS : 0;
	*slash = '/';
	if (rc == 0 && kind_of(file) && !force)
		rc = SRV_NO_FILE_TRANSFER;
	if (rc == 0 && mode_of(attributes) < 0)
		rc = SRV_SET_ATTRIBUTES_FAILED;
	if (rc == 0 && !(to = fopen(file, "wb")))
		rc = SRV_FILE_OPEN_FAILED;
	if (rc == 0) {
		rc = transfer(from, to, progress, CLI_OPEN_FILE_FAILED, SRV_FILE_WRITE_FAILED);
		if (fclose(to) != 0 && rc == 0)
			rc = SRV_FILE_WRITE_FAILED;
		if (rc == 0)
			rc = set_attributes(file, attributes);
	}
	fclose(from);
	return done(s, rc);
}

int PICMLX_FsUploadFile(int SID, const char *localFile, const char *remoteFile, int force, int attributes)
{
	return upload(SID, localFile, remoteFile, NULL, force, attributes);
}

int PICMLX_FsUploadFileEx(int SID, const char *localFile, const char *remoteFile, ProgressCallBack progressCallBack, int force, int attributes)
{
	return upload(SID, localFile, remoteFile, progressCallBack, force, attributes);
}

static int get_attributes(int SID, const char *path, int kind, int *attributes)
{
	SESSION(SID);
	REMOTE(s, path, local);
	if (kind_of(local) != kind)
		return done(s, kind == 'd' ? SRV_DIRECTORY_NOT_EXISTS : SRV_FILE_NOT_EXISTS);
	*attributes = attributes_of(local);
	return done(s, 0);
}

static int put_attributes(int SID, const char *path, int kind, int attributes)
{
	SESSION(SID);
	REMOTE(s, path, local);
	if (locked_out(s))
		return done(s, SRV_DEVICE_LOCKED);
	if (kind_of(local) != kind)
		return done(s, kind == 'd' ? SRV_DIRECTORY_NOT_EXISTS : SRV_FILE_NOT_EXISTS);
	return done(s, set_attributes(local, attributes));
}

int PICMLX_FsGetDirectoryAttributes(int SID, const char *remoteDirectory, int *attributes)
{
	return get_attributes(SID, remoteDirectory, 'd', attributes);
}

int PICMLX_FsGetFileAttributes(int SID, const char *remoteFile, int *attributes)
{
	return get_attributes(SID, remoteFile, 'f', attributes);
}

int PICMLX_FsSetDirectoryAttributes(int SID, const char *remoteDirectory, int attributes)
{
	return put_attributes(SID, remoteDirectory, 'd', attributes);
}

int PICMLX_FsSetFileAttributes(int SID, const char *remoteFile, int attributes)
{
	return put_attributes(SID, remoteFile, 'f', attributes);
}

/* Fills the entry that matches the session's search and comes first in name order after 'after'. */
static int find_after(Session *s, const char *after, LxiFindData *fd)
{
	DIR *d = opendir(s->findDir);
	struct dirent *e;
	char best[260] = "", path[PATH_MAX + 264];
	if (!d)
		return -1;
	while ((e = readdir(d)))
		if (strcmp(e->d_name, ".") && strcmp(e->d_name, "..") && fnmatch(s->findPattern, e->d_name, 0) == 0
				&& strcmp(e->d_name, after) > 0 && (!*best || strcmp(e->d_name, best) < 0))
			snprintf(best, sizeof best, "%s", e->d_name);
	closedir(d);
	if (!*best)
		return 0;
	struct stat st;
	snprintf(path, sizeof path, "%s/%s", s->findDir, best);
	stat(path, &st);
	memset(fd, 0, sizeof *fd);
	snprintf(fd->fileNameDst, sizeof fd->fileNameDst, "%s", best);
	fd->attributes = attributes_of(path);
	fd->fileSize = st.st_size;
	return 1;
}

/* remoteFile is a folder and a name pattern, the pattern after the last separator. */
int PICMLX_FsFindFirstFile(int SID, const char *remoteFile, LxiFindData *lxiFindData)
{
	SESSION(SID);
	REMOTE(s, remoteFile, path);
	char *slash = strrchr(path, '/');
	*slash = 0;
	snprintf(s->findDir, sizeof s->findDir, "%s", path);
	snprintf(s->findPattern, sizeof s->findPattern, "%s", slash + 1);
	switch (find_after(s, "", lxiFindData)) {
	case -1: return done(s, SRV_DIRECTORY_NOT_EXISTS);
	case 0: return done(s, SRV_FILE_NOT_EXISTS);
	}
	return done(s, 0);
}

int PICMLX_FsFindNextFile(int SID, LxiFindData *lxiFindData, int *nextFile)
{
	SESSION(SID);
	if (!*s->findDir)
		return done(s, SRV_FILE_NOT_EXISTS);
	char after[260];
	snprintf(after, sizeof after, "%s", lxiFindData->fileNameDst);
	int found = find_after(s, after, lxiFindData);
	if (found < 0)
		return done(s, SRV_DIRECTORY_NOT_EXISTS);
	*nextFile = found;
	return done(s, 0);
}

int PICMLX_FsOpenGate(int SID, const char *gateToken, int *gate)
{
	SESSION(SID);
	if (!gateToken || !*gateToken)
		return done(s, SRV_INVALID_TOKEN);
	if (s->ngates == MAX_GATES)
		return done(s, SRV_OUT_OF_RESOURCES);
	*gate = s->gates[s->ngates++] = nextGate++;
	return done(s, 0);
}

int PICMLX_FsCloseGate(int SID, int gate)
{
	SESSION(SID);
	for (int i = 0; i < s->ngates; i++)
		if (s->gates[i] == gate) {
			s->gates[i] = s->gates[--s->ngates];
			return done(s, 0);
		}
	return done(s, SRV_INVALID_TOKEN);
}
