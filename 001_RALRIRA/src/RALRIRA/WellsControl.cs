/*
 * Draws a grid of wells on a panel, with rows lettered from 'A' and columns numbered from 1, and
 * lets the user select rectangular blocks of wells with the mouse or arrow keys, then copy, paste,
 * auto-fill or undefine their settings. Mouse and key handlers move the two frame corners point1
 * and point2; CalculateSelectedArea turns them into selectedArea, and addSelectedWellsToBuf syncs
 * selectedWells with it, raising the delegates event for every well whose selection changes. Edits
 * go through LabelWell.ApplySettings or the Set* methods and are then recorded with
 * wellsBuffer.Apply, which Ctrl+Z and Ctrl+Y read back through Undo and Redo. Copied wells live in
 * tabPageForm.mainForm.wellsCopyBuffer, which other code can also reach. The property getters
 * return the value the selected wells share, or throw UndefinedValueException when a selected well
 * is undefined or the values differ.
 */
using System;
using System.Collections;
using System.Drawing;
using System.Windows.Forms;
using RALRIRA.Utils;

namespace RALRIRA
{
	/// <summary>
	/// WellsControl class.
	/// </summary>
	public class WellsControl : System.Windows.Forms.Panel
	{
		/// <summary>
		/// Shift+arrow history for the selection frame. The first word is the key just pressed and
		/// the second is the edge that moved, so RightLeft means Shift+Right moved the left edge.
		/// </summary>
		private enum MovingDirection
		{
			NotInitialised = -1,
			RightRight,
			RightLeft,
			LeftLeft,
			LeftRight,
			UpUp,
			UpDown,
			DownDown,
			DownUp
		};

		/// <summary>
		/// Passed to the WellsBuffer constructor as its size.
		/// </summary>
		private const int SIZE_OF_BUFFER = 10;
		/// <summary>
		/// Pixel pitch of the grid, and also its margin: the well in row i, column j sits at (FRAME
		/// + j*FRAME, FRAME + i*FRAME), so row 1, column 2 sits at (75, 50).
		/// </summary>
		private const int FRAME = 25;
		/// <summary>
		/// Added to a frame corner so that the point used for hit testing falls inside a well, not
		/// in the gap between wells.
		/// </summary>
		private const int PIECE = 7;
		/// <summary>
		/// Diameter of the inner dot drawn for no_program_control wells.
		/// </summary>
		private const int NO_PROG_SIZE = 7;
		/// <summary>
		/// Offset of the inner dot and of the diamond from the well's top-left corner.
		/// </summary>
		private const int SHIFT = 4;
		private const int RECT_HEIGHT = 4;
		/// <summary>
		/// Length that drawLabelWellDefinedProgramType requires of its colour table.
		/// </summary>
		private const int COUNT_OF_COLORS = 5;
		
		/// <summary>
		/// Wells indexed as [row][column]. The constructor does not add them to Controls: they hold
		/// data and act as layout rectangles for OnPaint and hit testing. Undo and Redo replace the
		/// whole array, so any reference kept to the old array does not change with it.
		/// </summary>
		public LabelWell[][] labelWell;
		/// <summary>
		/// Top-left target well for pasteOperation. It is set to the selection's top-left well on
		/// mouse up, and to the well under the target point when Right is pressed.
		/// </summary>
		private LabelWell labelWellWherePaste = null;
		/// <summary>
		/// selectingUsingMouse while the frame is drawn or moved normally; autoFill from a press on
		/// the frame's bottom-right handle until the button is released.
		/// </summary>
		private wellControlState state = wellControlState.selectingUsingMouse;
		public WellsBuffer wellsBuffer;
		/// <summary>
		/// Raised with a well and true when that well's selection changes, and with null after a
		/// selection is cleared. It is invoked without a null check, so it needs a subscriber
		/// before any mouse or key input arrives.
		/// </summary>
		public event WellsControlEventDelegate delegates;
		/// <summary>
		/// Currently selected wells. addSelectedWellsToBuf keeps this list in line with each well's
		/// IsSelected state, adding wells in row-major scan order.
		/// </summary>
		public ArrayList selectedWells;
		private ArrayList selectedWellsCopyMode;
		/// <summary>
		/// Clones of the selection taken when an auto-fill drag starts; they are the pattern
		/// repeated by endOfAutoFillCopy.
		/// </summary>
		private ArrayList copyWellsByAutoFill;
		Label labelMode;
		private bool eventsEnabled = true;
		private Label[] labelsDescH;
		private Label[] labelsDescV;
		private bool editable = false;
		/// <summary>
		/// Frame corners in control pixels, in no particular order; CalculateSelectedArea
		/// normalises them into selectedArea.
		/// </summary>
		private Point point1;
		private Point point2;
		private Pen penSelection;
		private Rectangle selectedArea;
		private Rectangle allowedArea;
		private Brush brushSelectedWell;
		private Brush brushEnablePaste;
		private Brush brushDefinedWell;
		private Brush brushNotDefinedWell;
		private Brush brushCorruptedWell;
		private Pen penControl3DEffect;
		private Brush brushCopyWell;
		private Brush brushDraggedWell;
		/// <summary>
		/// Half the side of the square auto-fill handle centred on the frame's bottom-right corner;
		/// see hasCommonArea.
		/// </summary>
		private int AUTOFILL_RECTANGE_SITE = 5;
		private TabPageForm tabPageForm;
		/// <summary>
		/// Edge history for Shift+Up and Shift+Down, kept apart from the horizontal one so the two
		/// axes grow and shrink independently.
		/// </summary>
		private WellsControl.MovingDirection VerticalMoving = WellsControl.MovingDirection.NotInitialised;
		private WellsControl.MovingDirection HorizontalMoving = WellsControl.MovingDirection.NotInitialised;

		private System.Windows.Forms.ContextMenu contextMenu1;
		private System.Windows.Forms.MenuItem menuItemCopy;
		public System.Windows.Forms.MenuItem menuItemPaste;
		private System.Windows.Forms.MenuItem menuItemUndefine;
		private System.Windows.Forms.Label lblQuitCopy;

		public WellsControl(TabPageForm tabPageForm) : base()
		{
			this.BackColor = Color.FromArgb(232, 241, 255);
			this.tabPageForm = tabPageForm;
			this.MouseHover += new EventHandler(WellsControl_MouseHover);
			this.MouseMove += new MouseEventHandler(move);
			wellsBuffer = new WellsBuffer(SIZE_OF_BUFFER);
			selectedWells = new ArrayList();
			selectedWellsCopyMode = new ArrayList();
			copyWellsByAutoFill = new ArrayList();
			// "this" panel
			this.SuspendLayout();
			// 2 dim array for holding all label wells in a compact array
			labelWell = new LabelWell[Constants.rowsNumber][];
			lblQuitCopy = new Label();
			// array for horizontal descriptions
			labelsDescH = new Label[Constants.columnsNumber];
			// Column headings go in a row below the grid, at y = FRAME + rowsNumber*FRAME, each
			// aligned with its column's x position.
			for (int i = 0; i < Constants.columnsNumber; i++)
			{
				labelsDescH[i] = new Label();
				labelsDescH[i].ForeColor = Color.Black;
				labelsDescH[i].BackColor = Color.Transparent;
				labelsDescH[i].Size = new Size(20,15);
				labelsDescH[i].Text = i + 1 + "";
				labelsDescH[i].TextAlign = ContentAlignment.MiddleLeft;
				labelsDescH[i].Location = new Point(i * FRAME + FRAME, FRAME + Constants.rowsNumber * FRAME);
				this.Controls.Add(labelsDescH[i]);
			}
			// array for vertical descriptions
			labelsDescV = new Label[Constants.rowsNumber];
			// Row headings 'A', 'B', ... go at x = 5, left of the first column, each aligned with
			// its row.
			for (int i = 0; i < Constants.rowsNumber; i++)
			{
				labelsDescV[i] = new Label();
				labelsDescV[i].ForeColor = Color.Black;
				labelsDescV[i].BackColor = Color.Transparent;
				labelsDescV[i].Size = new Size(20,15);
				labelsDescV[i].Text = (char)(65 + i) + "";
				labelsDescV[i].TextAlign = ContentAlignment.MiddleLeft;
				labelsDescV[i].Location = new Point(5, FRAME + i * FRAME);
				this.Controls.Add(labelsDescV[i]);
			}
			// LabelWell's
			for (int i = 0; i < labelWell.Length; i++)
			{
				labelWell[i] = new LabelWell[Constants.columnsNumber];
				for (int j = 0; j < labelWell[i].Length; j++)
				{
					// Each well gets its grid indices plus its letter and number labels; i = 1, j
					// = 2 gives "B" and "3".
					labelWell[i][j] = new LabelWell(i, j, ((char)(65 + i)) + "", (j + 1) + "");
					labelWell[i][j].Location = new Point(FRAME + j * FRAME, FRAME + i * FRAME);
					labelWell[i][j].Size = new Size(15, 15);
				}
			}
			
			// marked area variables
			allowedArea = new System.Drawing.Rectangle(FRAME - labelWell[0][0].Size.Width / 2,
													   FRAME - labelWell[0][0].Size.Height / 2,
													   Constants.columnsNumber * FRAME + labelWell[0][0].Size.Width / 2,
													   Constants.rowsNumber * FRAME + labelWell[0][0].Size.Height / 2);
			penSelection = new Pen(Color.Red, 1);	// changes for state
			brushSelectedWell = new SolidBrush(Color.FromArgb(140, 255, 255, 0));
			brushDefinedWell = new SolidBrush(Constants.wellColorDefined);
			brushNotDefinedWell = new SolidBrush(Constants.wellColorNotDefined);
			brushCorruptedWell = new SolidBrush(Color.Red);
			penControl3DEffect = new Pen(Constants.wellColor3D, 1);
			brushCopyWell = new SolidBrush(Constants.wellColorCopy);
			brushDraggedWell = new SolidBrush(Color.FromArgb(140, 255, 130, 140));
			brushEnablePaste = new SolidBrush(Color.FromArgb(140, 255, 20, 0));
			// event's
			this.MouseDown += new System.Windows.Forms.MouseEventHandler(this.WellsControl_MouseDown);
			this.MouseUp += new System.Windows.Forms.MouseEventHandler(this.WellsControl_MouseUp);
			this.MouseMove += new System.Windows.Forms.MouseEventHandler(this.WellsControl_MouseMove);
			this.Click += new EventHandler(this.WellsControl_Click);
			labelMode = new Label();		
		
			// Label shown below the grid; it starts hidden.
			labelMode.Location = new Point(100, 50 + Constants.rowsNumber * FRAME);
			labelMode.Size = new Size(90, 20);
			labelMode.Text = "Copy mode";
			labelMode.TextAlign = ContentAlignment.MiddleCenter;
			labelMode.ForeColor = Color.Yellow;
			labelMode.Visible = false;
			this.Controls.Add(labelMode);
			
			this.ResumeLayout(false);
			// All drawing happens in OnPaint; double buffering paints each frame off-screen before
			// showing it, so repainting on every mouse move does not flicker.
			this.SetStyle(ControlStyles.UserPaint, true);
			this.SetStyle(ControlStyles.AllPaintingInWmPaint, true);
			this.SetStyle(ControlStyles.DoubleBuffer, true);
		}

