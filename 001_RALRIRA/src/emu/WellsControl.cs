/*
 * Builds a panel holding a grid of LabelWell cells: Constants.wellsNumberHorizontally columns by
 * Constants.wellsNumberVertically rows. Column numbers sit below the grid and row letters at the
 * left, all on a 25-pixel pitch. A left click on a cell toggles it and keeps selectedWells and
 * selectedWellsCount in step. Unless Settings.currentDevice.settingsResults is set, the click
 * first clears every selection and afterwards asks the owning DevForm to show well values.
 * SelectAllWells and DeselectAllWells update the cell states and both tracking fields together.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using System.Collections;
using emu;



namespace emu
{
	/// <summary>
	/// Summary description for WellsControl.
	/// </summary>
	public class WellsControl : System.Windows.Forms.Panel
	{
		public Well[][] well;
		public LabelWell[][] labelWell;
        /// <summary>
        /// Kept equal to the number of entries in selectedWells by raising or lowering it at each
        /// Add and Remove.
        /// </summary>
        public int selectedWellsCount = 0;
        public ArrayList selectedWells;
        private ArrayList selectedWellsCopyMode;
		private Label labelMode;
		
		public DevForm devForm;


		private Label[] labelsDescH;
		private Label[] labelsDescV;

		public WellsControl(DevForm devForm)
		{
			this.devForm = devForm;
			this.BackColor = Color.White;
			selectedWells = new ArrayList();
			selectedWellsCopyMode = new ArrayList();
	
			
			// Layout is suspended while many controls are added, so the panel does not lay itself
			// out after each one.
			this.SuspendLayout();
			// The outer index is the column and the inner index is the row.
			labelWell = new LabelWell[Constants.wellsNumberHorizontally][];
	
			
			labelsDescH = new Label[Constants.wellsNumberHorizontally];
			for (int i=0; i<Constants.wellsNumberHorizontally; i++)
			{
				labelsDescH[i]= new Label();
				labelsDescH[i].Size = new System.Drawing.Size(20, 15);
				labelsDescH[i].Text = (i+1).ToString();
				labelsDescH[i].TextAlign = ContentAlignment.MiddleLeft;
				// Column captions share one row just below the grid. With R rows, that row is at y
				// = 25 + R*25.
				labelsDescH[i].Location = new Point(i*25+25,25+Constants.wellsNumberVertically*25);
				this.Controls.Add(labelsDescH[i]);
			}
			
			labelsDescV = new Label[Constants.wellsNumberVertically];
			for (int i=0; i<Constants.wellsNumberVertically; i++)
			{
				labelsDescV[i]= new Label();
				labelsDescV[i].Size = new System.Drawing.Size(20, 15);
				// 65 is the character code of 'A', so row 0 gets A, row 1 gets B, and so on.
				labelsDescV[i].Text = ((char)(65+i)).ToString();
				labelsDescV[i].TextAlign = ContentAlignment.MiddleLeft;
				labelsDescV[i].Location = new Point(5,25+i*25);
				this.Controls.Add(labelsDescV[i]);
			}


			for(int i=0;i<labelWell.Length;i++)
			{
				labelWell[i]= new LabelWell[Constants.wellsNumberVertically];
				for(int j=0; j<labelWell[i].Length; j++)
				{
					// A cell's name pairs its row letter with its column number. Example: i = 2, j
					// = 1 gives ("B", "3") placed at (75, 50).
					labelWell[i][j]= new LabelWell(((char)(65+j)).ToString(),(i+1).ToString());
					labelWell[i][j].Location=new Point(25+i*25,25+j*25);
					labelWell[i][j].Size= new System.Drawing.Size(15,15);
					labelWell[i][j].BackColor = Color.Coral;
					this.Controls.Add(labelWell[i][j]);
					// Every cell shares this one handler, which finds the clicked cell by
					// comparing references.
					labelWell[i][j].MouseDown+=new MouseEventHandler(WellsControl2_MouseDown);
				}
			}

			this.labelMode = new Label();
			// Placed one row below the column captions and hidden. Nothing shown here makes it
			// visible.
			this.labelMode.Location  = new Point(100,50+Constants.wellsNumberVertically*25);
			this.labelMode.Size = new Size(90,20);
			this.labelMode.Text = "Copy mode";
			this.labelMode.TextAlign = ContentAlignment.MiddleCenter;
			this.labelMode.BackColor = Color.SkyBlue;
			this.labelMode.Visible = false;

			// Custom painting with double buffering reduces flicker when many cells repaint in a
			// row.
			this.SetStyle(ControlStyles.UserPaint, true);
			this.SetStyle(ControlStyles.AllPaintingInWmPaint, true);
			this.SetStyle(ControlStyles.DoubleBuffer, true);
			
			this.Controls.Add(this.labelMode);


	
			this.ResumeLayout(false);
			
		}

		public void WellsControl2_MouseDown(object source, MouseEventArgs mouseEargs)
		{
			if (mouseEargs.Button == System.Windows.Forms.MouseButtons.Left)
			{
				// In the normal mode, every selection is cleared before the clicked cell toggles.
				// The settingsResults mode keeps earlier selections, so several cells can be
				// selected.
				if (!Settings.currentDevice.settingsResults)
					DeselectAllWells();
          
               
                // Scans the whole grid because the event only gives the source control, not its
                // position.
                for (int i = 0; i < labelWell.Length; i++)
                {
                    for (int j = 0; j < labelWell[i].Length; j++)
                    {
                        if ( labelWell[i][j] == source )
                        {
                            labelWell[i][j].ChangeSelected();
                            labelWell[i][j].Refresh();

                            // The list and the counter follow whatever state ChangeSelected left.
                            // A cell now selected is added; otherwise it is removed.
                            if (labelWell[i][j].state == LabelState.selected)
                            {
                                this.selectedWells.Add(labelWell[i][j]);
                                selectedWellsCount++;
                            }
                            else
                            {
                                this.selectedWells.Remove(labelWell[i][j]);
                                selectedWellsCount--;
                            }
                        }
                    }
                }
	
				if (!Settings.currentDevice.settingsResults)
				{
					devForm.ShowWellValues();
				}
			}
		}

		
		private void DeselectAllCopyWells()
		{
			foreach (LabelWell lw in this.selectedWellsCopyMode)
			{
				lw.state = LabelState.normal;
				lw.Refresh();
			}
			this.selectedWells.RemoveRange(0,this.selectedWells.Count);
		}// odznaci vsetky wellicky

		
		/// <summary>
		/// Returns the live array, so changes made through it affect this control directly.
		/// </summary>
		public LabelWell[][] GetAllWells()
		{
			return labelWell;
		}

        public void SelectAllWells()
        {
            for (int i = 0; i < labelWell.Length; i++)
            {
                for (int j = 0; j < labelWell[i].Length; j++)
                {
                    // Only cells in the normal state are added. This keeps already selected cells
                    // from appearing twice in selectedWells or being counted twice.
                    if (labelWell[i][j].state == LabelState.normal)
                    {
                        selectedWells.Add(labelWell[i][j]);
                        labelWell[i][j].state = LabelState.selected;
                        labelWell[i][j].Refresh();

                        this.selectedWellsCount++;
                    }
                }
            }
        }// oznaci vsetky wellicky

        public void DeselectAllWells()
        {
        
            for (int i = 0; i < labelWell.Length; i++)
            {
                for (int j = 0; j < labelWell[i].Length; j++)
                {
                    // Only selected cells are reset and removed, so the counter falls by exactly
                    // the number of cells that were selected.
                    if (labelWell[i][j].state == LabelState.selected)
                    {
                        labelWell[i][j].state = LabelState.normal;
                        labelWell[i][j].Refresh();
                        this.selectedWells.Remove(labelWell[i][j]);

                        selectedWellsCount--;
                    }
                }
            }
        }// odznaci vsetky wellicky
	}
}
