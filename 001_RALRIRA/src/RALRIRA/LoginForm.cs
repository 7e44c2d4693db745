/*
 * Collects a login name and a password masked with '*' in a fixed-size dialog. Login (also Enter)
 * closes it with OK and Quit (also Escape) with Cancel. The caller reads User and Password after
 * ShowDialog and can call Clear before showing it again.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using RALRIRA.Utils;

namespace RALRIRA
{
	/// <summary>
	/// Login dialog. MainForm shows it until the login succeeds and writes its messages to info.
	/// </summary>
	public class LoginForm : Form
	{
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.TextBox textBoxLogin;
		private System.Windows.Forms.TextBox textBoxPassword;
		private System.Windows.Forms.Button buttonLogin;
		private System.Windows.Forms.Button buttonQuit;
		/// <summary>
		/// Public so the owner can set its text directly; this form never writes to it.
		/// </summary>
		public System.Windows.Forms.Label info;

		/// <summary>
		/// fileToOpen is not used here: MainForm opens that file itself after the login.
		/// </summary>
		public LoginForm(string fileToOpen)
		{
			InitializeComponent();
			this.BackColor = RALRIRAColors.bgColorPaleBlue;
			buttonLogin.BackColor = RALRIRAColors.buttonColor;
			buttonQuit.BackColor = RALRIRAColors.buttonColor;
		}

		#region Windows Form Designer generated code
		private void InitializeComponent()
		{
			this.label1 = new System.Windows.Forms.Label();
			this.label2 = new System.Windows.Forms.Label();
			this.textBoxLogin = new System.Windows.Forms.TextBox();
			this.textBoxPassword = new System.Windows.Forms.TextBox();
			this.info = new System.Windows.Forms.Label();
			this.buttonLogin = new System.Windows.Forms.Button();
			this.buttonQuit = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// label1
			// 
			this.label1.Location = new System.Drawing.Point(40, 32);
			this.label1.Name = "label1";
			this.label1.TabIndex = 0;
			this.label1.Text = "login";
			// 
			// textBoxLogin
			// 
			this.textBoxLogin.Location = new System.Drawing.Point(160, 32);
			this.textBoxLogin.Name = "textBoxLogin";
			this.textBoxLogin.Size = new System.Drawing.Size(160, 20);
			this.textBoxLogin.TabIndex = 1;
			this.textBoxLogin.Text = "";
			// 
			// label2
			// 
			this.label2.Location = new System.Drawing.Point(40, 72);
			this.label2.Name = "label2";
			this.label2.TabIndex = 2;
			this.label2.Text = "password";
			// 
			// textBoxPassword
			// 
			this.textBoxPassword.Location = new System.Drawing.Point(160, 72);
			this.textBoxPassword.Name = "textBoxPassword";
			this.textBoxPassword.PasswordChar = '*';
			this.textBoxPassword.Size = new System.Drawing.Size(160, 20);
			this.textBoxPassword.TabIndex = 3;
			this.textBoxPassword.Text = "";
			// 
			// info
			// 
			this.info.Location = new System.Drawing.Point(16, 104);
			this.info.Name = "info";
			this.info.Size = new System.Drawing.Size(328, 40);
			this.info.TabIndex = 4;
			this.info.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			// 
			// buttonLogin
			// 
			this.buttonLogin.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.buttonLogin.Location = new System.Drawing.Point(96, 160);
			this.buttonLogin.Name = "buttonLogin";
			this.buttonLogin.TabIndex = 5;
			this.buttonLogin.Text = "Login";
			// 
			// buttonQuit
			// 
			this.buttonQuit.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.buttonQuit.Location = new System.Drawing.Point(192, 160);
			this.buttonQuit.Name = "buttonQuit";
			this.buttonQuit.TabIndex = 6;
			this.buttonQuit.Text = "Quit";
			// 
			// LoginForm
			// 
			this.AcceptButton = this.buttonLogin;
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.CancelButton = this.buttonQuit;
			this.ClientSize = new System.Drawing.Size(360, 200);
			this.Controls.Add(this.label1);
			this.Controls.Add(this.textBoxLogin);
			this.Controls.Add(this.label2);
			this.Controls.Add(this.textBoxPassword);
			this.Controls.Add(this.info);
			this.Controls.Add(this.buttonLogin);
			this.Controls.Add(this.buttonQuit);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
			this.MaximizeBox = false;
			this.Name = "LoginForm";
			this.ShowInTaskbar = false;
			this.Text = "Login";
			this.ResumeLayout(false);

		}
		#endregion

		public string User
		{
			get { return textBoxLogin.Text; }
		}

		public string Password
		{
			get { return textBoxPassword.Text; }
		}

		/// <summary>
		/// Empties the login and password boxes; info is left as MainForm set it.
		/// </summary>
		public void Clear()
		{
			textBoxLogin.Text = "";
			textBoxPassword.Text = "";
			// Puts the focus back on the login box, so the next attempt starts there.
			this.ActiveControl = textBoxLogin;
		}
	}
}
