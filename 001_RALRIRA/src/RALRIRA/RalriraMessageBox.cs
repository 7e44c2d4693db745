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

		/// <summary>
		/// MainForm hides these boxes while they are shown. Under Mono a modal window that is only
		/// hidden leaves its owner disabled, so it is closed as well.
		/// </summary>
		protected override void OnVisibleChanged(System.EventArgs e)
		{
			base.OnVisibleChanged(e);
			if (!Visible && Modal)
				Close();
		}
	}
}
