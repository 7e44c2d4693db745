/*
 * A dialog of check boxes, on up to three tab pages, where the user picks which parameters a
 * result report shows. The controls are created and laid out in InitializeComponent. The
 * constructor then recolours the form and removes pages or hides boxes according to its two flags.
 * The check boxes and the OK and Cancel buttons are public, so code outside the form can set or
 * read their Checked state. The buttons carry DialogResult.OK and DialogResult.Cancel, so a modal
 * ShowDialog call returns the matching result.
 */
namespace RALRIRA
{
	using System;
	using System.Drawing;
	using System.ComponentModel;
	using System.Windows.Forms;

	public class CustomizeResultReportForm : System.Windows.Forms.Form
	{
		private System.Windows.Forms.Label label1;
		public System.Windows.Forms.Button buttonCancel;
		public System.Windows.Forms.Button buttonOK;
		private System.Windows.Forms.TabPage tabPage1;
		private System.ComponentModel.Container components = null;

		/// <summary>
		/// The boxes from here to checkBoxCellType sit on the "Parameters" page and start
		/// unchecked.
		/// </summary>
		public System.Windows.Forms.CheckBox checkBoxError;
		public System.Windows.Forms.CheckBox checkBoxKvalue;
		public System.Windows.Forms.CheckBox checkBoxT2lim;
		public System.Windows.Forms.CheckBox checkBoxT2;
		public System.Windows.Forms.CheckBox checkBoxI2;
		public System.Windows.Forms.CheckBox checkBoxT1pause;
		public System.Windows.Forms.CheckBox checkBoxT1max;
		public System.Windows.Forms.CheckBox checkBoxT1;
		public System.Windows.Forms.CheckBox checkBoxU1;
		public System.Windows.Forms.CheckBox checkBoxSolution;
		public System.Windows.Forms.CheckBox checkBoxCTC;
		public System.Windows.Forms.CheckBox checkBoxProgramCode2;
		public System.Windows.Forms.CheckBox checkBoxSubstrateAmount;
		public System.Windows.Forms.CheckBox checkBoxSubstrate;
		public System.Windows.Forms.CheckBox checkBoxProgramCode1;
		public System.Windows.Forms.CheckBox checkBoxCellAmount;
		public System.Windows.Forms.CheckBox checkBoxCellType;
		private System.Windows.Forms.TabPage tabPage2;
		/// <summary>
		/// Boxes from here to checkBoxCap1cal sit on the "Monitoring parameters" page, which is
		/// only shown when both constructor flags are true.
		/// </summary>
		public System.Windows.Forms.CheckBox checkBoxIst2;
		public System.Windows.Forms.CheckBox checkBoxU5cal;
		public System.Windows.Forms.CheckBox checkBoxU3cal;
		public System.Windows.Forms.CheckBox checkBoxIscal;
		public System.Windows.Forms.CheckBox checkBoxImcal;
		public System.Windows.Forms.CheckBox checkBoxRl;
		public System.Windows.Forms.CheckBox checkBoxletzterI;
		public System.Windows.Forms.CheckBox checkBoxT2max;
		public System.Windows.Forms.CheckBox checkBoxOhmcal;
		public System.Windows.Forms.CheckBox checkBoxClkreg;
		public System.Windows.Forms.CheckBox checkBoxPicResult;
		public System.Windows.Forms.CheckBox checkBoxDspResult;
		public System.Windows.Forms.CheckBox checkBoxCap2cal;
		public System.Windows.Forms.CheckBox checkBoxU3val;
		public System.Windows.Forms.CheckBox checkBoxEr;
		public System.Windows.Forms.CheckBox checkBoxT2reg;
		public System.Windows.Forms.CheckBox checkBoxQ;
		public System.Windows.Forms.CheckBox checkBoxIst1;
		public System.Windows.Forms.CheckBox checkBoxU4hold;
		public System.Windows.Forms.CheckBox checkBoxU5val;
		public System.Windows.Forms.CheckBox checkBoxU4sval;
		public System.Windows.Forms.CheckBox checkBoxU4scal;
		public System.Windows.Forms.CheckBox checkBoxU4hcal;
		public System.Windows.Forms.CheckBox checkBoxCap1cal;
		private System.Windows.Forms.TabPage tabPageSampledPulse;
		private System.Windows.Forms.Label label2;
		/// <summary>
		/// The six sampled-pulse boxes start checked, and the page's label says they affect only
		/// the CSV output.
		/// </summary>
		public System.Windows.Forms.CheckBox checkBoxPulse2;
		public System.Windows.Forms.CheckBox checkBoxLen2;
		public System.Windows.Forms.CheckBox checkBoxDt2;
		public System.Windows.Forms.CheckBox checkBoxPulse1;
		public System.Windows.Forms.CheckBox checkBoxLen1;
		public System.Windows.Forms.CheckBox checkBoxDt1;
		private DorbeLio.DorbeLio tabControl1;

