/*
 * Shared palette of fixed colors for the UI. The trailing comments give each RGB triple in hex,
 * and buttonColor follows the system control color.
 */
using System.Drawing;


namespace RALRIRA.Utils
{
	//
	// Colors
	//
	public class RALRIRAColors
	{
		public RALRIRAColors(){}

		public static readonly Color bgColorCyterixBlue	= Color.FromArgb(21,35,81);	// 15/23/51
		public static readonly Color bgColorPaleBlue	= Color.FromArgb(196,210,229); // c4/d2/e5
		public static readonly Color bgColorLightBlue	= Color.FromArgb(232,241,255);	// e8/f1/ff
		public static readonly Color buttonColor		= System.Drawing.SystemColors.Control;
	}
}
