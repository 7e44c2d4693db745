
/*
 * Holds fixed limits for a set of pulse settings as static readonly fields: a minimum, a maximum
 * and, for most groups, a step and a number of decimal places. The class holds no instance state,
 * so the fields are read through the class name and its empty constructor is never needed.
 */
namespace RALRIRA
{
	/// <summary>
	/// Summary description for PulseDefConst.
	/// </summary>
	public class PulseDefConst
	{
		public PulseDefConst()
		{
		}

        public static readonly int U1MIN = 0;
        public static readonly int U1MAX = 200;
        public static readonly int U1_STEP = 5;
        public static readonly int U1_decimalPlaces = 0;

        public static readonly int T1MIN = 0;
        public static readonly int T1MAX = 8000;
        public static readonly int T1_STEP = 5;
        public static readonly int T1_decimalPlaces = 0;

        public static readonly int T1MAXMIN = 0;
        public static readonly int T1MAXMAX = 255;
        public static readonly int T1MAX_STEP = 10;
        public static readonly int T1MAX_decimalPlaces = 0;

        /// <summary>
        /// T1PAUSE and T2LIM have minimums above zero, 1 and 3, while every other group starts at
        /// 0.
        /// </summary>
        public static readonly int T1PAUSEMIN = 1;
        public static readonly int T1PAUSEMAX = 255;
        public static readonly int T1PAUSE_STEP = 10;
        public static readonly int T1PAUSE_decimalPlaces = 0;

        public static readonly int I2MIN = 0;
        public static readonly int I2MAX = 255;
        public static readonly int I2_STEP = 25;
        public static readonly int I2_decimalPlaces = 0;

        public static readonly int T2MIN = 0;
        public static readonly int T2MAX = 255;
        /// <summary>
        /// T2 is the only group with a fractional step, which matches its single decimal place.
        /// Values run 0.0, 0.5, 1.0 and so on, reaching 255 after 510 steps.
        /// </summary>
        public static readonly float T2_STEP = 0.5f;
        public static readonly int T2_decimalPlaces = 1;

        public static readonly int T2LIMMIN = 3;
        public static readonly int T2LIMMAX = 255;
        public static readonly int T2LIM_STEP = 2;
        public static readonly int T2LIM_decimalPlaces = 0;

        public static readonly int KMIN = 0;
        public static readonly int KMAX = 200;
        public static readonly int K_STEP = 2;
        public static readonly int K_decimalPlaces = 0;

        /// <summary>
        /// VOLUME has no decimal-places field. The OPTIONS, MINR, MAXR and TIME_R groups below have
        /// only bounds, with no step.
        /// </summary>
        public static readonly int VOLUMEMIN = 0;
        public static readonly int VOLUMEMAX = 50;
        public static readonly int VOLUME_STEP = 1;        

        /// <summary>
        /// 0x00 to 0xff is the full range of one byte, the same 0 to 255 span that several groups
        /// above use as their maximum.
        /// </summary>
        public static readonly int OPTIONS_MIN = 0x00;
        public static readonly int OPTIONS_MAX = 0xff;

        public static readonly int MINR_MIN = 0;
        public static readonly int MINR_MAX = 255;

        public static readonly int MAXR_MIN = 0;
        public static readonly int MAXR_MAX = 255;

        public static readonly int TIME_R_MIN = 0;
        public static readonly int TIME_R_MAX = 255;
	}
}
