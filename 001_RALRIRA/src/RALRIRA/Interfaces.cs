/*
 * Declares a cell-type code contract exposing program pulse strings and identifiers, the DllCaller
 * callbacks through which device replies come back, and three delegates for well-control events
 * carrying a selection flag or a row and column.
 */
using System.Collections;

namespace RALRIRA
{
    public interface CellTypeCodeInterface
    {
        bool IsCustomCtc();

        string Program1Pulse { get; }

        string Program2Pulse { get; }

        int SolutionId { get; }

        int Volume { get; }

        int CtcId { get; }
    }

    /// <summary>
    /// Each Resp method reports one reply with a success flag beside its data;
    /// RespSetDeviceParameter and RespGetDeviceParameter also pass the CALLABEX_DEV_PRM, so one
    /// implementer can tell those replies apart.
    /// </summary>
    public interface DllCaller
    {
        object GetLockObjectDeviceStatusCallback();
        void RespGetAvailableDevices(ArrayList devices, bool success);
        void RespQueryStatus(DllInterface.DeviceStatus status, bool success);
        void RespSetDeviceParameter(bool success, DllInterface.CALLABEX_DEV_PRM parameter);
        void RespGetDeviceParameter(bool success, DllInterface.CALLABEX_DEV_PRM parameter, uint val);
        void RespQueryCompatibility(bool success, uint compatibility);
        void RespGetExperimentId(bool success, byte[] experimentId);
        void RespExistResultPulseList(bool success, bool exists);
        void RespSetExperimentId(bool success);
        void RespClearPulseList(bool success);
        void RespClearResultPulseList(bool success);
        void RespSetPulseParameter(bool success, uint executedWellId);
        void RespSetExperimentReference(bool success);
        void RespStartPulseProcess(bool success);
        /// <summary>
        /// The well id arrives beside the Result so a reply can be matched to its well.
        /// </summary>
        void RespQueryResult(bool success, DllInterface.Result result, uint wellId);
        void RespStopPulseProcess(bool success);
        void RespPausePulseProcess(bool success);
        void RespResumePulseProcess(bool success);
        void LogDebug(string info);
        void RespQueryPSoftwareVersion(bool success, uint major, uint minor);
        void RespUploadSoftware(bool success);
        void RespUploadPulseTable(bool success);
    }

    public delegate void WellsControlEventDelegate(object source, bool selected);

    public delegate void WellsControlPlotEventDelegate(int row, int column, bool selected);

    public delegate void WellsControlResultEventDelegate(object source, int row, int column);
}
