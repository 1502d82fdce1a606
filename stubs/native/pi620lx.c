/* Stand-in for the maker's 41-620 driver over LXI, Pi620lx_w32.dll (Obnotra.Pi620lx.Interop,
 * PI620LX_*): the 63 functions Obnotra.Pi620lx.Interop declares, over the card model of pi620model.c. Every call but
 * GetVersion takes the LXI session id Sid (any positive id, as the chassis-management stand-in hands
 * them out); a card opened under one Sid is reached only under it. BOOL arguments are 4 bytes here; the
 * text buffers without a length take up to 256 characters. */
#include <string.h>
#include "pi620model.h"

#define CARD if (Sid <= 0) return P620_ERR_PARAMETER; p620_card *c = p620_card_of(Sid, vi); if (!c) return P620_ERR_INV_HANDLE
#define RET(x) return p620_status(Sid, vi, (x))

int PI620LX_FindInstruments(int Sid, int *buslist, int *devicelist, int *count) { if (Sid <= 0) return P620_ERR_PARAMETER; return p620_find(buslist, devicelist, count); }
int PI620LX_init(int Sid, const char *resourceDescription, int IDQuery, int reset, int *vi)
{
	(void)IDQuery;
	if (Sid <= 0)
		return P620_ERR_PARAMETER;
	return p620_open(Sid, resourceDescription, reset, vi);
}
int PI620LX_close(int Sid, int vi) { return p620_close(Sid, vi); }
int PI620LX_reset(int Sid, int vi) { CARD; p620_reset(c); return 0; }
int PI620LX_error_message(int Sid, int vi, int statusCode, char *errorMessage) { (void)Sid; (void)vi; return p620_error_message(statusCode, errorMessage); }
int PI620LX_error_query(int Sid, int vi, int *statusCode, char *errorMessage) { return p620_error_query(Sid, vi, statusCode, errorMessage); }
int PI620LX_revision_query(int Sid, int vi, char *driverRev, char *instrumentRev) { CARD; (void)c; RET(p620_revision(driverRev, instrumentRev, "Pi620lx")); }
int PI620LX_self_test(int Sid, int vi, short *testResult, char *errorMessage) { CARD; RET(p620_self_test(c, testResult, errorMessage)); }
int PI620LX_MemoryTest(int Sid, int vi, int *erroraddress, int *errordata, int *expectdata) { CARD; RET(p620_memory_test(c, erroraddress, errordata, expectdata)); }

int PI620LX_GetCalibrationDate(int Sid, int vi, int *year, int *month, int *day) { CARD; RET(p620_get_cal_date(c, year, month, day)); }
int PI620LX_WriteCalibrationDate(int Sid, int vi, int year, int month, int day) { CARD; RET(p620_write_cal_date(c, year, month, day)); }
int PI620LX_GetCardId(int Sid, int vi, int *id) { CARD; RET(p620_get_card_id(c, id)); }
int PI620LX_GetOffsetCalCode(int Sid, int vi, int *code, int offset) { CARD; RET(p620_get_offset_cal_code(c, code, offset)); }
int PI620LX_SetOffsetCalCode(int Sid, int vi, int code, int offset) { CARD; RET(p620_set_offset_cal_code(c, code, offset)); }
int PI620LX_GetOutputOffsetCalVoltages(int Sid, int vi, double *maxvolt, double *minvolt) { CARD; RET(p620_get_voltages(c, 0, maxvolt, minvolt)); }
int PI620LX_SetOutputOffsetCalVoltages(int Sid, int vi, double maxvolt, double minvolt) { CARD; RET(p620_set_offset_cal_voltages(c, maxvolt, minvolt)); }
int PI620LX_GetRangeLimitVoltages(int Sid, int vi, double *maxvolt, double *minvolt) { CARD; RET(p620_get_voltages(c, 1, maxvolt, minvolt)); }
int PI620LX_SetRangeLimitVoltages(int Sid, int vi, double maxvolt, double minvolt) { CARD; RET(p620_set_range_limits(c, maxvolt, minvolt)); }
int PI620LX_StoreCalibrationData(int Sid, int vi) { CARD; RET(p620_store_calibration(c)); }

