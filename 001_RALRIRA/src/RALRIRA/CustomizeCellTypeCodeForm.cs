/*
 * Provides a dialog for listing, adding, changing and deleting the customized cell type codes in
 * the CustomizedCellTypeCodeList of the CtcPc passed in, where each code joins a part-1 pulse, a
 * part-2 pulse and a solution picked by name from ctcPc.programPulseDef. The list box shows only
 * the names of codes created by the given login or shared with all users, and selecting a name
 * looks up its object by name and loads its fields into the editor. Add New, Change and Delete
 * each set one of three mode flags and lock the list. Apply then acts on whichever flag is set and
 * edits the shared list in place, while Cancel clears all three flags and the editor. The
 * selection handlers enable Apply only when both pulses, the solution and the name are filled and
 * a mode is active; Delete enables it directly.
 */
using System;

using System.ComponentModel;

using System.Drawing;
using System.Windows.Forms;
using RALRIRA.Utils;


namespace RALRIRA
{
	/// <summary>
	/// Summary description for CustomizeCellTypeCodeForm.
	/// </summary>
	public class CustomizeCellTypeCodeForm : System.Windows.Forms.Form
	{
		private System.Windows.Forms.Label lPulse1;
		private System.Windows.Forms.Label lPulse2;
		private System.Windows.Forms.Label lSolution;
		private UserControls.CyterixCheckBox checkBoxAllUsers;
		private System.Windows.Forms.ListBox listBoxCellTypeCodes;
		private System.Windows.Forms.Button bOk;
		private System.Windows.Forms.Button bDelete;
		private System.Windows.Forms.Button bNew;
		private System.Windows.Forms.Label label1;
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.Button Change;
		private System.Windows.Forms.Button bApply;
		private System.Windows.Forms.Button bCancel;
		private System.Windows.Forms.Label lAddChange;
		/// <summary>
		/// Mode flags. Add New, Change and Delete each set one of these and disable the other two
		/// buttons, so at most one is set at a time. A successful Apply or Cancel clears it, and
		/// the selection and Apply-enable handlers read the flags to decide what is allowed.
		/// </summary>
		private bool changePosition = false;
		private bool deletePosition = false;
		private bool newPosition = false;
		/// <summary>
		/// Shared model object. Apply edits its CustomizedCellTypeCodeList in place, so the
		/// caller's object holds each change as soon as Apply succeeds, not only when OK is
		/// pressed.
		/// </summary>
		private CtcPc ctcPc;
		/// <summary>
		/// The code most recently built by the add path of Apply, and used only there.
		/// </summary>
		private CustomizedCellTypeCode customizedCtp;
		/// <summary>
		/// User name compared with cTCCreatedby. It decides which codes are listed and which can be
		/// changed or deleted, and it is stored as the creator on add and on change.
		/// </summary>
		private string login;
		private System.Windows.Forms.Button button1;
		private System.Windows.Forms.Label lCreatedModBy;
		private System.Windows.Forms.Label lUser;
		private System.Windows.Forms.Label lOn;
		private System.Windows.Forms.Label lDate;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.Label label3;
		private System.Windows.Forms.Label label4;
		private System.Windows.Forms.GroupBox groupBox1;
		private System.Windows.Forms.GroupBox groupBox2;
		private UserControls.CyterixTextBox textBoxComment;
		private UserControls.CyterixTextBox textBoxCellTypeCode;
		private UserControls.CyterixSolutionComboBox comboBoxSolution;
		private UserControls.CyterixCellTypeComboBox comboBoxPulse1;
		private UserControls.CyterixCellTypeComboBox comboBoxPulse2;
		private System.Windows.Forms.ToolTip toolTip;


		/// <summary>
		/// ctcPc and login must be stored before ShowValues runs, and ShowValues must follow
		/// InitializeComponent because it fills controls created there. The combo boxes are made
		/// read-only only after they are filled, and stay so until Add New or Change unlocks them.
		/// </summary>
		public CustomizeCellTypeCodeForm(CtcPc ctcPc,string login)
		{
			this.ctcPc = ctcPc;
			this.login = login;
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
			this.BackColor = Utils.RALRIRAColors.bgColorPaleBlue;
			checkBoxAllUsers.BackColor = UserControls.RALRIRAColors.bgColorPaleBlue;
			button1.BackColor = Utils.RALRIRAColors.buttonColor;
			bDelete.BackColor = Utils.RALRIRAColors.buttonColor;
			bApply.BackColor = Utils.RALRIRAColors.buttonColor;
			bCancel.BackColor = Utils.RALRIRAColors.buttonColor;
			bNew.BackColor = Utils.RALRIRAColors.buttonColor;
			bOk.BackColor = Utils.RALRIRAColors.buttonColor;
			Change.BackColor = Utils.RALRIRAColors.buttonColor;
			ShowValues();
			comboBoxPulse1.ReadOnly =true;
			comboBoxPulse2.ReadOnly = true;
			comboBoxSolution.ReadOnly = true;
		}

