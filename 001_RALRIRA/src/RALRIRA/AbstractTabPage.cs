using System.Windows.Forms;

namespace RALRIRA
{
	/// <summary>
	/// Summary description for AbstractTabPage.
	/// </summary>
	public abstract class AbstractTabPage : TabPage
	{
		protected AbstractTabPage() 
		{
		}
		
		/// <summary>
		/// Subclasses report whether the tab holds a parameter file; TabPageParameter always
		/// answers true.
		/// </summary>
		public abstract bool IsParameterFile();
		public abstract string FileName{ get; }
	}
}
