using System;
using System.Drawing;
using System.Collections;
using System.ComponentModel;
using System.Windows.Forms;
using System.IO;
using RALRIRA;
using RALRIRA.Utils;
using System.Data;

namespace RALRIRA {
public class ParameterReportForm : System.Windows.Forms.Form
	{
		private System.Windows.Forms.MainMenu mainMenu1;
		private System.Windows.Forms.MenuItem menuItem1;
		private string cnWellRow = "Row";
		private string cnWellColumn = "Column";
		private string cnSubstrate = "Substrate";
		private string cnSubstrateAmount = "Substrate Amount";
		private string cnCellType = "Cell Type";
		private string cnCellAmount = "Cell Amount";
		private string cnProgramCode1 = "Program Code1";
		private string cnProgramCode2 = "Program Code2";
		private string cnSolution = "Solution";
		private string cnCTC = "Cell-type code";
		private string cnProgramType = "Control option";
		private string cnU1 = "U1";
		private string cnT1 = "T1";
		private string cnT1max = "T1 max";
		private string cnT1pause = "T1 pause";
		private string cnI2 = "I2";
		private string cnT2 = "T2";
		private string cnT2lim = "T2 lim";
		private string cnU2 = "U2";
		private System.Data.DataTable dt;
		private OperatorProfile loggedIn;
		private bool devMode;
		private System.Windows.Forms.DataGridTextBoxColumn cWellRow;
		private System.Windows.Forms.DataGridTextBoxColumn cWellColumn;
		private System.Windows.Forms.DataGridTextBoxColumn cSubstrate;
		private System.Windows.Forms.DataGridTextBoxColumn cSubstrateAmount;
		private System.Windows.Forms.DataGridTextBoxColumn cCellType;
		private System.Windows.Forms.DataGridTextBoxColumn cCellAmount;
		private System.Windows.Forms.DataGridTextBoxColumn cProgramCode1;
		private System.Windows.Forms.DataGridTextBoxColumn cProgramCode2;
		private System.Windows.Forms.DataGridTextBoxColumn cSolution;
		private System.Windows.Forms.DataGridTextBoxColumn cCTC;
		private System.Windows.Forms.DataGridTextBoxColumn cProgramType;
		private System.Windows.Forms.DataGridTextBoxColumn cU1;
		private System.Windows.Forms.DataGridTextBoxColumn cT1;
		private System.Windows.Forms.DataGridTextBoxColumn cT1max;
		private System.Windows.Forms.DataGridTextBoxColumn cT1pause;
		private System.Windows.Forms.DataGridTextBoxColumn cI2;
		private System.Windows.Forms.DataGridTextBoxColumn cT2;
		private System.Windows.Forms.DataGridTextBoxColumn cT2lim;
		private System.Windows.Forms.DataGridTextBoxColumn cU2;
		private System.Windows.Forms.MenuItem menuItem2;
		private System.Windows.Forms.MenuItem menuItem3;
		private System.Windows.Forms.MenuItem menuItem4;
		private System.Windows.Forms.MenuItem menuItem5;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.Label labelFile;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.Label labelAuthor;
		private System.Windows.Forms.Label label3;
		private System.Windows.Forms.Label labelLastModified;
		private System.Windows.Forms.SaveFileDialog saveFileDialog;
		private System.Windows.Forms.DataGrid dataGrid1;
		private AbstractParameterFile pFile;
		private System.Windows.Forms.PrintPreviewDialog printPreviewDialog1;
		private System.Windows.Forms.MenuItem menuItemPrintPreview;
		private System.Windows.Forms.PrintDialog printDialog1;
		private System.Windows.Forms.DataGridTableStyle tablestyle;
		private PageSetupDialog pageSetupDialog1;
		private System.Drawing.Printing.PrintDocument printDocument1;
		private int colDefWidthWell = 35;
		private int colDefWidthProgramCode1 = 45;
		private int colDefWidthProgramCode2 = 45;
		private System.Drawing.Printing.PageSettings pgSettings = new System.Drawing.Printing.PageSettings();
		private MenuItem menuItemDummy;