		/// <summary>
		/// Both this and move set the Cursor property back to default, while WellsControl_MouseMove
		/// sets Cursor.Current to a cross over the auto-fill handle.
		/// </summary>
		private void WellsControl_MouseHover(object sender, EventArgs e)
		{
			this.Cursor = Cursors.Default;
		}

		private void move(object sender, MouseEventArgs e)
		{
			this.Cursor = Cursors.Default;
		}
		
		/// <summary>
		/// Builds a new menu each time Editable is set. Paste is enabled only if the shared copy
		/// buffer holds wells at the moment the menu is built; Copy and Ctrl+C enable it later.
		/// </summary>
		private void CreateContextMenu() 
		{
			contextMenu1 = new ContextMenu();
			this.ContextMenu = contextMenu1;
			menuItemCopy = new MenuItem();
			menuItemPaste = new MenuItem();
			menuItemUndefine = new MenuItem();
			// 
			// menuItemCopy
			// 			
			menuItemCopy.Index = 0;
			menuItemCopy.Text = "Copy";
			menuItemCopy.DefaultItem = false;
			menuItemCopy.Click +=new EventHandler(this.menuItemCopy_Click);
			// 
			// menuItemPaste
			// 			
			menuItemPaste.Index = 1;
			menuItemPaste.Text = "Paste";
			if(tabPageForm.mainForm.wellsCopyBuffer.Count>0)
				menuItemPaste.Enabled = true;
			else
				menuItemPaste.Enabled = false;
			menuItemPaste.Click +=new EventHandler(this.menuItemPaste_Click);
			// 
			// menuItemUndefine
			// 			
			menuItemUndefine.Index = 2;
			menuItemUndefine.Text = "Undefine";
			menuItemUndefine.Click +=new EventHandler(this.menuItemUndefine_Click);

			this.ContextMenu.MenuItems.Add(menuItemCopy);
			this.ContextMenu.MenuItems.Add(menuItemPaste);
			this.ContextMenu.MenuItems.Add(menuItemUndefine);
		}
		
		/// <summary>
		/// Replaces the shared copy buffer with clones of the selected wells, so wells copied
		/// earlier are dropped even when nothing is selected now.
		/// </summary>
		private void menuItemCopy_Click(Object source, EventArgs args) {
			menuItemPaste.Enabled = true;
			this.state = wellControlState.selectingUsingMouse;
			//clear copy buffer
			tabPageForm.mainForm.wellsCopyBuffer.Clear();
			if(selectedWells.Count >0){
				for(int i =0; i < selectedWells.Count; i++){
					//fill copy buffer
					tabPageForm.mainForm.wellsCopyBuffer.Add(((LabelWell)selectedWells[i]).Clone());
				}
				
				this.Refresh();
			}
		}

		public void setCopyEnv(){
			this.Refresh();	
		}

		/// <summary>
		/// Works only when the parameter file is editable. With exactly one selected well, copyAll
		/// places the whole copied block with its top-left on that well; with more, copyByMouse
		/// repeats the block inside the selection. In both cases the form controls are refreshed
		/// from the selection, and the grid is recorded in wellsBuffer so the paste can be undone.
		/// </summary>
		private void menuItemPaste_Click(Object source, EventArgs args) {
			if (tabPageForm.ParameterFile.Editable) {
				if(tabPageForm.mainForm.wellsCopyBuffer.Count > 0 && selectedWells.Count == 1){
					copyAll(tabPageForm.mainForm.wellsCopyBuffer);
					this.Refresh();
					ArrayList wellsStates = tabPageForm.compareSelectedWells();
					tabPageForm.setControlsStateOnForm(wellsStates);					
					wellsBuffer.Apply(labelWell);
				} else if(tabPageForm.mainForm.wellsCopyBuffer.Count > 0 && selectedWells.Count > 0){
					copyByMouse(tabPageForm.mainForm.wellsCopyBuffer);
					this.Refresh();
					ArrayList wellsStates = tabPageForm.compareSelectedWells();
					tabPageForm.setControlsStateOnForm(wellsStates);			
					wellsBuffer.Apply(labelWell);					
				}			
			}
		}

		/// <summary>
		/// tabPageForm.undefineSelectedWells does the undefining; this handler then records the
		/// grid for undo and repaints. The copy buffer is cleared first, even when nothing is
		/// selected.
		/// </summary>
		private void menuItemUndefine_Click(Object source, EventArgs args) {
			//clearcopyBuffer
			tabPageForm.mainForm.wellsCopyBuffer.Clear();
			if (selectedWells.Count > 0)
			{
				tabPageForm.undefineSelectedWells();
				wellsBuffer.Apply(labelWell);
				this.Refresh();
			}
		}
		
		/// <summary>
		/// Records the grid for undo and repaints. It does not undefine anything itself, so callers
		/// change the wells before calling it.
		/// </summary>
		public void undefineWells(){
			//clearcopyBuffer
			tabPageForm.mainForm.wellsCopyBuffer.Clear();
			if (selectedWells.Count > 0){
				wellsBuffer.Apply(labelWell);				
				this.Refresh();
			}
		}

		public void WellsControl_Click(object source, EventArgs args)
		{
			if(this.CanFocus) {
				this.Focus();
			}
		}

		/// <summary>
		/// Places a block of wells so that its top-left well lands on labelWellWherePaste. For a
		/// block spanning rows 1-2 and columns 3-4, pasted at C1 (row 2, column 0), the offsets are
		/// rowDiff = 1 and columnDiff = -3. Cells past the last row or column are skipped.
		/// </summary>
		private void pasteOperation(ArrayList wells)
		{
			// Without a target nothing is pasted.
			if(labelWellWherePaste == null)
				return;

			// The bounds start past the grid in the direction of the search so that the first well
			// always replaces them.
			int minRow = Constants.rowsNumber;
			int minCol = Constants.columnsNumber;
			int maxRow = -1;
			int maxCol = -1;
			
			ArrayList clonedWellsFromBuffer = new ArrayList();
			
			// check lenth and width of selection
			foreach(object obj in wells) {
				LabelWell l = (LabelWell)obj;
				if(minRow > l.RowNumber)
					minRow = l.RowNumber;
				if(minCol > l.ColumnNumber)
					minCol = l.ColumnNumber;
				if(maxRow < l.RowNumber)
					maxRow = l.RowNumber;
				if(maxCol < l.ColumnNumber)
					maxCol = l.ColumnNumber;
				clonedWellsFromBuffer.Add(((LabelWell)l.Clone()));
			}
			// set labelWell[selectedRow][selectedColumn] as left upper corner " start copy point" 
			int selectedRow = labelWellWherePaste.RowNumber;
			int selectedColumn = labelWellWherePaste.ColumnNumber;
			int rowDiff = selectedRow - minRow;
			int columnDiff = selectedColumn - minCol;
			
			foreach(object obj in clonedWellsFromBuffer) {	
				LabelWell l = (LabelWell)obj;
				// Only the upper bounds need checking: every cell's row is at least minRow, so its
				// target row is at least selectedRow, and the same holds for columns.
				if(l.RowNumber+rowDiff < Constants.rowsNumber)
					if(l.ColumnNumber+columnDiff < Constants.columnsNumber)
						labelWell[l.RowNumber+rowDiff][l.ColumnNumber+columnDiff].ApplySettings(l);
			}
			
			// Flags the parameter file as changed before repainting.
			tabPageForm.ParameterFileModified();
			this.Refresh();
		}
		
		/// <summary>
		/// Actually it is a main drawing function.
		/// It is overraded base class function.
		/// </summary>
		protected override void OnPaint(PaintEventArgs args) 
		{
			// The border is painted first, then the wells, then the selection frame, so the frame
			// stays on top of the wells it encloses.
			Graphics graph = args.Graphics;
			base.OnPaint(args);

			// Draw Background
			if(state == wellControlState.selectingUsingMouse)
				draw3DEffect(graph);
			// Draw LabelWells
			drawLabelWells(graph);
			// Draw Marked area
			drawSelectedArea(graph);
		}

		/// <summary>
		/// White lines along the left and top edges and grey lines along the right and bottom edges
		/// give the panel a raised look. Both pens are created per paint and disposed here.
		/// </summary>
		private void draw3DEffect(System.Drawing.Graphics g)
		{
			int width = this.Width;
			int height = this.Height;
			Point[] linesWhite = {
									new Point(1, height),
									new Point(1, 1),
									new Point(width - 1, 1)
								 };
			Point[] linesGrey = {
									new Point(width -1, 1),
									new Point(width - 1, height - 1),
									new Point(1, height - 1)
								};
			Pen penWhite = new Pen(Color.White, 1);
			Pen penGray = new Pen(Color.Gray, 2);
			g.DrawLines(penWhite, linesWhite);
			g.DrawLines(penGray, linesGrey);
			penWhite.Dispose();
			penGray.Dispose();
		}

		private void drawSelectedArea(Graphics g)
		{
			if(this.state == wellControlState.selectingUsingMouse || 
				this.state == wellControlState.autoFill)
			{
				g.DrawRectangle(this.penSelection, this.selectedArea);
			}
		}

		// painting every labelWell due to thire state		
		private void drawLabelWells(System.Drawing.Graphics g) 
		{
			// A well with an error message is drawn red whether or not it is defined; otherwise
			// Defined picks between the program-type drawing and the plain undefined fill.
			foreach (Array array in this.labelWell)
			{
				foreach (LabelWell curLabelWell in array) 
				{ 
					if (curLabelWell.ErrMsg != null)
					{
						drawLabelWellCorrupted(g, curLabelWell);
					} 
					else if (curLabelWell.Defined) 
					{
						drawLabelWellDefined(g, curLabelWell);
					} 
					else if (!curLabelWell.Defined) 
					{
						drawLabelWellNotDefined(g, curLabelWell);
					}
				}
			}
		}

		private void drawLabelWellDefined(Graphics g, LabelWell labelWell) 
		{	
			// Index pairs per program type: 0 fills and 1 draws the diamond for
			// no_DNA_control_program, 2 fills and 3 draws the inner dot for no_program_control,
			// and 4 fills standard_program.
			Color[] colors = {
								Constants.wellColorDefined,
								Constants.wellColorNotDefined,
								Constants.wellColorNotDefined,
								Constants.wellColorDefined,
								Constants.wellColorDefined
							 };
			drawLabelWellDefinedProgramType(colors, g, labelWell);
		}

		private void drawLabelWellNotDefined(Graphics g, LabelWell labelWell) 
		{
			int x = labelWell.Location.X;
			int y = labelWell.Location.Y;
			int width = labelWell.Size.Width;
			int height = labelWell.Size.Height;
			
			Brush brush = brushNotDefinedWell;
			
			g.FillEllipse(brush, x, y, width, height);
			g.DrawEllipse(penControl3DEffect, x, y, width, height);
		}

