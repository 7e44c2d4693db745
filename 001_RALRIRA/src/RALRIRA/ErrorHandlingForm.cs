/*
 * Shows one checkbox per entry of the profile's error list and, on OK, copies the check states
 * back into those entries by position. Cancel leaves the entries as they were.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using RALRIRA.Utils;

namespace RALRIRA
{
	/// <summary>
	/// Chooses which device errors interrupt a run (DevError.interrupError of op.errorHandling.errors).
	/// The flags are written only on OK.
	/// </summary>
	public class ErrorHandlingForm : Form
	{
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.CheckedListBox checkedListBoxErrors;
		private System.Windows.Forms.Button buttonOK;
		private System.Windows.Forms.Button buttonCancel;

		private OperatorProfile op;

		public ErrorHandlingForm(OperatorProfile op)
		{
			InitializeComponent();
			this.BackColor = RALRIRAColors.bgColorPaleBlue;
			buttonOK.BackColor = RALRIRAColors.buttonColor;
			buttonCancel.BackColor = RALRIRAColors.buttonColor;
			this.op = op;
			foreach (DevError error in op.errorHandling.errors)
				checkedListBoxErrors.Items.Add("Err " + error.errorID, error.interrupError);
		}

		#region Windows Form Designer generated code
		private void InitializeComponent()
		{
			this.label1 = new System.Windows.Forms.Label();
			this.checkedListBoxErrors = new System.Windows.Forms.CheckedListBox();
			this.buttonOK = new System.Windows.Forms.Button();
			this.buttonCancel = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// label1
			// 
			this.label1.Location = new System.Drawing.Point(16, 16);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(232, 32);
			this.label1.TabIndex = 0;
			this.label1.Text = "Errors that interrupt the run when they occur 16 times in a row:";
			// 
			// checkedListBoxErrors
			// 
			this.checkedListBoxErrors.CheckOnClick = true;
			this.checkedListBoxErrors.Location = new System.Drawing.Point(16, 56);
			this.checkedListBoxErrors.Name = "checkedListBoxErrors";
			this.checkedListBoxErrors.Size = new System.Drawing.Size(232, 169);
			this.checkedListBoxErrors.TabIndex = 1;
			// 
			// buttonOK
			// 
			this.buttonOK.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.buttonOK.Location = new System.Drawing.Point(88, 240);
			this.buttonOK.Name = "buttonOK";
			this.buttonOK.TabIndex = 2;
			this.buttonOK.Text = "OK";
			this.buttonOK.Click += new System.EventHandler(this.buttonOK_Click);
			// 
			// buttonCancel
			// 
			this.buttonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.buttonCancel.Location = new System.Drawing.Point(176, 240);
			this.buttonCancel.Name = "buttonCancel";
			this.buttonCancel.TabIndex = 3;
			this.buttonCancel.Text = "Cancel";
			// 
			// ErrorHandlingForm
			// 
			this.AcceptButton = this.buttonOK;
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.CancelButton = this.buttonCancel;
			this.ClientSize = new System.Drawing.Size(266, 280);
			this.Controls.Add(this.label1);
			this.Controls.Add(this.checkedListBoxErrors);
			this.Controls.Add(this.buttonOK);
			this.Controls.Add(this.buttonCancel);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
			this.MaximizeBox = false;
			this.Name = "ErrorHandlingForm";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Error handling";
			this.ResumeLayout(false);

		}
		#endregion

		/// <summary>
		/// Item i matches errors[i] because the constructor added the items in list order and
		/// nothing adds or removes any. The OK button's DialogResult then closes the form.
		/// </summary>
		private void buttonOK_Click(object sender, System.EventArgs e)
		{
			for (int i = 0; i < op.errorHandling.errors.Count; i++)
				((DevError)op.errorHandling.errors[i]).interrupError = checkedListBoxErrors.GetItemChecked(i);
		}
	}
}
