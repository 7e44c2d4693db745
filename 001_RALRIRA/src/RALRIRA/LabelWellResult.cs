using System.Windows.Forms;
using System.ComponentModel;

namespace RALRIRA
{
	/// <summary>
	/// Summary description for LabelWellResult.
	/// </summary>
	public class LabelWellResult : System.Windows.Forms.Label
	{
		//for internal use - nec when i.e. saving result groups, they are arrays which
		//represent the wells on the Results Form - we need to know which position on that
		//array corresponds to the selected well to build the array representing the
		//groups
		//set in the constructor and would not be changed
		public string rowName;
		public string columnName;
		/// <summary>
		/// row and column are zero-based indexes into the results array; rowName and columnName are
		/// display text. For example, row 2, column 3 gives "C" and "4".
		/// </summary>
		public int row;
		public int column;

		//to know what type of program was executed on that well
		private TypeOfProgram typeOfProgram = TypeOfProgram.standard_program;
		
		//labels have different displays, they change color to represent its state
		public LabelResultState state = LabelResultState.undefined;

		//is this well selected to view results?
		public bool selected = false;

		private System.ComponentModel.Container components = null;
			
		/// <summary>
		/// With the designer constructor, the names stay null and row and column stay 0.
		/// </summary>
		public LabelWellResult(System.ComponentModel.IContainer container)
		{
			///
			/// Required for Windows.Forms Class Composition Designer support
			///
			container.Add(this);
			selected =false;
			InitializeComponent();
		}

		public LabelWellResult(string rowName, string columnName, int row, int column)
		{
			InitializeComponent();
			this.row=row;
			this.column=column;
			this.rowName =rowName;
			this.columnName = columnName;
		}



		/// <summary>
		/// do make true a false and vice versa
		/// </summary>
		public void ChangeSelected()
		{
			// Only the selection flips; State is left unchanged.
			selected = !selected;
		}

	

		#region Component Designer generated code
		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			components = new System.ComponentModel.Container();
		}
		#endregion

		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		public TypeOfProgram TypeOfProgramValue
		{
			get
			{
				return typeOfProgram;
			}
			set
			{
				typeOfProgram = value;
			}
		}

		/// <summary>
		/// The owning panel paints from State and Selected; changing either does not repaint by
		/// itself.
		/// </summary>
		public LabelResultState State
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
		
		public bool Selected
		{
			get
			{
				return selected;
			}
			set
			{
				selected = value;
			}
		}

		public string RowName
		{
			get
			{
				return rowName;
			}
		}

		public string ColumnName
		{
			get
			{
				return columnName;
			}
		}

		public int Row
		{
			get
			{
				return row;
			}
		}

		public int Column
		{
			get
			{
				return column;
			}
		}
	}
}
