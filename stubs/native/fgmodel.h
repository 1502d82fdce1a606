/* Stand-in for the function-generator cards behind the maker's drivers: one model shared by
 * PIFGLX_ (pifglx_w32.dll, cards of an LXI chassis), PILFG_ (pilpxi.dll) and pipxfg_ (pipx40_32.dll).
 * Per card: clock source, input/output trigger configuration and a software trigger level; per
 * subunit: waveform, amplitude, DC offset, frequency, start phase, duty cycle, pulse width,
 * generation mode and cycle count, trigger-line routing, an arbitrary waveform and whether it is
 * generating. Values set are kept and read back; arguments are checked against the parameter limits.
 */
#ifndef FGMODEL_H
#define FGMODEL_H

#pragma GCC visibility push(hidden) /* the model stays inside each library */

/* The codes the model answers with, numbered as the drivers' error codes (Obnotra.Pilpxi.Interop ErrorCode,
 * Obnotra.Piplx.Interop LXIErrorCode); pipxfg_ turns them into its own (Obnotra.Pipx40.Interop ErrorCode). */
enum {
	FG_OK = 0, FG_NOCARD = 1, FG_BADSUB = 4, FG_BADARRAY = 7, FG_BADVOLTAGE = 21, FG_BADATTRCODE = 28,
	FG_ILLEGALOP = 30, FG_BADFPFORMAT = 35, FG_BADMODE = 39, FG_BADRANGE = 48, FG_BUFFERUNDERSIZE = 52,
	FG_INVALIDPOINTER = 56, FG_SUBTYPE = 17
};

#define FG_SUBUNITS 3   /* function-generator subunits (channels) per card, as the card model's 41-620 */
#define FG_TRIGLINES 8  /* trigger lines routed by the trigger enables and seen by the monitor */

/* Double parameters of a subunit, in the order of ConfigureWaveform. */
enum { FG_AMPLITUDE, FG_DCOFFSET, FG_FREQUENCY, FG_STARTPHASE, FG_DUTYCYCLE, FG_PULSEWIDTH, FG_NPARAMS };
enum { FG_INPUT, FG_OUTPUT };

typedef struct fg_card fg_card;

/* The card (ns, card) of the model, made on first use: ns tells one LXI session's cards from another's. */
fg_card *fg_card_for(int ns, int card);
const char *fg_message(int code);
/* For PILFG_ and pipxfg_: the model's card for subunit sub of an open card of the card model
 * (cardmodel.c), or NULL with *code set when the card is not open or sub is no function generator. */
fg_card *fg_cm_card(int card, int sub, int *code);

int fg_set(fg_card *c, int sub, int param, double value);
int fg_get(fg_card *c, int sub, int param, double *value);
int fg_set_waveform(fg_card *c, int sub, int waveform);
int fg_get_waveform(fg_card *c, int sub, int *waveform);
int fg_configure(fg_card *c, int sub, int waveform, double amplitude, double dcOffset, double frequency,
		double startPhase, double dutyCycleHigh, double pulseWidth);
int fg_get_mode(fg_card *c, int sub, int *mode, int size);
int fg_set_mode(fg_card *c, int sub, const int *mode, int size);
int fg_initiate(fg_card *c, int sub);
int fg_abort(fg_card *c, int sub);
int fg_start_stop(fg_card *c, const int *state, int size);
int fg_get_state(fg_card *c, int sub, int *state, int size);
int fg_create_arbitrary(fg_card *c, int sub, const char *sampleSource);
int fg_set_input_config(fg_card *c, int source, int mode);
int fg_get_input_config(fg_card *c, int *source, int *mode);
int fg_set_output_config(fg_card *c, int mode);
int fg_get_output_config(fg_card *c, int *mode);
int fg_set_lines(fg_card *c, int sub, int which, const int *lines, int size);
int fg_get_lines(fg_card *c, int sub, int which, int *lines, int size);
int fg_output_trigger(fg_card *c, int state);
int fg_monitor(fg_card *c, int sub, int *state, int size);
int fg_set_clock(fg_card *c, int source);
int fg_get_clock(fg_card *c, int *source);
int fg_limits_dword(fg_card *c, int param, int *min, int *max);
int fg_limits_double(fg_card *c, int param, double *min, double *max);

#pragma GCC visibility pop

/* The 36 calls every front end exports, each as X(Name, name, model call, (parameters), (arguments)):
 * SUB for the calls on a subunit (handle, subunit, parameters...), CARD for those on the whole card
 * (handle, parameters...). Name is the PIFGLX_/PILFG_ spelling, name the pipxfg_ one. */
