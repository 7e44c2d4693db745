/*
 * Paints a custom check box with GDI+. DrawCheckBox fills the rectangle, draws its border and then
 * the mark for the CheckState, in that order so the mark lies on top. Each pen and brush is
 * disposed right after use. ToInt32 is a separate floor-to-int helper.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Text;
using System.Windows.Forms;

namespace UserControls
{
	/// <summary>
	/// Starts the drawing of objects.
	/// </summary>
	public class DrawingHelper
	{
		public static void DrawCheckBox(Graphics graph,	Rectangle rect,	Color signColor, Color backColor, Color borderColor, bool gradient,	CheckState state)
		{
			DrawCheckBackground(graph, rect, backColor, borderColor, gradient);
			DrawCheckState(graph, rect, signColor, state);
		}
		
		private static void DrawCheckBackground(Graphics graph,	Rectangle rect,	Color backColor, Color borderColor,	bool gradient)
		{
			if(gradient)
			{
				LinearGradientBrush gradientBrush = new LinearGradientBrush(rect, backColor, SystemColors.ControlDark, LinearGradientMode.ForwardDiagonal);
				// Focus 0 puts the pure ControlDark end at the top-left corner, fading towards
				// backColor.
				gradientBrush.SetSigmaBellShape(0.00F, 0.5F);
				graph.FillRectangle(gradientBrush, rect);
				gradientBrush.Dispose();
			}
			else
			{
				SolidBrush backBrush = new SolidBrush(backColor);
				graph.FillRectangle(backBrush, rect);
				backBrush.Dispose();
			}
			
			Pen borderPen = new Pen(borderColor, 1.0F);
			graph.DrawRectangle(borderPen, rect);
			borderPen.Dispose();
		}
		
		private static void DrawCheckState(Graphics graph, Rectangle rect, Color signColor,	CheckState state)
		{
			if(state == CheckState.Checked)
			{
				Pen signPen	= new	Pen(signColor, 1.0F);
				// Fixed offsets, not scaled to rect: one polyline traces the tick three times, one
				// pixel lower on each pass, giving a three-pixel-thick mark.
				PointF[] signPoints	= new PointF[9]
					{
						new	PointF(rect.X+3, rect.Y+5),
						new	PointF(rect.X+5, rect.Y+7),
						new	PointF(rect.X+9, rect.Y+3),
						new	PointF(rect.X+9, rect.Y+4),
						new	PointF(rect.X+5, rect.Y+8),
						new	PointF(rect.X+3, rect.Y+6),
						new	PointF(rect.X+3, rect.Y+7),
						new	PointF(rect.X+5, rect.Y+9),
						new	PointF(rect.X+9, rect.Y+5),
					};
				graph.DrawLines(signPen, signPoints);
				signPen.Dispose();
			}

			else if(state == CheckState.Indeterminate)
			{
				SolidBrush signBrush = new SolidBrush(signColor);
				// For a 13x13 box at 0,0 this fills 3..10, leaving two pixels inside the border on
				// each side.
				Rectangle signRect = new Rectangle(rect.X+3, rect.Y+3, rect.Width-5,	rect.Height-5);
				graph.FillRectangle(signBrush, signRect);
				signBrush.Dispose();
			}

			else if(state == CheckState.Unchecked)
			{
			}
		}

		/// <summary>
		/// Rounds towards negative infinity, so 2.7 gives 2 and -2.3 gives -3; NaN, infinities and
		/// out-of-range results throw OverflowException.
		/// </summary>
		public static int ToInt32(double value)
		{
			decimal	roundTo	= new decimal(value);
			return Decimal.ToInt32(Decimal.Floor(roundTo));
		}
	}
}