		/// <summary>
		/// Puts the form in browse mode with only Add New active, fills the three combo boxes with
		/// names from programPulseDef in list order, then adds the name of each visible code to the
		/// list box. A null code list leaves the list box empty.
		/// </summary>
		private void ShowValues()
		{
			bNew.Enabled = true;
			bDelete.Enabled = false;
			Change.Enabled = false;
			bApply.Enabled = false;
			bCancel.Enabled = false;
			textBoxCellTypeCode.Enabled = false;
			textBoxCellTypeCode.EditableState = UserControls.ControlStates.NOT_EDITABLE;
			checkBoxAllUsers.ReadOnly = true;
			checkBoxAllUsers.ReadOnly = true;
			foreach(Pulse1 pulse1 in ctcPc.programPulseDef.Program1pulse)
			{
				comboBoxPulse1.Items.Add(pulse1.name);
			}
			foreach(Pulse2 pulse2 in ctcPc.programPulseDef.Program2pulse)
			{
				comboBoxPulse2.Items.Add(pulse2.name);
			}
			foreach(Solution sol in ctcPc.programPulseDef.Solution)
			{
				comboBoxSolution.Items.Add(sol.name);
			}

			if(ctcPc.CustomizedCellTypeCodeList != null)
			{
				foreach(CustomizedCellTypeCode customizedCTC in ctcPc.CustomizedCellTypeCodeList)
				{
					// A private code of another user is left out. The list box holds names only,
					// so later lookups match by name under the same ownership rule.
					if(customizedCTC.cTCCreatedby == login || customizedCTC.cTCAvailableForAll)
					{
						listBoxCellTypeCodes.Items.Add(customizedCTC.cTCName);
					}
				}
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
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(CustomizeCellTypeCodeForm));
			this.toolTip = new System.Windows.Forms.ToolTip(this.components);
			this.checkBoxAllUsers = new UserControls.CyterixCheckBox();
			this.bOk = new System.Windows.Forms.Button();
			this.bDelete = new System.Windows.Forms.Button();
			this.bNew = new System.Windows.Forms.Button();
			this.Change = new System.Windows.Forms.Button();
			this.bApply = new System.Windows.Forms.Button();
			this.bCancel = new System.Windows.Forms.Button();
			this.button1 = new System.Windows.Forms.Button();
			this.textBoxComment = new UserControls.CyterixTextBox();
			this.textBoxCellTypeCode = new UserControls.CyterixTextBox();
			this.comboBoxSolution = new UserControls.CyterixSolutionComboBox(this.components);
			this.lPulse1 = new System.Windows.Forms.Label();
			this.lPulse2 = new System.Windows.Forms.Label();
			this.lSolution = new System.Windows.Forms.Label();
			this.listBoxCellTypeCodes = new System.Windows.Forms.ListBox();
			this.label1 = new System.Windows.Forms.Label();
			this.lAddChange = new System.Windows.Forms.Label();
			this.lCreatedModBy = new System.Windows.Forms.Label();
			this.lUser = new System.Windows.Forms.Label();
			this.lOn = new System.Windows.Forms.Label();
			this.lDate = new System.Windows.Forms.Label();
			this.label2 = new System.Windows.Forms.Label();
			this.label3 = new System.Windows.Forms.Label();
			this.label4 = new System.Windows.Forms.Label();
			this.groupBox1 = new System.Windows.Forms.GroupBox();
			this.groupBox2 = new System.Windows.Forms.GroupBox();
			this.comboBoxPulse2 = new UserControls.CyterixCellTypeComboBox(this.components);
			this.comboBoxPulse1 = new UserControls.CyterixCellTypeComboBox(this.components);
			this.groupBox1.SuspendLayout();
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
			// checkBoxAllUsers
			// 
			this.checkBoxAllUsers.BackColor = System.Drawing.SystemColors.Control;
			this.checkBoxAllUsers.Location = new System.Drawing.Point(8, 184);
			this.checkBoxAllUsers.Name = "checkBoxAllUsers";
			this.checkBoxAllUsers.Size = new System.Drawing.Size(136, 24);
			this.checkBoxAllUsers.TabIndex = 9;
			this.checkBoxAllUsers.Text = "Avalaible for all users";
			// 
			// bOk
			// 
			this.bOk.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.bOk.Location = new System.Drawing.Point(536, 296);
			this.bOk.Name = "bOk";
			this.bOk.Size = new System.Drawing.Size(64, 23);
			this.bOk.TabIndex = 13;
			this.bOk.Text = "OK";
			this.toolTip.SetToolTip(this.bOk, "Apply all changes and close the window.");
			this.bOk.Click += new System.EventHandler(this.bOk_Click);
			// 
			// bDelete
			// 
			this.bDelete.Location = new System.Drawing.Point(120, 264);
			this.bDelete.Name = "bDelete";
			this.bDelete.TabIndex = 15;
			this.bDelete.Text = "Delete";
			this.toolTip.SetToolTip(this.bDelete, "Delete cell type code");
			this.bDelete.Click += new System.EventHandler(this.bDelete_Click);
			// 
			// bNew
			// 
			this.bNew.Location = new System.Drawing.Point(120, 184);
			this.bNew.Name = "bNew";
			this.bNew.TabIndex = 16;
			this.bNew.Text = "Add New";
			this.toolTip.SetToolTip(this.bNew, "Create new cell type code");
			this.bNew.Click += new System.EventHandler(this.bNew_Click);
			// 
			// Change
			// 
			this.Change.Location = new System.Drawing.Point(120, 224);
			this.Change.Name = "Change";
			this.Change.TabIndex = 18;
			this.Change.Text = "Change";
			this.toolTip.SetToolTip(this.Change, "Edit selected cell type code");
			this.Change.Click += new System.EventHandler(this.Change_Click);
			// 
			// bApply
			// 
			this.bApply.Location = new System.Drawing.Point(376, 184);
			this.bApply.Name = "bApply";
			this.bApply.Size = new System.Drawing.Size(64, 23);
			this.bApply.TabIndex = 19;
			this.bApply.Text = "Apply";
			this.toolTip.SetToolTip(this.bApply, "Apply last change");
			this.bApply.Click += new System.EventHandler(this.bApply_Click);
			// 
			// bCancel
			// 
			this.bCancel.Location = new System.Drawing.Point(376, 216);
			this.bCancel.Name = "bCancel";
			this.bCancel.Size = new System.Drawing.Size(64, 23);
			this.bCancel.TabIndex = 20;
			this.bCancel.Text = "Cancel";
			this.toolTip.SetToolTip(this.bCancel, "Cancel last change");
			this.bCancel.Click += new System.EventHandler(this.bCancel_Click);
			// 
			// button1
			// 
			this.button1.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.button1.Location = new System.Drawing.Point(616, 296);
			this.button1.Name = "button1";
			this.button1.Size = new System.Drawing.Size(64, 23);
			this.button1.TabIndex = 22;
			this.button1.Text = "Cancel";
			this.toolTip.SetToolTip(this.button1, "Skip all changes");
			// 
			// textBoxComment
			// 
			this.textBoxComment.BackColor = System.Drawing.Color.White;
			this.textBoxComment.Enabled = false;
			this.textBoxComment.ForeColor = System.Drawing.Color.Black;
			this.textBoxComment.Location = new System.Drawing.Point(112, 136);
			this.textBoxComment.Multiline = true;
			this.textBoxComment.Name = "textBoxComment";
			this.textBoxComment.Size = new System.Drawing.Size(176, 40);
			this.textBoxComment.TabIndex = 31;
			this.textBoxComment.Text = "";
			// 
			// textBoxCellTypeCode
			// 
			this.textBoxCellTypeCode.Enabled = false;
			this.textBoxCellTypeCode.Location = new System.Drawing.Point(112, 16);
			this.textBoxCellTypeCode.Name = "textBoxCellTypeCode";
			this.textBoxCellTypeCode.Size = new System.Drawing.Size(176, 20);
			this.textBoxCellTypeCode.TabIndex = 32;
			this.textBoxCellTypeCode.Text = "";
			this.toolTip.SetToolTip(this.textBoxCellTypeCode, "Enter cell type code name.");
			this.textBoxCellTypeCode.TextChanged += new System.EventHandler(this.textBoxCellTypeCode_TextChanged);
			// 
			// comboBoxSolution
			// 
			this.comboBoxSolution.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.comboBoxSolution.Location = new System.Drawing.Point(112, 104);
			this.comboBoxSolution.Name = "comboBoxSolution";
			this.comboBoxSolution.Size = new System.Drawing.Size(176, 21);
			this.comboBoxSolution.TabIndex = 33;
			this.toolTip.SetToolTip(this.comboBoxSolution, "Select solution");
			this.comboBoxSolution.SelectedIndexChanged += new System.EventHandler(this.comboBoxSolution_SelectedIndexChanged);
			// 
			// lPulse1
			// 
			this.lPulse1.Location = new System.Drawing.Point(112, 48);
			this.lPulse1.Name = "lPulse1";
			this.lPulse1.Size = new System.Drawing.Size(56, 23);
			this.lPulse1.TabIndex = 5;
			this.lPulse1.Text = "part 1";
			// 
			// lPulse2
			// 
			this.lPulse2.Location = new System.Drawing.Point(192, 48);
			this.lPulse2.Name = "lPulse2";
			this.lPulse2.Size = new System.Drawing.Size(40, 23);
			this.lPulse2.TabIndex = 6;
			this.lPulse2.Text = "part2";
			// 
			// lSolution
			// 
			this.lSolution.Location = new System.Drawing.Point(8, 104);
			this.lSolution.Name = "lSolution";
			this.lSolution.Size = new System.Drawing.Size(56, 23);
			this.lSolution.TabIndex = 7;
			this.lSolution.Text = "Solution";
			// 
			// listBoxCellTypeCodes
			// 
			this.listBoxCellTypeCodes.Location = new System.Drawing.Point(8, 40);
			this.listBoxCellTypeCodes.Name = "listBoxCellTypeCodes";
			this.listBoxCellTypeCodes.Size = new System.Drawing.Size(192, 134);
			this.listBoxCellTypeCodes.TabIndex = 12;
			this.listBoxCellTypeCodes.SelectedValueChanged += new System.EventHandler(this.listBoxCellTypeCodes_SelectedValueChanged);
			// 
			// label1
			// 
			this.label1.Location = new System.Drawing.Point(16, 16);
			this.label1.Name = "label1";
			this.label1.TabIndex = 17;
			this.label1.Text = "Cell type code list";
			// 
			// lAddChange
			// 
			this.lAddChange.Location = new System.Drawing.Point(160, 184);
			this.lAddChange.Name = "lAddChange";
			this.lAddChange.Size = new System.Drawing.Size(200, 23);
			this.lAddChange.TabIndex = 21;
			this.lAddChange.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			this.lAddChange.Visible = false;
			// 
			// lCreatedModBy
			// 
			this.lCreatedModBy.Location = new System.Drawing.Point(240, 264);
			this.lCreatedModBy.Name = "lCreatedModBy";
			this.lCreatedModBy.Size = new System.Drawing.Size(112, 23);
			this.lCreatedModBy.TabIndex = 23;
			this.lCreatedModBy.Text = "Created/modified by";
			this.lCreatedModBy.Visible = false;
			// 
			// lUser
			// 
			this.lUser.Location = new System.Drawing.Point(240, 288);
			this.lUser.Name = "lUser";
			this.lUser.Size = new System.Drawing.Size(144, 23);
			this.lUser.TabIndex = 24;
			this.lUser.Text = "user";
			this.lUser.Visible = false;
			// 
			// lOn
			// 
			this.lOn.Location = new System.Drawing.Point(240, 312);
			this.lOn.Name = "lOn";
			this.lOn.Size = new System.Drawing.Size(24, 23);
			this.lOn.TabIndex = 25;
			this.lOn.Text = "on";
			this.lOn.Visible = false;
			// 
			// lDate
			// 
			this.lDate.Location = new System.Drawing.Point(264, 312);
			this.lDate.Name = "lDate";
			this.lDate.Size = new System.Drawing.Size(128, 23);
			this.lDate.TabIndex = 26;
			this.lDate.Text = "Date";
			this.lDate.Visible = false;
			// 
			// label2
			// 
			this.label2.Location = new System.Drawing.Point(8, 136);
			this.label2.Name = "label2";
			this.label2.TabIndex = 28;
			this.label2.Text = "Comment";
			// 
			// label3
			// 
			this.label3.Location = new System.Drawing.Point(8, 16);
			this.label3.Name = "label3";
			this.label3.TabIndex = 29;
			this.label3.Text = "New cell type code";
			// 
			// label4
			// 
			this.label4.Location = new System.Drawing.Point(8, 64);
			this.label4.Name = "label4";
			this.label4.Size = new System.Drawing.Size(98, 23);
			this.label4.TabIndex = 30;
			this.label4.Text = "Program code: 96-";
			// 
			// groupBox1
			// 
			this.groupBox1.Controls.Add(this.listBoxCellTypeCodes);
			this.groupBox1.Controls.Add(this.label1);
			this.groupBox1.Controls.Add(this.bDelete);
			this.groupBox1.Controls.Add(this.bNew);
			this.groupBox1.Controls.Add(this.Change);
			this.groupBox1.Location = new System.Drawing.Point(8, 8);
			this.groupBox1.Name = "groupBox1";
			this.groupBox1.Size = new System.Drawing.Size(208, 304);
			this.groupBox1.TabIndex = 31;
			this.groupBox1.TabStop = false;
			// 
			// groupBox2
			// 
			this.groupBox2.Controls.Add(this.comboBoxPulse2);
			this.groupBox2.Controls.Add(this.comboBoxPulse1);
			this.groupBox2.Controls.Add(this.comboBoxSolution);
			this.groupBox2.Controls.Add(this.textBoxCellTypeCode);
			this.groupBox2.Controls.Add(this.textBoxComment);
			this.groupBox2.Controls.Add(this.label4);
			this.groupBox2.Controls.Add(this.lPulse1);
			this.groupBox2.Controls.Add(this.lPulse2);
			this.groupBox2.Controls.Add(this.lSolution);
			this.groupBox2.Controls.Add(this.label3);
			this.groupBox2.Controls.Add(this.checkBoxAllUsers);
			this.groupBox2.Controls.Add(this.label2);
			this.groupBox2.Controls.Add(this.lAddChange);
			this.groupBox2.Controls.Add(this.bApply);
			this.groupBox2.Controls.Add(this.bCancel);
			this.groupBox2.Location = new System.Drawing.Point(240, 8);
			this.groupBox2.Name = "groupBox2";
			this.groupBox2.Size = new System.Drawing.Size(448, 248);
			this.groupBox2.TabIndex = 32;
			this.groupBox2.TabStop = false;
			// 
			// comboBoxPulse2
			// 
			this.comboBoxPulse2.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.comboBoxPulse2.Location = new System.Drawing.Point(192, 64);
			this.comboBoxPulse2.Name = "comboBoxPulse2";
			this.comboBoxPulse2.Size = new System.Drawing.Size(64, 21);
			this.comboBoxPulse2.TabIndex = 35;
			this.comboBoxPulse2.SelectedIndexChanged += new System.EventHandler(this.comboBoxPulse2_SelectedIndexChanged);
			// 
			// comboBoxPulse1
			// 
			this.comboBoxPulse1.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.comboBoxPulse1.Location = new System.Drawing.Point(112, 64);
			this.comboBoxPulse1.Name = "comboBoxPulse1";
			this.comboBoxPulse1.Size = new System.Drawing.Size(64, 21);
			this.comboBoxPulse1.TabIndex = 34;
			this.comboBoxPulse1.SelectedIndexChanged += new System.EventHandler(this.comboBoxPulse1_SelectedIndexChanged);
			// 
			// CustomizeCellTypeCodeForm
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(704, 333);
			this.Controls.Add(this.groupBox2);
			this.Controls.Add(this.groupBox1);
			this.Controls.Add(this.lDate);
			this.Controls.Add(this.lOn);
			this.Controls.Add(this.lUser);
			this.Controls.Add(this.lCreatedModBy);
			this.Controls.Add(this.button1);
			this.Controls.Add(this.bOk);
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.Name = "CustomizeCellTypeCodeForm";
			this.Text = "Define custom cell type code";
			this.groupBox1.ResumeLayout(false);
			this.groupBox2.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#endregion
		/// <summary>
		/// Disposes the designer container, which holds the tool tip, then lets the base form
		/// release its controls.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		/// <summary>
		/// Enters add mode by clearing and unlocking every editor field, resetting the share box
		/// and disabling the list, so the selection cannot move while a new code is entered. Apply
		/// stays off here; the change handlers turn it on once both pulses, the solution and the
		/// name are set.
		/// </summary>
		private void bNew_Click(object sender, System.EventArgs e)
		{
			lAddChange.Text = "Add new cell type code?";
			lAddChange.Visible = true;
			bDelete.Enabled = false;
			Change.Enabled = false;
			bNew.Enabled = false;
			bCancel.Enabled = true;
			newPosition = true;
			comboBoxPulse1.Enabled =true;
			comboBoxPulse2.Enabled = true;
			comboBoxSolution.Enabled = true;
			checkBoxAllUsers.Checked = false;
			textBoxCellTypeCode.Enabled = true;
			textBoxCellTypeCode.EditableState = UserControls.ControlStates.EDITABLE;
			checkBoxAllUsers.ReadOnly = false;
			textBoxComment.Enabled = true;
			textBoxComment.EditableState = UserControls.ControlStates.EDITABLE;
			checkBoxAllUsers.Enabled = true;
			checkBoxAllUsers.ReadOnly = false;
			// newPosition is already true when these resets fire the SelectedIndexChanged
			// handlers, and they still keep Apply off because the fields are empty.
			comboBoxPulse1.SelectedIndex = -1;
			comboBoxPulse2.SelectedIndex = -1;
			comboBoxSolution.SelectedIndex = -1;
			comboBoxSolution.WellValueMode = UserControls.WellValueModes.WITHOUT_DEFAUL_VALUE_AND_READ_ONLY;
			comboBoxPulse1.WellValueMode = UserControls.WellValueModes.WITHOUT_DEFAUL_VALUE_AND_READ_ONLY;
			comboBoxPulse2.WellValueMode = UserControls.WellValueModes.WITHOUT_DEFAUL_VALUE_AND_READ_ONLY;
			textBoxComment.Text = "";
			textBoxCellTypeCode.Text = "";
			comboBoxSolution.ReadOnly = false;
			comboBoxPulse1.ReadOnly = false;
			comboBoxPulse2.ReadOnly = false;
			
			listBoxCellTypeCodes.Enabled = false;
		}

		/// <summary>
		/// Enters delete mode without touching the editor. Apply is enabled at once because the
		/// selected code is already loaded. The list is disabled so that the index Apply removes is
		/// still the one shown.
		/// </summary>
		private void bDelete_Click(object sender, System.EventArgs e)
		{

			lAddChange.Text = "Delete cell type code?";
			lAddChange.Visible = true;
			deletePosition = true;
			bDelete.Enabled = false;
			Change.Enabled = false;
			bApply.Enabled = true;
			bCancel.Enabled = true;
			bNew.Enabled = false;
			listBoxCellTypeCodes.Enabled = false;
		}

		/// <summary>
		/// Acts only when a code is loaded, which the four non-empty fields stand for; otherwise
		/// the click does nothing. Unlike Add New it keeps the loaded values for editing and
		/// enables Apply right away.
		/// </summary>
		private void Change_Click(object sender, System.EventArgs e)
		{
			if(comboBoxPulse1.Text != "" && comboBoxPulse2.Text !="" && comboBoxSolution.Text != "" && textBoxCellTypeCode.Text != "")
			{
				lAddChange.Text = "Change cell type code?";
				lAddChange.Visible = true;
				bDelete.Enabled = false;
				Change.Enabled = false;
				bApply.Enabled = true;
				bCancel.Enabled = true;
				bNew.Enabled = false;
				changePosition = true;
				comboBoxPulse1.Enabled =true;
				comboBoxPulse2.Enabled = true;
				comboBoxSolution.Enabled = true;
				textBoxCellTypeCode.Enabled = true;
				textBoxCellTypeCode.EditableState = UserControls.ControlStates.EDITABLE;
				textBoxComment.Enabled = true;
				textBoxComment.EditableState = UserControls.ControlStates.EDITABLE;
				checkBoxAllUsers.ReadOnly = false;
				comboBoxSolution.WellValueMode = UserControls.WellValueModes.WITHOUT_DEFAUL_VALUE_AND_READ_ONLY;
				comboBoxPulse1.WellValueMode = UserControls.WellValueModes.WITHOUT_DEFAUL_VALUE_AND_READ_ONLY;
				comboBoxPulse2.WellValueMode = UserControls.WellValueModes.WITHOUT_DEFAUL_VALUE_AND_READ_ONLY;
				comboBoxSolution.ReadOnly = false;
				comboBoxPulse1.ReadOnly = false;
				comboBoxPulse2.ReadOnly = false;
				listBoxCellTypeCodes.Enabled = false;
			}
			
		}

		/// <summary>
		/// The button's DialogResult is OK, so a ShowDialog caller gets OK. Edits were already
		/// written to the code list by Apply.
		/// </summary>
		private void bOk_Click(object sender, System.EventArgs e)
		{
			this.Close();
		}

		/// <summary>
		/// Carries out the set mode flag, checked in the order add, change, delete. A branch clears
		/// its flag and the editor only on success. After a name clash or an ownership error the
		/// flag stays set.
		/// </summary>
		private void bApply_Click(object sender, System.EventArgs e)
		{
			bool match = false;
			// The combo boxes are locked and the list is re-enabled before any branch runs,
			// whatever its outcome.
			comboBoxSolution.ReadOnly = true;
			comboBoxPulse1.ReadOnly = true;
			comboBoxPulse2.ReadOnly = true;
			listBoxCellTypeCodes.Enabled = true;
			CustomizedCellTypeCode deleteElement = null;
			if(newPosition)
			{
				bool position = false;
				int pos = 0;
				bool nameNotUnique = false;
				
				// A name clashes if an existing code with that name is shared or belongs to this
				// login, so a same-named private code of another user is allowed. Each clash shows
				// its own error.
				foreach(CustomizedCellTypeCode ctc in ctcPc.CustomizedCellTypeCodeList)
				{
					if((ctc.cTCName == textBoxCellTypeCode.Text && ctc.cTCAvailableForAll) || (ctc.cTCName == textBoxCellTypeCode.Text && ctc.cTCCreatedby == login))
					{
						nameNotUnique = true;
						Functions.ShowError("Cell type code  " + ctc.cTCName + " already exists!", this);
					}
				}
				if(!nameNotUnique)
				{
					customizedCtp = new CustomizedCellTypeCode();
					customizedCtp.cTCName = textBoxCellTypeCode.Text;
					customizedCtp.cTCComment = textBoxComment.Text;
					customizedCtp.cTCAvailableForAll = checkBoxAllUsers.Checked;
					customizedCtp.cTCCreatedby = login;
					DateTime d = DateTime.Now;
					// Stored as year-month-day text with a four-digit year and a two-digit month
					// and day.
					customizedCtp.cTCDate = d.ToString("yyyy-MM-dd");

					#region Searching for first unused number
					
					
					// Finds the lowest cTCNumber that no code uses. pos starts at 0 and rises
					// while some code already holds it. With 0, 1 and 3 in use, 0 and 1 are taken
					// and 2 is chosen. With an empty list the loop ends at once with 0, and
					// numbers freed by deleted codes are reused.
					bool uberschreibbar = false;
					while(!uberschreibbar  && !position)
					{
						bool posBelegt = false;
						//if there are no elements yet
						if(ctcPc.CustomizedCellTypeCodeList.Count ==0)
						{
							position = true;
						}
						else
						{
							//go through all existing elements
							foreach(CustomizedCellTypeCode tmpCustomCellTypeCode in ctcPc.CustomizedCellTypeCodeList)
							{
								position = false;
								if(tmpCustomCellTypeCode.cTCNumber == pos)
								{
									posBelegt = true;
								}
							}
						}
						//if an element has the position pos
						if(posBelegt)
						{
							uberschreibbar = false;
						}
						else
						{
							uberschreibbar = true;
						}
						// pos advances only when it was found taken, so a free pos ends the loop
						// and keeps that value.
						if(!uberschreibbar && !position)
						{
							pos++;
						}
					}

					#endregion
						customizedCtp.cTCNumber = pos;

				

					// Pulses and the solution are matched by displayed name; if a name repeats,
					// the last match is kept.
					foreach(Pulse1 p1 in ctcPc.programPulseDef.Program1pulse)
					{
						if(comboBoxPulse1.Text == p1.name)
						{
							customizedCtp.pulse1 = p1;
						}
					}
					foreach(Pulse2 p2 in ctcPc.programPulseDef.Program2pulse)
					{
						if(comboBoxPulse2.Text == p2.name)
						{
							customizedCtp.pulse2 = p2;
						}
					}
					foreach(Solution s in ctcPc.programPulseDef.Solution)
					{
						if(comboBoxSolution.Text == s.name)
						{
							customizedCtp.sol = s;
						}
					}
					// The object goes into the shared list, and its name goes into the list box
					// through the alphabetical insert helper.
					ctcPc.CustomizedCellTypeCodeList.Add(customizedCtp);
					Functions.AddAlphabeticallyCustomCTC(listBoxCellTypeCodes,customizedCtp);
					// newPosition is cleared before the selection is set below. The selection
					// handler then sees no pending mode, loads the new code back into the editor
					// and enables Change and Delete, since this login created it.
					newPosition = false;
					lAddChange.Visible = false;
					bApply.Enabled = false;
					bCancel.Enabled = false;
					comboBoxPulse1.WellValueMode = UserControls.WellValueModes.DEFAUL_VALUE_AND_READ_ONLY;
					comboBoxPulse2.WellValueMode = UserControls.WellValueModes.DEFAUL_VALUE_AND_READ_ONLY;
					comboBoxSolution.WellValueMode = UserControls.WellValueModes.DEFAUL_VALUE_AND_READ_ONLY;
					comboBoxPulse1.SelectedIndex = -1;
					comboBoxPulse2.SelectedIndex = -1;
					comboBoxSolution.SelectedIndex = -1;
					textBoxCellTypeCode.Text = "";
					textBoxComment.Text = "";
					textBoxCellTypeCode.Enabled = false;
					textBoxCellTypeCode.EditableState = UserControls.ControlStates.NOT_EDITABLE;
					textBoxComment.Enabled= false;
					textBoxComment.EditableState = UserControls.ControlStates.NOT_EDITABLE;
					checkBoxAllUsers.ReadOnly = true;
					listBoxCellTypeCodes.SelectedItem = customizedCtp.cTCName;
					bNew.Enabled = true;
				}

			}
			else if(changePosition)
			{
				// The selected name is looked up among this login's own codes, and the last match
				// is kept. A shared code of another user is not found, which leads to the error at
				// the end of this branch.
				bool position = false;
				bool changeTest = false;
				CustomizedCellTypeCode changeElement = null;
				if(ctcPc.CustomizedCellTypeCodeList != null)
				{
					foreach(CustomizedCellTypeCode ce in ctcPc.CustomizedCellTypeCodeList)
					{
						if((string)listBoxCellTypeCodes.SelectedItem == ce.cTCName && ce.cTCCreatedby == login)
						{
							changeElement = ce;
							position = true;
						}
					}
				}
				if(position)
				{
					if(ctcPc.CustomizedCellTypeCodeList != null)
					{
						foreach(CustomizedCellTypeCode ce in ctcPc.CustomizedCellTypeCodeList)
						{
							// The new name clashes with another same-named code of this login, or
							// with any same-named code when the change marks it shared. So sharing
							// a code is refused when its name is already in use by anyone.
							if(textBoxCellTypeCode.Text == ce.cTCName && changeElement != ce && (login == ce.cTCCreatedby || checkBoxAllUsers.Checked ))
							{
								changeTest = true;
								Functions.ShowError("Can not change, name already exists",this);
							}
						}
					}

					if(!changeTest)
					{
						// The object is edited in place. Owner, date and comment are rewritten,
						// and the name only when its box is not empty.
						changeElement.cTCAvailableForAll = checkBoxAllUsers.Checked;
						changeElement.cTCCreatedby = login;
						DateTime dTime = DateTime.Today;
						changeElement.cTCDate = dTime.ToString("yyyy-MM-dd");
						changeElement.cTCComment = textBoxComment.Text;
						if(textBoxCellTypeCode.Text != "")
						{
							changeElement.cTCName = textBoxCellTypeCode.Text;
						}	
						foreach(Pulse1 p1 in ctcPc.programPulseDef.Program1pulse)
						{
							if(comboBoxPulse1.Text == p1.name)
							{
								changeElement.pulse1 = p1;
							}
						}
						foreach(Pulse2 p2 in ctcPc.programPulseDef.Program2pulse)
						{
							if(comboBoxPulse2.Text == p2.name)
							{
								changeElement.pulse2 = p2;
							}
						}
						foreach(Solution s in ctcPc.programPulseDef.Solution)
						{
							if(comboBoxSolution.Text == s.name)
							{
								changeElement.sol = s;
							}
						}
						lAddChange.Visible = false;
						bApply.Enabled = false;
						bCancel.Enabled = false;
						bNew.Enabled = true;
						changePosition = false;
						// Change and Delete are re-enabled here; the list entry is then replaced
						// by removing the selected index and appending the name at the end.
						if((string) listBoxCellTypeCodes.SelectedItem !="")
						{
							Change.Enabled = true;
							bDelete.Enabled = true;
						}
						// RemoveAt relies on the selection still being the edited code, which
						// holds because the list stayed disabled during the change.
						listBoxCellTypeCodes.Items.RemoveAt(listBoxCellTypeCodes.SelectedIndex);
						listBoxCellTypeCodes.Items.Add(changeElement.cTCName);
				

					

						textBoxCellTypeCode.Enabled = false;
						textBoxCellTypeCode.EditableState = UserControls.ControlStates.NOT_EDITABLE;
						textBoxComment.Enabled = false;
						textBoxComment.EditableState = UserControls.ControlStates.NOT_EDITABLE;
						checkBoxAllUsers.ReadOnly = true;
						// Clearing the selection fires the selection handler, which empties the
						// editor, hides the creator labels and, with no mode pending, disables
						// Change and Delete again.
						listBoxCellTypeCodes.SelectedIndex = -1;
					}

				}
				else
				{
					Functions.ShowError("Can not change, was not created by you",this);
				}
			}
			else if(deletePosition)
			{
				if(ctcPc.CustomizedCellTypeCodeList != null)
				{
					foreach(CustomizedCellTypeCode ce in ctcPc.CustomizedCellTypeCodeList)
					{
						// The first code of this user whose name matches the selection is removed.
						// The match flag stops later codes with the same name from replacing it.
						if((string)listBoxCellTypeCodes.SelectedItem == ce.cTCName && !match && ce.cTCCreatedby == login)
						{
							deleteElement = ce;
							match = true;
						}
					}
				}
				// On success both the object and the list entry at the selected index are removed,
				// and clearing the selection then empties the editor through the selection
				// handler. Without a match nothing is removed and delete mode stays set.
				if(match)
				{
					deletePosition = false;
					ctcPc.CustomizedCellTypeCodeList.Remove(deleteElement);
					listBoxCellTypeCodes.Items.RemoveAt(listBoxCellTypeCodes.SelectedIndex);
					lAddChange.Visible = false;
					bApply.Enabled = false;
					bCancel.Enabled = false;
					bNew.Enabled = true;
					listBoxCellTypeCodes.SelectedIndex = -1;
				}
				
			}
			// Focus goes back to the list after every branch, when the list can take it.
			if(listBoxCellTypeCodes.CanFocus) listBoxCellTypeCodes.Focus();
			// The share flag is reset after an Apply that leaves no code selected and nothing pending.
			if(!newPosition && !changePosition && !deletePosition && listBoxCellTypeCodes.SelectedIndex == -1) checkBoxAllUsers.Checked = false;
		}

		/// <summary>
		/// Leaves any mode without touching the code list. It clears all three flags and the
		/// editor, relocks the fields and re-enables the list. Clearing the selection at the end
		/// fires the selection handler, which hides the creator labels and keeps Change and Delete
		/// off.
		/// </summary>
		private void bCancel_Click(object sender, System.EventArgs e)
		{
			comboBoxSolution.ReadOnly = true;
			comboBoxPulse1.ReadOnly = true;
			comboBoxPulse2.ReadOnly = true;
			listBoxCellTypeCodes.Enabled = true;
			comboBoxPulse1.SelectedIndex = -1;
			comboBoxPulse2.SelectedIndex = -1;
			comboBoxSolution.SelectedIndex = -1;
			textBoxCellTypeCode.Text = "";
			textBoxComment.Text = "";
			Change.Enabled = false;
			bDelete.Enabled = false;
			lAddChange.Visible = false;
			bNew.Enabled = true;
			bApply.Enabled = false;
			bCancel.Enabled = false;
			newPosition = false;
			changePosition = false;
			deletePosition = false;
			textBoxCellTypeCode.Enabled = false;
			textBoxCellTypeCode.EditableState = UserControls.ControlStates.NOT_EDITABLE;
			textBoxComment.Enabled = false;
			textBoxComment.EditableState = UserControls.ControlStates.NOT_EDITABLE;
			checkBoxAllUsers.ReadOnly = true;
			listBoxCellTypeCodes.SelectedIndex = -1;
			if(listBoxCellTypeCodes.CanFocus) listBoxCellTypeCodes.Focus();
		}

		private void comboBoxPulse1_TextChanged(object sender, System.EventArgs e)
		{
			if(comboBoxPulse1.SelectedIndex != -1 && comboBoxPulse2.SelectedIndex != -1 &&comboBoxSolution.SelectedIndex != -1 && textBoxCellTypeCode.Text != "" && (newPosition || changePosition || deletePosition))
			{
				bApply.Enabled = true;
			}
			else
			{
				bApply.Enabled = false;
			}
		}

		/// <summary>
		/// Apply rule: both pulses and the solution must be selected, the name must not be empty
		/// and a mode must be active. The part-2, solution and name handlers repeat this test, so a
		/// change in any of the four fields checks it again.
		/// </summary>
		private void comboBoxPulse1_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			if(comboBoxPulse1.SelectedIndex != -1 && comboBoxPulse2.SelectedIndex != -1 &&comboBoxSolution.SelectedIndex != -1 && textBoxCellTypeCode.Text != "" && (newPosition || changePosition || deletePosition))
			{
				bApply.Enabled = true;
			}
			else
			{
				bApply.Enabled = false;
			}
		}

