/*
 * Names the substates of the download, experiment execution, reconnection, start request and
 * upload processes, and declares ProcessInterface, the reply handlers a process implements. Each
 * substate enum is numbered from 0 in the order its steps are listed, and several step names recur
 * across enums with different values. ProcessInterface mirrors a subset of DllCaller's reply
 * methods and adds DeviceStatusChanged.
 */
namespace RALRIRA.Processes
{
    public enum DownloadSubstate : uint
    {
        verifyingHtnSerial = 0u,
        verifyingCapabilities = 1u,
        verifyingHtnState = 2u,
        verifyingResultExists = 3u,
        verifyingExperimentId = 4u,
        tryingToOpenWindow = 5u,
        downloading = 6u,
        clearingResult = 7u,
    }

    /// <summary>
    /// initial is 3, not 0, so an unassigned ExecutingExperimentSubstate field holds paused.
    /// </summary>
    public enum ExecutingExperimentSubstate : uint
    {
        paused = 0u,
        running = 1u,
        stopped = 2u,
        initial = 3u,
        verifyingResultExists = 4u,
    }

    /// <summary>
    /// Compared with DllCaller, RespGetAvailableDevices drops the device list and RespQueryStatus
    /// takes the success flag first and the status second, so forwarding code must reorder the
    /// arguments.
    /// </summary>
    public interface ProcessInterface
    {
        void RespGetAvailableDevices(bool success);
        void RespQueryCompatibility(bool result, uint compatibility);
        void RespGetExperimentId(bool result, byte[] experimentId);
        void RespQueryStatus(bool result, DllInterface.DeviceStatus status);
        void RespSetDeviceParameter(bool success, DllInterface.CALLABEX_DEV_PRM parameter);
        void RespExistResultPulseList(bool success, bool status);
        void RespSetExperimentId(bool success);
        void RespClearPulseList(bool success);
        void RespClearResultPulseList(bool success);
        void RespSetPulseParameter(bool success, uint wellId);
        void RespSetExperimentReference(bool success);
        void RespStartPulseProcess(bool success);
        void DeviceStatusChanged();
        void RespQueryResult(bool success, DllInterface.Result result, uint wellId);
        void RespStopPulseProcess(bool success);
        void RespResumePulseProcess(bool success);
        void RespUploadSoftware(bool success);
    }

    public enum ReconnectingSubstate : uint
    {
        reconnectingStarted = 0u,
        gettingDeviceStatus1 = 1u,
        setttingRemoteControl = 2u,
        verifyingCompatibility = 3u,
        gettingExperimentId = 4u,
        gettingDeviceStatus2 = 5u,
        verifyingResultExists = 6u,
        executingRecovery = 7u,
    }

    /// <summary>
    /// closingRetainer, verifyingRetainerState, verifyingStrips and startingPulseProcess are 7, 8,
    /// 9 and 11 here but 18 to 21 in UploadSubstate, so the two enums cannot be compared by value.
    /// </summary>
    public enum StartRequestSubstate : uint
    {
        verifyingCapabilities = 0u,
        verifyingDeviceStatus = 1u,
        verifyingExperimentId = 2u,
        verifyingNothingToDownload = 3u,
        verifyingMwaStatus = 4u,
        verifyingNoResultFileOpenedInGui = 5u,
        settingCloseRetainer = 6u,
        closingRetainer = 7u,
        verifyingRetainerState = 8u,
        verifyingStrips = 9u,
        creatingResultFile = 10u,
        startingPulseProcess = 11u,
    }

    public enum UploadReason : int
    {
        uploadOnly = 0,
        uploadAndStart = 1,
    }

    internal enum UploadSoftwareState : int
    {
        agreementForUpload = 0,
        acceptLeftAlone = 1,
        uploadingSoftware = 2,
    }

    public enum UploadSubstate : uint
    {
        verifyingCapabilities = 0u,
        verifyingPreviousResultExists = 1u,
        clearingResultPulseList = 2u,
        resetingExperimentid = 3u,
        clearingPulseList = 4u,
        /// <summary>
        /// The five settingParameter steps from OPEN_DONE to COMPLETE carry the names of
        /// CALLABEX_DEV_PRM members 0, 7, 10, 11 and 12.
        /// </summary>
        settingParameter_OPEN_DONE = 5u,
        settingParameter_MONITOR = 6u,
        settingParameter_ERROR = 7u,
        settingParameter_WARNING = 8u,
        settingParameter_COMPLETE = 9u,
        /// <summary>
        /// Named after the MIN_R, MAX_R and TIME_R parameters that CALLABEX_DEV_PRM lists as not
        /// used.
        /// </summary>
        settingParameter_MIN_R = 10u,
        settingParameter_MAX_R = 11u,
        settingParameter_TIME_R = 12u,
        creatingResultFile = 13u,
        settingCloseRetainer = 14u,
        uploadingPulseParameter = 15u,
        uploadingExperimentReference = 16u,
        uploadingExperimentId = 17u,
        closingRetainer = 18u,
        verifyingRetainerState = 19u,
        verifyingStrips = 20u,
        startingPulseProcess = 21u,
    }
}
