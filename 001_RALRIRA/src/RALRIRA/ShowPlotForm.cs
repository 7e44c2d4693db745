/*
 * Shows a grid of well results from a ResultFile and, for the well the grid reports as selected,
 * that well's pulse 1 and pulse 2 parameters plus a plot of each pulse's samples. The constructor
 * builds the designer layout, creates the WellsControlResult grid and subscribes
 * ReceivedWellsControlEvent to it. After that, grid events alone drive the labels and charts. The
 * handler looks up each well in the resultFile field by the row and column it receives. The two
 * charts sit on separate tab pages of tabControl2, so only one plot is on screen at a time.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using RALRIRA;
namespace RALRIRA
{
	public class ShowPlotForm : System.Windows.Forms.Form
	{
		///
		/// Required designer variable.
		///
		private System.ComponentModel.IContainer components;

		/// <summary>
		/// Kept for the form's lifetime so ReceivedWellsControlEvent can resolve a row and column
		/// to a ResultWell through GetResultWell.
		/// </summary>
		private ResultFile resultFile;
		//delegates visualize result
		private WellsControlResult wellsControlPlot;

		private System.Windows.Forms.Button buttonOK;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.Label labelSelected;
		private System.Windows.Forms.GroupBox groupBoxPulse1;
		private System.Windows.Forms.GroupBox groupBoxPulse2;
		private System.Windows.Forms.Label labelMessage;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.Label label3;
		private System.Windows.Forms.Label label4;
		private System.Windows.Forms.Label label5;
		private System.Windows.Forms.Label labelU1;
		private System.Windows.Forms.Label labelT1;
		private System.Windows.Forms.Label labelT1Max;
		private System.Windows.Forms.Label labelT1Pause;
		private System.Windows.Forms.Label labelV;
		private System.Windows.Forms.Label labelus1;
		private System.Windows.Forms.Label label6;
		private System.Windows.Forms.Label label7;
		private System.Windows.Forms.Label labelKKval;
		private System.Windows.Forms.Label labeltT2lim;
		private System.Windows.Forms.Label labeltt2;
		private System.Windows.Forms.Label labelI;
		private System.Windows.Forms.Label labelms2;
		private System.Windows.Forms.Label labelms;
		private System.Windows.Forms.Label labelA;
		private System.Windows.Forms.Label labelI2;
		private System.Windows.Forms.Label labelT2Lim;
		private System.Windows.Forms.Label labelKvalue;
		private System.Windows.Forms.Label labelT2;
		private UserControls.CyterixChart cyterixChart2;
		private UserControls.CyterixChart cyterixChart1;
		private DorbeLio.DorbeLio tabControl2;
		private System.Windows.Forms.TabPage tabPagePulse2_1;
		private System.Windows.Forms.TabPage tabPagePulse2_2;

		//delegates visualize result
		WellsControlResultEventDelegate wellsControlPlotEventDelegate;
     
        
		public ShowPlotForm(ResultFile resultFile)
		{
			InitializeComponent();
			this.BackColor = RALRIRA.Utils.RALRIRAColors.bgColorPaleBlue;
            this.buttonOK.BackColor = RALRIRA.Utils.RALRIRAColors.buttonColor;
			this.resultFile = resultFile;
			try
			{
				for (int r = 0; r < resultFile.wells.Length; r++)
				{
					for (int c = 0; c < resultFile.wells[r].Length; c++)
					{
						if (resultFile.wells[r][c].Result != null
							&& resultFile.wells[r][c].Result.pulse.data1 != null
							&& resultFile.wells[r][c].Result.pulse.data2 != null)
						{
							double[] m_tabY1 = resultFile.wells[r][c].Result.pulse.data1;
							double[] m_tabY2 = resultFile.wells[r][c].Result.pulse.data2;

						}
					}
				}
			}
			catch (System.NullReferenceException)
			{
				MessageBox.Show("Problem plotting one well as monitoring data was missing.", "Warning", MessageBoxButtons.OK, MessageBoxIcon.Warning);
			}

			//delegates visualize result

			wellsControlPlot = new WellsControlResult(resultFile);
			// Sizes the grid at 25 pixels per column and per row plus 50; for example, 12 columns
			// and 8 rows give 350 by 250.
			wellsControlPlot.Size = new Size(25 * Utils.Constants.columnsNumber + 50, 25 * Utils.Constants.rowsNumber + 50);
			wellsControlPlot.Location = new Point(0, 0);


			wellsControlPlotEventDelegate = new WellsControlResultEventDelegate(ReceivedWellsControlEvent);

			// Once added, the grid can call ReceivedWellsControlEvent with the clicked label and
			// its row and column; without this line the parameter labels and charts are never
			// filled.
			wellsControlPlot.delegates += wellsControlPlotEventDelegate; //add delegate to wellsControl delegates array.

			//Add controls to form
			Controls.Add(wellsControlPlot);


		}

		/// <summary>
		/// A null source clears every value label and shows "none". Otherwise the source must be a
		/// LabelWellResult, or the cast throws InvalidCastException. Its Selected flag decides
		/// whether the well at row and column is shown or the labels are cleared.
		/// </summary>
		public void ReceivedWellsControlEvent(object source, int row, int column)
		{
			if (source == null)
			{
				labelMessage.Text = "";
				labelU1.Text = "";
				labelT1.Text = "";
				labelT1Max.Text = "";
				labelT1Pause.Text = "";

				labelI2.Text = "";
				labelT2.Text = "";
				labelT2Lim.Text = "";
				labelKvalue.Text = "";

				labelSelected.Text = "none";
			}
			else
			{
				bool selected = ((LabelWellResult)source).Selected;
				//hide charts
				cyterixChart1.Visible = false;
				// Both charts are hidden before the branches below, so they become visible again
				// only when a defined well's data is assigned without an exception.
				cyterixChart2.Visible = false;

				if (selected)
				{
					ResultWell rw = resultFile.GetResultWell(row, column);
					// Row becomes a letter from 'A' and column becomes one-based, so row 1, column
					// 2 shows "B 3".
					labelSelected.Text = ((char)(0x41 + row)).ToString() + " " + (column + 1);

					// Wells that are not defined, have no Result, or run no_program_control get
					// the "Well not defined" message and empty labels instead of values.
					if (rw.Defined && rw.Result != null && rw.Program != TypeOfProgram.no_program_control)
					{
						labelU1.Text = rw.U1.ToString();
						labelT1.Text = rw.T1.ToString();
						labelT1Max.Text = rw.T1Max.ToString();
						labelT1Pause.Text = rw.T1Pause.ToString();

						labelI2.Text = rw.I2.ToString();
						labelT2.Text = rw.T2.ToString();
						labelT2Lim.Text = rw.T2Lim.ToString();
						labelKvalue.Text = rw.KValue.ToString();

						labelMessage.Text = "";
						try
						{
							// The chart Distance is half the pulse's dT value; for example, dT2 =
							// 4 gives a Distance of 2.
							cyterixChart2.Distance = (float)(0.5 * rw.Result.pulse.dT2);
							cyterixChart2.Samples = rw.Result.pulse.data2;

							cyterixChart1.Distance = (float)(0.5 * rw.Result.pulse.dT1);
							cyterixChart1.Samples = rw.Result.pulse.data1;

							//show charts
							cyterixChart1.Visible = true;
							// If any assignment above throws, the catch leaves both charts hidden
							// and the parameter labels still filled.
							cyterixChart2.Visible = true;
						}
						catch (Exception)
						{
						}
					}
					else
					{
						labelMessage.Text = "Well not defined";
						labelU1.Text = "";
						labelT1.Text = "";
						labelT1Max.Text = "";
						labelT1Pause.Text = "";
						labelI2.Text = "";
						labelT2.Text = "";
						labelT2Lim.Text = "";
						labelKvalue.Text = "";
					}
				}
				else
				{
					// When a well is deselected, labelMessage keeps whatever text it last had,
					// because only the null-source branch clears it.
					labelU1.Text = "";
					labelT1.Text = "";
					labelT1Max.Text = "";
					labelT1Pause.Text = "";

					labelI2.Text = "";
					labelT2.Text = "";
					labelT2Lim.Text = "";
					labelKvalue.Text = "";

					labelSelected.Text = "none";
				}
			}
		}

		///
		/// Clean up any resources being used.
		///
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			// The base Form releases its own handle and child controls after the container has
			// been disposed.
			base.Dispose( disposing );
		}

		#region Windows Form Designer generated code
		///
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		///
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(ShowPlotForm));
			this.buttonOK = new System.Windows.Forms.Button();
			this.label1 = new System.Windows.Forms.Label();
			this.labelSelected = new System.Windows.Forms.Label();
			this.cyterixChart1 = new UserControls.CyterixChart(this.components);
			this.cyterixChart2 = new UserControls.CyterixChart(this.components);
			this.groupBoxPulse1 = new System.Windows.Forms.GroupBox();
			this.label7 = new System.Windows.Forms.Label();
			this.label6 = new System.Windows.Forms.Label();
			this.labelus1 = new System.Windows.Forms.Label();
			this.labelV = new System.Windows.Forms.Label();
			this.labelT1Pause = new System.Windows.Forms.Label();
			this.labelT1Max = new System.Windows.Forms.Label();
			this.labelT1 = new System.Windows.Forms.Label();
			this.labelU1 = new System.Windows.Forms.Label();
			this.label5 = new System.Windows.Forms.Label();
			this.label4 = new System.Windows.Forms.Label();
			this.label3 = new System.Windows.Forms.Label();
			this.label2 = new System.Windows.Forms.Label();
			this.groupBoxPulse2 = new System.Windows.Forms.GroupBox();
			this.labelKvalue = new System.Windows.Forms.Label();
			this.labelT2Lim = new System.Windows.Forms.Label();
			this.labelT2 = new System.Windows.Forms.Label();
			this.labelI2 = new System.Windows.Forms.Label();
			this.labelms2 = new System.Windows.Forms.Label();
			this.labelms = new System.Windows.Forms.Label();
			this.labelA = new System.Windows.Forms.Label();
			this.labelKKval = new System.Windows.Forms.Label();
			this.labeltT2lim = new System.Windows.Forms.Label();
			this.labeltt2 = new System.Windows.Forms.Label();
			this.labelI = new System.Windows.Forms.Label();
			this.labelMessage = new System.Windows.Forms.Label();
			this.tabControl2 = new DorbeLio.DorbeLio();
			this.tabPagePulse2_1 = new System.Windows.Forms.TabPage();
			this.tabPagePulse2_2 = new System.Windows.Forms.TabPage();
			this.groupBoxPulse1.SuspendLayout();
			this.groupBoxPulse2.SuspendLayout();
			this.tabControl2.SuspendLayout();
			this.tabPagePulse2_1.SuspendLayout();
			this.tabPagePulse2_2.SuspendLayout();
			this.SuspendLayout();
			//
			// buttonOK
			//
			this.buttonOK.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.buttonOK.Location = new System.Drawing.Point(704, 16);
			this.buttonOK.Name = "buttonOK";
			this.buttonOK.TabIndex = 0;
			this.buttonOK.Text = "OK";
			//
			// label1
			//
			this.label1.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(238)));
			this.label1.Location = new System.Drawing.Point(416, 16);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(56, 16);
			this.label1.TabIndex = 1;
			this.label1.Text = "Selected:";
			//
			// labelSelected
			//
			this.labelSelected.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(238)));
			this.labelSelected.Location = new System.Drawing.Point(496, 16);
			this.labelSelected.Name = "labelSelected";
			this.labelSelected.Size = new System.Drawing.Size(40, 16);
			this.labelSelected.TabIndex = 2;
			this.labelSelected.Text = "(none)";
			//
			// cyterixChart1
			//
			this.cyterixChart1.ColorOfPlotLine = System.Drawing.Color.Black;
			this.cyterixChart1.Distance = 2F;
			this.cyterixChart1.Location = new System.Drawing.Point(0, 0);
			this.cyterixChart1.Name = "cyterixChart1";
			this.cyterixChart1.Size = new System.Drawing.Size(600, 240);
			this.cyterixChart1.TabIndex = 0;
			this.cyterixChart1.Text = "cyterixChart1";
			this.cyterixChart1.TypeOfPlot = UserControls.TypesOfPlot.Positive;
			//
			// cyterixChart2
			//
			this.cyterixChart2.ColorOfPlotLine = System.Drawing.Color.Black;
			this.cyterixChart2.Distance = 2F;
			this.cyterixChart2.Location = new System.Drawing.Point(0, 0);
			this.cyterixChart2.Name = "cyterixChart2";
			this.cyterixChart2.Size = new System.Drawing.Size(600, 240);
			this.cyterixChart2.TabIndex = 4;
			this.cyterixChart2.Text = "cyterixChart1";
			this.cyterixChart2.TypeOfPlot = UserControls.TypesOfPlot.Positive;
			//
			// groupBoxPulse1
			//
			this.groupBoxPulse1.Controls.Add(this.label7);
			this.groupBoxPulse1.Controls.Add(this.label6);
			this.groupBoxPulse1.Controls.Add(this.labelus1);
			this.groupBoxPulse1.Controls.Add(this.labelV);
			this.groupBoxPulse1.Controls.Add(this.labelT1Pause);
			this.groupBoxPulse1.Controls.Add(this.labelT1Max);
			this.groupBoxPulse1.Controls.Add(this.labelT1);
			this.groupBoxPulse1.Controls.Add(this.labelU1);
			this.groupBoxPulse1.Controls.Add(this.label5);
			this.groupBoxPulse1.Controls.Add(this.label4);
			this.groupBoxPulse1.Controls.Add(this.label3);
			this.groupBoxPulse1.Controls.Add(this.label2);
			this.groupBoxPulse1.Location = new System.Drawing.Point(408, 72);
			this.groupBoxPulse1.Name = "groupBoxPulse1";
			this.groupBoxPulse1.Size = new System.Drawing.Size(160, 144);
			this.groupBoxPulse1.TabIndex = 4;
			this.groupBoxPulse1.TabStop = false;
			this.groupBoxPulse1.Text = "Pulse 1 parameters";
			//
			// label7
			//
			this.label7.Location = new System.Drawing.Point(128, 112);
			this.label7.Name = "label7";
			this.label7.Size = new System.Drawing.Size(24, 16);
			this.label7.TabIndex = 43;
			this.label7.Text = "µs";
			//
			// label6
			//
			this.label6.Location = new System.Drawing.Point(128, 80);
			this.label6.Name = "label6";
			this.label6.Size = new System.Drawing.Size(24, 16);
			this.label6.TabIndex = 42;
			this.label6.Text = "µs";
			//
			// labelus1
			//
			this.labelus1.Location = new System.Drawing.Point(128, 53);
			this.labelus1.Name = "labelus1";
			this.labelus1.Size = new System.Drawing.Size(24, 16);
			this.labelus1.TabIndex = 41;
			this.labelus1.Text = "µs";
			//
			// labelV
			//
			this.labelV.Location = new System.Drawing.Point(128, 24);
			this.labelV.Name = "labelV";
			this.labelV.Size = new System.Drawing.Size(24, 23);
			this.labelV.TabIndex = 39;
			this.labelV.Text = "V";
			//
			// labelT1Pause
			//
			this.labelT1Pause.Location = new System.Drawing.Point(72, 112);
			this.labelT1Pause.Name = "labelT1Pause";
			this.labelT1Pause.Size = new System.Drawing.Size(48, 23);
			this.labelT1Pause.TabIndex = 7;
			this.labelT1Pause.TextAlign = System.Drawing.ContentAlignment.TopRight;
			//
			// labelT1Max
			//
			this.labelT1Max.Location = new System.Drawing.Point(72, 81);
			this.labelT1Max.Name = "labelT1Max";
			this.labelT1Max.Size = new System.Drawing.Size(48, 23);
			this.labelT1Max.TabIndex = 6;
			this.labelT1Max.TextAlign = System.Drawing.ContentAlignment.TopRight;
			//
			// labelT1
			//
			this.labelT1.Location = new System.Drawing.Point(72, 53);
			this.labelT1.Name = "labelT1";
			this.labelT1.Size = new System.Drawing.Size(48, 23);
			this.labelT1.TabIndex = 5;
			this.labelT1.TextAlign = System.Drawing.ContentAlignment.TopRight;
			//
			// labelU1
			//
			this.labelU1.Location = new System.Drawing.Point(72, 24);
			this.labelU1.Name = "labelU1";
			this.labelU1.Size = new System.Drawing.Size(48, 23);
			this.labelU1.TabIndex = 4;
			this.labelU1.TextAlign = System.Drawing.ContentAlignment.TopRight;
			//
			// label5
			//
			this.label5.Location = new System.Drawing.Point(8, 112);
			this.label5.Name = "label5";
			this.label5.Size = new System.Drawing.Size(56, 23);
			this.label5.TabIndex = 3;
			this.label5.Text = "T1 pause";
			//
			// label4
			//
			this.label4.Location = new System.Drawing.Point(8, 82);
			this.label4.Name = "label4";
			this.label4.Size = new System.Drawing.Size(48, 23);
			this.label4.TabIndex = 2;
			this.label4.Text = "T1 max";
			//
			// label3
			//
			this.label3.Location = new System.Drawing.Point(8, 53);
			this.label3.Name = "label3";
			this.label3.Size = new System.Drawing.Size(32, 23);
			this.label3.TabIndex = 1;
			this.label3.Text = "T1";
			//
			// label2
			//
			this.label2.Location = new System.Drawing.Point(8, 24);
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size(40, 23);
			this.label2.TabIndex = 0;
			this.label2.Text = "U1";
			//
			// groupBoxPulse2
			//
			this.groupBoxPulse2.Controls.Add(this.labelKvalue);
			this.groupBoxPulse2.Controls.Add(this.labelT2Lim);
			this.groupBoxPulse2.Controls.Add(this.labelT2);
			this.groupBoxPulse2.Controls.Add(this.labelI2);
			this.groupBoxPulse2.Controls.Add(this.labelms2);
			this.groupBoxPulse2.Controls.Add(this.labelms);
			this.groupBoxPulse2.Controls.Add(this.labelA);
			this.groupBoxPulse2.Controls.Add(this.labelKKval);
			this.groupBoxPulse2.Controls.Add(this.labeltT2lim);
			this.groupBoxPulse2.Controls.Add(this.labeltt2);
			this.groupBoxPulse2.Controls.Add(this.labelI);
			this.groupBoxPulse2.Location = new System.Drawing.Point(584, 72);
			this.groupBoxPulse2.Name = "groupBoxPulse2";
			this.groupBoxPulse2.Size = new System.Drawing.Size(184, 144);
			this.groupBoxPulse2.TabIndex = 5;
			this.groupBoxPulse2.TabStop = false;
			this.groupBoxPulse2.Text = "Pulse 2 parameters";
			//
			// labelKvalue
			//
			this.labelKvalue.Location = new System.Drawing.Point(88, 112);
			this.labelKvalue.Name = "labelKvalue";
			this.labelKvalue.Size = new System.Drawing.Size(56, 24);
			this.labelKvalue.TabIndex = 59;
			this.labelKvalue.TextAlign = System.Drawing.ContentAlignment.TopRight;
			//
			// labelT2Lim
			//
			this.labelT2Lim.Location = new System.Drawing.Point(88, 80);
			this.labelT2Lim.Name = "labelT2Lim";
			this.labelT2Lim.Size = new System.Drawing.Size(56, 23);
			this.labelT2Lim.TabIndex = 58;
			this.labelT2Lim.TextAlign = System.Drawing.ContentAlignment.TopRight;
			//
			// labelT2
			//
			this.labelT2.Location = new System.Drawing.Point(88, 48);
			this.labelT2.Name = "labelT2";
			this.labelT2.Size = new System.Drawing.Size(56, 24);
			this.labelT2.TabIndex = 57;
			this.labelT2.TextAlign = System.Drawing.ContentAlignment.TopRight;
			//
			// labelI2
			//
			this.labelI2.Location = new System.Drawing.Point(88, 16);
			this.labelI2.Name = "labelI2";
			this.labelI2.Size = new System.Drawing.Size(56, 23);
			this.labelI2.TabIndex = 56;
			this.labelI2.TextAlign = System.Drawing.ContentAlignment.TopRight;
			//
			// labelms2
			//
			this.labelms2.Location = new System.Drawing.Point(152, 80);
			this.labelms2.Name = "labelms2";
			this.labelms2.Size = new System.Drawing.Size(24, 23);
			this.labelms2.TabIndex = 55;
			this.labelms2.Text = "ms";
			//
			// labelms
			//
			this.labelms.Location = new System.Drawing.Point(152, 48);
			this.labelms.Name = "labelms";
			this.labelms.Size = new System.Drawing.Size(24, 23);
			this.labelms.TabIndex = 54;
			this.labelms.Text = "ms";
			//
			// labelA
			//
			this.labelA.Location = new System.Drawing.Point(152, 16);
			this.labelA.Name = "labelA";
			this.labelA.Size = new System.Drawing.Size(16, 16);
			this.labelA.TabIndex = 53;
			this.labelA.Text = "A";
			//
			// labelKKval
			//
			this.labelKKval.Location = new System.Drawing.Point(16, 112);
			this.labelKKval.Name = "labelKKval";
			this.labelKKval.Size = new System.Drawing.Size(56, 23);
			this.labelKKval.TabIndex = 49;
			this.labelKKval.Text = "U2";
			//
			// labeltT2lim
			//
			this.labeltT2lim.Location = new System.Drawing.Point(16, 80);
			this.labeltT2lim.Name = "labeltT2lim";
			this.labeltT2lim.Size = new System.Drawing.Size(40, 16);
			this.labeltT2lim.TabIndex = 48;
			this.labeltT2lim.Text = "T2lim";
			//
			// labeltt2
			//
			this.labeltt2.Location = new System.Drawing.Point(16, 48);
			this.labeltt2.Name = "labeltt2";
			this.labeltt2.Size = new System.Drawing.Size(48, 23);
			this.labeltt2.TabIndex = 47;
			this.labeltt2.Text = "T2";
			//
			// labelI
			//
			this.labelI.Location = new System.Drawing.Point(16, 16);
			this.labelI.Name = "labelI";
			this.labelI.Size = new System.Drawing.Size(40, 23);
			this.labelI.TabIndex = 46;
			this.labelI.Text = "I2";
			//
			// labelMessage
			//
			this.labelMessage.ForeColor = System.Drawing.Color.Red;
			this.labelMessage.Location = new System.Drawing.Point(416, 48);
			this.labelMessage.Name = "labelMessage";
			this.labelMessage.Size = new System.Drawing.Size(272, 16);
			this.labelMessage.TabIndex = 6;
			//
			// tabControl2
			//
			this.tabControl2.Controls.Add(this.tabPagePulse2_1);
			this.tabControl2.Controls.Add(this.tabPagePulse2_2);
			this.tabControl2.DrawShadow = true;
			this.tabControl2.Location = new System.Drawing.Point(8, 256);
			this.tabControl2.Name = "tabControl2";
			this.tabControl2.SelectedIndex = 0;
			this.tabControl2.Size = new System.Drawing.Size(608, 280);
			this.tabControl2.TabIndex = 7;
			//
			// tabPagePulse2_1
			//
			this.tabPagePulse2_1.Controls.Add(this.cyterixChart1);
			this.tabPagePulse2_1.Location = new System.Drawing.Point(4, 25);
			this.tabPagePulse2_1.Name = "tabPagePulse2_1";
			this.tabPagePulse2_1.Size = new System.Drawing.Size(600, 251);
			this.tabPagePulse2_1.TabIndex = 0;
			this.tabPagePulse2_1.Text = "Pulse1";
			//
			// tabPagePulse2_2
			//
			this.tabPagePulse2_2.Controls.Add(this.cyterixChart2);
			this.tabPagePulse2_2.Location = new System.Drawing.Point(4, 25);
			this.tabPagePulse2_2.Name = "tabPagePulse2_2";
			this.tabPagePulse2_2.Size = new System.Drawing.Size(600, 251);
			this.tabPagePulse2_2.TabIndex = 1;
			this.tabPagePulse2_2.Text = "Pulse2";
			//
			// ShowPlotForm
			//
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(808, 541);
			this.Controls.Add(this.tabControl2);
			this.Controls.Add(this.labelMessage);
			this.Controls.Add(this.groupBoxPulse2);
			this.Controls.Add(this.groupBoxPulse1);
			this.Controls.Add(this.labelSelected);
			this.Controls.Add(this.label1);
			this.Controls.Add(this.buttonOK);
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.Name = "ShowPlotForm";
			this.ShowInTaskbar = false;
			this.Text = "Show plot";
			this.groupBoxPulse1.ResumeLayout(false);
			this.groupBoxPulse2.ResumeLayout(false);
			this.tabControl2.ResumeLayout(false);
			this.tabPagePulse2_1.ResumeLayout(false);
			this.tabPagePulse2_2.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#endregion

	}
	
}
