/*
 * Editing page for one open parameter file: a grid of wells on the right, and on the left combo
 * boxes, text boxes and numeric fields that show and edit the settings of the wells selected in
 * that grid. Selection changes arrive from the wells control through a delegate.
 * ReceivedWellsControlEvent then compares the selected wells pairwise, and setControlsStateOnForm
 * fills each field with the shared value or marks it as differing. Editing a program code,
 * solution, cell-type code or numeric field re-matches the other choices to it, and Apply writes
 * the form back to the wells control through ApplyChange. The page holds the file's open stream,
 * which Save, SaveAs and CloseStream use, and developer-mode files also show the pulse numerics
 * and a volume field.
 */
using System;
using System.Drawing;
using System.Collections;
using System.ComponentModel;
using System.Windows.Forms;
using System.IO;
using RALRIRA.GuiCustom;
using RALRIRA.Utils;

namespace RALRIRA
{
	/// <summary>
	/// Save, SaveAs, ShowReport, CloseStream and IsAppliedLastChange are the public entry points
	/// for the owner. Everything else reacts to the page's own controls or to events from the wells
	/// control.
	/// </summary>
	[System.ComponentModel.Designer(typeof(MyControlDesigner))]
	public class TabPageForm : UserControl
	{
		#region Attributes
		
//------------------------------ program -------------------------
		public MainForm mainForm;

	//Wells Control
	WellsControl wellsControl;				
	
	/// <summary>
	/// Holds either a ParameterFile or a DevParameterFile. IsDeveloperMode on it decides throughout
	/// whether the pulse numerics and the volume field are used, and its Editable flag gates every
	/// edit.
	/// </summary>
	AbstractParameterFile parameterFile;
	/// <summary>
	/// Open stream of the file that Save writes to. SaveAs swaps in a new stream after closing this
	/// one, and CloseStream closes it.
	/// </summary>
	Stream stream;

	//values for GUI 
	string fileName;

	/// <summary>
	/// Named delegate instance that is added to wellsControl.delegates, routing selection events to
	/// ReceivedWellsControlEvent.
	/// </summary>
	private WellsControlEventDelegate wellControlDelegate;
		
	/// <summary>
	/// Set by buttonCopy_Click. While it is true, ReceivedWellsControlEvent keeps the current field
	/// values on selection changes. ApplyChange and setNotDefinedValues clear it again.
	/// </summary>
	private bool copySettings = false;

	/// <summary>
	/// Volume recorded by numericMultiply_Enter when the volume field gets focus.
	/// </summary>
	private decimal lastVolume = 20;

		#endregion
		
		#region LayoutAttributes

		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.Label labelAuthor;
		private System.Windows.Forms.Label label3;
		private System.Windows.Forms.Label label4;
		private System.Windows.Forms.Label label5;
		private System.Windows.Forms.Label labelLastModified;

		private System.Windows.Forms.Label label6;
		private System.Windows.Forms.Label label7;
		private System.Windows.Forms.Label label8;
		private System.Windows.Forms.Label label9;
		private System.Windows.Forms.Label label10;
		private System.Windows.Forms.Label label11;
		private System.Windows.Forms.Label label14;
		public System.Windows.Forms.Button buttonApply;
		private Label labelSelectedWell;
		private Label labelU1;
		private Label labelT1;
		private Label labelT1max;
		private Label labelT1pause;
		private Label labelV;
		private Label labelus2;
		private Label labelus1;
		private Label labelus3;
		private Label labelI2;
		private Label labelT2;
		private Label labelT2lim;
		private Label labelKval;
		private Label labelA;
		private Label labelms;
		private GroupBox documentDescription;
	
		/// <summary>
		/// The three list brushes colour cell-type-code items by kind in comboBoxCTC_DrawItem.
		/// CustomizeView creates them and Dispose releases them.
		/// </summary>
		SolidBrush brushCtcCyterix;
		SolidBrush brushCtcPublic;
		SolidBrush brushCtcPrivate;
		private System.Windows.Forms.Label label15;
		private Label labelWellError;
		/// <summary>
		/// Background for selected items in all owner-drawn combos, built as a gradient in
		/// CustomizeView.
		/// </summary>
		Brush brushHighLight;

	/// <summary>
	/// Required designer variable.
	/// </summary>
		private System.ComponentModel.IContainer components;
		private CheckBox checkBoxValueTransfer;
		private Label labelInfoDifferentSettings;
		private Label labelFileType;
		private Button buttonCreateParametFile;
		private Button buttonSoundSettings;
		private Button buttonCompleteTemplatePFile;
		private Label label1;
		private Label label12;
		private Label label13;
		private Button buttonUpload;
		private Button buttonStart;
		private PictureBox pictureBox1;
		private GroupBox groupBox2;
		private Button buttonUndefine;
		private UserControls.CyterixCheckBox cyterixCheckBox1;
		private UserControls.CyterixCellTypeComboBox comboBoxCTC;
		private UserControls.CyterixDevComboBox comboBoxPC1;
		private UserControls.CyterixDevComboBox comboBoxPC2;
		private UserControls.CyterixSolutionComboBox comboBoxSolution;
		private System.Windows.Forms.GroupBox controlsGroupBox;
		private GroupBox groupBoxPanel;
		private UserControls.CyterixTextBox textBoxSubstrate;
		private UserControls.CyterixTextBox textBoxSubstrateAmount;
		private UserControls.CyterixTextBox textBoxCellType;
		private UserControls.CyterixTextBox textBoxCellAmount;
		private UserControls.CyterixNumericUpDown numericU1;
		private UserControls.CyterixNumericUpDown numericT1;
		private UserControls.CyterixNumericUpDown numericT1max;
		private UserControls.CyterixNumericUpDown numericT1pause;
		private UserControls.CyterixNumericUpDown numericI2;
		public UserControls.CyterixNumericUpDown numericT2;
		private UserControls.CyterixNumericUpDown numericT2lim;
		private UserControls.CyterixNumericUpDown numericKvalue;
		private Label label16;
		private UserControls.CyterixProgramOptionComboBox comboBoxProgramOption;
		private Label label17;
		private Label labelFile;
		private Label labelU2;
		private Label labelms2;
		private UserControls.CyterixNumericUpDown numericMultiply;
		private ToolTip toolTip;
		private System.Windows.Forms.Label lblQuitCopy;
		#endregion
		
		#region Constructors

		/// <summary>
		/// Creates the parameter file object itself from fileFullName and the logged-in user.
		/// devMode chooses DevParameterFile over ParameterFile. Order matters here: mainForm must
		/// be set before fillComboBoxes reads its lists, and addWellsControl must run before the
		/// file object is built because the file is given wellsControl.
		/// </summary>
		public TabPageForm(MainForm mainForm, Stream stream, string fileFullName, bool devMode)
		{			
			this.fileName = fileFullName;
			this.mainForm = mainForm;

			//Prevents control taking the CPU any further than needed.
			// Also removes an artefact - the border of the control is not refreshed when it is dragged by the mouse.
			SetStyle(ControlStyles.ResizeRedraw, true); 
			SetStyle(ControlStyles.AllPaintingInWmPaint, true);
			SetStyle(ControlStyles.DoubleBuffer, true);

			// InitializeComponent creates every designer control. SetToolTipTextForNumerics and
			// fillComboBoxes work on those controls, so they must follow it.
			InitializeComponent();
			SetToolTipTextForNumerics();
			fillComboBoxes();
			lblQuitCopy = new System.Windows.Forms.Label();
			addWellsControl();

			if(devMode)
				parameterFile = new DevParameterFile(mainForm.LoggedIn, wellsControl, true, fileFullName);
			else
				parameterFile = new ParameterFile(mainForm.LoggedIn, wellsControl, true, fileFullName);		
			
			// The grid takes its editability from the file, so a read-only file also gives a
			// read-only grid.
			wellsControl.Editable = parameterFile.Editable;
			this.stream = stream;	
			// Shows the file's last modification and modifier as one "when, who" line. Save and
			// SaveAs overwrite it later with the current login and local time.
			labelLastModified.Text = this.parameterFile.LastModified + ", " + parameterFile.LastModifier;
			labelAuthor.Text = parameterFile.Author;
			// CustomizeView runs last because it reads the file's mode and template state, and it
			// creates the brushes that Dispose releases.
			CustomizeView();
		}	

		//------ parameter file opened ----------
		public TabPageForm(MainForm mainForm, Stream stream, string fileFullName)
		{						
			// Opening an existing file: unlike the first constructor, this one always builds a
			// plain ParameterFile and uses its three-argument constructor.
			this.fileName = fileFullName;
			this.mainForm = mainForm;

			//Prevents control taking the CPU any further than needed.
			// Also removes an artefact - the border of the control is not refreshed when it is dragged by the mouse.
			SetStyle(ControlStyles.ResizeRedraw, true); 
			SetStyle(ControlStyles.AllPaintingInWmPaint, true);
			SetStyle(ControlStyles.DoubleBuffer, true);

			InitializeComponent();
			SetToolTipTextForNumerics();
			fillComboBoxes();
			addWellsControl();

			// The wells control must already exist here because the file object receives it.
			parameterFile = new ParameterFile(this.mainForm.LoggedIn, wellsControl, fileFullName);
			wellsControl.Editable = parameterFile.Editable;
			this.stream = stream;
			labelLastModified.Text = parameterFile.LastModified + ", " + parameterFile.LastModifier;
			labelAuthor.Text = parameterFile.Author;			
			CustomizeView();
		}
	
		/// <summary>
		/// Wraps an already built ParameterFile. The wells control is created empty and then handed
		/// to the file through SetWellsControl, together with the code definitions in
		/// mainForm.ctcPc. Unlike the first two constructors, these last two make no SetStyle
		/// calls.
		/// </summary>
		public TabPageForm(MainForm mainForm, string name, Stream stream,  ParameterFile parameterFile )
		{		
			this.fileName = name;
			this.mainForm = mainForm;
			InitializeComponent();
			SetToolTipTextForNumerics();
			fillComboBoxes();
			this.parameterFile = parameterFile;
			addWellsControl();
			// Binding has to follow addWellsControl, since this is the first point at which
			// this.wellsControl exists.
			this.parameterFile.SetWellsControl(this.wellsControl, mainForm.ctcPc);

			//set pulse state on wellsControl
			this.wellsControl.Editable = parameterFile.Editable;

			this.stream = stream;			
			labelLastModified.Text = parameterFile.LastModified + ", " + parameterFile.LastModifier;
			labelAuthor.Text = parameterFile.Author;
			CustomizeView();
		}

		/// <summary>
		/// Same steps as the previous constructor, for a DevParameterFile. C# picks between the two
		/// constructors by the static type of the argument.
		/// </summary>
		public TabPageForm(MainForm mainForm, string name, Stream stream,  DevParameterFile parameterFile )
		{		
			this.mainForm = mainForm;
			this.fileName = name;
			InitializeComponent();
			SetToolTipTextForNumerics();
			fillComboBoxes();		
			this.parameterFile = parameterFile;
			addWellsControl();
			this.parameterFile.SetWellsControl(this.wellsControl, mainForm.ctcPc);
			wellsControl.Editable = parameterFile.Editable;
			this.stream = stream;			
			labelLastModified.Text = parameterFile.LastModified + ", " + parameterFile.LastModifier;
			labelAuthor.Text = parameterFile.Author;
			CustomizeView();
		}

		/// <summary>
		/// A NumericUpDown is built from child controls (an edit box and the up/down buttons). A
		/// tooltip set on the parent is not shown while the pointer is over a child, so each child
		/// gets the text. numericKvalue gets the U2 text to match its label, and numericMultiply is
		/// the volume field.
		/// </summary>
		private void SetToolTipTextForNumerics()
		{
			System.Windows.Forms.Control c;
			
			foreach (object o in numericMultiply.Controls)
			{
				c = (System.Windows.Forms.Control)o;
				toolTip.SetToolTip(c, "Change volume");
			}

			foreach (object o in numericT1pause.Controls)
			{
				c = (System.Windows.Forms.Control)o;
				toolTip.SetToolTip(c, "Change T1 pause");
			}

			foreach (object o in numericU1.Controls)
			{
				c = (System.Windows.Forms.Control)o;
				toolTip.SetToolTip(c, "Change U1");
			}
			
			foreach (object o in numericT2.Controls)
			{
				c = (System.Windows.Forms.Control)o;
				toolTip.SetToolTip(c, "Change T2");
			}

			foreach (object o in numericI2.Controls)
			{
				c = (System.Windows.Forms.Control)o;
				toolTip.SetToolTip(c, "Change I2");
			}

			foreach (object o in numericT1.Controls)
			{
				c = (System.Windows.Forms.Control)o;
				toolTip.SetToolTip(c, "Change T1");
			}

			foreach (object o in numericKvalue.Controls)
			{
				c = (System.Windows.Forms.Control)o;
				toolTip.SetToolTip(c, "Change U2");
			}

			foreach (object o in numericT1max.Controls)
			{
				c = (System.Windows.Forms.Control)o;
				toolTip.SetToolTip(c, "Change T1 max");
			}

			foreach (object o in numericT2lim.Controls)
			{
				c = (System.Windows.Forms.Control)o;
				toolTip.SetToolTip(c, "Change T2 lim");
			}
		}

	#endregion 

		#region Dispose
		
		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			// The four brushes are created in CustomizeView, which every constructor calls, so
			// they are set by the time Dispose runs.
			base.Dispose( disposing );
			
			brushCtcCyterix.Dispose();
			brushCtcPublic.Dispose();
			brushCtcPrivate.Dispose();
			brushHighLight.Dispose();
		}

		#endregion

