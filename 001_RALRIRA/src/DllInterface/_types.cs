/*
 * Copies the native device structures (status, pulse, parameter, result and device record) into
 * managed classes, one constructor per structure that copies field by field. VtPulse turns raw
 * pulse samples into scaled doubles. Result runs the DSP and PIC result codes through
 * RALRIRA.Utils.Functions.MapErrorDdpPic and keeps either "OK" or the exception message. Its
 * second constructor also builds the pulse and parameter objects, but only when the native result
 * marks them valid. DllConstants holds the fixed sizes and the bit masks.
 */
using System;
using System.Security;

namespace DllInterface
{
    public class DllConstants
    {
        public const int MAX_SAMPLE_LENGTH = 600;

        /// <summary>
        /// Entry i has only bit i set, for i from 0 to 5; for example maskStrip[3] is 0x0008.
        /// ANDing a 16-bit word with maskStrip[i] is non-zero exactly when bit i is set.
        /// </summary>
        public static readonly ushort[] maskStrip = {   0x0001, 
                                                        0x0002, 
                                                        0x0004, 
                                                        0x0008, 
                                                        0x0010, 
                                                        0x0020
                                                    };

        public static readonly int  MAX_DEVICENAME_LEN = 20;
        public static readonly int  SERIAL_LEN = 8;
        public static readonly int  EXPERIMENT_ID_LEN = 16;
        
    }

    /// <summary>
    /// Snapshot of the native status; the three fields are copied once and do not follow later
    /// changes to the source struct.
    /// </summary>
    public class DeviceStatus
    {
        public HTN_STATUS   htn;
        public MWA_STATUS   retainer;
        public UInt16       strips;

        public DeviceStatus( CALLABEX_STATUS status )
        {
            htn = status.htn;
            retainer = status.retainer;
            strips = status.strips;
        }
    }
    [Serializable()]
    public class VtPulse
    {
        public Byte dT1;
        public Byte dT2;
        public double[] data1;
        public double[] data2;
        
        /// <summary>
        /// The array sizes come from len1 and len2, not from the lengths of the native data arrays,
        /// so each len must not exceed its array's length or the copy loop throws
        /// IndexOutOfRangeException.
        /// </summary>
        public VtPulse( VT_PULSE VtPulseStruct )
        {
            dT1 = VtPulseStruct.dT1;
            dT2 = VtPulseStruct.dT2;
            data1 = new double[VtPulseStruct.len1];
            data2 = new double[VtPulseStruct.len2];

            for (int i = 0; i < VtPulseStruct.len1; i++)
            {
                // Each raw sample is scaled by 0.4; for example a raw value of 25 becomes 10.0.
                data1[i] = (double)VtPulseStruct.data1[i] * 0.4;
            }

            for (int i = 0; i < VtPulseStruct.len2; i++)
            {
                // No cast is needed because multiplying by the double literal 0.4 already promotes
                // the raw value, so both loops scale the same way.
                data2[i] = VtPulseStruct.data2[i] * 0.4;
            }
        }
    }
    [Serializable()]
    public class VtParameter
    {
        public byte U3val;      /* 0..255 */
        public byte U4sval;     /* 0..255 */
        public byte U5val;      /* 0..255 */
        public byte U4hold;     /* 0..255 */
        public byte T2reg;      /* clockregister+1 */
        public UInt16 Q;        /* 0 .. 32767 */
        public byte er;         /* Pulse number (used as index in the Matlab array) */
        public byte letzterI;   /* Index of the maximum value (from the analysis of the measured peak) */
        public byte RL;         /* Resistance of the measurement path */
        public UInt16 T2max;    /* Highest T2 timer setting in 1/64µs */
        public byte clkreg;     /* 0..63 */
        public byte Ohmcal;
        public byte Imcal;
        public byte Iscal;
        public byte U3cal;
        public byte U5cal;
        public byte U4scal;
        public byte U4hcal;
        public byte Cap1cal;    /* Capacity of the load board Top Contact*/
        public byte Cap2cal;    /* Capacity of the load board Bottom Contact*/
        public byte ist1;       /* Electrode area Plate 1 */
        public byte ist2;       /* Electrode area Plate 2 */
        public byte dummy1;
        public byte dummy2;
        public byte dummy3;
        public byte T1delta;    /* Intervall zwischen Messung des Peaks und Datenerfassung */

