/*
 * Lists every operator of the given list and edits those OperatorProfile objects directly; no copy
 * is made here. Each row keeps its profile in Tag, which is how every handler finds the object to
 * change. Selecting a row fills the "Selected account" group, and its combo and check box write
 * straight back to that profile and refresh the row. The group's Enabled flag is also the guard
 * that separates filling the controls from user edits, so the order of steps in the selection
 * handler matters.
 */
using System;
using System.Collections;
using System.Drawing;
using System.Windows.Forms;
using RALRIRA.Utils;

namespace RALRIRA
{
	/// <summary>
	/// Account management. Edits the given list of OperatorProfile clones in place; MainForm saves it on OK.
	/// The user, developer and administrator profiles can be assigned; the super-developer's
	/// account and one's own are shown read-only.
	/// </summary>
	public class ProfilesManagementForm : Form
	{
		private System.Windows.Forms.ListView listViewAccounts;
		private System.Windows.Forms.ColumnHeader columnLogin;
		private System.Windows.Forms.ColumnHeader columnProfile;
		private System.Windows.Forms.ColumnHeader columnStatus;
		private System.Windows.Forms.GroupBox groupBoxAccount;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.ComboBox comboProfile;
		private System.Windows.Forms.CheckBox checkBoxLocked;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.TextBox textBoxPassword1;
		private System.Windows.Forms.Label label3;
		private System.Windows.Forms.TextBox textBoxPassword2;
		private System.Windows.Forms.Button buttonResetPassword;
		private System.Windows.Forms.GroupBox groupBoxNew;
		private System.Windows.Forms.Label label4;
		private System.Windows.Forms.TextBox textBoxNewLogin;
		private System.Windows.Forms.Label label5;
		private System.Windows.Forms.TextBox textBoxNewPassword1;
		private System.Windows.Forms.Label label6;
		private System.Windows.Forms.TextBox textBoxNewPassword2;
		private System.Windows.Forms.Label label7;
		private System.Windows.Forms.ComboBox comboNewProfile;
		private System.Windows.Forms.Button buttonAdd;
		private System.Windows.Forms.Button buttonOK;
		private System.Windows.Forms.Button buttonCancel;

		/// <summary>
		/// Accounts with this login are listed but never enabled for editing.
		/// </summary>
		private string loggedInLogin;
		private ArrayList operators;
		/// <summary>
		/// A combo index maps straight to an element here, so both combos must be filled in this
		/// order; an account whose profile is not in this array cannot be edited.
		/// </summary>
		private Constants.Profile[] assignable;

		public ProfilesManagementForm(Constants.Profile loggedInProfile, string loggedInLogin, ArrayList operators)
		{
			InitializeComponent();
			this.BackColor = RALRIRAColors.bgColorPaleBlue;
			buttonResetPassword.BackColor = RALRIRAColors.buttonColor;
			buttonAdd.BackColor = RALRIRAColors.buttonColor;
			buttonOK.BackColor = RALRIRAColors.buttonColor;
			buttonCancel.BackColor = RALRIRAColors.buttonColor;
			this.loggedInLogin = loggedInLogin;
			this.operators = operators;

			assignable = new Constants.Profile[] {Constants.Profile.user, Constants.Profile.developer, Constants.Profile.administrator};
			foreach (Constants.Profile profile in assignable)
			{
				comboProfile.Items.Add(Functions.ProfileName(profile));
				comboNewProfile.Items.Add(Functions.ProfileName(profile));
			}
			// Only the new-account combo gets a default, index 0, which is user; comboProfile is
			// set per selection.
			comboNewProfile.SelectedIndex = 0;

			foreach (OperatorProfile op in operators)
				AddItem(op);
			// Called once with no selection, so the account group starts disabled and blank.
			listViewAccounts_SelectedIndexChanged(null, null);
		}