		private void drawLabelWellCorrupted(Graphics g, LabelWell labelWell) 
		{
			int x = labelWell.Location.X;
			int y = labelWell.Location.Y;
			int width = labelWell.Size.Width;
			int height = labelWell.Size.Height;

			g.FillEllipse(brushCorruptedWell, x, y, width, height);
			g.DrawEllipse(penControl3DEffect, x, y, width, height);
		}

		private void drawLabelWellDefinedProgramType(Color[] colors, Graphics g, LabelWell labelWell) 
		{
			int x = labelWell.Location.X;
			int y = labelWell.Location.Y;
			int width = labelWell.Size.Width;
	 		int height = labelWell.Size.Height;
			TypeOfProgram type = labelWell.ProgramType;
			
			// A single brush is reused and recoloured for each shape, then disposed at the end.
			Brush brush = new SolidBrush(colors[0]);
			if (colors.Length != COUNT_OF_COLORS){
				throw new Exception("Wrong size of Color table");
			}
			 
			switch (type)
			{
				case TypeOfProgram.no_DNA_control_program:
					((SolidBrush)brush).Color = colors[0];
					g.FillEllipse(brush, x, y, width, height);
					g.DrawEllipse(penControl3DEffect, x, y, width, height);
					((SolidBrush)brush).Color = colors[1];
					// There are points of diamend
					PointF[] points = 
						{
							new PointF(x + SHIFT, y + 1),
							new PointF(x + 13, y + 11),
							new PointF(x + 11, y + 14),
							new PointF(x + SHIFT - RECT_HEIGHT / 2, y + SHIFT)
						};
					byte[] types = {(byte)System.Drawing.Drawing2D.PathPointType.Line,
									(byte)System.Drawing.Drawing2D.PathPointType.Line,
									(byte)System.Drawing.Drawing2D.PathPointType.Line,
									(byte)System.Drawing.Drawing2D.PathPointType.Line}; 
					System.Drawing.Drawing2D.GraphicsPath path = new System.Drawing.Drawing2D.GraphicsPath(points, types);
					System.Drawing.Region region = new Region(path);
					g.FillRegion(brush, region);
				break;
				case TypeOfProgram.no_program_control:
					((SolidBrush)brush).Color = colors[2];
					g.FillEllipse(brush, x, y, width, height);
					g.DrawEllipse(penControl3DEffect, x, y, width, height);

					((SolidBrush)brush).Color = colors[3];
					// For a 15-pixel well the 7-pixel dot spans offsets 4 to 11, leaving 4 pixels
					// on each side, so it sits centred.
					g.FillEllipse(brush, x + SHIFT, y + SHIFT, NO_PROG_SIZE, NO_PROG_SIZE);

				break;
				case TypeOfProgram.standard_program: 
					((SolidBrush)brush).Color = colors[4];
					g.FillEllipse(brush, x, y, width, height);
					g.DrawEllipse(penControl3DEffect, x, y, width, height);
				break;
			}
			brush.Dispose();
		}

		/// <summary>
		/// Builds a rectangle from two corners given in any order. point1 (100, 80) and point2 (60,
		/// 120) give X 60, Y 80, width 40 and height 40.
		/// </summary>
		private void CalculateSelectedArea()
		{
			if(point1.X < point2.X)
				this.selectedArea.X = point1.X;
			else
				this.selectedArea.X = point2.X;
			if(point1.Y < point2.Y)
				this.selectedArea.Y = point1.Y;
			else
				this.selectedArea.Y = point2.Y;
			selectedArea.Width = Math.Abs(point1.X - point2.X);
			selectedArea.Height = Math.Abs(point1.Y - point2.Y);
		}

		/// <summary>
		/// Turning on event sending
		/// </summary>
		public void EnableEvents(bool enable)
		{
			this.eventsEnabled = enable;
		}

		/// <summary>
		/// Returns rowsNumber, one past the last row, when nothing is selected.
		/// </summary>
		private int GetTheSelectWellsFirstRow() {
			int result = Constants.rowsNumber;
			
			foreach (LabelWell wells in this.selectedWells)
			{
				if (result > wells.RowNumber)
					result = wells.RowNumber;
			}
			return result;
		}

		/// <summary>
		/// Returns columnsNumber, one past the last column, when nothing is selected.
		/// </summary>
		private int GetTheSelectWellsFirstColumn() {
			int result = Constants.columnsNumber;
			
			foreach (LabelWell wells in this.selectedWells)
			{
				if (result > wells.ColumnNumber)
					result = wells.ColumnNumber;
			}
			return result;
		}

		/// <summary>
		/// Only the left button acts, and only in the selecting state. A press on the frame's
		/// handle switches to autoFill and stores clones of the current selection as the fill
		/// pattern. A press anywhere else drops the selection, raises the event with null and
		/// starts a zero-size frame at the pointer.
		/// </summary>
		public void WellsControl_MouseDown(object source, MouseEventArgs mouseEargs)
		{
			if (mouseEargs.Button == MouseButtons.Left) // left click
			{
				if (state == wellControlState.selectingUsingMouse)
				{
					if (this.hasCommonArea(mouseEargs.X, mouseEargs.Y))
					{ // copy by mouse function
						System.Windows.Forms.Cursor.Current = Cursors.Cross;
						state = wellControlState.autoFill;
						copyWellsByAutoFill.Clear();
						for (int i = 0; i < selectedWells.Count; i++){
							copyWellsByAutoFill.Add(((LabelWell)selectedWells[i]).Clone());
						}
					} else {
						// if mous is not over autofill square, deselect all wells
						ClearSelectedWells();
						delegates(null,true);
						// start a new marking
						NewAreaSelected(mouseEargs.X, mouseEargs.Y);
					}
				}  
				else if (state == wellControlState.selectingUsingMouse)
				{
					ClearSelectedWells();
					delegates(null,true);
					NewAreaSelected(mouseEargs.X, mouseEargs.Y);
				}
			}
		}
		
		/// <summary>
		/// Repeats the stored pattern across the selection, counting from the pattern's own
		/// top-left corner; wellWidth and wellHeight hold that corner's column and row, and wt and
		/// ht are the selection's extent measured from it. Pattern A1..A2 with selection A1..A5
		/// gives wtCopy 2 and wt 5, so j runs 0, 1, 2 and targets columns 0 to 5. Column 5 is not
		/// selected and is skipped, leaving A1..A5 set to A1, A2, A1, A2, A1.
		/// </summary>
		private void copyByAutoFill(ArrayList copyWells){
			int wellWidth = minColFromWells(copyWells);
			int wellHeight = minRowFromWells(copyWells);
			int wtCopy = maxColumnFromWells(copyWells) - wellWidth + 1;
			int htCopy = maxRowFromWells(copyWells) - wellHeight + 1;
			int wt = maxColumnFromWells(selectedWells) - wellWidth + 1;
			int ht = maxRowFromWells(selectedWells) - wellHeight + 1;
			if(copyWells.Count == 0)
				throw new Exception("copyWellsByAutoFill has 0 elements");
			int firstRowNumber = minRowFromWells(copyWells);
			int firstColumnNumber = minColFromWells(copyWells);
			LabelWell firstCopyWell = labelWell[firstRowNumber][firstColumnNumber];

			int l = firstCopyWell.RowNumber;
			int k = firstCopyWell.ColumnNumber;
			LabelWell labelWellCW = null;
			for(int j= 0; wt-j*wtCopy > 0 ; j++){
				l = firstCopyWell.RowNumber;
				for(int i = 0; ht-i*htCopy>0; i++){
					for(int n = 0; n < copyWells.Count; n++){
						labelWellCW = (LabelWell)copyWells[n];
						k = wellWidth + (j*wtCopy + (labelWellCW.ColumnNumber - firstCopyWell.ColumnNumber));
						l = wellHeight + (i*htCopy + (labelWellCW.RowNumber - firstCopyWell.RowNumber));
						 // The lookup takes the column before the row; a target outside the
						 // selection returns -1 and is skipped.
						 int j_1 = getWellByRowColumn(selectedWells, k, l);
						if(j_1 == -1){
							//not found
						} else {
							((LabelWell)selectedWells[j_1]).ApplySettings(labelWellCW);
						}
					}
				}
			}
		}
		
		/// <summary>
		/// Places the copied block with its top-left on the selection's top-left well, walking
		/// target cells row by row while l and k walk the matching source row and column. Copying
		/// B2..C3 onto D5 fills rows 3 to 4 and columns 4 to 5 from source cells (1,1), (1,2),
		/// (2,1) and (2,2). Targets past the last row or column are skipped.
		/// </summary>
		private void copyAll(ArrayList copyWells){
			int firstRowNumber = minRowFromWells(selectedWells);  
			int firstColumnNumber = minColFromWells(selectedWells);  
			int ht = maxRowFromWells(copyWells) - minRowFromWells(copyWells) + 1;  
			int wt = maxColumnFromWells(copyWells) - minColFromWells(copyWells) + 1;  
			int l = minRowFromWells(copyWells);  
			for(int i = firstRowNumber; i < firstRowNumber + ht; i++){  
				int k = minColFromWells(copyWells);  
				for(int j = firstColumnNumber; j < firstColumnNumber + wt; j++){  
					if(j<Constants.columnsNumber && i<Constants.rowsNumber){  
						LabelWell labelWellCW = null;  
						foreach(LabelWell labelWell1 in copyWells){  
							if(labelWell1.ColumnNumber == k && labelWell1.RowNumber == l){
								labelWellCW=labelWell1;
							}
						}  
						LabelWell labelWellLW = labelWell[i][j];  
						k++;  
						labelWellLW.ApplySettings(labelWellCW);
					}  
				}  
				l++;  
			}  
		}
		
		/// <summary>
		/// Like copyByAutoFill, but the repeating starts at the selection's own top-left corner, so
		/// the copied block can land anywhere. The selection's extents decide how many copies fit,
		/// and only cells inside the selection change.
		/// </summary>
		private void copyByMouse(ArrayList copyWells){
			int wellWidth = minColFromWells(copyWells);
			int wellHeight = minRowFromWells(copyWells);
			int minSelectedColumn = minColFromWells(selectedWells);
			int minSelectedRow = minRowFromWells(selectedWells);
			// copy wells width and highness
			int wtCopy = maxColumnFromWells(copyWells) - wellWidth + 1;
			int htCopy = maxRowFromWells(copyWells) - wellHeight + 1;
			// selected wells - area
			int wtSelected = maxColumnFromWells(selectedWells) - minSelectedColumn + 1;
			int htSelected = maxRowFromWells(selectedWells) - minSelectedRow + 1;
			
			if(copyWells.Count == 0)
				throw new Exception("copyWellsByAutoFill has 0 elements");
			int firstRowNumber = minRowFromWells(copyWells);
			int firstColumnNumber = minColFromWells(copyWells);
			LabelWell firstCopyWell = labelWell[firstRowNumber][firstColumnNumber];
			int l = firstCopyWell.RowNumber;
			int k = firstCopyWell.ColumnNumber;
			LabelWell labelWellCW = null;
			for(int j= 0; wtSelected-j*wtCopy > 0 ; j++){
				l = firstCopyWell.RowNumber;
				for(int i = 0; htSelected-i*htCopy>0; i++){
					// choose well from copyWells[]
					for(int n = 0; n < copyWells.Count; n++){
						labelWellCW = (LabelWell)copyWells[n];
						k = minSelectedColumn + (j*wtCopy + (labelWellCW.ColumnNumber - firstCopyWell.ColumnNumber));
						l = minSelectedRow + (i*htCopy + (labelWellCW.RowNumber - firstCopyWell.RowNumber));
						 int j_1 = getWellByRowColumn(selectedWells, k, l);
						if(j_1==-1){
							//not found
						} else {
							((LabelWell)selectedWells[j_1]).ApplySettings(labelWellCW);
						}
					}
				}
			}
		}
		