		/// <summary>
		/// With devMode false, both extra pages go and the first page keeps only cell, substrate,
		/// program code, solution and error boxes. With devMode true but valueTransfer false, both
		/// pages go and every first-page box stays. With both true, all three pages stay.
		/// </summary>
		public CustomizeResultReportForm(bool devMode, bool valueTransfer)
		{
			//
			// Required for Windows Form Designer support
			//
			this.InitializeComponent();
			// The colours are set after InitializeComponent so they override the designer's
			// defaults.
			this.BackColor = RALRIRA.Utils.RALRIRAColors.bgColorPaleBlue;
			this.buttonCancel.BackColor = RALRIRA.Utils.RALRIRAColors.buttonColor;
			this.buttonOK.BackColor = RALRIRA.Utils.RALRIRAColors.buttonColor;

			if (!devMode) {
				// The pages are taken out of the collection, not disposed, so their check box
				// fields stay non-null and keep their designer Checked values.
				this.tabControl1.TabPages.Remove(this.tabPage2);
				this.tabControl1.TabPages.Remove(this.tabPageSampledPulse);

				// Visible only hides a box and leaves its Checked value as set.
				this.checkBoxU1.Visible = false;
				this.checkBoxT1.Visible = false;
				this.checkBoxT1pause.Visible = false;
				this.checkBoxT1max.Visible = false;
				this.checkBoxI2.Visible = false;
				this.checkBoxT2.Visible = false;
				this.checkBoxT2lim.Visible = false;
				this.checkBoxKvalue.Visible = false;
				this.checkBoxPicResult.Visible = false;
				this.checkBoxDspResult.Visible = false;
				this.checkBoxU3val.Visible = false;
				this.checkBoxU4sval.Visible = false;
				this.checkBoxU5val.Visible = false;
				this.checkBoxU4hold.Visible = false;
				this.checkBoxT2reg.Visible = false;
				this.checkBoxQ.Visible = false;
				this.checkBoxEr.Visible = false;
				this.checkBoxletzterI.Visible = false;
				this.checkBoxRl.Visible = false;
				this.checkBoxT2max.Visible = false;
				this.checkBoxClkreg.Visible = false;
				this.checkBoxOhmcal.Visible = false;
				this.checkBoxImcal.Visible = false;
				this.checkBoxIscal.Visible = false;
				this.checkBoxU3cal.Visible = false;
				this.checkBoxU5cal.Visible = false;
				this.checkBoxU4scal.Visible = false;
				this.checkBoxU4hcal.Visible = false;
				this.checkBoxCap1cal.Visible = false;
				this.checkBoxCap2cal.Visible = false;
				this.checkBoxIst1.Visible = false;
				this.checkBoxIst2.Visible = false;
			} else {
				// This branch runs only in devMode.
				if (!valueTransfer) {
					this.tabControl1.TabPages.Remove(this.tabPage2);
					this.tabControl1.TabPages.Remove(this.tabPageSampledPulse);
				}
			}
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				// InitializeComponent never assigns components, so it stays null and this check
				// skips the call.
				if (components != null) 
				{
					components.Dispose();
				}
			}
			// The base call runs for both disposing values and releases the form's own controls
			// and handle.
			base.Dispose( disposing );
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
            System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(CustomizeResultReportForm));
            this.buttonCancel = new System.Windows.Forms.Button();
            this.buttonOK = new System.Windows.Forms.Button();
            this.label1 = new System.Windows.Forms.Label();
            this.tabControl1 = new DorbeLio.DorbeLio();
            this.tabPage1 = new System.Windows.Forms.TabPage();
            this.checkBoxError = new System.Windows.Forms.CheckBox();
            this.checkBoxKvalue = new System.Windows.Forms.CheckBox();
            this.checkBoxT2lim = new System.Windows.Forms.CheckBox();
            this.checkBoxT2 = new System.Windows.Forms.CheckBox();
            this.checkBoxI2 = new System.Windows.Forms.CheckBox();
            this.checkBoxT1pause = new System.Windows.Forms.CheckBox();
            this.checkBoxT1max = new System.Windows.Forms.CheckBox();
            this.checkBoxT1 = new System.Windows.Forms.CheckBox();
            this.checkBoxU1 = new System.Windows.Forms.CheckBox();
            this.checkBoxSolution = new System.Windows.Forms.CheckBox();
            this.checkBoxCTC = new System.Windows.Forms.CheckBox();
            this.checkBoxProgramCode2 = new System.Windows.Forms.CheckBox();
            this.checkBoxSubstrateAmount = new System.Windows.Forms.CheckBox();
            this.checkBoxSubstrate = new System.Windows.Forms.CheckBox();
            this.checkBoxProgramCode1 = new System.Windows.Forms.CheckBox();
            this.checkBoxCellAmount = new System.Windows.Forms.CheckBox();
            this.checkBoxCellType = new System.Windows.Forms.CheckBox();
            this.tabPage2 = new System.Windows.Forms.TabPage();
            this.checkBoxIst2 = new System.Windows.Forms.CheckBox();
            this.checkBoxU5cal = new System.Windows.Forms.CheckBox();
            this.checkBoxU3cal = new System.Windows.Forms.CheckBox();
            this.checkBoxIscal = new System.Windows.Forms.CheckBox();
            this.checkBoxImcal = new System.Windows.Forms.CheckBox();
            this.checkBoxRl = new System.Windows.Forms.CheckBox();
            this.checkBoxletzterI = new System.Windows.Forms.CheckBox();
            this.checkBoxT2max = new System.Windows.Forms.CheckBox();
            this.checkBoxOhmcal = new System.Windows.Forms.CheckBox();
            this.checkBoxClkreg = new System.Windows.Forms.CheckBox();
            this.checkBoxPicResult = new System.Windows.Forms.CheckBox();
            this.checkBoxDspResult = new System.Windows.Forms.CheckBox();
            this.checkBoxCap2cal = new System.Windows.Forms.CheckBox();
            this.checkBoxU3val = new System.Windows.Forms.CheckBox();
            this.checkBoxEr = new System.Windows.Forms.CheckBox();
            this.checkBoxT2reg = new System.Windows.Forms.CheckBox();
            this.checkBoxQ = new System.Windows.Forms.CheckBox();
            this.checkBoxIst1 = new System.Windows.Forms.CheckBox();
            this.checkBoxU4hold = new System.Windows.Forms.CheckBox();
            this.checkBoxU5val = new System.Windows.Forms.CheckBox();
            this.checkBoxU4sval = new System.Windows.Forms.CheckBox();
            this.checkBoxU4scal = new System.Windows.Forms.CheckBox();
            this.checkBoxU4hcal = new System.Windows.Forms.CheckBox();
            this.checkBoxCap1cal = new System.Windows.Forms.CheckBox();
            this.tabPageSampledPulse = new System.Windows.Forms.TabPage();
            this.label2 = new System.Windows.Forms.Label();
            this.checkBoxPulse2 = new System.Windows.Forms.CheckBox();
            this.checkBoxLen2 = new System.Windows.Forms.CheckBox();
            this.checkBoxDt2 = new System.Windows.Forms.CheckBox();
            this.checkBoxPulse1 = new System.Windows.Forms.CheckBox();
            this.checkBoxLen1 = new System.Windows.Forms.CheckBox();
            this.checkBoxDt1 = new System.Windows.Forms.CheckBox();
            this.tabControl1.SuspendLayout();
            this.tabPage1.SuspendLayout();
            this.tabPage2.SuspendLayout();
            this.tabPageSampledPulse.SuspendLayout();
            this.SuspendLayout();
            // 
            // buttonCancel
            // 
            this.buttonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.buttonCancel.Location = new System.Drawing.Point(600, 416);
            this.buttonCancel.Name = "buttonCancel";
            this.buttonCancel.TabIndex = 31;
            this.buttonCancel.Text = "Cancel";
            // 
            // buttonOK
            // 
            this.buttonOK.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.buttonOK.Location = new System.Drawing.Point(600, 368);
            this.buttonOK.Name = "buttonOK";
            this.buttonOK.TabIndex = 30;
            this.buttonOK.Text = "OK";
            // 
            // label1
            // 
            this.label1.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(238)));
            this.label1.Location = new System.Drawing.Point(80, 8);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(232, 32);
            this.label1.TabIndex = 21;
            this.label1.Text = "Select parameters to display";
            this.label1.TextAlign = System.Drawing.ContentAlignment.TopCenter;
            // 
            // tabControl1
            // 
            this.tabControl1.Controls.Add(this.tabPage1);
            this.tabControl1.Controls.Add(this.tabPage2);
            this.tabControl1.Controls.Add(this.tabPageSampledPulse);
            this.tabControl1.DrawShadow = true;
            this.tabControl1.Location = new System.Drawing.Point(24, 48);
            this.tabControl1.Name = "tabControl1";
            this.tabControl1.SelectedIndex = 0;
            this.tabControl1.Size = new System.Drawing.Size(512, 424);
            this.tabControl1.TabIndex = 71;
            // 
            // tabPage1
            // 
            this.tabPage1.Controls.Add(this.checkBoxError);
            this.tabPage1.Controls.Add(this.checkBoxKvalue);
            this.tabPage1.Controls.Add(this.checkBoxT2lim);
            this.tabPage1.Controls.Add(this.checkBoxT2);
            this.tabPage1.Controls.Add(this.checkBoxI2);
            this.tabPage1.Controls.Add(this.checkBoxT1pause);
            this.tabPage1.Controls.Add(this.checkBoxT1max);
            this.tabPage1.Controls.Add(this.checkBoxT1);
            this.tabPage1.Controls.Add(this.checkBoxU1);
            this.tabPage1.Controls.Add(this.checkBoxSolution);
            this.tabPage1.Controls.Add(this.checkBoxCTC);
            this.tabPage1.Controls.Add(this.checkBoxProgramCode2);
            this.tabPage1.Controls.Add(this.checkBoxSubstrateAmount);
            this.tabPage1.Controls.Add(this.checkBoxSubstrate);
            this.tabPage1.Controls.Add(this.checkBoxProgramCode1);
            this.tabPage1.Controls.Add(this.checkBoxCellAmount);
            this.tabPage1.Controls.Add(this.checkBoxCellType);
            this.tabPage1.Location = new System.Drawing.Point(4, 25);
            this.tabPage1.Name = "tabPage1";
            this.tabPage1.Size = new System.Drawing.Size(504, 395);
            this.tabPage1.TabIndex = 1;
            this.tabPage1.Text = "Parameters";
            // 
            // checkBoxError
            // 
            this.checkBoxError.Location = new System.Drawing.Point(48, 360);
            this.checkBoxError.Name = "checkBoxError";
            this.checkBoxError.TabIndex = 40;
            this.checkBoxError.Text = "error";
            // 
            // checkBoxKvalue
            // 
            this.checkBoxKvalue.Location = new System.Drawing.Point(176, 320);
            this.checkBoxKvalue.Name = "checkBoxKvalue";
            this.checkBoxKvalue.TabIndex = 39;
            this.checkBoxKvalue.Text = "U2";
            // 
            // checkBoxT2lim
            // 
            this.checkBoxT2lim.Location = new System.Drawing.Point(176, 280);
            this.checkBoxT2lim.Name = "checkBoxT2lim";
            this.checkBoxT2lim.TabIndex = 38;
            this.checkBoxT2lim.Text = "T2 lim";
            // 
            // checkBoxT2
            // 
            this.checkBoxT2.Location = new System.Drawing.Point(176, 240);
            this.checkBoxT2.Name = "checkBoxT2";
            this.checkBoxT2.TabIndex = 37;
            this.checkBoxT2.Text = "T2";
            // 
            // checkBoxI2
            // 
            this.checkBoxI2.Location = new System.Drawing.Point(176, 200);
            this.checkBoxI2.Name = "checkBoxI2";
            this.checkBoxI2.TabIndex = 36;
            this.checkBoxI2.Text = "I2";
            // 
            // checkBoxT1pause
            // 
            this.checkBoxT1pause.Location = new System.Drawing.Point(176, 160);
            this.checkBoxT1pause.Name = "checkBoxT1pause";
            this.checkBoxT1pause.TabIndex = 35;
            this.checkBoxT1pause.Text = "T1 pause";
            // 
            // checkBoxT1max
            // 
            this.checkBoxT1max.Location = new System.Drawing.Point(176, 120);
            this.checkBoxT1max.Name = "checkBoxT1max";
            this.checkBoxT1max.TabIndex = 34;
            this.checkBoxT1max.Text = "T1 max";
            // 
            // checkBoxT1
            // 
            this.checkBoxT1.Location = new System.Drawing.Point(176, 80);
            this.checkBoxT1.Name = "checkBoxT1";
            this.checkBoxT1.TabIndex = 33;
            this.checkBoxT1.Text = "T1";
            // 
            // checkBoxU1
            // 
            this.checkBoxU1.Location = new System.Drawing.Point(176, 40);
            this.checkBoxU1.Name = "checkBoxU1";
            this.checkBoxU1.TabIndex = 32;
            this.checkBoxU1.Text = "U1";
            // 
            // checkBoxSolution
            // 
            this.checkBoxSolution.Location = new System.Drawing.Point(48, 320);
            this.checkBoxSolution.Name = "checkBoxSolution";
            this.checkBoxSolution.TabIndex = 29;
            this.checkBoxSolution.Text = "Solution";
            // 
            // checkBoxCTC
            // 
            this.checkBoxCTC.Location = new System.Drawing.Point(48, 280);
            this.checkBoxCTC.Name = "checkBoxCTC";
            this.checkBoxCTC.TabIndex = 28;
            this.checkBoxCTC.Text = "Cell type code";
            // 
            // checkBoxProgramCode2
            // 
            this.checkBoxProgramCode2.Location = new System.Drawing.Point(48, 240);
            this.checkBoxProgramCode2.Name = "checkBoxProgramCode2";
            this.checkBoxProgramCode2.TabIndex = 27;
            this.checkBoxProgramCode2.Text = "Program code2";
            // 
            // checkBoxSubstrateAmount
            // 
            this.checkBoxSubstrateAmount.Location = new System.Drawing.Point(48, 160);
            this.checkBoxSubstrateAmount.Name = "checkBoxSubstrateAmount";
            this.checkBoxSubstrateAmount.Size = new System.Drawing.Size(112, 24);
            this.checkBoxSubstrateAmount.TabIndex = 26;
            this.checkBoxSubstrateAmount.Text = "SubstrateAmount";
            // 
            // checkBoxSubstrate
            // 
            this.checkBoxSubstrate.Location = new System.Drawing.Point(48, 120);
            this.checkBoxSubstrate.Name = "checkBoxSubstrate";
            this.checkBoxSubstrate.TabIndex = 25;
            this.checkBoxSubstrate.Text = "Substrate";
            // 
            // checkBoxProgramCode1
            // 
            this.checkBoxProgramCode1.Location = new System.Drawing.Point(48, 200);
            this.checkBoxProgramCode1.Name = "checkBoxProgramCode1";
            this.checkBoxProgramCode1.TabIndex = 24;
            this.checkBoxProgramCode1.Text = "Program code1";
            // 
            // checkBoxCellAmount
            // 
            this.checkBoxCellAmount.Location = new System.Drawing.Point(48, 80);
            this.checkBoxCellAmount.Name = "checkBoxCellAmount";
            this.checkBoxCellAmount.TabIndex = 23;
            this.checkBoxCellAmount.Text = "Cell amount";
            // 
            // checkBoxCellType
            // 
            this.checkBoxCellType.Location = new System.Drawing.Point(48, 40);
            this.checkBoxCellType.Name = "checkBoxCellType";
            this.checkBoxCellType.TabIndex = 22;
            this.checkBoxCellType.Text = "Cell type";
            // 
            // tabPage2
            // 
            this.tabPage2.Controls.Add(this.checkBoxIst2);
            this.tabPage2.Controls.Add(this.checkBoxU5cal);
            this.tabPage2.Controls.Add(this.checkBoxU3cal);
            this.tabPage2.Controls.Add(this.checkBoxIscal);
            this.tabPage2.Controls.Add(this.checkBoxImcal);
            this.tabPage2.Controls.Add(this.checkBoxRl);
            this.tabPage2.Controls.Add(this.checkBoxletzterI);
            this.tabPage2.Controls.Add(this.checkBoxT2max);
            this.tabPage2.Controls.Add(this.checkBoxOhmcal);
            this.tabPage2.Controls.Add(this.checkBoxClkreg);
            this.tabPage2.Controls.Add(this.checkBoxPicResult);
            this.tabPage2.Controls.Add(this.checkBoxDspResult);
            this.tabPage2.Controls.Add(this.checkBoxCap2cal);
            this.tabPage2.Controls.Add(this.checkBoxU3val);
            this.tabPage2.Controls.Add(this.checkBoxEr);
            this.tabPage2.Controls.Add(this.checkBoxT2reg);
            this.tabPage2.Controls.Add(this.checkBoxQ);
            this.tabPage2.Controls.Add(this.checkBoxIst1);
            this.tabPage2.Controls.Add(this.checkBoxU4hold);
            this.tabPage2.Controls.Add(this.checkBoxU5val);
            this.tabPage2.Controls.Add(this.checkBoxU4sval);
            this.tabPage2.Controls.Add(this.checkBoxU4scal);
            this.tabPage2.Controls.Add(this.checkBoxU4hcal);
            this.tabPage2.Controls.Add(this.checkBoxCap1cal);
            this.tabPage2.Location = new System.Drawing.Point(4, 25);
            this.tabPage2.Name = "tabPage2";
            this.tabPage2.Size = new System.Drawing.Size(504, 395);
            this.tabPage2.TabIndex = 2;
            this.tabPage2.Text = "Monitoring parameters";
            // 
            // checkBoxIst2
            // 
            this.checkBoxIst2.Location = new System.Drawing.Point(296, 320);
            this.checkBoxIst2.Name = "checkBoxIst2";
            this.checkBoxIst2.TabIndex = 60;
            this.checkBoxIst2.Text = "Ist2";
            // 
            // checkBoxU5cal
            // 
            this.checkBoxU5cal.Location = new System.Drawing.Point(296, 80);
            this.checkBoxU5cal.Name = "checkBoxU5cal";
            this.checkBoxU5cal.TabIndex = 59;
            this.checkBoxU5cal.Text = "U5cal";
            // 
            // checkBoxU3cal
            // 
            this.checkBoxU3cal.Location = new System.Drawing.Point(296, 40);
            this.checkBoxU3cal.Name = "checkBoxU3cal";
            this.checkBoxU3cal.TabIndex = 58;
            this.checkBoxU3cal.Text = "U3cal";
            // 
            // checkBoxIscal
            // 
            this.checkBoxIscal.Location = new System.Drawing.Point(176, 320);
            this.checkBoxIscal.Name = "checkBoxIscal";
            this.checkBoxIscal.TabIndex = 57;
            this.checkBoxIscal.Text = "Iscal";
            // 
            // checkBoxImcal
            // 
            this.checkBoxImcal.Location = new System.Drawing.Point(176, 280);
            this.checkBoxImcal.Name = "checkBoxImcal";
            this.checkBoxImcal.TabIndex = 56;
            this.checkBoxImcal.Text = "Imcal";
            // 
            // checkBoxRl
            // 
            this.checkBoxRl.Location = new System.Drawing.Point(176, 120);
            this.checkBoxRl.Name = "checkBoxRl";
            this.checkBoxRl.TabIndex = 66;
            this.checkBoxRl.Text = "Rl";
            // 
            // checkBoxletzterI
            // 
            this.checkBoxletzterI.Location = new System.Drawing.Point(176, 80);
            this.checkBoxletzterI.Name = "checkBoxletzterI";
            this.checkBoxletzterI.TabIndex = 65;
            this.checkBoxletzterI.Text = "letzterI";
            // 
            // checkBoxT2max
            // 
            this.checkBoxT2max.Location = new System.Drawing.Point(176, 160);
            this.checkBoxT2max.Name = "checkBoxT2max";
            this.checkBoxT2max.TabIndex = 64;
            this.checkBoxT2max.Text = "T2max";
            // 
            // checkBoxOhmcal
            // 
            this.checkBoxOhmcal.Location = new System.Drawing.Point(176, 240);
            this.checkBoxOhmcal.Name = "checkBoxOhmcal";
            this.checkBoxOhmcal.TabIndex = 69;
            this.checkBoxOhmcal.Text = "Ohmcal";
            // 
            // checkBoxClkreg
            // 
            this.checkBoxClkreg.Location = new System.Drawing.Point(176, 200);
            this.checkBoxClkreg.Name = "checkBoxClkreg";
            this.checkBoxClkreg.TabIndex = 68;
            this.checkBoxClkreg.Text = "Clkreg";
            // 
            // checkBoxPicResult
            // 
            this.checkBoxPicResult.Location = new System.Drawing.Point(48, 40);
            this.checkBoxPicResult.Name = "checkBoxPicResult";
            this.checkBoxPicResult.TabIndex = 42;
            this.checkBoxPicResult.Text = "Pic result";
            // 
            // checkBoxDspResult
            // 
            this.checkBoxDspResult.Location = new System.Drawing.Point(48, 80);
            this.checkBoxDspResult.Name = "checkBoxDspResult";
            this.checkBoxDspResult.TabIndex = 43;
            this.checkBoxDspResult.Text = "Dsp result";
            // 
            // checkBoxCap2cal
            // 
            this.checkBoxCap2cal.Location = new System.Drawing.Point(296, 240);
            this.checkBoxCap2cal.Name = "checkBoxCap2cal";
            this.checkBoxCap2cal.TabIndex = 44;
            this.checkBoxCap2cal.Text = "Cap2cal";
            // 
            // checkBoxU3val
            // 
            this.checkBoxU3val.Location = new System.Drawing.Point(48, 120);
            this.checkBoxU3val.Name = "checkBoxU3val";
            this.checkBoxU3val.TabIndex = 45;
            this.checkBoxU3val.Text = "U3val";
            // 
            // checkBoxEr
            // 
            this.checkBoxEr.Location = new System.Drawing.Point(176, 40);
            this.checkBoxEr.Name = "checkBoxEr";
            this.checkBoxEr.TabIndex = 49;
            this.checkBoxEr.Text = "Er";
            // 
            // checkBoxT2reg
            // 
            this.checkBoxT2reg.Location = new System.Drawing.Point(48, 280);
            this.checkBoxT2reg.Name = "checkBoxT2reg";
            this.checkBoxT2reg.TabIndex = 50;
            this.checkBoxT2reg.Text = "T2reg";
            // 
            // checkBoxQ
            // 
            this.checkBoxQ.Location = new System.Drawing.Point(48, 320);
            this.checkBoxQ.Name = "checkBoxQ";
            this.checkBoxQ.TabIndex = 51;
            this.checkBoxQ.Text = "Q";
            // 
            // checkBoxIst1
            // 
            this.checkBoxIst1.Location = new System.Drawing.Point(296, 280);
            this.checkBoxIst1.Name = "checkBoxIst1";
            this.checkBoxIst1.TabIndex = 52;
            this.checkBoxIst1.Text = "Ist1";
            // 
            // checkBoxU4hold
            // 
            this.checkBoxU4hold.Location = new System.Drawing.Point(48, 240);
            this.checkBoxU4hold.Name = "checkBoxU4hold";
            this.checkBoxU4hold.TabIndex = 53;
            this.checkBoxU4hold.Text = "U4hold";
            // 
            // checkBoxU5val
            // 
            this.checkBoxU5val.Location = new System.Drawing.Point(48, 200);
            this.checkBoxU5val.Name = "checkBoxU5val";
            this.checkBoxU5val.TabIndex = 54;
            this.checkBoxU5val.Text = "U5val";
            // 
            // checkBoxU4sval
            // 
            this.checkBoxU4sval.Location = new System.Drawing.Point(48, 160);
            this.checkBoxU4sval.Name = "checkBoxU4sval";
            this.checkBoxU4sval.TabIndex = 55;
            this.checkBoxU4sval.Text = "U4sval";
            // 
            // checkBoxU4scal
            // 
            this.checkBoxU4scal.Location = new System.Drawing.Point(296, 120);
            this.checkBoxU4scal.Name = "checkBoxU4scal";
            this.checkBoxU4scal.TabIndex = 63;
            this.checkBoxU4scal.Text = "U4scal";
            // 
            // checkBoxU4hcal
            // 
            this.checkBoxU4hcal.Location = new System.Drawing.Point(296, 160);
            this.checkBoxU4hcal.Name = "checkBoxU4hcal";
            this.checkBoxU4hcal.TabIndex = 62;
            this.checkBoxU4hcal.Text = "U4hcal";
            // 
            // checkBoxCap1cal
            // 
            this.checkBoxCap1cal.Location = new System.Drawing.Point(296, 200);
            this.checkBoxCap1cal.Name = "checkBoxCap1cal";
            this.checkBoxCap1cal.TabIndex = 61;
            this.checkBoxCap1cal.Text = "Cap1cal";
            // 
            // tabPageSampledPulse
            // 
            this.tabPageSampledPulse.Controls.Add(this.label2);
            this.tabPageSampledPulse.Controls.Add(this.checkBoxPulse2);
            this.tabPageSampledPulse.Controls.Add(this.checkBoxLen2);
            this.tabPageSampledPulse.Controls.Add(this.checkBoxDt2);
            this.tabPageSampledPulse.Controls.Add(this.checkBoxPulse1);
            this.tabPageSampledPulse.Controls.Add(this.checkBoxLen1);
            this.tabPageSampledPulse.Controls.Add(this.checkBoxDt1);
            this.tabPageSampledPulse.Location = new System.Drawing.Point(4, 25);
            this.tabPageSampledPulse.Name = "tabPageSampledPulse";
            this.tabPageSampledPulse.Size = new System.Drawing.Size(504, 395);
            this.tabPageSampledPulse.TabIndex = 5;
            this.tabPageSampledPulse.Text = "Sampled pulse";
            // 
            // label2
            // 
            this.label2.Location = new System.Drawing.Point(88, 200);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(208, 23);
            this.label2.TabIndex = 6;
            this.label2.Text = "Changes will affect CSV file only.";
            // 
            // checkBoxPulse2
            // 
            this.checkBoxPulse2.Checked = true;
            this.checkBoxPulse2.CheckState = System.Windows.Forms.CheckState.Checked;
            this.checkBoxPulse2.Location = new System.Drawing.Point(232, 152);
            this.checkBoxPulse2.Name = "checkBoxPulse2";
            this.checkBoxPulse2.TabIndex = 5;
            this.checkBoxPulse2.Text = "Pulse2";
            // 
            // checkBoxLen2
            // 
            this.checkBoxLen2.Checked = true;
            this.checkBoxLen2.CheckState = System.Windows.Forms.CheckState.Checked;
            this.checkBoxLen2.Location = new System.Drawing.Point(232, 96);
            this.checkBoxLen2.Name = "checkBoxLen2";
            this.checkBoxLen2.TabIndex = 4;
            this.checkBoxLen2.Text = "len2";
            // 
            // checkBoxDt2
            // 
            this.checkBoxDt2.Checked = true;
            this.checkBoxDt2.CheckState = System.Windows.Forms.CheckState.Checked;
            this.checkBoxDt2.Location = new System.Drawing.Point(232, 40);
            this.checkBoxDt2.Name = "checkBoxDt2";
            this.checkBoxDt2.TabIndex = 3;
            this.checkBoxDt2.Text = "dT2";
            // 
            // checkBoxPulse1
            // 
            this.checkBoxPulse1.Checked = true;
            this.checkBoxPulse1.CheckState = System.Windows.Forms.CheckState.Checked;
            this.checkBoxPulse1.Location = new System.Drawing.Point(88, 152);
            this.checkBoxPulse1.Name = "checkBoxPulse1";
            this.checkBoxPulse1.TabIndex = 2;
            this.checkBoxPulse1.Text = "Pulse1";
            // 
            // checkBoxLen1
            // 
            this.checkBoxLen1.Checked = true;
            this.checkBoxLen1.CheckState = System.Windows.Forms.CheckState.Checked;
            this.checkBoxLen1.Location = new System.Drawing.Point(88, 96);
            this.checkBoxLen1.Name = "checkBoxLen1";
            this.checkBoxLen1.TabIndex = 1;
            this.checkBoxLen1.Text = "len1";
            // 
            // checkBoxDt1
            // 
            this.checkBoxDt1.Checked = true;
            this.checkBoxDt1.CheckState = System.Windows.Forms.CheckState.Checked;
            this.checkBoxDt1.Location = new System.Drawing.Point(88, 40);
            this.checkBoxDt1.Name = "checkBoxDt1";
            this.checkBoxDt1.TabIndex = 0;
            this.checkBoxDt1.Text = "dT1";
            // 
            // CustomizeResultReportForm
            // 
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
            this.ClientSize = new System.Drawing.Size(832, 541);
            this.Controls.Add(this.tabControl1);
            this.Controls.Add(this.buttonCancel);
            this.Controls.Add(this.buttonOK);
            this.Controls.Add(this.label1);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Name = "CustomizeResultReportForm";
            this.Text = "CustomizeResultReportForm";
            this.tabControl1.ResumeLayout(false);
            this.tabPage1.ResumeLayout(false);
            this.tabPage2.ResumeLayout(false);
            this.tabPageSampledPulse.ResumeLayout(false);
            this.ResumeLayout(false);

        }
		#endregion
	}
}