		#region Windows Form Designer generated code
		private void InitializeComponent()
		{
			this.listViewAccounts = new System.Windows.Forms.ListView();
			this.columnLogin = new System.Windows.Forms.ColumnHeader();
			this.columnProfile = new System.Windows.Forms.ColumnHeader();
			this.columnStatus = new System.Windows.Forms.ColumnHeader();
			this.groupBoxAccount = new System.Windows.Forms.GroupBox();
			this.label1 = new System.Windows.Forms.Label();
			this.comboProfile = new System.Windows.Forms.ComboBox();
			this.checkBoxLocked = new System.Windows.Forms.CheckBox();
			this.label2 = new System.Windows.Forms.Label();
			this.textBoxPassword1 = new System.Windows.Forms.TextBox();
			this.label3 = new System.Windows.Forms.Label();
			this.textBoxPassword2 = new System.Windows.Forms.TextBox();
			this.buttonResetPassword = new System.Windows.Forms.Button();
			this.groupBoxNew = new System.Windows.Forms.GroupBox();
			this.label4 = new System.Windows.Forms.Label();
			this.textBoxNewLogin = new System.Windows.Forms.TextBox();
			this.label5 = new System.Windows.Forms.Label();
			this.textBoxNewPassword1 = new System.Windows.Forms.TextBox();
			this.label6 = new System.Windows.Forms.Label();
			this.textBoxNewPassword2 = new System.Windows.Forms.TextBox();
			this.label7 = new System.Windows.Forms.Label();
			this.comboNewProfile = new System.Windows.Forms.ComboBox();
			this.buttonAdd = new System.Windows.Forms.Button();
			this.buttonOK = new System.Windows.Forms.Button();
			this.buttonCancel = new System.Windows.Forms.Button();
			this.groupBoxAccount.SuspendLayout();
			this.groupBoxNew.SuspendLayout();
			this.SuspendLayout();
			// 
			// listViewAccounts
			// 
			this.listViewAccounts.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
																							this.columnLogin,
																							this.columnProfile,
																							this.columnStatus});
			this.listViewAccounts.FullRowSelect = true;
			this.listViewAccounts.HideSelection = false;
			this.listViewAccounts.Location = new System.Drawing.Point(16, 16);
			this.listViewAccounts.MultiSelect = false;
			this.listViewAccounts.Name = "listViewAccounts";
			this.listViewAccounts.Size = new System.Drawing.Size(264, 352);
			this.listViewAccounts.TabIndex = 0;
			this.listViewAccounts.View = System.Windows.Forms.View.Details;
			this.listViewAccounts.SelectedIndexChanged += new System.EventHandler(this.listViewAccounts_SelectedIndexChanged);
			// 
			// columnLogin
			// 
			this.columnLogin.Text = "Login";
			this.columnLogin.Width = 110;
			// 
			// columnProfile
			// 
			this.columnProfile.Text = "Profile";
			this.columnProfile.Width = 90;
			// 
			// columnStatus
			// 
			this.columnStatus.Text = "Status";
			this.columnStatus.Width = 60;
			// 
			// groupBoxAccount
			// 
			this.groupBoxAccount.Controls.Add(this.label1);
			this.groupBoxAccount.Controls.Add(this.comboProfile);
			this.groupBoxAccount.Controls.Add(this.checkBoxLocked);
			this.groupBoxAccount.Controls.Add(this.label2);
			this.groupBoxAccount.Controls.Add(this.textBoxPassword1);
			this.groupBoxAccount.Controls.Add(this.label3);
			this.groupBoxAccount.Controls.Add(this.textBoxPassword2);
			this.groupBoxAccount.Controls.Add(this.buttonResetPassword);
			this.groupBoxAccount.Location = new System.Drawing.Point(296, 16);
			this.groupBoxAccount.Name = "groupBoxAccount";
			this.groupBoxAccount.Size = new System.Drawing.Size(248, 168);
			this.groupBoxAccount.TabIndex = 1;
			this.groupBoxAccount.TabStop = false;
			this.groupBoxAccount.Text = "Selected account";
			// 
			// label1
			// 
			this.label1.Location = new System.Drawing.Point(16, 24);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(96, 23);
			this.label1.TabIndex = 0;
			this.label1.Text = "profile";
			// 
			// comboProfile
			// 
			this.comboProfile.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.comboProfile.Location = new System.Drawing.Point(112, 24);
			this.comboProfile.Name = "comboProfile";
			this.comboProfile.Size = new System.Drawing.Size(120, 21);
			this.comboProfile.TabIndex = 1;
			this.comboProfile.SelectedIndexChanged += new System.EventHandler(this.comboProfile_SelectedIndexChanged);
			// 
			// checkBoxLocked
			// 
			this.checkBoxLocked.Location = new System.Drawing.Point(112, 52);
			this.checkBoxLocked.Name = "checkBoxLocked";
			this.checkBoxLocked.Size = new System.Drawing.Size(120, 24);
			this.checkBoxLocked.TabIndex = 2;
			this.checkBoxLocked.Text = "locked";
			this.checkBoxLocked.CheckedChanged += new System.EventHandler(this.checkBoxLocked_CheckedChanged);
			// 
			// label2
			// 
			this.label2.Location = new System.Drawing.Point(16, 84);
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size(96, 23);
			this.label2.TabIndex = 3;
			this.label2.Text = "new password";
			// 
			// textBoxPassword1
			// 
			this.textBoxPassword1.Location = new System.Drawing.Point(112, 84);
			this.textBoxPassword1.Name = "textBoxPassword1";
			this.textBoxPassword1.PasswordChar = '*';
			this.textBoxPassword1.Size = new System.Drawing.Size(120, 20);
			this.textBoxPassword1.TabIndex = 4;
			this.textBoxPassword1.Text = "";
			// 
			// label3
			// 
			this.label3.Location = new System.Drawing.Point(16, 112);
			this.label3.Name = "label3";
			this.label3.Size = new System.Drawing.Size(96, 23);
			this.label3.TabIndex = 5;
			this.label3.Text = "re-type password";
			// 
			// textBoxPassword2
			// 
			this.textBoxPassword2.Location = new System.Drawing.Point(112, 112);
			this.textBoxPassword2.Name = "textBoxPassword2";
			this.textBoxPassword2.PasswordChar = '*';
			this.textBoxPassword2.Size = new System.Drawing.Size(120, 20);
			this.textBoxPassword2.TabIndex = 6;
			this.textBoxPassword2.Text = "";
			// 
			// buttonResetPassword
			// 
			this.buttonResetPassword.Location = new System.Drawing.Point(112, 136);
			this.buttonResetPassword.Name = "buttonResetPassword";
			this.buttonResetPassword.Size = new System.Drawing.Size(120, 23);
			this.buttonResetPassword.TabIndex = 7;
			this.buttonResetPassword.Text = "Reset password";
			this.buttonResetPassword.Click += new System.EventHandler(this.buttonResetPassword_Click);
			// 
			// groupBoxNew
			// 
			this.groupBoxNew.Controls.Add(this.label4);
			this.groupBoxNew.Controls.Add(this.textBoxNewLogin);
			this.groupBoxNew.Controls.Add(this.label5);
			this.groupBoxNew.Controls.Add(this.textBoxNewPassword1);
			this.groupBoxNew.Controls.Add(this.label6);
			this.groupBoxNew.Controls.Add(this.textBoxNewPassword2);
			this.groupBoxNew.Controls.Add(this.label7);
			this.groupBoxNew.Controls.Add(this.comboNewProfile);
			this.groupBoxNew.Controls.Add(this.buttonAdd);
			this.groupBoxNew.Location = new System.Drawing.Point(296, 200);
			this.groupBoxNew.Name = "groupBoxNew";
			this.groupBoxNew.Size = new System.Drawing.Size(248, 168);
			this.groupBoxNew.TabIndex = 2;
			this.groupBoxNew.TabStop = false;
			this.groupBoxNew.Text = "New account";
			// 
			// label4
			// 
			this.label4.Location = new System.Drawing.Point(16, 24);
			this.label4.Name = "label4";
			this.label4.Size = new System.Drawing.Size(96, 23);
			this.label4.TabIndex = 0;
			this.label4.Text = "login";
			// 
			// textBoxNewLogin
			// 
			this.textBoxNewLogin.Location = new System.Drawing.Point(112, 24);
			this.textBoxNewLogin.Name = "textBoxNewLogin";
			this.textBoxNewLogin.Size = new System.Drawing.Size(120, 20);
			this.textBoxNewLogin.TabIndex = 1;
			this.textBoxNewLogin.Text = "";
			// 
			// label5
			// 
			this.label5.Location = new System.Drawing.Point(16, 52);
			this.label5.Name = "label5";
			this.label5.Size = new System.Drawing.Size(96, 23);
			this.label5.TabIndex = 2;
			this.label5.Text = "password";
			// 
			// textBoxNewPassword1
			// 
			this.textBoxNewPassword1.Location = new System.Drawing.Point(112, 52);
			this.textBoxNewPassword1.Name = "textBoxNewPassword1";
			this.textBoxNewPassword1.PasswordChar = '*';
			this.textBoxNewPassword1.Size = new System.Drawing.Size(120, 20);
			this.textBoxNewPassword1.TabIndex = 3;
			this.textBoxNewPassword1.Text = "";
			// 
			// label6
			// 
			this.label6.Location = new System.Drawing.Point(16, 80);
			this.label6.Name = "label6";
			this.label6.Size = new System.Drawing.Size(96, 23);
			this.label6.TabIndex = 4;
			this.label6.Text = "re-type password";
			// 
			// textBoxNewPassword2
			// 
			this.textBoxNewPassword2.Location = new System.Drawing.Point(112, 80);
			this.textBoxNewPassword2.Name = "textBoxNewPassword2";
			this.textBoxNewPassword2.PasswordChar = '*';
			this.textBoxNewPassword2.Size = new System.Drawing.Size(120, 20);
			this.textBoxNewPassword2.TabIndex = 5;
			this.textBoxNewPassword2.Text = "";
			// 
			// label7
			// 
			this.label7.Location = new System.Drawing.Point(16, 108);
			this.label7.Name = "label7";
			this.label7.Size = new System.Drawing.Size(96, 23);
			this.label7.TabIndex = 6;
			this.label7.Text = "profile";
			// 
			// comboNewProfile
			// 
			this.comboNewProfile.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.comboNewProfile.Location = new System.Drawing.Point(112, 108);
			this.comboNewProfile.Name = "comboNewProfile";
			this.comboNewProfile.Size = new System.Drawing.Size(120, 21);
			this.comboNewProfile.TabIndex = 7;
			// 
			// buttonAdd
			// 
			this.buttonAdd.Location = new System.Drawing.Point(157, 136);
			this.buttonAdd.Name = "buttonAdd";
			this.buttonAdd.TabIndex = 8;
			this.buttonAdd.Text = "Add";
			this.buttonAdd.Click += new System.EventHandler(this.buttonAdd_Click);
			// 
			// buttonOK
			// 
			this.buttonOK.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.buttonOK.Location = new System.Drawing.Point(381, 384);
			this.buttonOK.Name = "buttonOK";
			this.buttonOK.TabIndex = 3;
			this.buttonOK.Text = "OK";
			// 
			// buttonCancel
			// 
			this.buttonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.buttonCancel.Location = new System.Drawing.Point(469, 384);
			this.buttonCancel.Name = "buttonCancel";
			this.buttonCancel.TabIndex = 4;
			this.buttonCancel.Text = "Cancel";
			// 
			// ProfilesManagementForm
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.CancelButton = this.buttonCancel;
			this.ClientSize = new System.Drawing.Size(560, 424);
			this.Controls.Add(this.listViewAccounts);
			this.Controls.Add(this.groupBoxAccount);
			this.Controls.Add(this.groupBoxNew);
			this.Controls.Add(this.buttonOK);
			this.Controls.Add(this.buttonCancel);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
			this.MaximizeBox = false;
			this.Name = "ProfilesManagementForm";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Profiles management";
			this.groupBoxAccount.ResumeLayout(false);
			this.groupBoxNew.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#endregion