		/// <summary>
		/// ChangeSelected toggles, so a well that is already selected ends up deselected.
		/// </summary>
		private void setSelcectedWellsAsSellected()
		{
			for(int i = 0; i < selectedWells.Count; i++)
			{
				((LabelWell)selectedWells[i]).ChangeSelected();
			}	
		}
		
		/// <summary>
		/// Called after an auto-fill drag shrank the frame on both axes. Every pattern well that is
		/// no longer in the selection gets Defined set to false directly in the grid.
		/// </summary>
		private void undefineByAutoFill(ArrayList copyWells){
			if(copyWells.Count == 0)
				throw new Exception("copyWellsByAutoFill has 0 elements");
			int row = 0;
			int col = 0;
			LabelWell labelWellCW = null;
			int n = -1;
			for(int i = 0; i < copyWells.Count; i++){
				labelWellCW = (LabelWell)copyWells[i];
				row = labelWellCW.RowNumber;
				col = labelWellCW.ColumnNumber;
				n = getWellByRowColumn(selectedWells, col, row);
				if(n == -1){
					//not found
					labelWell[row][col].Defined = false;
				}
			}
		}

		/// <summary>
		/// Returns 0 for an empty list, and the same holds for maxColumnFromWells.
		/// </summary>
		private int maxRowFromWells(ArrayList wells){
			LabelWell labelWell = null;
			int maxRow = 0;
			for(int i = 0; i < wells.Count; i++){
				labelWell = (LabelWell)wells[i];
				if(maxRow < labelWell.RowNumber){
					maxRow = labelWell.RowNumber;
				}
			}
			return maxRow;
		}
		
		private int maxColumnFromWells(ArrayList wells){
			LabelWell labelWell = null;
			int maxCol = 0;
			for(int i = 0; i < wells.Count; i++){
				labelWell = (LabelWell)wells[i];
				if(maxCol < labelWell.ColumnNumber){
					maxCol = labelWell.ColumnNumber;
				}
			}
			return maxCol;
		}
		
		/// <summary>
		/// Reads element 0 first, so the list must not be empty; an empty ArrayList throws
		/// ArgumentOutOfRangeException there. minColFromWells has the same precondition.
		/// </summary>
		private int minRowFromWells(ArrayList wells){
			LabelWell labelWell = (LabelWell)wells[0];
			int minRow = labelWell.RowNumber;
			for(int i = 0; i < wells.Count; i++){
				labelWell = (LabelWell)wells[i];
				if(minRow > labelWell.RowNumber){
					minRow = labelWell.RowNumber;
				}
			}
			return minRow;
		}
		
		private int minColFromWells(ArrayList wells){
			LabelWell labelWell = (LabelWell)wells[0];
			int minCol = labelWell.ColumnNumber;
			for(int i = 0; i < wells.Count; i++){
				labelWell = (LabelWell)wells[i];
				if(minCol > labelWell.ColumnNumber){
					minCol = labelWell.ColumnNumber;
				}
			}
			return minCol;
		}


		/// <summary>
		/// Gets the well with specified position
		/// </summary>
		/// <param name="wells">List containig wells</param>
		/// <param name="col">Column coordinate of well</param>
		/// <param name="row">Row coordinate of well</param>
		/// <returns>Position of well in array wells[]</returns>
		private int getWellByRowColumn(ArrayList wells, int col, int row){
			LabelWell labelWell = null;
			for(int i = 0; i < wells.Count; i++){
				labelWell = (LabelWell)wells[i];
				if(labelWell.RowNumber == row && labelWell.ColumnNumber == col){
					return i;
				}
			}
			return -1;
		}
		
		protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
		{
			// Only key-down messages are handled: 0x100 is WM_KEYDOWN and 0x104 is WM_SYSKEYDOWN,
			// so key-up and character messages never reach the switch. Returning true marks the
			// key as consumed. Unlisted keys and the messages that skip the switch are passed to
			// the base class. The plain arrows return false when there is nothing to move.
			if (msg.Msg == 0x100 || msg.Msg == 0x104)
				switch (keyData)
				{
					case Keys.Down:
						// The plain arrows are not consumed when there is no selection and the
						// frame has no height, so the base class can still use them, for example
						// to move focus.
						if(OutOfRange())
							return false;
						KeyDownCmd();
						break;
					case Keys.Up:
						if(OutOfRange())
							return false;
						KeyUpCmd();
						break;
					case Keys.Left:
						if(OutOfRange())
							return false;
						KeyLeftCmd();
						break;
					case Keys.Right:
						if(OutOfRange())
							return false;
						KeyRightCmd();
						break;
					// The Shift combinations skip OutOfRange because their commands return early
					// on an empty frame anyway.
					case Keys.Shift | Keys.Right:
						KeyShiftRightCmd();
						break;
					case Keys.Shift | Keys.Left:
						KeyShiftLeftCmd();
						break;
					case Keys.Shift | Keys.Up:
						KeyShiftUpCmd();
						break;
					case Keys.Shift | Keys.Down:
						KeyShiftDownCmd();
						break;
					case Keys.Control | Keys.S:
						KeyControlSCmd();
						break;
					case Keys.Control | Keys.C:
						KeyControlCCmd();
						break;
					case Keys.Control | Keys.V:
						KeyControlVCmd();
						break;
					case Keys.Control | Keys.D:
						KeyControlDCmd();
						break;
					case Keys.Control | Keys.Z:
						KeyControlZCmd();
						break;
					case Keys.Control | Keys.Y:
						KeyControlYCmd();
						break;
					// Ctrl+W and Ctrl+X are consumed with no action, so the base class never sees
					// them.
					case Keys.Control | Keys.W:
						break;
					case Keys.Control | Keys.X:
						break;
					default:
						return base.ProcessCmdKey(ref msg, keyData);
				}
			else
				return base.ProcessCmdKey(ref msg, keyData);
			return true;
		}

		/// <summary>
		/// True only when nothing is selected and the frame has zero height.
		/// </summary>
		private bool OutOfRange() {
			if (selectedWells.Count == 0 && selectedArea.Height == 0)
				return true;
			else return false;
		}

		private void KeyEscapeCmd() {
			this.state = wellControlState.selectingUsingMouse;
			this.Cursor = Cursors.Default;
			if(lblQuitCopy != null)
				lblQuitCopy.Text = "";
			tabPageForm.mainForm.wellsCopyBuffer.Clear();
			this.Refresh();
		}

		/// <summary>
		/// Redo hands back a whole grid array that replaces labelWell. The selection is then
		/// dropped and the frame collapsed to zero size, so the arrow keys stay inert until
		/// something new is selected; the null event lets listeners reset.
		/// </summary>
		private void KeyControlYCmd() {
			labelWell = wellsBuffer.Redo();
			if (this.selectedWells.Count > 0)
			{
				this.DeselectAllWells();
				this.selectedWells.Clear();
			}
			this.selectedArea.Width = 0;
			this.selectedArea.Height = 0;
			delegates(null,true);
			this.Refresh();
		}

		private void KeyControlSCmd() {
			tabPageForm.Save();
		}

		/// <summary>
		/// Undo counterpart of KeyControlYCmd, restoring the grid array from wellsBuffer.
		/// </summary>
		private void KeyControlZCmd() {
			labelWell = wellsBuffer.Undo();
			if (this.selectedWells.Count > 0) {
				this.DeselectAllWells();
				this.selectedWells.Clear();
			}
			this.selectedArea.Width = 0;
			this.selectedArea.Height = 0;
			delegates(null,true);
			this.Refresh();
		}

		/// <summary>
		/// Same effect as the Undefine menu item, except that the shared copy buffer is left as it
		/// is.
		/// </summary>
		private void KeyControlDCmd() {
			#region D
			if (selectedWells.Count > 0)
			{
				tabPageForm.undefineSelectedWells();
				wellsBuffer.Apply(labelWell);
				this.Refresh();
			}
			#endregion
		}

		/// <summary>
		/// Same effect as the Copy menu item: switches back to the selecting state and refills the
		/// shared buffer with clones of the selection.
		/// </summary>
		private void KeyControlCCmd() {
			#region Selected content
			menuItemPaste.Enabled = true;
			this.state = wellControlState.selectingUsingMouse;
			//clear copy buffer
			tabPageForm.mainForm.wellsCopyBuffer.Clear();
			if(selectedWells.Count > 0){
				for(int i =0; i < selectedWells.Count; i++){
					//fill copy buffer
					tabPageForm.mainForm.wellsCopyBuffer.Add(((LabelWell)selectedWells[i]).Clone());
				}
				this.Refresh();
			}
			#endregion
		}

		/// <summary>
		/// Same branching as the Paste menu item: one selected well pastes the whole block, several
		/// repeat it inside the selection.
		/// </summary>
		private void KeyControlVCmd() {
			if (tabPageForm.ParameterFile.Editable) {
				if(tabPageForm.mainForm.wellsCopyBuffer.Count > 0 && selectedWells.Count == 1){
					copyAll(tabPageForm.mainForm.wellsCopyBuffer);
					this.Refresh();
					ArrayList wellsStates = tabPageForm.compareSelectedWells();
					tabPageForm.setControlsStateOnForm(wellsStates);					
					wellsBuffer.Apply(labelWell);
				} else if(tabPageForm.mainForm.wellsCopyBuffer.Count > 0 && selectedWells.Count > 0){
					copyByMouse(tabPageForm.mainForm.wellsCopyBuffer);
					this.Refresh();
					ArrayList wellsStates = tabPageForm.compareSelectedWells();
					tabPageForm.setControlsStateOnForm(wellsStates);			
					wellsBuffer.Apply(labelWell);					
				}			
			}
		}

		/// <summary>
		/// Moves the one-well frame one pitch left. A frame hugging the well at x 75 has X 70, so
		/// the target is 70 - 25 + 7 = 52, inside the well at x 50..65. At the first column X is
		/// 20, which gives 2, not above 5, so nothing moves.
		/// </summary>
		private void KeyLeftCmd() {
			if (selectedArea.IsEmpty)
				return;
			if (state == wellControlState.selectingUsingMouse)
			{
				ClearSelectedWells();
				// The selection is already cleared at this point, even when the bound check below
				// then stops the move.
				int selectedX = selectedArea.X - FRAME + PIECE;
				int y = selectedArea.Y + PIECE;
				if (selectedX > 5 )
				{
					moveAboutKeys(selectedX, y);
				}
			}			
		}
		
