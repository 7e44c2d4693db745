using System;
using System.Runtime.Serialization.Formatters.Binary;

namespace RALRIRA
{
    /// <summary>
    /// Signals that an undefined value was requested.
    /// </summary>
    public class UndefinedValueException : Exception
    {
        /// <summary>
        /// The message is handed straight to Exception, so it is what a catch block will show.
        /// </summary>
        public UndefinedValueException(string message) : base(message)
        {
        }
    }

    /// <summary>
    /// Settings which describe how to save a data file
    /// </summary>
    [Serializable]
    public class FileSettings: ICloneable
    {
        #region FieldMembers
        /// <summary>
        /// Volume to ouput when the run was not interrupted and there was an
        /// error.
        /// </summary>
        public byte runInterrErrVolume;
        /// <summary>
        /// Volume to output when the run is not interrupted, and there
        /// is no error.
        /// </summary>
        public byte runNonInterrErrVolume;
        /// <summary>
        /// Volume to output once the experiment completes.
        /// </summary>
        public byte experCompletedVolume;    
        #endregion
        #region Methods
        /// <summary>
        /// Create a settings object with all output volumes set to zero.
        /// </summary>
        /// <param name="settings">Program settings; not used.</param>
        public FileSettings(Sett settings) {
            // All three volumes start at zero whatever the settings are, so a caller that wants
            // other values has to set them afterwards.
            runInterrErrVolume = 0;
            runNonInterrErrVolume = 0;
            experCompletedVolume = 0;
        }
 
        /// <summary>
        /// Allow the class to be cloned.
        /// </summary>
        public object Clone()
        {
            // MemberwiseClone is enough here because every field is a byte value type, so the copy
            // shares no state with the original.
            return this.MemberwiseClone();
        }

        #endregion
    }

    /// <summary>
    /// An abstract class that represents information for one well.
    /// This includes its program and information which the user may
    /// choose to put in corresponding code for that well.
    /// </summary>
    [Serializable]
    abstract public class AbstractWell
    {
        #region FieldMember
        // The amount of cells in the well.
        protected string cellAmount = "";
        // The substance in the cell.
        protected string substrate = "";
        // The amount of this substrate.
        protected string substrateAmount = "";
        // An optional program code which can be up to four letters.
        protected string programCode1 = "";
        // A second code that can be up to four letters.
        protected string programCode2 = "";
        // A code which describes the cell type and originates from the input file.
        protected string cellTypeCode = "";
        // The description of the cell type which originates from the input file.
        protected string cellType = "";
        // The volume the well holds.
        protected int volume;
        // The solution used to dilute the program.
        protected string solution = "";
        // The cell type code id.
        protected int ctcId = -1;
        // Tells whether this well is defined or not
        protected bool defined = false;
        /// <summary>
        /// A new well starts as a standard program until a label overrides it.
        /// </summary>
        protected TypeOfProgram program = TypeOfProgram.standard_program;
        #endregion
		#region Properties
        /// <summary>
        /// Gets and sets the program type.
        /// </summary>
        public TypeOfProgram Program
        {
            get { return program; }
            set { program = value; }
        }
		
		/// <summary>
        /// Gets and sets whether this well is defined.
        /// </summary>
        public bool Defined
        {
            get { return defined; }
            set { defined = value; }
        }

        /// <summary>
        /// Gets and sets the substrate.
        /// </summary>
        public string Substrate
        {
            get { return substrate; }
            set { substrate = value; }
        }

        /// <summary>
        /// Gets and sets the substrate amount.
        /// </summary>
        public string SubstrateAmount
        {
            get { return substrateAmount; }
            set { substrateAmount = value; }
        }

        /// <summary>
        /// Gets and sets the cell amount.
        /// </summary>
        public string CellAmount
        {
            get { return cellAmount; }
            set { cellAmount = value; }
        }
 
        /// <summary>
        /// Gets and sets the solution used with the program.
        /// </summary>
        public string Solution
        {
            get { return solution; }
            set { solution = value; }
        }

        /// <summary>
        /// Gets and sets the program code.
        /// </summary>
        public string ProgramCode1
        {
            get { return programCode1; }
            set { programCode1 = value; }
        }

        /// <summary>
        /// Gets and sets the second program code.
        /// </summary>
        public string ProgramCode2
        {
            get { return programCode2; }
            set { programCode2 = value; }
        }

        /// <summary>
        /// Gets and sets the cell type code.
        /// </summary>
        public string CellTypeCode
        {
            get { return cellTypeCode; }
            set { cellTypeCode = value; }
        }

