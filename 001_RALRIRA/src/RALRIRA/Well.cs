/*
 * Builds a serializable Well from a LabelWell, and declares PlotParameters, a plain holder for two
 * byte values and two double arrays.
 */
using System;

namespace RALRIRA
{
	[Serializable]
	public class Well : AbstractWell
	{
		
		public Well(LabelWell labelWell)
		{
			defined = labelWell.Defined;
			
				// An undefined well copies only the flag; all other fields keep their defaults.
				if (defined == true)
				{
					cellAmount = labelWell.CellAmount;
					substrate = labelWell.Substrate;
					substrateAmount = labelWell.SubstrateAmount;
					programCode1 = labelWell.ProgramCode1;
					programCode2 = labelWell.ProgramCode2;
					cellTypeCode = labelWell.CellTypeCode;
					solution = labelWell.Solution;
					cellType = labelWell.CellType;
					ctcId = labelWell.CellTypeCodeId;
					program = labelWell.ProgramType;
				}
		}
	}
	
	public class PlotParameters
	{
		public PlotParameters()
		{
		}
		public byte dT1;
		public byte dT2;
		public double[] data1;
		public double[] data2;
	}
}
