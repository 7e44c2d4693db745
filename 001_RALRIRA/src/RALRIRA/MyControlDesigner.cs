using System.Windows.Forms.Design;

namespace RALRIRA
{
	/// <summary>
	/// Design-time only: lets TabPageForm and TabPageResultForm hold child controls when they are
	/// placed on another form in the designer.
	/// </summary>
	public class MyControlDesigner : ParentControlDesigner
	{
	}
}
