/*
 * Shows one result file in a report window with three grids: per-well parameters, per-well
 * monitoring values and the experiment event history. The same data can be exported to a CSV file
 * or handed to a print document. The constructor builds the controls, then createColumns defines
 * the grid column styles, then FillData builds DataTables from the wells and events and binds
 * them. Column styles and tables stay in fields because the customize dialog, the CSV export and
 * both print commands read them later. A column is hidden by setting its width to zero, and the
 * export skips zero-width columns. Monitoring and pulse data appear only when the file's developer
 * and value-transfer flags are set.
 */
using System;
using System.IO;
using System.ComponentModel;
using System.Data;
using System.Diagnostics;
using System.Drawing;
using System.Drawing.Printing;
using System.Windows.Forms;

using Microsoft.Win32;


namespace RALRIRA
{
    /// <summary>
    /// Report window over a single ResultFile. The operator profile passed in is used only to
    /// choose the CSV export's starting folder. All report content is built once in the
    /// constructor; later actions only change column widths, export or print.
    /// </summary>
    public class ResultReportForm : System.Windows.Forms.Form
    {

        /// <summary>
        /// Parameters table bound to dataGridPar. Its column order must match the order of
        /// tablestyle's column styles, because the CSV export pairs data column j with style j by
        /// position.
        /// </summary>
        private System.Data.DataTable      dt;
        /// <summary>
        /// Monitoring table. It is created only when developerMode and valueTransfer are both set;
        /// otherwise it stays null and is passed as null to the print document.
        /// </summary>
        private System.Data.DataTable      dtMonit;
        /// <summary>
        /// Event history table with Event and Date columns, holding one row per entry of
        /// rfile.eEvents in the order they are enumerated.
        /// </summary>
        private System.Data.DataTable      dtHistory;
        /// <summary>
        /// Source of all report data: the wells, the event list, the mode flags, the author, the
        /// full file name and the header info pairs written at the end of the CSV.
        /// </summary>
        private ResultFile                 rfile;
        /// <summary>
        /// Each grid column style is kept in a field so the customize dialog can read and change
        /// its Width. A width of zero hides the column in the grid and drops it from the CSV.
        /// </summary>
        private DataGridTextBoxColumn cWellRow;
        private DataGridTextBoxColumn cWellColumn;
        private DataGridTextBoxColumn cSubstrate;
        private DataGridTextBoxColumn cSubstrateAmount;
        private DataGridTextBoxColumn cCellType;
        private DataGridTextBoxColumn cCellAmount;
        private DataGridTextBoxColumn cProgramCode1;
        private DataGridTextBoxColumn cProgramCode2;
        private DataGridTextBoxColumn cSolution;
        private DataGridTextBoxColumn cCTC;
        private DataGridTextBoxColumn cError;
        private DataGridTextBoxColumn cTime;
        private DataGridTextBoxColumn cProgramType;
        /// <summary>
        /// cU1 through cU2 are created only in developer mode. They are added to the Parameters
        /// table style, not the monitoring one.
        /// </summary>
        private DataGridTextBoxColumn cU1;
        private DataGridTextBoxColumn cT1;
        private DataGridTextBoxColumn cT1max;
        private DataGridTextBoxColumn cT1pause;
        private DataGridTextBoxColumn cI2;
        private DataGridTextBoxColumn cT2;
        private DataGridTextBoxColumn cT2lim;
        private DataGridTextBoxColumn cU2;
        /// <summary>
        /// cPicResult through cIst2 exist only when developerMode is set, and they belong to the
        /// monitoring grid's table style.
        /// </summary>
        private DataGridTextBoxColumn cPicResult;
        private DataGridTextBoxColumn cDspResult;
        private DataGridTextBoxColumn cU3val;
        private DataGridTextBoxColumn cU4sval;
        private DataGridTextBoxColumn cU5val;
        private DataGridTextBoxColumn cU4hold;
        private DataGridTextBoxColumn cT2reg;
        private DataGridTextBoxColumn cQ;
        private DataGridTextBoxColumn cEr;
        private DataGridTextBoxColumn cletzterI;
        private DataGridTextBoxColumn cRl;
        private DataGridTextBoxColumn cT2max;
        private DataGridTextBoxColumn cClkreg;
        private DataGridTextBoxColumn cOhmcal;
        private DataGridTextBoxColumn cImcal;
        private DataGridTextBoxColumn cIscal;
        private DataGridTextBoxColumn cU3cal;
        private DataGridTextBoxColumn cU5cal;
        private DataGridTextBoxColumn cU4scal;
        private DataGridTextBoxColumn cU4hcal;
        private DataGridTextBoxColumn cCap1cal;
        private DataGridTextBoxColumn cCap2cal;
        private DataGridTextBoxColumn cIst1;
        private DataGridTextBoxColumn cIst2;
        /// <summary>
        /// History grid columns, with fixed widths taken from colDefWidthEvent and colDefWidthDate.
        /// </summary>
        private DataGridTextBoxColumn cEvent;
        private DataGridTextBoxColumn cDate;

        /// <summary>
        /// Style for dataGridPar. It maps to the table FillData names Report.
        /// </summary>
        private DataGridTableStyle     tablestyle;
        /// <summary>
        /// Style for the monitoring grid. It is built only in developer mode and stays null
        /// otherwise.
        /// </summary>
        private DataGridTableStyle     tablestyleMonit;
        /// <summary>
        /// Style for the history grid. The export reads its column widths to decide which history
        /// columns to write.
        /// </summary>
        private DataGridTableStyle     tablestyleHistory;

        /// <summary>
        /// Each of these strings serves as a DataTable column name and also as a grid MappingName
        /// and header text. A style binds to its column only while both sides use the same field,
        /// so renaming one string renames both consistently.
        /// </summary>
        private string                     cnWellRow = "Row";
        private string                     cnWellColumn = "Column";
        private string                     cnSubstrate = "Substrate";
        private string                     cnSubstrateAmount = "Substrate Amount";
        private string                     cnCellType = "Cell Type Information";
        private string                     cnCellAmount = "Cell Amount";
        private string                     cnProgramCode1 = "Program Code1";
        private string                     cnProgramCode2 = "Program Code2";
        private string                     cnSolution = "Solution";
        private string                     cnCTC = "Cell-type code";
        /// <summary>
        /// The header Completed labels the column that FillData fills with the result's errorCode.
        /// It is empty when the well has no result or no error code.
        /// </summary>
        private string                     cnError = "Completed";
        private string                     cnTime = "Time";
        private string                     cnProgramType = "Control option";
        private string                     cnU1 = "U1";
        private string                     cnT1 = "T1";
        private string                     cnT1max = "T1 max";
        private string                     cnT1pause = "T1 pause";
        private string                     cnI2 = "I2";
        private string                     cnT2 = "T2";
        private string                     cnT2lim = "T2 lim";
        /// <summary>
        /// The U2 column is filled from the well's KValue, and the customize dialog toggles it with
        /// its Kvalue checkbox.
        /// </summary>
        private string                     cnU2 = "U2";
        private string                     cnPicResult = "PICresult";
        private string                     cnDspResult = "DSPResult";
        private string                     cnU3val = "U3val";
        private string                     cnU4sval = "U4sva";
        private string                     cnU5val = "U5val";
        private string                     cnU4hold = "U4hold";
        private string                     cnT2reg = "T2reg";
        private string                     cnQ = "Q";
        private string                     cnEr = "er";
        private string                     cnletzterI = "letzerl";
        private string                     cnRl = "RL";
        private string                     cnT2max = "T2max";
        private string                     cnClkreg = "clkreg";
        private string                     cnOhmcal = "Ohmcal";
        private string                     cnImcal = "Imcal";
        private string                     cnIscal = "Iscal";
        private string                     cnU3cal = "U3cal";
        private string                     cnU5cal = "U5cal";
        private string                     cnU4scal = "U4scal";
        private string                     cnU4hcal = "U4hcal";
        private string                     cnCap1cal = "Cap1cal";
        private string                     cnCap2cal = "Cap2cal";
        private string                     cnIst1 = "ist1";
        private string                     cnIst2 = "ist2";
        /// <summary>
        /// These switches affect only the CSV pulse block written by printCsvPulse1Pulse2. All of
        /// them start on, and they are changed only through the customize dialog in developer mode.
        /// </summary>
        private bool                       printCsvPulse1 = true;
        private bool                       printCsvPulse2 = true;
        private bool                       printCsvLen1 = true;
        private bool                       printCsvLen2 = true;
        private bool                       printCsvDt1 = true;
        private bool                       printCsvDt2 = true;

        private string                     cnEvent = "Event";
        private string                     cnDate = "Date";
        /// <summary>
        /// Both print commands assign this same PageSettings instance to the new document they
        /// create, rather than starting each print from fresh defaults.
        /// </summary>
        private PageSettings               pgSettings = new PageSettings();
        // Lets set column widths a little

        private int colDefWidthWell = 35;
        /// <summary>
        /// The program code columns have their own default width. When they are shown again, the
        /// customize handler restores these values instead of setColumnWidth's 70.
        /// </summary>
        private int colDefWidthProgramCode1 = 45;
        private int colDefWidthProgramCode2 = 45;
        /// <summary>
        /// Widths for the history grid's Event and Date columns.
        /// </summary>
        private int colDefWidthEvent = 400;
        private int colDefWidthDate = 150;


