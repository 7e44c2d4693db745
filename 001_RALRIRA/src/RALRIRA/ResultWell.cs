using System;

namespace RALRIRA
{
	/// <summary>
	/// One well of a result file: the well's definition, its pulse settings in engineering units
	/// (as DevWell) and in device units (Physical*, sent by DllLayer.SetPulseParameter), and the
	/// device's result once it is known.
	/// </summary>
	[Serializable]
	public class ResultWell : AbstractWell
	{
		private float u1;
		private float t1;
		private float t1Max;
		private float t1Pause;
		private float i2;
		private float t2;
		private float t2Lim;
		private float kValue;
		// resistance measurement of the program (Pulse1.resistor); 0 means none
		private int measure;
		private DllInterface.Result result = null;
		private bool resultDownloaded = false;

		/// <summary>
		/// The pulse settings come from the well's program codes in the pulse definitions, the
		/// volume from its cell type code.
		/// </summary>
		public ResultWell(Well well, CtcPc ctcPc)
		{
			CopyDefinition(well);
			Pulse1 p1 = FindPulse1(ctcPc, programCode1);
			Pulse2 p2 = FindPulse2(ctcPc, programCode2);
			if (p1 != null)
			{
				u1 = p1.u1;
				t1 = p1.t1;
				t1Max = p1.t1max;
				t1Pause = p1.t1pause;
				measure = p1.resistor;
			}
			if (p2 != null)
			{
				i2 = p2.i2;
				t2 = p2.t2;
				t2Lim = p2.t2lim;
				kValue = p2.k;
				volume = p2.volume;
			}
			CellTypeCodeInterface ctc = ctcPc.GetCtc(cellTypeCode, ctcId);
			if (ctc != null)
				volume = ctc.Volume;
		}

		/// <summary>
		/// A developer's well carries its pulse settings itself.
		/// </summary>
		public ResultWell(DevWell well, CtcPc ctcPc)
		{
			CopyDefinition(well);
			u1 = well.U1;
			t1 = well.T1;
			t1Max = well.T1Max;
			t1Pause = well.T1Pause;
			i2 = well.I2;
			t2 = well.T2;
			t2Lim = well.T2Lim;
			kValue = well.KValue;
			volume = well.getVolume();
			Pulse1 p1 = FindPulse1(ctcPc, programCode1);
			if (p1 != null)
				measure = p1.resistor;
		}

		/// <summary>
		/// Copies the definition and settings, not the result: the copy belongs to a new run.
		/// </summary>
		public ResultWell(ResultWell other)
		{
			CopyDefinition(other);
			u1 = other.u1;
			t1 = other.t1;
			t1Max = other.t1Max;
			t1Pause = other.t1Pause;
			i2 = other.i2;
			t2 = other.t2;
			t2Lim = other.t2Lim;
			kValue = other.kValue;
			volume = other.volume;
			measure = other.measure;
		}

		private void CopyDefinition(AbstractWell well)
		{
			defined = well.Defined;
			cellAmount = well.CellAmount;
			substrate = well.Substrate;
			substrateAmount = well.SubstrateAmount;
			programCode1 = well.ProgramCode1;
			programCode2 = well.ProgramCode2;
			cellTypeCode = well.CellTypeCode;
			cellType = well.CellType;
			solution = well.Solution;
			ctcId = well.CtcId;
			program = well.Program;
		}

		private static Pulse1 FindPulse1(CtcPc ctcPc, string name)
		{
			foreach (Pulse1 p in ctcPc.programPulseDef.Program1pulse)
				if (p.name == name)
					return p;
			return null;
		}

		private static Pulse2 FindPulse2(CtcPc ctcPc, string name)
		{
			foreach (Pulse2 p in ctcPc.programPulseDef.Program2pulse)
				if (p.name == name)
					return p;
			return null;
		}

		public void UpdateResult(DllInterface.Result result, bool downloaded)
		{
			this.result = result;
			resultDownloaded = downloaded;
		}

		public int getMeasure()
		{
			return measure;
		}

		public DllInterface.Result Result { get { return result; } }
		public bool ResultDownloaded { get { return resultDownloaded; } }
		public uint Time { get { return result.time; } }
		public int Volume { get { return volume; } }

		public float U1 { get { return u1; } }
		public float T1 { get { return t1; } }
		public float T1Max { get { return t1Max; } }
		public float T1Pause { get { return t1Pause; } }
		public float I2 { get { return i2; } }
		public float T2 { get { return t2; } }
		public float T2Lim { get { return t2Lim; } }
		public float KValue { get { return kValue; } }

		// Device units are the engineering values divided by the editor steps of PulseDefConst.
		public byte PhysicalU1 { get { return (byte)Math.Round(u1 / PulseDefConst.U1_STEP); } }
		public ushort PhysicalT1 { get { return (ushort)Math.Round(t1 / PulseDefConst.T1_STEP); } }
		public byte PhysicalT1Max { get { return (byte)Math.Round(t1Max / PulseDefConst.T1MAX_STEP); } }
		public byte PhysicalT1Pause { get { return (byte)Math.Round(t1Pause / PulseDefConst.T1PAUSE_STEP); } }
		public byte PhysicalI2 { get { return (byte)Math.Round(i2 / PulseDefConst.I2_STEP); } }
		public byte PhysicalT2 { get { return (byte)Math.Round(t2 / PulseDefConst.T2_STEP); } }
		public byte PhysicalT2Lim { get { return (byte)Math.Round(t2Lim / PulseDefConst.T2LIM_STEP); } }
		public byte PhysicalKValue { get { return (byte)Math.Round(kValue / PulseDefConst.K_STEP); } }
		public byte PhysicalMeasure { get { return (byte)measure; } }
	}
}
