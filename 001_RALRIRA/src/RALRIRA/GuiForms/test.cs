/*
 * Defines an empty 300 by 300 form titled "test" with no child controls. Its component container
 * is created in InitializeComponent and disposed only when Dispose is called with disposing set to
 * true.
 */
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace RALRIRA.GuiForms
{
	/// <summary>
	/// Summary description for test.
	/// </summary>
	public class test : System.Windows.Forms.Form
	{
		private System.ComponentModel.Container components = null;

		public test()
		{
			InitializeComponent();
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


		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			this.Size = new System.Drawing.Size(300,300);
			this.Text = "test";
		}
	}
}