		private void KeyRightCmd() {
			if (selectedArea.IsEmpty)
				return;
			if (state == wellControlState.selectingUsingMouse)
			{
				ClearSelectedWells();
				// One pitch right of the current frame, nudged inside the next well; the check
				// against Width - 30 stops the move past the last column.
				int selectedX = selectedArea.X + FRAME + PIECE;
				int y = selectedArea.Y + PIECE;
				if (selectedX < this.Width - 30) 
				{
					if (state == wellControlState.selectingUsingMouse)
					{
						// Records the well under the new point as the paste target; it is null if
						// the point lands between wells.
						labelWellWherePaste = this.GetLabelWellAtPosition(selectedX, y);
					}
					moveAboutKeys(selectedX, y);
				}
			}
		}
		
		private void KeyUpCmd() {
			if (selectedArea.IsEmpty)
				return;
			if (state == wellControlState.selectingUsingMouse)
			{
				ClearSelectedWells();
				// Vertical counterpart of KeyLeftCmd: the frame's Y minus one pitch, plus PIECE,
				// must stay above 5, so the first row cannot move up.
				int x = selectedArea.X + PIECE;
				int selectedY = selectedArea.Y - FRAME + PIECE;
				if (selectedY > 5 ) 
				{
					moveAboutKeys(x, selectedY);
				}
			}
		}
		
		private void KeyDownCmd() {
			if (selectedArea.IsEmpty)
				return;
			if (state == wellControlState.selectingUsingMouse)
			{
				ClearSelectedWells();
				int x = selectedArea.X + PIECE;
				// One pitch down; the 30 px margin against the control height and the well lookup
				// at the target point stop the move past the last row.
				int selectedY = selectedArea.Y + FRAME + PIECE;
				if (selectedY < this.Height - 30 && GetLabelWellAtPosition(x, selectedY) != null)
				{
					moveAboutKeys(x, selectedY);
				}
			}			
		}
		
		/// <summary>
		/// movinf selectedArea about various x and y points
		/// </summary>
		/// <param name="x">x point</param>
		/// <param name="y">y point</param>
		private void moveAboutKeys(int x, int y)
		{
			delegates(null,true);
			NewAreaSelected(x, y);
			markedAsSelected();
			this.Refresh();
		}

		/// <summary>
		/// Sets both corners at once and snaps the frame around the wells it now selects. The last
		/// argument is not read.
		/// </summary>
		private void moveAboutKeysPlusShift(Point pt1, Point pt2, bool pt)
		{
			this.SelectedAreaChanged(pt1, pt2);
			markedAsSelected();
			this.Refresh();
		}		

		
		/// <summary>
		/// Shift+arrow grows or shrinks the frame by one FRAME pitch. HorizontalMoving remembers
		/// which edge moved last. RightRight and LeftRight move the right edge; LeftLeft and
		/// RightLeft move the left edge. A reversal therefore shrinks the frame from the side that
		/// last grew.
		/// </summary>
		private void KeyShiftRightCmd() {
			// reight so current << 1
			if (!selectedArea.IsEmpty) 
			{
				if (state == wellControlState.selectingUsingMouse)
				{
					// The right edge and top, and the left edge and bottom, are taken as opposite
					// corners so the rebuilt frame covers the same area. A frame at X 70 with
					// width 25 has its right edge at 95; growing it gives 120, which covers the
					// next well at x 100.
					int selectedX = selectedArea.X + selectedArea.Width;
					int selectedY = selectedArea.Y;
					int selectPoint1X = selectedArea.X;
					int selectPoint1Y = selectedArea.Y + selectedArea.Height;
					if (this.HorizontalMoving == MovingDirection.NotInitialised || HorizontalMoving == MovingDirection.RightRight ||
						this.HorizontalMoving == MovingDirection.LeftRight) 
					{
						selectedX += FRAME;
						this.HorizontalMoving = MovingDirection.RightRight;
					}
					else if (this.HorizontalMoving == MovingDirection.RightLeft ||
						this.HorizontalMoving == MovingDirection.LeftLeft)
					{
						selectPoint1X += FRAME;
						this.HorizontalMoving = MovingDirection.RightLeft;
						// Shrinking the left edge until it meets the right edge would leave no
						// width, so the move switches to growing the right edge instead.
						if (selectedX == selectPoint1X)
						{
							this.HorizontalMoving = MovingDirection.RightRight;
							selectedX += FRAME;
						}
					}
					// Growth stops one pitch short of the control's right side.
					if (selectedX < this.Width - FRAME) 
					{						
						moveAboutKeysPlusShift(new Point(selectedX, selectedY), new Point(selectPoint1X, selectPoint1Y), true);
					} 				
				}				
			}
		}
		
		private void KeyShiftLeftCmd() {
			if (!selectedArea.IsEmpty) 
			{
				if (state == wellControlState.selectingUsingMouse)
				{
					int selectedX = selectedArea.X + selectedArea.Width;
					int selectedY = selectedArea.Y;
					int selectPoint1X = selectedArea.X;
					int selectPoint1Y = selectedArea.Y + selectedArea.Height;
					// Mirror of KeyShiftRightCmd: grows the left edge unless the right edge moved
					// last, in which case the right edge comes back one pitch.
					if (this.HorizontalMoving == MovingDirection.NotInitialised || HorizontalMoving == MovingDirection.LeftLeft ||
						this.HorizontalMoving == MovingDirection.RightLeft) 
					{
						selectPoint1X -= FRAME;
						this.HorizontalMoving = MovingDirection.LeftLeft;
					} 
					else if (this.HorizontalMoving == MovingDirection.LeftRight ||
						this.HorizontalMoving == MovingDirection.RightRight) 
					{
						selectedX -= FRAME;
						this.HorizontalMoving = MovingDirection.LeftRight;
						if (selectedX == selectPoint1X)
						{
							this.HorizontalMoving = MovingDirection.LeftLeft;
							selectPoint1X -= FRAME;
						}
					}
					// The left edge must stay right of x 7, which keeps the first column inside
					// the frame.
					if (selectPoint1X > 7 ) 
					{
						moveAboutKeysPlusShift(new Point(selectedX, selectedY), new Point(selectPoint1X, selectPoint1Y), true);
					} 				
				}				
			}
		}
		
		private void KeyShiftUpCmd() {
			if (!selectedArea.IsEmpty) 
			{
				if (state == wellControlState.selectingUsingMouse)
				{
					int selectedX = selectedArea.X + selectedArea.Width;
					int selectedY = selectedArea.Y + selectedArea.Height;
					int selectPoint1X = selectedArea.X;
					int selectPoint1Y = selectedArea.Y;
					// Vertical counterpart of KeyShiftLeftCmd, driven by VerticalMoving. UpUp and
					// DownUp move the top edge; UpDown and DownDown move the bottom edge.
					if (this.VerticalMoving == MovingDirection.NotInitialised ||
						this.VerticalMoving == MovingDirection.UpUp ||
						this.VerticalMoving == MovingDirection.DownUp) 
					{
						selectPoint1Y -= FRAME;
						this.VerticalMoving = MovingDirection.UpUp;
					}
					else if (this.VerticalMoving == MovingDirection.UpDown ||
						this.VerticalMoving == MovingDirection.DownDown) 
					{
						selectedY -= FRAME;
						this.VerticalMoving = MovingDirection.UpDown;
						// When the bottom edge reaches the top edge the move switches to growing
						// the top edge.
						if (selectedY == selectPoint1Y)
						{
							this.VerticalMoving = MovingDirection.UpUp;
							selectPoint1Y -= FRAME;
						}
					}
					if (selectPoint1Y > 7 ) 
					{
						moveAboutKeysPlusShift(new Point(selectedX, selectedY), new Point(selectPoint1X, selectPoint1Y), true);
					} 				
				}				
			}
		}
		
		private void KeyShiftDownCmd() {
			if (!selectedArea.IsEmpty)
			{
				int selectedX = selectedArea.X + selectedArea.Width;
				int selectedY = selectedArea.Y + selectedArea.Height;
				int selectPoint1X = selectedArea.X;
				int selectPoint1Y = selectedArea.Y;
				// Mirror of KeyShiftUpCmd for the bottom edge, bounded by Height - FRAME.
				if (this.VerticalMoving == MovingDirection.NotInitialised ||
					this.VerticalMoving == MovingDirection.DownDown ||
					this.VerticalMoving == MovingDirection.UpDown) 
				{
					selectedY += FRAME;
					this.VerticalMoving = MovingDirection.DownDown;
				} 
				else if (this.VerticalMoving == MovingDirection.DownUp ||
					this.VerticalMoving == MovingDirection.UpUp) 
				{
					selectPoint1Y += FRAME;
					this.VerticalMoving = MovingDirection.DownUp;
					if (selectedY == selectPoint1Y)
					{
						this.VerticalMoving = MovingDirection.DownDown;
						selectPoint1Y += FRAME;
					}
				}
				if (selectedY < this.Height - FRAME) 
				{
					moveAboutKeysPlusShift(new Point(selectedX, selectedY), new Point(selectPoint1X, selectPoint1Y), true);
				} 				
			}
		}
		
		/// <summary>
		/// Both corners are set to the same point, so the frame starts with zero size;
		/// SelectedAreaChanged then reconciles the selection and raises events before the repaint.
		/// </summary>
		private void NewAreaSelected(int x, int y)
		{
			this.selectedArea = new Rectangle();
			point1	= new Point(x,y);
			point2	= new Point(x,y);
			CalculateSelectedArea();
			SelectedAreaChanged(point2);
			this.Refresh();
		}

		public void WellsControl_MouseUp(object source, MouseEventArgs mouseEargs)
		{
			if (mouseEargs.Button == MouseButtons.Left) // left click
			{
				// Releasing the button ends an auto-fill drag: the fill is applied, the form
				// controls are refreshed from the new selection, and the grid is recorded for
				// undo.
				if(this.state == wellControlState.autoFill)
				{
					this.state = wellControlState.selectingUsingMouse;
					Cursor.Current = Cursors.Default;
					//end autoFill and copy
					endOfAutoFillCopy();
					ArrayList wellsStates = tabPageForm.compareSelectedWells();
					tabPageForm.setControlsStateOnForm(wellsStates);
					wellsBuffer.Apply(labelWell);
				}
				else if (selectedWells.Count > 0)
				{
					// After a plain drag the frame snaps to the bounding box of the selected
					// wells.
					markedAsSelected();
				}
				// Ustawienie miejsca kursonu dla Ctrl+V
				if (this.selectedWells.Count > 0) {
					// The selection's top-left well becomes the paste target.
					int row = this.minRowFromWells(this.selectedWells);
					int column = this.minColFromWells(this.selectedWells);
					this.labelWellWherePaste = labelWell[row][column];
				} 
				else 
				{
					// With nothing selected the frame collapses to zero size, which OutOfRange and
					// the arrow commands treat as empty.
					selectedArea.Width = 0;
					selectedArea.Height = 0;
				}
				// A green, 2-pixel frame marks a finished selection; setPenAsSelecting turns it
				// back to red and 1 pixel while dragging.
				setPenAsSelected();
				this.Refresh();
			}
		}

