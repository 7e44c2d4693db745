using System.Drawing;
using System.Windows.Forms;
using System.Runtime.Serialization.Formatters;
using System.Runtime.Serialization.Formatters.Binary;
using System.Net.Sockets;
using System.Data.OleDb;

using RALRIRA.Utils;

namespace RALRIRA
{
	/// <summary>
	/// Summary description for WellsControlResult.
	/// </summary>
	public class WellsControlResult : System.Windows.Forms.Panel
	{
		private LabelWellResult [][] labelWellResult;
		private System.Windows.Forms.Label [] labelsDescH;
		private System.Windows.Forms.Label [] labelsDescV;
		private System.Drawing.Brush brushDefined;
		private System.Drawing.Brush brushNotDefined;
		private System.Drawing.Brush brushSelected;
		private System.Drawing.Brush brushError;
		private System.Drawing.Brush brushOK;

		//raised when a well label is clicked
		public event WellsControlResultEventDelegate delegates;
		

		//label selected
		LabelWellResult labelWellResultSelected = null;
		/// <summary>
		/// resultFile must return a non-null ResultWell for every row and column, since Defined is
		/// read without a check. The well labels are never added to Controls: they only hold
		/// position, size and state, OnPaint draws them and GetResultWell hit-tests them.
		/// </summary>
		public WellsControlResult(ResultFile resultFile)
		{
			this.BackColor = Color.White;

			this.brushError = new SolidBrush(Color.Red);
			this.brushOK = new SolidBrush(Color.LightGreen);
			this.brushSelected = new SolidBrush(Constants.wellColorSelected);
			this.brushNotDefined = new SolidBrush(Constants.wellColorNotDefined);
			// brushDefined fills every well whose state is not undefined, executed or reported
			// ones included.
			this.brushDefined = new SolidBrush(Constants.wellColorDefined);

			this.SuspendLayout();

			
			/*
			 * create labels that remember ccolumn and row numbers and states(selected, with a set of
			 * parameters, with a certain result and so on), also create de description labels
			 * for columns (1+) and rows (A+)
			 */
			labelWellResult = new LabelWellResult[Constants.rowsNumber][];
			labelsDescH = new System.Windows.Forms.Label[Constants.columnsNumber];
			for(int i = 0; i < Constants.columnsNumber; i++)			
			{
				labelsDescH[i] = new System.Windows.Forms.Label();
				labelsDescH[i].Size = new System.Drawing.Size(20,15);
				labelsDescH[i].Text =""+(i+1);
				labelsDescH[i].TextAlign= ContentAlignment.MiddleLeft;
				// Column numbers sit below the grid. With 8 rows, y = 25 + 8*25 = 225.
				labelsDescH[i].Location = new System.Drawing.Point(i*25+25, 25+Constants.rowsNumber*25);
				this.Controls.Add(labelsDescH[i]);
			}
			labelsDescV = new System.Windows.Forms.Label [Constants.rowsNumber];
			for(int i = 0; i < Constants.rowsNumber; i++)			
			{
				labelsDescV[i] = new System.Windows.Forms.Label();
				labelsDescV[i].Size = new Size(20,15);
				labelsDescV[i].Text =""+((char)('A'+i));
				labelsDescV[i].TextAlign= ContentAlignment.MiddleLeft;
				labelsDescV[i].Location = new System.Drawing.Point(5,25+i*25);
				this.Controls.Add(labelsDescV[i]);
			}

			/*
			 * create a n*m matrix of labels for wells
			 */
			for(int i = 0; i < this.labelWellResult.Length; i++)
			{
				labelWellResult[i] = new LabelWellResult[Constants.columnsNumber];
				for(int j = 0; j < this.labelWellResult[i].Length; j++)
				{
					//get the result well of this position
					ResultWell resultWell = resultFile.GetResultWell(i, j);
					//send the chars that represent rows and columns and also the numbers 
					//for internal use tp build group arrays
					this.labelWellResult[i][j] = new LabelWellResult(((char)('A'+i))+"", ""+(1+j), i, j);
					// Pitch is 25 px with 15 px squares starting at (25, 25), leaving a 10 px gap.
					// Well C4 (i=2, j=3) sits at (100, 75).
					this.labelWellResult[i][j].Location = new System.Drawing.Point(25+j*25, 25+i*25);
					this.labelWellResult[i][j].Size = new Size(15, 15);

					//if well defined - this well is for param and for results
					if(resultWell.Defined)
					{
						
						// defined is set first and raised to executedError or executedOK only when
						// a result exists.
						labelWellResult[i][j].State = LabelResultState.defined;
						//if well executed, in figures will show a
						//little circle in the middle
						if(resultWell.Result!=null)
						{
							//if well executed with errors
							if (resultWell.Result.error)
							{
								labelWellResult[i][j].State = LabelResultState.executedError;
							}
							else
							{
								labelWellResult[i][j].State = LabelResultState.executedOK;
							}
						}
					}
					
				}
			}
			
			// A handler must be attached to delegates before a well can be clicked, because the
			// event is raised without a null check.
			this.MouseDown+=new MouseEventHandler(WellsControl2_MouseDown);
			this.ResumeLayout(false);
		}



