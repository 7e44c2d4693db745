/*
 * Dialog that collects a login and a twice-typed password for the first administrator account,
 * then lets the caller build OperatorProfile objects from it. The OK button runs
 * Functions.CheckNewUserLogin on the three fields. It closes the dialog with DialogResult.OK only
 * when that check passes and the login differs from the built-in super-developer login. Quit
 * closes it with Abort. CreatedAdmin and CreatedSDeveloper hash their passwords through
 * Functions.HashPassword.
 */
using System; 
using System.ComponentModel; 
using System.Drawing; 
using System.Windows.Forms;
using RALRIRA;
using RALRIRA.Utils;
using System.Xml.Serialization;
using System.Security.Cryptography;

namespace RALRIRA
{
	public class CreateAdminsForm : Form
	{
		/// <summary> 
		/// Required designer variable.
		/// </summary>
		/// 
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.GroupBox groupBox2;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.Button button2;
		private System.Windows.Forms.Label label3;
		private System.Windows.Forms.Label label4;
		private System.Windows.Forms.Button button3;
		private System.Windows.Forms.TextBox adminPassword2;
		private System.Windows.Forms.TextBox adminLogin;
		private System.Windows.Forms.TextBox adminPassword1;
		private System.Windows.Forms.ToolTip toolTip;
		private System.ComponentModel.IContainer components;

		/// <summary>
		/// Login of the built-in super-developer profile that CreatedSDeveloper builds;
		/// button3_Click refuses this exact login for the new administrator.
		/// </summary>
		string superDeveloperLogin="cyterix R&D";
		string superDeveloperPasword="PLACEHOLDER_PASSWORD";

