/*
 * Items of CyterixCellTypeComboBox must implement this, since SetCurrentItemBy casts each one and
 * matches on CtcId and ToString.
 */
using System.Windows.Forms;

namespace UserControls
{
	/// <summary>
	/// Summary description for CellTypeCodeInterface.
	/// </summary>
	public interface CellTypeCodeInterface
	{
		bool IsCustomCtc();

		string ToString();

		string		Program1Pulse	{get;}

		string		Program2Pulse	{get;}

		int			SolutionId		{get;}
		
		int			Volume			{get;}

		int			CtcId			{get;}

	}
}