int PI620LX_SetActiveChannel(int Sid, int vi, int channel) { CARD; RET(p620_set_active_channel(c, channel)); }
int PI620LX_SetSignal(int Sid, int vi, int signaltype, double amplitude, double startphase, double symmetry) { CARD; RET(p620_set_signal(c, signaltype, amplitude, startphase, symmetry)); }
int PI620LX_GenerateSignal(int Sid, int vi, double frequency, int signaltype, double symmetry) { CARD; RET(p620_generate_signal(c, frequency, signaltype, symmetry, c->ch[c->active - 1].startphase, 1)); }
int PI620LX_GenerateSignalEx(int Sid, int vi, double frequency, int signaltype, double symmetry, double startphase, int generate) { CARD; RET(p620_generate_signal(c, frequency, signaltype, symmetry, startphase, generate)); }
int PI620LX_GenerateSweep(int Sid, int vi, int signaltype, double symmetry, int mode, double startfrequency, double endfrequency, double freqstepsize, double freqsteptime)
{
	CARD;
	RET(p620_generate_sweep(c, signaltype, symmetry, mode, startfrequency, endfrequency, freqstepsize, freqsteptime, 1));
}
int PI620LX_GenerateSweepEx(int Sid, int vi, int signaltype, double symmetry, int mode, double startfrequency, double endfrequency, double freqstepsize, double freqsteptime, int generate)
{
	CARD;
	RET(p620_generate_sweep(c, signaltype, symmetry, mode, startfrequency, endfrequency, freqstepsize, freqsteptime, generate));
}
int PI620LX_SetClockMode(int Sid, int vi, int mode, double startfreq, double endfreq, double freqstep, double freqsteptime) { CARD; RET(p620_set_clock_mode(c, mode, startfreq, endfreq, freqstep, freqsteptime)); }
int PI620LX_SetClockSource(int Sid, int vi, int clocksource, double extclockfreq, int clockmul) { CARD; RET(p620_set_clock_source(c, clocksource, extclockfreq, clockmul)); }
int PI620LX_SetAMMode(int Sid, int vi, int ammode) { CARD; RET(p620_set_int(c, P620_AMMODE, ammode)); }
int PI620LX_SetCounterStep(int Sid, int vi, int counterstep) { CARD; RET(p620_set_int(c, P620_COUNTERSTEP, counterstep)); }
int PI620LX_SetFSKPin(int Sid, int vi, int state) { CARD; RET(p620_set_int(c, P620_FSKPIN, state)); }
int PI620LX_SetFSKSource(int Sid, int vi, int source) { CARD; RET(p620_set_int(c, P620_FSKSOURCE, source)); }
int PI620LX_SetInstrumentMode(int Sid, int vi, int mode) { CARD; RET(p620_set_int(c, P620_INSTRMODE, mode)); }
int PI620LX_SetMainDacCode(int Sid, int vi, int code) { CARD; RET(p620_set_int(c, P620_MAINDAC, code)); }
int PI620LX_SetRangeDacCode(int Sid, int vi, int code) { CARD; RET(p620_set_int(c, P620_RANGEDAC, code)); }
int PI620LX_SetAttenuation(int Sid, int vi, double attenuation) { CARD; RET(p620_set_attenuation(c, attenuation)); }
int PI620LX_SetOutputOffsetVoltage(int Sid, int vi, double voltage, int connect) { CARD; RET(p620_set_output_offset_voltage(c, voltage, connect)); }
int PI620LX_SetOutputVoltage(int Sid, int vi, double voltage, int method) { CARD; RET(p620_set_output_voltage(c, voltage, method)); }
int PI620LX_SetTriggerMode(int Sid, int vi, int source, int mode) { CARD; RET(p620_set_trigger_mode(c, source, mode)); }
int PI620LX_OutputOn(int Sid, int vi) { CARD; RET(p620_output(c, 1)); }
int PI620LX_OutputOff(int Sid, int vi) { CARD; RET(p620_output(c, 0)); }
int PI620LX_SyncChannels(int Sid, int vi) { CARD; RET(p620_sync_channels(c)); }

