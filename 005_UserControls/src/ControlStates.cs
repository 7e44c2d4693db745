namespace UserControls
{
	public enum TypesOfPlot
	{
		TOPLinearPlot,
		Positive = TOPLinearPlot
	}

	/// <summary>
	/// The combo boxes handle every member; a new member falls through controlUpdate and leaves the
	/// colours unchanged. The names after the first four are the older names of the same values.
	/// </summary>
	public enum WellValueModes
	{
		WVMOneValue,
		WVMValueDiffers,
		WVMNotApplicable,
		WVMWellNotSelected,
		ASSIGNED = WVMOneValue,
		IGNORE = WVMValueDiffers,
		UNASSIGNED = WVMNotApplicable,
		AMBIGOUS = WVMWellNotSelected,
		WITHOUT_DEFAUL_VALUE_AND_READ_ONLY = WVMOneValue,
		DEFAUL_VALUE_AND_READ_ONLY = WVMOneValue
	}

	public enum ControlStates
	{
		CSNormal,			// all seems to be in order
		CSReadOnly,			// read only mode: some limits (for example file selection) are turned off
		CSNotSelected,		// this control has not been selected/set
		CSRequired,			// a value must be entered here
		NOT_EDITABLE = CSReadOnly,
		EDITABLE = CSNormal,
		Editing = CSNormal,
		Read_Only = CSReadOnly,
		Read_Write = CSNormal
	}
}