		public CreateAdminsForm()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
			// Colours are set after InitializeComponent because the buttons do not exist before it
			// runs.
			this.BackColor 		= RALRIRAColors.bgColorPaleBlue;
			button2.BackColor	= RALRIRAColors.buttonColor;
			button3.BackColor	= RALRIRAColors.buttonColor;
		}
		protected override CreateParams CreateParams
		{
			get 
			{
				CreateParams cp = base.CreateParams;
				cp.ClassStyle = 0x208;
				return cp;
			}
		}
		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(CreateAdminsForm));
			this.toolTip = new System.Windows.Forms.ToolTip(this.components);
			this.button3 = new System.Windows.Forms.Button();
			this.adminPassword2 = new System.Windows.Forms.TextBox();
			this.adminPassword1 = new System.Windows.Forms.TextBox();
			this.label1 = new System.Windows.Forms.Label();
			this.groupBox2 = new System.Windows.Forms.GroupBox();
			this.label4 = new System.Windows.Forms.Label();
			this.label3 = new System.Windows.Forms.Label();
			this.adminLogin = new System.Windows.Forms.TextBox();
			this.label2 = new System.Windows.Forms.Label();
			this.button2 = new System.Windows.Forms.Button();
			this.groupBox2.SuspendLayout();
			this.SuspendLayout();
			// 
			// toolTip
			// 
			this.toolTip.AutoPopDelay = 5000;
			this.toolTip.InitialDelay = 1000;
			this.toolTip.ReshowDelay = 500;
			this.toolTip.ShowAlways = true;
			// 
			// button3
			// 
			this.button3.Location = new System.Drawing.Point(304, 288);
			this.button3.Name = "button3";
			this.button3.TabIndex = 4;
			this.button3.Text = "OK";
			this.toolTip.SetToolTip(this.button3, "Create administrator");
			this.button3.Click += new System.EventHandler(this.button3_Click);
			// 
			// adminPassword2
			// 
			this.adminPassword2.Location = new System.Drawing.Point(184, 112);
			this.adminPassword2.Name = "adminPassword2";
			this.adminPassword2.PasswordChar = '*';
			this.adminPassword2.TabIndex = 3;
			this.adminPassword2.Text = "";
			this.toolTip.SetToolTip(this.adminPassword2, "Type administrator login");
			// 
			// adminPassword1
			// 
			this.adminPassword1.Location = new System.Drawing.Point(184, 72);
			this.adminPassword1.Name = "adminPassword1";
			this.adminPassword1.PasswordChar = '*';
			this.adminPassword1.TabIndex = 2;
			this.adminPassword1.Text = "";
			this.toolTip.SetToolTip(this.adminPassword1, "Type administrator password");
			// 
			// label1
			// 
			this.label1.Location = new System.Drawing.Point(80, 40);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(272, 48);
			this.label1.TabIndex = 0;
			this.label1.Text = "Welcome to 96-well Shuttle Software. Please create Administrator account";
			this.label1.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			// 
			// groupBox2
			// 
			this.groupBox2.Controls.AddRange(new System.Windows.Forms.Control[] {
																					this.adminPassword2,
																					this.label4,
																					this.label3,
																					this.adminLogin,
																					this.label2,
																					this.adminPassword1});
			this.groupBox2.Location = new System.Drawing.Point(40, 112);
			this.groupBox2.Name = "groupBox2";
			this.groupBox2.Size = new System.Drawing.Size(344, 144);
			this.groupBox2.TabIndex = 0;
			this.groupBox2.TabStop = false;
			this.groupBox2.Text = "Administrator";
			// 
			// label4
			// 
			this.label4.Location = new System.Drawing.Point(32, 112);
			this.label4.Name = "label4";
			this.label4.TabIndex = 4;
			this.label4.Text = "re-type password";
			// 
			// label3
			// 
			this.label3.Location = new System.Drawing.Point(32, 72);
			this.label3.Name = "label3";
			this.label3.TabIndex = 3;
			this.label3.Text = "password";
			// 
			// adminLogin
			// 
			this.adminLogin.Location = new System.Drawing.Point(184, 32);
			this.adminLogin.Name = "adminLogin";
			this.adminLogin.TabIndex = 1;
			this.adminLogin.Text = "";
			// 
			// label2
			// 
			this.label2.Location = new System.Drawing.Point(32, 32);
			this.label2.Name = "label2";
			this.label2.TabIndex = 1;
			this.label2.Text = "login";
			// 
			// button2
			// 
			this.button2.DialogResult = System.Windows.Forms.DialogResult.Abort;
			this.button2.Location = new System.Drawing.Point(184, 288);
			this.button2.Name = "button2";
			this.button2.TabIndex = 11;
			this.button2.Text = "Quit";
			// 
			// CreateAdminsForm
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(450, 335);
			this.Controls.AddRange(new System.Windows.Forms.Control[] {
																		  this.button2,
																		  this.groupBox2,
																		  this.label1,
																		  this.button3});
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.MaximizeBox = false;
			this.Name = "CreateAdminsForm";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Create accounts";
			this.groupBox2.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#endregion
		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		private void button3_Click(object sender, System.EventArgs e)
		{
			if( Functions.CheckNewUserLogin(adminLogin.Text,adminPassword1.Text,adminPassword2.Text,this)){
				// A login that passed CheckNewUserLogin is still refused when it matches the
				// super-developer login exactly, with a case-sensitive comparison, and the dialog
				// then stays open.
				if (superDeveloperLogin==adminLogin.Text){
					Functions.ShowError("Account "+adminLogin.Text+" already exists!",this);
                    return;
				}else{
					// Setting DialogResult on a form shown with ShowDialog closes it and returns
					// OK to the caller.
					this.DialogResult=DialogResult.OK;}
				}		

        }

		protected override void OnVisibleChanged(EventArgs e)
		{
			base.OnVisibleChanged (e);
			if(this.Visible == true)
			{
				this.Refresh();
			}
		}


		public OperatorProfile CreatedAdmin(){
			Sett setting  = new Sett();
		    SettingsForm settingsForm = new SettingsForm(setting, "default", Constants.SettingMode.modeInit);
			// The profile is built from whatever the text boxes hold at call time; only
			// button3_Click applies the login and password checks.
			OperatorProfile opProfile= new OperatorProfile(adminLogin.Text, Functions.HashPassword(adminPassword1.Text, null), Constants.Profile.administrator, setting);

			return opProfile;
		}

		
		public OperatorProfile CreatedSDeveloper(){
			Sett setting  = new Sett();
		    SettingsForm settingsForm = new SettingsForm(setting, "default", Constants.SettingMode.modeInit);
			OperatorProfile opProfile= new OperatorProfile(superDeveloperLogin, Functions.HashPassword(superDeveloperPasword, null), Constants.Profile.superDeveloper, setting);
			return opProfile;
		}



	}
}
