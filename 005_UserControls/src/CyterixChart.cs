/*
 * Draws a line chart of a double array on a light gray panel, inset by a 40-pixel margin on each
 * side, with tick marks and numeric labels on both axes. OnPaint fills the background, then draws
 * the axis captions and ticks, and only then builds and draws the polyline. The order matters:
 * drawXLabels and drawYLabels compute the pixels-per-unit factors baseX and baseY, and
 * MakePointsTable reads them, so the points use the scale from the same paint. Any exception
 * during painting is caught and written to the console instead of propagating.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Text;
using System.Windows.Forms;

namespace UserControls
{
	public class CyterixChart : System.Windows.Forms.Control
	{
		/// <summary>
		/// values for initialiation
		/// </summary>
		private const float minIntervalX = 30.0f;
		private const float minIntervalY = 30.0f;

		/// <summary>
		/// Y values plotted from left to right. Only the largest value sets the Y scale, and the Y
		/// axis always starts at zero.
		/// </summary>
		private double[] samples;		
		/// <summary>
		/// Step in data units between neighbouring samples on the X axis, so the last sample sits
		/// at (Length - 1) * distance.
		/// </summary>
		private float distance;
		string Ydesc = "[A]";
		string Xdesc = "";

		Brush BrushBackground = new SolidBrush(Color.LightGray);
		Pen WhitePen = new Pen(Color.White, 1);
		Pen BlackPen = new Pen(Color.Black, 1);
		Pen GrayPen = new Pen(Color.Gray, 1);

		Font scaleFont = new Font("Times New Roman", 10);
		int TOP = 40;
		int LEFT = 40;
		int LineHeight = 5;
		/// <summary>
		/// Pixels per data unit, written by drawYLabels and drawXLabels during paint and read by
		/// MakePointsTable. If a label method returns early, the value from the previous paint
		/// (initially 0) stays in use.
		/// </summary>
		float baseY = 0;
		float baseX = 0;
		bool _ThreeDChart = false;
		bool _HasGrid = true;
		TypesOfPlot _TypeOfPlot = TypesOfPlot.TOPLinearPlot;
		Color _ColorOfPlotLine = Color.LawnGreen;

		/// <summary>
		/// Designer constructor that registers the control with the container. samples stays null
		/// until Samples is set, and until then painting throws inside OnPaint and is only logged.
		/// </summary>
		public CyterixChart(IContainer container)
		{
			///
			/// Required for Windows.Forms Class Composition Designer support
			///
			container.Add(this);
			SetDefaultControlStyles();
		}
		
		public float Distance
		{
			get {return distance;}
			set 
			{
				distance = value;
				Invalidate();
			}
		}

		public double[] Samples
		{	
			set 
			{
				samples = value;
				Invalidate();
			}
		}


		public CyterixChart()
		{
			// Default demo series of 15 values with step 2, so the X axis spans 0 to 28.
			samples = new double[]{1, 2, 3, 4, 3, 2, 1, 2, 2, 2, 2, 2, 2, 2, 0};
			distance = 2.0f;
			SetDefaultControlStyles();
		
		}

		public CyterixChart(double[] samp, float dist, string Xdsc, string Ydsc)
		{
			samples = samp;
			distance = dist;
			Ydesc = Ydsc;
			Xdesc = Xdsc;
			SetDefaultControlStyles();
		}

		private void SetDefaultControlStyles()
		{
			// Every coordinate depends on Width and Height, so ResizeRedraw repaints the whole
			// chart on resize. Double buffering with all painting in WM_PAINT avoids flicker.
			this.SetStyle(ControlStyles.DoubleBuffer, true);
			this.SetStyle(ControlStyles.AllPaintingInWmPaint, true);
			this.SetStyle(ControlStyles.ResizeRedraw, true);
			this.SetStyle(ControlStyles.UserPaint, true);
		}

		protected override void Dispose(bool disposing)
		{
			base.Dispose(disposing);
		}

		protected override void OnPaint(PaintEventArgs e)
		{
			try
			{
				base.OnPaint(e);
				Graphics g = e.Graphics;
				drawBackground(g);
				drawLabels(g);
				PointF[] points = MakePointsTable();		
				// Only the linear plot type is drawn; other TypeOfPlot values leave just the
				// background and axes.
				if (TypeOfPlot == TypesOfPlot.TOPLinearPlot)
					drawLinearPlot(g, points);
			}
			catch (Exception ege)
			{
				Console.Out.WriteLine("EXCEPTION: " + ege.Message);
			}
		}

		private void drawBackground(Graphics g)
		{
			Point[] HiThird;
			Point[] LoThird;
			int LEFT_MARGIN = LEFT;
			int TOP_MARGIN = TOP;
			// The panel is inset by LEFT on the left and right and by TOP on the top and bottom.
			int WIDTH = Width - 2 * LEFT_MARGIN;
			int HEIGHT = Height - 2 * TOP_MARGIN;
			g.FillRectangle(BrushBackground, LEFT_MARGIN, TOP_MARGIN, WIDTH, HEIGHT);
			HiThird = new Point [] {new Point(LEFT_MARGIN, Height - TOP_MARGIN),
									new Point(LEFT_MARGIN, TOP_MARGIN),
									new Point(Width - LEFT_MARGIN, TOP_MARGIN)};
			LoThird = new Point [] {new Point(Width - LEFT_MARGIN, TOP_MARGIN),
									new Point(Width - LEFT_MARGIN, Height - TOP_MARGIN),
									new Point(LEFT_MARGIN, Height - TOP_MARGIN)};
			// Top and left edges are drawn in gray and right and bottom edges in white, framing
			// the panel.
			g.DrawLines(GrayPen, HiThird);
			g.DrawLines(WhitePen, LoThird);
		}		
			
		private void drawLabels(Graphics g)
		{
			Brush brush = new SolidBrush(Color.Black);

			g.DrawString(Xdesc, scaleFont, brush,
					(float)(Width-LEFT),
				(float)(Height - TOP - 20));

			g.DrawString(Ydesc, scaleFont, brush,
						(float)(LEFT),
						(float)10);									

			drawXLabels(g, brush);
			drawYLabels(g, brush);
			brush.Dispose();
		}

		private void drawXLabels(Graphics g, Brush b)
		{
			float xBeg = LEFT;
			// The usable axis length leaves 7% of the width free on the right; for example, Width
			// 400 gives 400 - 80 - 28 = 292 pixels.
			float xlength = (float)(Width - LEFT * 2 - 0.07 * Width);
			float MaxVal = 0;
			// With several samples the axis ends at the last sample's X position. A single sample
			// uses its own value as the axis maximum instead. An empty array gives a negative
			// maximum and no X axis.
			if (samples.Length != 1)
			{
				MaxVal = (this.samples.Length-1) * distance;
			}
			else
			{
				MaxVal = (float)samples[0];
			}
			if( MaxVal <= 0)
				return;			
			// Example with the default series and Width 400: baseX = 292 / 28 ≈ 10.43 px per unit,
			// and 292 / 30 gives 9 intervals, each 28 / 9 ≈ 3.11 units or about 32.4 pixels wide.
			baseX = xlength / MaxVal;
			int intervalsOnScaleX = (int)(xlength / minIntervalX);
			float incrementation = MaxVal / intervalsOnScaleX;
			for (int i = 0; i <= intervalsOnScaleX; ++i)
			{
				float scale = xBeg + i * (incrementation * baseX);
				g.DrawLine(BlackPen, 
					new PointF(scale, Height - TOP), 
					new PointF(scale, Height - TOP + LineHeight));
				float tickValue = i * incrementation;
				string label = tickValue.ToString();
				// Long labels are cut to one digit after the decimal separator, which may be '.'
				// or ',' depending on the culture; labels of more than 4 characters without a
				// separator are left whole.
				if (label.Length > 4)
				{
					int idx = ( label.IndexOf(".") == -1 ? label.IndexOf(",") : label.IndexOf(".") );
					if (idx != -1)
						label = label.Substring(0, idx + 2);
				}
				// Integer division: the label "3.1" gives 3/2*7 = 7 pixels of left shift, roughly
				// centering the label under its tick.
				float labelSize = label.Length/2 * 7;
				// for one value series - labelSize = 0 and label is not
				// printed on OX
				if (labelSize == 0)
					labelSize = 4;
				g.DrawString(label, scaleFont, b, 
					scale - labelSize, 
					(float)(Height - TOP + LineHeight));
			}			
		}

		private void drawYLabels(Graphics g, Brush b)
		{
			float yBeg = Height - TOP;
			// The Y axis grows upward from Height - TOP. Example with Height 300: ylength = 300 -
			// 80 - 21 = 199; with a maximum of 4, baseY = 49.75, giving 6 intervals of about 0.67
			// units.
			float ylength = (float)(Height - TOP * 2 - 0.07 * Height);
			// An empty array throws here because getMaxValue reads table[0]; OnPaint's catch then
			// ends the paint.
			float MaxVal = (float)getMaxValue(samples);
			if( MaxVal == 0 )
				return;
			// for one value series there is no axis
			baseY = ylength / MaxVal;            
			int intervalsOnScaleY = (int)(ylength / minIntervalY);
			float incrementation = MaxVal / intervalsOnScaleY;
			for (int i = 0; i <= intervalsOnScaleY; ++i)
			{
				float scale = yBeg - i * (incrementation * baseY);
				g.DrawLine(BlackPen, 
					new PointF(LEFT, scale), 
					new PointF(LEFT - LineHeight, scale));
				float tickValue = i * incrementation;
				string label = tickValue.ToString();
				if (label.Length > 4)
				{
					int idx = ( label.IndexOf(".") == -1 ? label.IndexOf(",") : label.IndexOf(".") );
					if (idx != -1)
						label = label.Substring(0, idx + 2);
				}
				// Labels sit at the left edge of the control, 12 pixels above their tick.
				g.DrawString(label, scaleFont, b, 
					0, 
					scale - 12);
			}
		}

		private void drawLinearPlot(Graphics g, PointF[] points)
		{
	
			Pen plotLinePen = new Pen(ColorOfPlotLine, 1);
			g.DrawLines(plotLinePen, points);
			plotLinePen.Dispose();
		}

		private PointF[] MakePointsTable()
		{
			PointF[] ret = new PointF[this.samples.Length];
			float tmpx = (float)(LEFT);
			float tmpy = (float)(Height - TOP);
			for (int i = 0; i < ret.Length; ++i)
			{
				// Example with the defaults above: sample 3 (value 4) lands at x = 40 + 3 * 2 *
				// 10.43 ≈ 102.6 and y = 260 - 4 * 49.75 = 61.
				ret[i] = new PointF(
					tmpx + i * distance * baseX, 
					tmpy - (float)samples[i] * baseY);
			}
			return ret;
		}

		/// <summary>
		/// Linear scan starting from the first element, so the array needs at least one element.
		/// </summary>
		private double getMaxValue(double[] table)
		{
			double max = table[0];
			for (int i = 1; i < table.Length; ++i)
			{
				if ( table[i] > max )
				{
					max = table[i];
				}
			}
			return max;
		}

		private double getMinValue(double[] table)
		{
			double min = table[0];
			for (int i = 1; i < table.Length; ++i)
			{
				if ( table[i] < min )
				{
					min = table[i];
				}
			}
			return min;
		}

		[DefaultValue(typeof(bool), "false")]
		public bool ThreeDChart
		{
			get {return _ThreeDChart;}
			set 
			{
				_ThreeDChart = value;
				this.Refresh();
			}
		}

		[DefaultValue(typeof(bool), "true")]
		public bool HasGrid
		{
			get {return _HasGrid;}
			set 
			{
				_HasGrid = value;
				this.Refresh();
			}
		}

		[DefaultValue(typeof(TypesOfPlot), "TypesOfPlot.TOPLinearPlot")]
		public TypesOfPlot TypeOfPlot
		{
			get {return _TypeOfPlot;}
			set 
			{
				_TypeOfPlot = value;
				this.Refresh();
			}
		}

		[DefaultValue(typeof(Color), "LawnGreen")]
		public Color ColorOfPlotLine
		{
			get {return _ColorOfPlotLine;}
			set 
			{
				// Unlike the other setters, this one doesn't repaint; the new color appears at the
				// next paint.
				_ColorOfPlotLine = value;
			}
		}
	}


}