		#region Generated Code

		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(TabPageForm));
			this.toolTip = new System.Windows.Forms.ToolTip(this.components);
			this.buttonApply = new System.Windows.Forms.Button();
			this.buttonUpload = new System.Windows.Forms.Button();
			this.buttonStart = new System.Windows.Forms.Button();
			this.comboBoxProgramOption = new UserControls.CyterixProgramOptionComboBox(this.components);
			this.numericKvalue = new UserControls.CyterixNumericUpDown();
			this.numericT2lim = new UserControls.CyterixNumericUpDown();
			this.numericT2 = new UserControls.CyterixNumericUpDown();
			this.numericI2 = new UserControls.CyterixNumericUpDown();
			this.numericT1pause = new UserControls.CyterixNumericUpDown();
			this.numericT1max = new UserControls.CyterixNumericUpDown();
			this.numericT1 = new UserControls.CyterixNumericUpDown();
			this.textBoxSubstrateAmount = new UserControls.CyterixTextBox();
			this.textBoxSubstrate = new UserControls.CyterixTextBox();
			this.comboBoxCTC = new UserControls.CyterixCellTypeComboBox(this.components);
			this.comboBoxPC1 = new UserControls.CyterixDevComboBox(this.components);
			this.comboBoxPC2 = new UserControls.CyterixDevComboBox(this.components);
			this.comboBoxSolution = new UserControls.CyterixSolutionComboBox(this.components);
			this.textBoxCellType = new UserControls.CyterixTextBox();
			this.textBoxCellAmount = new UserControls.CyterixTextBox();
			this.label2 = new System.Windows.Forms.Label();
			this.labelAuthor = new System.Windows.Forms.Label();
			this.label3 = new System.Windows.Forms.Label();
			this.label4 = new System.Windows.Forms.Label();
			this.labelSelectedWell = new System.Windows.Forms.Label();
			this.label5 = new System.Windows.Forms.Label();
			this.labelLastModified = new System.Windows.Forms.Label();
			this.label6 = new System.Windows.Forms.Label();
			this.label7 = new System.Windows.Forms.Label();
			this.label8 = new System.Windows.Forms.Label();
			this.label9 = new System.Windows.Forms.Label();
			this.label10 = new System.Windows.Forms.Label();
			this.label11 = new System.Windows.Forms.Label();
			this.label14 = new System.Windows.Forms.Label();
			this.labelU1 = new System.Windows.Forms.Label();
			this.labelT1 = new System.Windows.Forms.Label();
			this.labelT1max = new System.Windows.Forms.Label();
			this.labelT1pause = new System.Windows.Forms.Label();
			this.labelV = new System.Windows.Forms.Label();
			this.labelus2 = new System.Windows.Forms.Label();
			this.labelus1 = new System.Windows.Forms.Label();
			this.labelus3 = new System.Windows.Forms.Label();
			this.labelI2 = new System.Windows.Forms.Label();
			this.labelT2 = new System.Windows.Forms.Label();
			this.labelT2lim = new System.Windows.Forms.Label();
			this.labelKval = new System.Windows.Forms.Label();
			this.labelA = new System.Windows.Forms.Label();
			this.labelms = new System.Windows.Forms.Label();
			this.labelms2 = new System.Windows.Forms.Label();
			this.documentDescription = new System.Windows.Forms.GroupBox();
			this.label17 = new System.Windows.Forms.Label();
			this.labelFile = new System.Windows.Forms.Label();
			this.label15 = new System.Windows.Forms.Label();
			this.labelWellError = new System.Windows.Forms.Label();
			this.checkBoxValueTransfer = new System.Windows.Forms.CheckBox();
			this.labelInfoDifferentSettings = new System.Windows.Forms.Label();
			this.labelFileType = new System.Windows.Forms.Label();
			this.buttonCreateParametFile = new System.Windows.Forms.Button();
			this.buttonSoundSettings = new System.Windows.Forms.Button();
			this.buttonCompleteTemplatePFile = new System.Windows.Forms.Button();
			this.label1 = new System.Windows.Forms.Label();
			this.label12 = new System.Windows.Forms.Label();
			this.label13 = new System.Windows.Forms.Label();
			this.pictureBox1 = new System.Windows.Forms.PictureBox();
			this.groupBox2 = new System.Windows.Forms.GroupBox();
			this.buttonUndefine = new System.Windows.Forms.Button();
			this.controlsGroupBox = new System.Windows.Forms.GroupBox();
			this.groupBoxPanel = new System.Windows.Forms.GroupBox();
			this.numericMultiply = new UserControls.CyterixNumericUpDown();
			this.labelU2 = new System.Windows.Forms.Label();
			this.label16 = new System.Windows.Forms.Label();
			this.numericU1 = new UserControls.CyterixNumericUpDown();
			this.lblQuitCopy = new System.Windows.Forms.Label();
			this.cyterixCheckBox1 = new UserControls.CyterixCheckBox();
			((System.ComponentModel.ISupportInitialize)(this.numericKvalue)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.numericT2lim)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.numericT2)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.numericI2)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.numericT1pause)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.numericT1max)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.numericT1)).BeginInit();
			this.documentDescription.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).BeginInit();
			this.groupBox2.SuspendLayout();
			this.groupBoxPanel.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.numericMultiply)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.numericU1)).BeginInit();
			this.SuspendLayout();
			// 
			// toolTip
			// 
			this.toolTip.AutoPopDelay = 5000;
			this.toolTip.InitialDelay = 1000;
			this.toolTip.ReshowDelay = 500;
			this.toolTip.ShowAlways = true;
			// 
			// buttonApply
			// 
			this.buttonApply.Enabled = false;
			this.buttonApply.Location = new System.Drawing.Point(792, 376);
			this.buttonApply.Name = "buttonApply";
			this.buttonApply.Size = new System.Drawing.Size(80, 25);
			this.buttonApply.TabIndex = 2;
			this.buttonApply.Text = "Apply";
			this.toolTip.SetToolTip(this.buttonApply, "Apply changes");
			this.buttonApply.EnabledChanged += new System.EventHandler(this.buttonApply_EnabledChanged);
			this.buttonApply.Click += new System.EventHandler(this.buttonApply_Click);
			// 
			// buttonUpload
			// 
			this.buttonUpload.Location = new System.Drawing.Point(11, 24);
			this.buttonUpload.Name = "buttonUpload";
			this.buttonUpload.Size = new System.Drawing.Size(145, 25);
			this.buttonUpload.TabIndex = 0;
			this.buttonUpload.Text = "Upload only";
			this.toolTip.SetToolTip(this.buttonUpload, "Load the experiment to the device");
			this.buttonUpload.Click += new System.EventHandler(this.buttonUpload_Click);
			// 
			// buttonStart
			// 
			this.buttonStart.Location = new System.Drawing.Point(11, 72);
			this.buttonStart.Name = "buttonStart";
			this.buttonStart.Size = new System.Drawing.Size(145, 25);
			this.buttonStart.TabIndex = 1;
			this.buttonStart.Text = "Upload and start";
			this.toolTip.SetToolTip(this.buttonStart, "Start the experiment");
			this.buttonStart.Click += new System.EventHandler(this.buttonStart_Click);
			// 
			// comboBoxProgramOption
			// 
			this.comboBoxProgramOption.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(196)))), ((int)(((byte)(210)))), ((int)(((byte)(229)))));
			this.comboBoxProgramOption.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawVariable;
			this.comboBoxProgramOption.DropDownStyle = System.Windows.Forms.ComboBoxStyle.Simple;
			this.comboBoxProgramOption.ForeColor = System.Drawing.Color.Black;
			this.comboBoxProgramOption.Items.AddRange(new object[] {
            "Standard",
            "No Program Control",
            "No substrate Control"});
			this.comboBoxProgramOption.Location = new System.Drawing.Point(393, 144);
			this.comboBoxProgramOption.Name = "comboBoxProgramOption";
			this.comboBoxProgramOption.Size = new System.Drawing.Size(130, 21);
			this.comboBoxProgramOption.TabIndex = 4;
			this.toolTip.SetToolTip(this.comboBoxProgramOption, "Change control option");
			this.comboBoxProgramOption.DrawItem += new System.Windows.Forms.DrawItemEventHandler(this.ComboBoxCommon_DrawItem2);
			this.comboBoxProgramOption.SelectedIndexChanged += new System.EventHandler(this.comboBoxProgramOption_SelectedIndexChanged);
			// 
			// numericKvalue
			// 
			this.numericKvalue.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(196)))), ((int)(((byte)(210)))), ((int)(((byte)(229)))));
			this.numericKvalue.ForeColor = System.Drawing.Color.Black;
			this.numericKvalue.InterceptArrowKeys = false;
			this.numericKvalue.Location = new System.Drawing.Point(400, 424);
			this.numericKvalue.Name = "numericKvalue";
			this.numericKvalue.Size = new System.Drawing.Size(72, 20);
			this.numericKvalue.TabIndex = 17;
			this.toolTip.SetToolTip(this.numericKvalue, "Change U2");
			this.numericKvalue.ValueChanged += new System.EventHandler(this.numericPulse2Physical_ValueChanged);
			this.numericKvalue.Validating += new System.ComponentModel.CancelEventHandler(this.numericAny_Validating);
			// 
			// numericT2lim
			// 
			this.numericT2lim.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(196)))), ((int)(((byte)(210)))), ((int)(((byte)(229)))));
			this.numericT2lim.ForeColor = System.Drawing.Color.Black;
			this.numericT2lim.InterceptArrowKeys = false;
			this.numericT2lim.Location = new System.Drawing.Point(400, 390);
			this.numericT2lim.Name = "numericT2lim";
			this.numericT2lim.Size = new System.Drawing.Size(72, 20);
			this.numericT2lim.TabIndex = 16;
			this.toolTip.SetToolTip(this.numericT2lim, "Change T2 lim");
			this.numericT2lim.ValueChanged += new System.EventHandler(this.numericPulse2Physical_ValueChanged);
			this.numericT2lim.Validating += new System.ComponentModel.CancelEventHandler(this.numericAny_Validating);
			// 
			// numericT2
			// 
			this.numericT2.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(196)))), ((int)(((byte)(210)))), ((int)(((byte)(229)))));
			this.numericT2.ForeColor = System.Drawing.Color.Black;
			this.numericT2.InterceptArrowKeys = false;
			this.numericT2.Location = new System.Drawing.Point(400, 358);
			this.numericT2.Name = "numericT2";
			this.numericT2.Size = new System.Drawing.Size(72, 20);
			this.numericT2.TabIndex = 15;
			this.toolTip.SetToolTip(this.numericT2, "Change T2");
			this.numericT2.ValueChanged += new System.EventHandler(this.numericPulse2Physical_ValueChanged);
			this.numericT2.Validating += new System.ComponentModel.CancelEventHandler(this.numericAny_Validating);
			// 
			// numericI2
			// 
			this.numericI2.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(196)))), ((int)(((byte)(210)))), ((int)(((byte)(229)))));
			this.numericI2.ForeColor = System.Drawing.Color.Black;
			this.numericI2.InterceptArrowKeys = false;
			this.numericI2.Location = new System.Drawing.Point(400, 328);
			this.numericI2.Name = "numericI2";
			this.numericI2.Size = new System.Drawing.Size(72, 20);
			this.numericI2.TabIndex = 14;
			this.toolTip.SetToolTip(this.numericI2, "Change I2");
			this.numericI2.ValueChanged += new System.EventHandler(this.numericPulse2Physical_ValueChanged);
			this.numericI2.Validating += new System.ComponentModel.CancelEventHandler(this.numericAny_Validating);
			// 
			// numericT1pause
			// 
			this.numericT1pause.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(196)))), ((int)(((byte)(210)))), ((int)(((byte)(229)))));
			this.numericT1pause.ForeColor = System.Drawing.Color.Black;
			this.numericT1pause.InterceptArrowKeys = false;
			this.numericT1pause.Location = new System.Drawing.Point(160, 420);
			this.numericT1pause.Name = "numericT1pause";
			this.numericT1pause.Size = new System.Drawing.Size(64, 20);
			this.numericT1pause.TabIndex = 13;
			this.toolTip.SetToolTip(this.numericT1pause, "Change T1 pause");
			this.numericT1pause.ValueChanged += new System.EventHandler(this.numericPulse1Physical_ValueChanged);
			this.numericT1pause.Validating += new System.ComponentModel.CancelEventHandler(this.numericAny_Validating);
			// 
			// numericT1max
			// 
			this.numericT1max.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(196)))), ((int)(((byte)(210)))), ((int)(((byte)(229)))));
			this.numericT1max.ForeColor = System.Drawing.Color.Black;
			this.numericT1max.InterceptArrowKeys = false;
			this.numericT1max.Location = new System.Drawing.Point(160, 390);
			this.numericT1max.Name = "numericT1max";
			this.numericT1max.Size = new System.Drawing.Size(64, 20);
			this.numericT1max.TabIndex = 12;
			this.toolTip.SetToolTip(this.numericT1max, "Change T1 max");
			this.numericT1max.ValueChanged += new System.EventHandler(this.numericPulse1Physical_ValueChanged);
			this.numericT1max.Validating += new System.ComponentModel.CancelEventHandler(this.numericAny_Validating);
			// 
			// numericT1
			// 
			this.numericT1.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(196)))), ((int)(((byte)(210)))), ((int)(((byte)(229)))));
			this.numericT1.ForeColor = System.Drawing.Color.Black;
			this.numericT1.InterceptArrowKeys = false;
			this.numericT1.Location = new System.Drawing.Point(160, 358);
			this.numericT1.Name = "numericT1";
			this.numericT1.Size = new System.Drawing.Size(64, 20);
			this.numericT1.TabIndex = 11;
			this.toolTip.SetToolTip(this.numericT1, "Change T1");
			this.numericT1.ValueChanged += new System.EventHandler(this.numericPulse1Physical_ValueChanged);
			this.numericT1.Validating += new System.ComponentModel.CancelEventHandler(this.numericAny_Validating);
			// 
			// textBoxSubstrateAmount
			// 
			this.textBoxSubstrateAmount.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(196)))), ((int)(((byte)(210)))), ((int)(((byte)(229)))));
			this.textBoxSubstrateAmount.Enabled = false;
			this.textBoxSubstrateAmount.ForeColor = System.Drawing.Color.Black;
			this.textBoxSubstrateAmount.Location = new System.Drawing.Point(398, 256);
			this.textBoxSubstrateAmount.Multiline = true;
			this.textBoxSubstrateAmount.Name = "textBoxSubstrateAmount";
			this.textBoxSubstrateAmount.Size = new System.Drawing.Size(104, 56);
			this.textBoxSubstrateAmount.TabIndex = 9;
			this.toolTip.SetToolTip(this.textBoxSubstrateAmount, "Change substrate amount");
			// 
			// textBoxSubstrate
			// 
			this.textBoxSubstrate.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(196)))), ((int)(((byte)(210)))), ((int)(((byte)(229)))));
			this.textBoxSubstrate.Enabled = false;
			this.textBoxSubstrate.ForeColor = System.Drawing.Color.Black;
			this.textBoxSubstrate.Location = new System.Drawing.Point(276, 256);
			this.textBoxSubstrate.Multiline = true;
			this.textBoxSubstrate.Name = "textBoxSubstrate";
			this.textBoxSubstrate.Size = new System.Drawing.Size(104, 56);
			this.textBoxSubstrate.TabIndex = 8;
			this.toolTip.SetToolTip(this.textBoxSubstrate, "Change substrate");
			// 
			// comboBoxCTC
			// 
			this.comboBoxCTC.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(196)))), ((int)(((byte)(210)))), ((int)(((byte)(229)))));
			this.comboBoxCTC.DropDownStyle = System.Windows.Forms.ComboBoxStyle.Simple;
			this.comboBoxCTC.ForeColor = System.Drawing.Color.Black;
			this.comboBoxCTC.Location = new System.Drawing.Point(135, 105);
			this.comboBoxCTC.Name = "comboBoxCTC";
			this.comboBoxCTC.Size = new System.Drawing.Size(192, 21);
			this.comboBoxCTC.TabIndex = 1;
			this.toolTip.SetToolTip(this.comboBoxCTC, "Choose cell-type code");
			this.comboBoxCTC.SelectedIndexChanged += new System.EventHandler(this.comboBoxCTC_SelectedIndexChanged);
			// 
			// comboBoxPC1
			// 
			this.comboBoxPC1.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(196)))), ((int)(((byte)(210)))), ((int)(((byte)(229)))));
			this.comboBoxPC1.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawVariable;
			this.comboBoxPC1.DropDownStyle = System.Windows.Forms.ComboBoxStyle.Simple;
			this.comboBoxPC1.ForeColor = System.Drawing.Color.Black;
			this.comboBoxPC1.Location = new System.Drawing.Point(135, 145);
			this.comboBoxPC1.Name = "comboBoxPC1";
			this.comboBoxPC1.Size = new System.Drawing.Size(104, 21);
			this.comboBoxPC1.TabIndex = 2;
			this.toolTip.SetToolTip(this.comboBoxPC1, "Choose program code1");
			this.comboBoxPC1.DrawItem += new System.Windows.Forms.DrawItemEventHandler(this.ComboBoxCommon_DrawItem);
			this.comboBoxPC1.SelectedIndexChanged += new System.EventHandler(this.comboBoxPC1_SelectedIndexChanged);
			// 
			// comboBoxPC2
			// 
			this.comboBoxPC2.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(196)))), ((int)(((byte)(210)))), ((int)(((byte)(229)))));
			this.comboBoxPC2.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawVariable;
			this.comboBoxPC2.DropDownStyle = System.Windows.Forms.ComboBoxStyle.Simple;
			this.comboBoxPC2.ForeColor = System.Drawing.Color.Black;
			this.comboBoxPC2.Location = new System.Drawing.Point(265, 145);
			this.comboBoxPC2.Name = "comboBoxPC2";
			this.comboBoxPC2.Size = new System.Drawing.Size(104, 21);
			this.comboBoxPC2.TabIndex = 3;
			this.toolTip.SetToolTip(this.comboBoxPC2, "Choose program code2");
			this.comboBoxPC2.DrawItem += new System.Windows.Forms.DrawItemEventHandler(this.ComboBoxCommon_DrawItem);
			this.comboBoxPC2.SelectedIndexChanged += new System.EventHandler(this.comboBoxPC2_SelectedIndexChanged);
			// 
			// comboBoxSolution
			// 
			this.comboBoxSolution.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(196)))), ((int)(((byte)(210)))), ((int)(((byte)(229)))));
			this.comboBoxSolution.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawVariable;
			this.comboBoxSolution.DropDownStyle = System.Windows.Forms.ComboBoxStyle.Simple;
			this.comboBoxSolution.ForeColor = System.Drawing.Color.Black;
			this.comboBoxSolution.Location = new System.Drawing.Point(135, 183);
			this.comboBoxSolution.Name = "comboBoxSolution";
			this.comboBoxSolution.Size = new System.Drawing.Size(152, 21);
			this.comboBoxSolution.TabIndex = 5;
			this.toolTip.SetToolTip(this.comboBoxSolution, "Choose solution");
			this.comboBoxSolution.DrawItem += new System.Windows.Forms.DrawItemEventHandler(this.ComboBoxCommon_DrawItem);
			this.comboBoxSolution.SelectedIndexChanged += new System.EventHandler(this.comboBoxSolution_SelectedIndexChanged);
			// 
			// textBoxCellType
			// 
			this.textBoxCellType.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(196)))), ((int)(((byte)(210)))), ((int)(((byte)(229)))));
			this.textBoxCellType.Enabled = false;
			this.textBoxCellType.ForeColor = System.Drawing.Color.Black;
			this.textBoxCellType.Location = new System.Drawing.Point(24, 256);
			this.textBoxCellType.MaxLength = 100;
			this.textBoxCellType.Multiline = true;
			this.textBoxCellType.Name = "textBoxCellType";
			this.textBoxCellType.Size = new System.Drawing.Size(112, 56);
			this.textBoxCellType.TabIndex = 6;
			this.toolTip.SetToolTip(this.textBoxCellType, "Change cell type");
			// 
			// textBoxCellAmount
			// 
			this.textBoxCellAmount.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(196)))), ((int)(((byte)(210)))), ((int)(((byte)(229)))));
			this.textBoxCellAmount.Enabled = false;
			this.textBoxCellAmount.ForeColor = System.Drawing.Color.Black;
			this.textBoxCellAmount.Location = new System.Drawing.Point(154, 256);
			this.textBoxCellAmount.Multiline = true;
			this.textBoxCellAmount.Name = "textBoxCellAmount";
			this.textBoxCellAmount.Size = new System.Drawing.Size(104, 56);
			this.textBoxCellAmount.TabIndex = 7;
			this.toolTip.SetToolTip(this.textBoxCellAmount, "Change cell amount");
			// 
			// label2
			// 
			this.label2.Location = new System.Drawing.Point(8, 43);
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size(106, 23);
			this.label2.TabIndex = 1;
			this.label2.Text = "Author";
			// 
			// labelAuthor
			// 
			this.labelAuthor.Location = new System.Drawing.Point(138, 43);
			this.labelAuthor.Name = "labelAuthor";
			this.labelAuthor.Size = new System.Drawing.Size(390, 23);
			this.labelAuthor.TabIndex = 2;
			// 
			// label3
			// 
			this.label3.Font = new System.Drawing.Font("Microsoft Sans Serif", 10F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(238)));
			this.label3.Location = new System.Drawing.Point(8, 24);
			this.label3.Name = "label3";
			this.label3.Size = new System.Drawing.Size(128, 23);
			this.label3.TabIndex = 3;
			this.label3.Text = "Well parameters";
			// 
			// label4
			// 
			this.label4.Location = new System.Drawing.Point(8, 48);
			this.label4.Name = "label4";
			this.label4.Size = new System.Drawing.Size(64, 16);
			this.label4.TabIndex = 4;
			this.label4.Text = "Selected:";
			// 
			// labelSelectedWell
			// 
			this.labelSelectedWell.Location = new System.Drawing.Point(132, 48);
			this.labelSelectedWell.Name = "labelSelectedWell";
			this.labelSelectedWell.Size = new System.Drawing.Size(124, 16);
			this.labelSelectedWell.TabIndex = 5;
			this.labelSelectedWell.Text = "(none selected)";
			// 
			// label5
			// 
			this.label5.Location = new System.Drawing.Point(8, 72);
			this.label5.Name = "label5";
			this.label5.Size = new System.Drawing.Size(106, 23);
			this.label5.TabIndex = 6;
			this.label5.Text = "Last modified";
			// 
			// labelLastModified
			// 
			this.labelLastModified.Location = new System.Drawing.Point(138, 72);
			this.labelLastModified.Name = "labelLastModified";
			this.labelLastModified.Size = new System.Drawing.Size(274, 23);
			this.labelLastModified.TabIndex = 7;
			// 
			// label6
			// 
			this.label6.Location = new System.Drawing.Point(8, 76);
			this.label6.Name = "label6";
			this.label6.Size = new System.Drawing.Size(48, 12);
			this.label6.TabIndex = 8;
			this.label6.Text = "Volume";
			// 
			// label7
			// 
			this.label7.Location = new System.Drawing.Point(280, 232);
			this.label7.Name = "label7";
			this.label7.Size = new System.Drawing.Size(100, 16);
			this.label7.TabIndex = 9;
			this.label7.Text = "Substrate";
			// 
			// label8
			// 
			this.label8.Location = new System.Drawing.Point(399, 232);
			this.label8.Name = "label8";
			this.label8.Size = new System.Drawing.Size(147, 16);
			this.label8.TabIndex = 10;
			this.label8.Text = "Substrate amount";
			// 
			// label9
			// 
			this.label9.Location = new System.Drawing.Point(24, 232);
			this.label9.Name = "label9";
			this.label9.Size = new System.Drawing.Size(130, 16);
			this.label9.TabIndex = 11;
			this.label9.Text = "Cell type information";
			// 
			// label10
			// 
			this.label10.Location = new System.Drawing.Point(160, 232);
			this.label10.Name = "label10";
			this.label10.Size = new System.Drawing.Size(100, 23);
			this.label10.TabIndex = 12;
			this.label10.Text = "Cell amount";
			// 
			// label11
			// 
			this.label11.Location = new System.Drawing.Point(8, 103);
			this.label11.Name = "label11";
			this.label11.Size = new System.Drawing.Size(118, 23);
			this.label11.TabIndex = 17;
			this.label11.Text = "Cell type code";
			this.label11.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// label14
			// 
			this.label14.Location = new System.Drawing.Point(8, 183);
			this.label14.Name = "label14";
			this.label14.Size = new System.Drawing.Size(121, 23);
			this.label14.TabIndex = 20;
			this.label14.Text = "Solution";
			this.label14.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// labelU1
			// 
			this.labelU1.Location = new System.Drawing.Point(112, 330);
			this.labelU1.Name = "labelU1";
			this.labelU1.Size = new System.Drawing.Size(32, 17);
			this.labelU1.TabIndex = 30;
			this.labelU1.Text = "U1";
			// 
			// labelT1
			// 
			this.labelT1.Location = new System.Drawing.Point(112, 361);
			this.labelT1.Name = "labelT1";
			this.labelT1.Size = new System.Drawing.Size(32, 15);
			this.labelT1.TabIndex = 31;
			this.labelT1.Text = "T1";
			// 
			// labelT1max
			// 
			this.labelT1max.Location = new System.Drawing.Point(112, 392);
			this.labelT1max.Name = "labelT1max";
			this.labelT1max.Size = new System.Drawing.Size(40, 16);
			this.labelT1max.TabIndex = 32;
			this.labelT1max.Text = "T1max";
			// 
			// labelT1pause
			// 
			this.labelT1pause.Location = new System.Drawing.Point(112, 424);
			this.labelT1pause.Name = "labelT1pause";
			this.labelT1pause.Size = new System.Drawing.Size(48, 16);
			this.labelT1pause.TabIndex = 33;
			this.labelT1pause.Text = "T1pause";
			// 
			// labelV
			// 
			this.labelV.Location = new System.Drawing.Point(232, 330);
			this.labelV.Name = "labelV";
			this.labelV.Size = new System.Drawing.Size(40, 16);
			this.labelV.TabIndex = 38;
			this.labelV.Text = "V";
			// 
			// labelus2
			// 
			this.labelus2.Location = new System.Drawing.Point(232, 392);
			this.labelus2.Name = "labelus2";
			this.labelus2.Size = new System.Drawing.Size(24, 16);
			this.labelus2.TabIndex = 39;
			this.labelus2.Text = "µs";
			// 
			// labelus1
			// 
			this.labelus1.Location = new System.Drawing.Point(232, 360);
			this.labelus1.Name = "labelus1";
			this.labelus1.Size = new System.Drawing.Size(24, 16);
			this.labelus1.TabIndex = 40;
			this.labelus1.Text = "µs";
			// 
			// labelus3
			// 
			this.labelus3.Location = new System.Drawing.Point(232, 422);
			this.labelus3.Name = "labelus3";
			this.labelus3.Size = new System.Drawing.Size(24, 18);
			this.labelus3.TabIndex = 41;
			this.labelus3.Text = "µs";
			// 
			// labelI2
			// 
			this.labelI2.Location = new System.Drawing.Point(352, 330);
			this.labelI2.Name = "labelI2";
			this.labelI2.Size = new System.Drawing.Size(24, 16);
			this.labelI2.TabIndex = 42;
			this.labelI2.Text = "I2";
			// 
			// labelT2
			// 
			this.labelT2.Location = new System.Drawing.Point(352, 360);
			this.labelT2.Name = "labelT2";
			this.labelT2.Size = new System.Drawing.Size(24, 16);
			this.labelT2.TabIndex = 43;
			this.labelT2.Text = "T2";
			// 
			// labelT2lim
			// 
			this.labelT2lim.Location = new System.Drawing.Point(352, 392);
			this.labelT2lim.Name = "labelT2lim";
			this.labelT2lim.Size = new System.Drawing.Size(40, 16);
			this.labelT2lim.TabIndex = 44;
			this.labelT2lim.Text = "T2lim";
			// 
			// labelKval
			// 
			this.labelKval.Location = new System.Drawing.Point(352, 426);
			this.labelKval.Name = "labelKval";
			this.labelKval.Size = new System.Drawing.Size(48, 16);
			this.labelKval.TabIndex = 45;
			this.labelKval.Text = "U2";
			// 
			// labelA
			// 
			this.labelA.Location = new System.Drawing.Point(480, 330);
			this.labelA.Name = "labelA";
			this.labelA.Size = new System.Drawing.Size(24, 16);
			this.labelA.TabIndex = 50;
			this.labelA.Text = "mA";
			// 
			// labelms
			// 
			this.labelms.Location = new System.Drawing.Point(480, 363);
			this.labelms.Name = "labelms";
			this.labelms.Size = new System.Drawing.Size(24, 11);
			this.labelms.TabIndex = 51;
			this.labelms.Text = "ms";
			// 
			// labelms2
			// 
			this.labelms2.Location = new System.Drawing.Point(480, 392);
			this.labelms2.Name = "labelms2";
			this.labelms2.Size = new System.Drawing.Size(24, 16);
			this.labelms2.TabIndex = 52;
			this.labelms2.Text = "ms";
			// 
			// documentDescription
			// 
			this.documentDescription.Controls.Add(this.label2);
			this.documentDescription.Controls.Add(this.labelAuthor);
			this.documentDescription.Controls.Add(this.label5);
			this.documentDescription.Controls.Add(this.labelLastModified);
			this.documentDescription.Controls.Add(this.label17);
			this.documentDescription.Controls.Add(this.labelFile);
			this.documentDescription.Location = new System.Drawing.Point(8, 32);
			this.documentDescription.Name = "documentDescription";
			this.documentDescription.Size = new System.Drawing.Size(552, 104);
			this.documentDescription.TabIndex = 0;
			this.documentDescription.TabStop = false;
			// 
			// label17
			// 
			this.label17.Location = new System.Drawing.Point(8, 15);
			this.label17.Name = "label17";
			this.label17.Size = new System.Drawing.Size(104, 22);
			this.label17.TabIndex = 8;
			this.label17.Text = "File";
			// 
			// labelFile
			// 
			this.labelFile.Location = new System.Drawing.Point(138, 15);
			this.labelFile.Name = "labelFile";
			this.labelFile.Size = new System.Drawing.Size(362, 22);
			this.labelFile.TabIndex = 9;
			// 
			// label15
			// 
			this.label15.Location = new System.Drawing.Point(199, 70);
			this.label15.Name = "label15";
			this.label15.Size = new System.Drawing.Size(48, 16);
			this.label15.TabIndex = 53;
			this.label15.Text = "µl";
			// 
			// labelWellError
			// 
			this.labelWellError.ForeColor = System.Drawing.Color.Red;
			this.labelWellError.Location = new System.Drawing.Point(568, 456);
			this.labelWellError.Name = "labelWellError";
			this.labelWellError.Size = new System.Drawing.Size(251, 152);
			this.labelWellError.TabIndex = 54;
			this.labelWellError.Enter += new System.EventHandler(this.labelWellError_Enter);
			// 
			// checkBoxValueTransfer
			// 
			this.checkBoxValueTransfer.Location = new System.Drawing.Point(715, 416);
			this.checkBoxValueTransfer.Name = "checkBoxValueTransfer";
			this.checkBoxValueTransfer.Size = new System.Drawing.Size(104, 24);
			this.checkBoxValueTransfer.TabIndex = 59;
			this.checkBoxValueTransfer.Text = "Value transfer";
			this.checkBoxValueTransfer.Visible = false;
			this.checkBoxValueTransfer.CheckedChanged += new System.EventHandler(this.checkBoxValueTransfer_CheckedChanged);
			// 
			// labelInfoDifferentSettings
			// 
			this.labelInfoDifferentSettings.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(192)))), ((int)(((byte)(0)))), ((int)(((byte)(0)))));
			this.labelInfoDifferentSettings.Location = new System.Drawing.Point(265, 24);
			this.labelInfoDifferentSettings.Name = "labelInfoDifferentSettings";
			this.labelInfoDifferentSettings.Size = new System.Drawing.Size(263, 48);
			this.labelInfoDifferentSettings.TabIndex = 60;
			// 
			// labelFileType
			// 
			this.labelFileType.Font = new System.Drawing.Font("Microsoft Sans Serif", 10F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(238)));
			this.labelFileType.ForeColor = System.Drawing.SystemColors.HotTrack;
			this.labelFileType.Location = new System.Drawing.Point(16, 8);
			this.labelFileType.Name = "labelFileType";
			this.labelFileType.Size = new System.Drawing.Size(352, 23);
			this.labelFileType.TabIndex = 61;
			// 
			// buttonSoundSettings
			// 
			this.buttonSoundSettings.Location = new System.Drawing.Point(715, 448);
			this.buttonSoundSettings.Name = "buttonSoundSettings";
			this.buttonSoundSettings.Size = new System.Drawing.Size(104, 25);
			this.buttonSoundSettings.TabIndex = 4;
			this.buttonSoundSettings.Text = "Sound settings";
			this.buttonSoundSettings.Click += new System.EventHandler(this.buttonSoundSettings_Click);
			// 
			// buttonCreateParametFile
			// 
			this.buttonCreateParametFile.Location = new System.Drawing.Point(656, 72);
			this.buttonCreateParametFile.Name = "buttonCreateParametFile";
			this.buttonCreateParametFile.Size = new System.Drawing.Size(144, 25);
			this.buttonCreateParametFile.TabIndex = 0;
			this.buttonCreateParametFile.Text = "Create Parameter file";
			this.buttonCreateParametFile.Visible = false;
			this.buttonCreateParametFile.Click += new System.EventHandler(this.buttonCreateParametFile_Click);
			// 
			// buttonCompleteTemplatePFile
			// 
			this.buttonCompleteTemplatePFile.Location = new System.Drawing.Point(816, 72);
			this.buttonCompleteTemplatePFile.Name = "buttonCompleteTemplatePFile";
			this.buttonCompleteTemplatePFile.Size = new System.Drawing.Size(160, 25);
			this.buttonCompleteTemplatePFile.TabIndex = 1;
			this.buttonCompleteTemplatePFile.Text = "Complete template";
			this.buttonCompleteTemplatePFile.Visible = false;
			this.buttonCompleteTemplatePFile.Click += new System.EventHandler(this.buttonCompleteTemplatePFile_Click);
			// 
			// label1
			// 
			this.label1.Location = new System.Drawing.Point(132, 128);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(48, 16);
			this.label1.TabIndex = 64;
			this.label1.Text = "part1";
			// 
			// label12
			// 
			this.label12.Location = new System.Drawing.Point(262, 128);
			this.label12.Name = "label12";
			this.label12.Size = new System.Drawing.Size(48, 16);
			this.label12.TabIndex = 65;
			this.label12.Text = "part2";
			// 
			// label13
			// 
			this.label13.Location = new System.Drawing.Point(8, 144);
			this.label13.Name = "label13";
			this.label13.Size = new System.Drawing.Size(118, 23);
			this.label13.TabIndex = 66;
			this.label13.Text = "Program code: 96-";
			this.label13.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// pictureBox1
			// 
			this.pictureBox1.Image = ((System.Drawing.Image)(resources.GetObject("pictureBox1.Image")));
			this.pictureBox1.Location = new System.Drawing.Point(984, 0);
			this.pictureBox1.Name = "pictureBox1";
			this.pictureBox1.Size = new System.Drawing.Size(24, 24);
			this.pictureBox1.TabIndex = 67;
			this.pictureBox1.TabStop = false;
			this.pictureBox1.Click += new System.EventHandler(this.pictureBox1_Click);
			// 
			// groupBox2
			// 
			this.groupBox2.Controls.Add(this.buttonUpload);
			this.groupBox2.Controls.Add(this.buttonStart);
			this.groupBox2.Location = new System.Drawing.Point(825, 416);
			this.groupBox2.Name = "groupBox2";
			this.groupBox2.Size = new System.Drawing.Size(167, 112);
			this.groupBox2.TabIndex = 68;
			this.groupBox2.TabStop = false;
			// 
			// buttonUndefine
			// 
			this.buttonUndefine.Enabled = false;
			this.buttonUndefine.Location = new System.Drawing.Point(896, 376);
			this.buttonUndefine.Name = "buttonUndefine";
			this.buttonUndefine.Size = new System.Drawing.Size(75, 25);
			this.buttonUndefine.TabIndex = 3;
			this.buttonUndefine.Text = "Undefine";
			this.buttonUndefine.Click += new System.EventHandler(this.buttonUndefine_Click);
			// 
			// controlsGroupBox
			// 
			this.controlsGroupBox.Location = new System.Drawing.Point(0, 0);
			this.controlsGroupBox.Name = "controlsGroupBox";
			this.controlsGroupBox.Size = new System.Drawing.Size(200, 100);
			this.controlsGroupBox.TabIndex = 0;
			this.controlsGroupBox.TabStop = false;
			// 
			// groupBoxPanel
			// 
			this.groupBoxPanel.Controls.Add(this.numericMultiply);
			this.groupBoxPanel.Controls.Add(this.labelU2);
			this.groupBoxPanel.Controls.Add(this.comboBoxProgramOption);
			this.groupBoxPanel.Controls.Add(this.label16);
			this.groupBoxPanel.Controls.Add(this.numericKvalue);
			this.groupBoxPanel.Controls.Add(this.numericT2lim);
			this.groupBoxPanel.Controls.Add(this.numericT2);
			this.groupBoxPanel.Controls.Add(this.numericI2);
			this.groupBoxPanel.Controls.Add(this.numericT1pause);
			this.groupBoxPanel.Controls.Add(this.numericT1max);
			this.groupBoxPanel.Controls.Add(this.numericT1);
			this.groupBoxPanel.Controls.Add(this.numericU1);
			this.groupBoxPanel.Controls.Add(this.textBoxSubstrateAmount);
			this.groupBoxPanel.Controls.Add(this.textBoxSubstrate);
			this.groupBoxPanel.Controls.Add(this.label15);
			this.groupBoxPanel.Controls.Add(this.labelInfoDifferentSettings);
			this.groupBoxPanel.Controls.Add(this.label1);
			this.groupBoxPanel.Controls.Add(this.label12);
			this.groupBoxPanel.Controls.Add(this.label13);
			this.groupBoxPanel.Controls.Add(this.comboBoxCTC);
			this.groupBoxPanel.Controls.Add(this.comboBoxPC1);
			this.groupBoxPanel.Controls.Add(this.comboBoxPC2);
			this.groupBoxPanel.Controls.Add(this.comboBoxSolution);
			this.groupBoxPanel.Controls.Add(this.label3);
			this.groupBoxPanel.Controls.Add(this.label4);
			this.groupBoxPanel.Controls.Add(this.labelSelectedWell);
			this.groupBoxPanel.Controls.Add(this.label6);
			this.groupBoxPanel.Controls.Add(this.label7);
			this.groupBoxPanel.Controls.Add(this.label8);
			this.groupBoxPanel.Controls.Add(this.label9);
			this.groupBoxPanel.Controls.Add(this.label10);
			this.groupBoxPanel.Controls.Add(this.label11);
			this.groupBoxPanel.Controls.Add(this.label14);
			this.groupBoxPanel.Controls.Add(this.labelU1);
			this.groupBoxPanel.Controls.Add(this.labelT1);
			this.groupBoxPanel.Controls.Add(this.labelT1max);
			this.groupBoxPanel.Controls.Add(this.labelT1pause);
			this.groupBoxPanel.Controls.Add(this.labelV);
			this.groupBoxPanel.Controls.Add(this.labelus2);
			this.groupBoxPanel.Controls.Add(this.labelus1);
			this.groupBoxPanel.Controls.Add(this.labelus3);
			this.groupBoxPanel.Controls.Add(this.labelI2);
			this.groupBoxPanel.Controls.Add(this.labelT2);
			this.groupBoxPanel.Controls.Add(this.labelT2lim);
			this.groupBoxPanel.Controls.Add(this.labelKval);
			this.groupBoxPanel.Controls.Add(this.labelA);
			this.groupBoxPanel.Controls.Add(this.labelms);
			this.groupBoxPanel.Controls.Add(this.labelms2);
			this.groupBoxPanel.Controls.Add(this.textBoxCellType);
			this.groupBoxPanel.Controls.Add(this.textBoxCellAmount);
			this.groupBoxPanel.Location = new System.Drawing.Point(8, 142);
			this.groupBoxPanel.Name = "groupBoxPanel";
			this.groupBoxPanel.Size = new System.Drawing.Size(552, 458);
			this.groupBoxPanel.TabIndex = 76;
			this.groupBoxPanel.TabStop = false;
			// 
			// numericMultiply
			// 
			this.numericMultiply.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(196)))), ((int)(((byte)(210)))), ((int)(((byte)(229)))));
			this.numericMultiply.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(196)))), ((int)(((byte)(210)))), ((int)(((byte)(229)))));
			this.numericMultiply.Location = new System.Drawing.Point(135, 68);
			this.numericMultiply.Name = "numericMultiply";
			this.numericMultiply.Size = new System.Drawing.Size(56, 20);
			this.numericMultiply.TabIndex = 0;
			this.numericMultiply.ValueChanged += new System.EventHandler(this.numericMultiply_ValueChanged);
			this.numericMultiply.Enter += new System.EventHandler(this.numericMultiply_Enter);
			this.numericMultiply.Leave += new System.EventHandler(this.numericMultiply_Leave);
			this.numericMultiply.Validating += new System.ComponentModel.CancelEventHandler(this.numericAny_Validating);
			// 
			// labelU2
			// 
			this.labelU2.Location = new System.Drawing.Point(480, 424);
			this.labelU2.Name = "labelU2";
			this.labelU2.Size = new System.Drawing.Size(24, 16);
			this.labelU2.TabIndex = 87;
			this.labelU2.Text = "V";
			// 
			// label16
			// 
			this.label16.Location = new System.Drawing.Point(390, 128);
			this.label16.Name = "label16";
			this.label16.Size = new System.Drawing.Size(100, 23);
			this.label16.TabIndex = 84;
			this.label16.Text = "Control Option";
			// 
			// numericU1
			// 
			this.numericU1.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(196)))), ((int)(((byte)(210)))), ((int)(((byte)(229)))));
			this.numericU1.ForeColor = System.Drawing.Color.Black;
			this.numericU1.Increment = new decimal(new int[] {
            5,
            0,
            0,
            0});
			this.numericU1.InterceptArrowKeys = false;
			this.numericU1.Location = new System.Drawing.Point(160, 328);
			this.numericU1.Maximum = new decimal(new int[] {
            1000,
            0,
            0,
            0});
			this.numericU1.Name = "numericU1";
			this.numericU1.Size = new System.Drawing.Size(64, 20);
			this.numericU1.TabIndex = 10;
			this.numericU1.ValueChanged += new System.EventHandler(this.numericPulse1Physical_ValueChanged);
			this.numericU1.Validating += new System.ComponentModel.CancelEventHandler(this.numericAny_Validating);
			// 
			// lblQuitCopy
			// 
			this.lblQuitCopy.Location = new System.Drawing.Point(592, 384);
			this.lblQuitCopy.Name = "lblQuitCopy";
			this.lblQuitCopy.Size = new System.Drawing.Size(184, 16);
			this.lblQuitCopy.TabIndex = 77;
			// 
			// cyterixCheckBox1
			// 
			this.cyterixCheckBox1.BackColor = System.Drawing.SystemColors.Control;
			this.cyterixCheckBox1.Location = new System.Drawing.Point(0, 0);
			this.cyterixCheckBox1.Name = "cyterixCheckBox1";
			this.cyterixCheckBox1.Size = new System.Drawing.Size(104, 24);
			this.cyterixCheckBox1.TabIndex = 0;
			this.cyterixCheckBox1.UseVisualStyleBackColor = false;
			// 
			// TabPageForm
			// 
			this.Controls.Add(this.lblQuitCopy);
			this.Controls.Add(this.groupBoxPanel);
			this.Controls.Add(this.pictureBox1);
			this.Controls.Add(this.buttonCompleteTemplatePFile);
			this.Controls.Add(this.buttonCreateParametFile);
			this.Controls.Add(this.documentDescription);
			this.Controls.Add(this.checkBoxValueTransfer);
			this.Controls.Add(this.buttonSoundSettings);
			this.Controls.Add(this.labelWellError);
			this.Controls.Add(this.groupBox2);
			this.Controls.Add(this.buttonUndefine);
			this.Controls.Add(this.buttonApply);
			this.Controls.Add(this.labelFileType);
			this.Name = "TabPageForm";
			this.Size = new System.Drawing.Size(1008, 650);
			this.Load += new System.EventHandler(this.TabPageForm_Load);
			this.Enter += new System.EventHandler(this.TabPageForm_Enter);
			((System.ComponentModel.ISupportInitialize)(this.numericKvalue)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.numericT2lim)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.numericT2)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.numericI2)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.numericT1pause)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.numericT1max)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.numericT1)).EndInit();
			this.documentDescription.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).EndInit();
			this.groupBox2.ResumeLayout(false);
			this.groupBoxPanel.ResumeLayout(false);
			this.groupBoxPanel.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.numericMultiply)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.numericU1)).EndInit();
			this.ResumeLayout(false);

		}
		
		/// <summary>
		/// Called only for non-developer files, at the end of CustomizeView. The pulse numerics are
		/// hidden there, so the four text boxes are widened to 250×70 and laid out in two rows:
		/// cell type and cell amount at y 256, substrate and substrate amount at y 356, each with
		/// its caption moved 20 pixels above.
		/// </summary>
		private void CustomInitialize()		
		{
			textBoxCellType.Width = 250;
			textBoxCellType.Height = 70;
			textBoxCellAmount.Location = new Point(280, 256);
			textBoxCellAmount.Width = 250;
			textBoxCellAmount.Height = 70;
			label10.Location = new Point(280, 232);

			textBoxSubstrate.Location = new Point(25, 356);
			textBoxSubstrate.Width = 250;
			textBoxSubstrate.Height = 70;

			label7.Location = new Point(25, 336);

			textBoxSubstrateAmount.Location = new Point(280, 356);
			textBoxSubstrateAmount.Width = 250;
			textBoxSubstrateAmount.Height = 70;

			label8.Location = new Point(280, 336);
		}
				
		/// <summary>
		/// Gives each pulse numeric its limits and step from PulseDefConst. It runs in
		/// CustomizeView before any value is loaded, because a NumericUpDown rejects a value
		/// outside Minimum..Maximum.
		/// </summary>
		private void SetCorrectRange()
		{		
			SetRange( numericI2 , PulseDefConst.I2MIN, PulseDefConst.I2MAX, PulseDefConst.I2_STEP );		
			SetRange( numericKvalue, PulseDefConst.KMIN, PulseDefConst.KMAX, PulseDefConst.K_STEP );
			SetRange( numericT1, PulseDefConst.T1MIN, PulseDefConst.T1MAX, PulseDefConst.T1_STEP );
			SetRange( numericT1max, PulseDefConst.T1MAXMIN, PulseDefConst.T1MAXMAX, PulseDefConst.T1MAX_STEP );
			SetRange( numericT1pause, PulseDefConst.T1PAUSEMIN, PulseDefConst.T1PAUSEMAX, PulseDefConst.T1PAUSE_STEP );
			SetRange( numericT2, PulseDefConst.T2MIN, PulseDefConst.T2MAX, PulseDefConst.T2_STEP );
			SetRange( numericT2lim, PulseDefConst.T2LIMMIN, PulseDefConst.T2LIMMAX, PulseDefConst.T2LIM_STEP );
			SetRange( numericU1, PulseDefConst.U1MIN, PulseDefConst.U1MAX, PulseDefConst.U1_STEP);
		}

		/// <summary>
		/// The limits are given as numbers of steps, so both are multiplied by step. For example,
		/// min 2, max 40 and step 0.5 give Increment 0.5, Minimum 1 and Maximum 20.
		/// </summary>
		private void SetRange(NumericUpDown numeric, int min, int max, float step)
		{
			numeric.Increment = (decimal)step ;		
			numeric.Maximum = (decimal)(max*step);
			numeric.Minimum = (decimal)(min*step);
		}

		/// <summary>
		/// Each well takes 25 pixels per column and per row plus a 50-pixel margin, and the grid's
		/// right edge sits 50 pixels left of x = 1024. For example, 12 columns and 8 rows give a
		/// 350×250 grid at x = 624, y = 120. Layout is suspended while the grid is added, and the
		/// selection delegate is hooked up last.
		/// </summary>
		private void addWellsControl()
		{
			this.SuspendLayout();
			wellsControl = new WellsControl(this);
			wellsControl.Size = new Size(25 * RALRIRA.Utils.Constants.columnsNumber + 50, 25 * RALRIRA.Utils.Constants.rowsNumber + 50);
			wellsControl.Location = new Point(1024 - (wellsControl.Width + 50), 120);
			this.Controls.Add(wellsControl);
			this.ResumeLayout(false);
			SetWellsControlDelegate(wellsControl);
		}
		
		/// <summary>
		/// Finishes setup from the file's state: button colours, file name, numeric ranges, the
		/// developer-only controls, the brushes, and the template buttons and caption.
		/// </summary>
		private void CustomizeView()			
		{
			buttonApply.BackColor = Utils.RALRIRAColors.buttonColor;
			buttonCompleteTemplatePFile.BackColor = Utils.RALRIRAColors.buttonColor;
			buttonStart.BackColor = Utils.RALRIRAColors.buttonColor;
			buttonUndefine.BackColor = Utils.RALRIRAColors.buttonColor;
			buttonUpload.BackColor = Utils.RALRIRAColors.buttonColor;
			buttonCreateParametFile.BackColor = Utils.RALRIRAColors.buttonColor;

			// devMode starts false and becomes true only in the developer branch. Below, it sets
			// the Visible flag of the volume field, the pulse numerics, their unit labels and the
			// value-transfer box.
			bool devMode = false;
			labelFileType.ForeColor =  RALRIRAColors.bgColorCyterixBlue;
			labelFile.Text = parameterFile.FileFullName;
			// Ranges are set before the developer branch changes DecimalPlaces and before any
			// wells are loaded into the numerics.
			SetCorrectRange();

			if(this.parameterFile.IsDeveloperMode())
			{				
				// In developer mode the value-transfer box mirrors the file's flag. The decimal
				// places come from PulseDefConst so that the numerics can show the step precision
				// set by SetCorrectRange. Every pulse numeric starts as AMBIGOUS until wells are
				// selected.
				checkBoxValueTransfer.Checked = ((DevParameterFile)parameterFile).valueTransfer;
				devMode = true;
				this.numericI2.DecimalPlaces = PulseDefConst.I2_decimalPlaces; 
				this.numericKvalue.DecimalPlaces = PulseDefConst.K_decimalPlaces;
				this.numericT1.DecimalPlaces = PulseDefConst.T1_decimalPlaces;
				this.numericT1max.DecimalPlaces = PulseDefConst.T1_decimalPlaces;
				this.numericT1pause.DecimalPlaces = PulseDefConst.T1PAUSE_decimalPlaces;
				this.numericT2.DecimalPlaces = PulseDefConst.T2_decimalPlaces;
				this.numericT2lim.DecimalPlaces = PulseDefConst.T2LIM_decimalPlaces;			   
				this.numericU1.DecimalPlaces = PulseDefConst.U1_decimalPlaces;

				this.numericU1.WellValueMode = UserControls.WellValueModes.AMBIGOUS;
				this.numericKvalue.WellValueMode = UserControls.WellValueModes.AMBIGOUS;
				this.numericT1.WellValueMode = UserControls.WellValueModes.AMBIGOUS;
				this.numericT1max.WellValueMode = UserControls.WellValueModes.AMBIGOUS;
				this.numericT1pause.WellValueMode = UserControls.WellValueModes.AMBIGOUS;
				this.numericT2.WellValueMode = UserControls.WellValueModes.AMBIGOUS;
				this.numericT2lim.WellValueMode = UserControls.WellValueModes.AMBIGOUS;
				this.numericI2.WellValueMode = UserControls.WellValueModes.AMBIGOUS;
			}
			
			label6.Visible = devMode;
			this.numericMultiply.Visible = devMode;
			label15.Visible = devMode;
			labelU1.Visible = devMode;
			labelT1.Visible = devMode;
			labelT1max.Visible = devMode;
			labelT1pause.Visible = devMode;
			numericU1.Visible = devMode;
			numericT1.Visible = devMode;
			numericT1max.Visible = devMode;
			numericT1pause.Visible = devMode;
			labelV.Visible = devMode;
			labelus1.Visible = devMode;
			labelus2.Visible = devMode;
			labelus3.Visible = devMode;
			labelI2.Visible = devMode;
			labelT2.Visible = devMode;
			labelT2lim.Visible = devMode;
			labelKval.Visible = devMode;
			numericI2.Visible = devMode;
			numericT2.Visible = devMode;
			numericT2lim.Visible = devMode;
			numericKvalue.Visible = devMode;
			labelA.Visible = devMode;
			labelms.Visible = devMode;
			labelms2.Visible = devMode;
			labelU2.Visible = devMode;
			checkBoxValueTransfer.Visible = devMode;

			// The highlight brush is a vertical gradient over a 5×5 rectangle. LinearGradientBrush
			// tiles by default, so the gradient repeats every 5 pixels down a highlighted item.
			this.brushCtcCyterix = new SolidBrush(Constants.ctcCyterixColor);
			this.brushCtcPublic = new SolidBrush(Constants.ctcPublicListColor);
			this.brushCtcPrivate = new  SolidBrush(Constants.ctcPrivateListColor);
			brushHighLight = new System.Drawing.Drawing2D.LinearGradientBrush(new System.Drawing.Rectangle(0,0,5,5)
					, System.Drawing.SystemColors.Highlight, System.Windows.Forms.ControlPaint.Light(System.Drawing.SystemColors.Highlight),
					System.Drawing.Drawing2D.LinearGradientMode.Vertical);

			// A template file hides upload and start. Complete template is shown only to developer
			// and superDeveloper profiles, and only while the template is incomplete. Create
			// parameter file is enabled only once the template is complete. The cast requires that
			// a template file is a ParameterFile.
			if( parameterFile.TemplateFile ) 
			{
				ParameterFile temp = (ParameterFile)parameterFile;
				buttonUpload.Visible = false;
				buttonStart.Visible = false;
				groupBox2.Visible = false;
				buttonCreateParametFile.Visible = true;
				buttonCompleteTemplatePFile.Visible = true;

				if( mainForm.LoggedIn.Profile != RALRIRA.Utils.Constants.Profile.developer &&  
					mainForm.LoggedIn.Profile != RALRIRA.Utils.Constants.Profile.superDeveloper)
				{
					buttonCompleteTemplatePFile.Visible = false;
					buttonCompleteTemplatePFile.Enabled = false;
				}

				
				if( temp.TemplateCompleted )
				{
					buttonCreateParametFile.Enabled = true;
					buttonCompleteTemplatePFile.Visible = false;
					buttonCompleteTemplatePFile.Enabled = false;
				}
				else
				{
					buttonCreateParametFile.Enabled = false;
					buttonCompleteTemplatePFile.Enabled = true;
				}
				
				labelFileType.Text = "Template Parameter file";
			}
			else
			{
				if(parameterFile.IsDeveloperMode())
					labelFileType.Text = "Developer parameter file";
				else
					labelFileType.Text = "Parameter file";
			}
			
			// Non-developer files get the wider two-row text layout in place of the hidden
			// numerics.
			if(!parameterFile.IsDeveloperMode())
			{
				this.CustomInitialize();
			}


		}
		
		/// <summary>
		/// Clears the Modified flag of every field that IsAppliedLastChange checks, so values
		/// loaded from wells are not counted as unapplied edits. The volume field is not part of
		/// this set.
		/// </summary>
		private void SetAllControlsNotModified()
		{	
			comboBoxPC1.Modified = false;
			comboBoxPC2.Modified = false;
			comboBoxCTC.Modified = false;
			comboBoxSolution.Modified = false;
			textBoxCellAmount.Modified = false;
			textBoxCellType.Modified = false;
			textBoxSubstrate.Modified = false;
			textBoxSubstrateAmount.Modified = false;
			comboBoxProgramOption.Modified = false;

			numericU1.Modified = false;
			numericT1.Modified = false;
			numericT1max.Modified = false;
			numericT1pause.Modified = false;

			numericT2.Modified = false;
			numericT2lim.Modified = false;
			numericI2.Modified = false;
			numericKvalue.Modified = false;
		}


		/// <summary>
		/// Loads the form from the wells control. With appliedSettings set, it only puts the fields
		/// into neutral states; ReceivedWellsControlEvent uses this when nothing is selected.
		/// Otherwise it reads the selection's values. If the wells control is not Defined, or a
		/// getter throws UndefinedValueException, it falls back to setDiffersValueSettings for a
		/// multiple selection or to SetDefaultSettings for a single undefined well. That fall-back
		/// returns before the Modified flags are cleared.
		/// </summary>
		private void SetWellsSettings(bool appliedSettings, bool multiselection, LabelWell selectedWell)
		{
			// The volume field is reset to 1 on every call, before either branch runs.
			numericMultiply.Value = 1;

			if(appliedSettings)
			{
				labelInfoDifferentSettings.Text = "";

				this.textBoxCellAmount.EditableState = UserControls.ControlStates.Editing;
				this.textBoxSubstrate.EditableState = UserControls.ControlStates.Editing;
				this.textBoxSubstrateAmount.EditableState = UserControls.ControlStates.Editing;
				this.textBoxCellType.EditableState = UserControls.ControlStates.Editing;
				
				// With nothing selected, every choice combo goes to AMBIGOUS, and in developer
				// mode every pulse numeric does too.
				this.comboBoxCTC.WellValueMode = UserControls.WellValueModes.AMBIGOUS;
				this.comboBoxPC1.WellValueMode = UserControls.WellValueModes.AMBIGOUS;
				this.comboBoxPC2.WellValueMode = UserControls.WellValueModes.AMBIGOUS;
				this.comboBoxProgramOption.WellValueMode = UserControls.WellValueModes.AMBIGOUS;
				this.comboBoxSolution.WellValueMode = UserControls.WellValueModes.AMBIGOUS;
				
				if(parameterFile.IsDeveloperMode())
				{					
					this.numericU1.WellValueMode = UserControls.WellValueModes.AMBIGOUS;
					this.numericT1.WellValueMode = UserControls.WellValueModes.AMBIGOUS;
					this.numericT1max.WellValueMode = UserControls.WellValueModes.AMBIGOUS;
					this.numericT1pause.WellValueMode = UserControls.WellValueModes.AMBIGOUS;

					this.numericI2.WellValueMode = UserControls.WellValueModes.AMBIGOUS;
					this.numericT2.WellValueMode = UserControls.WellValueModes.AMBIGOUS;
					this.numericT2lim.WellValueMode = UserControls.WellValueModes.AMBIGOUS;
					this.numericKvalue.WellValueMode = UserControls.WellValueModes.AMBIGOUS;
				}
			}
			else
			{
				// Start values used if a getter below is never reached: id -1, null strings, zero
				// numerics and both program-type flags false.
				int ctcId = -1;
				string cellTypeCode = null;
				string programCode1 = null;
				string programCode2 = null;
				string solution = null;
				string cellAmount = null;
				string substrate = null;
				string substrateAmount = null;
				string cellType = null;

				float u1 = 0f;
				float t1 = 0f;
				float t1max = 0f;
				float t1pause = 0f;
				float i2 = 0f;
				float k = 0f;
				float t2 = 0f;
				float t2lim = 0f;

				bool noProgramControl = false;
				bool noDNAControl = false;

				System.Console.Out.WriteLine("TEST SetWellsSettings: begin");

				// Selections are cleared first, so a code that is missing from the lists leaves
				// its combo empty instead of showing the previous well's choice.
				comboBoxCTC.SelectedIndex = -1;				
				comboBoxPC1.SelectedIndex = -1;
				comboBoxPC2.SelectedIndex = -1;
				comboBoxSolution.SelectedIndex = -1;

				labelInfoDifferentSettings.Text = "";

				System.Console.Out.WriteLine("TEST SetWellsSettings: now try");
				if( wellsControl.Defined )
				{
					try
					{
						System.Console.Out.WriteLine("TEST SetWellsSettings: getting ctc");
						cellTypeCode = wellsControl.CellTypeCode;
						System.Console.Out.WriteLine("TEST SetWellsSettings: getting noDNA");
						noDNAControl = (wellsControl.typeOfProgram == TypeOfProgram.no_DNA_control_program);				
						System.Console.Out.WriteLine("TEST SetWellsSettings: getting noProgram");
						noProgramControl = (wellsControl.typeOfProgram == TypeOfProgram.no_program_control);

						System.Console.Out.WriteLine("TEST SetWellsSettings: CellTypeCodeId");
						// CellTypeCodeId is read only when a code name exists, so an empty code
						// never queries the id.
						if( cellTypeCode != null && !cellTypeCode.Equals("") )
						{
							ctcId = wellsControl.CellTypeCodeId;
						}						
						System.Console.Out.WriteLine("TEST SetWellsSettings: getting pc1");
						programCode1 = wellsControl.ProgramCode1;
						programCode2 = wellsControl.ProgramCode2;
						solution = wellsControl.Solution;
						
						cellAmount = wellsControl.CellAmount;
						substrate = wellsControl.Substrate;
						substrateAmount = wellsControl.SubstrateAmount;
						cellType = wellsControl.CellType;
						
						System.Console.Out.WriteLine("TEST SetWellsSettings: before devMode");
						// The pulse values are read only for developer files, because only those
						// files show the numerics. I2 comes from a property, while the others come
						// through GetNumericValue.
						if(this.parameterFile.IsDeveloperMode())
						{
						   u1 = wellsControl.GetNumericValue( NumericItem.U1);
						   t1 = wellsControl.GetNumericValue( NumericItem.T1);
						   t1max = wellsControl.GetNumericValue( NumericItem.T1Max);
						   t1pause = wellsControl.GetNumericValue( NumericItem.T1Pause);

						   i2 = wellsControl.I2;
						   t2 = wellsControl.GetNumericValue( NumericItem.T2); 
						   t2lim = wellsControl.GetNumericValue( NumericItem.T2Lim);		
						   k = wellsControl.GetNumericValue(NumericItem.Kvalue);

						}						
					}
					catch(UndefinedValueException)
					{
						System.Console.Out.WriteLine("TEST SetWellsSettings: Exception - UndefinedValueException");
						// Values read before the exception are discarded, and the form falls back
						// to neutral or default content.
						if(multiselection)
						{
							setDiffersValueSettings();
						}
						else
						{
							if(selectedWell!=null)
							{
								// A single well gets default settings only when it is not yet
								// defined. A defined well in this path keeps whatever the fields
								// already held.
								if(!selectedWell.Defined)
								{
									labelSelectedWell.Text = "Selected";
									
									SetDefaultSettings();
								}
							}
						}
						// Both fall-back paths enable the fields and return before
						// SetAllControlsNotModified, so the Modified flags stay as they were.
						EnableAllSettings(true);
						return;				
					}
				}
				else
				{
					if(multiselection)
					{
						setDiffersValueSettings();
					}
					else
					{
						if(selectedWell!=null)
						{
							if(!selectedWell.Defined)
							{
								labelSelectedWell.Text = "Selected";
									
								SetDefaultSettings();
							}
						}
					}
					EnableAllSettings(true);
					return;				
				}
				
				System.Console.Out.WriteLine("TEST SetWellsSettings: set SetCellTypeCode");
				// Null or empty strings are skipped, which leaves the combo with the cleared
				// selection from above.
				if( cellTypeCode != null && !cellTypeCode.Equals("") )
					this.SetCellTypeCode(cellTypeCode, ctcId);
				
				System.Console.Out.WriteLine("TEST SetWellsSettings: set SetProgramCode1");
				if( programCode1 != null && !programCode1.Equals("") )
					this.SetProgramCode1(programCode1);
				
				System.Console.Out.WriteLine("TEST SetWellsSettings: set SetProgramCode2");
				if( programCode2 != null && !programCode2.Equals("") )
					this.SetProgramCode2(programCode2);
				
				System.Console.Out.WriteLine("TEST SetWellsSettings: set SetSolution");
				if( solution != null && !solution.Equals("") )
					this.SetSolution(solution);

				System.Console.Out.WriteLine("TEST SetWellsSettings: set ProgramOption");
				// Index 0 is Standard, 1 No Program Control and 2 No substrate Control, in the
				// order of the items added in InitializeComponent. Both flags come from the same
				// typeOfProgram value, so at most one of them changes the index.
				comboBoxProgramOption.WellValueMode = UserControls.WellValueModes.ASSIGNED;
				comboBoxProgramOption.SelectedIndex = 0;
				if( noDNAControl )
					comboBoxProgramOption.SelectedIndex = 2;
				if( noProgramControl )
					comboBoxProgramOption.SelectedIndex = 1;
				
				System.Console.Out.WriteLine("TEST SetWellsSettings: set textBoxes");
				textBoxCellAmount.Text = cellAmount;
				textBoxSubstrate.Text = substrate;
				textBoxSubstrateAmount.Text = substrateAmount;
				textBoxCellType.Text = cellType;
				
				if(parameterFile.IsDeveloperMode())
				{
					// A NumericUpDown throws ArgumentOutOfRangeException for a value outside its
					// range, so the stored well values must fit the ranges set by SetCorrectRange.
					numericU1.Value = (decimal)u1;
					numericT1.Value = (decimal)t1;
					numericT1max.Value = (decimal)t1max;
					numericT1pause.Value = (decimal)t1pause;
				
					numericI2.Value = (decimal)i2;
					numericT2.Value = (decimal)t2;
					numericT2lim.Value = (decimal)t2lim;
					numericKvalue.Value = (decimal)k;
				}
				
				System.Console.Out.WriteLine("TEST SetWellsSettings: EnableAllSettings(true)");
				EnableAllSettings(true);
				
				System.Console.Out.WriteLine("TEST SetWellsSettings:SetAllControlsNotModified");
				// Loading is not an edit, so the flags are cleared after all values are in.
				SetAllControlsNotModified();
			}
		}

		/// <summary>
		/// Single-well form of the load path: it reads everything from the wells control first. On
		/// UndefinedValueException it only enables the fields and returns, leaving their contents
		/// as they were. Otherwise it applies SetDefaultSettings before copying the read values, so
		/// any field whose value is empty ends up showing the default.
		/// </summary>
		private void SetOneWellSettings(LabelWell selectedWell)
		{
			string programCode1 = null, programCode2 = null, solution = null, cellType = null;
			float u1 = 0f, t1 = 0f, t1max = 0f, t1pause = 0f,  i2 = 0f, k = 0f, t2 = 0f, t2lim = 0f;
			bool noDNAControl = false, noProgramControl = false;
			string ctcName = null;
			int ctcId = -1;
			string substrate = null, substrateAmount = null, cellAmount = null;

			comboBoxCTC.SelectedIndex = -1;				
			comboBoxPC1.SelectedIndex = -1;
			comboBoxPC2.SelectedIndex = -1;
			comboBoxSolution.SelectedIndex = -1;
			labelInfoDifferentSettings.Text = "";
			
			try
			{		
				ctcName = wellsControl.CellTypeCode;
				noDNAControl = (wellsControl.typeOfProgram  ==  TypeOfProgram.no_DNA_control_program);				
				noProgramControl = (wellsControl.typeOfProgram  ==  TypeOfProgram.no_program_control);				
				if( ctcName!=null && !ctcName.Equals("") )
				{
					ctcId = wellsControl.CellTypeCodeId;
				}

				programCode1 = wellsControl.ProgramCode1;
				programCode2 = wellsControl.ProgramCode2;
				solution = wellsControl.Solution;				
				cellAmount = wellsControl.CellAmount;
				substrate = wellsControl.Substrate;
				substrateAmount = wellsControl.SubstrateAmount;
				cellType = wellsControl.CellType;

				if(parameterFile.IsDeveloperMode())
				{
					u1 = wellsControl.GetNumericValue( NumericItem.U1);
					t1 = wellsControl.GetNumericValue( NumericItem.T1);
					t1max = wellsControl.GetNumericValue( NumericItem.T1Max);
					t1pause = wellsControl.GetNumericValue( NumericItem.T1Pause);

					i2 = wellsControl.I2;
					t2 = wellsControl.GetNumericValue( NumericItem.T2); 
					t2lim = wellsControl.GetNumericValue( NumericItem.T2Lim);					
					k = wellsControl.GetNumericValue(NumericItem.Kvalue);				
				}

			}
			catch(UndefinedValueException)
			{				
				EnableAllSettings(true);
				return;								
			}

			// The defaults are applied before the read values, so the read values overwrite them
			// wherever they are present.
			SetDefaultSettings();

			if( ctcName!=null && !ctcName.Equals("") )
				this.SetCellTypeCode(ctcName, ctcId);
			if( programCode1 !=null && !programCode1.Equals("") )
				this.SetProgramCode1(programCode1);
			if( programCode2 !=null && !programCode2.Equals(""))
				this.SetProgramCode2(programCode2);			
			if( solution !=null && ! solution.Equals(""))
				this.SetSolution(solution);
			
			// Here the two flags are tested with else-if, so noDNAControl takes index 2 and
			// noProgramControl index 1, with Standard otherwise.
			comboBoxProgramOption.SelectedIndex = 0;
			if( noDNAControl )
				comboBoxProgramOption.SelectedIndex = 2 ;
			else if( noProgramControl )
				comboBoxProgramOption.SelectedIndex = 1 ;

			textBoxCellAmount.Text = cellAmount;
			textBoxSubstrate.Text = substrate;
			textBoxSubstrateAmount.Text = substrateAmount;
			textBoxCellType.Text = cellType;

			if(parameterFile.IsDeveloperMode())
			{
				numericU1.Value = (decimal)u1;
				numericT1.Value = (decimal)t1;
				numericT1max.Value = (decimal)t1max;
				numericT1pause.Value = (decimal)t1pause;
				
				numericI2.Value = (decimal)i2;
				numericT2.Value = (decimal)t2;
				numericT2lim.Value = (decimal)t2lim;
				numericKvalue.Value = (decimal)k;
			}
			
			EnableAllSettings(true);
		}
		
		/// <summary>
		/// The guard returns only when enable is true and the file is not editable. Disabling
		/// always goes through, and enabling works only for editable files. The choice combos use
		/// ReadOnly, the text boxes use both Enabled and EditableState, and the pulse numerics are
		/// set only in developer mode.
		/// </summary>
		private void EnableAllSettings(bool enable)
		{
			if( !(parameterFile.Editable || !enable) )
				return;

			textBoxCellAmount.Enabled = enable;
			textBoxSubstrate.Enabled = enable;
			textBoxSubstrateAmount.Enabled = enable;
			textBoxCellType.Enabled = enable;

			this.comboBoxCTC.ReadOnly = !enable;
			this.comboBoxPC1.ReadOnly = !enable;
			this.comboBoxPC2.ReadOnly = !enable;
			this.comboBoxSolution.ReadOnly = !enable;
			
			if( !enable )
			{
				this.textBoxSubstrateAmount.EditableState = UserControls.ControlStates.Read_Only;
				this.textBoxCellAmount.EditableState = UserControls.ControlStates.Read_Only;
				this.textBoxCellType.EditableState = UserControls.ControlStates.Read_Only;
				this.textBoxSubstrate.EditableState = UserControls.ControlStates.Read_Only;
			}
			else
			{
				this.textBoxSubstrateAmount.EditableState = UserControls.ControlStates.Read_Write;
				this.textBoxCellAmount.EditableState = UserControls.ControlStates.Read_Write;
				this.textBoxCellType.EditableState = UserControls.ControlStates.Read_Write;
				this.textBoxSubstrate.EditableState = UserControls.ControlStates.Read_Write;
			}

			this.comboBoxProgramOption.ReadOnly = !enable;
			
			if(parameterFile.IsDeveloperMode())
			{
				this.numericU1.ReadOnlyCyterix = !enable;
				this.numericT1.ReadOnlyCyterix = !enable;
				this.numericT1max.ReadOnlyCyterix = !enable;
				this.numericT1pause.ReadOnlyCyterix = !enable;

				this.numericI2.ReadOnlyCyterix = !enable;
				this.numericT2.ReadOnlyCyterix = !enable;
				this.numericT2lim.ReadOnlyCyterix = !enable;
				this.numericKvalue.ReadOnlyCyterix = !enable;
			}
		}

		/// <summary>
		/// Selects the cell-type code whose display text and CtcId both match, so codes that share
		/// a name are told apart by id. When nothing matches, the previous selection and mode are
		/// left untouched.
		/// </summary>
		private void SetCellTypeCode(string cellTypeCodeName, int cellTypeCodeId)
		{
			IEnumerator en = comboBoxCTC.Items.GetEnumerator();
			
			while(en.MoveNext())
			{
				CellTypeCodeInterface ctc = (CellTypeCodeInterface)en.Current;
				if(cellTypeCodeName.Equals(ctc.ToString()) && ctc.CtcId == cellTypeCodeId )
				{
					comboBoxCTC.SelectedItem = en.Current;
					comboBoxCTC.WellValueMode = UserControls.WellValueModes.ASSIGNED;
					return;
				}
			}
		}
		
		//compare pulse1 name, pulse2 name and solution
		private void SetCellTypeCode()
		{
			// Derives the cell-type code from the other three choices. If program code 1, program
			// code 2 or the solution is empty, the code is cleared and set UNASSIGNED. Otherwise
			// the first code with the same two pulse names and solution number is selected, and no
			// match clears it as well. A selected item of another type raises
			// InvalidCastException, which ends the method with the combo unchanged.
			IEnumerator en = comboBoxCTC.Items.GetEnumerator();
			
			try
			{
				Pulse1 p1 = (Pulse1)comboBoxPC1.SelectedItem;
				Pulse2 p2 = (Pulse2)comboBoxPC2.SelectedItem;
							
				Solution sol = (Solution)comboBoxSolution.SelectedItem;
				if(p1 == null || p2 == null || sol == null )
				{
					comboBoxCTC.SelectedIndex = -1;
					comboBoxCTC.WellValueMode = UserControls.WellValueModes.UNASSIGNED;					
					return;				
				}				
				int solutionId = sol.number;
				
				while(en.MoveNext())
				{
					CellTypeCodeInterface ctc = (CellTypeCodeInterface)en.Current;

					if( ctc.Program1Pulse.Equals(p1.name) && ctc.Program2Pulse.Equals(p2.name) 
					    && ctc.SolutionId == solutionId)
					{			       		
					    comboBoxCTC.SelectedItem = ctc;
						comboBoxCTC.WellValueMode = UserControls.WellValueModes.ASSIGNED;
						return;
					}
				}

				comboBoxCTC.WellValueMode = UserControls.WellValueModes.UNASSIGNED;
				comboBoxCTC.SelectedIndex = -1;
			}
			catch(System.InvalidCastException)
			{
			}
		}
		
		/// <summary>
		/// Matches by display text and stops at the first hit. A name not in the list leaves the
		/// selection and mode as they were.
		/// </summary>
		private void SetSolution(string solutionName)
		{
			IEnumerator en = comboBoxSolution.Items.GetEnumerator();
			
			while(en.MoveNext())
			{
				if(solutionName.Equals(en.Current.ToString()) )
				{
					comboBoxSolution.SelectedItem = en.Current;
					comboBoxSolution.WellValueMode = UserControls.WellValueModes.ASSIGNED;
					return;
				}
			}
		}
		
		/// <summary>
		/// Matches by solution number. comboBoxCTC_SelectedIndexChanged uses it with the chosen
		/// code's SolutionId.
		/// </summary>
		private void SetSolution(int solutionId)
		{
			IEnumerator en = comboBoxSolution.Items.GetEnumerator();
			
			while(en.MoveNext())
			{
				Solution sol = (Solution) en.Current;
				if(solutionId == sol.number )
				{
					comboBoxSolution.SelectedItem = en.Current;
					comboBoxSolution.WellValueMode = UserControls.WellValueModes.ASSIGNED;
					return;
				}
			}
		}

		/// <summary>
		/// Matches by display text. Without a hit, the previous selection and mode stay.
		/// </summary>
		private void SetProgramCode1(string programCode1Name)
		{
			Pulse1 pc;
			IEnumerator en = comboBoxPC1.Items.GetEnumerator();			
			while(en.MoveNext())
			{				
				if(programCode1Name.Equals(en.Current.ToString()) )
				{
					pc = (Pulse1)en.Current;				
					comboBoxPC1.SelectedItem = en.Current;
					comboBoxPC1.WellValueMode = UserControls.WellValueModes.ASSIGNED;
					return;
				}
			}
		}
		
		/// <summary>
		/// Finds the first program code 1 whose four stored values equal the given ones under exact
		/// float comparison. The callers cast the numerics' decimals to float, so a numeric showing
		/// 2.5 matches a stored 2.5f. Without a match the mode becomes UNASSIGNED, but the selected
		/// item is left in place.
		/// </summary>
		public void setProgramCode1(float U1, float T1, float T1max, float T1pause)
		{
			IEnumerator en = comboBoxPC1.Items.GetEnumerator();
			Pulse1 pc;
			Pulse2 p = (Pulse2)comboBoxPC2.SelectedItem;
			
			string p2 = "";
			if(p!=null)
				p2 = p.name;

			while(en.MoveNext())
			{
				pc = (Pulse1)en.Current;
				if(pc.u1 == U1 && pc.t1 == T1 
					&& pc.t1max == T1max && pc.t1pause == T1pause )
				{
					comboBoxPC1.SelectedItem = en.Current;
					comboBoxPC1.WellValueMode = UserControls.WellValueModes.ASSIGNED;
					return;
				}
			}
			comboBoxPC1.WellValueMode = UserControls.WellValueModes.UNASSIGNED;						
		}

		/// <summary>
		/// True when any non-customized cell-type code uses this pulse-1 name with this volume,
		/// whatever its pulse 2 is.
		/// </summary>
		private bool ExistsCyterixCtc(string pulse1Name, int volume)
		{
			IEnumerator en = this.comboBoxCTC.Items.GetEnumerator();
			
			while(en.MoveNext())
			{
				CellTypeCodeInterface ctc = (CellTypeCodeInterface)en.Current;
				if(!ctc.IsCustomCtc() && 
					ctc.Program1Pulse == pulse1Name && 					
					ctc.Volume == volume )
					return true;
			}
			return false;
		}

		/// <summary>
		/// Same search with the pulse-2 name added. Returns the first match cast to CellTypeCode,
		/// or null.
		/// </summary>
		private CellTypeCode GetCyterixCtc(string pulse1Name, string pulse2Name, int volume)
		{
			IEnumerator en = this.comboBoxCTC.Items.GetEnumerator();
			
			while(en.MoveNext())
			{
				CellTypeCodeInterface ctc = (CellTypeCodeInterface)en.Current;
				if(!ctc.IsCustomCtc() && 
					ctc.Program1Pulse == pulse1Name && 
					ctc.Program2Pulse == pulse2Name &&
					ctc.Volume == volume )
					return (CellTypeCode)ctc;
			}
			return null;
		}
		
		/// <summary>
		/// Matches by display text. comboBoxCTC_SelectedIndexChanged and the re-read in
		/// setControlsStateOnForm call it with a well's or a code's stored name.
		/// </summary>
		private void SetProgramCode2(string programCode2Name)
		{
			IEnumerator en = comboBoxPC2.Items.GetEnumerator();
			
			while(en.MoveNext())
			{
				if(programCode2Name.Equals(en.Current.ToString()) )
				{
					object pc = en.Current;
					comboBoxPC2.SelectedItem = pc;
					comboBoxPC2.WellValueMode = UserControls.WellValueModes.ASSIGNED;
					return;
				}
			}
		}
		
		/// <summary>
		/// Pulse-2 version of setProgramCode1, compared on four values with exact float equality.
		/// The pulse-2 handler calls it after a pulse-2 or volume change, and ApplyChange calls it
		/// after the volume is applied.
		/// </summary>
		public void setProgramCode2(float I2, float T2, float T2lim, float Kvalue)
		{
			IEnumerator en = comboBoxPC2.Items.GetEnumerator();					
			while(en.MoveNext())
			{				
				Pulse2 pc = (Pulse2)en.Current;
				if(pc.i2 == I2 && pc.t2 == T2 && 
					pc.t2lim == T2lim && pc.k == Kvalue)
				{
					comboBoxPC2.SelectedItem = en.Current;
					comboBoxPC2.WellValueMode = UserControls.WellValueModes.ASSIGNED;
					return;
				}
			}			
			comboBoxPC2.WellValueMode = UserControls.WellValueModes.UNASSIGNED;						
		}
		
		private bool verifyInputFields()
		{
			return true;
		}


		/// <summary>
		/// buttonCopy_Click calls this with true and ApplyChange with false. In developer mode the
		/// volume field's mode follows: AMBIGOUS while read-only, ASSIGNED otherwise.
		/// </summary>
		private void SetAllControlsReadOnly( bool setReadOnly )
		{				
			textBoxCellAmount.ReadOnly = setReadOnly;
			textBoxCellType.ReadOnly = setReadOnly;
			textBoxSubstrate.ReadOnly = setReadOnly;
			textBoxSubstrateAmount.ReadOnly = setReadOnly;
			
			if(parameterFile.IsDeveloperMode())
			{
				if(setReadOnly)
					this.numericMultiply.WellValueMode = UserControls.WellValueModes.AMBIGOUS;
				else
					this.numericMultiply.WellValueMode = UserControls.WellValueModes.ASSIGNED;

				this.numericU1.ReadOnlyCyterix = setReadOnly;
				this.numericT1.ReadOnlyCyterix = setReadOnly;
				this.numericT1max.ReadOnlyCyterix = setReadOnly;
				this.numericT1pause.ReadOnlyCyterix = setReadOnly;
				
				this.numericI2.ReadOnlyCyterix = setReadOnly;
				this.numericT2.ReadOnlyCyterix = setReadOnly;
				this.numericT2lim.ReadOnlyCyterix = setReadOnly;
				this.numericKvalue.ReadOnlyCyterix = setReadOnly;
			}
		}

		/// <summary>
		/// Marks the file changed and asks the main form to show it as modified.
		/// </summary>
		public void ParameterFileModified()
		{
			parameterFile.Modified = true;
			mainForm.ShowAsModified();
		}
		
		/// <summary>
		/// Writes the form into the wells control field by field, passing each control's Modified
		/// flag along with its value. It ends by re-reading the selection through
		/// compareSelectedWells and setControlsStateOnForm, so the form then shows what was stored.
		/// </summary>
		public void ApplyChange()
		{						
			//define well and set all def atributes
			if( ! verifyInputFields() )
			{
				Functions.ShowError("Please define all required fields!!", this); 
				return;			
			}

			parameterFile.Modified = true;
			SetAllControlsReadOnly(false);
			
			wellsControl.StoreWasDefined();
			wellsControl.Defined = true;
			wellsControl.RemoveError();

			// A customized code carries its own CtcId. Any other code is stored with id -1, and no
			// code at all is stored as id -1 with an empty name.
			if( comboBoxCTC.SelectedIndex != -1 )
			{			
				CellTypeCodeInterface ctc = (CellTypeCodeInterface)this.comboBoxCTC.SelectedItem;	
			
				wellsControl.SetCellTypeCode(ctc.ToString(),comboBoxCTC.Modified);
						
				if(ctc.IsCustomCtc())
				{					
					wellsControl.SetCellTypeCodeId(ctc.CtcId, comboBoxCTC.Modified);
				}
				else
					wellsControl.SetCellTypeCodeId(-1, comboBoxCTC.Modified);
			}
			else
			{
				wellsControl.SetCellTypeCodeId(-1, comboBoxCTC.Modified);
				wellsControl.SetCellTypeCode("", comboBoxCTC.Modified);
			}

			// An empty program code is written as an empty string, not as null.
			Pulse1 pulse1 = (Pulse1)this.comboBoxPC1.SelectedItem;
			if( pulse1 == null )
			{
				wellsControl.SetProgramCode1("",comboBoxPC1.Modified);			
			}
			else
				wellsControl.SetProgramCode1(pulse1.name, comboBoxPC1.Modified);
			
			Pulse2 pulse2 = (Pulse2)this.comboBoxPC2.SelectedItem;
			if( pulse2 == null )
			{				
				 wellsControl.SetProgramCode2("",comboBoxPC2.Modified);			
			}
			else
				wellsControl.SetProgramCode2(pulse2.name, comboBoxPC2.Modified);			

			// The option's index is the program type passed on, and -1 is passed when nothing is
			// selected.
			if(this.comboBoxProgramOption.SelectedIndex!=-1)
				wellsControl.SetProgramType(this.comboBoxProgramOption.SelectedIndex, comboBoxProgramOption.Modified);
			else
				wellsControl.SetProgramType(-1, comboBoxProgramOption.Modified);

			int sol = this.comboBoxSolution.SelectedIndex;
			if(sol == -1 )
				wellsControl.SetSolution("", comboBoxSolution.Modified );
			else
				wellsControl.SetSolution(this.comboBoxSolution.SelectedItem.ToString(), comboBoxSolution.Modified);
									
			// For each pulse numeric, ASSIGNED means the shown value is written. Any other mode,
			// such as a value that differs across wells or was never set, writes the first listed
			// pulse's value instead.
			if( parameterFile.IsDeveloperMode() )
			{
				if( numericI2.WellValueMode == UserControls.WellValueModes.ASSIGNED )
					wellsControl.SetNumericI2((float)numericI2.Value, numericI2.Modified);
				else
					wellsControl.SetNumericI2(GetFirstPulse2().i2, numericI2.Modified);

				if( numericKvalue.WellValueMode == UserControls.WellValueModes.ASSIGNED )
					wellsControl.SetNumericKValue((float)numericKvalue.Value, numericKvalue.Modified);
				else
					wellsControl.SetNumericKValue(GetFirstPulse2().k, numericKvalue.Modified);

				if( numericT1.WellValueMode == UserControls.WellValueModes.ASSIGNED )
					wellsControl.SetNumericT1((float)numericT1.Value, numericT1.Modified);
				else
					wellsControl.SetNumericT1(GetFirstPulse1().t1, numericT1.Modified);

				if( numericT1max.WellValueMode == UserControls.WellValueModes.ASSIGNED )
					wellsControl.SetNumericT1Max((float)numericT1max.Value, numericT1max.Modified);
				else
					wellsControl.SetNumericT1Max(GetFirstPulse1().t1max, numericT1max.Modified);

				if( numericT1pause.WellValueMode == UserControls.WellValueModes.ASSIGNED )
					wellsControl.SetNumericT1Pause((float)numericT1pause.Value, numericT1pause.Modified);
				else
					wellsControl.SetNumericT1Pause(GetFirstPulse1().t1pause, numericT1pause.Modified);

				if( numericT2.WellValueMode == UserControls.WellValueModes.ASSIGNED )
					wellsControl.SetNumericT2((float)numericT2.Value, numericT2.Modified);
				else
					wellsControl.SetNumericT2(GetFirstPulse2().t2, numericT2.Modified);

				if( numericT2lim.WellValueMode == UserControls.WellValueModes.ASSIGNED )
					wellsControl.SetNumericT2Lim((float)numericT2lim.Value, numericT2lim.Modified);
				else
					wellsControl.SetNumericT2Lim(GetFirstPulse2().t2lim, numericT2lim.Modified);

				if( numericU1.WellValueMode == UserControls.WellValueModes.ASSIGNED )
					wellsControl.SetNumericU1((float)numericU1.Value, numericU1.Modified);
				else
					wellsControl.SetNumericU1(GetFirstPulse1().u1, numericU1.Modified);

				// The volume is applied first: T2 is scaled and the volume is stored. With a chosen
				// program code 2, T2 and the volume shown are the code's own, so T2 is scaled only
				// without one. Program code 2 and the cell-type code are then matched again against
				// the updated numerics and written to each selected well.
				if(this.numericMultiply.Enabled)
				{
					if(comboBoxPC2.Text.Equals(""))
						wellsControl.MultiplyT2((float)numericMultiply.Value, true);
					
					wellsControl.SetNumericVolume((float)numericMultiply.Value, true );

					this.setProgramCode2((float)this.numericI2.Value, (float)this.numericT2.Value,
						(float)this.numericT2lim.Value, (float)this.numericKvalue.Value);
					
					this.SetCellTypeCode();
					
					// Each selected well then gets the matched program code 2 and cell-type code
					// texts, but only if program code 2 matched. With an empty code 2, the wells
					// keep the codes they had.
					foreach(LabelWell well in wellsControl.selectedWells)
					{
						if(!comboBoxPC2.Text.Equals(""))
							well.ProgramCode2 = comboBoxPC2.Text;

						if(!comboBoxPC2.Text.Equals(""))
							well.CellTypeCode = comboBoxCTC.Text;						
					}
				}
			}

				// The text fields also pass OneValue, which setControlsStateOnForm sets to false
				// when the wells differ in that field.
				wellsControl.SetCellAmount(textBoxCellAmount.Text, textBoxCellAmount.Modified, this.textBoxCellAmount.OneValue);
				
				wellsControl.SetSubstrate(textBoxSubstrate.Text, textBoxSubstrate.Modified, this.textBoxSubstrate.OneValue);
				
				wellsControl.SetSubstrateAmount(textBoxSubstrateAmount.Text, textBoxSubstrateAmount.Modified, this.textBoxSubstrateAmount.OneValue);
				
				wellsControl.SetCellType(textBoxCellType.Text, textBoxCellType.Modified, this.textBoxCellType.OneValue);
			
			wellsControl.Refresh();
			// The re-read below needs at least one selected well, because setControlsStateOnForm
			// throws otherwise.
			copySettings = false;
			ArrayList buf = compareSelectedWells();
			setControlsStateOnForm(buf);	
		}


		/// <summary>
		/// Clears the key-press flags once a change has been handled, so the next value set by code
		/// is not taken for a user edit.
		/// </summary>
		private void setNumericsNotModifiedByKeyPress()
		{
			numericI2.ModifiedByKeyPress = false;
			numericKvalue.ModifiedByKeyPress = false;
			numericT1.ModifiedByKeyPress = false;
			numericT1max.ModifiedByKeyPress = false;
			numericT1pause.ModifiedByKeyPress = false;
			numericT2.ModifiedByKeyPress = false;
			numericT2lim.ModifiedByKeyPress = false;
			numericU1.ModifiedByKeyPress = false;
		}

		/// <summary>
		/// Shared ValueChanged handler for the four pulse-1 numerics. Only a user edit, recognised
		/// by focus on one of them or a key-press flag, re-matches program code 1 and the cell-type
		/// code. Values loaded by code go through the step check only.
		/// </summary>
		private void numericPulse1Physical_ValueChanged(object sender, EventArgs e)
		{		
			//We don't want it to work When Data is loaded from Settings
			bool myStoreOnReadSettings = false;

			if(IsAnyPc1NumericFocused() || IsAnyPc1NumericModifiedByKeyPress())
				myStoreOnReadSettings = true;

			NumericUpDown numeric = (NumericUpDown)sender;
			
			string name="";
			if(numeric.Equals(numericU1))
				name = "U1";
			else
				if(numeric.Equals(numericT1))
				name = "T1";
			else 
				if(numeric.Equals(numericT1max))
				name = "T1max";
			else 
				if(numeric.Equals(numericT1pause))
				name = "T1pause";

			// Step check: the value must be a whole multiple of Increment. With Increment 5 and
			// value 12, 12 % 5 = 2, so an error is shown. For a user edit on a focusable field,
			// the value then drops to 12 - 2 = 10 and focus returns to the field. Setting Value
			// raises this handler again, and 10 passes.
			if( (numeric.Value % numeric.Increment) != 0 )
			{
				string err = "Incorrect value! Value of " + name + " must be multiplicity of " + 
					numeric.Increment + ".";				
				Utils.Functions.ShowError(err, this );
				
				if(myStoreOnReadSettings )
				{
					if(numeric.CanFocus)
					{
						numeric.Value = (numeric.Value - (numeric.Value % numeric.Increment)  );
						numeric.Focus();
					}
				}
			}

			if(myStoreOnReadSettings)
			{
				// The old index and mode are saved so that Modified is raised only when the
				// matching actually changed program code 1 or the cell-type code.
				int p1 = comboBoxPC1.SelectedIndex;
				UserControls.WellValueModes p1mode = comboBoxPC1.WellValueMode;

				int ctc = comboBoxCTC.SelectedIndex;
				UserControls.WellValueModes ctcMode = comboBoxCTC.WellValueMode;

				// Program code 1 can be matched only when all four pulse-1 numerics are ASSIGNED.
				// If any of them shows a differing or unset value, the code becomes UNASSIGNED.
				if(this.numericU1.WellValueMode != UserControls.WellValueModes.ASSIGNED
					||	this.numericT1.WellValueMode != UserControls.WellValueModes.ASSIGNED
					|| this.numericT1max.WellValueMode != UserControls.WellValueModes.ASSIGNED
					|| this.numericT1pause.WellValueMode != UserControls.WellValueModes.ASSIGNED)
				{
					comboBoxPC1.WellValueMode = UserControls.WellValueModes.UNASSIGNED;
				}
				else
					this.setProgramCode1((float)this.numericU1.Value, (float)this.numericT1.Value,
					(float)this.numericT1max.Value, (float)this.numericT1pause.Value);							

				// The cell-type code depends on program code 1, so it is matched again right
				// after.
				this.SetCellTypeCode();

				if( comboBoxPC1.SelectedIndex != p1 || comboBoxPC1.WellValueMode != p1mode )
					comboBoxPC1.Modified = true;

				if( comboBoxCTC.SelectedIndex != ctc || comboBoxCTC.WellValueMode != ctcMode )
					comboBoxCTC.Modified = true;

				// reset
				setNumericsNotModifiedByKeyPress();
			}
		}
		
		/// <summary>
		/// Pulse-2 counterpart, also reached from numericMultiply_ValueChanged. Unlike the pulse-1
		/// handler, it rounds an off-step value down whenever the field can take focus, not only
		/// after a user edit. The volume field counts as a pulse-2 field for the focus test but not
		/// for the key-press test, and it gets an empty name in the error text.
		/// </summary>
		private void numericPulse2Physical_ValueChanged(object sender, EventArgs e)
		{			
			bool myStoreOnReadSettings = false;

			if(IsAnyPc2NumericFocused() || IsAnyPc2NumericModifiedByKeyPress())
				myStoreOnReadSettings = true;

			NumericUpDown numeric = (NumericUpDown)sender;

			string name="";
			if(numeric.Equals(this.numericI2))
				name = "I2";
			else if(numeric.Equals(this.numericT2))
				name = "T2";
			else if(numeric.Equals(this.numericT2lim))
				name = "T2lim";
			else if(numeric.Equals(this.numericKvalue))
				name = "U2";

			if( (numeric.Value % numeric.Increment) != 0 )
			{
				string err = "Incorrect value! Value of " + name + " must be multiplicity of " + 
					numeric.Increment + ".";				
				Utils.Functions.ShowError(err, this );
				if( numeric.CanFocus )
				{					
					numeric.Value = (numeric.Value - (numeric.Value % numeric.Increment)  );
					numeric.Focus();
				}
			}
			
			if( myStoreOnReadSettings || IsAnyPc2NumericFocused() )
			{
				// The old index and mode of both combos are saved, so Modified is raised only when
				// matching changed something.
				int p2 = comboBoxPC2.SelectedIndex;
				int ctc = comboBoxCTC.SelectedIndex;

				UserControls.WellValueModes p2mode = comboBoxPC2.WellValueMode;				
				UserControls.WellValueModes ctcMode = comboBoxCTC.WellValueMode;
								
				// Program code 2 is matched only when all four pulse-2 numerics are ASSIGNED;
				// otherwise it is set UNASSIGNED.
				if(this.numericI2.WellValueMode != UserControls.WellValueModes.ASSIGNED
					||	this.numericT2.WellValueMode != UserControls.WellValueModes.ASSIGNED
					|| this.numericT2lim.WellValueMode != UserControls.WellValueModes.ASSIGNED
					|| this.numericKvalue.WellValueMode != UserControls.WellValueModes.ASSIGNED )
				{
					comboBoxPC2.WellValueMode = UserControls.WellValueModes.UNASSIGNED;
				}
				else
					this.setProgramCode2((float)this.numericI2.Value, (float)this.numericT2.Value,
						(float)this.numericT2lim.Value, (float)this.numericKvalue.Value);

				this.SetCellTypeCode();

				if( comboBoxPC2.SelectedIndex != p2 || comboBoxPC2.WellValueMode != p2mode )
					comboBoxPC2.Modified = true;

				if( comboBoxCTC.SelectedIndex != ctc || comboBoxCTC.WellValueMode != ctcMode)
					comboBoxCTC.Modified = true;

				// After a change to I2 or T2, the volume limits are recomputed, because both
				// limits are derived from the current I2 and T2 values. A change of the volume
				// itself keeps the user's volume.
				if( !numeric.Equals(this.numericMultiply) )
					SetNumericMultiplyValues();

				// reset
				setNumericsNotModifiedByKeyPress();
			}
		}

		/// <summary>
		/// Reading Value makes the NumericUpDown parse any text typed into it, so the typed number
		/// is committed and raises ValueChanged before focus moves on.
		/// </summary>
		private void numericAny_Validating(object sender, CancelEventArgs e)
		{
			NumericUpDown numeric = (NumericUpDown)sender;
			object v = numeric.Value;
		}

		/// <summary>
		/// With reset, the four pulse-1 numerics go to their minimums; undefineSelectedWells uses
		/// this. Otherwise they copy the selected program code 1's values and are marked ASSIGNED
		/// and Modified, so Apply writes them. With no selection nothing changes.
		/// </summary>
		private void SetPulse1PhysicalParameters(bool reset)
		{
			if(reset)
			{
				this.numericU1.Value = this.numericU1.Minimum;
				this.numericT1.Value = this.numericT1.Minimum;
				this.numericT1max.Value = this.numericT1max.Minimum;
				this.numericT1pause.Value = this.numericT1pause.Minimum;
			}
			else
			{				
				if(comboBoxPC1.SelectedIndex != -1 )
				{
					Pulse1 p1 = (Pulse1)comboBoxPC1.SelectedItem;

					numericU1.Value = (decimal)p1.u1;
					numericT1.Value = (decimal)p1.t1;
					numericT1max.Value = (decimal)p1.t1max;
					numericT1pause.Value = (decimal)p1.t1pause;

					numericU1.WellValueMode = UserControls.WellValueModes.ASSIGNED;
					numericT1.WellValueMode = UserControls.WellValueModes.ASSIGNED;
					numericT1max.WellValueMode = UserControls.WellValueModes.ASSIGNED;
					numericT1pause.WellValueMode = UserControls.WellValueModes.ASSIGNED;

					numericU1.Modified = true;
					numericT1.Modified = true;
					numericT1max.Modified = true;
					numericT1pause.Modified = true;
				}
			}			
		}

		/// <summary>
		/// Pulse-2 version of SetPulse1PhysicalParameters, with the same reset and copy rules.
		/// </summary>
		private void SetPulse2PhysicalParameters(bool reset)
		{
			if(reset)
			{
				this.numericI2.Value = this.numericI2.Minimum;
				this.numericT2.Value = this.numericT2.Minimum;
				this.numericT2lim.Value = this.numericT2lim.Minimum;
				this.numericKvalue.Value = this.numericKvalue.Minimum;				
			}
			else
			{
				if(comboBoxPC2.SelectedIndex != -1)
				{
					Pulse2 p2 = (Pulse2)comboBoxPC2.SelectedItem;				
					
					this.numericI2.Value = (decimal)p2.i2;
					this.numericT2.Value = (decimal)p2.t2;
					this.numericT2lim.Value = (decimal)p2.t2lim;
					this.numericKvalue.Value = (decimal)p2.k;

					this.numericI2.WellValueMode = UserControls.WellValueModes.ASSIGNED;
					this.numericT2.WellValueMode = UserControls.WellValueModes.ASSIGNED;
					this.numericT2lim.WellValueMode = UserControls.WellValueModes.ASSIGNED;
					this.numericKvalue.WellValueMode = UserControls.WellValueModes.ASSIGNED;

					this.numericI2.Modified = true;
					this.numericT2.Modified = true;
					this.numericT2lim.Modified = true;
					this.numericKvalue.Modified = true;
				}
			}			
		}
		
		/// <summary>
		/// Form state for a single undefined well: first program codes, no cell-type code or
		/// solution, Standard option and empty texts. In developer mode the volume is 1 and the
		/// numerics show the first listed pulses' values.
		/// </summary>
		private void SetDefaultSettings()
		{
			comboBoxCTC.SelectedIndex = -1;				
			comboBoxSolution.SelectedIndex = -1;
			comboBoxPC1.SelectedIndex = 0;		
			comboBoxPC2.SelectedIndex = 0;

			this.comboBoxProgramOption.WellValueMode = UserControls.WellValueModes.ASSIGNED;
			comboBoxProgramOption.SelectedIndex = 0;

			textBoxCellAmount.Text = "";
			textBoxCellType.Text = "";
			textBoxSubstrate.Text = "";
			textBoxSubstrateAmount.Text = "";
						
			comboBoxProgramOption.SelectedIndex = 0;

			if(parameterFile.IsDeveloperMode())
			{
				numericMultiply.Value = 1;
				numericU1.Value = (decimal)GetFirstPulse1().u1;
				numericT1.Value = (decimal)GetFirstPulse1().t1;
				numericT1max.Value = (decimal)GetFirstPulse1().t1max;
				numericT1pause.Value = (decimal)GetFirstPulse1().t1pause;
				
				numericI2.Value = (decimal)GetFirstPulse2().i2;
				numericT2.Value = (decimal)GetFirstPulse2().t2;
				numericT2lim.Value = (decimal)GetFirstPulse2().t2lim;
				numericKvalue.Value = (decimal)GetFirstPulse2().k;
			}					
		}

		/// <summary>
		/// Used for a multiple selection whose values cannot all be read. It sets the same combos
		/// as the defaults, but marks the four text boxes with OneValue false and keeps their text.
		/// </summary>
		public void setDiffersValueSettings()
		{
			comboBoxCTC.SelectedIndex = -1;				
			comboBoxSolution.SelectedIndex = -1;
			comboBoxPC1.SelectedIndex = 0;
			numericMultiply.Value = 1;
			comboBoxPC2.SelectedIndex = 0;
				textBoxCellAmount.OneValue = false;
			
				textBoxCellType.OneValue = false;
			
				textBoxSubstrate.OneValue = false;

				textBoxSubstrateAmount.OneValue = false;

			comboBoxProgramOption.SelectedIndex = 0;
			

			if(parameterFile.IsDeveloperMode())
			{
				{
					numericU1.Value = (decimal)GetFirstPulse1().u1;
					numericT1.Value = (decimal)GetFirstPulse1().t1;
					numericT1max.Value = (decimal)GetFirstPulse1().t1max;
					numericT1pause.Value = (decimal)GetFirstPulse1().t1pause;
				}
				
				{
					numericI2.Value = (decimal)GetFirstPulse2().i2;
					numericT2.Value = (decimal)GetFirstPulse2().t2;
					numericT2lim.Value = (decimal)GetFirstPulse2().t2lim;
					numericKvalue.Value = (decimal)GetFirstPulse2().k;
				}
			}
		}

		private void compareWellsByParam()
		{
		}

		#endregion

		#region Getters & Setters