        /// <summary>
        /// InitializeComponent adds the tab pages as Parameters (0), Monitoring parameters (1) and
        /// Experiment history (2). The constructor removes index 1 by position.
        /// </summary>
        private DorbeLio.DorbeLio tabControl1;
        private TabPage tabPageMonit;
        private TabPage tabPageParameters;
        private DataGrid dataGridPar;
        private TabPage tabPageExpHistory;
        private DataGrid dataGridMonitParam;
        private MainMenu mainMenu1;
        private MenuItem menuItem1;
        private MenuItem menuItemCustomize;
        private DataGrid dataGridHistory;
        private Label labelAuthor;
        private Label label2;
        private Label labelFile;
        private Label label1;
        private MenuItem menuItemExport;
        /// <summary>
        /// Reconfigured on each export with a CSV filter and the operator's result folder as the
        /// starting directory.
        /// </summary>
        private SaveFileDialog saveFileDialog;
        private MenuItem menuItemClose;
        /// <summary>
        /// Logged-in operator. Only settings.resultFilePath is read, for the export's starting
        /// folder.
        /// </summary>
        private OperatorProfile loggedIn;
        private MenuItem menuItem2;
        private MenuItem menuItem3;
        private PrintPreviewDialog printPreviewDialog;
        /// <summary>
        /// Replaced by a new PrintDialog on every Print command.
        /// </summary>
        private PrintDialog printDialog1;
        /// <summary>
        /// Empty owner-drawn top-level menu item, sized by MeasureItemDummy and drawn through
        /// CommonDummyDrawItem.
        /// </summary>
        private MenuItem menuItemDummy;
        /// <summary>
        /// Designer component container, released in Dispose when it is not null.
        /// </summary>
        private System.ComponentModel.Container components = null;

        /// <summary>
        /// rfile is stored first because every later step reads it. InitializeComponent must then
        /// create the grids and tab control before createColumns attaches table styles and FillData
        /// binds the tables.
        /// </summary>
        public ResultReportForm(ResultFile rfile, OperatorProfile loggedIn)
        {
            this.rfile = rfile;
            this.loggedIn = loggedIn;
            //
            // Required for Windows Form Designer support
            //
            InitializeComponent();

            this.BackColor = Utils.RALRIRAColors.bgColorPaleBlue;
            // The header labels show the file's full name and author as held by the ResultFile.
            labelFile.Text = rfile.fileFullName;
            labelAuthor.Text = rfile.Author;
            // createColumns runs before FillData so that the column style fields exist by the time
            // the customize dialog, export and print commands use them.
            createColumns();
            FillData();
            // Forces a repaint of the history grid after its data source has been set.
            dataGridHistory.Invalidate();
            // The monitoring tab is kept only when both flags are set, matching the condition
            // under which FillData builds dtMonit. Index 1 is tabPageMonit, given the order in
            // which InitializeComponent added the pages.
            if (!rfile.developerMode || !rfile.valueTransfer)
            {
                tabControl1.TabPages.RemoveAt(1);
            }
        }

        /// <summary>
        /// Builds the table styles for the three grids and keeps every column style in a field. The
        /// order of GridColumnStyles.Add calls sets each style's column order. That order must
        /// match the order in which FillData adds DataTable columns, because the export looks up
        /// style j for data column j and decides by its width whether to write that cell.
        /// </summary>
        private void createColumns()
        {
            tablestyle = new DataGridTableStyle();

            // MappingName Report ties this style to the DataTable that FillData names Report
            // inside the dataset bound to dataGridPar.
            tablestyle.MappingName = "Report";
            tablestyle.RowHeadersVisible = true;
            tablestyle.AlternatingBackColor = Color.FromArgb(196,210,229);
            tablestyle.HeaderBackColor = Color.FromArgb(206,209,210);
              
            cWellRow = new DataGridTextBoxColumn();
            cWellRow.MappingName = cnWellRow;
            cWellRow.HeaderText = cnWellRow;
            // The well row and column columns use the narrow fixed width of 35 pixels. The
            // customize dialog offers no checkbox for them, so they are never hidden.
            cWellRow.Width = colDefWidthWell;
            tablestyle.GridColumnStyles.Add(cWellRow);
                
            cWellColumn = new DataGridTextBoxColumn();
            cWellColumn.MappingName = cnWellColumn;
            cWellColumn.HeaderText = cnWellColumn;
            cWellColumn.Width = colDefWidthWell;
            tablestyle.GridColumnStyles.Add(cWellColumn);
            
            cProgramCode1 = new DataGridTextBoxColumn();
            cProgramCode1.MappingName = cnProgramCode1;
            cProgramCode1.HeaderText = cnProgramCode1;
			// Multiline, word-wrapping text boxes let long program codes wrap within the cell
			// editor instead of scrolling on one line.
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
                    
            // No Width is assigned here, so this column keeps the default width the style gives it
            // until the customize dialog changes it.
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

            // This column shows the result's error code under the header Completed.
            cError = new DataGridTextBoxColumn();
            cError.MappingName = cnError;
            cError.HeaderText = cnError;
			cError.TextBox.Multiline = true;
            cError.TextBox.WordWrap = true;
            tablestyle.GridColumnStyles.Add(cError);

            cTime = new DataGridTextBoxColumn();
            cTime.MappingName = cnTime;
            cTime.HeaderText = cnTime;
			cTime.TextBox.Multiline = true;
            cTime.TextBox.WordWrap = true;
            tablestyle.GridColumnStyles.Add(cTime);

            // MONITORING TAB
            if (rfile.developerMode)
            {
                // The monitoring style also maps to a table named Report. It is attached only to
                // dataGridMonitParam, whose data source is a separate DataSet, so it does not
                // collide with the Parameters style.
                tablestyleMonit = new DataGridTableStyle();
                tablestyleMonit.MappingName = "Report";
                tablestyleMonit.AlternatingBackColor = Color.FromArgb(196,210,229);
                tablestyleMonit.HeaderBackColor = Color.FromArgb(206,209,210);
                tablestyleMonit.RowHeadersVisible = true;

                // The developer parameter columns go into the Parameters style (tablestyle), so
                // they line up with the U1 to U2 columns that FillData appends to dt after Time.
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


                // New instances replace the cWellRow and cWellColumn fields here. After this block
                // those fields refer to the monitoring grid's columns, while the Parameters style
                // keeps the earlier instances it already holds.
                cWellRow = new DataGridTextBoxColumn();
                cWellRow.MappingName = cnWellRow;
                cWellRow.HeaderText = cnWellRow;
                cWellRow.Width = colDefWidthWell;
                tablestyleMonit.GridColumnStyles.Add(cWellRow);

                cWellColumn = new DataGridTextBoxColumn();
                cWellColumn.MappingName = cnWellColumn;
                cWellColumn.HeaderText = cnWellColumn;
                cWellColumn.Width = colDefWidthWell;
                tablestyleMonit.GridColumnStyles.Add(cWellColumn);

                // Every monitoring column starts at the narrow well width of 35 pixels. If the
                // customize dialog hides one and later shows it again, setColumnWidth gives it 70.
                cPicResult = new DataGridTextBoxColumn();
                cPicResult.MappingName = cnPicResult;
                cPicResult.HeaderText = cnPicResult;
                cPicResult.Width = colDefWidthWell;
                tablestyleMonit.GridColumnStyles.Add(cPicResult);

                cDspResult = new DataGridTextBoxColumn();
                cDspResult.MappingName = cnDspResult;
                cDspResult.HeaderText = cnDspResult;
                cDspResult.Width = colDefWidthWell;
                tablestyleMonit.GridColumnStyles.Add(cDspResult);

                cU3val = new DataGridTextBoxColumn();
                cU3val.MappingName = cnU3val;
                cU3val.HeaderText = cnU3val;
                cU3val.Width = colDefWidthWell;
                tablestyleMonit.GridColumnStyles.Add(cU3val);

                cU4sval = new DataGridTextBoxColumn();
                cU4sval.MappingName = cnU4sval;
                cU4sval.HeaderText = cnU4sval;
                cU4sval.Width = colDefWidthWell;
                tablestyleMonit.GridColumnStyles.Add(cU4sval);

                cU5val = new DataGridTextBoxColumn();
                cU5val.MappingName = cnU5val;
                cU5val.HeaderText = cnU5val;
                cU5val.Width = colDefWidthWell;
                tablestyleMonit.GridColumnStyles.Add(cU5val);

                cU4hold = new DataGridTextBoxColumn();
                cU4hold.MappingName = cnU4hold;
                cU4hold.HeaderText = cnU4hold;
                cU4hold.Width = colDefWidthWell;
                tablestyleMonit.GridColumnStyles.Add(cU4hold);

                cT2reg = new DataGridTextBoxColumn();
                cT2reg.MappingName = cnT2reg;
                cT2reg.HeaderText = cnT2reg;
                cT2reg.Width = colDefWidthWell;
                tablestyleMonit.GridColumnStyles.Add(cT2reg);

                cQ = new DataGridTextBoxColumn();
                cQ.MappingName = cnQ;
                cQ.HeaderText = cnQ;
                cQ.Width = colDefWidthWell;
                tablestyleMonit.GridColumnStyles.Add(cQ);

                cEr = new DataGridTextBoxColumn();
                cEr.MappingName = cnEr;
                cEr.HeaderText = cnEr;
                cEr.Width = colDefWidthWell;
                tablestyleMonit.GridColumnStyles.Add(cEr);

                cletzterI = new DataGridTextBoxColumn();
                cletzterI.MappingName = cnletzterI;
                cletzterI.HeaderText = cnletzterI;
                cletzterI.Width = colDefWidthWell;
                tablestyleMonit.GridColumnStyles.Add(cletzterI);

                cRl = new DataGridTextBoxColumn();
                cRl.MappingName = cnRl;
                cRl.HeaderText = cnRl;
                cRl.Width = colDefWidthWell;
                tablestyleMonit.GridColumnStyles.Add(cRl);

                cT2max = new DataGridTextBoxColumn();
                cT2max.MappingName = cnT2max;
                cT2max.HeaderText = cnT2max;
                cT2max.Width = colDefWidthWell;
                tablestyleMonit.GridColumnStyles.Add(cT2max);

                cClkreg = new DataGridTextBoxColumn();
                cClkreg.MappingName = cnClkreg;
                cClkreg.HeaderText = cnClkreg;
                cClkreg.Width = colDefWidthWell;
                tablestyleMonit.GridColumnStyles.Add(cClkreg);

                cOhmcal = new DataGridTextBoxColumn();
                cOhmcal.MappingName = cnOhmcal;
                cOhmcal.HeaderText = cnOhmcal;
                cOhmcal.Width = colDefWidthWell;
                tablestyleMonit.GridColumnStyles.Add(cOhmcal);

                cImcal = new DataGridTextBoxColumn();
                cImcal.MappingName = cnImcal;
                cImcal.HeaderText = cnImcal;
                cImcal.Width = colDefWidthWell;
                tablestyleMonit.GridColumnStyles.Add(cImcal);

                cIscal = new DataGridTextBoxColumn();
                cIscal.MappingName = cnIscal;
                cIscal.HeaderText = cnIscal;
                cIscal.Width = colDefWidthWell;
                tablestyleMonit.GridColumnStyles.Add(cIscal);

                cU3cal = new DataGridTextBoxColumn();
                cU3cal.MappingName = cnU3cal;
                cU3cal.HeaderText = cnU3cal;
                cU3cal.Width = colDefWidthWell;
                tablestyleMonit.GridColumnStyles.Add(cU3cal);

                cU5cal = new DataGridTextBoxColumn();
                cU5cal.MappingName = cnU5cal;
                cU5cal.HeaderText = cnU5cal;
                cU5cal.Width = colDefWidthWell;
                tablestyleMonit.GridColumnStyles.Add(cU5cal);

                cU4scal = new DataGridTextBoxColumn();
                cU4scal.MappingName = cnU4scal;
                cU4scal.HeaderText = cnU4scal;
                cU4scal.Width = colDefWidthWell;
                tablestyleMonit.GridColumnStyles.Add(cU4scal);

                cU4hcal = new DataGridTextBoxColumn();
                cU4hcal.MappingName = cnU4hcal;
                cU4hcal.HeaderText = cnU4hcal;
                cU4hcal.Width = colDefWidthWell;
                tablestyleMonit.GridColumnStyles.Add(cU4hcal);

                cCap1cal = new DataGridTextBoxColumn();
                cCap1cal.MappingName = cnCap1cal;
                cCap1cal.HeaderText = cnCap1cal;
                cCap1cal.Width = colDefWidthWell;
                tablestyleMonit.GridColumnStyles.Add(cCap1cal);

                cCap2cal = new DataGridTextBoxColumn();
                cCap2cal.MappingName = cnCap2cal;
                cCap2cal.HeaderText = cnCap2cal;
                cCap2cal.Width = colDefWidthWell;
                tablestyleMonit.GridColumnStyles.Add(cCap2cal);

                cIst1 = new DataGridTextBoxColumn();
                cIst1.MappingName = cnIst1;
                cIst1.HeaderText = cnIst1;
                cIst1.Width = colDefWidthWell;
                tablestyleMonit.GridColumnStyles.Add(cIst1);

                cIst2 = new DataGridTextBoxColumn();
                cIst2.MappingName = cnIst2;
                cIst2.HeaderText = cnIst2;
                cIst2.Width = colDefWidthWell;
                tablestyleMonit.GridColumnStyles.Add(cIst2);

                // The monitoring style is attached only inside the developer-mode branch. Outside
                // developer mode the monitoring grid has no custom style.
                dataGridMonitParam.TableStyles.Add(tablestyleMonit);
            }
            // EXPERIMENT HISTORY

            tablestyleHistory = new DataGridTableStyle();

            // The history style maps to the name ExperimentHistory, and the export reads the
            // widths of its Event and Date columns.
            tablestyleHistory.MappingName = "ExperimentHistory";
            tablestyleHistory.RowHeadersVisible = true;
            tablestyleHistory.AlternatingBackColor = Color.FromArgb(196,210,229);
            tablestyleHistory.HeaderBackColor = Color.FromArgb(206,209,210);
 
            cEvent = new DataGridTextBoxColumn();
            cEvent.MappingName = cnEvent;
            cEvent.HeaderText = cnEvent;
            // The Event column is wide (400) and the Date column narrower (150), so the event
            // messages take most of the grid width.
            cEvent.Width = colDefWidthEvent;
            tablestyleHistory.GridColumnStyles.Add(cEvent);
                
            cDate = new DataGridTextBoxColumn();
            cDate.MappingName = cnDate;
            cDate.HeaderText = cnDate;
            cDate.Width = colDefWidthDate;
            tablestyleHistory.GridColumnStyles.Add(cDate);


            // The Parameters and history styles are attached last, after all their columns have
            // been added.
            dataGridPar.TableStyles.Add(tablestyle);
            dataGridHistory.TableStyles.Add(tablestyleHistory);
        }

