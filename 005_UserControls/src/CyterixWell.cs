using System.ComponentModel;
using System.Drawing;

namespace UserControls
{
	[System.Drawing.ToolboxBitmap("CyterixWell.bmp")]
	public class CyterixWell : System.ComponentModel.Component
	{
		/// <summary> 
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		/// <summary>
		/// Registering with the container lets the container dispose this component along with the
		/// form that owns it.
		/// </summary>
		public CyterixWell(System.ComponentModel.IContainer container)
		{
			///
			/// Required for Windows.Forms Class Composition Designer support
			///
			container.Add(this);
			InitializeComponent();
}

		public CyterixWell()
		{
			///
			/// Required for Windows.Forms Class Composition Designer support
			///
			InitializeComponent();
		}

		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			// Only an explicit Dispose call releases the inner container; when called from the
			// finalizer, managed objects may already be gone.
			if(disposing)
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			// The base call must still run in both cases so the Component is removed from its
			// site.
			base.Dispose(disposing);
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
	}
}