#define FG_CALLS(SUB, CARD) \
	SUB(SetAmplitude, setAmplitude, fg_set, (double v), (FG_AMPLITUDE, v)) \
	SUB(GetAmplitude, getAmplitude, fg_get, (double *v), (FG_AMPLITUDE, v)) \
	SUB(SetDcOffset, setDcOffset, fg_set, (double v), (FG_DCOFFSET, v)) \
	SUB(GetDcOffset, getDcOffset, fg_get, (double *v), (FG_DCOFFSET, v)) \
	SUB(SetFrequency, setFrequency, fg_set, (double v), (FG_FREQUENCY, v)) \
	SUB(GetFrequency, getFrequency, fg_get, (double *v), (FG_FREQUENCY, v)) \
	SUB(SetStartPhase, setStartPhase, fg_set, (double v), (FG_STARTPHASE, v)) \
	SUB(GetStartPhase, getStartPhase, fg_get, (double *v), (FG_STARTPHASE, v)) \
	SUB(SetDutyCycleHigh, setDutyCycleHigh, fg_set, (double v), (FG_DUTYCYCLE, v)) \
	SUB(GetDutyCycleHigh, getDutyCycleHigh, fg_get, (double *v), (FG_DUTYCYCLE, v)) \
	SUB(SetPulseWidth, setPulseWidth, fg_set, (double v), (FG_PULSEWIDTH, v)) \
	SUB(GetPulseWidth, getPulseWidth, fg_get, (double *v), (FG_PULSEWIDTH, v)) \
	SUB(SetWaveform, setWaveform, fg_set_waveform, (int w), (w)) \
	SUB(GetWaveform, getWaveform, fg_get_waveform, (int *w), (w)) \
	SUB(ConfigureWaveform, configureWaveform, fg_configure, \
		(int w, double a, double o, double f, double p, double d, double pw), (w, a, o, f, p, d, pw)) \
	SUB(GetGenerationMode, getGenerationMode, fg_get_mode, (int *mode, int size), (mode, size)) \
	SUB(SetGenerationMode, setGenerationMode, fg_set_mode, (const int *mode, int size), (mode, size)) \
	SUB(InitiateGeneration, initiateGeneration, fg_initiate, (), ()) \
	SUB(AbortGeneration, abortGeneration, fg_abort, (), ()) \
	CARD(StartStopGeneration, startStopGeneration, fg_start_stop, (const int *state, int size), (state, size)) \
	SUB(GetGenerationState, getGenerationState, fg_get_state, (int *state, int size), (state, size)) \
	SUB(CreateArbitraryWaveform, createArbitraryWaveform, fg_create_arbitrary, (const char *src), (src)) \
	CARD(SetInputTriggerConfig, setInputTriggerConfig, fg_set_input_config, (int src, int mode), (src, mode)) \
	CARD(GetInputTriggerConfig, getInputTriggerConfig, fg_get_input_config, (int *src, int *mode), (src, mode)) \
	CARD(SetOutputTriggerConfig, setOutputTriggerConfig, fg_set_output_config, (int mode), (mode)) \
	CARD(GetOutputTriggerConfig, getOutputTriggerConfig, fg_get_output_config, (int *mode), (mode)) \
	SUB(SetInputTriggerEnable, setInputTriggerEnable, fg_set_lines, (const int *t, int size), (FG_INPUT, t, size)) \
	SUB(GetInputTriggerEnable, getInputTriggerEnable, fg_get_lines, (int *t, int size), (FG_INPUT, t, size)) \
	SUB(SetOutputTriggerEnable, setOutputTriggerEnable, fg_set_lines, (const int *t, int size), (FG_OUTPUT, t, size)) \
	SUB(GetOutputTriggerEnable, getOutputTriggerEnable, fg_get_lines, (int *t, int size), (FG_OUTPUT, t, size)) \
	CARD(GenerateOutputTrigger, generateOutputTrigger, fg_output_trigger, (int state), (state)) \
	SUB(GetTriggerMonitorState, getTriggerMonitorState, fg_monitor, (int *state, int size), (state, size)) \
	CARD(SetClockSource, setClockSource, fg_set_clock, (int src), (src)) \
	CARD(GetClockSource, getClockSource, fg_get_clock, (int *src), (src)) \
	CARD(GetParameterLimitsDWORD, getParameterLimitsViUInt32, fg_limits_dword, \
		(int param, int *min, int *max), (param, min, max)) \
	CARD(GetParameterLimitsDOUBLE, getParameterLimitsViReal64, fg_limits_double, \
		(int param, double *min, double *max), (param, min, max))

/* ", a, b" for a parenthesised list (a, b), nothing for (): joins a list after the handle arguments. */
#define FG_TAIL(...) , ##__VA_ARGS__

#endif
