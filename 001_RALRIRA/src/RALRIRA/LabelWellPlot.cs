/*
 * A plain data object, not a control, that records one well's fixed row and column, its selection
 * state, a defined flag, and the size and location used to draw it. Selection is toggled through
 * ChangeSelected or set directly through State.
 */
using System.Drawing;
using System.Windows.Forms;


namespace RALRIRA
{
	/// <summary>
	/// Summary description for LabelWellPlot.
	/// </summary>
	public class LabelWellPlot
	{
		private int rowNumber;
		private int columnNumber;
		private System.ComponentModel.Container components = null;
		/// <summary>
		/// Every well starts in the normal state.
		/// </summary>
		private LabelState state = LabelState.normal;
		private bool defined = false;
		private System.Drawing.Size size = new Size();
		private System.Drawing.Point location = new Point();

		public LabelWellPlot(int rowN, int columnN)
		{
			InitializeComponent();
			rowNumber = rowN;
			columnNumber = columnN;
		}

		/// <summary>
		/// select this well if it was not selectd, deselect if it was
		/// </summary>
		public void ChangeSelected()
		{
			// Only normal and selected swap places, so any other LabelState value is left
			// unchanged by this method.
			if(state==LabelState.selected)
				state=LabelState.normal;
			else if(state==LabelState.normal)
				state=LabelState.selected;
		}
	
		public bool IsSelected()
		{
			if(state==LabelState.selected)
				return true;
			else
				return false;
		}

		private void InitializeComponent()
		{
			components = new System.ComponentModel.Container();
		}


		public LabelState State
		{
			get
			{
				return state;
			}
			set
			{
				state = value;
			}
		}

		public bool Defined
		{
			get 
			{
				return defined;
			}
			set
			{
				defined = value;
			}
		}

		/// <summary>
		/// The row and column are fixed by the constructor and have no setters.
		/// </summary>
		public int RowNumber
		{
			get
			{
				return rowNumber;
			}
		}

		public int ColumnNumber
		{
			get
			{
				return columnNumber;
			}
		}

		public Size Size
		{
			get
			{
				return size;
			}
			set
			{
				size = value;
			}
		}

		public Point Location
		{
			get
			{
				return location;
			}
			set
			{
				location = value;
			}
		}
	}
}
