/*
 * LabelWell holds the settings of one well in a plate grid: its fixed grid position, a selection
 * state, a cell type code, two program codes, a solution, the pulse parameters and its drawing
 * size, location and text. VerifyDeveloperSettings checks the codes against the definitions in a
 * CtcPc and quietly clears any that no longer match. VerifyUserSettings checks the same settings
 * but sends a mismatch through SetWellAsCorrupted, which clears them and keeps an error message.
 * ApplySettings copies settings from another well but leaves the target's position, size, location
 * and text alone.
 */
namespace RALRIRA
{
	using System;
	using System.Drawing;
	using System.ComponentModel;
	using System.Windows.Forms;


	/**This class store one parameter file well information.
	 */
	public class LabelWell : ICloneable
	{

		//for component
		private System.ComponentModel.Container components = null;

		/// <summary>
		/// Row and column hold the display labels, and rowNumber and columnNumber hold the grid
		/// indices. The constructor sets all four and they can only be read afterwards.
		/// </summary>
		private string row;
		private string column;
		private int rowNumber;
		private int columnNumber;
	
		/// <summary>
		/// ChangeSelected and ChangeCopy move this between normal and one other state, and
		/// ApplySettings always puts it back to normal.
		/// </summary>
		private LabelState state = LabelState.normal;

		private string text;

		private TypeOfProgram typeOfProgram = TypeOfProgram.standard_program;
		/// <summary>
		/// SetWellAsCorrupted clears defined. wasDefined only changes through its property, and
		/// ApplySettings does not copy it.
		/// </summary>
		private bool defined = false;
		private bool wasDefined = false;
		private string substrate = "";
		private string substrateAmount = "";
		private string cellAmount ="";
		private string solution = "";

		/// <summary>
		/// These public fields share storage with the ProgramCode1, ProgramCode2 and CellTypeCode
		/// properties, so a write through either path changes the same value.
		/// </summary>
		public string programCode1 = "";
		public string programCode2 = "";
		public string cellTypeCode = "";
		/// <summary>
		/// A value of -1 means the well has no custom code id, and both verify methods look up a
		/// custom name only when this is not -1.
		/// </summary>
		private int cellTypeCodeId = -1;
		private string cellType = "";

		/// <summary>
		/// VerifyDeveloperSettings compares these pulse values with the named Pulse1 and Pulse2
		/// definitions using exact float equality.
		/// </summary>
		private float u1;
		private float t1;
		private float t1Max;
		private float t1Pause;
		private float i2;
		private float t2;
		private float t2Lim;
		private float kValue;

		/// <summary>
		/// This stays null until SetWellAsCorrupted stores a message, and ApplySettings copies it
		/// across.
		/// </summary>
		private string errMsg = null;

		private Size size = new Size();
		private Point location = new Point();

		private float volume = 20;

		/**This is construktor for well visual representation.
		 * The 0,0 is left upper - A01, 7,11 is H12.
		 */
		public LabelWell(int rowN, int columnN, string row, string column)
		{
			InitializeComponent();

			rowNumber = rowN;
			columnNumber = columnN;
			this.row = row;
			this.column = column;
			volume = 20;
		}

		
		private void InitializeComponent() 
		{
			components = new System.ComponentModel.Container();
		}