		private void endOfAutoFillCopy()
		{
			// The extents here are max minus min with no +1, so a single well has extent 0, unlike
			// in copyByAutoFill.
			int wellWidth = minColFromWells(copyWellsByAutoFill);
			int wellHeight = minRowFromWells(copyWellsByAutoFill);
			int minSelectedColumn = minColFromWells(selectedWells);
			int minSelectedRow = minRowFromWells(selectedWells);
			int wtCopy = maxColumnFromWells(copyWellsByAutoFill) - wellWidth;
			int htCopy = maxRowFromWells(copyWellsByAutoFill) - wellHeight;
			int wtSelected = maxColumnFromWells(selectedWells) - minSelectedColumn;
			int htSelected = maxRowFromWells(selectedWells) - minSelectedRow;
			// A selection whose top row or left column lies above or left of the pattern's gets no
			// fill.
			if(wellHeight > minSelectedRow || wellWidth > minSelectedColumn)
				return;
			// If the selection covers at least the pattern on both axes, the pattern is repeated.
			// If it is smaller on both axes, the dropped pattern wells are undefined. If it is
			// larger on one axis and smaller on the other, the pattern is repeated. When one
			// extent equals the pattern's and the other is smaller, none of the branches runs.
			if(wtSelected >= wtCopy && htSelected >= htCopy){
				copyByAutoFill(copyWellsByAutoFill);
			} else if(wtSelected < wtCopy && htSelected < htCopy){
				undefineByAutoFill(copyWellsByAutoFill);
			}else if(wtSelected < wtCopy && htSelected > htCopy){
				copyByAutoFill(copyWellsByAutoFill);
			}else if(wtSelected > wtCopy && htSelected < htCopy){
				copyByAutoFill(copyWellsByAutoFill);
			}
			// pasteOperation reapplies the selection relative to its first entry, which gives zero
			// offsets when that entry is the top-left well; the call also flags the parameter file
			// as modified. The frame is then collapsed.
			labelWellWherePaste = (LabelWell)selectedWells[0];
			this.pasteOperation(selectedWells);
			selectedArea.Width = 0;
			selectedArea.Height = 0;
		}
		
		private void setPenAsSelecting()
		{
			penSelection.Color = Color.Red;			
			penSelection.Width = 1;
		}

		private void setPenAsSelected()
		{
			penSelection.Color = Color.Green;			
			penSelection.Width = 2;
		}
		
		/// <summary>
		/// point1 starts at the control's size and point2 at the origin, so that the first selected
		/// well replaces both. The box is padded by 5 pixels and, on the far side, by one well
		/// size. A lone well at (75, 50) gives corners (70, 45) and (95, 70). selectedWells must
		/// not be empty, because element 0 supplies the well size.
		/// </summary>
		private void markedAsSelected()
		{
			point1 = new Point(this.Width, this.Height);
			point2 = new Point(0,0);
			foreach (LabelWell well in this.selectedWells)
			{
				if(well.IsSelected()) {
					if(well.Location.X < point1.X)
						point1.X = well.Location.X;
					if(well.Location.Y < point1.Y)
						point1.Y = well.Location.Y;
					if(well.Location.X > point2.X)
						point2.X = well.Location.X;
					if(well.Location.Y > point2.Y)
						point2.Y = well.Location.Y;
				}
			}
			point1.X -= 5;
			point1.Y -= 5;
			point2.X += ((LabelWell)this.selectedWells[0]).Size.Width + 5;
			point2.Y += ((LabelWell)this.selectedWells[0]).Size.Height + 5;
			CalculateSelectedArea();
		}
		
		/// <summary>
		/// The cursor turns into a cross over the auto-fill handle only in the selecting state.
		/// While the left button is held, the frame's second corner follows the pointer in both
		/// states.
		/// </summary>
		public void WellsControl_MouseMove(object source, MouseEventArgs mouseEargs)
		{
			if(this.state == wellControlState.selectingUsingMouse)
			{
				if(this.hasCommonArea(mouseEargs.X, mouseEargs.Y)){
					System.Windows.Forms.Cursor.Current = Cursors.Cross;
				} else {
					System.Windows.Forms.Cursor.Current = Cursors.Default;
				}
			}
			if (mouseEargs.Button == MouseButtons.Left)
			{
				if (state == wellControlState.selectingUsingMouse || 
					state == wellControlState.autoFill)
				{
					setPenAsSelecting();
					SelectedAreaChanged(new Point(mouseEargs.X, mouseEargs.Y));
				}
			}
		}
		
		/// <summary>
		/// Bounds are inclusive, so each 15-pixel well answers for 16 pixels per axis. Points in
		/// the gaps between wells return null.
		/// </summary>
		private LabelWell GetLabelWellAtPosition(int x, int y)
		{
			foreach (Array array in this.labelWell)
			{
				foreach (LabelWell labWell in array)
				{
					if (labWell.Location.X <= x && (labWell.Location.X + labWell.Size.Width) >= x
					&& labWell.Location.Y <= y && (labWell.Location.Y + labWell.Size.Height) >= y)
					{
						return labWell;
					}
				}
			}
			return null;
		}

		/// <summary>
		/// Moves only the second corner; the first stays where the drag or key command put it. The
		/// repaint happens before addSelectedWellsToBuf updates the selection.
		/// </summary>
		public void SelectedAreaChanged(Point p2) {
			this.point2 = new Point(p2.X, p2.Y);
			CalculateSelectedArea();
			this.Refresh();
			addSelectedWellsToBuf();
		}
		
		/// <summary>
		/// Scans the whole grid. A well that intersects the frame and is not yet selected is
		/// selected and appended; a selected well outside the frame is deselected and removed. Each
		/// change raises the event once with that well.
		/// </summary>
		private void addSelectedWellsToBuf() {
			for (int i = 0; i < labelWell.Length; i++) {
				for (int j = 0; j < labelWell[i].Length; j++) {
					int lwX = this.labelWell[i][j].Location.X;
					int lwY = this.labelWell[i][j].Location.Y;
					int lwWidth = this.labelWell[i][j].Size.Width;
					int lwHeight = this.labelWell[i][j].Size.Height;
					Rectangle rect = selectedArea;
					rect.IntersectsWith(new Rectangle(lwX, lwY, lwWidth, lwHeight));
					if (this.selectedArea.IntersectsWith(new Rectangle(lwX, lwY, lwWidth, lwHeight)))
					{							
						if (!this.labelWell[i][j].IsSelected()) 
						{
							this.labelWell[i][j].ChangeSelected();
							this.selectedWells.Add(labelWell[i][j]);
							delegates(labelWell[i][j],true);
						}
					} 
					else 
					{
						if (this.labelWell[i][j].IsSelected()) 
						{
							this.labelWell[i][j].ChangeSelected();
							this.selectedWells.Remove(labelWell[i][j]);
							delegates(labelWell[i][j],true);
						}
					}
				}
			}
		}

		/// <summary>
		/// Returns the live grid array itself, so changes made by the caller show up in this
		/// control.
		/// </summary>
		public LabelWell[][] getCurrentControlState()
		{
			return this.labelWell;
		}

		/// <summary>
		/// Sets the first corner, then takes the same path as a mouse move on the second.
		/// </summary>
		public void SelectedAreaChanged(Point pt1, Point pt2) {
			this.point1 = pt1;
			this.SelectedAreaChanged(pt2);
		}

		// Checks if there is handle point
		private bool hasCommonArea(int mouseX, int mouseY){
			// Frames narrower or shorter than 5 pixels have no handle. For frame (70, 45, 25, 25)
			// the handle is the 10 by 10 square at (90, 65), centred on the corner (95, 70).
			if(selectedArea.Width < this.AUTOFILL_RECTANGE_SITE || selectedArea.Height < this.AUTOFILL_RECTANGE_SITE){
				return false;
			} else {
				int x = selectedArea.X + selectedArea.Width - this.AUTOFILL_RECTANGE_SITE;
				int y = selectedArea.Y + selectedArea.Height - this.AUTOFILL_RECTANGE_SITE;
				Rectangle rect = new Rectangle(x, y, 2*this.AUTOFILL_RECTANGE_SITE, 2*this.AUTOFILL_RECTANGE_SITE);
				if(rect.Contains(mouseX, mouseY))
					return true;
				else
					return false;
			}
		}

		public ArrayList getselectedWells()
		{
			return selectedWells;
		}

		/// <summary>
		/// Gets number of selected wells.
		/// </summary>
		/// <value>Number of wells.</value>
		public int SelectedWellsNumber
		{
			get { return selectedWells.Count; }
		}

		public ArrayList SelectedWells
		{
			get { return selectedWells; }
		}

		/// <summary>
		/// Gets text about position of selected labelWell's
		/// </summary>
		/// <value>Text about position of labelwells.</value>
		public string SelectedWellPosition() 
		{
			// Gives the Row and Column text of the first selected well only.
			if (selectedWells.Count == 0)
				return "";
			else
				foreach (LabelWell wells in this.selectedWells)
				{
					return wells.Row + " " + wells.Column;
				}
			return "";
		}

		/// <summary>
		/// Records each selected well's Defined flag before an edit. The Set* methods called with
		/// modified false then change only wells whose stored flag is false, which leaves values in
		/// wells that were already defined untouched.
		/// </summary>
		public void StoreWasDefined()
		{
			foreach (LabelWell well in this.selectedWells) 
			{
				well.WasDefined = well.Defined;
			}
		}

		/// <summary>
		/// Gets and sets the Defined variable for selected wells.
		/// </summary>
		/// <value>Defined or not.</value>
		public bool Defined
		{
			get 
			{
				// True only for a non-empty selection in which every well is defined; the setter
				// applies to all selected wells.
				foreach (LabelWell wells in this.selectedWells)
				{
					if (!wells.Defined)
						return false;
				}
				if (this.selectedWells.Count > 0)
					return true;
				else return false;
			}
			set 
			{
				foreach (LabelWell wells in this.selectedWells)
				{
					wells.Defined = value;
				}
			}
		}

		/// <summary>
		/// Resets each well through its State property instead of ChangeSelected, then empties the
		/// list and returns to the selecting state.
		/// </summary>
		public void DeselectAllWells()
		{
			foreach (LabelWell well in this.selectedWells) 
			{
				well.State = LabelState.normal;
			}
			this.selectedWells.RemoveRange(0, selectedWells.Count);
			this.state = wellControlState.selectingUsingMouse;
			this.Refresh();
		}

		private void DeselectAllCopyWells() {
			foreach (LabelWell well in this.selectedWellsCopyMode)
			{
				well.State = LabelState.normal;
				this.Refresh();
			}
			this.selectedWells.RemoveRange(0, selectedWells.Count);
		}

