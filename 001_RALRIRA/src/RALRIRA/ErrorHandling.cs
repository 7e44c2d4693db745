using System;
using System.Collections;

namespace RALRIRA
{
	/// <summary>
	/// An operator's choice of the device errors that interrupt a run (developer profiles only,
	/// see ErrorManager.errorLimit).
	/// </summary>
	[Serializable()]
	public class ErrorHandling
	{
		public ArrayList errors;

		public ErrorHandling()
		{
			errors = new ArrayList();
			for(int id = 2; id <= 11; id++)
				errors.Add(new DevError(id, true));
		}
	}

	[Serializable()]
	public class DevError
	{
		public int errorID;
		public bool interrupError;

		public DevError(int errorID, bool interrupError)
		{
			this.errorID = errorID;
			this.interrupError = interrupError;
		}
	}
}
