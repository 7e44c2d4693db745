/*
 * Holds a program pulse definition plus a list of customized cell type codes, and looks up codes
 * and solution names by number or name. Each lookup scans its list linearly and returns null when
 * nothing matches.
 */
using System;
using System.Collections;
using RALRIRA;

namespace RALRIRA
{
	[Serializable]
	public class CtcPc
	{
		public ProgramPulseDef programPulseDef;
		public ArrayList CustomizedCellTypeCodeList;

		private string lastModified;

		// Constructor
		public CtcPc()
		{
			CustomizedCellTypeCodeList = new ArrayList();
			programPulseDef	= new ProgramPulseDef();	
		}

		public void UpdateProgramPulseDef(ProgramPulseDef newProgramPulseDef)
		{
			programPulseDef = newProgramPulseDef;
		}

		// Clone
		public CtcPc Clone()
		{
			CtcPc result = new CtcPc();
			result.programPulseDef = programPulseDef.Clone(); // Deep copy
			// ArrayList.Clone is shallow, so the copy gets its own list but shares the same
			// CustomizedCellTypeCode objects with the original.
			result.CustomizedCellTypeCodeList = (ArrayList)CustomizedCellTypeCodeList.Clone();
			return result;
		}

		// Utility functions
		public string GetCustomCtcName(int ctcId)
		{
			foreach (CustomizedCellTypeCode ctc in CustomizedCellTypeCodeList)
			{
				if (ctc.cTCNumber == ctcId)
					return ctc.cTCName;
			}
			return null;
		}
		public CellTypeCodeInterface GetCtc(string ctcName, int ctcId)
		{
			// An ID of -1 selects the built-in codes, matched by name only. Any other ID searches
			// the customized list, where both name and number must match.
			if (ctcId == -1)
			{
				foreach (CellTypeCode c in programPulseDef.CellTypeCode)
				{
					if (c.name.Equals(ctcName))
						return c;
				}
			}
			else
			{
				foreach (CustomizedCellTypeCode c in CustomizedCellTypeCodeList)
				{
					if (c.cTCName.Equals(ctcName) && c.cTCNumber == ctcId)
						return c;
				}
			}
			return null;
		}
		public string GetSolution(int solutionId)
		{
			foreach (Solution s in programPulseDef.Solution)
			{
				if (s.number == solutionId)
					return s.name;
			}
			return null;
		}
	}


}
