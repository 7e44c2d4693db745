/*
 * Counts consecutive occurrences of error IDs 2 to 11 and decides, by operator profile, when a run
 * of errors must interrupt work. Each increase method bumps one counter and zeroes all the others,
 * so a counter only holds the length of an unbroken run of the same error, and a different error
 * restarts the count. Callers increment the matching counter as an error arrives and then ask
 * errorLimit whether to stop; clearErrors resets every counter.
 */
using RALRIRA.Utils;


namespace RALRIRA
{
	public class ErrorManager
	{
		private OperatorProfile op;
		/// <summary>
		/// Threshold used only in the user and administrator branch of errorLimit. Because it is
		/// public and static, a change applies to every instance.
		/// </summary>
		public static int MAX_ERRORS=15;
		public int err2Occurances=0;
		public  int err3Occurances=0;
		public  int err4Occurances=0;
		public  int err5Occurances=0;
		public  int err6Occurances=0;
		public  int err7Occurances=0;
		public  int err8Occurances=0;
		public  int err9Occurances=0;
		public  int err10Occurances=0;
		public  int err11Occurances=0;

		public ErrorManager(OperatorProfile op)
		{
			this.op=op;
		}
		/// <summary>
		/// After this call every run of errors is counted again from zero.
		/// </summary>
		public void clearErrors()
		{
			err2Occurances=0;
			err3Occurances=0;
			err4Occurances=0;
			err5Occurances=0;
			err6Occurances=0;
			err7Occurances=0;
			err8Occurances=0;
			err9Occurances=0;
			err10Occurances=0;
			err11Occurances = 0;
		}
		/// <summary>
		/// Example: three increaseErr2 calls followed by one increaseErr3 leave err2Occurances at 0
		/// and err3Occurances at 1.
		/// </summary>
		public void increaseErr2()
		{
			err2Occurances++;
			err3Occurances=0;
			err4Occurances=0;
			err5Occurances=0;
			err6Occurances=0;
			err7Occurances=0;
			err8Occurances=0;
			err9Occurances=0;
			err10Occurances=0;
			err11Occurances=0;
		}
		public void increaseErr3()
		{
			err3Occurances++;
			err2Occurances=0;
			err4Occurances=0;
			err5Occurances=0;
			err6Occurances=0;
			err7Occurances=0;
			err8Occurances=0;
			err9Occurances=0;
			err10Occurances=0;
			err11Occurances=0;
		}
		public void increaseErr4()
		{
			err4Occurances++;
			err2Occurances=0;
			err3Occurances=0;
			err5Occurances=0;
			err6Occurances=0;
			err7Occurances=0;
			err8Occurances=0;
			err9Occurances=0;
			err10Occurances=0;
			err11Occurances=0;
		}
		public void increaseErr5()
		{
			err2Occurances=0;
			err3Occurances=0;
			err4Occurances=0;
			err5Occurances++;
			err6Occurances=0;
			err7Occurances=0;
			err8Occurances=0;
			err9Occurances=0;
			err10Occurances=0;
			err11Occurances = 0;
		}
		public void increaseErr6()
		{
			err2Occurances=0;
			err3Occurances=0;
			err4Occurances=0;
			err5Occurances=0;
			err6Occurances++;
			err7Occurances=0;
			err8Occurances=0;
			err9Occurances=0;
			err10Occurances=0;
			err11Occurances = 0;
		}
		public void increaseErr7()
		{
			err2Occurances=0;
			err3Occurances=0;
			err4Occurances=0;
			err5Occurances=0;
			err6Occurances=0;
			err7Occurances++;
			err8Occurances=0;
			err9Occurances=0;
			err10Occurances=0;
			err11Occurances=0;
		}
		public void increaseErr8()
		{
			err2Occurances=0;
			err3Occurances=0;
			err4Occurances=0;
			err5Occurances=0;
			err6Occurances=0;
			err7Occurances=0;
			err8Occurances++;
			err9Occurances=0;
			err10Occurances=0;
			err11Occurances = 0;
		}
		public void increaseErr9()
		{
			err2Occurances=0;
			err3Occurances=0;
			err4Occurances=0;
			err5Occurances=0;
			err6Occurances=0;
			err7Occurances=0;
			err8Occurances=0;
			err9Occurances++;
			err10Occurances=0;
			err11Occurances = 0;
		}
		public void increaseErr10()
		{
			err2Occurances=0;
			err3Occurances=0;
			err4Occurances=0;
			err5Occurances=0;
			err6Occurances=0;
			err7Occurances=0;
			err8Occurances=0;
			err9Occurances=0;
			err10Occurances++;
			err11Occurances = 0;
		}
		public void increaseErr11()
		{
			err2Occurances=0;
			err3Occurances=0;
			err4Occurances=0;
			err5Occurances=0;
			err6Occurances=0;
			err7Occurances=0;
			err8Occurances=0;
			err9Occurances=0;
			err10Occurances=0;
			err11Occurances++;
		}
		/// <summary>
		/// Returns true and sets interrupting to true when a limit is hit. For developer profiles
		/// that hit no limit, and for any profile outside the four checked, it returns false and
		/// leaves interrupting untouched.
		/// </summary>
		public bool errorLimit(System.Collections.ArrayList errors, ref bool interrupting)
		{
			// Developers stop only on an error in the list that is flagged interrupError and whose
			// counter equals exactly 16. The first such match wins.
			if(op.Profile==Constants.Profile.developer||op.Profile==Constants.Profile.superDeveloper)
			{
				foreach(DevError i in errors)
				{
					if(i.interrupError)
					{
						if(i.errorID==2 && err2Occurances==16)
						{							
							interrupting=true;
							return true;
						}
						if(i.errorID==3 && err3Occurances==16)
						{
							interrupting=true;
							return true;
						}
						if(i.errorID==4 && err4Occurances==16)
						{
							interrupting=true;
							return true;

						}
						if(i.errorID==5 && err5Occurances==16)
						{
							interrupting=true;
							return true;

						}
						if(i.errorID==6 && err6Occurances==16)
						{
							interrupting=true;
							return true;
						}
						if(i.errorID==7 && err7Occurances==16)
						{
							interrupting=true;
							return true;
						}
						if(i.errorID==8 && err8Occurances==16)
						{
							interrupting=true;
							return true;
						}
						if(i.errorID==9 && err9Occurances==16)
						{
							interrupting=true;
							return true;
						}
						if(i.errorID==11 && err11Occurances==16)
						{
							interrupting=true;
							return true;
						}
					}
				}
			}
			if(op.Profile==Constants.Profile.user||op.Profile==Constants.Profile.administrator)
			{
				// This branch ignores the errors list. Error 2 triggers at exactly MAX_ERRORS
				// (15), and errors 3 and 7 trigger at 15 or more. For example, fifteen
				// increaseErr3 calls in a row stop a user.
				if(err2Occurances==MAX_ERRORS||err3Occurances>=MAX_ERRORS||err7Occurances>=MAX_ERRORS)
				{
					interrupting=true;
					return true;
				}
				else
				{
					// Users and administrators below the limit get interrupting reset to false.
					interrupting=false;
					return false;
				}
			}
			else return false;
		}

	}
}
