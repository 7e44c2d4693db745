/*
 * Holds a whole pulse-definition set: four ArrayLists of Pulse1, Pulse2, Solution and
 * cell-type-code entries, plus metadata strings and a Resistance. The name lookups scan their list
 * in order and return the first match, or null when nothing matches. Clone gives the copy new
 * lists that share the same element objects with the source.
 */
using System;
using System.Collections;
using RALRIRA.Storage;


namespace RALRIRA
{
	/// <summary>
	/// ProgramPulseDef stores a template
	/// </summary>
	[Serializable()]
	public class ProgramPulseDef
	{
		public ArrayList Program1pulse;
        public ArrayList Program2pulse;
        public ArrayList Solution;
        public ArrayList CellTypeCode;
		// resistance values
		private Resistance resistance;
		// Author:
		private string author;
		// Date of publication:
		private string date;
		// Version:
		private string version;
		// EA Compatible Version String:
		private string eAcompatible;
		// HTN Compatible Version String:
		private string hTNcompatible;
		// MWA Compatible Version String:
		private string mWAcompatible;

		public ProgramPulseDef() 
		{
			Program1pulse = new ArrayList();
			Program2pulse = new ArrayList();
            this.Solution = new ArrayList();
            this.CellTypeCode = new ArrayList();
			resistance = new Resistance();
		}



		/// <summary>
		/// Uses ordinal, case-sensitive string ==, so "P1" does not match "p1". foreach casts each
		/// item to Pulse1, so an element of any other type throws InvalidCastException.
		/// </summary>
		public Pulse1 Pulse1ByName(string name) 
		{
			foreach(Pulse1 entry in Program1pulse) 
			{
				if(entry.name==name) return entry;
			}
			return null;
		}

		/// <summary>
		/// Equals is called on each entry's name, so every Solution in the list must have a
		/// non-null name here. A default-constructed Solution has a null name.
		/// </summary>
		public Solution  SolutionByName(string name)
		{
			foreach(Solution entry in Solution) 
			{
				if(entry.name.Equals(name)) return entry;
			}
			return null;
		}

		public Pulse2 Pulse2ByName(string name) 
		{
			foreach(Pulse2 entry in Program2pulse) 
			{
				if(entry.name==name) return entry;
			}
			return null;
		}

		# region Properties
		public string Author 
		{
			get 
			{
				return author;
			}
			set 
			{
				author = value;
			}
		}

		public string Date 
		{
			get 
			{
				return date;
			}
			set 
			{
				date = value;
			}
		}

		public string Version 
		{
			get 
			{
				return version;
			}
			set 
			{
				version = value;
			}
		}

		public string EAcompatible
		{
			get 
			{
				return eAcompatible;
			}
			set 
			{
				eAcompatible = value;
			}
		}

		public string HTNcompatible
		{
			get 
			{
				return hTNcompatible;
			}
			set 
			{
				hTNcompatible = value;
			}
		}

		public string MWAcompatible
		{
			get 
			{
				return mWAcompatible;
			}
			set 
			{
				mWAcompatible = value;
			}
		}

		public Resistance Resistance
		{
			get 
			{
				return resistance;
			}
			set
			{
				resistance = value;
			}
		}
		#endregion

        /// <summary>
        /// ArrayList.Clone is shallow. Adding or removing items in the clone leaves the source
        /// unchanged, but editing a Pulse1, Pulse2, Solution or code object changes it in both.
        /// </summary>
        public ProgramPulseDef Clone()
        {
            ProgramPulseDef clone = new ProgramPulseDef();
            clone.Author = Author;
            clone.Date = Date;
            clone.EAcompatible = EAcompatible;
            clone.HTNcompatible = HTNcompatible;
            clone.MWAcompatible = MWAcompatible;
            clone.Version = Version;
            clone.CellTypeCode = (ArrayList)CellTypeCode.Clone();
			clone.Program1pulse = (ArrayList)Program1pulse.Clone();
			clone.Program2pulse = (ArrayList)Program2pulse.Clone();
            clone.Solution = (ArrayList)Solution.Clone();
            
			// The same Resistance object is shared, not copied, so changes made through either
			// instance show in both.
			clone.resistance = resistance;
			return clone;
        }
	}
}
