using System.Windows.Forms;
using System.ComponentModel;

namespace emu
{
	/// <summary>
	/// Summary description for LabelWell.
	/// </summary>
	public class LabelWell : System.Windows.Forms.Label
	{
		private System.ComponentModel.Container components = null;

		//labels will have different colors depending of the state(just created, with
		//parameters defined, or completed) 
		public LabelState state = LabelState.normal;

		//was this well defined?
		public bool definedResult = false;

		//were the parameters for this well defined?
		public bool definedParam = false;

		//was this well processed in this execution,adding or removing a field in the
		//results grid?
		public bool processed = false;

		//string to indicate the row in which this well was included in the wells array
		//of the results form
		private string row;

		//string to indicate the column in which this well was included in the wells array
		//of the results form
		private string column;

		public LabelWell(System.ComponentModel.IContainer container)
		{
			///
			/// Required for Windows.Forms Class Composition Designer support
			///
			container.Add(this);
			// Field initializers run before this body, so definedResult is still false here and
			// the label always starts with the not-defined colour.
			if(definedResult)
				this.BackColor = Constants.wellColorDefinedResults;
			else
				this.BackColor = Constants.wellColorNotDefined;
			InitializeComponent();
		}

		/// <summary>
		/// This constructor uses no container; Dispose still frees the components created by
		/// InitializeComponent.
		/// </summary>
		public LabelWell(string row, string column)
		{
			InitializeComponent();
			this.row = row;
			this.column = column;
		}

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

		/// <summary>
		/// select this well if it was not selectd, deselect if it was
		/// </summary>
		public void ChangeSelected()
		{
			// Toggles only between normal and selected; a label in any other state keeps that
			// state.
			if(state==LabelState.selected)
				state=LabelState.normal;
			else if(state==LabelState.normal)
				state=LabelState.selected;
		}
	

		/// <summary>
		/// Colour precedence is selected, then processed, then defined results, then defined
		/// parameters, else not defined. A selected well shows the selected colour whatever its
		/// other flags say.
		/// </summary>
		protected override void  OnPaint(PaintEventArgs e)
		{
			base.OnPaint (e);
			if(state == LabelState.selected)
				this.BackColor = Constants.wellColorSelected;
			else if(processed)
			{
				this.BackColor = Constants.wellColorProcessed;
			}
			else
			{
				if (definedResult)
				{
					this.BackColor = Constants.wellColorDefinedResults;
				}
				else
				{
					if(definedParam)
						this.BackColor = Constants.wellColorDefinedParam;
					else
						this.BackColor = Constants.wellColorNotDefined;
				}
			}
		}

		#region Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			components = new System.ComponentModel.Container();
		}
		#endregion
	}
}
