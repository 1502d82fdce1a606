/* Stand-in for the maker's local 41-620 driver pi620_32.dll (Obnotra.Pi620.Interop, pi620_*): the
 * 55 functions Obnotra.Pi620.Interop declares, over the card model of pi620model.c. BOOL arguments are 16-bit here; the
 * text buffers have no length and take up to 256 characters. */
#include <stddef.h>
#include "pi620model.h"

#define CARD p620_card *c = p620_card_of(0, vi); if (!c) return P620_ERR_INV_HANDLE
#define RET(x) return p620_status(0, vi, (x))

int pi620_FindInstruments(int *buslist, int *devicelist, int *count) { return p620_find(buslist, devicelist, count); }
int pi620_init(const char *resourceDescription, short IDQuery, short reset, int *vi)
{
	(void)IDQuery;
	return p620_open(0, resourceDescription, reset, vi);
}
int pi620_close(int vi) { return p620_close(0, vi); }
int pi620_reset(int vi) { CARD; p620_reset(c); return 0; }
int pi620_error_message(int vi, int statusCode, char *errorMessage) { (void)vi; return p620_error_message(statusCode, errorMessage); }
int pi620_error_query(int vi, int *statusCode, char *errorMessage) { return p620_error_query(0, vi, statusCode, errorMessage); }
int pi620_revision_query(int vi, char *driverRev, char *instrumentRev) { CARD; (void)c; RET(p620_revision(driverRev, instrumentRev, "pi620")); }
int pi620_self_test(int vi, short *testResult, char *errorMessage) { CARD; RET(p620_self_test(c, testResult, errorMessage)); }
int pi620_MemoryTest(int vi, int *erroraddress, int *errordata, int *expectdata) { CARD; RET(p620_memory_test(c, erroraddress, errordata, expectdata)); }

int pi620_GetCalibrationDate(int vi, int *year, int *month, int *day) { CARD; RET(p620_get_cal_date(c, year, month, day)); }
int pi620_WriteCalibrationDate(int vi, int year, int month, int day) { CARD; RET(p620_write_cal_date(c, year, month, day)); }
int pi620_GetCardId(int vi, int *id) { CARD; RET(p620_get_card_id(c, id)); }
int pi620_GetOffsetCalCode(int vi, int *code, int *offset) { CARD; RET(offset ? p620_get_offset_cal_code(c, code, *offset) : P620_ERR_PARAMETER); }
int pi620_SetOffsetCalCode(int vi, int code, int offset) { CARD; RET(p620_set_offset_cal_code(c, code, offset)); }
int pi620_GetOutputOffsetCalVoltages(int vi, double *maxvolt, double *minvolt) { CARD; RET(p620_get_voltages(c, 0, maxvolt, minvolt)); }
int pi620_SetOutputOffsetCalVoltages(int vi, double maxvolt, double minvolt) { CARD; RET(p620_set_offset_cal_voltages(c, maxvolt, minvolt)); }
int pi620_GetRangeLimitVoltages(int vi, double *maxvolt, double *minvolt) { CARD; RET(p620_get_voltages(c, 1, maxvolt, minvolt)); }
int pi620_SetRangeLimitVoltages(int vi, double maxvolt, double minvolt) { CARD; RET(p620_set_range_limits(c, maxvolt, minvolt)); }
int pi620_StoreCalibrationData(int vi) { CARD; RET(p620_store_calibration(c)); }