		/// <summary>
		/// Creates the row with blank profile and status cells and lets UpdateItem fill them, so
		/// first display and later refreshes share one path.
		/// </summary>
		private void AddItem(OperatorProfile op)
		{
			ListViewItem item = new ListViewItem(new string[] {op.Login, "", ""});
			item.Tag = op;
			listViewAccounts.Items.Add(item);
			UpdateItem(item);
		}

		private void UpdateItem(ListViewItem item)
		{
			OperatorProfile op = (OperatorProfile)item.Tag;
			item.SubItems[1].Text = Functions.ProfileName(op.Profile);
			item.SubItems[2].Text = op.IsLocked() ? "locked" : "";
		}

		/// <summary>
		/// Returns null when nothing is selected; MultiSelect is false, so there is at most one
		/// selected item.
		/// </summary>
		private OperatorProfile SelectedProfile()
		{
			if (listViewAccounts.SelectedItems.Count == 0)
				return null;
			return (OperatorProfile)listViewAccounts.SelectedItems[0].Tag;
		}

		private void listViewAccounts_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			// The handlers below act only while the group is enabled, so filling it changes nothing.
			groupBoxAccount.Enabled = false;
			comboProfile.SelectedIndex = -1;
			checkBoxLocked.Checked = false;
			textBoxPassword1.Text = "";
			textBoxPassword2.Text = "";
			OperatorProfile op = SelectedProfile();
			// For example, one's own row, or a profile outside assignable, leaves the group
			// disabled with the cleared values above.
			if (op != null && op.Login != loggedInLogin && Array.IndexOf(assignable, op.Profile) >= 0)
			{
				comboProfile.SelectedIndex = Array.IndexOf(assignable, op.Profile);
				checkBoxLocked.Checked = op.IsLocked();
				// Enabled is set last so that setting the combo and check box above does not fire
				// writes back into the profile.
				groupBoxAccount.Enabled = true;
			}
		}

		private void comboProfile_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			if (!groupBoxAccount.Enabled)
				return;
			// Non-null here because the group is enabled only with a selection; picking index 1
			// sets assignable[1], developer.
			SelectedProfile().Profile = assignable[comboProfile.SelectedIndex];
			UpdateItem(listViewAccounts.SelectedItems[0]);
		}

		private void checkBoxLocked_CheckedChanged(object sender, System.EventArgs e)
		{
			if (!groupBoxAccount.Enabled)
				return;
			SelectedProfile().LockAccount(checkBoxLocked.Checked);
			UpdateItem(listViewAccounts.SelectedItems[0]);
		}

		private void buttonResetPassword_Click(object sender, System.EventArgs e)
		{
			OperatorProfile op = SelectedProfile();
			// The button sits inside the group, so it is clickable only when a selection exists;
			// the existing login is validated with the same routine used for new accounts.
			if (!Functions.CheckNewUserLogin(op.Login, textBoxPassword1.Text, textBoxPassword2.Text, this))
				return;
			op.HashPassword = Functions.HashPassword(textBoxPassword1.Text, null);
			// The fields are cleared only on success, so a failed check leaves the entries for
			// correction.
			textBoxPassword1.Text = "";
			textBoxPassword2.Text = "";
			Functions.ShowMessage("The password of " + op.Login + " has been changed.", this);
		}

		private void buttonAdd_Click(object sender, System.EventArgs e)
		{
			string login = textBoxNewLogin.Text;
			if (!Functions.CheckNewUserLogin(login, textBoxNewPassword1.Text, textBoxNewPassword2.Text, this))
				return;
			// Checked after validation, so a duplicate login is reported only once the inputs pass
			// the other rules.
			if (Functions.GetProfile(operators, login) != null)
			{
				Functions.ShowError("Account " + login + " already exists!", this);
				return;
			}
			Sett setting = new Sett();
			// The form is never shown, so only its constructor and Dispose run before setting goes
			// into the new profile.
			new SettingsForm(setting, login, Constants.SettingMode.modeInit).Dispose();
			OperatorProfile op = new OperatorProfile(login, Functions.HashPassword(textBoxNewPassword1.Text, null), assignable[comboNewProfile.SelectedIndex], setting);
			// Added to the same list the form was given, so the new account is part of what
			// MainForm saves.
			operators.Add(op);
			AddItem(op);
			textBoxNewLogin.Text = "";
			textBoxNewPassword1.Text = "";
			textBoxNewPassword2.Text = "";
		}
	}
}
