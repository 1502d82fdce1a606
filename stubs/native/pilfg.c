/* Stand-in for the PILFG_ calls of the maker's pilpxi.dll (Obnotra.Pilfg.Interop PilfgModule): the function-generator
 * calls on the function-generator subunits of the cards that PIL_OpenSpecifiedCard opens (cardmodel.c,
 * linked into the same library), on the shared model of fgmodel.c. Codes: the pilpxi numbering
 * (Obnotra.Pilpxi.Interop ErrorCode), whose PIL_ErrorMessage gives their texts. The calls on the whole card ask for a
 * function generator at subunit 1. */
#include "fgmodel.h"

#define SUB(Name, name, fn, params, args) \
	int PILFG_##Name(int CardNum, int SubNum FG_TAIL params) \
	{ int e; fg_card *c = fg_cm_card(CardNum, SubNum, &e); return c ? fn(c, SubNum FG_TAIL args) : e; }
#define CARD(Name, name, fn, params, args) \
	int PILFG_##Name(int CardNum FG_TAIL params) \
	{ int e; fg_card *c = fg_cm_card(CardNum, 1, &e); return c ? fn(c FG_TAIL args) : e; }
FG_CALLS(SUB, CARD)