//properties

		public bool Editable
		{
			// Editable and Modified both read straight through to the parameter file.
			get{ return this.parameterFile.Editable; }
		}

		public bool Modified
		{
			get{ return this.parameterFile.Modified; }
		}
		
		public string FileName
		{
			get { return this.fileName; }
		}

		public AbstractParameterFile ParameterFile
		{
			get { return this.parameterFile; }
		}
		

		public bool IsDeveloperMode()
		{
			return parameterFile.IsDeveloperMode();
		}
		#endregion
		
		/// <summary>
		/// Compare current control state with applied wells settings 
		/// on wellControl.
		/// </summary>
		/// <returns>
		/// 	<c>true</c> if current control state is the same like applied wells settings
		/// 	<c>false</c> if there is difference	
		/// </returns>
		public bool IsAppliedLastChange()
		{
			// With no wells selected there is nothing to apply, so the answer is true.
			if(wellsControl.SelectedWellsNumber == 0)
				return true;

			if(textBoxCellAmount.Modified ||
				textBoxCellType.Modified ||
				textBoxSubstrate.Modified ||
				textBoxSubstrateAmount.Modified)
			{
				return false;
			}
				

			if( comboBoxPC1.Modified || comboBoxPC2.Modified || 
				comboBoxSolution.Modified || comboBoxCTC.Modified )
			{
				return false;
			}			

			if( comboBoxProgramOption.Modified )
			{
				return false;
			}			

			if( parameterFile.IsDeveloperMode() )
			{
				// All numerics are modified at click event when one of PC is modified.
				// so I dont need check numericMulytyplay
				if(numericU1.Modified || numericT1.Modified || numericT1max.Modified || numericT1pause.Modified  )
					return false;

				if(numericI2.Modified || numericT2.Modified || numericT2lim.Modified || numericKvalue.Modified )
					return false;

			}

			return true;
		}

		
		/// <summary>
		/// Clears the form to its empty state and then writes empty values to the wells through
		/// setNotDefinedValues. In developer mode the pulse numerics drop to their minimums rather
		/// than to the first pulses' values.
		/// </summary>
		public void  undefineSelectedWells()
		{
			this.comboBoxCTC.SelectedIndex = -1;				
			this.comboBoxSolution.SelectedIndex = -1;
			this.comboBoxPC1.SelectedIndex = 0;
			this.comboBoxPC2.SelectedIndex = 0;
			this.numericMultiply.Value = 1;		
			textBoxSubstrate.Text = "";
			textBoxSubstrate.EditableState = UserControls.ControlStates.Read_Write;
			textBoxSubstrateAmount.Text = "";
			textBoxSubstrateAmount.EditableState = UserControls.ControlStates.Read_Write;
			textBoxCellType.Text = "";
			textBoxCellType.EditableState = UserControls.ControlStates.Read_Write;
			textBoxCellAmount.Text = "";
			textBoxCellAmount.EditableState = UserControls.ControlStates.Read_Write;
			this.comboBoxProgramOption.SelectedIndex = 0;

			if( parameterFile.IsDeveloperMode() )
			{
				SetPulse1PhysicalParameters(true);
				SetPulse2PhysicalParameters(true);
			}

			setNotDefinedValues();
		}


		/// <summary>
		/// Every write passes true as the modified flag, and true as one-value for the text fields,
		/// so all selected wells receive the empty values. The file is marked modified, and the
		/// form is re-read from the wells, which needs at least one selected well.
		/// </summary>
		private void setNotDefinedValues()
		{
			labelWellError.Text = "";
			parameterFile.Modified = true;
			wellsControl.Defined = false;
			
			wellsControl.SetCellAmount("", true, true);
			wellsControl.SetSubstrate("", true, true);
			wellsControl.SetSubstrateAmount("", true, true);
			wellsControl.SetCellType("", true, true);
			wellsControl.RemoveError();
			
			wellsControl.SetCellTypeCodeId(-1, true);
			wellsControl.SetCellTypeCode("", true);
			
			wellsControl.SetProgramCode2("", true);
			wellsControl.SetProgramCode1("", true);
			wellsControl.SetSolution("", true);

			copySettings = false;
			ArrayList buf = compareSelectedWells();
			setControlsStateOnForm(buf);	
		}
		
		#region Custom Delegates
		/// <summary>
		/// Each call adds another subscription. addWellsControl calls it once for each wells
		/// control it creates.
		/// </summary>
		public void SetWellsControlDelegate( WellsControl wellsControl)
		{
			wellControlDelegate = new WellsControlEventDelegate(ReceivedWellsControlEvent);
			wellsControl.delegates += wellControlDelegate;
		}
		
		/// <summary>
		/// Handler for selection events from the wells control. source is the well that raised the
		/// event, and the selected flag is not read. It first hides the code combos if any selected
		/// well is set to no program control. Then it either resets the form for an empty selection
		/// or loads the form from the selected wells.
		/// </summary>
		public void ReceivedWellsControlEvent( object source, bool selected )
		{
			int i = 0;
			foreach (LabelWell lw in wellsControl.SelectedWells)
			{
				if(lw.ProgramType == TypeOfProgram.no_program_control)
				{					
					this.comboBoxCTC.Hide();
					this.comboBoxPC1.Hide();	 
					this.comboBoxPC2.Hide(); 
					i++;
				}
			}

			if(i==0)
			{
				this.comboBoxCTC.Show();
				this.comboBoxPC1.Show();	 
				this.comboBoxPC2.Show();
			}
			

			LabelWell well;
			labelWellError.Text = "";				
			ArrayList err;

			// Empty selection: Apply and Undefine are turned off, the fields become neutral and
			// the label says nothing is selected.
			if( wellsControl.SelectedWellsNumber < 1 )
			{
				if( buttonApply.Enabled )
					buttonApply.Enabled = false;

				if( buttonUndefine.Enabled )
					buttonUndefine.Enabled = false;

				labelWellError.Text = "";
				SetWellsSettings(true, false, null);
				numericMultiply.WellValueMode = UserControls.WellValueModes.AMBIGOUS;
				labelSelectedWell.Text = "(none selected)";
				SetAllControlsNotModified();
				return;
			}

			// Apply and Undefine are turned on only for an editable file.
			if(!buttonApply.Enabled)
				if( Editable )
					buttonApply.Enabled = true;

			if(!buttonUndefine.Enabled)
				if( Editable )
					buttonUndefine.Enabled = true;

			// While copySettings is set, the fields keep the copied values, and only the Modified
			// flags are cleared at the end.
			if(!copySettings)
			{
				if( wellsControl.SelectedWellsNumber > 1 )
				{
					labelSelectedWell.Text = "(multiple selection)";

					err = this.compareSelectedWells();
					setControlsStateOnForm(err);					
					numericMultiply.WellValueMode = UserControls.WellValueModes.AMBIGOUS;
				}
				else
				{
					// For a single well, source is cast to the well that raised the event. Its
					// error text, grid position and volume are shown.
					well = (LabelWell)source;					
					if(well != null)
					{
						if(well.ErrMsg != null && !copySettings)
							labelWellError.Text = well.ErrMsg;					
						
						labelSelectedWell.Text = wellsControl.SelectedWellPosition();
						numericMultiply.Value = (decimal)well.Volume;
					}					

					if(Editable)
						EnableAllSettings(true );					
					else
						EnableAllSettings(false);

					err = compareSelectedWells();
					setControlsStateOnForm( err );		
										
					if( parameterFile.IsDeveloperMode() )
						SetNumericMultiplyValues();

					// The volume is taken from the well again because SetNumericMultiplyValues has
					// just replaced it with the default volume of the current codes.
					if(well!=null)
						numericMultiply.Value = (decimal)well.Volume;
				}
			}

			// Loading a selection is not an edit, so all Modified flags are cleared at the end.
			SetAllControlsNotModified();
		}

		/// <summary>
		/// Sets the volume field's range from the current pulse-2 values. For a read-only file the
		/// field becomes UNASSIGNED and read-only. Otherwise the lower limit is the larger of the
		/// T2 and I2 lower limits, and the upper limit is the smaller of the two upper limits.
		/// Example: default volume 20, T2 range 1..10 at value 4, I2 range 2..40 at value 8. T2
		/// gives 5..50, I2 gives 5..100, so the range is 5..50.
		/// </summary>
		private void SetNumericMultiplyValues()
		{
			if( !Editable )
			{
				numericMultiply.WellValueMode = UserControls.WellValueModes.UNASSIGNED;
				numericMultiply.ReadOnlyCyterix = true;
			}
			else
			{
				float tmin = GetVolumeT2min();
				if( tmin < GetVolumeI2min() )
					tmin = GetVolumeI2min();

				float tmax = GetVolumeT2max();
				if( tmax > GetVolumeI2max() )
					tmax = GetVolumeI2max();

				// Equal limits leave nothing to choose, so the field is only marked AMBIGOUS and
				// keeps its old range and value.
				if(tmax==tmin)
				{
					numericMultiply.WellValueMode = UserControls.WellValueModes.AMBIGOUS;
				}
				else
				{
					// The volume set here is the program's, not the user's change of it, so it must
					// not clear the codes it comes from: numericMultiply_ValueChanged is off meanwhile.
					numericMultiply.ValueChanged -= new EventHandler(numericMultiply_ValueChanged);
					numericMultiply.Maximum = (decimal) tmax;
					numericMultiply.Minimum = (decimal) tmin;
					// NumericUpDown throws when Value lies outside Minimum..Maximum, so the
					// default volume must fall inside the range just computed.
					numericMultiply.Value = (decimal)GetDefaultVolume();
					numericMultiply.ValueChanged += new EventHandler(numericMultiply_ValueChanged);
					
					// After the first change, the volume moves in hundredths with two decimals
					// shown.
					numericMultiply.Increment = (decimal)0.01;
					numericMultiply.DecimalPlaces = 2;
					numericMultiply.WellValueMode = UserControls.WellValueModes.ASSIGNED;
					numericMultiply.ReadOnlyCyterix = false;
				}
			}
		}

		/// <summary>
		/// Returns the volume of the selected non-customized cell-type code. Without one, it
		/// returns the volume of the selected program code 2, and otherwise 20.
		/// </summary>
		private float GetDefaultVolume()
		{
			if( comboBoxCTC.SelectedIndex != -1 )
			{
				CellTypeCodeInterface ctc;
				ctc = (CellTypeCodeInterface)comboBoxCTC.SelectedItem;
				
				if(!ctc.IsCustomCtc())
				{
					CellTypeCode ctcCyterix = (CellTypeCode)ctc;
					return ctcCyterix.volume;
				}
			}

			if(comboBoxPC2.SelectedIndex != -1)
			{
				Pulse2 pul2 = (Pulse2)comboBoxPC2.SelectedItem;
				return pul2.volume;
			}
			return 20f;
		}

		/// <summary>
		/// Each of these four helpers scales the default volume by the ratio of a limit to the
		/// field's current value. The lower limits return 0 when the field's minimum is 0, and the
		/// upper limits return 0 when its current value is 0.
		/// </summary>
		private float GetVolumeT2min()
		{
			if( numericT2.Minimum == 0)
				return 0f;
			return (float)(numericT2.Minimum / numericT2.Value) * GetDefaultVolume();
		}

		private float GetVolumeT2max()
		{
			if( numericT2.Value== 0)
				return 0f;

			return (float)(numericT2.Maximum / numericT2.Value) * GetDefaultVolume();
		}
		private float GetVolumeI2min()
		{
			if( numericI2.Minimum == 0 )
				return 0f;

			return (float)(numericI2.Minimum / numericI2.Value) * GetDefaultVolume();
		}

		private float GetVolumeI2max()
		{
			if( numericI2.Value == 0 )
				return 0f;

			return (float)(numericI2.Maximum / numericI2.Value) * GetDefaultVolume();
		}

		/// <summary>
		/// Focus on a pulse-1 field is how the handlers tell a user edit from a value set by code.
		/// </summary>
		private bool IsAnyPc1NumericFocused()
		{
			if(  ( this.numericU1.Focused || this.numericT1.Focused 
				|| this.numericT1max.Focused || this.numericT1pause.Focused ) )
				return true;
			else
				return false;
		}

		private bool IsAnyPc1NumericModifiedByKeyPress()
		{
			if(numericU1.ModifiedByKeyPress || numericT1.ModifiedByKeyPress ||
			   numericT1max.ModifiedByKeyPress || numericT1pause.ModifiedByKeyPress)
				return true;
			else
				return false;
		}

		/// <summary>
		/// The volume field counts here, so that a volume edit triggers pulse-2 matching.
		/// </summary>
		private bool IsAnyPc2NumericFocused()
		{
			if((this.numericMultiply.Focused || this.numericI2.Focused 
				|| this.numericT2.Focused || this.numericT2lim.Focused || this.numericKvalue.Focused ) )
				return true;
			else
				return false;
		}

		private bool IsAnyPc2NumericModifiedByKeyPress()
		{
			if(numericI2.ModifiedByKeyPress || numericT2.ModifiedByKeyPress ||
			   numericT2lim.ModifiedByKeyPress || numericKvalue.ModifiedByKeyPress)
				return true;
			else
				return false;
		}

		/// <summary>
		/// Fills the lists from mainForm.ctcPc: every program code, every solution and every
		/// standard cell-type code. Customized codes follow, but only those shared with everyone or
		/// created by the logged-in login. The item order fixes what GetFirstPulse1, GetFirstPulse2
		/// and CtcObject return.
		/// </summary>
		private void fillComboBoxes()
		{
			foreach(Pulse1 p1 in mainForm.ctcPc.programPulseDef.Program1pulse)
			{
				comboBoxPC1.Items.Add(p1);
			}			
			comboBoxPC1.SelectedIndex = -1;
			
			foreach(Pulse2 p2 in mainForm.ctcPc.programPulseDef.Program2pulse)
			{
				comboBoxPC2.Items.Add(p2);
			}
			comboBoxPC2.SelectedIndex = -1;
			
			foreach(Solution s in mainForm.ctcPc.programPulseDef.Solution)
			{
				comboBoxSolution.Items.Add(s);
			}
			
			// The cell-type DrawItem handler is attached here rather than by the designer. Owner
			// drawing is switched on only after the items are in.
			this.comboBoxCTC.DrawItem +=new DrawItemEventHandler(comboBoxCTC_DrawItem);
						
			foreach(CellTypeCode ctcMp in mainForm.ctcPc.programPulseDef.CellTypeCode)
			{
				comboBoxCTC.Items.Add(ctcMp);
			}

			foreach(CustomizedCellTypeCode ctc in mainForm.ctcPc.CustomizedCellTypeCodeList)
			{				
				if(ctc.cTCAvailableForAll)
					comboBoxCTC.Items.Add(ctc);
				else if(ctc.cTCCreatedby.Equals(mainForm.LoggedIn.Login) )
					comboBoxCTC.Items.Add(ctc);
			}			
			
			comboBoxCTC.DrawMode = DrawMode.OwnerDrawVariable;	                    
			comboBoxCTC.Refresh();			
			comboBoxCTC.Invalidate();
		}

		//select properties that differs in selected wells...
		public ArrayList compareSelectedWells()
		{	
			// Compares every ordered pair of selected wells and returns one marker object for each
			// field type that differs anywhere in the selection; ExceptionWasInComparing keeps
			// each type once. With zero or one selected well the list is empty. Three wells that
			// differ only in cell amount give a single CellAmountException. Program type is
			// checked twice and gives both ProgramTypeException and TypeOfProgramException, and
			// setControlsStateOnForm reads the latter.
			ArrayList exceptions = new ArrayList();
	
			ArrayList wells = wellsControl.SelectedWells; 
			for(int i=0; i < wells.Count; i++)
			{	
				for(int j=0; j < wells.Count; j++)			
				{
					if( i != j )
					{
						if( ((LabelWell)wells[i]).CellAmount != ((LabelWell)wells[j]).CellAmount )
						{
							CellAmountException e = new CellAmountException();
							if(!ExceptionWasInComparing(exceptions, e.GetType() ))
								exceptions.Add(e);
						}
						
						if( ((LabelWell)wells[i]).CellType != ((LabelWell)wells[j]).CellType )
						{
							CellTypeException e = new CellTypeException();
							if(!ExceptionWasInComparing(exceptions, e.GetType() ))
								exceptions.Add(e);						
						}

						if( ((LabelWell)wells[i]).CellTypeCode != ((LabelWell)wells[j]).CellTypeCode )
						{
							CellTypeCodeException e = new CellTypeCodeException();
							if(!ExceptionWasInComparing(exceptions, e.GetType() ))
								exceptions.Add(e);						

						}	

						if( ((LabelWell)wells[i]).CellTypeCodeId != ((LabelWell)wells[j]).CellTypeCodeId )
						{
							CellTypeCodeIdException e = new CellTypeCodeIdException() ;
							if(!ExceptionWasInComparing(exceptions, e.GetType() ))
								exceptions.Add(e);						

						}	

						if( ((LabelWell)wells[i]).I2 != ((LabelWell)wells[j]).I2 )
						{
							I2Exception e = new I2Exception();
							if(!ExceptionWasInComparing(exceptions, e.GetType())){
								exceptions.Add(e);
							}
						}

						if( ((LabelWell)wells[i]).KValue != ((LabelWell)wells[j]).KValue )
						{
							KValueException e = new KValueException();
							if(!ExceptionWasInComparing(exceptions, e.GetType())){
								exceptions.Add(e);
							}
						}						

						if( ((LabelWell)wells[i]).ProgramCode1 != ((LabelWell)wells[j]).ProgramCode1 )
						{
							ProgramCode1Exception e = new ProgramCode1Exception();
							if(!ExceptionWasInComparing(exceptions, e.GetType())){
								exceptions.Add(e);
							}
						}

						if( ((LabelWell)wells[i]).ProgramCode2 != ((LabelWell)wells[j]).ProgramCode2 )
						{
							ProgramCode2Exception e = new ProgramCode2Exception();
							if(!ExceptionWasInComparing(exceptions, e.GetType())){
								exceptions.Add(e);
							}
						}

						if( ((LabelWell)wells[i]).ProgramType != ((LabelWell)wells[j]).ProgramType )
						{
							ProgramTypeException e = new ProgramTypeException();
							if(!ExceptionWasInComparing(exceptions, e.GetType())){
								exceptions.Add(e);
							}
						}

						if( ((LabelWell)wells[i]).Substrate != ((LabelWell)wells[j]).Substrate )
						{
							SubstrateException e = new SubstrateException();
							if(!ExceptionWasInComparing(exceptions, e.GetType())){
								exceptions.Add(e);
							}
						}
				
						if( ((LabelWell)wells[i]).SubstrateAmount != ((LabelWell)wells[j]).SubstrateAmount )
						{
							SubstrateAmountException e = new SubstrateAmountException();
							if(!ExceptionWasInComparing(exceptions, e.GetType())){
								exceptions.Add(e);
							}
						}
						
						if( ((LabelWell)wells[i]).T1 != ((LabelWell)wells[j]).T1 )
						{
							T1Exception e = new T1Exception();
							if(!ExceptionWasInComparing(exceptions, e.GetType())){
								exceptions.Add(e);
							}
						}

						if( ((LabelWell)wells[i]).T1Max != ((LabelWell)wells[j]).T1Max )
						{
							T1MaxException e = new T1MaxException();
							if(!ExceptionWasInComparing(exceptions, e.GetType())){
								exceptions.Add(e);
							}
						}

						if( ((LabelWell)wells[i]).T1Pause != ((LabelWell)wells[j]).T1Pause )
						{
							T1PauseException e = new T1PauseException();
							if(!ExceptionWasInComparing(exceptions, e.GetType())){
								exceptions.Add(e);
							}
						}				

						if( ((LabelWell)wells[i]).T2 != ((LabelWell)wells[j]).T2 )
						{
							T2Exception e = new T2Exception();
							if(!ExceptionWasInComparing(exceptions, e.GetType())){
								exceptions.Add(e);
							}
						}							

						if( ((LabelWell)wells[i]).T2Lim != ((LabelWell)wells[j]).T2Lim )
						{
							T2LimException e = new T2LimException();
							if(!ExceptionWasInComparing(exceptions, e.GetType())){
								exceptions.Add(e);
							}
						}				

						if( ((LabelWell)wells[i]).U1 != ((LabelWell)wells[j]).U1 )
						{
							U1Exception e = new U1Exception();
							if(!ExceptionWasInComparing(exceptions, e.GetType())){
								exceptions.Add(e);
							}
						}				

						
						if( ((LabelWell)wells[i]).Solution != ((LabelWell)wells[j]).Solution )
						{
							SolutionException e = new SolutionException();
							if(!ExceptionWasInComparing(exceptions, e.GetType())){
								exceptions.Add(e);
							}
						}
						
						if( ((LabelWell)wells[i]).Defined != ((LabelWell)wells[j]).Defined )
						{
							DefinedException e = new DefinedException();
							if(!ExceptionWasInComparing(exceptions, e.GetType())){
								exceptions.Add(e);
							}
						}			
			
						if( ((LabelWell)wells[i]).ProgramType != ((LabelWell)wells[j]).ProgramType )
						{
							TypeOfProgramException e = new TypeOfProgramException();
							if(!ExceptionWasInComparing(exceptions, e.GetType())){
								exceptions.Add(e);
							}
						}
					}
				}
			}
			return exceptions;
		}

		/// <summary>
		/// Matching is by exact runtime type, so a subclass of the requested type does not count.
		/// </summary>
		private bool ExceptionWasInComparing( ArrayList buf, object type )
		{			
			for(int i = 0; i < buf.Count; i++ )
			{
				if(buf[i].GetType() == type)
					return true;
			}
			return false;
		}

		//Wells settings
		public void setControlsStateOnForm(ArrayList exceptions)
		{
			// Precondition: at least one selected well, or a plain Exception is thrown. A marker
			// in the list means the wells differ in that field: text boxes get OneValue false, and
			// combos and numerics get IGNORE. Otherwise the shared value comes from the wells
			// control when it is Defined, or a neutral value when it is not (empty text, no
			// selection, the first pulses' values).
			if(this.wellsControl.SelectedWellsNumber == 0 )
				throw new Exception();

			if( ExceptionWasInComparing(exceptions, typeof(SubstrateAmountException)) )
			{				
				textBoxSubstrateAmount.OneValue = false;
			}
			else
			{
				textBoxSubstrateAmount.OneValue = true;
				if(wellsControl.Defined)
					textBoxSubstrateAmount.Text = wellsControl.SubstrateAmount;
				else
					textBoxSubstrateAmount.Text = "";
			}

			if( ExceptionWasInComparing(exceptions, typeof(CellAmountException)) )
			{
				textBoxCellAmount.OneValue = false;
			}
			else
			{
				textBoxCellAmount.OneValue = true;
				//set CellAmount = wellsControl.CellAmount
				if(wellsControl.Defined)
					textBoxCellAmount.Text = wellsControl.CellAmount;
				else
					textBoxCellAmount.Text = "";
			}
			
			if( ExceptionWasInComparing(exceptions, typeof(CellTypeException)) )
			{
				textBoxCellType.OneValue = false;
			}
			else
			{
				textBoxCellType.OneValue = true;
				//set textBox = wellsControl.CellType
				if(wellsControl.Defined)
					textBoxCellType.Text = wellsControl.CellType;
				else
					textBoxCellType.Text = "";
			}

			if( ExceptionWasInComparing(exceptions, typeof(SubstrateException)) )
			{
				textBoxSubstrate.OneValue = false;
			}
			else
			{
				textBoxSubstrate.OneValue = true;
				//set textBoxSubstrate = wellsControl.Substrate
				if(wellsControl.Defined)
					textBoxSubstrate.Text = wellsControl.Substrate;
				else
					textBoxSubstrate.Text = "";
			}
			
			// A missing program code 1 name leaves the combo UNASSIGNED, and an undefined
			// selection clears it.
			if( ExceptionWasInComparing(exceptions, typeof(ProgramCode1Exception)) )
			{
				comboBoxPC1.WellValueMode = UserControls.WellValueModes.IGNORE;
			}
			else
			{
				comboBoxPC1.WellValueMode = UserControls.WellValueModes.ASSIGNED;
				//set comboBoxPC1 = wellsControl.ProgramCode1
				if(wellsControl.Defined)
				{
					string txt = wellsControl.ProgramCode1;
					if(txt!=null && txt!="")
						this.SetProgramCode1(txt);
					else
						comboBoxPC1.WellValueMode = UserControls.WellValueModes.UNASSIGNED;
				}
				else
				{
					this.comboBoxPC1.SelectedIndex = -1;
				}
			}

			if( ExceptionWasInComparing(exceptions, typeof(ProgramCode2Exception)) )
			{
				comboBoxPC2.WellValueMode = UserControls.WellValueModes.IGNORE;
			}
			else
			{
				comboBoxPC2.WellValueMode = UserControls.WellValueModes.ASSIGNED;
				//set comboBoxPC2 = wellsControl.ProgramCode2
				if(wellsControl.Defined)
				{
					string txt = wellsControl.ProgramCode2;				
					if(txt!=null && txt!="")
						this.SetProgramCode2(txt);
					else
						comboBoxPC2.WellValueMode = UserControls.WellValueModes.UNASSIGNED;
				}
				else
				{					
					this.comboBoxPC2.SelectedIndex = 0;
					this.comboBoxPC2.SelectedIndex = -1;
				}
			}
			
			// The cell-type code is looked up by name and id together, so a customized code whose
			// id has changed is not found.
			if( ExceptionWasInComparing(exceptions, typeof(CellTypeCodeException)) )
			{
				comboBoxCTC.WellValueMode = UserControls.WellValueModes.IGNORE;
			}
			else
			{
				if(wellsControl.Defined)
				{
					comboBoxCTC.WellValueMode = UserControls.WellValueModes.ASSIGNED;
					//set comboBoxCTC = wellsControl.CellTypeCode
					string txt = wellsControl.CellTypeCode;
					int id = wellsControl.CellTypeCodeId;
					if(txt!=null && txt!="")
						this.SetCellTypeCode(txt, id);
					else
						comboBoxCTC.WellValueMode = UserControls.WellValueModes.UNASSIGNED;					
				}
				else
				{
					comboBoxCTC.WellValueMode = UserControls.WellValueModes.UNASSIGNED;
				}
			}
			
			if( ExceptionWasInComparing(exceptions, typeof(SolutionException)) )
			{
				comboBoxSolution.WellValueMode = UserControls.WellValueModes.IGNORE;
			}
			else
			{
				if(wellsControl.Defined)
				{
					comboBoxSolution.WellValueMode = UserControls.WellValueModes.ASSIGNED;
					//set comboBoxSolution = wellsControl.Solution
					string txt = wellsControl.Solution;
					if(txt!=null && txt!="")
						this.SetSolution(txt);
					else
						comboBoxSolution.WellValueMode = UserControls.WellValueModes.UNASSIGNED;
				}
				else
				{
					comboBoxSolution.WellValueMode = UserControls.WellValueModes.UNASSIGNED;
				}
			}
											
			if( ExceptionWasInComparing(exceptions, typeof(TypeOfProgramException)) )
			{
				comboBoxProgramOption.WellValueMode = UserControls.WellValueModes.IGNORE;
			}
			else
			{
				comboBoxProgramOption.WellValueMode = UserControls.WellValueModes.ASSIGNED;
				// The enum value is cast straight to an item index, so its numbering must follow
				// the order Standard, No Program Control, No substrate Control.
				if(wellsControl.Defined)
					comboBoxProgramOption.SelectedIndex = (int)wellsControl.typeOfProgram;
				else
					comboBoxProgramOption.SelectedIndex = 0;
			}

			if( parameterFile.IsDeveloperMode() )
			{
				if( ExceptionWasInComparing(exceptions, typeof(U1Exception)) )
				{
					numericU1.WellValueMode = UserControls.WellValueModes.IGNORE;
				}
				else
				{
					numericU1.WellValueMode = UserControls.WellValueModes.ASSIGNED;	
					//set numericU1 = wellsControl.U1			
					if(wellsControl.Defined)
					{						
						decimal d = (decimal)wellsControl.GetNumericValue(NumericItem.U1);
						numericU1.Value = d;
					}
					else
					{
						numericU1.Value = (decimal)GetFirstPulse1().u1;
					}
				}

				if( ExceptionWasInComparing(exceptions, typeof(T1Exception)) )
				{
					numericT1.WellValueMode = UserControls.WellValueModes.IGNORE;
				}
				else
				{
					numericT1.WellValueMode = UserControls.WellValueModes.ASSIGNED;
					//set numericT1 = wellsControl.T1
					if(wellsControl.Defined)
						numericT1.Value = (decimal)wellsControl.GetNumericValue( NumericItem.T1);
					else
						numericT1.Value = (decimal)GetFirstPulse1().t1;
				}
			
				if( ExceptionWasInComparing(exceptions, typeof(T1MaxException)) )
				{
					numericT1max.WellValueMode = UserControls.WellValueModes.IGNORE;
				}
				else
				{
					numericT1max.WellValueMode = UserControls.WellValueModes.ASSIGNED;
					//set numericT1max = wellsControl.T1max
					if(wellsControl.Defined)
						numericT1max.Value = (decimal)wellsControl.GetNumericValue( NumericItem.T1Max);
					else
						numericT1max.Value = (decimal)GetFirstPulse1().t1max;
				}
			
				if( ExceptionWasInComparing(exceptions, typeof(T1PauseException)) )
				{
					numericT1pause.WellValueMode = UserControls.WellValueModes.IGNORE;
				}
				else
				{
					numericT1pause.WellValueMode = UserControls.WellValueModes.ASSIGNED;
					//set numericT1pause = wellsControl.T1pause
					if(wellsControl.Defined)
					{					
						// Minimum is lowered to 0 before a stored value is loaded, so a well whose
						// value lies below the configured minimum does not make the setter throw.
						// The lowered minimum stays in place afterwards.
						this.numericT1pause.Minimum = 0m;
						numericT1pause.Value = (decimal)wellsControl.GetNumericValue( NumericItem.T1Pause);
					}
					else
						numericT1pause.Value = (decimal)GetFirstPulse1().t1pause;
				}

				if( ExceptionWasInComparing(exceptions, typeof(T2Exception)) )
				{
					numericT2.WellValueMode = UserControls.WellValueModes.IGNORE;
				}
				else
				{
					numericT2.WellValueMode = UserControls.WellValueModes.ASSIGNED;
					//set numericT2 = wellsControl.T2
					if(wellsControl.Defined)
						numericT2.Value = (decimal)wellsControl.GetNumericValue(NumericItem.T2);
					else
						numericT2.Value = (decimal)GetFirstPulse2().t2;
				}
			
				if( ExceptionWasInComparing(exceptions, typeof(T2LimException)) )
				{
					numericT2lim.WellValueMode = UserControls.WellValueModes.IGNORE;
				}
				else
				{
					numericT2lim.WellValueMode = UserControls.WellValueModes.ASSIGNED;
					//set numericT2lim = wellsControl.T2lim
					if(wellsControl.Defined)
					{						
						this.numericT2lim.Minimum = 0m;
						numericT2lim.Value = (decimal)wellsControl.GetNumericValue( NumericItem.T2Lim);
					}
					else
						numericT2lim.Value = (decimal)GetFirstPulse2().t2lim;
				}
			
				if( ExceptionWasInComparing(exceptions, typeof(I2Exception)) )
				{
					numericI2.WellValueMode = UserControls.WellValueModes.IGNORE;
				}
				else
				{
					numericI2.WellValueMode = UserControls.WellValueModes.ASSIGNED;
					//set numericI2 = wellsControl.I2
					if(wellsControl.Defined)
					{
						numericI2.Minimum = 0m;
						numericI2.Value = (decimal)wellsControl.I2;
					}
					else
						numericI2.Value = (decimal)GetFirstPulse2().i2;
				}
			
				if( ExceptionWasInComparing(exceptions, typeof(KValueException)) )
				{
					numericKvalue.WellValueMode = UserControls.WellValueModes.IGNORE;
				}
				else
				{
					numericKvalue.WellValueMode = UserControls.WellValueModes.ASSIGNED;
					//set numericKvalue = wellsControl.Kvalue
					if(wellsControl.Defined)
					{						
						this.numericKvalue.Minimum = 0m;
						numericKvalue.Value = (decimal)wellsControl.GetNumericValue( NumericItem.Kvalue);
					}
					else
						numericKvalue.Value = (decimal)GetFirstPulse2().k;
				}
			}					

			// For a read-only file the text boxes are switched to read-only after their values are
			// set.
			if( !Editable )			
			{
				this.textBoxSubstrateAmount.EditableState = UserControls.ControlStates.Read_Only;
				this.textBoxCellAmount.EditableState = UserControls.ControlStates.Read_Only;
				this.textBoxCellType.EditableState = UserControls.ControlStates.Read_Only;
				this.textBoxSubstrate.EditableState = UserControls.ControlStates.Read_Only;					  
			}

			// Defined and undefined wells mixed in one selection override all the per-field
			// results above.
			if( ExceptionWasInComparing(exceptions, typeof(DefinedException)) )
			{
				AllValueDiffers();
			}
		}//settings
		
		//NOT Modified mark
		private void AllValueDiffers()
		{				
			// Marks every field as differing, which is how a selection mixing defined and
			// undefined wells is shown.
			textBoxSubstrateAmount.OneValue = false;
			textBoxCellAmount.OneValue = false;
			textBoxCellType.OneValue = false;
			textBoxSubstrate.OneValue = false;			
			this.comboBoxProgramOption.WellValueMode = UserControls.WellValueModes.IGNORE;
			this.comboBoxPC1.WellValueMode = UserControls.WellValueModes.IGNORE;
			this.comboBoxPC2.WellValueMode = UserControls.WellValueModes.IGNORE;
			this.comboBoxCTC.WellValueMode = UserControls.WellValueModes.IGNORE;
			this.comboBoxSolution.WellValueMode = UserControls.WellValueModes.IGNORE;

			if( parameterFile.IsDeveloperMode() )
			{
				numericT1.WellValueMode = UserControls.WellValueModes.IGNORE;
				numericT1max.WellValueMode = UserControls.WellValueModes.IGNORE;
				numericT1pause.WellValueMode = UserControls.WellValueModes.IGNORE;
				numericU1.WellValueMode = UserControls.WellValueModes.IGNORE;

				numericT2.WellValueMode = UserControls.WellValueModes.IGNORE;
				numericT2lim.WellValueMode = UserControls.WellValueModes.IGNORE;
				numericKvalue.WellValueMode = UserControls.WellValueModes.IGNORE;
				numericI2.WellValueMode = UserControls.WellValueModes.IGNORE;
			}
		}

		#endregion

		/// <summary>
		/// Paste is switched on when the page is entered and the main form's copy buffer holds
		/// wells. It is not switched off here when the buffer is empty.
		/// </summary>
		private void TabPageForm_Enter(object sender, EventArgs e)
		{
			if(mainForm.wellsCopyBuffer.Count>0)
				wellsControl.menuItemPaste.Enabled = true;
		}

		/// <summary>
		/// The item is looked up by index through CtcObject. A selected item is drawn white on the
		/// highlight gradient, whatever its kind.
		/// </summary>
		private void comboBoxCTC_DrawItem(System.Object sender, DrawItemEventArgs e)
		{
			if (e.Index != -1)
			{
				object obj = CtcObject(e.Index);

				bool myBool = (e.State & DrawItemState.Selected) == DrawItemState.Selected;
				System.Drawing.Font f = new System.Drawing.Font("Microsoft Sans Serif",8.0f);

				if(myBool)
				{
					e.Graphics.FillRectangle(brushHighLight,e.Bounds);
					e.Graphics.DrawString(obj.ToString(),f,Brushes.White,new System.Drawing.Point(e.Bounds.X,e.Bounds.Y));
				}
				else
				{
					// Customized codes are coloured by visibility: public ones are white on the
					// public brush, private ones black on the private brush. All other codes use
					// the Cyterix brush.
					if (typeof(CustomizedCellTypeCode) == obj.GetType() )
					{
						CustomizedCellTypeCode custCtc = (CustomizedCellTypeCode)obj;

						if(custCtc.cTCAvailableForAll)
							e.Graphics.FillRectangle(this.brushCtcPublic,e.Bounds);
						else
							e.Graphics.FillRectangle(this.brushCtcPrivate,e.Bounds);

						if(custCtc.cTCAvailableForAll)
							e.Graphics.DrawString(obj.ToString(),f,Brushes.White,new System.Drawing.Point(e.Bounds.X,e.Bounds.Y));
						else
							e.Graphics.DrawString(obj.ToString(),f,Brushes.Black,new System.Drawing.Point(e.Bounds.X,e.Bounds.Y));
					}
					else
					{
						e.Graphics.FillRectangle(this.brushCtcCyterix,e.Bounds);
						e.Graphics.DrawString(obj.ToString(),f,Brushes.Black,new System.Drawing.Point(e.Bounds.X,e.Bounds.Y));
					}
				}
			}
		}

		/// <summary>
		/// Used by the program option combo. Selected items are drawn white on the gradient, the
		/// others black on white, both in the event's font.
		/// </summary>
		private void ComboBoxCommon_DrawItem2(object sender, DrawItemEventArgs e)
		{
			System.Windows.Forms.ComboBox cmb = (System.Windows.Forms.ComboBox)sender;
			if (e.Index == -1)
			{ return;}
			
			string obj = cmb.Items[e.Index].ToString(); 
			bool myBool = (e.State & DrawItemState.Selected) == DrawItemState.Selected;
			
			if(myBool)
			{
				e.Graphics.FillRectangle(brushHighLight,e.Bounds);
				e.Graphics.DrawString(obj,e.Font,Brushes.White,new Point(e.Bounds.X,e.Bounds.Y));
			}
			else
			{
				e.Graphics.FillRectangle(Brushes.White,e.Bounds);
				e.Graphics.DrawString(obj,e.Font,Brushes.Black,new Point(e.Bounds.X,e.Bounds.Y));
			}
		}

		/// <summary>
		/// Used by the two program-code combos and the solution combo, with the same colours as
		/// ComboBoxCommon_DrawItem2.
		/// </summary>
		private void ComboBoxCommon_DrawItem(System.Object sender, System.Windows.Forms.DrawItemEventArgs e)
		{
			System.Windows.Forms.ComboBox cmb = (System.Windows.Forms.ComboBox)sender;
			if (e.Index == -1)
			{ return;}
			
			string obj = cmb.Items[e.Index].ToString(); 

			bool myBool = (e.State & DrawItemState.Selected) == DrawItemState.Selected;

			if(myBool)
			{
				e.Graphics.FillRectangle(brushHighLight,e.Bounds);
				e.Graphics.DrawString(obj,e.Font,Brushes.White,new System.Drawing.Point(e.Bounds.X,e.Bounds.Y));
			}
			else
			{
				e.Graphics.FillRectangle(Brushes.White,e.Bounds);
				e.Graphics.DrawString(obj,e.Font,Brushes.Black,new System.Drawing.Point(e.Bounds.X,e.Bounds.Y));
			}
		}

		private void labelWellError_Enter(object sender, EventArgs e)
		{

		}
		
		/// <summary>
		/// Puts the form into copy mode. The text and numeric fields become read-only, the four
		/// choice combos are disabled, and copySettings makes later selection changes keep the
		/// form's values.
		/// </summary>
		private void buttonCopy_Click(object sender, System.EventArgs e)
		{
			SetAllControlsReadOnly(true);	
			this.comboBoxCTC.Enabled = false;
			this.comboBoxPC1.Enabled = false;	 
			this.comboBoxPC2.Enabled = false; 
			this.comboBoxSolution.Enabled = false;

			copySettings = true;
		}
		
		/// <summary>
		/// Re-enables the three code combos that copy mode disables. It then hides them for No
		/// Program Control (index 1) and shows them for the other options; with no selection their
		/// visibility is unchanged.
		/// </summary>
		private void comboBoxProgramOption_SelectedIndexChanged(object sender, EventArgs e) 
		{
			comboBoxCTC.Enabled = true;
			comboBoxPC1.Enabled = true;	 
			comboBoxPC2.Enabled = true;
	
			if(comboBoxProgramOption.Items.Count > 0 )
			{
				if(comboBoxProgramOption.SelectedIndex >= 0)
				{
					if(comboBoxProgramOption.SelectedIndex == 1)
					{
						comboBoxCTC.Hide();
						comboBoxPC1.Hide();	 
						comboBoxPC2.Hide(); 
					}
					else
					{
						comboBoxCTC.Show();
						comboBoxPC1.Show();	 
						comboBoxPC2.Show();
					}	

				}
			}
		

		}

		private void TabPageForm_Load(object sender, EventArgs e)
		{
		}

		/// <summary>
		/// For user and administrator profiles, Apply needs both program codes unless the option is
		/// No Program Control (index 1). The check is skipped when either program-code combo is
		/// IGNORE, that is when the selected wells differ in it. Other profiles apply without the
		/// check. After ApplyChange, the wells control's current state goes to its wellsBuffer and
		/// focus returns to the grid.
		/// </summary>
		private void buttonApply_Click(object sender, System.EventArgs args)
		{
			if(mainForm.LoggedIn.Profile == RALRIRA.Utils.Constants.Profile.user || mainForm.LoggedIn.Profile ==	RALRIRA.Utils.Constants.Profile.administrator)
			{
				if((comboBoxPC1.Text.Equals("") ||comboBoxPC2.Text.Equals("")) &&
					this.comboBoxProgramOption.SelectedIndex!=1 )
				{
					if( comboBoxPC1.WellValueMode != UserControls.WellValueModes.IGNORE &&
						comboBoxPC2.WellValueMode != UserControls.WellValueModes.IGNORE)
					{						
						MessageBox.Show("No valid program defined.", "Apply well error" );	
						return;
					}
				}
			}
			
			ApplyChange();
			wellsControl.wellsBuffer.Apply(wellsControl.getCurrentControlState());						
			if( wellsControl.CanFocus )
				wellsControl.Focus();
		}
		
		/// <summary>
		/// Runs only for a user's choice. Selection changes made by code, such as from
		/// SetProgramCode1, happen without focus and return here. A new choice becomes ASSIGNED and
		/// the cell-type code is re-matched. In developer mode the pulse-1 numerics take the code's
		/// values. The cell-type combo's Modified flag is raised only if its index or mode moved.
		/// </summary>
		public void comboBoxPC1_SelectedIndexChanged( object sender, System.EventArgs args)
		{						
			if(!comboBoxPC1.Focused)
				return;			
			if(!comboBoxPC1.Focused)
				return;
			int ctc = comboBoxCTC.SelectedIndex;
			UserControls.WellValueModes ctcMode = comboBoxCTC.WellValueMode;

			if( this.comboBoxPC1.SelectedIndex != -1 )
				this.comboBoxPC1.WellValueMode = UserControls.WellValueModes.ASSIGNED;
			
			SetCellTypeCode();
			if(parameterFile.IsDeveloperMode())
				SetPulse1PhysicalParameters(false);

			if( this.comboBoxCTC.SelectedIndex != ctc || ctcMode != this.comboBoxCTC.WellValueMode)
				comboBoxCTC.Modified = true;
		}
		
		/// <summary>
		/// Same as the program code 1 handler, with the pulse-2 numerics. It also recomputes the
		/// volume range, because the range depends on I2 and T2.
		/// </summary>
		public void comboBoxPC2_SelectedIndexChanged( object sender, System.EventArgs args)
		{						
			if(!comboBoxPC2.Focused)
				return;
			if(!comboBoxPC2.Focused)
				return;

			int ctc = comboBoxCTC.SelectedIndex;
			UserControls.WellValueModes ctcMode = comboBoxCTC.WellValueMode;

			if( comboBoxPC2.SelectedIndex != -1 )
				this.comboBoxPC2.WellValueMode = UserControls.WellValueModes.ASSIGNED;
			
			SetCellTypeCode();
			if(parameterFile.IsDeveloperMode())
				SetPulse2PhysicalParameters(false);

			if( this.comboBoxCTC.SelectedIndex != ctc || ctcMode != this.comboBoxCTC.WellValueMode )
				comboBoxCTC.Modified = true;

			this.SetNumericMultiplyValues();
		}
		
		/// <summary>
		/// The solution is part of the cell-type code match, so only that code is re-matched here.
		/// </summary>
		public void comboBoxSolution_SelectedIndexChanged( object sender, System.EventArgs args)						
		{						
			if(!comboBoxSolution.Focused)
				return;
			if(!comboBoxSolution.Focused)
				return;

			int ctc = comboBoxCTC.SelectedIndex;
			UserControls.WellValueModes ctcMode = comboBoxCTC.WellValueMode;

			if(	comboBoxSolution.SelectedIndex != -1 )
				this.comboBoxSolution.WellValueMode = UserControls.WellValueModes.ASSIGNED;
			
			SetCellTypeCode();
			
			if( this.comboBoxCTC.SelectedIndex != ctc || ctcMode != this.comboBoxCTC.WellValueMode)
				comboBoxCTC.Modified = true;
		}

		// after changed cell type code we want to show correct volume
		public void comboBoxCTC_SelectedIndexChanged( object sender, System.EventArgs args)
		{						
			// Choosing a cell-type code fills in its solution and both program codes. Those
			// set-calls run while the other combos lack focus, so their own handlers return early
			// and do not re-match the cell-type code. In developer mode the pulse numerics and the
			// volume range follow the new codes.
			if( !comboBoxCTC.Focused || comboBoxCTC.SelectedIndex == -1 )
				return;

			CellTypeCodeInterface ctc = (CellTypeCodeInterface)comboBoxCTC.SelectedItem;
						
			comboBoxCTC.WellValueMode = UserControls.WellValueModes.ASSIGNED;
			this.SetSolution(ctc.SolutionId);
			this.SetProgramCode2(ctc.Program2Pulse.ToString());
			this.SetProgramCode1(ctc.Program1Pulse.ToString());

			if(parameterFile.IsDeveloperMode())
			{
				SetPulse1PhysicalParameters(false);
				SetPulse2PhysicalParameters(false);
				SetNumericMultiplyValues();
			}
		}

		//Apply-button
		public void buttonApply_EnabledChanged(object sender, System.EventArgs args)
		{
			// The wells control's events are switched on exactly when Apply becomes disabled, and
			// off when Apply becomes enabled.
			wellsControl.EnableEvents(!buttonApply.Enabled);
		}
		
		private void buttonSoundSettings_Click(object sender, System.EventArgs e)
		{
			// The dialog edits a clone, so Cancel leaves the file's settings untouched. OK
			// replaces them and marks the file modified.
			FileSettingsForm fs = new FileSettingsForm((FileSettings)parameterFile.fileSettings.Clone(), parameterFile.Editable  );
			if(fs.ShowDialog(this) ==  DialogResult.OK)
			{
				this.parameterFile.fileSettings = fs.fileSettings;
				parameterFile.Modified = true;				
			}
		}

		/// <summary>
		/// The run counter is reset and the file is saved; saving does nothing for a read-only
		/// file. Any exception from saving is caught, so the defined-wells check and the upload
		/// still follow.
		/// </summary>
		private void buttonUpload_Click(object sender, System.EventArgs e)
		{						
			mainForm.concurrentManualRuns = 0;

			try
			{
				Save();
			}
			catch(Exception )
			{
			}

			if(!this.parameterFile.IsDefinedAnyWell())
			{
				Utils.Functions.ShowError("Unable to upload the experiment: no wells defined.", this );
				mainForm.ResetState();
				return;
			}	

			mainForm.UploadExperimentOnly( parameterFile );
		}

		/// <summary>
		/// Same order as upload, with the main form's errors cleared first. The experiment starts
		/// only if at least one well is defined.
		/// </summary>
		private void buttonStart_Click(object sender, System.EventArgs e)
		{
			mainForm.concurrentManualRuns = 0;
			mainForm.errorManager.clearErrors();
			try
			{
				Save();
			}
			catch(Exception )
			{
			}
			
			if(!this.parameterFile.IsDefinedAnyWell())
			{
				Utils.Functions.ShowError("Unable to run the experiment none of the wells are defined.", this );
				mainForm.ResetState();
				return;
			}			
			mainForm.StartExperiment( parameterFile );
		}

		/// <summary>
		/// Only developer files store this flag. The change marks the file modified and is shown in
		/// the main form.
		/// </summary>
		private void checkBoxValueTransfer_CheckedChanged(object sender, System.EventArgs e)
		{
			if(parameterFile.IsDeveloperMode())
			{
				parameterFile.Modified = true;
				((DevParameterFile)parameterFile).valueTransfer = checkBoxValueTransfer.Checked;
				mainForm.ShowAsModified();
			}
		}

		private void buttonCreateParametFile_Click(object sender, System.EventArgs e)
		{
			mainForm.CreateParameterFileBasedOnTemplate( this );
		}

		/// <summary>
		/// The wells are written into the file before the check, so IsDefinedAnyWell sees the
		/// current grid. Completing writes through the page's stream and then locks the page:
		/// fields disabled, grid read-only, Create enabled and Complete disabled.
		/// </summary>
		private void buttonCompleteTemplatePFile_Click(object sender, System.EventArgs e)
		{			
			parameterFile.UpdateFileUsingWells();

			if( !parameterFile.IsDefinedAnyWell() )
			{
				Functions.ShowError("You have to define any well first!", this);
				return;
			}

			ParameterFile temp = (ParameterFile)parameterFile;
			temp.CompleteTemplateParameterFile(mainForm.LoggedIn, this.stream);
			buttonCompleteTemplatePFile.Enabled = false;
			buttonCreateParametFile.Enabled = true;
			mainForm.SetEnableSave();
			EnableAllSettings( false );
			this.wellsControl.Editable = false;
			Functions.ShowMessage("The template parameter file is completed and it cannot be modified any more.", this);
		}

		/// <summary>
		/// Closing is left to the main form, which decides about the current tab page.
		/// </summary>
		private void pictureBox1_Click(object sender, System.EventArgs e)
		{
			mainForm.AskToCloseCurrentTabPage();
		}
		//Undefine
		private void buttonUndefine_Click(object sender, EventArgs e)
		{
			// The main form's copy buffer is emptied first, even when no well is selected.
			mainForm.wellsCopyBuffer.Clear();
			if(wellsControl.getselectedWells().Count>0)
			{
				undefineSelectedWells();
				// Unlike Apply, which passes getCurrentControlState(), this passes
				// wellsControl.labelWell to the wells buffer.
				wellsControl.wellsBuffer.Apply(wellsControl.labelWell);	
				wellsControl.Refresh();
			}
			if( wellsControl.CanFocus )
				wellsControl.Focus();
		}

		private void numericMultiply_Leave(object sender, EventArgs e)
		{
			if( this.numericMultiply.ReadOnlyCyterix )
			{
				return;
			}
		}
				
		/// <summary>
		/// Returns the first program code 1 in the list. If that entry cannot be cast to Pulse1, a
		/// new Pulse1 with its default values is returned instead. Callers use it as the fallback
		/// for unset or differing pulse-1 values.
		/// </summary>
		private Pulse1 GetFirstPulse1()
		{
			IEnumerator en = this.comboBoxPC1.Items.GetEnumerator();
			en.MoveNext();
			try
			{
				return (Pulse1)en.Current;
			}
			catch(System.InvalidCastException)
			{				
				Pulse1 assigned = new Pulse1(); //default values
				return assigned;
			}
		}
		
		/// <summary>
		/// Pulse-2 version of GetFirstPulse1, with the same fallback to a new Pulse2.
		/// </summary>
		private Pulse2 GetFirstPulse2()
		{
			IEnumerator en = this.comboBoxPC2.Items.GetEnumerator();
			en.MoveNext();
			try
			{
				return (Pulse2)en.Current;
			}
			catch(System.InvalidCastException)
			{				
				Pulse2 assigned = new Pulse2();
				return assigned;
			}
		}

		private void numericMultiply_Enter(object sender, EventArgs e)
		{
			lastVolume = numericMultiply.Value;
		}

		private void numericMultiply_ValueChanged(object sender, EventArgs e)
		{
			// The user's change of the volume invalidates the chosen program code 2 and cell-type
			// code, so both are cleared. The pulse-2 handler then tries to match them again from
			// the numerics.
			comboBoxPC2.SelectedIndex = -1;
			comboBoxCTC.SelectedIndex = -1;
			// sender is passed on, so the step check and rounding in the pulse-2 handler apply to
			// the volume field itself.
			numericPulse2Physical_ValueChanged(sender, e);
		}
		
		/// <summary>
		/// Walks the list to the given index, giving the same item as comboBoxCTC.Items[index], or
		/// null past the end.
		/// </summary>
		private object CtcObject(int index)
		{
			IEnumerator en = this.comboBoxCTC.Items.GetEnumerator();
			int i = 0;
			while( en.MoveNext())
			{
				if( i == index)
					return en.Current;
				i++;
			}
			return null;
		}

		/// <summary>
		/// Read-only files are left untouched. Developer files are saved through the
		/// DevParameterFile cast, so that type's Save is called. The label then shows the saver's
		/// login and the local time.
		/// </summary>
		public void Save()
		{
			if( !this.Editable )
				return;

			if( parameterFile.IsDeveloperMode() )
			{
				DevParameterFile dparam = (DevParameterFile)this.parameterFile;
				dparam.Save(this.mainForm.LoggedIn, this.stream );			
			}
			else
			{
				parameterFile.Save(mainForm.LoggedIn, this.stream );						
			}

			mainForm.SetEnableSave();
			this.labelLastModified.Text = mainForm.LoggedIn.Login + ", " + DateTime.Now;
		}

		/// <summary>
		/// FileMode.Create creates or truncates the file, and FileShare.None keeps it exclusive
		/// while open. The page takes the file over: author set to the logged-in login, file and
		/// grid made editable, content saved to the new stream. Only then is the old stream closed
		/// and replaced, so Save writes to the new file from here on.
		/// </summary>
		public void SaveAs(string file)
		{
			System.IO.Stream stre;
			stre = System.IO.File.Open( file, FileMode.Create, FileAccess.ReadWrite, FileShare.None);
			
			if(parameterFile.IsDeveloperMode())
			{
				DevParameterFile dparam = (DevParameterFile)this.parameterFile;
				dparam.Author = mainForm.LoggedIn.Login;
				parameterFile.Editable = true;
				wellsControl.Editable = true;
				dparam.Save(this.mainForm.LoggedIn, stre );			
			}
			else
			{
				parameterFile.Author = mainForm.LoggedIn.Login;				
				wellsControl.Editable = true;
				parameterFile.Editable = true;
				parameterFile.Save(mainForm.LoggedIn, stre );						
			}

			this.stream.Close();
			this.stream = stre;

			fileName = file;
			labelLastModified.Text = mainForm.LoggedIn.Login + ", " + DateTime.Now;			
			labelAuthor.Text =  mainForm.LoggedIn.Login;
			labelFile.Text = file;
		}

		public void ShowReport()
		{
			// The report is shown modally and reads the file, the grid and the logged-in user.
			ParameterReportForm prf = new ParameterReportForm(parameterFile, wellsControl, mainForm.LoggedIn);
			prf.ShowDialog();
		}
		
		/// <summary>
		/// Any exception from closing is caught and dropped, so callers can close a page whose
		/// stream is already closed.
		/// </summary>
		public void CloseStream()
		{
			try
			{
				stream.Close();
			}
			catch{}
		}
	}
}