        /// <summary>
        /// Builds the three DataTables from rfile and binds each to its grid. Columns are added in
        /// the same order as in the matching table style. Rows are produced only for defined wells,
        /// walking column by column, so the order is A1, B1 … H1, A2 and so on. The CSV well-number
        /// and pulse sections use the same column-major numbering.
        /// </summary>
        private void FillData()
        {
            System.Data.DataSet dataset = new System.Data.DataSet();
            // Stays null unless developerMode and valueTransfer are both set. In that case dtMonit
            // also stays unassigned.
            System.Data.DataSet datasetMonit  = null;
            System.Data.DataSet datasetHistory  = new System.Data.DataSet();

            // Each table is named Report in its own DataSet, and the grids select it through
            // DataMember. The names therefore only have to be unique within their own DataSet.
            dt = dataset.Tables.Add ("Report");

            if (rfile.developerMode && rfile.valueTransfer)
            {
                datasetMonit = new System.Data.DataSet();
                dtMonit = datasetMonit.Tables.Add ("Report");
            }

            dtHistory = datasetHistory.Tables.Add ("Report");

            // This column order must stay identical to the order of tablestyle's styles in
            // createColumns, because the CSV export pairs them by index.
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
            dt.Columns.Add(cnError);
            dt.Columns.Add(cnTime);

            // The developer columns are appended after Time, matching the styles added to
            // tablestyle in the developer branch of createColumns.
            if (rfile.developerMode)
            {
                dt.Columns.Add(cnU1);
                dt.Columns.Add(cnT1);
                dt.Columns.Add(cnT1max);
                dt.Columns.Add(cnT1pause);
                dt.Columns.Add(cnI2);
                dt.Columns.Add(cnT2);
                dt.Columns.Add(cnT2lim);
                dt.Columns.Add(cnU2);

                if (rfile.valueTransfer)
                {
                    // The monitoring columns start with the well row and column so that each
                    // monitoring row can be matched to its parameter row.
                    dtMonit.Columns.Add(cnWellRow);
                    dtMonit.Columns.Add(cnWellColumn);
                    dtMonit.Columns.Add(cnPicResult);
                    dtMonit.Columns.Add(cnDspResult);
                    dtMonit.Columns.Add(cnU3val);
                    dtMonit.Columns.Add(cnU4sval);
                    dtMonit.Columns.Add(cnU5val);
                    dtMonit.Columns.Add(cnU4hold);
                    dtMonit.Columns.Add(cnT2reg);
                    dtMonit.Columns.Add(cnQ);
                    dtMonit.Columns.Add(cnEr);
                    dtMonit.Columns.Add(cnletzterI);
                    dtMonit.Columns.Add(cnRl);
                    dtMonit.Columns.Add(cnT2max);
                    dtMonit.Columns.Add(cnClkreg);
                    dtMonit.Columns.Add(cnOhmcal);
                    dtMonit.Columns.Add(cnImcal);
                    dtMonit.Columns.Add(cnIscal);
                    dtMonit.Columns.Add(cnU3cal);
                    dtMonit.Columns.Add(cnU5cal);
                    dtMonit.Columns.Add(cnU4scal);
                    dtMonit.Columns.Add(cnU4hcal);
                    dtMonit.Columns.Add(cnCap1cal);
                    dtMonit.Columns.Add(cnCap2cal);
                    dtMonit.Columns.Add(cnIst1);
                    dtMonit.Columns.Add(cnIst2);
                }
            }

            dtHistory.Columns.Add(cnEvent);
            dtHistory.Columns.Add(cnDate);

            // The outer loop runs over plate columns and the inner loop over rows, giving
            // column-major order.
            for (int i = 0; i < Utils.Constants.columnsNumber; i++)
            {
                for (int j = 0; j < Utils.Constants.rowsNumber; j++)
                {
                    DataRow dr      = null;
                    DataRow drMonit = null;

                    // GetResultWell takes the row index first, then the column index.
                    ResultWell well = rfile.GetResultWell(j,i);
                    // Undefined wells get no row in any table, so dt has exactly one row per
                    // defined well.
                    if (!well.Defined) continue;

                    dr = dt.NewRow();
                    
                    if (rfile.DevMode && rfile.valueTransfer)
                        drMonit = dtMonit.NewRow();

                    // The row letter comes from the row index, with 65 as 'A': j = 0 gives A and j
                    // = 7 gives H.
                    dr[cnWellRow] = (char)(65 + j);
                    string col = "";
                    // Column numbers 1 to 9 get a leading space, so i = 0 gives " 1" and i = 10
                    // gives "11". One- and two-digit numbers then have the same text width.
                    if (i < 9)
                    {
                        col = " " + (i + 1);
                    }
                    else
                    {
                        col = ""+ (i + 1);
                    }
                    dr[cnWellColumn] = col;

                    // Null strings from the well become empty cells, so no cell in dt is left
                    // null.
                    if (well.Substrate != null)
                        dr[cnSubstrate] = well.Substrate;
                    else
                        dr[cnSubstrate] = "";

                    if (well.SubstrateAmount != null)
                        dr[cnSubstrateAmount] = well.SubstrateAmount;
                    else
                        dr[cnSubstrateAmount] = "";

                    if (well.CellType != null)
                        dr[cnCellType] = well.CellType;
                    else
                        dr[cnCellType] = "";

                    if (well.CellAmount != null)
                        dr[cnCellAmount] = well.CellAmount;
                    else
                        dr[cnCellAmount] = "";

                    // The cell-type code and both program codes are blanked for wells without
                    // program control, even when the well still holds values for them.
                    if (well.CellTypeCode != null && well.Program != TypeOfProgram.no_program_control)
                        dr[cnCTC] = well.CellTypeCode;
                    else
                        dr[cnCTC] = "";

                    // The control option text is produced by MapControlOption from the well's
                    // program type.
                    dr[cnProgramType] = Utils.Functions.MapControlOption(well.Program);
                    // The cell defaults to empty, and the result's error code overwrites it only
                    // when the well has a result carrying one.
                    dr[cnError] = "";

                    if (well.Result != null)
                    {
                        if(well.Result.errorCode != null)
                        {
                            dr[cnError] = well.Result.errorCode;
                        }
                    }

                    if (well.ProgramCode1 != null && well.Program != TypeOfProgram.no_program_control)
                        dr[cnProgramCode1] = well.ProgramCode1;
                    else
                        dr[cnProgramCode1] = "";

                    if (well.ProgramCode2 != null && well.Program != TypeOfProgram.no_program_control)
                        dr[cnProgramCode2] = well.ProgramCode2;
                    else
                        dr[cnProgramCode2] = "";

                    if (well.Solution != null)
                        dr[cnSolution] = well.Solution;
                    else
                        dr[cnSolution] = "";
                    // Time is shown only for wells that have a result, although the value itself
                    // is read from the well.
                    if (well.Result != null)
                    {
                        dr[cnTime] = well.Time;
                    }
                    else dr[cnTime] = "";


                    // The developer columns exist in dt only in developer mode. For wells without
                    // program control they are filled with empty strings so those rows have no
                    // nulls.
                    if (rfile.developerMode && well.Program == TypeOfProgram.no_program_control)
                    {
                        dr[cnU1] = "";
                        dr[cnT1] = "";
                        dr[cnT1max] = "";
                        dr[cnT1pause] = "";
                        dr[cnI2] = "";
                        dr[cnT2] = "";
                        dr[cnT2lim] = "";
                        dr[cnU2] = "";
                    }

                    // Wells under program control show their pulse parameters. The U2 column
                    // receives KValue.
                    if (rfile.developerMode && well.Program != TypeOfProgram.no_program_control)
                    {
                        dr[cnU1]      = well.U1;
                        dr[cnT1]      = well.T1;
                        dr[cnT1max]   = well.T1Max;
                        dr[cnT1pause] = well.T1Pause;
                        dr[cnI2]      = well.I2;
                        dr[cnT2]      = well.T2;
                        dr[cnT2lim]   = well.T2Lim;
                        dr[cnU2]      = well.KValue;

                        // Monitoring rows are created only for wells whose result was downloaded,
                        // so dtMonit can have fewer rows than dt.
                        if (well.ResultDownloaded && rfile.valueTransfer)
                        {
                            drMonit[cnWellRow] = (char)(65 + j);

                            col = "";

                            if (i < 9)
                            {
                                col = " " + (i + 1);
                            }
                            else
                            {
                                col = "" + (i + 1);
                            }

                            // If the result or its parameter block is missing, the
                            // NullReferenceException stops the assignments partway and a warning
                            // is shown for that well. The partly filled row is still added below.
                            try
                            {
                                drMonit[cnWellColumn] = col;
                                drMonit[cnPicResult] = well.Result.resultPIC;
                                drMonit[cnDspResult] = well.Result.resultDSP;
                                drMonit[cnU3val] = well.Result.parameter.U3val;
                                drMonit[cnU4sval] = well.Result.parameter.U4sval;
                                drMonit[cnU5val] = well.Result.parameter.U5val;
                                drMonit[cnU4hold] = well.Result.parameter.U4hold;
                                drMonit[cnT2reg] = well.Result.parameter.T2reg;
                                drMonit[cnQ] = well.Result.parameter.Q;
                                drMonit[cnEr] = well.Result.parameter.er;
                                drMonit[cnletzterI] = well.Result.parameter.letzterI;
                                drMonit[cnRl] = well.Result.parameter.RL;
                                drMonit[cnT2max] = well.Result.parameter.T2max;
                                drMonit[cnClkreg] = well.Result.parameter.clkreg;
                                drMonit[cnOhmcal] = well.Result.parameter.Ohmcal;
                                drMonit[cnImcal] = well.Result.parameter.Imcal;
                                drMonit[cnIscal] = well.Result.parameter.Iscal;
                                drMonit[cnU3cal] = well.Result.parameter.U3cal;
                                drMonit[cnU5cal] = well.Result.parameter.U5cal;
                                drMonit[cnU4scal] = well.Result.parameter.U4scal;
                                drMonit[cnU4hcal] = well.Result.parameter.U4hcal;
                                drMonit[cnCap1cal] = well.Result.parameter.Cap1cal;
                                drMonit[cnCap2cal] = well.Result.parameter.Cap2cal;
                                drMonit[cnIst1] = well.Result.parameter.ist1;
                                drMonit[cnIst2] = well.Result.parameter.ist2;

                            }catch(System.NullReferenceException) { MessageBox.Show("Monitoring data missing for one well."
                                , "Warning", MessageBoxButtons.OK, MessageBoxIcon.Warning); }
                            dtMonit.Rows.Add(drMonit);
                        }
                    }
                    // The parameter row is added after all branches, so every defined well appears
                    // exactly once in dt whether or not it has a result.
                    dt.Rows.Add(dr);
                }
            }


            // The history rows follow the enumeration order of rfile.eEvents, with each event's
            // message and date.
            foreach(ExperimentEvents evnt in rfile.eEvents)
            {
                DataRow dr = dtHistory.NewRow();
                dr[cnEvent] = evnt.msg;
                dr[cnDate] = evnt.date;

                dtHistory.Rows.Add(dr);
            }

            // DataSource is set before DataMember, so the grid can resolve the table name within
            // that DataSet.
            dataGridHistory.DataSource = datasetHistory;
            dataGridHistory.DataMember = dtHistory.TableName;

            // The monitoring grid is bound only in this mode. Otherwise it keeps no data source,
            // and its tab has already been removed in the constructor.
            if (rfile.DevMode && rfile.valueTransfer)
            {
                dataGridMonitParam.DataSource = datasetMonit;
                dataGridMonitParam.DataMember = dtMonit.TableName;
            }

            // The Parameters grid is bound last. The grid shows the table through the style whose
            // MappingName is Report.
            dataGridPar.DataSource = dataset;
            dataGridPar.DataMember = dt.TableName;
        }


