/*
 * Stores a minimum, a maximum and a time resistance value, each paired with a flag that records
 * whether its Parsed setter has run. Callers can use the flag to tell an unset zero from a parsed
 * zero.
 */
using System;
using System.Xml.Serialization;


namespace RALRIRA.Storage
{
	[Serializable()]
	public class Resistance 
	{
		public Resistance()
		{
			
		}

		// Resistance
		private uint minR;
		private uint maxR;
		private uint time_R;
		/// <summary>
		/// The flags are excluded from runtime serialization, so a deserialized instance reports
		/// every value as unparsed.
		/// </summary>
		[NonSerialized()]
		private bool minRparsed = false;
		[NonSerialized()]
		private bool maxRparsed = false;
		[NonSerialized()]
		private bool time_Rparsed = false;

		
		public  uint MinR
		{
			get { return minR; }
		}
		public  uint MaxR
		{
			get { return maxR; }
		}
		public  uint Time_R
		{
			get { return time_R; }
		}
		public void ParsedMinR(uint _minR)
		{
			minRparsed = true;
			minR = _minR;
		}
		public void ParsedMaxR(uint _maxR)
		{
			maxRparsed = true;
			maxR = _maxR;
		}
		public void ParsedTime_R(uint _time_R)
		{
			time_Rparsed = true;
			time_R = _time_R;
		}
		public bool IsParsedMinR()
		{
			return minRparsed;
		}
		public bool IsParsedMaxR()
		{
			return maxRparsed;
		}
		public bool IsParsedTime_R()
		{
			return time_Rparsed;
		}
	}
}
