/*
 * Shared colours for the combo boxes' controlUpdate. bgColorValueDiffersReadOnly has the same RGB
 * as bgColorPaleBlue, and bgColorValueDiffers follows the system Control colour.
 */
using System.Drawing;
using System.Windows.Forms;

namespace UserControls
{
	public class RALRIRAColors
	{
		public	static readonly Color	bgColorCyterixBlue		= Color.FromArgb(21,35,81);
		public	static readonly Color	bgColorPaleBlue			= Color.FromArgb(196, 210, 229);
		public	static readonly Color	bgColorLightBlue		= Color.FromArgb(232, 241, 255);
		public	static readonly Color	bgColorValueDiffers		= SystemColors.Control;
		public	static readonly Color	bgColorValueDiffersReadOnly		= Color.FromArgb(196, 210, 229);

		public RALRIRAColors()
		{}
	}
}
