/*
 * Holds a success flag with a major and a minor version number, all fixed once by the constructor.
 */
using System;

namespace RALRIRA.Storage{
	/// <summary>
	/// Read only version container
	/// </summary>
	public class DllVersion
	{
		public readonly UInt32 major;
		public readonly UInt32 minor;
		public readonly bool result;
		public DllVersion(bool res, UInt32 maj, UInt32 min)
		{
			this.result = res;
			this.major = maj;
			this.minor = min;
		}
	}
}