		/**This method verifies developer settings of well
		 * Solution check first - if solution isn't found then it is set null and code and
		 * programms associated with this code are set null too.
		 * If cell type code is not found then it is sef null and code and programs ass.with this code are implicitly set null
		 */
		public void VerifyDeveloperSettings(CtcPc ctcPc)
		{

			// The later pulse checks rely on ctc and the two pulses, so any step that clears a
			// code also nulls ctc and the steps after it are skipped.
			CellTypeCodeInterface ctc = null;
			Pulse1 pulse1 = null;
			Pulse2 pulse2 = null;

			// A cell type code depends on its solution, so when the solution is unknown the code
			// and its id are cleared as well.
			if (solution != null && !solution.Equals(""))
			{
				if(null == ctcPc.programPulseDef.SolutionByName(solution))
				{
					solution = null;
					cellTypeCode = null;
					CellTypeCodeId = -1;
				}
			}
			

			// The display name of a custom code is refreshed from its id, and when the id no
			// longer resolves the code and id are dropped.
			if (CellTypeCodeId != -1 && cellTypeCode != null && !cellTypeCode.Equals(""))
			{
				string newName = ctcPc.GetCustomCtcName(CellTypeCodeId);

				if (newName != null)
					cellTypeCode = newName;
				else
				{
					cellTypeCode = null;
					CellTypeCodeId = -1;
				}
			}


			if (cellTypeCode != null && !cellTypeCode.Equals(""))
			{
				ctc = ctcPc.GetCtc(cellTypeCode, CellTypeCodeId);

				if (ctc == null)
				{
					cellTypeCode = null;
					CellTypeCodeId = -1;
				}


				// A missing solution maps to -1. For example, if ctc.SolutionId is 3 and the
				// solution is null, then -1 != 3 and the code, id and solution are all cleared.
				Solution solutionObject = ctcPc.programPulseDef.SolutionByName(solution);

				if (ctc != null && ctc.SolutionId != (solutionObject == null ? -1 : solutionObject.number))
				{
					ctc = null;
					cellTypeCode = null;
					CellTypeCodeId = -1;
					solution = null;
				}
			}

			// The pulse names come from the cell type code. A missing pulse clears its program
			// code and the cell type code.
			if (ctc != null)
			{
				pulse1 = ctcPc.programPulseDef.Pulse1ByName(ctc.Program1Pulse);
				pulse2 = ctcPc.programPulseDef.Pulse2ByName(ctc.Program2Pulse);

				if (pulse1 == null)
				{
					ProgramCode1 = null;
					this.CellTypeCode = null;
					ctc = null;
				}

				if (pulse2 == null)
				{
					ProgramCode2 = null;
					this.CellTypeCode = null;
					ctc = null;
				}
			}

			
			// If any pulse 2 value in the well differs from its definition, programCode2 and
			// cellTypeCode are cleared.
			if (pulse2 != null)
				if ( pulse2.i2 != I2 || pulse2.t2 != T2 || 
					 pulse2.t2lim != T2Lim || pulse2.k != KValue)
				{
					programCode2 = null;
					cellTypeCode = null;
					ctc = null;
				}


			// If any pulse 1 value differs, ProgramCode1, the cell type code and its id are
			// cleared.
			if (pulse1 != null)
				if (pulse1.t1 != T1 || pulse1.t1pause != T1Pause ||
					pulse1.t1max != T1Max || pulse1.u1 != U1 )
				{
					ProgramCode1 = null;
					cellTypeCode = null;
					cellTypeCodeId = -1;
					ctc = null;
				}
		}



