namespace RALRIRA
{
	/// <summary>
	/// MessageBoxOK with a caption: the caption is the title, the message the body.
	/// </summary>
	public class RalriraMessageBox : MessageBoxes.MessageBoxOK
	{
		public RalriraMessageBox(string caption, string message) : base(message)
		{
			this.Text = caption;
		}
	}
}