		/// <summary>
		/// Builds the grid's column styles. The order here must match the column order added in
		/// FillData, because the CSV export pairs them by index. A width of 0 marks a column as
		/// hidden, both here and in the Customize dialog.
		/// </summary>
		private void createColumns(bool devMode)
		{
			tablestyle = new DataGridTableStyle();			
			// Must equal the table name created in FillData ("Report"), or the grid ignores this
			// style and shows its default columns.
			tablestyle.MappingName = "Report";
			tablestyle.RowHeadersVisible = true;


			tablestyle.AlternatingBackColor = Color.FromArgb(196, 210, 229);
			tablestyle.HeaderBackColor = Color.FromArgb(206, 209, 210);

			cWellRow = new DataGridTextBoxColumn();
			cWellRow.MappingName = cnWellRow;
			cWellRow.HeaderText = cnWellRow;
			cWellRow.Width = colDefWidthWell;
			tablestyle.GridColumnStyles.Add(cWellRow);

			cWellColumn = new DataGridTextBoxColumn();
			cWellColumn.MappingName = cnWellColumn;
			cWellColumn.HeaderText = cnWellColumn;
			cWellColumn.Width = colDefWidthWell;
			cWellColumn.Format = "D";
			tablestyle.GridColumnStyles.Add(cWellColumn);

            cProgramCode1 = new DataGridTextBoxColumn();
			cProgramCode1.MappingName = cnProgramCode1;
			cProgramCode1.HeaderText = cnProgramCode1;
            cProgramCode1.TextBox.Multiline = true;
            cProgramCode1.TextBox.WordWrap = true;
			cProgramCode1.Width = colDefWidthProgramCode1;
			tablestyle.GridColumnStyles.Add(cProgramCode1);

			cProgramCode2 = new DataGridTextBoxColumn();
			cProgramCode2.MappingName = cnProgramCode2;
			cProgramCode2.HeaderText = cnProgramCode2;
			cProgramCode2.TextBox.Multiline = true;
			cProgramCode2.TextBox.WordWrap = true;
			cProgramCode2.Width = colDefWidthProgramCode2;
			tablestyle.GridColumnStyles.Add(cProgramCode2);

			cCTC = new DataGridTextBoxColumn();
            cCTC.MappingName = cnCTC;
			cCTC.HeaderText = cnCTC;
			cCTC.TextBox.Multiline = true;
			cCTC.TextBox.WordWrap = true;
			tablestyle.GridColumnStyles.Add(cCTC);

			cSolution = new DataGridTextBoxColumn();
			cSolution.MappingName = cnSolution;
			cSolution.HeaderText = cnSolution;
			cSolution.TextBox.Multiline = true;
			cSolution.TextBox.WordWrap = true;
			tablestyle.GridColumnStyles.Add(cSolution);

            cCellType = new DataGridTextBoxColumn();
            cCellType.MappingName = cnCellType;
            cCellType.HeaderText = cnCellType;
            cCellType.TextBox.Multiline = true;
            cCellType.TextBox.WordWrap = true;
            tablestyle.GridColumnStyles.Add(cCellType);

            cCellAmount = new DataGridTextBoxColumn();
            cCellAmount.MappingName = cnCellAmount;
            cCellAmount.HeaderText = cnCellAmount;
            cCellAmount.TextBox.Multiline = true;
            cCellAmount.TextBox.WordWrap = true;
            tablestyle.GridColumnStyles.Add(cCellAmount);

            cSubstrate = new DataGridTextBoxColumn();
			cSubstrate.MappingName = cnSubstrate;
			cSubstrate.HeaderText = cnSubstrate;
            cSubstrate.TextBox.Multiline = true;
            cSubstrate.TextBox.WordWrap = true;
			tablestyle.GridColumnStyles.Add(cSubstrate);

			cSubstrateAmount = new DataGridTextBoxColumn();
			cSubstrateAmount.MappingName = cnSubstrateAmount;
			cSubstrateAmount.HeaderText = cnSubstrateAmount;
			cSubstrateAmount.TextBox.Multiline = true;
			cSubstrateAmount.TextBox.WordWrap = true;
			tablestyle.GridColumnStyles.Add(cSubstrateAmount);

			cProgramType = new DataGridTextBoxColumn();
			cProgramType.MappingName = cnProgramType;
			cProgramType.HeaderText = cnProgramType;
            cProgramType.TextBox.Multiline = true;
            cProgramType.TextBox.WordWrap = true;
			tablestyle.GridColumnStyles.Add(cProgramType);

			// Decides whether the developer columns exist. The caller passes
			// pFile.IsDeveloperMode(), the same test FillData uses, so the style and the table
			// always have the same column count.
			if(devMode)
			{
				cU1 = new DataGridTextBoxColumn();
				cU1.MappingName = cnU1;
				cU1.HeaderText = cnU1;
                cU1.TextBox.Multiline = true;
                cU1.TextBox.WordWrap = true;
				tablestyle.GridColumnStyles.Add(cU1);

				cT1 = new DataGridTextBoxColumn();
				cT1.MappingName = cnT1;
				cT1.HeaderText = cnT1;
                cT1.TextBox.Multiline = true;
                cT1.TextBox.WordWrap = true;
				tablestyle.GridColumnStyles.Add(cT1);

				cT1max = new DataGridTextBoxColumn();
				cT1max.MappingName = cnT1max;
				cT1max.HeaderText = cnT1max;
                cT1max.TextBox.Multiline = true;
                cT1max.TextBox.WordWrap = true;
				tablestyle.GridColumnStyles.Add(cT1max);

				cT1pause = new DataGridTextBoxColumn();
				cT1pause.MappingName = cnT1pause;
				cT1pause.HeaderText = cnT1pause;
                cT1pause.TextBox.Multiline = true;
                cT1pause.TextBox.WordWrap = true;
				tablestyle.GridColumnStyles.Add(cT1pause);

				cI2 = new DataGridTextBoxColumn();
				cI2.MappingName = cnI2;
				cI2.HeaderText = cnI2;
                cI2.TextBox.Multiline = true;
                cI2.TextBox.WordWrap = true;
				tablestyle.GridColumnStyles.Add(cI2);

				cT2 = new DataGridTextBoxColumn();
				cT2.MappingName = cnT2;
				cT2.HeaderText = cnT2;
                cT2.TextBox.Multiline = true;
                cT2.TextBox.WordWrap = true;
				tablestyle.GridColumnStyles.Add(cT2);
                
                cT2lim = new DataGridTextBoxColumn();
				cT2lim.MappingName = cnT2lim;
				cT2lim.HeaderText = cnT2lim;
                cT2lim.TextBox.Multiline = true;
                cT2lim.TextBox.WordWrap = true;
				tablestyle.GridColumnStyles.Add(cT2lim);

				cU2 = new DataGridTextBoxColumn();
				cU2.MappingName = cnU2;
				cU2.HeaderText = cnU2;
                cU2.TextBox.Multiline = true;
                cU2.TextBox.WordWrap = true;
				tablestyle.GridColumnStyles.Add(cU2);
			}

			this.dataGrid1.TableStyles.Add(tablestyle);
		}