		/**This method verifies well settings:
		 * The order is following - if code is not found then its value is set into empty string.
		 * if code is found then it is verified with codes defined in this code.
		 */
		public void VerifyUserSettings(CtcPc ctcPc)
		{
			// A well with all four settings empty is left untouched, with no error.
			if ((cellTypeCode != null && !cellTypeCode.Equals("")) ||
				(programCode1 != null && !programCode1.Equals("")) ||
				(programCode2 != null && !programCode2.Equals("")) ||
				(solution != null && !solution.Equals("")))
			{	
				// This is the same custom-name refresh as in VerifyDeveloperSettings, but a
				// failure marks the well corrupted and stops.
				if (CellTypeCodeId != -1 && cellTypeCode != null && !cellTypeCode.Equals(""))
				{
					
					string newName = ctcPc.GetCustomCtcName(CellTypeCodeId);

					if ( newName != null)
						cellTypeCode = newName;
					else
					{
						SetWellAsCorrupted("Custom cell type code " + cellTypeCode + " not found.");
						return;
					}
				}

				if (cellTypeCode != null && !cellTypeCode.Equals(""))
				{
					CellTypeCodeInterface ctc = ctcPc.GetCtc(cellTypeCode, CellTypeCodeId);

					if ( ctc == null)
					{
						SetWellAsCorrupted("Cell type code " + cellTypeCode + " not found.");
						return;

					}


					// The comparison uses string Equals, so a null program code in the well never
					// matches a named pulse.
					if ( !(ctc.Program1Pulse).Equals(ProgramCode1) )
					{
						SetWellAsCorrupted("Cell type code " + ctc.ToString() + " doesn't contain specified program code1- "+programCode1);
						return;
					}

					if ( !(ctc.Program2Pulse).Equals(ProgramCode2) )
					{
						SetWellAsCorrupted("Cell type code " + ctc.ToString() + " doesn't contain specified program code2- " + programCode2);
						return;
					}

					// A SolutionId of -1 means the code carries no solution, so the well's
					// solution is not checked. Otherwise the id must resolve to a name, and that
					// solution's name must equal the well's solution.
					if ( ! (ctc.SolutionId == -1) )
					{
						if ( ctcPc.GetSolution(ctc.SolutionId) == null)
						{
							SetWellAsCorrupted("Solution not found.");
							return;							
						}

					
						Solution sol = ctcPc.programPulseDef.SolutionByName(ctcPc.GetSolution(ctc.SolutionId));

						if (!sol.name.Equals(solution))
						{
							SetWellAsCorrupted("Solution not found.");
						}
						else
						{
							//everyithing is fine.
						}
					
					}
					else
					{
						//everything is fine
						//because cell type code doesn't contain solution.
					}
				}
				else		
				{
					// Without a cell type code, the named program codes and solution are
					// checked against the definitions on their own.
					Pulse1 pu1 = ctcPc.programPulseDef.Pulse1ByName(ProgramCode1);

					// A failed lookup counts as an error only when a program code was actually
					// given.
					if (pu1 == null && programCode1 != null && !programCode1.Equals(""))
					{
						SetWellAsCorrupted("Program code1 not found - "+ProgramCode1);
						return;
					}

					Pulse2 pu2 = ctcPc.programPulseDef.Pulse2ByName(ProgramCode2);

					if ( pu2 == null && programCode2 != null && !programCode2.Equals(""))
					{
						SetWellAsCorrupted("Program code2 not found - "+ProgramCode2);
						return;
					}


					if (solution != null && !solution.Equals(""))
					{
						if (null == ctcPc.programPulseDef.SolutionByName(solution))
						{
							SetWellAsCorrupted("Specified solution not found.");
						}
						else
						{
							//every thing is fine
						}
					}
					else
					{
						//everything is fine
						//because solution is not meanuontion
					}
						

				}
			
			}
		
		}

		/// <summary>
		/// The message is built before the settings are cleared, because it lists their old values.
		/// A null setting is not equal to "", so its line is still added with an empty value. For
		/// example, a cell type code "X" with the other settings empty adds only "\nCell type code
		/// - X". The settings are then reset to "", Defined becomes false and Text becomes "!".
		/// </summary>
		private void SetWellAsCorrupted(string message)
		{
			message +="\nIt should contain the following settings: ";
			if (this.CellTypeCode != "")
				message += "\nCell type code - " + cellTypeCode;
			if (ProgramCode1 != "")
				message += "\nProgram Code1 - " + ProgramCode1;
			if (ProgramCode2 != "")
				message += "\nProgram Code2 - " + ProgramCode2;
			if (this.Solution != "")
				message += "\nSolution - " + this.Solution;


			this.CellTypeCode = "";
			ProgramCode1 = "";
			ProgramCode2 = "";
			this.Solution = "";
			Defined = false;

			Text = "!";
			errMsg = message;
			
		}

		/**Set The well select state. If pressed then changed back
		 * If normal state then change back. And if normal then pressed.
		 */
		public void ChangeSelected()
		{
			// Only normal and selected swap here, so a well in the copy state stays as it is.
			if (state == LabelState.selected)
				state = LabelState.normal;
			else if(state == LabelState.normal)
				state = LabelState.selected;
		}

		/**
		 * return true if state is pressed
		 */
		public bool IsSelected()
		{
			if (state == LabelState.selected)
				return true;
			else
				return false;
		}

		/**Set The well select state. If pressed then changed back
		 * If normal state then change back. And if normal then pressed.
		 */
		public void ChangeCopy()
		{
			// Only normal and copy swap here, so a selected well stays as it is.
			if (state == LabelState.copy)
				state = LabelState.normal;
			else if(state == LabelState.normal)
				state = LabelState.copy;
		}



		/// <summary>
		/// The setter assigns any state directly and skips the toggle rules of ChangeSelected and
		/// ChangeCopy.
		/// </summary>
		public LabelState State
		{
			get{return state;}
			set{state = value;}
		}

		public TypeOfProgram ProgramType
		{
			get	{return typeOfProgram;}
			set	{typeOfProgram = value;}
		}

