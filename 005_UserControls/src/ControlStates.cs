namespace UserControls
{
	public enum TypesOfPlot
	{
		TOPLinearPlot
	}

	/// <summary>
	/// The combo boxes handle every member; a new member falls through controlUpdate and leaves the
	/// colours unchanged.
	/// </summary>
	public enum WellValueModes
	{
		WVMOneValue,
		WVMValueDiffers,
		WVMNotApplicable,
		WVMWellNotSelected
	}

	public enum ControlStates
	{
		CSNormal,			// all seems to be in order
		CSReadOnly,			// read only mode: some limits (for example file selection) are turned off
		CSNotSelected,		// this control has not been selected/set
		CSRequired			// a value must be entered here
	}
}
