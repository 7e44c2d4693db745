namespace RALRIRA.GuiForms
{
	/// <summary>
	/// Middle step of the software update: asks the user to leave the devices alone while the
	/// update runs. Yes starts the upload; No ends it as UploadSoftwareForm1's No does.
	/// </summary>
	public class UploadSoftwareForm2 : UploadSoftwareForm1
	{
		public UploadSoftwareForm2(RALRIRA.Processes.ProcessUploadSoftware uploadSoft) : base(uploadSoft)
		{
			this.labelMessage.Text = "During the update the device and the shuttle must be left alone: do not switch them off, disconnect them or use them until the update has finished. Do you agree to leave them alone and start the update?";
		}

		protected override void buttonYes_Click(object sender, System.EventArgs e)
		{
			processUploadSoftware.StartSoftwareUpload().ShowDialog(this);
		}
	}
}