		public LabelWell[][] GetAllWells() {
			return this.labelWell;
		}

		public void SetAllWells(AbstractWell[][] wells, CtcPc ctcPc) {
			bool isDeveloper = false;
			// Developer data is recognised only when the runtime type is exactly DevWell[][].
			if (typeof(DevWell[][]) == wells.GetType())
				isDeveloper = true;
			// Copies by matching [i][j] indices, so wells must be at least as large as the grid on
			// both axes.
			for (int i = 0; i < this.labelWell.Length; i++) {
				for (int j = 0; j < this.labelWell[i].Length; j++) {
					this.labelWell[i][j].CellAmount = wells[i][j].CellAmount;
					this.labelWell[i][j].CellType = wells[i][j].CellType;
					this.labelWell[i][j].CellTypeCode = wells[i][j].CellTypeCode;
					this.labelWell[i][j].Defined = wells[i][j].Defined;
					this.labelWell[i][j].ProgramCode1 = wells[i][j].ProgramCode1;
					this.labelWell[i][j].ProgramCode2 = wells[i][j].ProgramCode2;
					this.labelWell[i][j].Solution = wells[i][j].Solution;
					this.labelWell[i][j].Substrate = wells[i][j].Substrate;
					this.labelWell[i][j].SubstrateAmount = wells[i][j].SubstrateAmount;
					this.labelWell[i][j].CellTypeCodeId = wells[i][j].CtcId;
					this.labelWell[i][j].ProgramType = wells[i][j].Program;
					if (isDeveloper) {
						DevWell devWell = (DevWell)wells[i][j];
						this.labelWell[i][j].U1 = devWell.U1;
						this.labelWell[i][j].T1 = devWell.T1;
						this.labelWell[i][j].T1Max = devWell.T1Max;
						this.labelWell[i][j].T1Pause = devWell.T1Pause;
						this.labelWell[i][j].I2 = devWell.I2;
						this.labelWell[i][j].T2 = devWell.T2;
						this.labelWell[i][j].T2Lim = devWell.T2Lim;
						this.labelWell[i][j].KValue = devWell.KValue;
						this.labelWell[i][j].Volume = devWell.getVolume();
						// A developer well with Volume 0 gets the default of 20.
						if (this.labelWell[i][j].Volume == 0)
							this.labelWell[i][j].Volume = 20;
					}
					if (isDeveloper)
						this.labelWell[i][j].VerifyDeveloperSettings(ctcPc);
					else 
						this.labelWell[i][j].VerifyUserSettings(ctcPc);
				}
			}
			// The loaded grid is recorded as a new state in wellsBuffer.
			this.wellsBuffer.Apply(this.labelWell);
		}

		/// <summary>
		/// With ErrMsg cleared, drawLabelWells no longer paints these wells red.
		/// </summary>
		public void RemoveError() {			
			foreach (LabelWell wells in this.selectedWells)
			{
				wells.ErrMsg = null;
				wells.Text = "";
			}
		}

		public bool AreCorruptedWellsSelected() {
			foreach (LabelWell wells in this.selectedWells)
			{
				if (wells.ErrMsg != null)
					return true;
			}
			return false;
		}

		/// <summary>
		/// Deselects without raising events, then empties the list.
		/// </summary>
		private void ClearSelectedWells() 
		{
			foreach (LabelWell wells in this.selectedWells)
			{
				if (wells.IsSelected())
					wells.ChangeSelected();
			}
			this.selectedWells.Clear();
		}

		public string Substrate 	
		{
			// Pattern shared by the string getters below: an empty selection gives "", and an
			// undefined well or a value that differs from the first well's throws
			// UndefinedValueException. Two wells with "x" give "x"; "x" and "y" throw.
			get 
			{
				string temp = "";
				bool firstTime = true;
				if (selectedWells.Count == 0)
					return "";
				foreach (LabelWell wells in this.selectedWells)
				{
					if (!wells.Defined)
						throw new UndefinedValueException("Unknow substrate");
					if (firstTime) 
					{
                        firstTime = false;
						temp = wells.Substrate;
                    }
					if (temp != wells.Substrate)
						throw new UndefinedValueException("Unknow substrate");
				}
				return temp;
			}
		}
		/// <summary>
		/// With modified true, every selected well gets the value. Otherwise only wells whose
		/// WasDefined flag is false are filled, with the value when oneValue is true and with ""
		/// otherwise.
		/// </summary>
		public void SetSubstrate(string substrate, bool modified, bool oneValue)
		{
			foreach (LabelWell wells in this.selectedWells)
			{
				if (modified) wells.Substrate = substrate;
				else 
				{
					if (!wells.WasDefined)
					{	
						if (oneValue)wells.Substrate = substrate;
						else wells.Substrate = "";
					}
				}
			}
		}
		public string ProgramCode1 
		{
			get 
			{
				string temp = "";
				bool firstTime = true;
				if (selectedWells.Count == 0)
					return "";
				foreach (LabelWell wells in this.selectedWells)
				{
					if (!wells.Defined)
						throw new UndefinedValueException("Unknow program code1");
					if (firstTime) 
					{
                        firstTime = false;
						temp = wells.ProgramCode1;
                    }
					if (temp != wells.ProgramCode1)
						throw new UndefinedValueException("Unknow program code1");
				}
				return temp;
			}
		}
		/// <summary>
		/// A non-empty code also copies the named pulse's u1, t1, t1max and t1pause from ctcPc.
		/// When modified is false, only wells whose WasDefined flag is false change, and an empty
		/// code leaves them as they are.
		/// </summary>
		public void SetProgramCode1(string pc1, bool modified)
		{
			foreach (LabelWell wells in this.selectedWells)
			{
				if (modified) 
				{
					wells.ProgramCode1 = pc1;
					if (!pc1.Equals("")) 
					{
						Pulse1 p = this.tabPageForm.mainForm.ctcPc.programPulseDef.Pulse1ByName(pc1);
						wells.U1 = p.u1;
						wells.T1 = p.t1;
						wells.T1Max = p.t1max;
						wells.T1Pause = p.t1pause;
					}
				} 
				else 
				{
					if (!wells.WasDefined) 
					{
						if (!pc1.Equals("")) 
						{
							wells.ProgramCode1 = pc1;
							Pulse1 p = this.tabPageForm.mainForm.ctcPc.programPulseDef.Pulse1ByName(pc1);
							wells.U1 = p.u1;
							wells.T1 = p.t1;
							wells.T1Max = p.t1max;
							wells.T1Pause = p.t1pause;
						}
					}
				}
			}
		}
		public string ProgramCode2
		{
			get 
			{
				string temp = "";
				bool firstTime = true;
				if (selectedWells.Count == 0)
					return "";
				foreach (LabelWell wells in this.selectedWells)
				{
					if (!wells.Defined)
						throw new UndefinedValueException("Unknow program code2");
					if (firstTime) 
					{
                        firstTime = false;
						temp = wells.ProgramCode2;
                    }
					if (temp != wells.ProgramCode2)
						throw new UndefinedValueException("Unknow program code2");
				}
				return temp;
			}
		}
		/// <summary>
		/// Same as SetProgramCode1, with the Pulse2 values i2, t2, t2lim and k, the first two
		/// converted to float.
		/// </summary>
		public void SetProgramCode2(string pc2, bool modified)
		{
			foreach (LabelWell wells in this.selectedWells)
			{
				if (modified) 
				{
					wells.ProgramCode2 = pc2;
					if (!pc2.Equals("")) 
					{
						Pulse2 p = this.tabPageForm.mainForm.ctcPc.programPulseDef.Pulse2ByName(pc2);
						wells.I2 = (float)p.i2;
						wells.T2 = (float)p.t2;
						wells.T2Lim = p.t2lim;
						wells.KValue = p.k;
					}
				} 
				else 
				{
					if (!wells.WasDefined) 
					{
						if (!pc2.Equals("")) 
						{
							wells.ProgramCode2 = pc2;
							Pulse2 p = this.tabPageForm.mainForm.ctcPc.programPulseDef.Pulse2ByName(pc2);
							wells.I2 = (float)p.i2;
							wells.T2 = (float)p.t2;
							wells.T2Lim = p.t2lim;
							wells.KValue = p.k;
						}
					}
				}
			}
		}
		public string Solution
		{
			get 
			{
				string temp = "";
				bool firstTime = true;
				if (selectedWells.Count == 0)
					return "";
				foreach (LabelWell wells in this.selectedWells)
				{
					if (!wells.Defined)
						throw new UndefinedValueException("Unknow solution");
					if (firstTime) 
					{
                        firstTime = false;
						temp = wells.Solution;
                    }
					if (temp != wells.Solution)
						throw new UndefinedValueException("Unknow cell type");
				}
				return temp;
			}
		}
		/// <summary>
		/// When modified is false, only wells whose WasDefined flag is false get the value.
		/// </summary>
		public void SetSolution(string solution, bool modified)
		{
			foreach (LabelWell wells in this.selectedWells)
			{
				if (modified)
					wells.Solution = solution;
				else 
				{
					if (!wells.WasDefined)
						wells.Solution = solution;
				}
			}
		}
		public string CellType
		{
			get 
			{
				string temp = "";
				bool firstTime = true;
				if (selectedWells.Count == 0)
					return "";
				foreach (LabelWell wells in this.selectedWells)
				{
					if (!wells.Defined)
						throw new UndefinedValueException("Unknow cell type");
					if (firstTime) 
					{
                        firstTime = false;
						temp = wells.CellType;
                    }
					if (temp != wells.CellType)
						throw new UndefinedValueException("Unknow cell type");
				}
				return temp;
			}
		}
		public void SetCellType(string cellType, bool modified, bool oneValue)
		{
			foreach (LabelWell wells in this.selectedWells)
			{
				if (modified) wells.CellType = cellType;
				else 
				{
					if (!wells.WasDefined) 
					{	
						if (oneValue)wells.CellType = cellType;
						else wells.CellType = "";
					}
				}
			}
		}
		public float I2
		{
			get 
			{
				float temp = -1;
				bool firstTime = true;
				// Unlike the string getters, an empty selection throws here, because a float has
				// no blank value to return.
				if (selectedWells.Count == 0)
					throw new UndefinedValueException("Unknow i2");
				foreach (LabelWell wells in this.selectedWells)
				{
					if (!wells.Defined)
						throw new UndefinedValueException("Unknow i2");
					if (firstTime) 
					{
                        firstTime = false;
						temp = wells.I2;
                    }
					if (temp != wells.I2)
						throw new UndefinedValueException("Unknow i2");
				}
				return temp;
			}
			// Sets the value on every selected well whether it is defined or not.
			set
			{
				foreach (LabelWell wells in this.selectedWells)
				{
					wells.I2 = value;
				}
			}
		}