		/// <summary>
		/// Builds one row per defined well, ordered column by column (A1, B1, ... then A2, B2,
		/// ...). Undefined wells produce no row, so an empty plate gives an empty table.
		/// </summary>
		private void FillData(AbstractParameterFile pFile, WellsControl wellsControl)
		{
		
			DataSet ds = new DataSet();
			dt = ds.Tables.Add("Report");
			dt.Columns.Add(cnWellRow);
			dt.Columns.Add(cnWellColumn);
			dt.Columns.Add(cnProgramCode1);
			dt.Columns.Add(cnProgramCode2);
			dt.Columns.Add(cnCTC);
			dt.Columns.Add(cnSolution);
			dt.Columns.Add(cnCellType);
			dt.Columns.Add(cnCellAmount);
			dt.Columns.Add(cnSubstrate);
			dt.Columns.Add(cnSubstrateAmount);
			dt.Columns.Add(cnProgramType);
			if(pFile.IsDeveloperMode())
			{
				dt.Columns.Add(cnU1);
				dt.Columns.Add(cnT1);
				dt.Columns.Add(cnT1max);
				dt.Columns.Add(cnT1pause);
				dt.Columns.Add(cnI2);
				dt.Columns.Add(cnT2);
				dt.Columns.Add(cnT2lim);
				dt.Columns.Add(cnU2);
			}

			LabelWell[][] wells_temp = wellsControl.GetAllWells();
		    // The outer loop runs over columns and the inner one over rows, which sets the report
		    // order; wells_temp is indexed [row][column].
		    for(int j = 0; j < Constants.columnsNumber; j++)
		    {
			    for(int i = 0; i < Constants.rowsNumber; i++)
			    {
					LabelWell lw = wells_temp[i][j];
					if(!lw.Defined) continue;
					
					DataRow wellRow = dt.NewRow();
					// Row index 0 becomes 'A' and 7 becomes 'H'.
					wellRow[cnWellRow] = (char)('A'+i);
					string column = "";
					// Columns 1 to 9 get a leading space, so every value is two characters wide:
					// column 3 gives " 3" and column 12 gives "12".
					if(j < 9)
					{
						column = " " +(j+1);
					}
					else
					{
						column = ""+(j+1);
					}
					wellRow[cnWellColumn] = column;
				    if(lw.Substrate!=null)
					    wellRow[cnSubstrate] = lw.Substrate;
					else
						wellRow[cnSubstrate] = "";


					if(lw.SubstrateAmount != null) 
						wellRow[cnSubstrateAmount] = lw.SubstrateAmount;
					else
						wellRow[cnSubstrateAmount] = "";

					if(lw.CellType != null) 
						wellRow[cnCellType] = lw.CellType;
					else
						wellRow[cnCellType] = "";

					if(lw.CellAmount != null) 
						wellRow[cnCellAmount] = lw.CellAmount;
					else
						wellRow[cnCellAmount] = "";

					if(lw.Solution != null) 
						wellRow[cnSolution] = lw.Solution;
					else
						wellRow[cnSolution] = "";

					// Wells with no program control always show empty code columns, whatever
					// values they hold.
					if(lw.ProgramType != TypeOfProgram.no_program_control)
					{
						if(lw.CellTypeCode != null)
							wellRow[cnCTC] = lw.CellTypeCode;
						else
							wellRow[cnCTC] = "";
						if(lw.ProgramCode1 != null)
							wellRow[cnProgramCode1] = lw.ProgramCode1;					
						else
							wellRow[cnProgramCode1] = "";

						if(lw.ProgramCode2 !=  null)
							wellRow[cnProgramCode2] = lw.ProgramCode2;
						else
							wellRow[cnProgramCode2] = "";
					}
					else
					{
						wellRow[cnCTC] = "";
						wellRow[cnProgramCode1] = "";
						wellRow[cnProgramCode2] = "";
					}
					wellRow[cnProgramType] = Functions.MapControlOption(lw.ProgramType);	
					
					// Developer columns exist only in developer mode. Each row must fill them in
					// that mode and must not touch them otherwise, since the columns are absent.
					if(pFile.IsDeveloperMode() && (lw.ProgramType != TypeOfProgram.no_program_control))
					{
						wellRow[cnU1] = lw.U1;
						wellRow[cnT1] = lw.T1;
						wellRow[cnT1max] = lw.T1Max;
						wellRow[cnT1pause] = lw.T1Pause;
						wellRow[cnI2] = lw.I2;			
						wellRow[cnT2] = lw.T2;
						wellRow[cnT2lim] = lw.T2Lim;
						// The U2 column holds KValue; the Customize dialog's K-value checkbox
						// drives this column.
						wellRow[cnU2] = lw.KValue;
					}					
					else if(pFile.IsDeveloperMode() && lw.ProgramType == TypeOfProgram.no_program_control)
					{
						wellRow[cnU1] = "";
						wellRow[cnT1] = "";
						wellRow[cnT1max] = "";
						wellRow[cnT1pause] = "";
						wellRow[cnI2] ="";		
						wellRow[cnT2] = "";
						wellRow[cnT2lim] = "";
						wellRow[cnU2] = "";
					}

					dt.Rows.Add(wellRow);

			    }
		    }
			// Bind after all rows are added so the grid picks up the "Report" table style added in
			// createColumns.
			dataGrid1.DataSource = ds;
			dataGrid1.DataMember = dt.TableName;
    
		}

