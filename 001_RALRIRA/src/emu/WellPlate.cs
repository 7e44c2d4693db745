/*
 * Builds a grid of wells where the outer index runs horizontally and the inner index vertically,
 * naming each well by column letter and row number.
 */
using System;



namespace emu
{
	#region Public Data Types
	[Serializable()]
	public class WellPlate 
	{
		public Well[][] well;
		public int selectedWellsCount =0;

		public WellPlate()
		{
			well = new emu.Well[Constants.wellsNumberHorizontally][];
				for(int row=0; row<well.Length; row++)
				{
					well[row]=new Well[Constants.wellsNumberVertically];
					for(int column=0; column<well[row].Length; column++)
					{
						// Example: well[2][0] gets letter A and number 3.
						well[row][column] = new Well(((char)((int)'A' + column)).ToString(), (1+row).ToString());
					}
				}			
		}

	} 
	#endregion
}