		public string CellAmount 
		{
			get 
			{
				string temp = "";
				bool firstTime = true;
				if (selectedWells.Count == 0)
					return "";
				foreach (LabelWell wells in this.selectedWells)
				{
					if (!wells.Defined)
						throw new UndefinedValueException("Unknow cell amount");
					if (firstTime) 
					{
                        firstTime = false;
						temp = wells.CellAmount;
                    }
					if (temp != wells.CellAmount)
						throw new UndefinedValueException("Unknow cell amount");
				}
				return temp;
			}
		}
		public void SetCellAmount(string cellAmount, bool modified, bool oneValue)
		{
			foreach (LabelWell wells in this.selectedWells)
			{
				if (modified) wells.CellAmount = cellAmount;
				else 
				{
					if (!wells.WasDefined) 
					{					
						if (oneValue)wells.CellAmount = cellAmount;
						else wells.CellAmount = "";
					}
				}
			}
		}
		public string CellTypeCode 
		{
			get 
			{
				string temp = "";
				bool firstTime = true;
				if (selectedWells.Count == 0)
					return "";
				foreach (LabelWell wells in this.selectedWells)
				{
					if (!wells.Defined)
						throw new UndefinedValueException("Unknow cell type code");
					if (firstTime) 
					{
                        firstTime = false;
						temp = wells.CellTypeCode;
                    }
					if (temp != wells.CellTypeCode)
						throw new UndefinedValueException("Unknow cell type code");
				}
				return temp;
			}
		}
		public void SetCellTypeCode(string cellTypeCode, bool modified)
		{
			foreach (LabelWell wells in this.selectedWells)
			{
				if (modified)
					wells.CellTypeCode = cellTypeCode;
				else 
				{
					if (!wells.WasDefined)
						wells.CellTypeCode = cellTypeCode;
				}
			}
		}
		/// <summary>
		/// An empty selection gives -1; otherwise the same rules as the string getters apply.
		/// </summary>
		public int CellTypeCodeId
		{
			get 
			{
				int temp = -1;
				bool firstTime = true;
				if (selectedWells.Count == 0)
					return -1;
				foreach (LabelWell wells in this.selectedWells)
				{
					if (!wells.Defined)
						throw new UndefinedValueException("Unknow cell type code id");
					if (firstTime) 
					{
                        firstTime = false;
						temp = wells.CellTypeCodeId;
                    }
					if (temp != wells.CellTypeCodeId)
						throw new UndefinedValueException("Unknow cell type code id");
				}
				return temp;
			}
		}
		public void SetCellTypeCodeId(int cellTypeCodeId, bool modified)
		{
			foreach (LabelWell wells in this.selectedWells)
			{
				if (modified)
					wells.CellTypeCodeId = cellTypeCodeId;
				else 
				{
					if (!wells.WasDefined)
						wells.CellTypeCodeId = cellTypeCodeId;
				}
			}
		}
		public TypeOfProgram typeOfProgram 
		{
			get 
			{
				// An empty selection returns standard_program without throwing.
				TypeOfProgram temp = TypeOfProgram.standard_program;
				bool firstTime = true;
				foreach (LabelWell wells in this.selectedWells)
				{
					if (!wells.Defined)
						throw new UndefinedValueException("Unknow cell type of program");
					if (firstTime) 
					{
                        firstTime = false;
						temp  = wells.ProgramType;
                    }
					if (temp != wells.ProgramType)
						throw new UndefinedValueException("Unknow cell type code of program");
				}
				return temp;
			}
		}
		/// <summary>
		/// 2 maps to no_DNA_control_program, 1 to no_program_control, and any other value, 0
		/// included, to standard_program.
		/// </summary>
		public void SetProgramType(int program, bool modified)
		{
			TypeOfProgram type = TypeOfProgram.standard_program;
			if (program == 2)
				type = TypeOfProgram.no_DNA_control_program;
			else if (program == 1)
				type = TypeOfProgram.no_program_control;
			foreach (LabelWell wells in this.selectedWells)
			{
				if (modified) wells.ProgramType = type;
				else 
				{
					if (!wells.WasDefined)
						wells.ProgramType = type;
				}
			}
		}
		
		/// <summary>
		/// If this control can be modified set this parameter as true
		/// and this variable determines state of right mouseclick menu
		/// </summary>
		public bool Editable{
			// Every assignment builds a new context menu and enables Copy, whatever the value.
			set{
				this.editable = value;
				CreateContextMenu();
				menuItemCopy.Enabled = true;
			}
		}
		
		public string SubstrateAmount
		{
			get 
			{
				string temp = "";
				bool firstTime = true;
				if (selectedWells.Count == 0)
					return "";
				foreach (LabelWell wells in this.selectedWells)
				{
					if (!wells.Defined)
						throw new UndefinedValueException("Unknow substrate amount");
					if (firstTime) 
					{
                        firstTime = false;
						temp = wells.SubstrateAmount;
                    }
					if (temp != wells.SubstrateAmount)
						throw new UndefinedValueException("Unknow substrate amount");
				}
				return temp;
			}
		}
		public void SetSubstrateAmount(string substrateAmount, bool modified, bool oneValue)
		{
			foreach (LabelWell wells in this.selectedWells)
			{
				if (modified)
					wells.SubstrateAmount = substrateAmount;
				else 
				{
					if (!wells.WasDefined) 
					{
						if (oneValue)
							wells.SubstrateAmount = substrateAmount;
						else 
							wells.SubstrateAmount = "";
					}					
				}
			}
		}
		public void SetNumericU1(float u1, bool modified)
		{
			foreach (LabelWell wells in this.selectedWells)
			{
				if (modified)wells.U1 = u1;
				else 
				{
					if (!wells.WasDefined) 
					{
						wells.U1 = u1;
					}
				}
			}
		}
		public void SetNumericT1(float t1, bool modified)
		{
			foreach (LabelWell wells in this.selectedWells)
			{
				if (modified)wells.T1 = t1;
				else 
				{
					if (!wells.WasDefined) 
					{
						wells.T1 = t1;
					}
				}
			}
		}
		public void SetNumericT1Max(float t1Max, bool modified)
		{
			foreach (LabelWell wells in this.selectedWells)
			{
				if (modified)
					wells.T1Max = t1Max;
				else 
				{
					if (!wells.WasDefined) {
						wells.T1Max = t1Max;
					}
				}
			}
		}
		public void SetNumericT1Pause(float t1Pause, bool modified)
		{
			foreach (LabelWell wells in this.selectedWells)
			{
				if (modified) wells.T1Pause = t1Pause;
				else 
				{
					if (!wells.WasDefined) {
						wells.T1Pause = t1Pause;
					}
				}
			}
		}
		public void SetNumericT2(float t2, bool modified)
		{
			foreach (LabelWell wells in this.selectedWells)
			{
				if (modified) wells.T2 = t2;
				else 
				{
					if (!wells.WasDefined) {
						wells.T2 = t2;
					}
				}
			}
		}
		public void SetNumericT2Lim(float t2Lim, bool modified)
		{
			foreach (LabelWell wells in this.selectedWells)
			{
				if (modified) 
					wells.T2Lim = t2Lim;
				else 
				{
					if (!wells.WasDefined) {
						wells.T2Lim = t2Lim;
					}
				}
			}
		}
		public void SetNumericI2(float i2, bool modified)
		{
			foreach (LabelWell wells in this.selectedWells)
			{
				if (modified)
					wells.I2 = i2;
				else 
				{
					if (!wells.WasDefined) {
						wells.I2 = i2;
					}
				}
			}
		}
		public void SetNumericKValue(float k, bool modified)
		{
			foreach (LabelWell wells in this.selectedWells)
			{
				if (modified) wells.KValue = k;
				else 
				{
					if (!wells.WasDefined) {
						wells.KValue = k;
					}
				}
			}
		}
		/// <summary>
		/// Scales T2 by the ratio of the new volume to each well's current Volume: Volume 20, new
		/// volume 40 and T2 3 give T2 6. Volume is not changed here, so this must run before
		/// SetNumericVolume. numericT2 ends up showing the last processed well's value.
		/// </summary>
		public void MultiplyT2(float newVolume, bool modified) {
			foreach (LabelWell wells in this.selectedWells)
			{
				float multiplier = newVolume / wells.Volume;
				if (modified) {
					wells.T2 = multiplier * wells.T2;
					this.tabPageForm.numericT2.Value = (decimal)wells.T2;
				}
				else 
				{
					if (!wells.WasDefined) {
						wells.T2 = multiplier * wells.T2;
						this.tabPageForm.numericT2.Value = (decimal)wells.T2;
					}
				}
			}
		}
		public void SetNumericVolume(float volume, bool modified)
		{
			foreach (LabelWell wells in this.selectedWells)
			{
				if (modified)
					wells.Volume = volume;
				else 
				{
					if (!wells.WasDefined) {
						wells.Volume = volume;
					}
				}
			}
		}

		/// <summary>
		/// Throws for an empty selection, for any undefined well (inside GetLabelWellValue), or
		/// when a well's value differs from the first well's.
		/// </summary>
		public float GetNumericValue(NumericItem item)
		{
			float result = -1;
			bool firstTime = true;
			if (selectedWells.Count == 0)
				throw new UndefinedValueException("Unknown value");
			foreach (LabelWell labelWell in this.selectedWells)
			{
				if (firstTime) 
				{
					firstTime = false;
					result = GetLabelWellValue(labelWell, item);
				}
				else if (result != GetLabelWellValue(labelWell, item))
					throw new UndefinedValueException("Unknow value");
			}
			return result;
		}

		/// <summary>
		/// An item that is not listed leaves the well unchanged.
		/// </summary>
		private void SetLabelWellValue(LabelWell labelWell, int numericValue, NumericItem item)
		{
			if (item == NumericItem.U1)
				labelWell.U1 = numericValue;
			else if (item == NumericItem.T1)
				labelWell.T1 = numericValue;
			else if (item == NumericItem.T1Max)
				labelWell.T1Max = numericValue;
			else if (item == NumericItem.T1Pause)
				labelWell.T1Pause = numericValue;
			else if (item == NumericItem.T2)
				labelWell.T2 = numericValue;
			else if (item == NumericItem.T2Lim)
				labelWell.T2Lim = numericValue;
			else if (item == NumericItem.Kvalue)
				labelWell.KValue = numericValue;
		}

		/// <summary>
		/// Any item not listed before it, Kvalue included, returns KValue.
		/// </summary>
		private float GetLabelWellValue(LabelWell labelWell, NumericItem item)
		{
			if (!labelWell.Defined)
				throw new UndefinedValueException("Undefined value");
			if (item == NumericItem.U1)
				return labelWell.U1;
			else if (item == NumericItem.T1)
				return labelWell.T1;
			else if (item == NumericItem.T1Max)
				return labelWell.T1Max;
			else if (item == NumericItem.T1Pause)
				return labelWell.T1Pause;
			else if (item == NumericItem.T2)
				return labelWell.T2;
			else if (item == NumericItem.T2Lim)
				return labelWell.T2Lim;
			else  
				return labelWell.KValue;
		}

		private void menuItemCopy_Popup(object sender, EventArgs e) {
			Console.Out.WriteLine("dupa");
		}
						
	}
}
