/*
 * A dialog of check boxes that picks which parameters a report shows. The caller builds it with a
 * devMode flag, shows it and then reads the public check boxes' Checked values. OK and Cancel
 * close it through their DialogResult settings, and the form holds no logic of its own beyond
 * setup. Unless devMode is set, the constructor hides the eight boxes in the right-hand column.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace RALRIRA
{
	/// <summary>
	/// Summary description for CustomizeReportForm.
	/// </summary>
	public class CustomizeReportForm : System.Windows.Forms.Form
	{
		private System.Windows.Forms.Label label1;
		/// <summary>
		/// These are public so the calling code can preset and read each box's Checked state,
		/// because the form never reads them itself.
		/// </summary>
		public System.Windows.Forms.CheckBox checkBoxCellType;
		public System.Windows.Forms.CheckBox checkBoxCellAmount;
		public System.Windows.Forms.CheckBox checkBoxProgramCode1;
		public System.Windows.Forms.CheckBox checkBoxSubstrate;
		public System.Windows.Forms.CheckBox checkBoxSubstrateAmount;
		public System.Windows.Forms.CheckBox checkBoxProgramCode2;
		public System.Windows.Forms.CheckBox checkBoxCTC;
		public System.Windows.Forms.CheckBox checkBoxSolution;
		public System.Windows.Forms.Button buttonOK;
		public System.Windows.Forms.Button buttonCancel;
		public System.Windows.Forms.CheckBox checkBoxU1;
		public System.Windows.Forms.CheckBox checkBoxT1;
		public System.Windows.Forms.CheckBox checkBoxT1max;
		public System.Windows.Forms.CheckBox checkBoxT1pause;
		public System.Windows.Forms.CheckBox checkBoxI2;
		public System.Windows.Forms.CheckBox checkBoxT2;
		public System.Windows.Forms.CheckBox checkBoxT2lim;
		public System.Windows.Forms.CheckBox checkBoxKvalue;
		private System.Windows.Forms.ToolTip toolTip;
	    
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components;

		/// <summary>
		/// The devMode flag only decides whether the right-hand column (x = 152, from checkBoxU1
		/// down to checkBoxKvalue) is visible.
		/// </summary>
		public CustomizeReportForm(bool devMode)
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
			// The colours are set after InitializeComponent so they override the values the
			// designer code assigns.
			this.BackColor = RALRIRA.Utils.RALRIRAColors.bgColorPaleBlue;
			this.buttonCancel.BackColor = RALRIRA.Utils.RALRIRAColors.buttonColor;
			this.buttonOK.BackColor = RALRIRA.Utils.RALRIRAColors.buttonColor;

			// Hiding a box does not change its Checked value, so a caller that reads a hidden box
			// still gets whatever it was set to.
			if(!devMode)
			{
				this.checkBoxU1.Visible = false;
				this.checkBoxT1.Visible = false;
				this.checkBoxT1pause.Visible = false;
				this.checkBoxT1max.Visible = false;
				this.checkBoxI2.Visible = false;
				this.checkBoxT2.Visible = false;
				this.checkBoxT2lim.Visible = false;
				this.checkBoxKvalue.Visible = false;
			}
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			// Only the managed path frees the container, which owns the toolTip component created
			// in InitializeComponent.
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(CustomizeReportForm));
			this.toolTip = new System.Windows.Forms.ToolTip(this.components);
			this.buttonOK = new System.Windows.Forms.Button();
			this.buttonCancel = new System.Windows.Forms.Button();
			this.label1 = new System.Windows.Forms.Label();
			this.checkBoxCellType = new System.Windows.Forms.CheckBox();
			this.checkBoxCellAmount = new System.Windows.Forms.CheckBox();
			this.checkBoxProgramCode1 = new System.Windows.Forms.CheckBox();
			this.checkBoxSubstrate = new System.Windows.Forms.CheckBox();
			this.checkBoxSubstrateAmount = new System.Windows.Forms.CheckBox();
			this.checkBoxProgramCode2 = new System.Windows.Forms.CheckBox();
			this.checkBoxCTC = new System.Windows.Forms.CheckBox();
			this.checkBoxSolution = new System.Windows.Forms.CheckBox();
			this.checkBoxU1 = new System.Windows.Forms.CheckBox();
			this.checkBoxT1 = new System.Windows.Forms.CheckBox();
			this.checkBoxT1max = new System.Windows.Forms.CheckBox();
			this.checkBoxT1pause = new System.Windows.Forms.CheckBox();
			this.checkBoxI2 = new System.Windows.Forms.CheckBox();
			this.checkBoxT2 = new System.Windows.Forms.CheckBox();
			this.checkBoxT2lim = new System.Windows.Forms.CheckBox();
			this.checkBoxKvalue = new System.Windows.Forms.CheckBox();
			this.SuspendLayout();
			// 
			// toolTip
			// 
			this.toolTip.AutoPopDelay = 5000;
			this.toolTip.InitialDelay = 1000;
			this.toolTip.ReshowDelay = 500;
			this.toolTip.ShowAlways = true;
			// 
			// buttonOK
			// 
			this.buttonOK.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.buttonOK.Location = new System.Drawing.Point(184, 464);
			this.buttonOK.Name = "buttonOK";
			this.buttonOK.TabIndex = 10;
			this.buttonOK.Text = "OK";
			this.toolTip.SetToolTip(this.buttonOK, "Apply changes");
			// 
			// buttonCancel
			// 
			this.buttonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.buttonCancel.Location = new System.Drawing.Point(48, 464);
			this.buttonCancel.Name = "buttonCancel";
			this.buttonCancel.TabIndex = 11;
			this.buttonCancel.Text = "Cancel";
			this.toolTip.SetToolTip(this.buttonCancel, "Cancel changes");
			// 
			// label1
			// 
			this.label1.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(238)));
			this.label1.Location = new System.Drawing.Point(32, 24);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(232, 32);
			this.label1.TabIndex = 1;
			this.label1.Text = "Select parameters to display";
			this.label1.TextAlign = System.Drawing.ContentAlignment.TopCenter;
			// 
			// checkBoxCellType
			// 
			this.checkBoxCellType.Location = new System.Drawing.Point(24, 80);
			this.checkBoxCellType.Name = "checkBoxCellType";
			this.checkBoxCellType.TabIndex = 2;
			this.checkBoxCellType.Text = "Cell type";
			// 
			// checkBoxCellAmount
			// 
			this.checkBoxCellAmount.Location = new System.Drawing.Point(24, 120);
			this.checkBoxCellAmount.Name = "checkBoxCellAmount";
			this.checkBoxCellAmount.TabIndex = 3;
			this.checkBoxCellAmount.Text = "Cell amount";
			// 
			// checkBoxProgramCode1
			// 
			this.checkBoxProgramCode1.Location = new System.Drawing.Point(24, 240);
			this.checkBoxProgramCode1.Name = "checkBoxProgramCode1";
			this.checkBoxProgramCode1.TabIndex = 4;
			this.checkBoxProgramCode1.Text = "Program code1";
			// 
			// checkBoxSubstrate
			// 
			this.checkBoxSubstrate.Location = new System.Drawing.Point(24, 160);
			this.checkBoxSubstrate.Name = "checkBoxSubstrate";
			this.checkBoxSubstrate.TabIndex = 5;
			this.checkBoxSubstrate.Text = "Substrate";
			// 
			// checkBoxSubstrateAmount
			// 
			this.checkBoxSubstrateAmount.Location = new System.Drawing.Point(24, 200);
			this.checkBoxSubstrateAmount.Name = "checkBoxSubstrateAmount";
			this.checkBoxSubstrateAmount.Size = new System.Drawing.Size(112, 24);
			this.checkBoxSubstrateAmount.TabIndex = 6;
			this.checkBoxSubstrateAmount.Text = "SubstrateAmount";
			// 
			// checkBoxProgramCode2
			// 
			this.checkBoxProgramCode2.Location = new System.Drawing.Point(24, 280);
			this.checkBoxProgramCode2.Name = "checkBoxProgramCode2";
			this.checkBoxProgramCode2.TabIndex = 7;
			this.checkBoxProgramCode2.Text = "Program code2";
			// 
			// checkBoxCTC
			// 
			this.checkBoxCTC.Location = new System.Drawing.Point(24, 320);
			this.checkBoxCTC.Name = "checkBoxCTC";
			this.checkBoxCTC.TabIndex = 8;
			this.checkBoxCTC.Text = "Cell type code";
			// 
			// checkBoxSolution
			// 
			this.checkBoxSolution.Location = new System.Drawing.Point(24, 360);
			this.checkBoxSolution.Name = "checkBoxSolution";
			this.checkBoxSolution.TabIndex = 9;
			this.checkBoxSolution.Text = "Solution";
			// 
			// checkBoxU1
			// 
			this.checkBoxU1.Location = new System.Drawing.Point(152, 80);
			this.checkBoxU1.Name = "checkBoxU1";
			this.checkBoxU1.TabIndex = 12;
			this.checkBoxU1.Text = "U1";
			// 
			// checkBoxT1
			// 
			this.checkBoxT1.Location = new System.Drawing.Point(152, 120);
			this.checkBoxT1.Name = "checkBoxT1";
			this.checkBoxT1.TabIndex = 13;
			this.checkBoxT1.Text = "T1";
			// 
			// checkBoxT1max
			// 
			this.checkBoxT1max.Location = new System.Drawing.Point(152, 160);
			this.checkBoxT1max.Name = "checkBoxT1max";
			this.checkBoxT1max.TabIndex = 14;
			this.checkBoxT1max.Text = "T1 max";
			// 
			// checkBoxT1pause
			// 
			this.checkBoxT1pause.Location = new System.Drawing.Point(152, 200);
			this.checkBoxT1pause.Name = "checkBoxT1pause";
			this.checkBoxT1pause.TabIndex = 15;
			this.checkBoxT1pause.Text = "T1 pause";
			// 
			// checkBoxI2
			// 
			this.checkBoxI2.Location = new System.Drawing.Point(152, 240);
			this.checkBoxI2.Name = "checkBoxI2";
			this.checkBoxI2.TabIndex = 16;
			this.checkBoxI2.Text = "I2";
			// 
			// checkBoxT2
			// 
			this.checkBoxT2.Location = new System.Drawing.Point(152, 280);
			this.checkBoxT2.Name = "checkBoxT2";
			this.checkBoxT2.TabIndex = 17;
			this.checkBoxT2.Text = "T2";
			// 
			// checkBoxT2lim
			// 
			this.checkBoxT2lim.Location = new System.Drawing.Point(152, 320);
			this.checkBoxT2lim.Name = "checkBoxT2lim";
			this.checkBoxT2lim.TabIndex = 18;
			this.checkBoxT2lim.Text = "T2 lim";
			// 
			// checkBoxKvalue
			// 
			this.checkBoxKvalue.Location = new System.Drawing.Point(152, 360);
			this.checkBoxKvalue.Name = "checkBoxKvalue";
			this.checkBoxKvalue.TabIndex = 19;
			this.checkBoxKvalue.Text = "U2";
			// 
			// CustomizeReportForm
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(288, 510);
			this.Controls.Add(this.checkBoxKvalue);
			this.Controls.Add(this.checkBoxT2lim);
			this.Controls.Add(this.checkBoxT2);
			this.Controls.Add(this.checkBoxI2);
			this.Controls.Add(this.checkBoxT1pause);
			this.Controls.Add(this.checkBoxT1max);
			this.Controls.Add(this.checkBoxT1);
			this.Controls.Add(this.checkBoxU1);
			this.Controls.Add(this.buttonCancel);
			this.Controls.Add(this.buttonOK);
			this.Controls.Add(this.checkBoxSolution);
			this.Controls.Add(this.checkBoxCTC);
			this.Controls.Add(this.checkBoxProgramCode2);
			this.Controls.Add(this.checkBoxSubstrateAmount);
			this.Controls.Add(this.checkBoxSubstrate);
			this.Controls.Add(this.checkBoxProgramCode1);
			this.Controls.Add(this.checkBoxCellAmount);
			this.Controls.Add(this.checkBoxCellType);
			this.Controls.Add(this.label1);
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.Name = "CustomizeReportForm";
			this.Text = "CustomizeReportForm";
			this.ResumeLayout(false);
		}
		#endregion
	}
}