int PI620LX_LoadArbitraryWaveform(int Sid, int vi, int waveformlength, const double *waveform) { CARD; RET(p620_load_waveform(c, waveformlength, waveform, c->ch[c->active - 1].reprate)); }
int PI620LX_LoadArbitraryWaveformEx(int Sid, int vi, int waveformlength, const double *waveform, double repetitionrate) { CARD; RET(p620_load_waveform(c, waveformlength, waveform, repetitionrate)); }
int PI620LX_ReadWaveformFromFile(int Sid, int vi, const char *filename, int waveformfieldsize, double *waveform, int *waveformlength) { CARD; (void)c; RET(p620_read_waveform_file(filename, waveformfieldsize, waveform, waveformlength)); }
int PI620LX_ReadInstrumentMemory(int Sid, int vi, int *data) { CARD; RET(p620_read_memory(c, 1, data)); }
int PI620LX_ReadInstrumentMemoryArray(int Sid, int vi, int length, int *buf32) { CARD; RET(p620_read_memory(c, length, buf32)); }
int PI620LX_WriteInstrumentMemory(int Sid, int vi, int data) { CARD; RET(p620_write_memory(c, 1, &data)); }
int PI620LX_WriteInstrumentMemoryArray(int Sid, int vi, int length, const int *buf32) { CARD; RET(p620_write_memory(c, length, buf32)); }
int PI620LX_ResetAddressCounter(int Sid, int vi) { CARD; RET(p620_reset_address_counter(c, 0)); }
int PI620LX_ResetAddressCounters(int Sid, int vi) { CARD; RET(p620_reset_address_counter(c, 1)); }

int PI620LX_PrepareChannelForSoftTrigger(int Sid, int vi, int source) { CARD; RET(p620_soft_trigger(c, P620_PREPARE, source)); }
int PI620LX_LaunchSoftTrigger(int Sid, int vi, int source) { CARD; RET(p620_soft_trigger(c, P620_LAUNCH, source)); }
int PI620LX_ClearSoftTrigger(int Sid, int vi, int source) { CARD; RET(p620_soft_trigger(c, P620_CLEAR, source)); }
int PI620LX_SetSoftTriggerStatus(int Sid, int vi, int source, int enable, int status) { CARD; RET(p620_set_soft_trigger_status(c, source, enable, status)); }
int PI620LX_GetSoftTriggerStatus(int Sid, int vi, int source, int *enabled, int *status) { CARD; RET(p620_get_soft_trigger_status(c, source, enabled, status)); }

int PI620LX_ReadEeprom(int Sid, int vi, int eeaddress, int *data) { CARD; RET(p620_read_eeprom(c, eeaddress, data)); }
int PI620LX_WriteEeprom(int Sid, int vi, int eeaddress, int data) { CARD; RET(p620_write_eeprom(c, eeaddress, data)); }
int PI620LX_ReadRegister(int Sid, int vi, int address, int *data) { CARD; RET(p620_read_register(c, address, data)); }
int PI620LX_WriteRegister(int Sid, int vi, int address, int data) { CARD; RET(p620_write_register(c, address, data)); }
int PI620LX_WriteCardId(int Sid, int vi, int id) { CARD; RET(p620_write_card_id(c, id)); }
int PI620LX_SetLockMode(int Sid, int vi, int lock) { CARD; RET(p620_set_int(c, P620_LOCKMODE, lock)); }
int PI620LX_SetOutputOffsetDacCode(int Sid, int vi, int code, int connect) { CARD; RET(p620_set_offset_dac(c, code, connect)); }

int PI620LX_GetVersion(char *moduleversion, int moduleversionlength)
{
	static const char version[] = "Pi620lx 1.00 (stand-in)";
	if (!moduleversion || moduleversionlength < (int)sizeof version)
		return P620_ERR_PARAMETER;
	memcpy(moduleversion, version, sizeof version);
	return 0;
}
