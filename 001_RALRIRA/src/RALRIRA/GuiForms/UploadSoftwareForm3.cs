namespace RALRIRA.GuiForms
{
	/// <summary>
	/// Progress of the software update. It has no buttons; ProcessUploadSoftware.CloseAllForms
	/// closes it when the update ends.
	/// </summary>
	public class UploadSoftwareForm3 : UploadPulseTableForm
	{
		/// <summary>
		/// The form keeps no reference to uploadSoft: the process feeds it and closes it.
		/// </summary>
		public UploadSoftwareForm3(RALRIRA.Processes.ProcessUploadSoftware uploadSoft) : base("Uploading software")
		{
		}
	}
}
