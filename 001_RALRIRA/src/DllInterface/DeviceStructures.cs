/*
 * Mirrors native structures exchanged with the device DLL through marshaling: a device description
 * with fixed-size strings and five nested version pairs, pulse settings, a per-well result, a
 * status built from the HTN and MWA enums, and two value-transfer records. Field order and types
 * fix the native layout, so none may change apart from the DLL's definitions.
 */
using System.Runtime.InteropServices;

namespace DllInterface
{
    public struct SW_VERSION
    {
        public uint major;
        public uint minor;
    }

    public struct CALLABEX_DEVICE
    {
        /// <summary>
        /// ByValTStr embeds a fixed 21-character buffer whose last slot holds the terminator, so at
        /// most 20 characters of name reach native code.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 21)]
        public string name;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 9)]
        public string htn_serial;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 9)]
        public string mwa_serial;
        public uint capabilities;
        public byte vt_enabled;
        public SW_VERSION m16c;
        public SW_VERSION c164;
        public SW_VERSION pic;
        public SW_VERSION dsp;
        public SW_VERSION mwa;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 3)]
        public byte[] rf_addr;
        public uint capabilities_old;
    }

    public struct CALLABEX_PULSE
    {
        public byte u1;
        /// <summary>
        /// t1 is the only two-byte field, so default sequential layout aligns it to offset 2 with a
        /// padding byte after u1; moving fields would shift the native offsets.
        /// </summary>
        public ushort t1;
        public byte t1max;
        public byte t1pause;
        public byte i2;
        public byte t2;
        public byte t2lim;
        public byte kValue;
        public byte measure;
    }

    public struct CALLABEX_RESULT
    {
        public uint well;
        public byte resultPIC;
        public byte resultDSP;
        public uint time;
        public bool finished;
        public bool vtParameterValid;
        public bool vtPulseValid;
        /// <summary>
        /// The two raw pointers make this struct usable only from unsafe code, and its bool fields
        /// marshal by default as four-byte Win32 BOOL values.
        /// </summary>
        public unsafe void* value_transfer;
        public unsafe void* pulse;
    }

    public struct CALLABEX_STATUS
    {
        public HTN_STATUS htn;
        public MWA_STATUS retainer;
        public ushort strips;
    }

    /// <summary>
    /// Explicit offsets pack the fields with no padding: Q spans bytes 5 and 6 and T2max bytes 10
    /// and 11, giving a 28-byte block from offset 0 to 27.
    /// </summary>
    [StructLayout(LayoutKind.Explicit)]
    public struct VT_PARAMETER
    {
        [FieldOffset(0)]
        public byte U3val;
        [FieldOffset(1)]
        public byte U4sval;
        [FieldOffset(2)]
        public byte U5val;
        [FieldOffset(3)]
        public byte U4hold;
        [FieldOffset(4)]
        public byte T2reg;
        [FieldOffset(5)]
        public ushort Q;
        [FieldOffset(7)]
        public byte er;
        [FieldOffset(8)]
        public byte letzterI;
        [FieldOffset(9)]
        public byte RL;
        [FieldOffset(10)]
        public ushort T2max;
        [FieldOffset(12)]
        public byte clkreg;
        [FieldOffset(13)]
        public byte Ohmcal;
        [FieldOffset(14)]
        public byte Imcal;
        [FieldOffset(15)]
        public byte Iscal;
        [FieldOffset(16)]
        public byte U3cal;
        [FieldOffset(17)]
        public byte U5cal;
        [FieldOffset(18)]
        public byte U4scal;
        [FieldOffset(19)]
        public byte U4hcal;
        [FieldOffset(20)]
        public byte Cap1cal;
        [FieldOffset(21)]
        public byte Cap2cal;
        [FieldOffset(22)]
        public byte ist1;
        [FieldOffset(23)]
        public byte ist2;
        [FieldOffset(24)]
        public byte dummy1;
        [FieldOffset(25)]
        public byte dummy2;
        [FieldOffset(26)]
        public byte dummy3;
        [FieldOffset(27)]
        public byte T1delta;
    }

    public struct VT_PULSE
    {
        public byte dT1;
        public byte dT2;
        public uint len1;
        public uint len2;
        /// <summary>
        /// Both sample buffers take DllConstants.MAX_SAMPLE_LENGTH bytes in the native layout.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = DllConstants.MAX_SAMPLE_LENGTH)]
        public byte[] data1;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = DllConstants.MAX_SAMPLE_LENGTH)]
        public byte[] data2;
    }
}