		/// <summary>
		/// Same Apply rule as for the part-1 combo box.
		/// </summary>
		private void comboBoxPulse2_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			if(comboBoxPulse1.SelectedIndex != -1 && comboBoxPulse2.SelectedIndex != -1 &&comboBoxSolution.SelectedIndex != -1 && textBoxCellTypeCode.Text != "" && (newPosition || changePosition || deletePosition))
			{
				bApply.Enabled = true;
			}
			else
			{
				bApply.Enabled = false;
			}
		}

		/// <summary>
		/// Same Apply rule as for the part-1 combo box.
		/// </summary>
		private void comboBoxSolution_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			if(comboBoxPulse1.SelectedIndex != -1 && comboBoxPulse2.SelectedIndex != -1 &&comboBoxSolution.SelectedIndex != -1 && textBoxCellTypeCode.Text != "" && (newPosition || changePosition || deletePosition))
			{
				bApply.Enabled = true;
			}
			else
			{
				bApply.Enabled = false;
			}
		}
		private void comboBoxPulse2_TextChanged(object sender, System.EventArgs e)
		{
			if(comboBoxPulse1.SelectedIndex != -1 && comboBoxPulse2.SelectedIndex != -1 &&comboBoxSolution.SelectedIndex != -1 && textBoxCellTypeCode.Text != "" && (newPosition || changePosition || deletePosition))
			{
				bApply.Enabled = true;
			}
			else
			{
				bApply.Enabled = false;
			}
		}
		private void comboBoxSolution_TextChanged(object sender, System.EventArgs e)
		{
			if(comboBoxPulse1.SelectedIndex != -1 && comboBoxPulse2.SelectedIndex != -1 &&comboBoxSolution.SelectedIndex != -1 && textBoxCellTypeCode.Text != "" && (newPosition || changePosition || deletePosition))
			{
				bApply.Enabled = true;
			}
			else
			{
				bApply.Enabled = false;
			}
		}

		/// <summary>
		/// Typing the name checks the same Apply rule, so emptying the name turns Apply off.
		/// </summary>
		private void textBoxCellTypeCode_TextChanged(object sender, System.EventArgs e)
		{
			if(comboBoxPulse1.SelectedIndex != -1 && comboBoxPulse2.SelectedIndex != -1 &&comboBoxSolution.SelectedIndex != -1 && textBoxCellTypeCode.Text != "" && (newPosition || changePosition || deletePosition))
			{
			
				bApply.Enabled = true;
			}
			else
			{
				bApply.Enabled = false;
			}
		}

		/// <summary>
		/// Fires on user selection and also whenever code sets SelectedIndex or SelectedItem, which
		/// is how Apply and Cancel reload or clear the editor. Outside a mode, Change and Delete
		/// first follow whether anything is selected, and the ownership test below then narrows
		/// them.
		/// </summary>
		private void listBoxCellTypeCodes_SelectedValueChanged(object sender, System.EventArgs e)
		{
			if(!deletePosition && !changePosition && !newPosition)
			{
				if(listBoxCellTypeCodes.SelectedIndex != -1)
				{
					bDelete.Enabled = true;
					Change.Enabled = true;
				}
				else
				{
					bDelete.Enabled = false;
					Change.Enabled = false;
				}
			}
			bool find = false;
			CustomizedCellTypeCode elementSelected = null;
			if(ctcPc.CustomizedCellTypeCodeList != null)
			{
				foreach(CustomizedCellTypeCode ce in ctcPc.CustomizedCellTypeCodeList)
				{
					// Codes this user can see are looked up by display name, and the first match
					// wins. The list box holds names only, not the objects.
					if((string)listBoxCellTypeCodes.SelectedItem == ce.cTCName && !find && (ce.cTCCreatedby == login || ce.cTCAvailableForAll))
					{
						elementSelected = ce;
						find = true;
					}
				}
			}
			// Only the creator may change or delete a code. A shared code of another user is shown
			// with its creator and date, but its buttons stay off.
			if(find)
			{
				lUser.Visible = true;
				lDate.Visible = true;
				lOn.Visible = true;
				lCreatedModBy.Visible = true;
				lUser.Text = elementSelected.cTCCreatedby;
				lDate.Text = elementSelected.cTCDate;
				// The found code must have pulse1, pulse2 and sol set, because their names are
				// read here and written as text into the combo boxes.
				comboBoxPulse1.Text = elementSelected.pulse1.name;
				comboBoxPulse2.Text = elementSelected.pulse2.name;
				comboBoxSolution.Text = elementSelected.sol.name;
				textBoxCellTypeCode.Text = elementSelected.cTCName;
				textBoxComment.Text = elementSelected.cTCComment;
				checkBoxAllUsers.Checked = elementSelected.cTCAvailableForAll;
				if(elementSelected.cTCCreatedby == login&&  !newPosition && !deletePosition && !changePosition)
				{
					Change.Enabled = true;
					bDelete.Enabled = true;
				}
				else
				{
					Change.Enabled = false;
					bDelete.Enabled = false;
				}
			}
			else
			{
				// No match, including a cleared selection, empties the editor and leaves the share
				// box unchecked and read-only.
				lUser.Visible = false;
				lDate.Visible = false;
				lOn.Visible = false;
				lCreatedModBy.Visible = false;
				comboBoxPulse1.SelectedIndex = -1;
				comboBoxPulse2.SelectedIndex = -1;
				comboBoxSolution.SelectedIndex = -1;
				textBoxCellTypeCode.Text = "";
				textBoxComment.Text = "";
				checkBoxAllUsers.Checked = false;
				checkBoxAllUsers.ReadOnly = true;
			}
		}
	}
}
