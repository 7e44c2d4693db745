/* Stand-in for Psoftware.dll, the device driver library (the device is not on these machines).
 * It joins the program to the device emulator: each CALLABEX_ call of the program goes to the
 * callback that the emulator registered with SetCallback... and returns its answer, and each
 * CALLABEX_..._CALLBACK that the emulator raises goes to the callback that the program registered
 * with CALLABEX_Set...Callback. All device data comes from the emulator; pointers pass through.
 * A call whose callback is not registered yet returns 0 (failure) or does nothing. */
#include <stdint.h>

#define VERSION_MAJOR 1
#define VERSION_MINOR 0

/* A managed bool return: only its low byte is read. Exports return exactly 1 or 0. */
typedef uint8_t B;

/* Registered by the emulator. */
static B (*provideAvailableDevices)(void ***);
static B (*setDeviceParameter)(void *, uint32_t, uint32_t);
static B (*getDeviceParameter)(void *, uint32_t, uint32_t *);
static B (*queryStatus)(void *, void *);
static B (*clearPulseList)(void *);
static B (*setExperimentReference)(void *, void *);
static B (*setExperimentId)(void *, void *);
static B (*downloadSoftware)(void *);
static B (*downloadPulseTable)(void *, void *);
static B (*getExperimentId)(void *, void **);
static B (*startPulseProcess)(void *);
static B (*stopPulseProcess)(void *);
static B (*resumePulseProcess)(void *);
static B (*pausePulseProcess)(void *);
static B (*queryResult)(void *, uint8_t, void **, void **, void **);
static B (*existResultPulseList)(void *, uint8_t *);
static B (*lastProcessedWell)(void *, uint8_t *, uint8_t *);
static B (*setPulseParameter)(void *, uint8_t, void *);
static B (*queryCompatibility)(void *, uint32_t *);
static B (*clearResultPulseList)(void *);

/* Registered by the program. */
static void (*connectionStatusCallback)(void);
static void (*statusCallback)(void *, void *);
static void (*resultCallback)(void *, uint8_t, void *);
static void (*messageCallback)(void *, void *, int32_t);
static void (*progressCallback)(void *, int32_t, void *, int32_t);

#define SET(name, var) void name(__typeof__(var) f) { var = f; }
SET(SetCallbackProvideAvailableDevices, provideAvailableDevices)
SET(SetCallbackSetDeviceParameter, setDeviceParameter)
SET(SetCallbackGetDeviceParameter, getDeviceParameter)
SET(SetCallbackQueryStatus, queryStatus)
SET(SetCallbackClearPulseList, clearPulseList)
SET(SetCallbackSetExperimentReference, setExperimentReference)
SET(SetCallbackSetExperimentId, setExperimentId)
SET(SetCallbackDownloadSoftware, downloadSoftware)
SET(SetCallbackDownloadPulseTable, downloadPulseTable)
SET(SetCallbackGetExperimentId, getExperimentId)
SET(SetCallbackStartPulseProcess, startPulseProcess)
SET(SetCallbackStopPulseProcess, stopPulseProcess)
SET(SetCallbackResumePulseProcess, resumePulseProcess)
SET(SetCallbackPausePulseProcess, pausePulseProcess)
SET(SetCallbackQueryResult, queryResult)
SET(SetCallbackExistResultPulseList, existResultPulseList)
SET(SetCallbackLastProcessedWell, lastProcessedWell)
SET(SetCallbackSetPulseParameter, setPulseParameter)
SET(SetCallbackQueryCompatibility, queryCompatibility)
SET(SetCallbackClearResultPulseList, clearResultPulseList)
SET(CALLABEX_SetConnectionStatusCallback, connectionStatusCallback)
SET(CALLABEX_SetStatusCallback, statusCallback)
SET(CALLABEX_SetResultCallback, resultCallback)
SET(CALLABEX_SetMessageCallback, messageCallback)
SET(CALLABEX_SetProgressCallback, progressCallback)

/* The program's calls. */
int CALLABEX_GetAvailableDevices(void ***devices) { return provideAvailableDevices && provideAvailableDevices(devices); }
int CALLABEX_QueryStatus(void *device, void *status) { return queryStatus && queryStatus(device, status); }
int CALLABEX_SetDeviceParameter(void *device, uint32_t prm, uint32_t val) { return setDeviceParameter && setDeviceParameter(device, prm, val); }
int CALLABEX_GetDeviceParameter(void *device, uint32_t prm, void *val) { return getDeviceParameter && getDeviceParameter(device, prm, val); }
/* Wells are numbered 1 to 96, so the emulator's byte holds them. */
int CALLABEX_SetPulseParameter(void *device, uint32_t well, void *pulse) { return setPulseParameter && setPulseParameter(device, (uint8_t)well, pulse); }
int CALLABEX_SetExperimentReference(void *device, void *reference) { return setExperimentReference && setExperimentReference(device, reference); }
int CALLABEX_StartPulseProcess(void *device) { return startPulseProcess && startPulseProcess(device); }
int CALLABEX_ResumePulseProcess(void *device) { return resumePulseProcess && resumePulseProcess(device); }
/* The emulator stops without a reason, so stopError is not passed on. */
int CALLABEX_StopPulseProcess(void *device, uint16_t stopError) { return stopPulseProcess && stopPulseProcess(device); }
int CALLABEX_PausePulseProcess(void *device) { return pausePulseProcess && pausePulseProcess(device); }
int CALLABEX_ClearResultPulseList(void *device) { return clearResultPulseList && clearResultPulseList(device); }
int CALLABEX_ClearPulseList(void *device) { return clearPulseList && clearPulseList(device); }
int CALLABEX_ExistResultPulseList(void *device, void *exists) { return existResultPulseList && existResultPulseList(device, exists); }
int CALLABEX_GetExperimentId(void *device, void **id) { return getExperimentId && getExperimentId(device, id); }
int CALLABEX_SetExperimentId(void *device, void *id) { return setExperimentId && setExperimentId(device, id); }
int CALLABEX_DownloadSoftware(void *device) { return downloadSoftware && downloadSoftware(device); }
int CALLABEX_DownloadPulseTable(void *device, void *fileName) { return downloadPulseTable && downloadPulseTable(device, fileName); }
int CALLABEX_QueryCompatibility(void *device, void *result) { return queryCompatibility && queryCompatibility(device, result); }
int CALLABEX_QueryResult(void *device, uint32_t well, void **result, void **param, void **pulse)
{
	return queryResult && queryResult(device, (uint8_t)well, result, param, pulse);
}

/* The only answer that is the stand-in's own: its version, as two 4-byte numbers. */
int CALLABEX_QueryPSoftwareVersion(void *major, void *minor)
{
	*(uint32_t *)major = VERSION_MAJOR;
	*(uint32_t *)minor = VERSION_MINOR;
	return 1;
}

/* The emulator's notifications. */
void CALLABEX_CONNECTION_STATUS_CALLBACK(void) { if (connectionStatusCallback) connectionStatusCallback(); }
void CALLABEX_STATUS_CALLBACK(void *device, void *status) { if (statusCallback) statusCallback(device, status); }
void CALLABEX_RESULT_CALLBACK(void *device, uint8_t well, void *result) { if (resultCallback) resultCallback(device, well, result); }
void CALLABEX_TEXTMSG_CALLBACK(void *device, void *message, int32_t length) { if (messageCallback) messageCallback(device, message, length); }
void CALLABEX_PROGRESS_CALLBACK(void *device, int32_t progress, void *message, int32_t textLength)
{
	if (progressCallback) progressCallback(device, progress, message, textLength);
}