       /// <summary>
       /// Quotes a field only when it contains a comma, so 1,5 becomes "1,5" while 15 is returned
       /// unchanged. The text must not be null, because IndexOf is called on it directly.
       /// </summary>
       private string ConvertToCSV(string text)
       {
            if (text.IndexOf(",") >= 0) return '"' + text + '"';
            else
                return text;

        }



       /// <summary>
       /// Designer-generated setup of the menu, the tab control with its three pages and grids, the
       /// header labels and the dialogs. Every File submenu item is owner-drawn through
       /// DrawMenuItem and MeasureMenuItem, while the File heading uses DrawMenuItemMain and the
       /// empty second top-level item uses the dummy handlers. The tab pages are added in the order
       /// Parameters, Monitoring, History, which the constructor's RemoveAt(1) relies on.
       /// </summary>
       private void InitializeComponent()
       {
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(ResultReportForm));
			this.mainMenu1 = new System.Windows.Forms.MainMenu();
			this.menuItem1 = new System.Windows.Forms.MenuItem();
			this.menuItemCustomize = new System.Windows.Forms.MenuItem();
			this.menuItemExport = new System.Windows.Forms.MenuItem();
			this.menuItemClose = new System.Windows.Forms.MenuItem();
			this.menuItem2 = new System.Windows.Forms.MenuItem();
			this.menuItem3 = new System.Windows.Forms.MenuItem();
			this.menuItemDummy = new System.Windows.Forms.MenuItem();
			this.tabControl1 = new DorbeLio.DorbeLio();
			this.tabPageParameters = new System.Windows.Forms.TabPage();
			this.dataGridPar = new System.Windows.Forms.DataGrid();
			this.tabPageMonit = new System.Windows.Forms.TabPage();
			this.dataGridMonitParam = new System.Windows.Forms.DataGrid();
			this.tabPageExpHistory = new System.Windows.Forms.TabPage();
			this.dataGridHistory = new System.Windows.Forms.DataGrid();
			this.labelAuthor = new System.Windows.Forms.Label();
			this.label2 = new System.Windows.Forms.Label();
			this.labelFile = new System.Windows.Forms.Label();
			this.label1 = new System.Windows.Forms.Label();
			this.saveFileDialog = new System.Windows.Forms.SaveFileDialog();
			this.printPreviewDialog = new System.Windows.Forms.PrintPreviewDialog();
			this.printDialog1 = new System.Windows.Forms.PrintDialog();
			this.tabControl1.SuspendLayout();
			this.tabPageParameters.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.dataGridPar)).BeginInit();
			this.tabPageMonit.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.dataGridMonitParam)).BeginInit();
			this.tabPageExpHistory.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.dataGridHistory)).BeginInit();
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
																				 this.menuItemCustomize,
																				 this.menuItemExport,
																				 this.menuItemClose,
																				 this.menuItem2,
																				 this.menuItem3});
			this.menuItem1.OwnerDraw = true;
			this.menuItem1.Text = "File";
			this.menuItem1.DrawItem += new System.Windows.Forms.DrawItemEventHandler(this.DrawMenuItemMain);
			this.menuItem1.MeasureItem += new System.Windows.Forms.MeasureItemEventHandler(this.MeasureMenuItem);
			// 
			// menuItemCustomize
			// 
			this.menuItemCustomize.Index = 0;
			this.menuItemCustomize.OwnerDraw = true;
			this.menuItemCustomize.Text = "Customize";
			this.menuItemCustomize.DrawItem += new System.Windows.Forms.DrawItemEventHandler(this.DrawMenuItem);
			this.menuItemCustomize.Click += new System.EventHandler(this.menuItemCustomize_Click);
			this.menuItemCustomize.MeasureItem += new System.Windows.Forms.MeasureItemEventHandler(this.MeasureMenuItem);
			// 
			// menuItemExport
			// 
			this.menuItemExport.Index = 1;
			this.menuItemExport.OwnerDraw = true;
			this.menuItemExport.Text = "Export";
			this.menuItemExport.DrawItem += new System.Windows.Forms.DrawItemEventHandler(this.DrawMenuItem);
			this.menuItemExport.Click += new System.EventHandler(this.menuItemExport_Click);
			this.menuItemExport.MeasureItem += new System.Windows.Forms.MeasureItemEventHandler(this.MeasureMenuItem);
			// 
			// menuItemClose
			// 
			this.menuItemClose.Index = 2;
			this.menuItemClose.OwnerDraw = true;
			this.menuItemClose.Text = "Close";
			this.menuItemClose.DrawItem += new System.Windows.Forms.DrawItemEventHandler(this.DrawMenuItem);
			this.menuItemClose.Click += new System.EventHandler(this.menuItemClose_Click);
			this.menuItemClose.MeasureItem += new System.Windows.Forms.MeasureItemEventHandler(this.MeasureMenuItem);
			// 
			// menuItem2
			// 
			this.menuItem2.Index = 3;
			this.menuItem2.OwnerDraw = true;
			this.menuItem2.Text = "Print";
			this.menuItem2.DrawItem += new System.Windows.Forms.DrawItemEventHandler(this.DrawMenuItem);
			this.menuItem2.Click += new System.EventHandler(this.menuItem2_Click);
			this.menuItem2.MeasureItem += new System.Windows.Forms.MeasureItemEventHandler(this.MeasureMenuItem);
			// 
			// menuItem3
			// 
			this.menuItem3.Index = 4;
			this.menuItem3.OwnerDraw = true;
			this.menuItem3.Text = "Print preview";
			this.menuItem3.DrawItem += new System.Windows.Forms.DrawItemEventHandler(this.DrawMenuItem);
			this.menuItem3.Click += new System.EventHandler(this.menuItem3_Click);
			this.menuItem3.MeasureItem += new System.Windows.Forms.MeasureItemEventHandler(this.MeasureMenuItem);
			// 
			// menuItemDummy
			// 
			this.menuItemDummy.Index = 1;
			this.menuItemDummy.OwnerDraw = true;
			this.menuItemDummy.Text = "";
			this.menuItemDummy.DrawItem += new System.Windows.Forms.DrawItemEventHandler(this.menuItemDummy_DrawItem);
			this.menuItemDummy.MeasureItem += new System.Windows.Forms.MeasureItemEventHandler(this.MeasureItemDummy);
			// 
			// tabControl1
			// 
			this.tabControl1.Controls.Add(this.tabPageParameters);
			this.tabControl1.Controls.Add(this.tabPageMonit);
			this.tabControl1.Controls.Add(this.tabPageExpHistory);
			this.tabControl1.DrawShadow = true;
			this.tabControl1.Location = new System.Drawing.Point(8, 64);
			this.tabControl1.Name = "tabControl1";
			this.tabControl1.SelectedIndex = 0;
			this.tabControl1.Size = new System.Drawing.Size(816, 432);
			this.tabControl1.TabIndex = 0;
			// 
			// tabPageParameters
			// 
			this.tabPageParameters.Controls.Add(this.dataGridPar);
			this.tabPageParameters.Location = new System.Drawing.Point(4, 25);
			this.tabPageParameters.Name = "tabPageParameters";
			this.tabPageParameters.Size = new System.Drawing.Size(808, 403);
			this.tabPageParameters.TabIndex = 0;
			this.tabPageParameters.Text = "Parameters";
			// 
			// dataGridPar
			// 
			this.dataGridPar.AlternatingBackColor = System.Drawing.Color.FromArgb(196, 210, 229);
			this.dataGridPar.DataMember = "";
			this.dataGridPar.HeaderBackColor = System.Drawing.Color.FromArgb(206, 209, 210);
			this.dataGridPar.HeaderForeColor = System.Drawing.SystemColors.ControlText;
			this.dataGridPar.Location = new System.Drawing.Point(8, 8);
			this.dataGridPar.Name = "dataGridPar";
			this.dataGridPar.ReadOnly = true;
			this.dataGridPar.Size = new System.Drawing.Size(792, 360);
			this.dataGridPar.TabIndex = 0;
			// 
			// tabPageMonit
			// 
			this.tabPageMonit.Controls.Add(this.dataGridMonitParam);
			this.tabPageMonit.Location = new System.Drawing.Point(4, 25);
			this.tabPageMonit.Name = "tabPageMonit";
			this.tabPageMonit.Size = new System.Drawing.Size(808, 403);
			this.tabPageMonit.TabIndex = 1;
			this.tabPageMonit.Text = "Monitoring parameters";
			// 
			// dataGridMonitParam
			// 
			this.dataGridMonitParam.AlternatingBackColor = System.Drawing.Color.FromArgb(196, 210, 229);
			this.dataGridMonitParam.DataMember = "";
			this.dataGridMonitParam.HeaderBackColor = System.Drawing.Color.FromArgb(206, 209, 210);
			this.dataGridMonitParam.HeaderForeColor = System.Drawing.SystemColors.ControlText;
			this.dataGridMonitParam.Location = new System.Drawing.Point(8, 8);
			this.dataGridMonitParam.Name = "dataGridMonitParam";
			this.dataGridMonitParam.ReadOnly = true;
			this.dataGridMonitParam.Size = new System.Drawing.Size(792, 384);
			this.dataGridMonitParam.TabIndex = 1;
			// 
			// tabPageExpHistory
			// 
			this.tabPageExpHistory.Controls.Add(this.dataGridHistory);
			this.tabPageExpHistory.Location = new System.Drawing.Point(4, 25);
			this.tabPageExpHistory.Name = "tabPageExpHistory";
			this.tabPageExpHistory.Size = new System.Drawing.Size(808, 403);
			this.tabPageExpHistory.TabIndex = 2;
			this.tabPageExpHistory.Text = "Experiment history";
			// 
			// dataGridHistory
			// 
			this.dataGridHistory.AlternatingBackColor = System.Drawing.Color.FromArgb(196, 210, 229);
			this.dataGridHistory.DataMember = "";
			this.dataGridHistory.HeaderBackColor = System.Drawing.Color.FromArgb(206, 209, 210);
			this.dataGridHistory.HeaderForeColor = System.Drawing.SystemColors.ControlText;
			this.dataGridHistory.Location = new System.Drawing.Point(0, 8);
			this.dataGridHistory.Name = "dataGridHistory";
			this.dataGridHistory.PreferredColumnWidth = 280;
			this.dataGridHistory.ReadOnly = true;
			this.dataGridHistory.Size = new System.Drawing.Size(792, 384);
			this.dataGridHistory.TabIndex = 0;
			this.dataGridHistory.Navigate += new System.Windows.Forms.NavigateEventHandler(this.dataGridHistory_Navigate);
			// 
			// labelAuthor
			// 
			this.labelAuthor.Location = new System.Drawing.Point(96, 40);
			this.labelAuthor.Name = "labelAuthor";
			this.labelAuthor.Size = new System.Drawing.Size(152, 23);
			this.labelAuthor.TabIndex = 10;
			// 
			// label2
			// 
			this.label2.Location = new System.Drawing.Point(16, 40);
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size(56, 23);
			this.label2.TabIndex = 9;
			this.label2.Text = "Author";
			// 
			// labelFile
			// 
			this.labelFile.Location = new System.Drawing.Point(96, 8);
			this.labelFile.Name = "labelFile";
			this.labelFile.Size = new System.Drawing.Size(640, 32);
			this.labelFile.TabIndex = 8;
			// 
			// label1
			// 
			this.label1.Location = new System.Drawing.Point(16, 8);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(32, 23);
			this.label1.TabIndex = 7;
			this.label1.Text = "File: ";
			// 
			// printPreviewDialog
			// 
			this.printPreviewDialog.AutoScrollMargin = new System.Drawing.Size(0, 0);
			this.printPreviewDialog.AutoScrollMinSize = new System.Drawing.Size(0, 0);
			this.printPreviewDialog.ClientSize = new System.Drawing.Size(400, 300);
			this.printPreviewDialog.Enabled = true;
			this.printPreviewDialog.Icon = ((System.Drawing.Icon)(resources.GetObject("printPreviewDialog.Icon")));
			this.printPreviewDialog.Location = new System.Drawing.Point(248, 17);
			this.printPreviewDialog.MinimumSize = new System.Drawing.Size(375, 250);
			this.printPreviewDialog.Name = "printPreviewDialog";
			this.printPreviewDialog.TransparencyKey = System.Drawing.Color.Empty;
			this.printPreviewDialog.Visible = false;
			// 
			// ResultReportForm
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(832, 526);
			this.Controls.Add(this.labelAuthor);
			this.Controls.Add(this.label2);
			this.Controls.Add(this.labelFile);
			this.Controls.Add(this.label1);
			this.Controls.Add(this.tabControl1);
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.MaximizeBox = false;
			this.MaximumSize = new System.Drawing.Size(840, 560);
			this.Menu = this.mainMenu1;
			this.MinimumSize = new System.Drawing.Size(840, 560);
			this.Name = "ResultReportForm";
			this.ShowInTaskbar = false;
			this.Text = "Result file Report";
			this.tabControl1.ResumeLayout(false);
			this.tabPageParameters.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.dataGridPar)).EndInit();
			this.tabPageMonit.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.dataGridMonitParam)).EndInit();
			this.tabPageExpHistory.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.dataGridHistory)).EndInit();
			this.ResumeLayout(false);

		}

        /// <summary>
        /// Writes a CSV in a fixed section order. First come the title, file and author lines, then
        /// the visible Parameters columns and rows. In developer and value-transfer mode the
        /// visible monitoring columns and rows follow, and in developer mode the history table.
        /// Then come the well numbers and pulse data, and finally every label/value pair of
        /// rfile.hsInfo. Each data line ends with a trailing comma, because every cell is written
        /// as its value plus a comma.
        /// </summary>
        private void menuItemExport_Click(object sender, System.EventArgs e)
        {
            // The dialog starts in the operator's configured result folder, and AddExtension
            // appends .csv when the user types a bare name.
            saveFileDialog.InitialDirectory = loggedIn.settings.resultFilePath;
            saveFileDialog.Title = "Export result file to CSV format";
            saveFileDialog.Filter = "parameter files (*.csv)|*.csv";
            saveFileDialog.FilterIndex = 1;
            saveFileDialog.AddExtension = true;
            Stream fs = null;
            StreamWriter sw;
            try
            {
                if (saveFileDialog.ShowDialog(this) == DialogResult.OK)
                {
                    // A failure to create the file is reported and ends the export before anything
                    // is written. FileMode.Create overwrites an existing file of the same name.
                    try
                    {
                        fs = File.Open(saveFileDialog.FileName, FileMode.Create, FileAccess.ReadWrite, FileShare.None);
                        sw = new StreamWriter(fs);
                    }
                            catch (Exception ex)
                            {
                                Utils.Functions.ShowError("Unable to create the file. " + ex.Message, this);
                                return;
                            }

                    sw.WriteLine("Result file report");
                    sw.WriteLine("File," + rfile.fileFullName);
                    sw.WriteLine("Author," + ConvertToCSV(rfile.Author));
                    sw.WriteLine("");

                    // The header line lists only columns with a positive width, so columns hidden
                    // through the customize dialog are left out of the file.
                    foreach(DataGridTextBoxColumn col in tablestyle.GridColumnStyles)
                    {
                         if(col.Width > 0)
                            sw.Write(ConvertToCSV(col.HeaderText) + ","); 
                    }
                    sw.WriteLine("");

                    for (int i = 0; i < dt.Rows.Count; i++)
                    {
                        DataRow dr = dt.Rows[i];
                        // Data column j is paired with style j by position. This holds because
                        // FillData adds dt columns in the same order that createColumns adds
                        // styles, so each row has exactly as many cells as the header line above
                        // it.
                        for (int j = 0; j < dt.Columns.Count; j++)
                        {
                            if(tablestyle.GridColumnStyles[j].Width > 0)
                            {
                                sw.Write(ConvertToCSV(dr[j].ToString()) + ",");
                            }
                        }
                        sw.WriteLine("");
                    }
                    sw.WriteLine("");

                    // The monitoring section uses the same header-then-rows pattern against
                    // tablestyleMonit and dtMonit, which both have the same column order.
                    if (rfile.DevMode && rfile.valueTransfer)
                    {
                        foreach (DataGridTextBoxColumn col in tablestyleMonit.GridColumnStyles)
                        {
                            if (col.Width > 0)
                                sw.Write(ConvertToCSV(col.HeaderText) + ",");
                        }
                        sw.WriteLine("");

                        for (int i = 0; i < dtMonit.Rows.Count; i++)
                        {
                            DataRow dr = dtMonit.Rows[i];
                            for (int j = 0; j < dtMonit.Columns.Count; j++)
                            {
                                if (tablestyleMonit.GridColumnStyles[j].Width > 0)
                                {
                                    sw.Write(ConvertToCSV(dr[j].ToString()) + ",");
                                }
                            }
                            sw.WriteLine("");
                        }
                        sw.WriteLine("");
                    }
                    // Experiment history
                    
                    if(rfile.DevMode)
                        printCsvHistory(sw);

                    // Pulse
                    if (rfile.DevMode && rfile.valueTransfer)
                    {
                        // The well-number row lists the numbers 1 to 96 only for wells that are
                        // defined and downloaded. The line is left open, and printCsvPulse1Pulse2
                        // begins with WriteLine to end it, so these two steps must stay in this
                        // order.
                        sw.WriteLine(ConvertToCSV("%Well-number"));
                        sw.Write(ConvertToCSV("Well-nr") + ",");

                        // The well number i maps column-major onto the 8-row plate. For example, i
                        // = 10 gives m = 9, column 1 and row 1, which is the second row of the
                        // second column, B2.
                        for (int i = 1; i < 97; i += 1)
                        {

                            int m = i - 1;
                            int col = m / 8;
                            int row = m % 8;
                            if (rfile.wells[row][col].Defined && rfile.wells[row][col].ResultDownloaded)
                            {
                                sw.Write(i + ",");
                            }
                        }
                    }
                    // Optional data is written according to the users prog. settings.
                    if (rfile.DevMode && rfile.valueTransfer)
                        printCsvPulse1Pulse2(sw);

                    // The header info pairs are written in every mode, one per line as
                    // label,value. Each item is cast to HSItem, so every entry of hsInfoArray must
                    // be one.
                    for(int i = 0; i < rfile.hsInfo.hsInfoArray.Count; i++)
                    {
                        HSItem hsi = (HSItem)rfile.hsInfo.hsInfoArray[i];
                        sw.WriteLine(ConvertToCSV(hsi.Label) + "," + ConvertToCSV(hsi.Value));
                    }



                    sw.WriteLine("");
                
                    // The writer is flushed before the stream is closed so that its buffered text
                    // reaches the file.
                    sw.Flush();
                    fs.Flush();
                    fs.Close();

                }

            }
            catch (Exception ex)
            {
                // This close is best-effort. If fs is still null or already closed, the inner
                // catch swallows the error so the export failure message is still shown.
                try { fs.Flush(); fs.Close(); } catch (Exception) { }
                Utils.Functions.ShowError("Unable to export to csv format " + ex.Message, this);
                Console.Out.WriteLine(ex.StackTrace);
            }
        }

       /// <summary>
       /// Writes the history section for the export: a header of visible history columns, then one
       /// line per history row. Style j is paired with column j, as in the other sections, and the
       /// section ends with a blank line.
       /// </summary>
       private void printCsvHistory(StreamWriter sw)
       {
           foreach (DataGridTextBoxColumn col in tablestyleHistory.GridColumnStyles)
           {
               if (col.Width > 0)
                   sw.Write(ConvertToCSV(col.HeaderText) + ",");
           }
           sw.WriteLine("");

           for (int i = 0; i < dtHistory.Rows.Count; i++)
           {
               DataRow dr = dtHistory.Rows[i];
               for (int j = 0; j < dtHistory.Columns.Count; j++)
               {
                   if (tablestyleHistory.GridColumnStyles[j].Width > 0)
                   {
                       sw.Write(ConvertToCSV(dr[j].ToString()) + ",");
                   }
               }
               sw.WriteLine("");
           }
           sw.WriteLine("");
       }

       /// <summary>
       /// Appends the pulse block to the export. It writes label lines for dT1 and dT2, then len1
       /// and len2 rows with each downloaded well's sample count. Then, for Pulse1 and Pulse2, it
       /// writes one line per sample index with one cell per downloaded well. The six printCsv
       /// flags choose which parts appear. maxLen1 and maxLen2 are computed only inside the len
       /// blocks, so with len1 off, Pulse1 writes its heading but no sample lines; the same holds
       /// for len2 and Pulse2.
       /// </summary>
       private void printCsvPulse1Pulse2(StreamWriter sw)
       {
           // This ends the well-number line that the export left open.
           sw.WriteLine("");
           sw.WriteLine(ConvertToCSV("%PulseStruct"));
           if (printCsvDt1)
           {
               sw.Write(ConvertToCSV("dT1") + ",");
           }
           // Writing an empty field with WriteLine simply ends the dT1 line.
           sw.WriteLine(ConvertToCSV(""));
           if (printCsvDt2)
           {
               sw.Write(ConvertToCSV("dT2") + ",");
           }

           int maxLen1 = 0;
           int maxLen2 = 0;

           // Each len cell is the sample count of one downloaded well, in the same well order as
           // the well-number row, so the columns line up under those numbers.
           if (printCsvLen1)
           {
               sw.WriteLine("");
               sw.Write(ConvertToCSV("len1") + ",");

               if (rfile.DevMode && rfile.valueTransfer)
               {
                   for (int i = 1; i < 97; i += 1)
                   {

                       int m = i - 1;
                       int col = m / 8;
                       int row = m % 8;
                       if (rfile.wells[row][col].Defined && rfile.wells[row][col].ResultDownloaded)
                       {
                           // Keeps the longest data1 array seen, for example 120 when the wells
                           // have 80 and 120 samples. That value sets how many Pulse1 lines
                           // follow.
                           if (maxLen1 < rfile.wells[row][col].Result.pulse.data1.Length)
                               maxLen1 = rfile.wells[row][col].Result.pulse.data1.Length;

                           sw.Write(rfile.wells[row][col].Result.pulse.data1.Length + ",");
                       }
                   }
               }
           }

           if (printCsvLen2)
           {
               sw.WriteLine(ConvertToCSV(""));
               sw.Write(ConvertToCSV("len2") + ",");
               if (rfile.DevMode && rfile.valueTransfer)
               {
                   for (int i = 1; i < 97; i += 1)
                   {

                       int m = i - 1;
                       int col = m / 8;
                       int row = m % 8;
                       if (rfile.wells[row][col].Defined && rfile.wells[row][col].ResultDownloaded)
                       {
                           // Keeps the longest data2 array seen. That value bounds the number of
                           // Pulse2 sample lines.
                           if (maxLen2 < rfile.wells[row][col].Result.pulse.data2.Length)
                               maxLen2 = rfile.wells[row][col].Result.pulse.data2.Length;

                           sw.Write(rfile.wells[row][col].Result.pulse.data2.Length + ",");
                       }
                   }
               }
           }

           if (printCsvPulse1)
           {
               sw.WriteLine("");
               sw.WriteLine(ConvertToCSV("%Pulse1"));
               for (int n = 0; n < maxLen1; n++)
               {
                   if (rfile.DevMode && rfile.valueTransfer)
                   {
                       // The leading comma leaves the first cell empty, under the label column of
                       // the rows above, so the sample cells line up with the well numbers.
                       sw.Write(",");
                       for (int i = 1; i < 97; i += 1)
                       {
                           int m = i - 1;
                           int col = m / 8;
                           int row = m % 8;

                           if (rfile.wells[row][col].Defined && rfile.wells[row][col].ResultDownloaded)
                           {
                               // When n is past this well's data, only the separator is written,
                               // leaving an empty cell.
                               if (n < rfile.wells[row][col].Result.pulse.data1.Length)
                                   sw.Write(ConvertToCSV(rfile.wells[row][col].Result.pulse.data1[n].ToString()));
                               sw.Write(",");
                           }
                       }
                       sw.WriteLine("");
                   }
               }
           }
           if (printCsvPulse2)
           {
               sw.WriteLine("");
               sw.WriteLine(ConvertToCSV("%Pulse2"));
               // Same layout as Pulse1, using data2 and maxLen2.
               for (int n = 0; n < maxLen2; n++)
               {
                   if(rfile.DevMode && rfile.valueTransfer)
                   {
                        sw.Write(",");   
                       for (int i = 1; i < 97; i += 1)
                       {
                           int m = i - 1;
                           int col = m / 8;
                           int row = m % 8;

                           if (rfile.wells[row][col].Defined && rfile.wells[row][col].ResultDownloaded)
                           {
                               if (n < rfile.wells[row][col].Result.pulse.data2.Length)
                                   sw.Write(ConvertToCSV(rfile.wells[row][col].Result.pulse.data2[n].ToString()));
                               sw.Write(",");
                           }
                       }
                       sw.WriteLine("");
                   }
               }
           }
     
       }

        /// <summary>
        /// Shows a maximized print preview of the report and prints it if the preview dialog
        /// returns OK. Exceptions from building, previewing or printing are shown as a message
        /// instead of propagating.
        /// </summary>
        private void menuItem3_Click(object sender, System.EventArgs e)
        {
            printPreviewDialog.Icon = this.Icon;
            printPreviewDialog.WindowState = FormWindowState.Maximized;
            printPreviewDialog.PrintPreviewControl.Zoom = 1.0;
 

            // A new DocumentResultPrinter is built from the current grids, tables and rfile on
            // each call. dtMonit is null when no monitoring table was built.
            DocumentResultPrinter drp = new DocumentResultPrinter(dataGridPar,dt, dataGridMonitParam, dtMonit, rfile);
            drp.DefaultPageSettings = pgSettings;
            printPreviewDialog.Document = drp;
            // AutoZoom is set after the fixed zoom, so the preview control scales the page to its
            // window instead of keeping 100 percent.
            printPreviewDialog.PrintPreviewControl.AutoZoom = true;

          

            try
            {
               

                // The document is printed only when the preview dialog itself returns OK.
                DialogResult res = printPreviewDialog.ShowDialog();
                if (res == DialogResult.OK)
                {
                    printPreviewDialog.Document.Print();
                }
               
            }
            catch (Exception ex)
            {
                Utils.Functions.ShowMessage("Printing failed. " + ex.Message, this);
            }
        }

        /// <summary>
        /// Prints through a freshly created PrintDialog and a new DocumentResultPrinter, so the
        /// dialog created in InitializeComponent is replaced each time. It shares pgSettings with
        /// the preview command.
        /// </summary>
        private void menuItem2_Click(object sender, System.EventArgs e)
        {
            printDialog1 = new PrintDialog();
            printDialog1.Document = new DocumentResultPrinter(dataGridPar,dt, dataGridMonitParam, dtMonit, rfile);
            printDialog1.Document.DefaultPageSettings = pgSettings;
            try
            {
                // Printing starts only when the user confirms the printer dialog. Failures are
                // reported as a message.
                DialogResult res = printDialog1.ShowDialog();
                if (res == DialogResult.OK)
                {
                    printDialog1.Document.Print();
                }
            }
            catch (Exception ex)
            {
                Utils.Functions.ShowMessage("Printing failed. " + ex.Message, this);
            }
        }

        private void DrawMenuItemMain(object sender, System.Windows.Forms.DrawItemEventArgs e)
        {
            // The File heading is drawn by the shared menu drawing helper rather than by
            // DrawMenuItem.
            Utils.Functions.CommonDrawMenuItem(sender, e);
            return;
        }
  
        // ----------------------------------------------
        private void MeasureMenuItem(Object obj, MeasureItemEventArgs miea) 
        {
            // Sizes each owner-drawn item to its caption in the system menu font, with a wrap
            // width of 1000 so ordinary captions stay on one line. Sizes are rounded up, so a
            // measurement of 37.2 by 15.1 gives 38 by 16.
            MenuItem mi = (MenuItem)obj;

            Font font = SystemInformation.MenuFont;     
            StringFormat strFmt = new StringFormat();
            SizeF size = miea.Graphics.MeasureString(mi.Text, font, 1000, strFmt);
            miea.ItemWidth = (int) Math.Ceiling(size.Width);
            miea.ItemHeight = (int) Math.Ceiling(size.Height);
            // Writes each measured size to the console output.
            Console.Out.WriteLine("menu size: " + miea.ItemWidth + ", height " + miea.ItemHeight + " text=" + mi.Text);
        }
        // ----------------------------------------------
        private void DrawMenuItem(object sender, System.Windows.Forms.DrawItemEventArgs e) 
        {             
            // Picks the colors by state: a disabled item is gray on white, a selected (hovered)
            // item is white on dark blue, and any other item is black on white. The background
            // rectangle is filled before the text is drawn.
            MenuItem mi = (MenuItem)sender;
            Font font = SystemInformation.MenuFont;
            SolidBrush bgBrush = null;
            SolidBrush fgBrush = null;
            if (!mi.Enabled)
            {
                bgBrush = new SolidBrush(Color.White);
                fgBrush = new SolidBrush(Color.Gray);
            }
                // Highlight mouseover items
            else if ((e.State & DrawItemState.Selected) != 0) 
            {
                bgBrush = new SolidBrush(Color.DarkBlue);
                fgBrush = new SolidBrush(Color.White);
            }
                // Other items
            else 
            {
                bgBrush = new SolidBrush(Color.White);
                fgBrush = new SolidBrush(Color.Black);
            }

            StringFormat strFmt = new StringFormat();
            strFmt.LineAlignment = StringAlignment.Near;

            Rectangle r = e.Bounds;
            e.Graphics.FillRectangle(bgBrush, r);
            // The text is centered vertically in the item bounds. With a bounds height of 22 and a
            // font height of 14, it is drawn 4 pixels below the top.
            e.Graphics.DrawString(mi.Text, font, fgBrush, e.Bounds.Left, e.Bounds.Top + (e.Bounds.Height - font.Height) / 2, strFmt);
            return;
        }
        // ----------------------------------------------
        // This is a fake dummy item we need for our menu, don't remove.
        // ----------------------------------------------
        private void menuItemDummy_DrawItem(object sender, System.Windows.Forms.DrawItemEventArgs e)
        {
            // Drawing of the empty top-level item is delegated to the shared dummy drawing helper.
            Utils.Functions.CommonDummyDrawItem(sender, e);
            return;
        }
        // ----------------------------------------------
        // This is a fake dummy item we need for our menu, don't remove.
        // ----------------------------------------------
        private void MeasureItemDummy(object sender, System.Windows.Forms.MeasureItemEventArgs miea)
        {
            // Gives the empty top-level item half the form's client width, so 832 becomes 416
            // pixels. Its height comes from measuring the text dummy, so it matches the height of
            // a normal caption.
            MenuItem mi = (MenuItem)sender;

            Font font = SystemInformation.MenuFont;
            StringFormat strFmt = new StringFormat();
            SizeF size = miea.Graphics.MeasureString("dummy", font, 1000, strFmt);
            Console.Out.WriteLine("dummy X:"+ miea.Graphics.VisibleClipBounds.X);
            miea.ItemWidth = this.ClientRectangle.Width / 2;
            miea.ItemHeight = (int)Math.Ceiling(size.Height);
        }

        /// <summary>
        /// Converts a checkbox state into a column width. A checked, hidden column gets 70, an
        /// unchecked, visible column gets 0, and any other case keeps its width. So checked with 0
        /// gives 70, checked with 45 stays 45, and unchecked with 35 gives 0.
        /// </summary>
        private int setColumnWidth(bool stateChecked, int width)
        {
            if(stateChecked && width == 0)
            {
                width = 70;
            }
            else if(!stateChecked && width != 0)
            {
                width = 0;
            }
            return width;
        }

        /// <summary>
        /// Opens the customize dialog with its checkboxes set from the current column widths and
        /// the CSV pulse flags. On OK it writes the choices back as widths and flags. Cancel leaves
        /// every column and flag unchanged. The well row, well column, control option and Time
        /// columns have no checkbox and are never changed here.
        /// </summary>
        private void menuItemCustomize_Click(object sender, System.EventArgs e)
        {
			// The dialog receives the mode flags so it can offer only the checkboxes that apply to
			// this file.
			CustomizeResultReportForm customizeForm = new CustomizeResultReportForm(rfile.developerMode, rfile.valueTransfer);

            // A box is pre-checked only when its column currently has a nonzero width. Hidden
            // columns leave the box at whatever state the dialog starts with.
            if(cSubstrate.Width != 0)
                customizeForm.checkBoxSubstrate.Checked = true;

            if (cSubstrateAmount.Width != 0)
                customizeForm.checkBoxSubstrateAmount.Checked = true;

            if (cCellType.Width != 0)
                customizeForm.checkBoxCellType.Checked = true;

            if (cCellAmount.Width != 0)
                customizeForm.checkBoxCellAmount.Checked = true;

            if (cProgramCode1.Width != 0)
                customizeForm.checkBoxProgramCode1.Checked = true;

            if (cProgramCode2.Width != 0)
                customizeForm.checkBoxProgramCode2.Checked = true;

            if (cSolution.Width != 0)
                customizeForm.checkBoxSolution.Checked = true;

            if (cCTC.Width != 0)
                customizeForm.checkBoxCTC.Checked = true;

            if (cError.Width != 0)
                customizeForm.checkBoxError.Checked = true;

            // The developer-mode columns and the pulse flags exist only in developer mode, so they
            // are touched only under the same condition used when they were created.
            if (rfile.developerMode)
            {
              customizeForm.checkBoxDt1.Checked = printCsvDt1;
              customizeForm.checkBoxDt2.Checked = printCsvDt2;
              customizeForm.checkBoxLen1.Checked = printCsvLen1;
              customizeForm.checkBoxLen2.Checked = printCsvLen2;
              customizeForm.checkBoxPulse1.Checked = printCsvPulse1;
              customizeForm.checkBoxPulse2.Checked = printCsvPulse2;

              if (cU1.Width != 0)
                customizeForm.checkBoxU1.Checked = true;

              if (cT1.Width != 0)
                  customizeForm.checkBoxT1.Checked = true;

              if (cT1max.Width != 0)
                  customizeForm.checkBoxT1max.Checked = true;

              if (cT1pause.Width != 0)
                  customizeForm.checkBoxT1pause.Checked = true;

              if (cI2.Width != 0)
                  customizeForm.checkBoxI2.Checked = true;

              if (cT2.Width != 0)
                  customizeForm.checkBoxT2.Checked = true;

              if (cT2lim.Width != 0)
                  customizeForm.checkBoxT2lim.Checked = true;

              if (cU2.Width != 0)
                  customizeForm.checkBoxKvalue.Checked = true;

              // The monitoring column fields are read only when valueTransfer is also set,
              // matching the tab and table that FillData built.
              if (rfile.valueTransfer)
              {
                  if (cPicResult.Width != 0)
                      customizeForm.checkBoxPicResult.Checked = true;

                  if (cDspResult.Width != 0)
                      customizeForm.checkBoxDspResult.Checked = true;

                  if (cU3val.Width != 0)
                      customizeForm.checkBoxU3val.Checked = true;

                  if (cU4sval.Width != 0)
                      customizeForm.checkBoxU4sval.Checked = true;

                  if (cU5val.Width != 0)
                      customizeForm.checkBoxU5val.Checked = true;

                  if (cU4hold.Width != 0)
                      customizeForm.checkBoxU4hold.Checked = true;

                  if (cT2reg.Width != 0)
                      customizeForm.checkBoxT2reg.Checked = true;

                  if (cQ.Width != 0)
                      customizeForm.checkBoxQ.Checked = true;

                  if (cEr.Width != 0)
                      customizeForm.checkBoxEr.Checked = true;

                  if (cletzterI.Width != 0)
                      customizeForm.checkBoxletzterI.Checked = true;

                  if (cRl.Width != 0)
                      customizeForm.checkBoxRl.Checked = true;

                  if (cT2max.Width != 0)
                      customizeForm.checkBoxT2max.Checked = true;

                  if (cClkreg.Width != 0)
                      customizeForm.checkBoxClkreg.Checked = true;

                  if (cOhmcal.Width != 0)
                      customizeForm.checkBoxOhmcal.Checked = true;

                  if (cImcal.Width != 0)
                      customizeForm.checkBoxImcal.Checked = true;

                  if (cIscal.Width != 0)
                      customizeForm.checkBoxIscal.Checked = true;

                  if (cU3cal.Width != 0)
                      customizeForm.checkBoxU3cal.Checked = true;

                  if (cU5cal.Width != 0)
                      customizeForm.checkBoxU5cal.Checked = true;

                  if (cU4scal.Width != 0)
                      customizeForm.checkBoxU4scal.Checked = true;

                  if (cU4hcal.Width != 0)
                      customizeForm.checkBoxU4hcal.Checked = true;

                  if (cCap1cal.Width != 0)
                      customizeForm.checkBoxCap1cal.Checked = true;

                  if (cCap2cal.Width != 0)
                      customizeForm.checkBoxCap2cal.Checked = true;

                  if (cIst1.Width != 0)
                      customizeForm.checkBoxIst1.Checked = true;

                  if (cIst2.Width != 0)
                      customizeForm.checkBoxIst2.Checked = true;
              }
            }
            // Widths and flags change only when the dialog returns OK.
            if (customizeForm.ShowDialog(this) == DialogResult.OK)
            {
                // The program code columns are restored to their own default of 45 rather than
                // setColumnWidth's 70, and are hidden by setting their width to 0.
                if (customizeForm.checkBoxProgramCode1.Checked && cProgramCode1.Width == 0) cProgramCode1.Width = colDefWidthProgramCode1; else if (!customizeForm.checkBoxProgramCode1.Checked && cProgramCode1.Width != 0) cProgramCode1.Width = 0;
                if (customizeForm.checkBoxProgramCode2.Checked && cProgramCode2.Width == 0) cProgramCode2.Width = colDefWidthProgramCode2; else if (!customizeForm.checkBoxProgramCode2.Checked && cProgramCode2.Width != 0) cProgramCode2.Width = 0;
                // Every other optional column goes through setColumnWidth, so a column that stays
                // visible keeps its current width.
                cSolution.Width = setColumnWidth(customizeForm.checkBoxSolution.Checked, cSolution.Width);
                cSubstrate.Width = setColumnWidth(customizeForm.checkBoxSubstrate.Checked, cSubstrate.Width);
                cSubstrateAmount.Width = setColumnWidth(customizeForm.checkBoxSubstrateAmount.Checked, cSubstrateAmount.Width);
                cCellType.Width = setColumnWidth(customizeForm.checkBoxCellType.Checked, cCellType.Width);
                cCellAmount.Width = setColumnWidth(customizeForm.checkBoxCellAmount.Checked, cCellAmount.Width);
                cCTC.Width = setColumnWidth(customizeForm.checkBoxCTC.Checked, cCTC.Width);
                cError.Width = setColumnWidth(customizeForm.checkBoxError.Checked, cError.Width);


                // The developer parameter columns are updated only in developer mode, and the
                // monitoring columns only when value transfer is also set.
                if (rfile.developerMode)
                {
                    cU1.Width = setColumnWidth(customizeForm.checkBoxU1.Checked, cU1.Width);
                    cT1.Width = setColumnWidth(customizeForm.checkBoxT1.Checked, cT1.Width);
                    cT1max.Width = setColumnWidth(customizeForm.checkBoxT1max.Checked, cT1max.Width);
                    cT1pause.Width = setColumnWidth(customizeForm.checkBoxT1pause.Checked, cT1pause.Width);
                    cI2.Width = setColumnWidth(customizeForm.checkBoxI2.Checked, cI2.Width);
                    cT2.Width = setColumnWidth(customizeForm.checkBoxT2.Checked, cT2.Width);
                    cT2lim.Width = setColumnWidth(customizeForm.checkBoxT2lim.Checked, cT2lim.Width);
                    cU2.Width = setColumnWidth(customizeForm.checkBoxKvalue.Checked, cU2.Width);

                    if (rfile.valueTransfer)
                    {
                        cPicResult.Width = setColumnWidth(customizeForm.checkBoxPicResult.Checked, cPicResult.Width);
                        cDspResult.Width = setColumnWidth(customizeForm.checkBoxDspResult.Checked, cDspResult.Width);
                        cU3val.Width = setColumnWidth(customizeForm.checkBoxU3val.Checked, cU3val.Width);
                        cU4sval.Width = setColumnWidth(customizeForm.checkBoxU4sval.Checked, cU4sval.Width);
                        cU5val.Width = setColumnWidth(customizeForm.checkBoxU5val.Checked, cU5val.Width);
                        cU4hold.Width = setColumnWidth(customizeForm.checkBoxU4hold.Checked, cU4hold.Width);
                        cT2reg.Width = setColumnWidth(customizeForm.checkBoxT2reg.Checked, cT2reg.Width);
                        cQ.Width = setColumnWidth(customizeForm.checkBoxQ.Checked, cQ.Width);
                        cEr.Width = setColumnWidth(customizeForm.checkBoxEr.Checked, cEr.Width);
                        cletzterI.Width = setColumnWidth(customizeForm.checkBoxletzterI.Checked, cletzterI.Width);
                        cRl.Width = setColumnWidth(customizeForm.checkBoxRl.Checked, cRl.Width);
                        cT2max.Width = setColumnWidth(customizeForm.checkBoxT2max.Checked, cT2max.Width);
                        cClkreg.Width = setColumnWidth(customizeForm.checkBoxClkreg.Checked, cClkreg.Width);
                        cOhmcal.Width = setColumnWidth(customizeForm.checkBoxOhmcal.Checked, cOhmcal.Width);
                        cImcal.Width = setColumnWidth(customizeForm.checkBoxImcal.Checked, cImcal.Width);
                        cIscal.Width = setColumnWidth(customizeForm.checkBoxIscal.Checked, cIscal.Width);
                        cU3cal.Width = setColumnWidth(customizeForm.checkBoxU3cal.Checked, cU3cal.Width);
                        cU5cal.Width = setColumnWidth(customizeForm.checkBoxU5cal.Checked, cU5cal.Width);
                        cU4scal.Width = setColumnWidth(customizeForm.checkBoxU4scal.Checked, cU4scal.Width);
                        cU4hcal.Width = setColumnWidth(customizeForm.checkBoxU4hcal.Checked, cU4hcal.Width);
                        cCap1cal.Width = setColumnWidth(customizeForm.checkBoxCap1cal.Checked, cCap1cal.Width);
                        cCap2cal.Width = setColumnWidth(customizeForm.checkBoxCap2cal.Checked, cCap2cal.Width);
                        cIst1.Width = setColumnWidth(customizeForm.checkBoxIst1.Checked, cIst1.Width);
                        cIst2.Width = setColumnWidth(customizeForm.checkBoxIst2.Checked, cIst2.Width);
                    }
                    // The CSV pulse flags are copied back only in developer mode. Outside
                    // developer mode they keep their initial true values.
                    printCsvPulse1= customizeForm.checkBoxPulse1.Checked;
                    printCsvPulse2 = customizeForm.checkBoxPulse2.Checked;
                    printCsvLen1 = customizeForm.checkBoxLen1.Checked;
                    printCsvLen2 = customizeForm.checkBoxLen2.Checked;
                    printCsvDt1 = customizeForm.checkBoxDt1.Checked;
                    printCsvDt2 = customizeForm.checkBoxDt2.Checked;
                }
            }


        }

        private void menuItemClose_Click(object sender, System.EventArgs e)
        {
            // Closes the report window. Dispose then releases the designer components.
            this.Close();
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // The components container is released only on an explicit Dispose call, not from a
            // finalizer.
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        private void dataGridHistory_Navigate(object sender, NavigateEventArgs ne)
        {
            // Repaints the history grid whenever it navigates.
            dataGridHistory.Invalidate();
        }
    }
}
