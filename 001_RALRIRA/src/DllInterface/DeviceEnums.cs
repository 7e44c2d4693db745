namespace DllInterface
{
    /// <summary>
    /// The numeric values are sent to the driver as parameter ids, so they must not be renumbered
    /// even for the unused entries.
    /// </summary>
    public enum CALLABEX_DEV_PRM : uint
    {
        OPEN_DONE = 0u,
        REMOTE = 1u,
        OPEN_DOOR = 2u,
        MEASURE_R = 3u,
        MIN_R_NOT_USED = 4u,
        MAX_R_NOT_USED = 5u,
        TIME_R_NOT_USED = 6u,
        MONITOR = 7u,
        LANGUAGE_NOT_USED = 8u,
        EVENT_NOT_USED = 9u,
        ERROR = 10u,
        WARNING = 11u,
        COMPLETE = 12u,
    }

    /// <summary>
    /// Reason codes for a stopped pulse process.
    /// </summary>
    public enum CALLABEX_STOP_ERROR : ushort
    {
        STOPPED = 0,
        MODULE_MISSING = 1,
    }

    /// <summary>
    /// Values are exact codes, not bit flags.
    /// </summary>
    public enum Capabilities : uint
    {
        C_HTN_MWA = 0u,
        C_HTN = 1u,
        C_STANDALONE = 2u,
    }

    /// <summary>
    /// The device's run state; values must match the driver's codes.
    /// </summary>
    public enum HTN_STATUS : ushort
    {
        RUNNING = 0,
        START_REQ = 1,
        PAUSED = 2,
        DEFINED = 3,
        UNDEFINED = 4,
        BOOTING = 5,
        STAND_ALONE = 6,
        ERROR = 7,
        FINISHED = 8,
    }

    /// <summary>
    /// Retainer state; values must match the driver's codes.
    /// </summary>
    public enum MWA_STATUS : ushort
    {
        OFF = 0,
        OPEN = 1,
        CLOSED = 2,
        CLOSED_NO_LID = 3,
        ERROR = 4,
        MOVING = 5,
    }

    /// <summary>
    /// PIC result codes of a well (Result.resultPIC), the bits that Utils.Functions.MapErrorDdpPic reads.
    /// </summary>
    public enum PIC_ERR : byte
    {
        ADC = 1,
        CHARGE = 2,
        DISCHARGE = 4,
        CHB_MODE = 16,
        LIQ_I = 32,
        I2C_CMD = 64,
        MOTOR = 128,
    }

    /// <summary>
    /// DSP result codes of a well (Result.resultDSP); NO_ERR is the code of a well without error.
    /// </summary>
    public enum DSP_ERR : byte
    {
        TIMEOUT = 8,
        I_FAIL = 16,
        I_MIN = 32,
        NO_ERR = 128,
    }
}