		 private System.ComponentModel.Container components = null;


		/// <summary>
		/// createColumns must run before FillData so the table style is in place when the data
		/// source is bound.
		/// </summary>
		public ParameterReportForm(AbstractParameterFile pFile, WellsControl wellsControl, OperatorProfile loggedIn)
		{
			InitializeComponent();

			this.BackColor = RALRIRAColors.bgColorPaleBlue;

			this.loggedIn = loggedIn;
			this.pFile = pFile;
			devMode = pFile.IsDeveloperMode();
			
			createColumns(pFile.IsDeveloperMode());
			labelAuthor.Text = pFile.Author;
			labelLastModified.Text = pFile.LastModified + ", " + pFile.LastModifier;
			labelFile.Text = pFile.FileFullName;
			dataGrid1.BackColor = Color.Blue;
			FillData(pFile, wellsControl);
            // The grid colors are set again after binding.
            dataGrid1.AlternatingBackColor = Color.FromArgb(196, 210, 229);
            dataGrid1.HeaderBackColor = Color.FromArgb(206, 209, 210);
		}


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

		private void InitializeComponent()
		{
            System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(ParameterReportForm));

			this.mainMenu1 = new System.Windows.Forms.MainMenu();
            this.menuItem1 = new System.Windows.Forms.MenuItem();
            this.menuItem3 = new System.Windows.Forms.MenuItem();
            this.menuItem4 = new System.Windows.Forms.MenuItem();
            this.menuItemPrintPreview = new System.Windows.Forms.MenuItem();
            this.menuItem5 = new System.Windows.Forms.MenuItem();
            this.menuItem2 = new System.Windows.Forms.MenuItem();
            this.menuItemDummy = new System.Windows.Forms.MenuItem();
            this.dataGrid1 = new System.Windows.Forms.DataGrid();
            this.label1 = new System.Windows.Forms.Label();
            this.labelFile = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.labelAuthor = new System.Windows.Forms.Label();
            this.label3 = new System.Windows.Forms.Label();
            this.labelLastModified = new System.Windows.Forms.Label();
            this.saveFileDialog = new System.Windows.Forms.SaveFileDialog();
            this.printPreviewDialog1 = new System.Windows.Forms.PrintPreviewDialog();
            this.printDialog1 = new System.Windows.Forms.PrintDialog();
            this.pageSetupDialog1 = new System.Windows.Forms.PageSetupDialog();
            this.printDocument1 = new System.Drawing.Printing.PrintDocument();
            ((System.ComponentModel.ISupportInitialize)(this.dataGrid1)).BeginInit();
            this.SuspendLayout();
            // 
            // mainMenu1
            // 
            this.mainMenu1.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
            this.menuItem1,
            this.menuItemDummy});
            // 
            // menuItem1
            // 
            this.menuItem1.Index = 0;
            this.menuItem1.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
            this.menuItem3,
            this.menuItem4,
            this.menuItemPrintPreview,
            this.menuItem5,
            this.menuItem2});
            this.menuItem1.OwnerDraw = true;
            this.menuItem1.Text = "File";
            this.menuItem1.DrawItem += new System.Windows.Forms.DrawItemEventHandler(this.DrawMenuItemMain);
            this.menuItem1.MeasureItem += new System.Windows.Forms.MeasureItemEventHandler(this.MeasureMenuItem);

            //
            // menuItem3
            // 
            this.menuItem3.Index = 0;
            this.menuItem3.OwnerDraw = true;
            this.menuItem3.Text = "Customize";
            this.menuItem3.DrawItem += new System.Windows.Forms.DrawItemEventHandler(this.DrawMenuItem);
            this.menuItem3.Click += new System.EventHandler(this.menuItem3_Click);
            this.menuItem3.MeasureItem += new System.Windows.Forms.MeasureItemEventHandler(this.MeasureMenuItem);
            // 
            // menuItem4
            // 
            this.menuItem4.Index = 1;
            this.menuItem4.OwnerDraw = true;
            this.menuItem4.Text = "Print...";
            this.menuItem4.DrawItem += new System.Windows.Forms.DrawItemEventHandler(this.DrawMenuItem);
            this.menuItem4.Click += new System.EventHandler(this.menuItem4_Click);
            this.menuItem4.MeasureItem += new System.Windows.Forms.MeasureItemEventHandler(this.MeasureMenuItem);
            // 
            // menuItemPrintPreview
            // 
            this.menuItemPrintPreview.Index = 2;
            this.menuItemPrintPreview.OwnerDraw = true;
            this.menuItemPrintPreview.Text = "Print preview";
            this.menuItemPrintPreview.DrawItem += new System.Windows.Forms.DrawItemEventHandler(this.DrawMenuItem);
            this.menuItemPrintPreview.Click += new System.EventHandler(this.menuItemPrintPreview_Click);
            this.menuItemPrintPreview.MeasureItem += new System.Windows.Forms.MeasureItemEventHandler(this.MeasureMenuItem);
            // 
            // menuItem5
            // 
            this.menuItem5.Index = 3;
            this.menuItem5.OwnerDraw = true;
            this.menuItem5.Text = "Export";
            this.menuItem5.DrawItem += new System.Windows.Forms.DrawItemEventHandler(this.DrawMenuItem);
            this.menuItem5.Click += new System.EventHandler(this.menuItem5_Click);
            this.menuItem5.MeasureItem += new System.Windows.Forms.MeasureItemEventHandler(this.MeasureMenuItem);
            // 
            // menuItem2
            // 
            this.menuItem2.Index = 4;
            this.menuItem2.OwnerDraw = true;
            this.menuItem2.Text = "Close";
            this.menuItem2.DrawItem += new System.Windows.Forms.DrawItemEventHandler(this.DrawMenuItem);
            this.menuItem2.Click += new System.EventHandler(this.menuItem2_Click);
            this.menuItem2.MeasureItem += new System.Windows.Forms.MeasureItemEventHandler(this.MeasureMenuItem);
            // 
            // menuItemDummy
            // 
            this.menuItemDummy.Index = 1;
            this.menuItemDummy.OwnerDraw = true;
            this.menuItemDummy.Text = "";
            this.menuItemDummy.DrawItem += new System.Windows.Forms.DrawItemEventHandler(this.menuItemDummy_DrawItem);
            this.menuItemDummy.MeasureItem += new System.Windows.Forms.MeasureItemEventHandler(this.MeasureItemDummy);
            
            // dataGrid1
            // 
            this.dataGrid1.AlternatingBackColor = System.Drawing.Color.FromArgb(196, 210, 229);
            this.dataGrid1.DataMember = "";
            this.dataGrid1.HeaderBackColor = System.Drawing.Color.FromArgb(206, 209, 210);
            this.dataGrid1.HeaderForeColor = System.Drawing.SystemColors.ControlText;
            this.dataGrid1.Location = new System.Drawing.Point(40, 104);
            this.dataGrid1.Name = "dataGrid1";
            this.dataGrid1.ReadOnly = true;
            this.dataGrid1.Size = new System.Drawing.Size(712, 432);
            this.dataGrid1.TabIndex = 0;
            // 
            // label1
            // 
            this.label1.Location = new System.Drawing.Point(8, 8);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(32, 23);
            this.label1.TabIndex = 1;
            this.label1.Text = "File: ";
            // 
            // labelFile
            // 
            this.labelFile.Location = new System.Drawing.Point(88, 8);
            this.labelFile.Name = "labelFile";
            this.labelFile.Size = new System.Drawing.Size(640, 32);
            this.labelFile.TabIndex = 2;
            // 
            // label2
            // 
            this.label2.Location = new System.Drawing.Point(8, 40);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(56, 23);
            this.label2.TabIndex = 3;
            this.label2.Text = "Author";
            // 
            // labelAuthor
            // 
            this.labelAuthor.Location = new System.Drawing.Point(88, 40);
            this.labelAuthor.Name = "labelAuthor";
            this.labelAuthor.Size = new System.Drawing.Size(152, 23);
            this.labelAuthor.TabIndex = 4;
            // 
            // label3
            // 
            this.label3.Location = new System.Drawing.Point(8, 72);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(72, 23);
            this.label3.TabIndex = 5;
            this.label3.Text = "Last modified";
            // 
            // labelLastModified
            // 
            this.labelLastModified.Location = new System.Drawing.Point(88, 72);
            this.labelLastModified.Name = "labelLastModified";
            this.labelLastModified.Size = new System.Drawing.Size(320, 23);
            this.labelLastModified.TabIndex = 6;

            // 
            // printPreviewDialog1
            // 
            this.printPreviewDialog1.AutoScrollMargin = new System.Drawing.Size(0, 0);
            this.printPreviewDialog1.AutoScrollMinSize = new System.Drawing.Size(0, 0);
            this.printPreviewDialog1.ClientSize = new System.Drawing.Size(400, 300);
            this.printPreviewDialog1.Enabled = true;
            this.printPreviewDialog1.Icon = ((System.Drawing.Icon)(resources.GetObject("printPreviewDialog1.Icon")));
            this.printPreviewDialog1.Location = new System.Drawing.Point(337, 69);
            this.printPreviewDialog1.MinimumSize = new System.Drawing.Size(375, 250);
            this.printPreviewDialog1.Name = "printPreviewDialog1";
            this.printPreviewDialog1.TransparencyKey = System.Drawing.Color.Empty;
            this.printPreviewDialog1.Visible = false;
            // 
            // ParameterReportForm
            // 
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
            this.ClientSize = new System.Drawing.Size(792, 566);
            this.Controls.Add(this.labelLastModified);
            this.Controls.Add(this.label3);
            this.Controls.Add(this.labelAuthor);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.labelFile);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.dataGrid1);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.MaximumSize = new System.Drawing.Size(800, 600);
            this.Menu = this.mainMenu1;
            this.MinimumSize = new System.Drawing.Size(800, 600);
            this.Name = "ParameterReportForm";
            this.ShowInTaskbar = false;
            this.Text = " Parameter file report";
            ((System.ComponentModel.ISupportInitialize)(this.dataGrid1)).EndInit();
            this.ResumeLayout(false);
		}

		private void menuItem2_Click(object sender, System.EventArgs e)
		{
			this.Close();
		}


		/// <summary>
		/// Opens the Customize dialog with checkboxes preset from the current widths, then shows or
		/// hides columns to match. Well row, well column and control option are not offered here
		/// and stay visible.
		/// </summary>
		private void menuItem3_Click(object sender, System.EventArgs e)
		{

			CustomizeReportForm crForm = new CustomizeReportForm(devMode);
			if(cSubstrate.Width != 0) crForm.checkBoxSubstrate.Checked = true;
			if(cSubstrateAmount.Width != 0) crForm.checkBoxSubstrateAmount.Checked = true;
			if(cCellType.Width != 0) crForm.checkBoxCellType.Checked = true;
			if(cCellAmount.Width != 0) crForm.checkBoxCellAmount.Checked = true;
			if(cProgramCode1.Width != 0) crForm.checkBoxProgramCode1.Checked = true;
			if(cProgramCode2.Width != 0) crForm.checkBoxProgramCode2.Checked = true;
			if(cSolution.Width != 0) crForm.checkBoxSolution.Checked = true;
			if(cCTC.Width != 0) crForm.checkBoxCTC.Checked = true;
			// The developer column styles are created only in developer mode and are null
			// otherwise, so they are touched only under this check.
			if(devMode)
			{
				if(cU1.Width != 0) crForm.checkBoxU1.Checked = true;
				if(cT1.Width != 0) crForm.checkBoxT1.Checked = true;
				if(cT1max.Width != 0) crForm.checkBoxT1max.Checked = true;
				if(cT1pause.Width != 0) crForm.checkBoxT1pause.Checked = true;
				if(cI2.Width != 0) crForm.checkBoxI2.Checked = true;
				if(cT2.Width != 0) crForm.checkBoxT2.Checked = true;
				if(cT2lim.Width != 0) crForm.checkBoxT2lim.Checked = true;
				if(cU2.Width != 0) crForm.checkBoxKvalue.Checked = true;
			}
			
			if(crForm.ShowDialog(this) == DialogResult.OK)
			{
				// A column is widened only if it is currently hidden, so a width the user set by
				// dragging survives pressing OK. Shown columns come back at 70 pixels, or at their
				// default width for the program code columns.
				if( crForm.checkBoxSubstrate.Checked && cSubstrate.Width == 0)
					cSubstrate.Width = 70;
				else if( !crForm.checkBoxSubstrate.Checked && cSubstrate.Width != 0)
					cSubstrate.Width = 0;
				if( crForm.checkBoxSubstrateAmount.Checked && cSubstrateAmount.Width == 0)
					cSubstrateAmount.Width = 70;
				else if( !crForm.checkBoxSubstrateAmount.Checked && cSubstrateAmount.Width != 0)
					cSubstrateAmount.Width = 0;
				if( crForm.checkBoxCellType.Checked && cCellType.Width == 0)
					cCellType.Width = 70;
				else if( !crForm.checkBoxCellType.Checked && cCellType.Width != 0)
					cCellType.Width = 0;
				if( crForm.checkBoxCellAmount.Checked && cCellAmount.Width == 0)
					cCellAmount.Width = 70;
				else if( !crForm.checkBoxCellAmount.Checked && cCellAmount.Width != 0)
					cCellAmount.Width = 0;
				
				if( crForm.checkBoxProgramCode1.Checked && cProgramCode1.Width == 0)
					cProgramCode1.Width = colDefWidthProgramCode1;
				else if( !crForm.checkBoxProgramCode1.Checked && cProgramCode1.Width != 0)
					cProgramCode1.Width = 0;

				if( crForm.checkBoxProgramCode2.Checked && cProgramCode2.Width == 0)
					cProgramCode2.Width = colDefWidthProgramCode2;							
				else if( !crForm.checkBoxProgramCode2.Checked && cProgramCode2.Width != 0)
					cProgramCode2.Width = 0;
				if( crForm.checkBoxSolution.Checked && cSolution.Width == 0)
					cSolution.Width = 70;
				else if( !crForm.checkBoxSolution.Checked && cSolution.Width != 0)
					cSolution.Width = 0;
				if( crForm.checkBoxCTC.Checked && cCTC.Width == 0)
					cCTC.Width = 70;
				else if( !crForm.checkBoxCTC.Checked && cCTC.Width != 0)
					cCTC.Width = 0;

				if(devMode)
				{

					if( crForm.checkBoxU1.Checked && cU1.Width == 0)
						cU1.Width = 70;
					else if( !crForm.checkBoxU1.Checked && cU1.Width != 0)
						cU1.Width = 0;
					if( crForm.checkBoxT1.Checked && cT1.Width == 0)
						cT1.Width = 70;
					else if( !crForm.checkBoxT1.Checked && cT1.Width != 0)
						cT1.Width = 0;
					if( crForm.checkBoxT1max.Checked && cT1max.Width == 0)
						cT1max.Width = 70;
					else if( !crForm.checkBoxT1max.Checked && cT1max.Width != 0)
						cT1max.Width = 0;
					if( crForm.checkBoxT1pause.Checked && cT1pause.Width == 0)
						cT1pause.Width = 70;
					else if( !crForm.checkBoxT1pause.Checked && cT1pause.Width != 0)
						cT1pause.Width = 0;
            
					if( crForm.checkBoxI2.Checked && cI2.Width == 0)
						cI2.Width = 70;
					else if( !crForm.checkBoxI2.Checked && cI2.Width != 0)
						cI2.Width = 0;
					if( crForm.checkBoxT2.Checked && cT2.Width == 0)
						cT2.Width = 70;
					else if( !crForm.checkBoxT2.Checked && cT2.Width != 0)
						cT2.Width = 0;
					if( crForm.checkBoxT2lim.Checked && cT2lim.Width == 0)
						cT2lim.Width = 70;
					else if( !crForm.checkBoxT2lim.Checked && cT2lim.Width != 0)
						cT2lim.Width = 0;
					if( crForm.checkBoxKvalue.Checked && cU2.Width == 0)
						cU2.Width = 70;
					else if( !crForm.checkBoxKvalue.Checked && cU2.Width != 0)
						cU2.Width = 0;
				}
			}
		}

		/// <summary>
		/// A new dialog and document are made on each call. pgSettings is shared with print
		/// preview, so page settings stay the same across both paths.
		/// </summary>
		private void menuItem4_Click(object sender, System.EventArgs e)
		{		
            printDialog1 = new PrintDialog();
            printDialog1.Document = new DocumentPrinter(dataGrid1, dt, CreateDocumentDescription());
            printDialog1.Document.DefaultPageSettings = pgSettings;
            try
			{
			DialogResult result = printDialog1.ShowDialog();
			if(result == DialogResult.OK)
			{
				printDialog1.Document.Print();			
			}
			}
			catch(Exception exc)
			{
				Functions.ShowMessage("Printing failed. " + exc.Message, this);
			}							
		}

		private void menuItem5_Click(object sender, System.EventArgs e)
		{
			saveFileDialog.InitialDirectory = loggedIn.settings.paramFilePath;
			saveFileDialog.Title = "Export parameter file to CSV format";
			saveFileDialog.Filter = "parameter files (*.csv)|*.csv";
			saveFileDialog.FilterIndex = 1;
			saveFileDialog.AddExtension = true;
			
			// The inner try only reports a failure to create the file and returns before anything
			// is written. Failures while writing reach the outer catch.
			try
			{
				if(saveFileDialog.ShowDialog(this) == DialogResult.OK)
				{
					Stream st;
					StreamWriter sw;
					try
					{
						st = File.Open(saveFileDialog.FileName, FileMode.Create, FileAccess.ReadWrite, FileShare.None);
						sw = new StreamWriter(st);
					}
					catch(Exception exc)
					{
						Functions.ShowError("Unable to create the file. " + exc.Message, this);
						return;
					}
				
					// The header block is followed by one blank line, then the visible column
					// headers, then one line per table row.
					sw.WriteLine("Parameter file report");
					sw.WriteLine("File," + pFile.FileFullName); 
					sw.WriteLine("Author," + ConvertToCSV(pFile.Author));
					sw.WriteLine("Last modified," + ConvertToCSV(pFile.LastModifier + ", " + pFile.LastModified));
					sw.WriteLine("");
				
					foreach (DataGridTextBoxColumn myDataGridColumnStyle in this.tablestyle.GridColumnStyles)
					{
						// Hidden columns (width 0) are left out. Every field, including the last,
						// is followed by a comma, so each line ends with a trailing comma.
						if(myDataGridColumnStyle.Width > 0) sw.Write(ConvertToCSV(myDataGridColumnStyle.HeaderText) + ",");
					}  
					sw.WriteLine("");
					for (int i = 0; i < dt.Rows.Count; i++)
					{
						DataRow myRow = dt.Rows[i];
						// The loop walks DataTable columns but reads widths from GridColumnStyles
						// by the same index, so the column order in createColumns and FillData
						// must stay identical or the export shows the wrong columns.
						for (int j = 0; j < 	dt.Columns.Count; j++)
						{
							if(this.tablestyle.GridColumnStyles[j].Width > 0)
							{
								sw.Write(ConvertToCSV(myRow[j].ToString()) + ",");
							}
						}
						sw.WriteLine("");
					}
						
					sw.Flush();
					sw.Close();
				}
			}
			catch (Exception exc)
			{
				Functions.ShowError("Unable to export to csv format " + exc.Message, this);
			}			
		
		}


		private void menuItemPrintPreview_Click(object sender, System.EventArgs e)
		{
			printPreviewDialog1.Icon = this.Icon;
			printPreviewDialog1.WindowState = FormWindowState.Maximized;
			// AutoZoom, set just below, decides the zoom that is actually shown.
			printPreviewDialog1.PrintPreviewControl.Zoom = 1;
			DocumentPrinter myPrinter = new DocumentPrinter(dataGrid1, dt, CreateDocumentDescription());
            myPrinter.DefaultPageSettings = pgSettings;
            printPreviewDialog1.Document =  myPrinter;
			printPreviewDialog1.PrintPreviewControl.AutoZoom = true;
			try
			{
				DialogResult result = printPreviewDialog1.ShowDialog();
				if(result == DialogResult.OK)
				{
					printPreviewDialog1.Document.Print();			
				}
			}
			catch(Exception exc)
			{
				Functions.ShowMessage("Printing failed. " + exc.Message, this);
			}							
		}

		/// <summary>
		/// Wraps text in double quotes only if it contains a comma: a,b becomes "a,b" and ab is
		/// left as is. The argument must not be null.
		/// </summary>
		private string ConvertToCSV(string text)
		{
			if(text.IndexOf(",") >= 0) return '"' + text + '"';
			else return text;
		}

		/// <summary>
		/// Header lines for the printed document, taken from the labels the constructor filled.
		/// </summary>
		private ArrayList CreateDocumentDescription()
		{
			ArrayList al = new ArrayList();
			al.Add("Parameter file");
			al.Add("Author: " + labelAuthor.Text);
			al.Add("Last modified: " + labelLastModified.Text);
			al.Add("File: " + labelFile.Text);
			return al;
		}

		private void DrawMenuItemMain(object sender, DrawItemEventArgs e)
		{
			Functions.CommonDrawMenuItem(sender, e);
		}

		/// <summary>
		/// Sizes each owner-drawn item to its text in the system menu font. Rounding up keeps
		/// fractional widths from clipping the last character.
		/// </summary>
		private void MeasureMenuItem(object obj, MeasureItemEventArgs miea)
		{
			MenuItem mi = (MenuItem)obj;
			Font fnt = SystemInformation.MenuFont;
			StringFormat sf = new StringFormat();
			SizeF extent = miea.Graphics.MeasureString(mi.Text, fnt, 1000, sf);
			miea.ItemWidth = (int)Math.Ceiling(extent.Width) ;
			miea.ItemHeight = (int)Math.Ceiling(extent.Height) ;
			Console.Out.WriteLine("menu size: " + miea.ItemWidth + ", height " + miea.ItemHeight + " text=" + mi.Text);
		}

		private void DrawMenuItem(object sender, DrawItemEventArgs e)
		{
			MenuItem mi = (MenuItem)sender;
			Font fnt = SystemInformation.MenuFont;		
			SolidBrush brush = null;
			SolidBrush backbrush = null;
			// brush fills the background and backbrush colors the text. Disabled items get gray
			// text, the selected item gets white text on dark blue, and other items get black text
			// on white.
			if(!mi.Enabled)
			{
				brush = new SolidBrush(Color.White);
				backbrush = new SolidBrush(Color.Gray);
			}				
			else
			{	// if the item is selected - draw it differently - with background
				if((e.State & DrawItemState.Selected) != 0)
				{
					brush = new SolidBrush(Color.DarkBlue);
					backbrush = new SolidBrush(Color.White);
				}
				else 
				{
					brush = new SolidBrush(Color.White);
					backbrush = new SolidBrush(Color.Black);
				}
			}

			StringFormat sf = new StringFormat();
			sf.LineAlignment = StringAlignment.Near;
			Rectangle rect = e.Bounds;
			e.Graphics.FillRectangle(brush, rect);
			// Centers the text vertically: with bounds 20 high and a font 14 high, the text starts
			// 3 pixels down.
			e.Graphics.DrawString(mi.Text, fnt, backbrush, e.Bounds.Left + 0, e.Bounds.Top + (e.Bounds.Height - fnt.Height) / 2, sf);
		}

		/// <summary>
		/// Paints the text-less top-level item as a filled band. The bounds are widened by 400
		/// pixels and fixed at 19 high so the fill reaches past the item's measured size.
		/// </summary>
		private void menuItemDummy_DrawItem(object sender, DrawItemEventArgs e)
		{			
			Rectangle newBounds = new Rectangle(e.Bounds.X, e.Bounds.Y, e.Bounds.Width+400, 19);
			MenuItem mi = (MenuItem)sender;
			 
			Font fnt = new Font("Microsoft Sans Serif", 8.25f,System.Drawing.FontStyle.Regular,System.Drawing.GraphicsUnit.Point);
			StringFormat format = new StringFormat();
			format.Alignment = StringAlignment.Center;
			e.Graphics.DrawString(mi.Text, fnt, new SolidBrush(Color.White), newBounds, format);	
			e.Graphics.FillRectangle(new SolidBrush(RALRIRAColors.bgColorCyterixBlue), newBounds);
			e.DrawFocusRectangle();
		}

		private void MeasureItemDummy(object sender, MeasureItemEventArgs miea)
		{                      
			MenuItem mi = (MenuItem)sender;
			Font fnt = SystemInformation.MenuFont;
			StringFormat sf = new StringFormat(); 
			SizeF extent = miea.Graphics.MeasureString("dummy", fnt, 1000, sf);
			Console.Out.WriteLine("dummy X:" + miea.Graphics.VisibleClipBounds.X);			
			// Half the form's client width reserves most of the menu bar to the right of File. The
			// height still comes from measuring "dummy" so it matches the other items.
			miea.ItemWidth = this.ClientRectangle.Width /2;
			miea.ItemHeight = (int)Math.Ceiling(extent.Height);
		}
	  }
}