		public bool Defined
		{
			get {return defined;}
			set{defined = value;}
		}

		public bool WasDefined
		{
			get	{return wasDefined;}
			set	{wasDefined = value;}
		}

		public string Row
		{
			get{return row;}
		}

		public string Column
		{
			get{return column;}
		}

		public int RowNumber
		{
			get {return rowNumber;}
		}

		public int ColumnNumber
		{
			get {return columnNumber;}
		}


		public string Substrate
		{
			get	{return substrate;}
			set	{substrate = value;}
		}

		public string SubstrateAmount
		{
			get {return substrateAmount;}
			set{substrateAmount = value;}
		}

		public string CellAmount
		{
			get {return cellAmount;}
			set{cellAmount = value;}
		}

		public string Solution
		{
			get {return solution;}
			set{solution = value;}
		}

		public string ProgramCode1
		{
			get{return programCode1;}
			set{programCode1 = value;}
		}

		public string ProgramCode2
		{
			get{return programCode2;}
			set{programCode2 = value;}
		}

		public string CellTypeCode
		{
			get{return cellTypeCode;}
			set{cellTypeCode = value;}
		}

		public int CellTypeCodeId
		{
			get{return cellTypeCodeId;}
			set{cellTypeCodeId = value;}
		}

		public string CellType
		{
			get {return cellType;}
			set {cellType = value;}
		}


		public float U1
		{
			get {return u1;}
			set	{u1 = value;}
		}

		public float T1
		{
			get	{return t1;}
			set	{t1 = value;}
		}

		public float T1Max
		{
			get	{return t1Max;}
			set	{t1Max = value;}
		}

		public float T1Pause
		{
			get	{return t1Pause;}
			set	{t1Pause = value;}
		}

		public float I2
		{
			get	{return i2;}
			set	{i2 = value;}
		}

		public float T2
		{
			get	{return t2;}
			set	{t2 = value;}
		}

		public float T2Lim
		{
			get	{return t2Lim;}
			set	{t2Lim = value;}
		}

		public float KValue
		{
			get	{return kValue;}
			set	{kValue = value;}
		}


		public float Volume
		{
			get	{return volume;}
			set	{volume = value;}
		}

		public string ErrMsg
		{
			get	{return errMsg;}
			set	{errMsg = value;}
		}


		public System.Drawing.Size Size
		{
			get	{return size;}
			set	{size = value;}
		}

		public Point Location
		{
			get	{return location;}
			set	{location = value;}
		}

		public string Text
		{
			get	{return text;}
			set	{text = value;}
		}

		/// <summary>
		/// MemberwiseClone makes a shallow copy. Size and Point are structs, so they are copied by
		/// value, while the components container reference is shared with the original.
		/// </summary>
		public Object Clone()
		{
			LabelWell lab = (LabelWell) MemberwiseClone();
			return lab;
		}

		/// <summary>
		/// The grid position, size, location, text and wasDefined of this well are kept, and only
		/// the experiment settings come from labelWell.
		/// </summary>
		public void ApplySettings(LabelWell labelWell)
		{
			this.cellAmount =			labelWell.CellAmount;
			this.cellType =				labelWell.CellType;
			this.cellTypeCode =			labelWell.cellTypeCode;
			this.cellTypeCodeId =		labelWell.CellTypeCodeId;
			this.defined =				labelWell.Defined;
			this.errMsg =				labelWell.errMsg;
			this.i2 =					labelWell.i2;
			this.kValue =				labelWell.kValue;
			this.programCode1 =			labelWell.programCode1;
			this.programCode2 =			labelWell.programCode2;
			this.solution =				labelWell.solution;
			// The state is not copied, so a well that receives settings always ends up in the
			// normal state.
			this.state =				LabelState.normal;
			this.substrate =			labelWell.substrate;
			this.substrateAmount =		labelWell.substrateAmount;
			this.ProgramType =			labelWell.ProgramType;
			this.t1 =					labelWell.t1;
			this.t1Max =				labelWell.t1Max;
			this.t1Pause =				labelWell.t1Pause;
			this.t2 =					labelWell.t2;
			this.t2Lim =				labelWell.t2Lim;
			this.u1 =					labelWell.u1;
			this.volume =				labelWell.volume;
		}
	}
}