int pi620_SetActiveChannel(int vi, int channel) { CARD; RET(p620_set_active_channel(c, channel)); }
int pi620_SetSignal(int vi, int signaltype, double amplitude, double startphase, double symmetry) { CARD; RET(p620_set_signal(c, signaltype, amplitude, startphase, symmetry)); }
int pi620_GenerateSignal(int vi, double frequency, int signaltype, double symmetry) { CARD; RET(p620_generate_signal(c, frequency, signaltype, symmetry, c->ch[c->active - 1].startphase, 1)); }
int pi620_GenerateSignalEx(int vi, double frequency, int signaltype, double symmetry, double startphase, short generate) { CARD; RET(p620_generate_signal(c, frequency, signaltype, symmetry, startphase, generate)); }
int pi620_GenerateSweep(int vi, int signaltype, double symmetry, int mode, double startfrequency, double endfrequency, double freqstepsize, double freqsteptime)
{
	CARD;
	RET(p620_generate_sweep(c, signaltype, symmetry, mode, startfrequency, endfrequency, freqstepsize, freqsteptime, 1));
}
int pi620_GenerateSweepEx(int vi, int signaltype, double symmetry, int mode, double startfrequency, double endfrequency, double freqstepsize, double freqsteptime, short generate)
{
	CARD;
	RET(p620_generate_sweep(c, signaltype, symmetry, mode, startfrequency, endfrequency, freqstepsize, freqsteptime, generate));
}
int pi620_SetClockMode(int vi, int mode, double startfreq, double endfreq, double freqstep, double freqsteptime) { CARD; RET(p620_set_clock_mode(c, mode, startfreq, endfreq, freqstep, freqsteptime)); }
int pi620_SetClockSource(int vi, int clocksource, double extclockfreq, int clockmul) { CARD; RET(p620_set_clock_source(c, clocksource, extclockfreq, clockmul)); }
int pi620_SetAMMode(int vi, int ammode) { CARD; RET(p620_set_int(c, P620_AMMODE, ammode)); }
int pi620_SetCounterStep(int vi, int counterstep) { CARD; RET(p620_set_int(c, P620_COUNTERSTEP, counterstep)); }
int pi620_SetFSKPin(int vi, int state) { CARD; RET(p620_set_int(c, P620_FSKPIN, state)); }
int pi620_SetFSKSource(int vi, int source) { CARD; RET(p620_set_int(c, P620_FSKSOURCE, source)); }
int pi620_SetInstrumentMode(int vi, int mode) { CARD; RET(p620_set_int(c, P620_INSTRMODE, mode)); }
int pi620_SetMainDacCode(int vi, int code) { CARD; RET(p620_set_int(c, P620_MAINDAC, code)); }
int pi620_SetRangeDacCode(int vi, int code) { CARD; RET(p620_set_int(c, P620_RANGEDAC, code)); }
int pi620_SetAttenuation(int vi, double attenuation) { CARD; RET(p620_set_attenuation(c, attenuation)); }
int pi620_SetOutputOffsetVoltage(int vi, double voltage, int connect) { CARD; RET(p620_set_output_offset_voltage(c, voltage, connect)); }
int pi620_SetOutputVoltage(int vi, double voltage, int method) { CARD; RET(p620_set_output_voltage(c, voltage, method)); }
int pi620_SetTriggerMode(int vi, int source, int mode) { CARD; RET(p620_set_trigger_mode(c, source, mode)); }
int pi620_OutputOn(int vi) { CARD; RET(p620_output(c, 1)); }
int pi620_OutputOff(int vi) { CARD; RET(p620_output(c, 0)); }
int pi620_SyncChannels(int vi) { CARD; RET(p620_sync_channels(c)); }

int pi620_LoadArbitraryWaveform(int vi, int waveformlength, const double *waveform) { CARD; RET(p620_load_waveform(c, waveformlength, waveform, c->ch[c->active - 1].reprate)); }
int pi620_LoadArbitraryWaveformEx(int vi, int waveformlength, const double *waveform, double repetitionrate) { CARD; RET(p620_load_waveform(c, waveformlength, waveform, repetitionrate)); }
int pi620_ReadWaveformFromFile(int vi, const char *filename, int waveformfieldsize, double *waveform, int *waveformlength) { CARD; (void)c; RET(p620_read_waveform_file(filename, waveformfieldsize, waveform, waveformlength)); }
int pi620_ReadInstrumentMemory(int vi, int *data) { CARD; RET(p620_read_memory(c, 1, data)); }
int pi620_ReadInstrumentMemoryArray(int vi, int length, int *buf32) { CARD; RET(p620_read_memory(c, length, buf32)); }
int pi620_WriteInstrumentMemory(int vi, int data) { CARD; RET(p620_write_memory(c, 1, &data)); }
int pi620_WriteInstrumentMemoryArray(int vi, int length, const int *buf32) { CARD; RET(p620_write_memory(c, length, buf32)); }
int pi620_ResetAddressCounter(int vi) { CARD; RET(p620_reset_address_counter(c, 0)); }
int pi620_ResetAddressCounters(int vi) { CARD; RET(p620_reset_address_counter(c, 1)); }

int pi620_PrepareChannelForSoftTrigger(int vi, int source) { CARD; RET(p620_soft_trigger(c, P620_PREPARE, source)); }
int pi620_LaunchSoftTrigger(int vi, int source) { CARD; RET(p620_soft_trigger(c, P620_LAUNCH, source)); }
int pi620_ClearSoftTrigger(int vi, int source) { CARD; RET(p620_soft_trigger(c, P620_CLEAR, source)); }
int pi620_SetSoftTriggerStatus(int vi, int source, short enable, short status) { CARD; RET(p620_set_soft_trigger_status(c, source, enable, status)); }
int pi620_GetSoftTriggerStatus(int vi, int source, short *enabled, short *status)
{
	int e, s, r;
	CARD;
	if (!enabled || !status)
		RET(P620_ERR_PARAMETER);
	r = p620_get_soft_trigger_status(c, source, &e, &s);
	if (!r) {
		*enabled = (short)e;
		*status = (short)s;
	}
	RET(r);
}