		/// <summary>
		/// Does not repaint; call Invalidate or Refresh to show the new state.
		/// </summary>
		public void UpdateLabelState(int row, int column, LabelResultState state)
		{
			labelWellResult[row][column].State = state;
		}

		/// <summary>
		/// Returns the live array, not a copy, so changes to its labels show on the next paint.
		/// </summary>
		public LabelWellResult [][] GetAllWells()
		{
			return this.labelWellResult;
		}

		//get the well in a pixel
		private LabelWellResult GetResultWell(int x, int y)
		{
			for(int i = 0; i < labelWellResult.Length; i++)
			{
				for(int j = 0; j < labelWellResult[i].Length; j++)
				{
					// Comparisons are strict: for a square at X=25 with width 15, only x from 26
					// to 39 hits. Edge pixels and gaps return null.
					if(labelWellResult[i][j].Location.X <x
						&& labelWellResult[i][j].Location.X + labelWellResult[i][j].Width > x
						&& labelWellResult[i][j].Location.Y < y
						&& labelWellResult[i][j].Location.Y + labelWellResult[i][j].Height > y)
					{
						return (LabelWellResult)labelWellResult[i][j];
					}
				}
			}
			return null;
		}

		/// selects or unselects a label well(representing a well on the plate of the
		/// machine) when mouse clicked
		/// if the label selected was selected before it unselects it, if not it selects
		/// the label and deselects the rest
		/// 
		public void WellsControl2_MouseDown(object source, MouseEventArgs mouseEargs)
		{
			//label clicked
			LabelWellResult labelClicked = GetResultWell(mouseEargs.X, mouseEargs.Y);
			//if there was a label with the state selected (changes color to yellow), change
			//to false its value
			if(labelWellResultSelected != null)
			{
				labelWellResultSelected.Selected = false;
				this.Refresh();
			}
			
			//if the clicked label was already selected, deselect it
			if(labelClicked == labelWellResultSelected)
			{
				// Clicking the selected well again leaves nothing selected.
				labelWellResultSelected = null;
				if(labelClicked!=null)
					labelClicked.Selected =false;					
				this.Refresh();
			}
			//otherwise select the clicked label
			else
			{
				// Any other click moves the selection; a click in a gap or margin sets it to null
				// and clears it. The event is raised only when a well was hit.
				labelWellResultSelected = labelClicked;
				//if really we clicked on a well on the plate - not on an edge
				if(labelWellResultSelected != null)
					labelWellResultSelected.Selected =true;					
				this.Refresh();
			}
			//send the well and the row and column of the well to the parameters form 
			if(labelClicked != null)
				this.delegates(labelClicked, labelClicked.Row, labelClicked.Column);
		}

		/// <summary>
		/// get the string to identify the label selected, example: A 1
		/// </summary>
		/// <returns></returns>
		public string SelectedWellPosition()
		{
			// Yields row letter and column number, e.g. "C 4".
			if(labelWellResultSelected != null)
				return labelWellResultSelected.RowName + " " + labelWellResultSelected.ColumnName;
			else
				return "(none selected)";
		}
		

		protected override void OnPaint(PaintEventArgs args)
		{
			base.OnPaint(args);
			//for every label in the plate change color
			foreach(LabelWellResult[] labelWellsAux in this.labelWellResult)			
			{
				foreach(LabelWellResult label in labelWellsAux)
				{					
					Brush brush;
					// Selection overrides the state fill, but the result circle is still drawn
					// over a selected square.
					if(label.Selected)
						brush = this.brushSelected;
					else if(label.State == LabelResultState.undefined)
						brush = this.brushNotDefined;
					else
						brush = this.brushDefined;

					// The ellipse uses the same rectangle, so the result circle is inscribed in
					// the square.
					args.Graphics.FillRectangle(brush, label.Location.X, label.Location.Y, label.Size.Width, label.Size.Height);
					//if label executed with errors
					if(label.State == LabelResultState.executedError || label.State == LabelResultState.reportedError)
						args.Graphics.FillEllipse(brushError, label.Location.X, label.Location.Y, label.Size.Width, label.Size.Height);
					else if(label.State == LabelResultState.executedOK || label.State == LabelResultState.reportedOK)
						args.Graphics.FillEllipse(brushOK, label.Location.X, label.Location.Y, label.Size.Width, label.Size.Height);
				}
			}			
		}

		/// <summary>
		/// set wells labels to defined or undefined state
		/// </summary>
		/// <param name="wells"></param>
		public void SetAllWells(ResultWell[][] wells)
		{
			// wells must be at least as large as the label grid. Every executed or reported state
			// is reset to defined or undefined, so result circles disappear until states are set
			// again.
			for(int i=0; i < labelWellResult.Length; i++)
			{
				for(int j = 0; j < labelWellResult[i].Length; j++)
				{
					if(wells[i][j].Defined)
						labelWellResult[i][j].State = LabelResultState.defined;
					else
						labelWellResult[i][j].State = LabelResultState.undefined;
				}
			}
		}
	}
}
