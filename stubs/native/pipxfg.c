/* Stand-in for the pipxfg_ calls of the maker's pipx40_32.dll (Obnotra.Pipxfg.Interop PipxfgModule): the function-generator
 * calls on the card behind a pipx40_ session vi (cardmodel.c, linked into the same library), on the
 * shared model of fgmodel.c. Codes: those of fgmodel.h in the pipx40 numbering (Obnotra.Pipx40.Interop ErrorCode), whose
 * pipx40_error_message gives their texts; no card behind vi is a bad session. The calls on the whole
 * card ask for a function generator at subunit 1. */
#include "fgmodel.h"

int cm_vi_card(int vi);

#define PIPX40_ERROR_BASE (-1074001921) /* Obnotra.Pipx40.Interop ErrorCode: BadSession (card code 1) is base + 1 */

static int pipx40_code(int code)
{
	return code ? PIPX40_ERROR_BASE + code : 0;
}

#define SUB(Name, name, fn, params, args) \
	int pipxfg_##name(int vi, int subUnit FG_TAIL params) \
	{ int e; fg_card *c = fg_cm_card(cm_vi_card(vi), subUnit, &e); return pipx40_code(c ? fn(c, subUnit FG_TAIL args) : e); }
#define CARD(Name, name, fn, params, args) \
	int pipxfg_##name(int vi FG_TAIL params) \
	{ int e; fg_card *c = fg_cm_card(cm_vi_card(vi), 1, &e); return pipx40_code(c ? fn(c FG_TAIL args) : e); }
FG_CALLS(SUB, CARD)
