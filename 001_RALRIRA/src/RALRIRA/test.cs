using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace RALRIRA
{
	/// <summary>
	/// Summary description for test.
	/// </summary>
	public class test : System.Windows.Forms.Form
	{
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		/// <summary>
		/// Plain empty form of 300 by 300 with the title "test"; it holds no controls.
		/// </summary>
		public test()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			// Only the components container is disposed, and only when called from Dispose rather
			// than from a finalizer.
			if( disposing )
			{
				if( components != null )
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			components = new System.ComponentModel.Container();
			this.Size = new System.Drawing.Size(300,300);
			this.Text = "test";

		}
		#endregion
	}
}