        /// <summary>
        /// Gets and sets the cell type.
        /// </summary>
        public string CellType
        {
            get { return cellType; }
            set { cellType = value; }
        }

        
        /// <summary>
        /// Gets and sets the cell type code id.
        /// </summary>
        public int CtcId
        {
            get { return ctcId; }
            set { ctcId = value; }
        } 
        #endregion
    }
  
    /// <summary>
    /// Data for a specific device well that informs its status and readings.
    /// </summary>
    [Serializable]
    public class DevWell:AbstractWell
    {
        #region FieldMembers
         /// <summary>
        /// In volts, U1.
        /// </summary>
        private float u1;
        /// <summary>
        /// In microseconds, T1.
        /// </summary>
        private float  t1;
        /// <summary>
        /// In microseconds, T1 max.
        /// </summary>
        private float  t1Max;
        /// <summary>
        /// In milliseconds, T1 pause.
        /// </summary>
        private float t1Pause;
        /// <summary>
        /// In amps, I2.
        /// </summary>
        private float i2;
        /// <summary>
        /// In millisecond, T2.
        /// </summary>
        private float t2;
        /// <summary>
        /// In milliseconds, T2 lim.
        /// </summary>
        private float t2Lim;
        /// <summary>
        /// K factor, this ia a calcuted value that has no units.
        /// </summary>
        private float  kValue;      
        #endregion
        #region Methods
        /// <summary>
        /// Fill in data from the label information.
        /// </summary>
        /// <param name="labelWell">Well filled with Label information such as program</param>
		public DevWell(LabelWell labelWell)
        {
            // Copy existing data to this one.
            defined = labelWell.Defined;
            // An undefined label leaves every other field at its default: empty strings, a CtcId
            // of -1, the standard program and zero pulse values. Consumers therefore need to check
            // Defined before trusting the data.
            if (defined)
            {
                cellAmount = labelWell.CellAmount;
                substrate = labelWell.Substrate;
                substrateAmount = labelWell.SubstrateAmount;
                programCode1 = labelWell.ProgramCode1;
                programCode2 = labelWell.ProgramCode2;
                cellTypeCode = labelWell.CellTypeCode;
                solution = labelWell.Solution;
                cellType = labelWell.CellType;
                // This goes through the property rather than the field, but the setter only
                // assigns, so the effect is the same.
                Program = labelWell.ProgramType;
                // The cell type code id comes from the label, so -1 stays only for undefined
                // wells.
                ctcId = labelWell.CellTypeCodeId;
                u1 = labelWell.U1;
                t1 = labelWell.T1;
                t1Max = labelWell.T1Max;
                t1Pause = labelWell.T1Pause;
                i2 = labelWell.I2;
                t2 = labelWell.T2;
                t2Lim = labelWell.T2Lim;
                kValue = labelWell.KValue;
                // The cast to int truncates any fraction and does not round. For example, a label
                // volume of 99.7 is stored as 99.
                volume = (int)labelWell.Volume;
            }
        }

        /// <summary>
        /// Get the well volume.
        /// </summary>
        /// <returns> the well volume. </returns>
        public int getVolume()
        {
            // This is the only public read of volume, and it has no setter, so after construction
            // the value can only change inside the class hierarchy.
            return volume;
        } 
        #endregion
		#region Properties
        /// <summary>
        /// Gets and sets U1 for this well.
        /// </summary>
        public float U1
        {
            get { return u1; }
            set { u1 = value;}
        }

         /// <summary>
        /// Gets and sets T1 for this well.
        /// </summary>
        public float T1
        {
            get { return t1; }
            set { t1 = value;}
        }

        /// <summary>
        /// Gets and sets T1 max for this well.
        /// </summary>
        public float T1Max
        {
            get { return t1Max; }
           set { t1Max = value;}
        }

        /// <summary>
        /// Gets and sets T1 pause for this well.
        /// </summary>
        public float T1Pause
        {
            get { return t1Pause; }
           set { t1Pause = value;}
        }
        /// <summary>
        /// Gets and sets I2 for this well.
        /// </summary>
        public float I2
        {
            get { return i2; }
            set { i2 = value; }
        }

        /// <summary>
        /// Gets and sets T2 for this well.
        /// </summary>
        public float T2
        {
            get { return t2; }
           set { t2 = value;}
        }
        /// <summary>
        /// Gets and sets T2 lim for this well.
        /// </summary>
        public float T2Lim
        {
            get { return t2Lim; }
           set { t2Lim = value; }
        }
        /// <summary>
        /// Gets and sets K value for this well.
        /// </summary>
        public float KValue
        {
            get { return kValue; }
            set { kValue = value; }
        } 
        #endregion
    }
}
