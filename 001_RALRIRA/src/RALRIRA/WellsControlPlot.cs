/*
 * Draws a result file's well grid and lets the user pick one well. The constructor builds one
 * LabelWellPlot per row and column, recording each well's position and whether its result well is
 * defined, and adds row letters and column numbers as real Label controls. The well objects are
 * never added to Controls: OnPaint draws each one as a circle, and the mouse handler finds the
 * clicked well from their stored bounds. A click leaves at most one well selected, repaints the
 * panel, and passes the row, column and new selection state to the delegates event.
 */
using System.Drawing;
using System.Windows.Forms;
using RALRIRA.Utils;
namespace RALRIRA
{
	public class WellsControlPlot : System.Windows.Forms.Panel
	{
    /// <summary>
    /// The event is invoked directly on every click that hits a well, so a handler must be attached
    /// before then.
    /// </summary>
    public event WellsControlPlotEventDelegate delegates;
    private LabelWellPlot[][] labelWellPlot;
    private Label[] labelsDescH;
    private Label[] labelsDescV;
    private System.Drawing.Brush brushNotDefinedWell;
    private System.Drawing.Brush brushSelectedWell;
    private System.Drawing.Brush brushDefinedWell;

    public WellsControlPlot(ResultFile resultFile)
    {
      // User painting with double buffering lets OnPaint draw the whole panel itself without
      // flicker.
      SetStyle(System.Windows.Forms.ControlStyles.UserPaint, true);
      SetStyle(System.Windows.Forms.ControlStyles.AllPaintingInWmPaint, true);
      SetStyle(System.Windows.Forms.ControlStyles.DoubleBuffer, true);
      BackColor = System.Drawing.Color.White;

      this.SuspendLayout();
      this.labelWellPlot = new LabelWellPlot[Constants.rowsNumber][];
      // Yellow at alpha 140 of 255, so the base color of a selected well shows through.
      this.brushSelectedWell    = new System.Drawing.SolidBrush(System.Drawing.Color.FromArgb(140,255,255,0));
      this.brushNotDefinedWell   = new System.Drawing.SolidBrush(Constants.wellColorNotDefined); 
      this.brushDefinedWell   = new System.Drawing.SolidBrush(Constants.wellColorDefined); 
      this.labelsDescH = new Label[Constants.columnsNumber];
      for( int i = 0; i < Constants.columnsNumber; i++ )
      {
        this.labelsDescH[i] = new Label();
        this.labelsDescH[i].Size = new Size(20, 15);
        this.labelsDescH[i].Text = ""+(i+1);
        this.labelsDescH[i].TextAlign = ContentAlignment.MiddleLeft;
        // Column numbers sit under the grid: with 8 rows, the last row spans y = 200 to 215, and
        // the labels go at y = 225, with x matching each column's wells.
        this.labelsDescH[i].Location = new System.Drawing.Point(i*25 + 25, 25 + Constants.rowsNumber*25);
        this.Controls.Add(this.labelsDescH[i]);
      }
      this.labelsDescV = new Label[Constants.rowsNumber];
      for( int i = 0; i < Constants.rowsNumber; i++ )
      {
        this.labelsDescV[i] = new Label();
        this.labelsDescV[i].Size = new Size(20, 15);
        // Row letters come from character code 65: i = 0 gives A, and i = 7 gives H.
        this.labelsDescV[i].Text = ""+((char)(65+i));
        this.labelsDescV[i].TextAlign = ContentAlignment.MiddleLeft;
        this.labelsDescV[i].Location = new System.Drawing.Point(5, 25 + i*25);
        this.Controls.Add(this.labelsDescV[i]);
      }
      for(int i = 0 ; i < this.labelWellPlot.Length ; i++)
      {
        this.labelWellPlot[i] = new LabelWellPlot[Constants.columnsNumber];
        for(int j = 0 ; j < this.labelWellPlot[i].Length ; j++)
        {
          ResultWell well = resultFile.GetResultWell(i,j);
          this.labelWellPlot[i][j] = new LabelWellPlot(i,j);
          // Wells are 15 pixels wide on a 25 pixel pitch, offset by 25; for example, row 2, column
          // 3 sits at (100, 75).
          this.labelWellPlot[i][j].Location = new System.Drawing.Point(25 + j*25, 25 + i*25);
          this.labelWellPlot[i][j].Size = new Size(15,15);
          this.labelWellPlot[i][j].Defined = well.Defined;
        }
      }
      this.MouseDown += new System.Windows.Forms.MouseEventHandler(this.WellsControl_MouseDown);      
      this.ResumeLayout(false);
    }
    
    // Changes the brush of the previously selected Label and the current selected Label
    public void WellsControl_MouseDown(object source, System.Windows.Forms.MouseEventArgs mouseEargs)
    {
      int x = mouseEargs.X;
      int y = mouseEargs.Y;
      LabelWellPlot labelClicked = null;
      // The break leaves only the inner loop, but the wells cannot overlap, so no later well
      // matches. The bounds are inclusive, so each well takes clicks from x through x + 15.
      foreach(LabelWellPlot[] iLabelWellPlotArray in this.labelWellPlot)
        foreach(LabelWellPlot label in iLabelWellPlotArray)
          if(label.Location.X <= x && label.Location.X+label.Size.Width >= x &&
             label.Location.Y <= y && label.Location.Y+label.Size.Height >= y)
          {
            labelClicked = label;
            break;
          }
      // Clicks between wells change nothing and raise no event.
      if(labelClicked == null)
        return;
      
      // Deselects every other well first, so clicking an already selected well turns it off and
      // leaves none selected.
      foreach(LabelWellPlot[] iLabelWellPlotArray in this.labelWellPlot)
        foreach(LabelWellPlot label in iLabelWellPlotArray)
          if(label.IsSelected()&&label != labelClicked)
            label.ChangeSelected();
            
      labelClicked.ChangeSelected();
      this.Refresh();
      // IsSelected is read after the toggle, so the event receives the new state.
      delegates(labelClicked.RowNumber,labelClicked.ColumnNumber, labelClicked.IsSelected());
    }
    protected override void OnPaint(PaintEventArgs args)
    {
      base.OnPaint(args);             
      System.Drawing.Brush brush;
      foreach(LabelWellPlot[] iLabelWellPlotArray in this.labelWellPlot)
        foreach(LabelWellPlot labelWell in iLabelWellPlotArray)
        {
          if(labelWell.Defined)
            brush = this.brushDefinedWell;
          else
            brush = this.brushNotDefinedWell;
          
          // Every well is drawn as defined or not defined; a selected well then gets the partly
          // transparent yellow drawn over it.
          args.Graphics.FillEllipse(brush,labelWell.Location.X, labelWell.Location.Y, labelWell.Size.Width, labelWell.Size.Height);
          if(labelWell.IsSelected())
            args.Graphics.FillEllipse(this.brushSelectedWell,labelWell.Location.X, labelWell.Location.Y, labelWell.Size.Width, labelWell.Size.Height);
        }
        
    }
	}
}