        /// <summary>
        /// Every field is copied by name, so a field added to the native structure must also be
        /// added to the class and to this list.
        /// </summary>
        public VtParameter( VT_PARAMETER callabexParameter )
        {
            Cap1cal = callabexParameter.Cap1cal;
            Cap2cal = callabexParameter.Cap2cal;
            clkreg = callabexParameter.clkreg;
            dummy1 = callabexParameter.dummy1;
            dummy2 = callabexParameter.dummy2;
            dummy3 = callabexParameter.dummy3;
            T1delta = callabexParameter.T1delta;
            er = callabexParameter.er;
            Imcal = callabexParameter.Imcal;
            Iscal = callabexParameter.Iscal;
            ist1 = callabexParameter.ist1;
            ist2 = callabexParameter.ist2;
            letzterI = callabexParameter.letzterI;
            Ohmcal = callabexParameter.Ohmcal;
            Q = callabexParameter.Q;
            RL = callabexParameter.RL;
            T2max = callabexParameter.T2max;
            T2reg = callabexParameter.T2reg;
            U3cal = callabexParameter.U3cal;
            U3val = callabexParameter.U3val;
            U4hcal = callabexParameter.U4hcal;
            U4hold = callabexParameter.U4hold;
            U4scal = callabexParameter.U4scal;
            U4sval = callabexParameter.U4sval;
            U5cal = callabexParameter.U5cal;
            U5val = callabexParameter.U5val;
        }
    }
    [Serializable()]
    public class Result
    {
        /// <summary>
        /// Starts as true and is cleared only after MapErrorDdpPic returns without throwing. A
        /// mapping failure therefore leaves error true and puts the exception message in errorCode.
        /// </summary>
        public bool error = true;
        public uint     well;
        public byte     resultPIC;
        public byte     resultDSP;
        public uint     time;
        public bool     finished;
        public VtPulse pulse;
        public VtParameter parameter;
        public string errorCode;


        public Result( CALLABEX_RESULT callabexResult )
        {
            well = callabexResult.well;
            resultPIC = callabexResult.resultPIC;
            resultDSP = callabexResult.resultDSP;
            time = callabexResult.time;
            finished = callabexResult.finished;

            try
            {

                // Only whether this call throws matters here; any return value is discarded.
                RALRIRA.Utils.Functions.MapErrorDdpPic( resultDSP, resultPIC );
                error = false;
                errorCode = "OK";
            }
            catch (Exception ex)
            {
                errorCode = ex.Message;
            }
        }
        public Result( CALLABEX_RESULT callabexResult, VT_PARAMETER parameter, VT_PULSE pulse )
        {
            well = callabexResult.well;
            resultPIC = callabexResult.resultPIC;
            resultDSP = callabexResult.resultDSP;
            time = callabexResult.time;
            finished = callabexResult.finished;

            try
            {

                RALRIRA.Utils.Functions.MapErrorDdpPic( resultDSP, resultPIC );
                error = false;
                errorCode = "OK";
            }
            catch (Exception ex)
            {
                errorCode = ex.Message;
            }

            // pulse and parameter stay null when the validity flags are false, so readers must
            // check them for null before use.
            if ( callabexResult.vtPulseValid )
            {
                this.pulse = new VtPulse( pulse );
            }

            if ( callabexResult.vtParameterValid )
            {
                this.parameter = new VtParameter( parameter );
            }

        }

    }

    public class Device
    {
        public string       name;
        public string       htn_serial;
        public string       mwa_serial;
        public Capabilities capabilities;
        public byte         vt_enabled;
        public SW_VERSION   m16c;
        public SW_VERSION   c164;
        public SW_VERSION   pic;
        public SW_VERSION   dsp;
        public SW_VERSION   mwa;
        //RF Tags
        public byte[]       rf_addr;
        public uint         capabilities_old;


        /// <summary>
        /// capabilities is cast from the native value to the Capabilities type. rf_addr always gets
        /// exactly three bytes, so dev.rf_addr must hold at least three.
        /// </summary>
        public Device( CALLABEX_DEVICE dev )
        {
            c164 = dev.c164;
            capabilities = (Capabilities) dev.capabilities;
            dsp = dev.dsp;
            htn_serial = dev.htn_serial;
            m16c = dev.m16c;
            mwa = dev.mwa;
            mwa_serial = dev.mwa_serial;
            name = dev.name;
            pic = dev.pic;
            vt_enabled = dev.vt_enabled;
            //RF Tags
            rf_addr = new byte[3];
            for(int i = 0; i < rf_addr.Length; i++ )
                rf_addr[i] = dev.rf_addr[i];
        }
    }



}
