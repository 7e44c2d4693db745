using System;
using System.Windows.Forms;
using System.Runtime.Serialization.Formatters.Binary;

namespace emu
{
	/// <summary>
	/// The Serializable attribute lets BinaryFormatter write every field, including the private row
	/// and column.
	/// </summary>
	[Serializable]public class Well
	{	
		private string row;
		private string column;

		public bool definedParam = false;
		public bool definedResult = false;

		public bool processed = false;
		public bool processedCurrent = false;

		public LabelState state = LabelState.normal;

		public byte u1;
		/// <summary>
		/// t1 is the only 16-bit field, and every other numeric field is a byte from 0 to 255.
		/// </summary>
		public ushort t1;
		public byte t1max;
		public byte t1pause;
		public byte i2;
		public byte t2;
		public byte t2lim;
		public byte kValue;
		public byte measure;

		public byte picResult;
		public byte dspResult;
		public byte u3val;
		public byte u4sval;
		public byte u5val;
		public byte u4hold;
		public byte t2reg;
		public byte q;
		public byte er;
		public byte letzterI;
		public byte rl;
		public byte t2max;
		public byte clkreg;

		public byte ohmcal;
		public byte imcal;
		public byte iscal;
		public byte u3cal;
		public byte u5cal;
		public byte u4scal;
		public byte u4hcal;
		public byte cap1cal;			
		public byte cap2cal;
		public byte ist1;
		public byte ist2;
		public byte samplFreq1;
		public byte samplFreq2;

		public Well(string row, string column)
		{		
			this.row=row;
			this.column=column;
		}

		/// <summary>
		/// Only row and column are carried over, so every flag, the state and all byte fields come
		/// back with their default values.
		/// </summary>
		public Well Clone()
		{
			Well w = new Well(row, column);
			return w;
		}



	}

}
