/*
 * Dialog that changes the password of one operator in the given list. The OK handler runs three
 * checks in order: the old password, then whether the two new entries match, then the password
 * rules. Only when all three pass does it overwrite the hash on that list's own profile object.
 */
using System;
using System.Collections;
using System.Drawing;
using System.Windows.Forms;
using RALRIRA.Utils;

namespace RALRIRA
{
	/// <summary>
	/// Changes the password of the profile with the given login in the given list.
	/// Commit tells whether it was changed.
	/// </summary>
	public class ChangePasswordForm : Form
	{
		private System.Windows.Forms.GroupBox groupBox1;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.Label label3;
		private System.Windows.Forms.TextBox oldPassword;
		private System.Windows.Forms.TextBox newPassword1;
		private System.Windows.Forms.TextBox newPassword2;
		private System.Windows.Forms.Button buttonOK;
		private System.Windows.Forms.Button buttonCancel;

		private ArrayList operators;
		private string login;
		public bool Commit = false;

		public ChangePasswordForm(ArrayList operators, string login)
		{
			InitializeComponent();
			this.BackColor = RALRIRAColors.bgColorPaleBlue;
			buttonOK.BackColor = RALRIRAColors.buttonColor;
			buttonCancel.BackColor = RALRIRAColors.buttonColor;
			this.operators = operators;
			this.login = login;
			groupBox1.Text = login;
		}

		#region Windows Form Designer generated code
		private void InitializeComponent()
		{
			this.groupBox1 = new System.Windows.Forms.GroupBox();
			this.label1 = new System.Windows.Forms.Label();
			this.label2 = new System.Windows.Forms.Label();
			this.label3 = new System.Windows.Forms.Label();
			this.oldPassword = new System.Windows.Forms.TextBox();
			this.newPassword1 = new System.Windows.Forms.TextBox();
			this.newPassword2 = new System.Windows.Forms.TextBox();
			this.buttonOK = new System.Windows.Forms.Button();
			this.buttonCancel = new System.Windows.Forms.Button();
			this.groupBox1.SuspendLayout();
			this.SuspendLayout();
			// 
			// groupBox1
			// 
			this.groupBox1.Controls.Add(this.label1);
			this.groupBox1.Controls.Add(this.oldPassword);
			this.groupBox1.Controls.Add(this.label2);
			this.groupBox1.Controls.Add(this.newPassword1);
			this.groupBox1.Controls.Add(this.label3);
			this.groupBox1.Controls.Add(this.newPassword2);
			this.groupBox1.Location = new System.Drawing.Point(24, 24);
			this.groupBox1.Name = "groupBox1";
			this.groupBox1.Size = new System.Drawing.Size(344, 144);
			this.groupBox1.TabIndex = 0;
			this.groupBox1.TabStop = false;
			// 
			// label1
			// 
			this.label1.Location = new System.Drawing.Point(32, 32);
			this.label1.Name = "label1";
			this.label1.TabIndex = 0;
			this.label1.Text = "old password";
			// 
			// oldPassword
			// 
			this.oldPassword.Location = new System.Drawing.Point(184, 32);
			this.oldPassword.Name = "oldPassword";
			this.oldPassword.PasswordChar = '*';
			this.oldPassword.TabIndex = 1;
			this.oldPassword.Text = "";
			// 
			// label2
			// 
			this.label2.Location = new System.Drawing.Point(32, 72);
			this.label2.Name = "label2";
			this.label2.TabIndex = 2;
			this.label2.Text = "new password";
			// 
			// newPassword1
			// 
			this.newPassword1.Location = new System.Drawing.Point(184, 72);
			this.newPassword1.Name = "newPassword1";
			this.newPassword1.PasswordChar = '*';
			this.newPassword1.TabIndex = 3;
			this.newPassword1.Text = "";
			// 
			// label3
			// 
			this.label3.Location = new System.Drawing.Point(32, 112);
			this.label3.Name = "label3";
			this.label3.TabIndex = 4;
			this.label3.Text = "re-type password";
			// 
			// newPassword2
			// 
			this.newPassword2.Location = new System.Drawing.Point(184, 112);
			this.newPassword2.Name = "newPassword2";
			this.newPassword2.PasswordChar = '*';
			this.newPassword2.TabIndex = 5;
			this.newPassword2.Text = "";
			// 
			// buttonOK
			// 
			this.buttonOK.Location = new System.Drawing.Point(200, 192);
			this.buttonOK.Name = "buttonOK";
			this.buttonOK.TabIndex = 1;
			this.buttonOK.Text = "OK";
			this.buttonOK.Click += new System.EventHandler(this.buttonOK_Click);
			// 
			// buttonCancel
			// 
			this.buttonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.buttonCancel.Location = new System.Drawing.Point(288, 192);
			this.buttonCancel.Name = "buttonCancel";
			this.buttonCancel.TabIndex = 2;
			this.buttonCancel.Text = "Cancel";
			// 
			// ChangePasswordForm
			// 
			this.AcceptButton = this.buttonOK;
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.CancelButton = this.buttonCancel;
			this.ClientSize = new System.Drawing.Size(392, 232);
			this.Controls.Add(this.groupBox1);
			this.Controls.Add(this.buttonOK);
			this.Controls.Add(this.buttonCancel);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
			this.MaximizeBox = false;
			this.Name = "ChangePasswordForm";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Change password";
			this.groupBox1.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#endregion

		/// <summary>
		/// Each failed check shows an error and returns without setting DialogResult, so the dialog
		/// stays open for another try; buttonOK has no DialogResult of its own, unlike
		/// buttonCancel.
		/// </summary>
		private void buttonOK_Click(object sender, System.EventArgs e)
		{
			if (!Functions.VerifyPassword(operators, login, oldPassword.Text))
			{
				Functions.ShowError("Incorrect password!", this);
				return;
			}
			if (newPassword1.Text != newPassword2.Text)
			{
				Functions.ShowError("Both passwords must be equal!", this);
				return;
			}
			if (!Functions.CheckPasswordConstraints(login, newPassword1.Text, this))
				return;
			// Reached only after all three checks pass; Commit is set before DialogResult, so it
			// is already true when the dialog closes.
			Functions.GetProfile(operators, login).HashPassword = Functions.HashPassword(newPassword1.Text, null);
			Commit = true;
			this.DialogResult = DialogResult.OK;
		}
	}
}
