using System;

namespace RALRIRA
{
	[Serializable()]
    public class Pulse1
	{
		/// <summary>
		/// The Parsed flags are not serialized, so after loading they are always false regardless
		/// of their state when saved.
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
	

		public Pulse1() 
		{
			name = "";
			u1 = 0;
			t1 = 0;
			t1max = 0;
			// A new pulse starts with a pause of 10 and all other values zero.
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


		public Pulse2() 
		{
			name = "";
			i2 = 0f;
			t2 = 0f;
			// A new pulse starts with t2lim 6 and all other values zero.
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
	

		public Solution() 
		{
		}
	}
}
