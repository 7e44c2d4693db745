/*
 * Shows one experiment result in a tab page: a grid of wells, the experiment history, hardware and
 * software info, and the stored parameters of whichever well the user selects. Both constructors
 * first obtain a ResultFile (built from a parameter file, or passed in after loading from disk),
 * then build the designer controls, add the well grid and fill the lists; the helpers read
 * resultFile and the controls, so that order is required. While an experiment runs, MainForm calls
 * the Experiment* methods, UpdateLabelWellState and CallbackTextMsg, which switch the
 * Pause/Resume/Stop buttons and the status label and record progress. Clicks on the well grid
 * return through ReceivedWellsControlEvent to fill the parameter lists. Save and ExperimentStarted
 * write the ResultFile through the stream held here, and CloseStream flushes and closes it.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.IO;
using RALRIRA.Utils;

namespace RALRIRA
{
	[Designer(typeof(MyControlDesigner))]
	public class TabPageResultForm : System.Windows.Forms.UserControl
	{
		private System.Windows.Forms.ListView listViewParameters;					
		private System.Windows.Forms.ColumnHeader columnHAtt;
		private System.Windows.Forms.ColumnHeader columnHValue;
		private System.Windows.Forms.ListView listViewMonitoring;
		private System.Windows.Forms.ColumnHeader columnMonitAtt;
		private System.Windows.Forms.ColumnHeader columnMonitValue;
		/// <summary>
		/// Rows of the parameters list, indexed by position: 0 to 8 in every mode and 9 to 16 only
		/// in developer mode. SetWellSettings writes values by these indices.
		/// </summary>
		private System.Windows.Forms.ListViewItem[] listViewItems;
		private System.Windows.Forms.ListView listViewHistory;
		private System.Windows.Forms.ColumnHeader columnHistoryEvent;
		private System.Windows.Forms.ColumnHeader columnHistoryDate;		
		/// <summary>
		/// Rows of the monitoring list. Allocated only in developer mode and null otherwise, so
		/// every access to it is guarded by resultFile.DevMode.
		/// </summary>
		private System.Windows.Forms.ListViewItem[] listViewMonitoringItems;
		private System.Windows.Forms.ColumnHeader columnHSInfoAtt;
		private System.Windows.Forms.ColumnHeader columnHSInfoValue;
		private System.ComponentModel.IContainer components;
		private ListView listViewHSInfo;
		private GroupBox groupBox1;
		private GroupBox groupBox2;
		private Label label7;
		private Label labelDefined;
		private Label labelSelectedWell;
		private Label label4;
		private GroupBox groupBox6;
		private Label label2;
		private Label labelAuthor;
		private GroupBox groupBoxMonitoringParameters;
		private GroupBox groupBoxParameters;
		private GroupBox groupBoxWellParameters;
		private GroupBox groupBoxExperiment;
		private CheckBox checkBoxValueTransfer;
		/// <summary>
		/// Public so the owning form can read or change the button states directly, alongside the
		/// Experiment* methods below.
		/// </summary>
		public Button buttonPause;
		public Button buttonStop;
		public Button buttonStartResume;
		private Label labelResult;
		private Label labelStatus;
		private PictureBox pictureBox1;
		private Label label1;
		private Label label3;
		private Label labelFile;
		private Label labelCreated;

		private ToolTip toolTip;
		

		/// <summary>
		/// The well grid. Created in addWellsControl from resultFile, so it shares the same well
		/// data that UpdateLabelWellState writes into.
		/// </summary>
		private WellsControlResult wellsControlResult;
		/// <summary>
		/// Destination of Save and of the automatic save in ExperimentStarted. It can be replaced
		/// by SetResultFileStream and is closed by CloseStream.
		/// </summary>
		private Stream stream;
		private WellsControlResultEventDelegate wellControlResultDelegate;
		private string fileName;
		public ResultFile resultFile;
		
		private MainForm mainForm;
		/// <summary>
		/// Makes the one-time work in ExperimentStarted run only on the first start. Later resumes
		/// only switch the buttons.
		/// </summary>
		private bool experimentStarted = false;

		/// <summary>
		/// Opens a tab for a new experiment. The ResultFile constructor is chosen by
		/// parameterFile.IsDeveloperMode(), and parameterFile must really be a DevParameterFile in
		/// that case or a ParameterFile otherwise, or the cast throws. The history list starts
		/// empty here.
		/// </summary>
		public TabPageResultForm(string name, Stream stream, AbstractParameterFile parameterFile, MainForm mainF, HardSoftInfo hsInfo)
		{
            this.fileName = name;
            mainForm = mainF;
            if (parameterFile.IsDeveloperMode())
                resultFile = new ResultFile(mainForm.LoggedIn, (DevParameterFile)parameterFile, hsInfo, name, mainF.ctcPc);
            else
                resultFile = new ResultFile(mainForm.LoggedIn, (ParameterFile)parameterFile, mainForm.ctcPc, hsInfo, name);

            // Must run before addWellsControl and CustomizeView, which use groupBoxWellParameters
            // and the list views. Those two also need resultFile, which is why it is built first.
            InitializeComponent();

            BackColor = RALRIRAColors.bgColorPaleBlue;
            groupBoxWellParameters.BackColor = RALRIRAColors.bgColorPaleBlue;

            addWellsControl();
            CustomizeView();

           
            this.stream = stream;
            labelAuthor.Text = parameterFile.Author;
            labelFile.Text = fileName;
            labelCreated.Text = resultFile.CreationDate;

		}

		//load a result file from disk and show it!
		public TabPageResultForm(string name, MainForm mainF, Stream stream, ResultFile resultFile, bool buttons)
		{
			fileName = name;
			this.resultFile = resultFile;
			mainForm = mainF;

			InitializeComponent();

			BackColor = RALRIRAColors.bgColorPaleBlue;
			groupBoxWellParameters.BackColor = RALRIRAColors.bgColorPaleBlue;

			addWellsControl();

			this.stream = stream;
			labelAuthor.Text = resultFile.Author;
			labelFile.Text = fileName;
			labelCreated.Text = this.resultFile.CreationDate;

			//create column headers with correct width
			CustomizeView();

			if(buttons==false)
			{
				this.buttonPause.Enabled = false;
				this.buttonStop.Enabled = false;
			}
			// Rebuilds the history list from every event stored in the file, oldest first, in the
			// same form CallbackTextMsg uses.
			foreach(ExperimentEvents e in resultFile.eEvents)
			{
				this.listViewHistory.Items.Add(new ListViewItem(new string[] {e.msg, e.date}));
			}
			
		}
		/// <summary>
		/// Designer layout of all child controls: positions, sizes, fonts, tooltips and the click
		/// handlers of the three buttons and the close picture. Resume starts disabled and the
		/// value-transfer checkbox starts hidden and disabled.
		/// </summary>
		private void InitializeComponent()
		{
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(TabPageResultForm));
            this.toolTip = new System.Windows.Forms.ToolTip(this.components);
            this.listViewParameters = new System.Windows.Forms.ListView();
            this.columnHAtt = new System.Windows.Forms.ColumnHeader();
            this.columnHValue = new System.Windows.Forms.ColumnHeader();
            this.listViewMonitoring = new System.Windows.Forms.ListView();
            this.columnMonitAtt = new System.Windows.Forms.ColumnHeader();
            this.columnMonitValue = new System.Windows.Forms.ColumnHeader();
            this.listViewHistory = new System.Windows.Forms.ListView();
            this.columnHistoryEvent = new System.Windows.Forms.ColumnHeader();
            this.columnHistoryDate = new System.Windows.Forms.ColumnHeader();
            this.listViewHSInfo = new System.Windows.Forms.ListView();
            this.columnHSInfoAtt = new System.Windows.Forms.ColumnHeader();
            this.columnHSInfoValue = new System.Windows.Forms.ColumnHeader();
            this.checkBoxValueTransfer = new System.Windows.Forms.CheckBox();
            this.buttonPause = new System.Windows.Forms.Button();
            this.buttonStartResume = new System.Windows.Forms.Button();
            this.buttonStop = new System.Windows.Forms.Button();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.groupBox2 = new System.Windows.Forms.GroupBox();
            this.groupBoxMonitoringParameters = new System.Windows.Forms.GroupBox();
            this.groupBoxParameters = new System.Windows.Forms.GroupBox();
            this.groupBoxWellParameters = new System.Windows.Forms.GroupBox();
            this.labelResult = new System.Windows.Forms.Label();
            this.label7 = new System.Windows.Forms.Label();
            this.labelDefined = new System.Windows.Forms.Label();
            this.labelSelectedWell = new System.Windows.Forms.Label();
            this.label4 = new System.Windows.Forms.Label();
            this.groupBox6 = new System.Windows.Forms.GroupBox();
            this.labelCreated = new System.Windows.Forms.Label();
            this.labelFile = new System.Windows.Forms.Label();
            this.label3 = new System.Windows.Forms.Label();
            this.label1 = new System.Windows.Forms.Label();
            this.groupBoxExperiment = new System.Windows.Forms.GroupBox();
            this.labelStatus = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.labelAuthor = new System.Windows.Forms.Label();
            this.pictureBox1 = new System.Windows.Forms.PictureBox();
            this.groupBox1.SuspendLayout();
            this.groupBox2.SuspendLayout();
            this.groupBoxMonitoringParameters.SuspendLayout();
            this.groupBoxParameters.SuspendLayout();
            this.groupBoxWellParameters.SuspendLayout();
            this.groupBox6.SuspendLayout();
            this.groupBoxExperiment.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).BeginInit();
            this.SuspendLayout();
            // 
            // toolTip
            // 
            this.toolTip.AutoPopDelay = 5000;
            this.toolTip.InitialDelay = 1000;
            this.toolTip.ReshowDelay = 500;
            this.toolTip.ShowAlways = true;
            // 
            // listViewParameters
            // 
            this.listViewParameters.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.columnHAtt,
            this.columnHValue});
            this.listViewParameters.FullRowSelect = true;
            this.listViewParameters.GridLines = true;
            this.listViewParameters.Location = new System.Drawing.Point(16, 24);
            this.listViewParameters.Name = "listViewParameters";
            this.listViewParameters.Size = new System.Drawing.Size(272, 272);
            this.listViewParameters.TabIndex = 58;
            this.toolTip.SetToolTip(this.listViewParameters, "Experiment parameters");
            this.listViewParameters.UseCompatibleStateImageBehavior = false;
            this.listViewParameters.View = System.Windows.Forms.View.Details;
            // 
            // columnHAtt
            // 
            this.columnHAtt.Text = "Attribute";
            this.columnHAtt.Width = 90;
            // 
            // columnHValue
            // 
            this.columnHValue.Text = "Value";
            this.columnHValue.Width = 110;
            // 
            // listViewMonitoring
            // 
            this.listViewMonitoring.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.columnMonitAtt,
            this.columnMonitValue});
            this.listViewMonitoring.FullRowSelect = true;
            this.listViewMonitoring.GridLines = true;
            this.listViewMonitoring.Location = new System.Drawing.Point(16, 24);
            this.listViewMonitoring.Name = "listViewMonitoring";
            this.listViewMonitoring.Size = new System.Drawing.Size(264, 272);
            this.listViewMonitoring.TabIndex = 60;
            this.toolTip.SetToolTip(this.listViewMonitoring, "Monitoring parameters");
            this.listViewMonitoring.UseCompatibleStateImageBehavior = false;
            this.listViewMonitoring.View = System.Windows.Forms.View.Details;
            // 
            // columnMonitAtt
            // 
            this.columnMonitAtt.Text = "Attribute";
            // 
            // columnMonitValue
            // 
            this.columnMonitValue.Text = "Value";
            this.columnMonitValue.Width = 62;
            // 
            // listViewHistory
            // 
            this.listViewHistory.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.columnHistoryEvent,
            this.columnHistoryDate});
            this.listViewHistory.FullRowSelect = true;
            this.listViewHistory.GridLines = true;
            this.listViewHistory.Location = new System.Drawing.Point(16, 24);
            this.listViewHistory.Name = "listViewHistory";
            this.listViewHistory.Size = new System.Drawing.Size(344, 144);
            this.listViewHistory.TabIndex = 62;
            this.toolTip.SetToolTip(this.listViewHistory, "Experiment history");
            this.listViewHistory.UseCompatibleStateImageBehavior = false;
            this.listViewHistory.View = System.Windows.Forms.View.Details;
            // 
            // columnHistoryEvent
            // 
            this.columnHistoryEvent.Text = "Event";
            this.columnHistoryEvent.Width = 221;
            // 
            // columnHistoryDate
            // 
            this.columnHistoryDate.Text = "Date";
            this.columnHistoryDate.Width = 119;
            // 
            // listViewHSInfo
            // 
            this.listViewHSInfo.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.columnHSInfoAtt,
            this.columnHSInfoValue});
            this.listViewHSInfo.FullRowSelect = true;
            this.listViewHSInfo.GridLines = true;
            this.listViewHSInfo.Location = new System.Drawing.Point(16, 24);
            this.listViewHSInfo.Name = "listViewHSInfo";
            this.listViewHSInfo.Size = new System.Drawing.Size(344, 128);
            this.listViewHSInfo.TabIndex = 67;
            this.toolTip.SetToolTip(this.listViewHSInfo, "Experiment history");
            this.listViewHSInfo.UseCompatibleStateImageBehavior = false;
            this.listViewHSInfo.View = System.Windows.Forms.View.Details;
            // 
            // columnHSInfoAtt
            // 
            this.columnHSInfoAtt.Text = "Attribute";
            this.columnHSInfoAtt.Width = 85;
            // 
            // columnHSInfoValue
            // 
            this.columnHSInfoValue.Text = "Value";
            // 
            // checkBoxValueTransfer
            // 
            this.checkBoxValueTransfer.Enabled = false;
            this.checkBoxValueTransfer.ForeColor = System.Drawing.Color.Black;
            this.checkBoxValueTransfer.Location = new System.Drawing.Point(24, 24);
            this.checkBoxValueTransfer.Name = "checkBoxValueTransfer";
            this.checkBoxValueTransfer.Size = new System.Drawing.Size(104, 24);
            this.checkBoxValueTransfer.TabIndex = 62;
            this.checkBoxValueTransfer.Text = "ValueTransfer";
            this.toolTip.SetToolTip(this.checkBoxValueTransfer, "Value transfer");
            this.checkBoxValueTransfer.Visible = false;
            // 
            // buttonPause
            // 
            this.buttonPause.Location = new System.Drawing.Point(136, 64);
            this.buttonPause.Name = "buttonPause";
            this.buttonPause.Size = new System.Drawing.Size(64, 23);
            this.buttonPause.TabIndex = 63;
            this.buttonPause.Text = "Pause";
            this.toolTip.SetToolTip(this.buttonPause, "Pause experiment");
            this.buttonPause.Click += new System.EventHandler(this.buttonPause_Click);
            // 
            // buttonStartResume
            // 
            this.buttonStartResume.Enabled = false;
            this.buttonStartResume.Location = new System.Drawing.Point(16, 64);
            this.buttonStartResume.Name = "buttonStartResume";
            this.buttonStartResume.Size = new System.Drawing.Size(88, 23);
            this.buttonStartResume.TabIndex = 64;
            this.buttonStartResume.Text = "Resume";
            this.toolTip.SetToolTip(this.buttonStartResume, "Start/resume experiment");
            this.buttonStartResume.Click += new System.EventHandler(this.buttonStartResume_Click);
            // 
            // buttonStop
            // 
            this.buttonStop.Location = new System.Drawing.Point(232, 64);
            this.buttonStop.Name = "buttonStop";
            this.buttonStop.Size = new System.Drawing.Size(64, 23);
            this.buttonStop.TabIndex = 65;
            this.buttonStop.Text = "Stop";
            this.toolTip.SetToolTip(this.buttonStop, "Stop experiment");
            this.buttonStop.Click += new System.EventHandler(this.buttonStop_Click);
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.listViewHistory);
            this.groupBox1.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(238)));
            this.groupBox1.Location = new System.Drawing.Point(0, 232);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(376, 176);
            this.groupBox1.TabIndex = 69;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "Experiment history";
            // 
            // groupBox2
            // 
            this.groupBox2.Controls.Add(this.listViewHSInfo);
            this.groupBox2.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(238)));
            this.groupBox2.Location = new System.Drawing.Point(0, 408);
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.Size = new System.Drawing.Size(376, 176);
            this.groupBox2.TabIndex = 70;
            this.groupBox2.TabStop = false;
            this.groupBox2.Text = "Hardware/software version";
            // 
            // groupBoxMonitoringParameters
            // 
            this.groupBoxMonitoringParameters.Controls.Add(this.listViewMonitoring);
            this.groupBoxMonitoringParameters.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(238)));
            this.groupBoxMonitoringParameters.Location = new System.Drawing.Point(296, 288);
            this.groupBoxMonitoringParameters.Name = "groupBoxMonitoringParameters";
            this.groupBoxMonitoringParameters.Size = new System.Drawing.Size(288, 296);
            this.groupBoxMonitoringParameters.TabIndex = 71;
            this.groupBoxMonitoringParameters.TabStop = false;
            this.groupBoxMonitoringParameters.Text = "Monitoring parameters";
            // 
            // groupBoxParameters
            // 
            this.groupBoxParameters.Controls.Add(this.listViewParameters);
            this.groupBoxParameters.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(238)));
            this.groupBoxParameters.Location = new System.Drawing.Point(0, 288);
            this.groupBoxParameters.Name = "groupBoxParameters";
            this.groupBoxParameters.Size = new System.Drawing.Size(304, 296);
            this.groupBoxParameters.TabIndex = 72;
            this.groupBoxParameters.TabStop = false;
            this.groupBoxParameters.Text = "Parameters";
            // 
            // groupBoxWellParameters
            // 
            this.groupBoxWellParameters.BackColor = System.Drawing.SystemColors.Control;
            this.groupBoxWellParameters.Controls.Add(this.labelResult);
            this.groupBoxWellParameters.Controls.Add(this.label7);
            this.groupBoxWellParameters.Controls.Add(this.labelDefined);
            this.groupBoxWellParameters.Controls.Add(this.labelSelectedWell);
            this.groupBoxWellParameters.Controls.Add(this.label4);
            this.groupBoxWellParameters.Controls.Add(this.groupBoxParameters);
            this.groupBoxWellParameters.Controls.Add(this.groupBoxMonitoringParameters);
            this.groupBoxWellParameters.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(238)));
            this.groupBoxWellParameters.Location = new System.Drawing.Point(390, 11);
            this.groupBoxWellParameters.Name = "groupBoxWellParameters";
            this.groupBoxWellParameters.Size = new System.Drawing.Size(588, 581);
            this.groupBoxWellParameters.TabIndex = 73;
            this.groupBoxWellParameters.TabStop = false;
            this.groupBoxWellParameters.Text = "Well parameters";
            // 
            // labelResult
            // 
            this.labelResult.Font = new System.Drawing.Font("Microsoft Sans Serif", 7.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(238)));
            this.labelResult.Location = new System.Drawing.Point(8, 144);
            this.labelResult.Name = "labelResult";
            this.labelResult.Size = new System.Drawing.Size(136, 96);
            this.labelResult.TabIndex = 73;
            // 
            // label7
            // 
            this.label7.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(238)));
            this.label7.Location = new System.Drawing.Point(8, 104);
            this.label7.Name = "label7";
            this.label7.Size = new System.Drawing.Size(100, 23);
            this.label7.TabIndex = 70;
            this.label7.Text = "Result";
            // 
            // labelDefined
            // 
            this.labelDefined.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(238)));
            this.labelDefined.Location = new System.Drawing.Point(74, 64);
            this.labelDefined.Name = "labelDefined";
            this.labelDefined.Size = new System.Drawing.Size(113, 23);
            this.labelDefined.TabIndex = 69;
            // 
            // labelSelectedWell
            // 
            this.labelSelectedWell.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(238)));
            this.labelSelectedWell.Location = new System.Drawing.Point(74, 40);
            this.labelSelectedWell.Name = "labelSelectedWell";
            this.labelSelectedWell.Size = new System.Drawing.Size(113, 16);
            this.labelSelectedWell.TabIndex = 68;
            this.labelSelectedWell.Text = "(none selected)";
            // 
            // label4
            // 
            this.label4.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(238)));
            this.label4.Location = new System.Drawing.Point(8, 40);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(70, 16);
            this.label4.TabIndex = 67;
            this.label4.Text = "Selected:";
            // 
            // groupBox6
            // 
            this.groupBox6.Controls.Add(this.labelCreated);
            this.groupBox6.Controls.Add(this.labelFile);
            this.groupBox6.Controls.Add(this.label3);
            this.groupBox6.Controls.Add(this.label1);
            this.groupBox6.Controls.Add(this.groupBoxExperiment);
            this.groupBox6.Controls.Add(this.label2);
            this.groupBox6.Controls.Add(this.labelAuthor);
            this.groupBox6.Controls.Add(this.groupBox1);
            this.groupBox6.Controls.Add(this.groupBox2);
            this.groupBox6.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(238)));
            this.groupBox6.Location = new System.Drawing.Point(8, 8);
            this.groupBox6.Name = "groupBox6";
            this.groupBox6.Size = new System.Drawing.Size(376, 584);
            this.groupBox6.TabIndex = 74;
            this.groupBox6.TabStop = false;
            this.groupBox6.Text = "Result File";
            // 
            // labelCreated
            // 
            this.labelCreated.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(238)));
            this.labelCreated.Location = new System.Drawing.Point(118, 94);
            this.labelCreated.Name = "labelCreated";
            this.labelCreated.Size = new System.Drawing.Size(252, 23);
            this.labelCreated.TabIndex = 75;
            // 
            // labelFile
            // 
            this.labelFile.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(238)));
            this.labelFile.Location = new System.Drawing.Point(118, 32);
            this.labelFile.Name = "labelFile";
            this.labelFile.Size = new System.Drawing.Size(252, 23);
            this.labelFile.TabIndex = 74;
            // 
            // label3
            // 
            this.label3.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(238)));
            this.label3.Location = new System.Drawing.Point(16, 94);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(76, 23);
            this.label3.TabIndex = 73;
            this.label3.Text = "Created";
            // 
            // label1
            // 
            this.label1.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(238)));
            this.label1.Location = new System.Drawing.Point(16, 32);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(76, 23);
            this.label1.TabIndex = 72;
            this.label1.Text = "File";
            // 
            // groupBoxExperiment
            // 
            this.groupBoxExperiment.Controls.Add(this.labelStatus);
            this.groupBoxExperiment.Controls.Add(this.buttonStop);
            this.groupBoxExperiment.Controls.Add(this.buttonStartResume);
            this.groupBoxExperiment.Controls.Add(this.buttonPause);
            this.groupBoxExperiment.Controls.Add(this.checkBoxValueTransfer);
            this.groupBoxExperiment.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(238)));
            this.groupBoxExperiment.Location = new System.Drawing.Point(0, 128);
            this.groupBoxExperiment.Name = "groupBoxExperiment";
            this.groupBoxExperiment.Size = new System.Drawing.Size(376, 104);
            this.groupBoxExperiment.TabIndex = 71;
            this.groupBoxExperiment.TabStop = false;
            this.groupBoxExperiment.Text = "Experiment";
            // 
            // labelStatus
            // 
            this.labelStatus.Location = new System.Drawing.Point(144, 24);
            this.labelStatus.Name = "labelStatus";
            this.labelStatus.Size = new System.Drawing.Size(100, 23);
            this.labelStatus.TabIndex = 66;
            // 
            // label2
            // 
            this.label2.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(238)));
            this.label2.Location = new System.Drawing.Point(16, 63);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(76, 23);
            this.label2.TabIndex = 62;
            this.label2.Text = "Author";
            // 
            // labelAuthor
            // 
            this.labelAuthor.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(238)));
            this.labelAuthor.Location = new System.Drawing.Point(118, 63);
            this.labelAuthor.Name = "labelAuthor";
            this.labelAuthor.Size = new System.Drawing.Size(252, 23);
            this.labelAuthor.TabIndex = 63;
            // 
            // pictureBox1
            // 
            this.pictureBox1.Image = ((System.Drawing.Image)(resources.GetObject("pictureBox1.Image")));
            this.pictureBox1.Location = new System.Drawing.Point(984, 0);
            this.pictureBox1.Name = "pictureBox1";
            this.pictureBox1.Size = new System.Drawing.Size(24, 24);
            this.pictureBox1.TabIndex = 74;
            this.pictureBox1.TabStop = false;
            this.pictureBox1.Click += new System.EventHandler(this.pictureBox1_Click);
            // 
            // TabPageResultForm
            // 
            this.BackColor = System.Drawing.SystemColors.Control;
            this.Controls.Add(this.groupBox6);
            this.Controls.Add(this.groupBoxWellParameters);
            this.Controls.Add(this.pictureBox1);
            this.Name = "TabPageResultForm";
            this.Size = new System.Drawing.Size(1008, 650);
            this.groupBox1.ResumeLayout(false);
            this.groupBox2.ResumeLayout(false);
            this.groupBoxMonitoringParameters.ResumeLayout(false);
            this.groupBoxParameters.ResumeLayout(false);
            this.groupBoxWellParameters.ResumeLayout(false);
            this.groupBox6.ResumeLayout(false);
            this.groupBoxExperiment.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).EndInit();
            this.ResumeLayout(false);

		}

        /// <summary>
        /// Disables Stop and Pause only. Resume keeps whatever state it had.
        /// </summary>
        public void preDisableStopAndPause()
        {
            this.buttonStop.Enabled = false;
            this.buttonPause.Enabled = false;
        }

        public bool IsDeveloperMode()
        {
            return resultFile.DevMode;
        }


        /// <summary>
        /// Records one well's result and recolours its label. result.well is a 1-based number laid
        /// out eight per row, for example well 11 gives offset 10, row 10/8 = 1 and column 10 - 8 =
        /// 2, so wells[2][1] is updated. A result that is reported but not yet downloaded also
        /// updates the status bar.
        /// </summary>
        public void UpdateLabelWellState(DllInterface.Result result, bool downloaded)
        {
            uint offsetted = result.well - 1;
            int row = (int)(offsetted / 8);
            int column = (int)(offsetted - row * 8);
            resultFile.wells[column][row].UpdateResult(result, downloaded);

            // GetProgress is scaled by 100 and truncated, so a value of 0.456 is shown as 45%.
            int progress = (int)(resultFile.GetProgress(result.well) * 100);
            if (!downloaded)
                mainForm.SetStatusBarRun("Executing "+progress+"%");

            // Four label states follow from two flags: error or not, and downloaded (executed) or
            // only reported.
            if (result.error)
            {
                if(downloaded)
                    wellsControlResult.UpdateLabelState(column, row, LabelResultState.executedError);
                else
                    wellsControlResult.UpdateLabelState(column, row, LabelResultState.reportedError);
            }
            else
            {
                if (downloaded)
                    wellsControlResult.UpdateLabelState(column, row, LabelResultState.executedOK);
                else
                    wellsControlResult.UpdateLabelState(column, row, LabelResultState.reportedOK);
            }
            // The callers refresh the page, which under Mono repaints only its own children.
            wellsControlResult.Invalidate();
        }

		/// <summary>
		/// Flushes before closing so buffered result data reaches the file. Any exception is
		/// swallowed, and the field keeps its reference afterwards.
		/// </summary>
		public void CloseStream() //closes stream
		{ 
			try
			{
				if(stream != null)
				{
					stream.Flush();
					stream.Close();
				}
			}
			catch(Exception){}
		}

		//sets stream of file where results will be saved
		public void SetResultFileStream(Stream resultStream)
		{
			// Only replaces the reference. The previous stream is neither flushed nor closed here.
			this.stream = resultStream;
		}	
		
		//add control for experiment parameters
		private void addWellsControl()
		{
			// The grid's size grows by 25 pixels per column and per row, plus margins of 50 and
			// 40. For example, 12 columns give a width of 25*12+50 = 350 pixels.
			this.SuspendLayout();
			wellsControlResult = new WellsControlResult(resultFile);
			wellsControlResult.Size = new System.Drawing.Size(25 * Constants.columnsNumber + 50, 
																25 * Constants.rowsNumber + 40);
			wellsControlResult.Location = new System.Drawing.Point(200,20);
			this.Controls.Add(wellsControlResult);
			this.ResumeLayout(false);
			// The click subscription is made here once. A second call to SetWellsControlDelegate
			// would add the handler again and run it twice per click.
			SetWellsControlDelegate(wellsControlResult);
			
			ContextMenu contextMenu = new ContextMenu();
			contextMenu.MenuItems.AddRange(new MenuItem[] {});
			this.wellsControlResult.ContextMenu = contextMenu;
			// A control has only one parent in Windows Forms, so this second Add moves the grid
			// out of the page and into the well parameters group. Location (200,20) is therefore
			// measured inside that group.
			this.groupBoxWellParameters.Controls.Add(this.wellsControlResult);
		}

		//sets delegate which gets called when the user clicks on labels on wells control
		public void SetWellsControlDelegate(WellsControlResult wellsControlResult)
		{
			// Uses += so any existing subscribers of the grid's event stay attached.
			this.wellControlResultDelegate = new WellsControlResultEventDelegate(ReceivedWellsControlEvent);
			wellsControlResult.delegates += wellControlResultDelegate;
		}

		

		//event sent when label on wells control is clicked to select a well
		public void ReceivedWellsControlEvent(object source, int row, int column)
		{
			if(source == null)
			{
				this.labelDefined.Text = "";
				this.labelSelectedWell.Text = "(none selected)";
				this.labelResult.Text = "";
				SetWellSettingsUndefined();			
			}
			else
			{
				LabelWellResult clickedLabel = (LabelWellResult) source;
				labelSelectedWell.Text = wellsControlResult.SelectedWellPosition();
				
				// Clicking an already selected label can leave it unselected, in which case the
				// values are cleared instead of shown.
				if(clickedLabel.Selected)
				{
					SetWellSettings(clickedLabel.Row, clickedLabel.Column);
				}
				else
				{
					labelDefined.Text = "";
					SetWellSettingsUndefined();
				}
					
			}
							
		}

		//sets button colors, ListView columns widths and creates the rows
		private void CustomizeView()
		{
			buttonPause.BackColor = RALRIRAColors.buttonColor;
			buttonStartResume.BackColor = RALRIRAColors.buttonColor;
			buttonStop.BackColor = RALRIRAColors.buttonColor;

			// Double buffering and redrawing on resize reduce flicker while wells are recoloured
			// during a run.
			this.SetStyle(ControlStyles.ResizeRedraw, true);
			this.SetStyle(ControlStyles.AllPaintingInWmPaint, true);
			this.SetStyle(ControlStyles.DoubleBuffer, true);

			//columns widths
			this.columnHValue.Width = this.listViewParameters.Width - this.columnHAtt.Width;
			// Each value column takes the width left over after the attribute column. For example,
			// the parameters list is 272 wide with a 90-pixel attribute column, so its value
			// column gets 182, and the history date column gets 344 - 221 = 123.
			this.columnMonitValue.Width = this.listViewMonitoring.Width - this.columnMonitAtt.Width;
			this.columnHistoryDate.Width = this.listViewHistory.Width - this.columnHistoryEvent.Width;
			this.columnHSInfoValue.Width = this.listViewHSInfo.Width - this.columnHSInfoAtt.Width;
			
			//write HS info
			string[] parameters;
			// One row per hardware/software entry, in the order they are stored. Every element
			// must be an HSItem for the cast to succeed.
			for(int i=0; i<resultFile.hsInfo.hsInfoArray.Count; i++)
			{
				HSItem item = (HSItem) resultFile.hsInfo.hsInfoArray[i];
				parameters = new string[] {item.Label,item.Value};
				this.listViewHSInfo.Items.Add(new ListViewItem(parameters));
			}
			//create rows
			if(resultFile.DevMode)
			{
				// The 17 rows are 9 shared parameter rows plus 8 developer rows (indices 9 to 16).
				// The monitoring array has 24 slots, all filled below, and SetWellSettings clears
				// them with a loop over the same count.
				listViewItems = new ListViewItem[(int)ParamItemDev.lastItemDev];
				listViewMonitoringItems = new System.Windows.Forms.ListViewItem[(int)MonitItemDev.lastItemMonit];

                checkBoxValueTransfer.Visible = true;
                checkBoxValueTransfer.Checked = resultFile.valueTransfer;
			}
			else
			{
				// Outside developer mode the monitoring group is hidden and
				// listViewMonitoringItems stays null. The parameters array is sized by
				// ParamItem.lastItemUser, and rows 0 to 8 are filled below.
				this.groupBoxMonitoringParameters.Visible = false;
				listViewItems = new ListViewItem[(int)ParamItem.lastItemUser];
			}
			//parameters window
			parameters = new string[] {"Substrate", ""};	listViewItems[0] = new ListViewItem(parameters);
			// Row positions are fixed: SetWellSettings writes to these indices, so reordering
			// labels here needs the same change there.
			parameters = new string[] {"Substrate amount",""};	listViewItems[1] = new ListViewItem(parameters);
			parameters = new string[] {"Cell type", ""}; listViewItems[2] = new ListViewItem(parameters);
			parameters = new string[] {"Cell amount", ""}; listViewItems[3] = new ListViewItem(parameters);			
			parameters = new string[] {"Cell type code", ""}; listViewItems[4] = new ListViewItem(parameters);
			parameters = new string[] {"Program code 1", ""}; listViewItems[5] = new ListViewItem(parameters);
			parameters = new string[] {"Program code 2", ""}; listViewItems[6] = new ListViewItem(parameters);
			parameters = new string[] {"Solution", ""}; listViewItems[7] = new ListViewItem(parameters);
			parameters = new string[] {"Control option", ""}; listViewItems[8] = new ListViewItem(parameters);

			if (resultFile.DevMode)
			{
                parameters = new string[] { "U1", "" }; listViewItems[9] = new ListViewItem(parameters);
                parameters = new string[] { "T1", "" }; listViewItems[10] = new ListViewItem(parameters);
                parameters = new string[] { "T1 max", "" }; listViewItems[11] = new ListViewItem(parameters);
                parameters = new string[] { "T1 pause", "" }; listViewItems[12] = new ListViewItem(parameters);
                parameters = new string[] { "I2", "" }; listViewItems[13] = new ListViewItem(parameters);
                parameters = new string[] { "T2", "" }; listViewItems[14] = new ListViewItem(parameters);
                parameters = new string[] { "T2 lim", "" }; listViewItems[15] = new ListViewItem(parameters);
                parameters = new string[] { "U2", "" }; listViewItems[16] = new ListViewItem(parameters);

                // The index, not the order of these lines, decides where a row appears: PICresult
                // at slot 0 is shown first and DSPResult at slot 1 second. The slots must match
                // the indices that SetWellSettings fills.
                parameters = new string[] { "Cap1cal", "" }; listViewMonitoringItems[20] = new ListViewItem(parameters);
                parameters = new string[] { "Cap2cal", "" }; listViewMonitoringItems[21] = new ListViewItem(parameters);
                parameters = new string[] { "clkreg", "" }; listViewMonitoringItems[12] = new ListViewItem(parameters);
                parameters = new string[] { "DSPResult", "" }; listViewMonitoringItems[1] = new ListViewItem(parameters);
                parameters = new string[] { "er", "" }; listViewMonitoringItems[8] = new ListViewItem(parameters);
                parameters = new string[] { "Imcal", "" }; listViewMonitoringItems[14] = new ListViewItem(parameters);
                parameters = new string[] { "Iscal", "" }; listViewMonitoringItems[15] = new ListViewItem(parameters);
                parameters = new string[] { "ist1", "" }; listViewMonitoringItems[22] = new ListViewItem(parameters);
                parameters = new string[] { "ist2", "" }; listViewMonitoringItems[23] = new ListViewItem(parameters);
                parameters = new string[] { "letzterI", "" }; listViewMonitoringItems[9] = new ListViewItem(parameters);
                parameters = new string[] { "Ohmcal", "" }; listViewMonitoringItems[13] = new ListViewItem(parameters);
                parameters = new string[] { "PICresult", "" }; listViewMonitoringItems[0] = new ListViewItem(parameters);
                parameters = new string[] { "Q", "" }; listViewMonitoringItems[7] = new ListViewItem(parameters);
                parameters = new string[] { "RL", "" }; listViewMonitoringItems[10] = new ListViewItem(parameters);
                parameters = new string[] { "T2max", "" }; listViewMonitoringItems[11] = new ListViewItem(parameters);
                parameters = new string[] { "T2reg", "" }; listViewMonitoringItems[6] = new ListViewItem(parameters);
                parameters = new string[] { "U3cal", "" }; listViewMonitoringItems[16] = new ListViewItem(parameters);
                parameters = new string[] { "U3val", "" }; listViewMonitoringItems[2] = new ListViewItem(parameters);
                parameters = new string[] { "U4hcal", "" }; listViewMonitoringItems[19] = new ListViewItem(parameters);
                parameters = new string[] { "U4hold", "" }; listViewMonitoringItems[5] = new ListViewItem(parameters);
                parameters = new string[] { "U4scal", "" }; listViewMonitoringItems[18] = new ListViewItem(parameters);
                parameters = new string[] { "U4sva", "" }; listViewMonitoringItems[3] = new ListViewItem(parameters);
                parameters = new string[] { "U5cal", "" }; listViewMonitoringItems[17] = new ListViewItem(parameters);
                parameters = new string[] { "U5val", "" }; listViewMonitoringItems[4] = new ListViewItem(parameters);

				// Items are added in array order, so a row's position in the monitoring list
				// equals its index in listViewMonitoringItems.
				foreach(ListViewItem item in listViewMonitoringItems)
				{
					this.listViewMonitoring.Items.Add(item);
				}
             }

            // Runs in both modes. In developer mode it also adds the eight developer rows after
            // the nine shared ones.
            foreach (ListViewItem item in listViewItems)
            {
                this.listViewParameters.Items.Add(item);
            }
		}

		
		/// <summary>
		/// Blanks the value column of every parameter row. The monitoring list is touched only in
		/// developer mode, since otherwise it has no rows.
		/// </summary>
		private void SetWellSettingsUndefined()
		{
			
			foreach(ListViewItem item in listViewParameters.Items)
			{
				item.SubItems[1].Text = "";
			}
			if(resultFile.DevMode)
			{
				foreach(ListViewItem item in listViewMonitoring.Items)
				{
					item.SubItems[1].Text = "";
				}
			}
		}
		/// <summary>
		/// Fills both lists for one well. An undefined well shows "(undefined)" with empty values.
		/// A defined well always shows its substrate, cell and solution fields, while program codes
		/// and developer values are shown only when its program is not no_program_control.
		/// </summary>
		private void SetWellSettings(int row, int column)
		{
			ResultWell resultWell = resultFile.GetResultWell(row, column);
			if(resultWell.Defined == true)
			{
				this.labelDefined.Text = "";
				this.labelResult.Text = "";

                // With no result yet, labelResult stays empty, and its colour is left as set by
                // the last well that had one.
                if (resultWell.Result != null)
                {
                    // Two lines: the error code, then the time with " s". For example, code X and
                    // time 12 show "X" and "12 s". Errors are drawn in red.
                    labelResult.Text = string.Format("{0}\n{1} s", resultWell.Result.errorCode, resultWell.Result.time);
                    if (resultWell.Result.error == false)
                        labelResult.ForeColor = Color.Black;
                    else
                        labelResult.ForeColor = Color.Red;
                }

                listViewItems[0].SubItems[1].Text = resultWell.Substrate;
                listViewItems[1].SubItems[1].Text = resultWell.SubstrateAmount;
                listViewItems[2].SubItems[1].Text = resultWell.CellType;
                listViewItems[3].SubItems[1].Text = resultWell.CellAmount;
                listViewItems[7].SubItems[1].Text = resultWell.Solution;
                // Without program control the code rows are emptied, so values from a previously
                // selected well do not remain.
                if (resultWell.Program != TypeOfProgram.no_program_control)
                {
                    listViewItems[4].SubItems[1].Text = resultWell.CellTypeCode;
                    listViewItems[5].SubItems[1].Text = resultWell.ProgramCode1;
                    listViewItems[6].SubItems[1].Text = resultWell.ProgramCode2;
                }
                else
                {
                    listViewItems[4].SubItems[1].Text = "";
                    listViewItems[5].SubItems[1].Text = "";
                    listViewItems[6].SubItems[1].Text = "";
                }
				// The control option row is filled for every defined well, including
				// no_program_control.
				listViewItems[8].SubItems[1].Text = Functions.MapControlOption(resultWell.Program);
                // In developer mode the eight developer rows and the monitoring rows are filled.
                // The "U2" row displays the well's KValue.
                if (resultFile.DevMode && resultWell.Program != TypeOfProgram.no_program_control)
                {
                    listViewItems[9].SubItems[1].Text = "" + resultWell.U1;
                    listViewItems[10].SubItems[1].Text = "" + resultWell.T1;
                    listViewItems[11].SubItems[1].Text = "" + resultWell.T1Max;
                    listViewItems[12].SubItems[1].Text = "" + resultWell.T1Pause;
                    listViewItems[13].SubItems[1].Text = "" + resultWell.I2;
                    listViewItems[14].SubItems[1].Text = "" + resultWell.T2;
                    listViewItems[15].SubItems[1].Text = "" + resultWell.T2Lim;
                    listViewItems[16].SubItems[1].Text = "" + resultWell.KValue;

                    // Monitoring values need both a result and its parameter block. With either
                    // missing, all monitoring rows are blanked below.
                    if (resultWell.Result != null && resultWell.Result.parameter != null)
                    {
                        listViewMonitoringItems[20].SubItems[1].Text = "" + resultWell.Result.parameter.Cap1cal;
                        listViewMonitoringItems[21].SubItems[1].Text = "" + resultWell.Result.parameter.Cap2cal;
                        listViewMonitoringItems[12].SubItems[1].Text = "" + resultWell.Result.parameter.clkreg;
                        listViewMonitoringItems[1].SubItems[1].Text = "" + resultWell.Result.resultDSP;
                        // A null error code is shown as an empty string.
                        listViewMonitoringItems[8].SubItems[1].Text = "" + (resultWell.Result.errorCode != null ? resultWell.Result.errorCode : "");
                        listViewMonitoringItems[14].SubItems[1].Text = "" + resultWell.Result.parameter.Imcal;
                        listViewMonitoringItems[15].SubItems[1].Text = "" + resultWell.Result.parameter.Iscal;
                        listViewMonitoringItems[22].SubItems[1].Text = "" + resultWell.Result.parameter.ist1;
                        listViewMonitoringItems[23].SubItems[1].Text = "" + resultWell.Result.parameter.ist2;
                        listViewMonitoringItems[9].SubItems[1].Text = "" + resultWell.Result.parameter.letzterI;
                        listViewMonitoringItems[13].SubItems[1].Text = "" + resultWell.Result.parameter.Ohmcal;
                        listViewMonitoringItems[0].SubItems[1].Text = "" + resultWell.Result.resultPIC;
                        listViewMonitoringItems[7].SubItems[1].Text = "" + resultWell.Result.parameter.Q;
                        listViewMonitoringItems[10].SubItems[1].Text = "" + resultWell.Result.parameter.RL;
                        listViewMonitoringItems[11].SubItems[1].Text = "" + resultWell.Result.parameter.T2max;
                        listViewMonitoringItems[6].SubItems[1].Text = "" + resultWell.Result.parameter.T2reg;
                        listViewMonitoringItems[16].SubItems[1].Text = "" + resultWell.Result.parameter.U3cal;
                        listViewMonitoringItems[2].SubItems[1].Text = "" + resultWell.Result.parameter.U3val;
                        listViewMonitoringItems[19].SubItems[1].Text = "" + resultWell.Result.parameter.U4hcal;
                        listViewMonitoringItems[5].SubItems[1].Text = "" + resultWell.Result.parameter.U4hold;
                        listViewMonitoringItems[18].SubItems[1].Text = "" + resultWell.Result.parameter.U4scal;
                        listViewMonitoringItems[3].SubItems[1].Text = "" + resultWell.Result.parameter.U4sval;
                        listViewMonitoringItems[17].SubItems[1].Text = "" + resultWell.Result.parameter.U5cal;
                        listViewMonitoringItems[4].SubItems[1].Text = "" + resultWell.Result.parameter.U5val;
                    }
                    else
                    {
                        // The bound is the size of listViewMonitoringItems.
                        for (int i = 0; i < (int)MonitItemDev.lastItemMonit; i++)
                            listViewMonitoringItems[i].SubItems[1].Text = "";
                    }
                }
                else if (resultFile.DevMode && resultWell.Program == TypeOfProgram.no_program_control)
                {
                    listViewItems[9].SubItems[1].Text = "";
                    listViewItems[10].SubItems[1].Text = "";
                    listViewItems[11].SubItems[1].Text = "";
                    listViewItems[12].SubItems[1].Text = "";
                    listViewItems[13].SubItems[1].Text = "";
                    listViewItems[14].SubItems[1].Text = "";
                    listViewItems[15].SubItems[1].Text = "";
                    listViewItems[16].SubItems[1].Text = "";

                    for (int i = 0; i < (int)MonitItemDev.lastItemMonit; i++)
                        listViewMonitoringItems[i].SubItems[1].Text = "";
                }
			}
			else
			{
				labelDefined.Text = "(undefined)";
				SetWellSettingsUndefined();
				labelResult.Text = "";
			}
            // Runs for every selection, so a stopped experiment keeps showing "Stopped" whichever
            // well is chosen.
            if (resultFile.Stopped)
            {
                labelStatus.Text = "Stopped";
            }
        }

        /// <summary>
        /// The small picture at the top right acts as the tab's close button. MainForm decides
        /// whether and how to close.
        /// </summary>
        private void pictureBox1_Click(object sender, EventArgs e)
        {
            mainForm.AskToCloseCurrentTabPage();
        }

        private void buttonPause_Click(object sender, EventArgs e)
        {
            // After pausing, Resume and Stop become available and Pause is disabled, the same
            // states ExperimentPaused sets.
            mainForm.PauseExperiment();
            buttonPause.Enabled = false;
            buttonStartResume.Enabled = true;
            buttonStop.Enabled = true;
        }

        private void buttonStartResume_Click(object sender, EventArgs e)
        {
            // Calls the device layer directly and leaves the buttons unchanged. ExperimentStarted
            // is what later switches them to the running state.
            mainForm.dllLayer.ResumePulseProcess();
        }

        private void buttonStop_Click(object sender, EventArgs e)
        {
            mainForm.StopExperiment();
        }



        /// <summary>
        /// Only the logged-in user whose login equals the file's Author may save. Anyone else gets
        /// an error and nothing is written.
        /// </summary>
        public void Save()
        {
            if (!this.resultFile.Author.Equals(mainForm.LoggedIn.Login))
            {
                Functions.ShowError("You are not allowed to save this file!", this);
                return;
            }

            resultFile.Save(mainForm.LoggedIn, stream);
            // Reached only if resultFile.Save returns without throwing, so a failed save leaves
            // Modified unchanged.
            resultFile.Modified = false;
        }

		public void ShowReport()
		{
            // Opens the report as a modal dialog, so this call returns only when the report is
            // closed.
            ResultReportForm form = new ResultReportForm(resultFile, mainForm.LoggedIn);
			form.ShowDialog();
		}

		public void ShowPlot()
		{
            // A plot needs both a finished download (Completed) and an experiment defined with
            // value transfer. Each missing condition gives its own error.
            if (!resultFile.Completed)
            {
                Functions.ShowError("Unable to show plot. The experiment result must be downloaded first. ", this);
                return;
            }
			if(!resultFile.valueTransfer)
			{
				Functions.ShowError("Unable to show plot. The experiment wans't defined to show plot",this);
				return;
			}

            ShowPlotForm form = new ShowPlotForm(resultFile);
			form.ShowDialog(this);
		}

		
		

		/// <summary>
		/// A finished experiment accepts no more commands, so all three buttons are disabled.
		/// </summary>
		public void ExperimentFinished()
		{
			this.buttonPause.Enabled = false;
			this.buttonStartResume.Enabled = false;
			this.buttonStop.Enabled = false;
			this.labelStatus.Text = "Finished";			
		}

		/// <summary>
		/// Appends a message to the history unless it equals the last recorded one. "A","A" records
		/// one entry, while "A","B","A" records three. The list is then rebuilt from all stored
		/// events.
		/// </summary>
		public void CallbackTextMsg(string msg)
		{
			ExperimentEvents e = new ExperimentEvents(msg);
			if(resultFile.eEvents.Count>0)
			{
				ExperimentEvents lastEvent = (ExperimentEvents)resultFile.eEvents[resultFile.eEvents.Count-1] ;
				if(lastEvent.msg.Equals(e.msg))
					return;
			}
			resultFile.eEvents.Add(e);
			this.listViewHistory.Items.Clear();
			foreach(ExperimentEvents oneEvent in resultFile.eEvents)
			{
				this.listViewHistory.Items.Add(new ListViewItem(new string[] {oneEvent.msg, oneEvent.date}));
			}
		}

		/// <summary>
		/// All buttons stay disabled while results download, until ExperimentFinished or another
		/// Experiment* call changes them.
		/// </summary>
		public void ExperimentDownloadStarted()
		{			
            mainForm.LogDebug("TabPageResultForm, download started");
			this.buttonPause.Enabled = false;
			this.buttonStartResume.Enabled = false;
			this.buttonStop.Enabled = false;
			this.labelStatus.Text = "Downloading";
		}
		
		public void ExperimentStopped()
		{
            mainForm.LogDebug("TabPageResultForm, experiment stopped");
			// This flag is read by SetWellSettings, which then keeps showing "Stopped" in the
			// status label.
			resultFile.Stopped = true;
			this.buttonPause.Enabled = false;
			this.buttonStartResume.Enabled = false;
			this.buttonStop.Enabled = false;
			this.labelStatus.Text = "Stopped";
		}

		/// <summary>
		/// Every start or resume switches the buttons to the running state. Only the first call
		/// also stores recovery data for the logged-in user and saves the operators file and the
		/// result file.
		/// </summary>
		public void ExperimentStarted()
		{
            mainForm.LogDebug("TabPageResultForm, experiment started - ExperimentStarted()");
			this.buttonPause.Enabled = true;
			this.buttonStartResume.Enabled = false;
			this.buttonStop.Enabled = true;
			this.labelStatus.Text = "Running";

			if(!experimentStarted)
			{
				// Set before the saves, so a failed save is not retried on a later resume.
				experimentStarted = true;
                mainForm.LogDebug("saving lastStarted - ");
                // Records the device serial, the result file id and its full path as the user's
                // last started experiment, then persists it through SaveOperatorsFile.
                mainForm.LoggedIn.lastStartedExperiment = new ExperimentToRecovery(mainForm.acceptedDevice.htn_serial, resultFile.GetResultFileId(), resultFile.fileFullName, false);
                mainForm.LogDebug("Last started experimentId set " + Functions.ExperimentIdToString(mainForm.LoggedIn.lastStartedExperiment.experimentId));
				try
                {
                    mainForm.SaveOperatorsFile();
                }
                catch (Exception)
                {
                    mainForm.LogDebug("unable to save operators");
                    // If the operators file cannot be saved, the method returns without saving the
                    // result file.
                    return;
                }
                mainForm.LogDebug("Operators file updated");
				try
                {
                    // Errors while saving the result file at start are ignored, and the run
                    // continues.
                    resultFile.Save(mainForm.LoggedIn, stream);
                }
                catch(Exception) { }
			}
		}	

		/// <summary>
		/// Mirrors the button states set by buttonPause_Click, for pauses reported from outside
		/// this page.
		/// </summary>
		public void ExperimentPaused()
		{
			this.buttonPause.Enabled = false;
			this.buttonStartResume.Enabled = true;
			this.buttonStop.Enabled = true;
			this.labelStatus.Text = "Paused";
		}

        /// <summary>
        /// The name given to the constructor, which is also shown in labelFile.
        /// </summary>
        public string FileName
        {
            get
            {
                return fileName;
            }
        }
        
	}
}
