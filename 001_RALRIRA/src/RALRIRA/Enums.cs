/*
 * Declares the integer-backed enums used for well labels, well selection modes, program types and
 * the indexes of user, device and monitor items.
 */
using System;

namespace RALRIRA
{
    internal enum AutoFillingDirecions : int
    {
        leftAutoFilling = 0,
        downAutoFilling = 1,
    }

    public enum LabelResultState : int
    {
        undefined = 0,
        defined = 1,
        reportedOK = 2,
        reportedError = 3,
        executedOK = 4,
        executedError = 5,
    }

    public enum LabelState : int
    {
        normal = 0,
        selected = 1,
        copy = 2,
    }

    /// <summary>
    /// Entries 2 to 23 follow the VT_PARAMETER fields from U3val to ist2 in order, after two slots
    /// for the PIC and DSP result codes; lastItemMonit, 24, equals the number of entries before it.
    /// </summary>
    public enum MonitItemDev : uint
    {
        PICresult = 0u,
        DSPResult = 1u,
        U3val = 2u,
        U4sva = 3u,
        U5val = 4u,
        U4hold = 5u,
        T2reg = 6u,
        Q = 7u,
        er = 8u,
        letzterI = 9u,
        RL = 10u,
        T2max = 11u,
        clkreg = 12u,
        Ohmcal = 13u,
        Imcal = 14u,
        Iscal = 15u,
        U3cal = 16u,
        U5cal = 17u,
        U4scal = 18u,
        U4hcal = 19u,
        Cap1cal = 20u,
        Cap2cal = 21u,
        ist1 = 22u,
        ist2 = 23u,
        lastItemMonit = 24u,
    }

    public enum NumericItem : int
    {
        U1 = 0,
        T1 = 1,
        T1Max = 2,
        T1Pause = 3,
        T2 = 4,
        T2Lim = 5,
        Kvalue = 6,
    }

    public enum ParamItem : uint
    {
        substrate = 0u,
        substrateAmount = 1u,
        cellType = 2u,
        cellAmount = 3u,
        ctc = 4u,
        pc1 = 5u,
        pc2 = 6u,
        solution = 7u,
        controlOption = 8u,
        lastItemUser = 9u,
    }

    public enum ParamItemDev : uint
    {
        /// <summary>
        /// Device items continue ParamItem's numbering at 9, the value of lastItemUser, so both
        /// enums share one index range of 0 to 16, and lastItemDev, 17, is its total count.
        /// </summary>
        u1 = 9u,
        t1 = 10u,
        t1Max = 11u,
        t1Pause = 12u,
        i2 = 13u,
        t2 = 14u,
        t2Lim = 15u,
        kValue = 16u,
        lastItemDev = 17u,
    }

    [Serializable]
    public enum TypeOfProgram : int
    {
        standard_program = 0,
        no_program_control = 1,
        no_DNA_control_program = 2,
    }

    internal enum wellControlState : int
    {
        selectingUsingMouse = 0,
        copy = 1,
        autoFill = 2,
    }
}
