using System.Windows.Forms;

namespace RALRIRA.MessageBoxes
{
	/// <summary>
	/// MessageBoxYesNo with a third button. ShowDialog returns Yes, No or Cancel; closing the box
	/// also returns Cancel.
	/// </summary>
	public class MessageBoxYesNoCancel : MessageBoxYesNo
	{
		private System.Windows.Forms.Button buttonCancel;

		public MessageBoxYesNoCancel(string message) : base(message)
		{
			InitializeComponent();
		}

		/// <summary>
		/// Adds Cancel to the base form and moves Yes and No left to make room.
		/// </summary>
		private void InitializeComponent()
		{
			this.buttonCancel = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// button1 (Yes), button2 (No)
			// 
			this.Controls["button1"].Left = 17;
			this.Controls["button2"].Left = 109;
			// 
			// buttonCancel
			// 
			this.buttonCancel.BackColor = System.Drawing.SystemColors.Control;
			this.buttonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.buttonCancel.Location = new System.Drawing.Point(201, 120);
			this.buttonCancel.Name = "buttonCancel";
			this.buttonCancel.TabIndex = 3;
			this.buttonCancel.Text = "Cancel";
			// 
			// MessageBoxYesNoCancel
			// 
			this.CancelButton = this.buttonCancel;
			this.Controls.Add(this.buttonCancel);
			this.Name = "MessageBoxYesNoCancel";
			this.ResumeLayout(false);
		}
	}
}
