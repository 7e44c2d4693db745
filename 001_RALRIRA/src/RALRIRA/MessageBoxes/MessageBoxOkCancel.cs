using System.Windows.Forms;

namespace RALRIRA.MessageBoxes
{
	/// <summary>
	/// MessageBoxOK with a Cancel button. ShowDialog returns OK or Cancel; closing the box also
	/// returns Cancel.
	/// </summary>
	public class MessageBoxOkCancel : MessageBoxOK
	{
		private System.Windows.Forms.Button buttonCancel;

		public MessageBoxOkCancel(string message) : base(message)
		{
			InitializeComponent();
		}

		/// <summary>
		/// Adds Cancel to the base form and moves OK left to make room.
		/// </summary>
		private void InitializeComponent()
		{
			this.buttonCancel = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// button1 (OK)
			// 
			this.Controls["button1"].Left = 48;
			// 
			// buttonCancel
			// 
			this.buttonCancel.BackColor = System.Drawing.SystemColors.Control;
			this.buttonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.buttonCancel.Location = new System.Drawing.Point(160, 120);
			this.buttonCancel.Name = "buttonCancel";
			this.buttonCancel.TabIndex = 2;
			this.buttonCancel.Text = "Cancel";
			// 
			// MessageBoxOkCancel
			// 
			this.CancelButton = this.buttonCancel;
			this.Controls.Add(this.buttonCancel);
			this.Name = "MessageBoxOkCancel";
			this.Text = "Confirm";
			this.ResumeLayout(false);
		}
	}
}
