/*
 * Serializable data classes that hold a pulse definition: program-1 pulses, program-2 pulses,
 * solutions and cell-type codes. Each value field has an internal, non-serialized "Parsed" flag
 * beside it. Standard and customized cell-type codes both implement CellTypeCodeInterface. The
 * standard code answers from its own fields. The customized code answers through the Pulse1,
 * Pulse2 and Solution objects it holds.
 */
using System;

namespace RALRIRA
{
	[Serializable()]
    public class Pulse1
	{
		/// <summary>
		/// These flags are marked NonSerialized, so after binary deserialization they are back to
		/// false and only the values themselves survive.
		/// </summary>
		[NonSerialized()]
		internal bool nameParsed = false; 
		public string name;
		[NonSerialized()]
		internal bool u1Parsed = false; 
		public int u1;
		[NonSerialized()]
		internal bool t1Parsed = false; 
		public int t1;
		[NonSerialized()]
		internal bool t1maxParsed = false; 
		public int t1max;
		[NonSerialized()]
		internal bool t1pauseParsed = false; 
		public int t1pause;
        [NonSerialized()]
        internal bool resistorParsed = false;
        public int resistor;

		public override string ToString() { return name; }
	

		/// <summary>
		/// Defaults: every number is zero except t1pause, which is 10, and name is an empty string,
		/// so ToString on a fresh instance never returns null.
		/// </summary>
		public Pulse1() 
		{
			name = "";
			u1 = 0;
			t1 = 0;
			t1max = 0;
			t1pause = 10;
            resistor = 0;
		}

	}

	[Serializable()]
    public class Pulse2
	{
		[NonSerialized()]
		internal bool nameParsed = false; 
		public string name;
		[NonSerialized()]
		internal bool i2Parsed = false; 
		public float i2;
		[NonSerialized()]
		internal bool t2Parsed = false; 
		public float t2;
		[NonSerialized()]
		internal bool t2limParsed = false; 
		public int t2lim;
		[NonSerialized()]
		internal bool kParsed = false; 
		public int k;
        [NonSerialized()]
        internal bool volumeParsed = false;
        public int volume;
		
		public override string ToString() { return name; }


		/// <summary>
		/// Defaults: t2lim is 6 and everything else is zero or empty.
		/// </summary>
		public Pulse2() 
		{
			name = "";
			i2 = 0f;
			t2 = 0f;
			t2lim = 6;
			k = 0;
            volume = 0;
		}

	}

	[Serializable()]
    public class Solution
	{
		[NonSerialized()]
		internal bool numberParsed = false; 
		public int number;
		[NonSerialized()]
		internal bool nameParsed = false; 
		public string name;

		public override string ToString() { return name; }
	

		/// <summary>
		/// name is left null here, so ToString returns null until a name is set.
		/// </summary>
		public Solution() 
		{
		}
	}

	/// <summary>
	/// A standard cell-type code, read from section !CellTypeCode of a pulse-definition file.
	/// </summary>
	[Serializable()]
	public class CellTypeCode : CellTypeCodeInterface
	{
		[NonSerialized()]
		internal bool nameParsed = false;
		public string name;
		[NonSerialized()]
		internal bool program1pulseParsed = false;
		public string program1pulse;
		[NonSerialized()]
		internal bool program2pulseParsed = false;
		public string program2pulse;
		[NonSerialized()]
		internal bool solutionNumberParsed = false;
		public int solutionNumber;
		[NonSerialized()]
		internal bool resistorParsed = false;
		public int resistor;
		[NonSerialized()]
		internal bool volumeParsed = false;
		public int volume;
		[NonSerialized()]
		internal bool optionsParsed = false;
		public int options;

		public override string ToString() { return name; }

		public bool IsCustomCtc() { return false; }
		public string Program1Pulse { get { return program1pulse; } }
		public string Program2Pulse { get { return program2pulse; } }
		public int SolutionId { get { return solutionNumber; } }
		public int Volume { get { return volume; } }
		// standard codes have no custom number
		public int CtcId { get { return -1; } }
	}

	/// <summary>
	/// A cell-type code that a user puts together from pulse 1, pulse 2 and a solution; private to
	/// its creator unless available for all.
	/// </summary>
	[Serializable()]
	public class CustomizedCellTypeCode : CellTypeCodeInterface
	{
		public int cTCNumber;
		public string cTCName;
		public string cTCComment;
		public bool cTCAvailableForAll;
		public string cTCCreatedby;
		public string cTCDate;
		public Pulse1 pulse1;
		public Pulse2 pulse2;
		public Solution sol;

		public override string ToString() { return cTCName; }

		public bool IsCustomCtc() { return true; }
		/// <summary>
		/// These getters dereference pulse1, pulse2 and sol, so all three must be set first or they
		/// throw NullReferenceException.
		/// </summary>
		public string Program1Pulse { get { return pulse1.name; } }
		public string Program2Pulse { get { return pulse2.name; } }
		public int SolutionId { get { return sol.number; } }
		/// <summary>
		/// The volume comes from the program-2 pulse, since the customized code has no volume field
		/// of its own.
		/// </summary>
		public int Volume { get { return pulse2.volume; } }
		public int CtcId { get { return cTCNumber; } }
	}
}
