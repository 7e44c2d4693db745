/*
 * Prints a report in landscape: the first page carries a logo, a title, description lines and a
 * drawing of the well plate, followed by a table of the data rows that runs over as many pages as
 * needed. BeginPrint reads the page size and margins, resets the counters, and cancels the job if
 * any single column is wider than the printable width. Each PrintPage call draws the headers for
 * one block of columns and then as many rows as fit. When the columns do not all fit across the
 * page, the same rows are printed again on following sub-pages with the next column blocks before
 * the rows move on. The position state (currentY, currentDataRow, the column range and the
 * sub-page counter) is shared by the handler and the drawing methods and carries over from page to
 * page.
 */
using System;
using System.Drawing;
using System.Drawing.Printing;
using System.IO;
using System.Windows.Forms;
using System.Reflection;
using System.Data;
using System.Collections;
using RALRIRA.Utils;

namespace RALRIRA
{
	/// <summary>
	/// Printing document for the wells plate and its table, split over several pages.
	/// </summary>
	public class DocumentPrinter : PrintDocument
	{
		/// <summary>
		/// Size of the inner dot drawn for a well with no program control. It is placed SHIFT
		/// pixels in from the well's corner, and with a 15-pixel well (15 - 7) / 2 = 4 puts it in
		/// the centre.
		/// </summary>
		private const int NO_PROG_SIZE = 7;
		private const int SHIFT = 4;
		private const int RECT_HEIGHT = 4;
		/// <summary>
		/// Each well is a 15 by 15 ellipse; with the 5-pixel gap used in PrintWells, wells and
		/// their labels sit on a 20-pixel pitch.
		/// </summary>
		private const int LABEL_WELL_WIDTH = 15;
		private const int LABEL_WELL_HEIGHT = 15;

		private DataTable dt;
		private DataGrid dataGrid;
		private int pageWidth;
		private int pageHeight;
		private int topMargin;
		private int bottomMargin;
		private int rightMargin;
		private int leftMargin;
		/// <summary>
		/// Counts row blocks, not sheets: it only advances once every column block for the current
		/// rows has been printed, so it stays 1 across the column sub-pages of the first page.
		/// </summary>
		private int currentPage;
		/// <summary>
		/// A value of 1 makes the next page start again from column 0; any other value makes it
		/// continue with the columns after lastColumnToPrint for the same rows.
		/// </summary>
		private int currentSubPage;
		/// <summary>
		/// Index of the next data row to print; DrawRows rewinds it when columns are still left for
		/// the rows just drawn.
		/// </summary>
		private int currentDataRow = 0;

		/// <summary>
		/// Inclusive column range for the current page, set by PrintPage and narrowed by
		/// DrawHeaders at the first column that does not fit.
		/// </summary>
		private int firstColumnToPrint;
		private int lastColumnToPrint;
		private float currentY = 0;
		/// <summary>
		/// Y position where the table starts on the first page, below the well plate; column
		/// continuation pages of the first row block start at the same height.
		/// </summary>
		private float currentYSubPage = 0;
		/// <summary>
		/// Right edge of the last header cell drawn on this page; horizontal lines and the closing
		/// vertical line end here.
		/// </summary>
		private float lastVerticalLinePos;

		/// <summary>
		/// Set by DrawHeaders when a column did not fit across the current page, and reset at the
		/// start of each PrintPage.
		/// </summary>
		private bool pageNotWidthEnough = false;
		/// <summary>
		/// Item 0 is drawn as the title in a larger font; the remaining items are drawn as lines
		/// below it. Every item is cast to string.
		/// </summary>
		private ArrayList documentDescription;

		private SolidBrush foreBrush;
		private SolidBrush rawBrush;
		private SolidBrush headerBrush;
		private StringFormat cellformat;
		private Pen linePen;
		private Brush whiteBrush;
		private Brush blackBrush;
		private Brush brushWellNoDefined;
		private Brush brushWellDefined;

		public DocumentPrinter(DataGrid dataGrid, DataTable dt, 
			ArrayList documentDescription)
		{
			this.BeginPrint += new PrintEventHandler(DocumentPrinter_BeginPrint);
			this.PrintPage += new PrintPageEventHandler(DocumentPrinter_PrintPage);
			this.EndPrint += new PrintEventHandler(DocumentPrinter_EndPrint);

			this.documentDescription = documentDescription;
			this.dt = dt;
			this.dataGrid = dataGrid;
			foreBrush = new SolidBrush(dataGrid.ForeColor);
			// Tint used to fill odd-numbered data rows, so that rows alternate with white.
			rawBrush = new SolidBrush(Color.FromArgb(196, 210, 229));
			linePen = new Pen(Color.Black, 1);
			whiteBrush = new SolidBrush(Color.White);
			blackBrush = new SolidBrush(Color.Black);
			headerBrush = new SolidBrush(Color.FromArgb(206, 209, 210));
			brushWellDefined = new SolidBrush(Constants.wellColorDefined);
			brushWellNoDefined = new SolidBrush(Constants.wellColorNotDefined);

			cellformat = new StringFormat();
			// Text that does not fit a cell rectangle is cut off with an ellipsis.
			cellformat.Trimming = StringTrimming.EllipsisCharacter;
		}//......................................................

		/// <summary>
		/// Drawing rows of data
		/// </summary>
		/// <param name="g">The graphics object</param>
		/// <returns>Whether there are more rows to print</returns>
		public bool DrawRows(Graphics g)
		{
			// Remembered so the rows drawn on this page can be printed again with the next block
			// of columns.
			int firstDataRow = currentDataRow;
			float rectangleHeight;

			while (currentDataRow < dt.Rows.Count)
			{
				Brush rectColor;

				DataRow dr = dt.Rows[currentDataRow];
				// Height of the tallest wrapped cell in this row, which sets the height of the
				// whole row.
				rectangleHeight = GetRawMaxHeight(g, dr);

				//The data will not fit on one page.
				if (currentY + rectangleHeight > pageHeight - bottomMargin)
				{
					DrawHorizontalLine(g, currentY);

					// The row does not fit. If columns were cut, rewind to the first row of this
					// page and move on to the next column block; otherwise go back to the first
					// column block and continue from this row. In both cases this row is printed
					// on the next page.
					if (pageNotWidthEnough)
					{
						currentDataRow = firstDataRow;
						currentSubPage += 1;
						return true;						
					}
					else
					{
						currentSubPage = 1;
						return true;
					}
				}

				float horizontalPosition = leftMargin;

				// Colour depends on the data row index rather than the position on the page, so a
				// row keeps its colour on every sub-page.
				if (currentDataRow % 2 == 0)
					rectColor = whiteBrush;
				else
					rectColor = rawBrush;

				DrawHorizontalLine(g, currentY);

				for (int columnCounter = firstColumnToPrint;
					columnCounter <= lastColumnToPrint; columnCounter++)
				{

					int itemCellWidth = dataGrid.TableStyles[0]
						.GridColumnStyles[columnCounter].Width;
					// Zero-width (hidden) columns are skipped and take no space.
					if (itemCellWidth > 0)
					{

						System.Drawing.RectangleF recItemCell = 
							new System.Drawing.RectangleF(
							horizontalPosition, currentY, itemCellWidth, rectangleHeight);

						// Guards the right margin even though DrawHeaders has already limited
						// lastColumnToPrint.
						if (horizontalPosition + itemCellWidth > 
							pageWidth - rightMargin)
							break;

						g.FillRectangle(rectColor, recItemCell);
						g.DrawString(dr[columnCounter].ToString(), dataGrid.Font, 
							blackBrush, recItemCell, cellformat);

						horizontalPosition += dataGrid.TableStyles[0].GridColumnStyles
							[columnCounter].Width;
					}
				}


				DrawHorizontalLine(g, currentY);
				DrawVerticalLines(g, leftMargin, currentY, rectangleHeight);

				currentY += rectangleHeight;
				currentDataRow ++;
			}

			DrawHorizontalLine(g, currentY);

			// All rows are done. If columns are still left, return true so the same rows print
			// again with the next column block; printing stops only after the last block.
			if (pageNotWidthEnough)
			{
				currentDataRow = firstDataRow;
				currentSubPage += 1;
				return true;
			}
			else
				return false;
		}//......................................................

		/// <summary>
		/// Draws the column headers
		/// </summary>
		/// <param name="g">The graphics object</param>
		public void DrawHeaders(Graphics g)
		{
			float horizontalPosition = leftMargin;
			float rectangleHeight = GetMaxHeaderHeight(g);

			// Assumes every remaining column fits; this is narrowed below at the first column that
			// overflows.
			lastColumnToPrint = dt.Columns.Count - 1;

			for (int columnCounter = firstColumnToPrint; 
				columnCounter < dt.Columns.Count; columnCounter++)
			{
				int itemCellWidth = dataGrid.TableStyles[0].
					GridColumnStyles[columnCounter].Width;

				if (itemCellWidth > 0)
				{
					System.Drawing.RectangleF recItemCell = 
						new System.Drawing.RectangleF(horizontalPosition, currentY, 
						itemCellWidth, rectangleHeight);

					// Example: with leftMargin 100, a right limit of 1000 and 300-wide columns
					// from column 0, columns 0 to 2 end at 400, 700 and 1000; column 3 would end
					// at 1300, so lastColumnToPrint becomes 2.
					if (horizontalPosition + itemCellWidth > 
						pageWidth - rightMargin)
					{
						if (!pageNotWidthEnough)
						{
							lastColumnToPrint = columnCounter - 1;
							pageNotWidthEnough = true;

							lastVerticalLinePos = horizontalPosition;
							break;
						}
					}
					else
					{
						g.FillRectangle(headerBrush, recItemCell);
						g.DrawString(dt.Columns[columnCounter].ColumnName, dataGrid.Font, 
							blackBrush, recItemCell, cellformat);
						horizontalPosition += dataGrid.TableStyles[0].GridColumnStyles
							[columnCounter].Width;
						lastVerticalLinePos = horizontalPosition;
					}
				}
			}

			// Draws the top border of the header row, then the cell dividers below it.
			DrawHorizontalLine(g, currentY);
			DrawVerticalLines(g, leftMargin, currentY, rectangleHeight);
			currentY += rectangleHeight;
		}//......................................................

		/// <summary>
		/// Prints wells
		/// </summary>
		/// <param name="g">The graphics object</param>
		private void PrintWells(Graphics g)
		{
			int ellipseWidth = LABEL_WELL_WIDTH;
			int ellipseHeight = LABEL_WELL_HEIGHT;
			int labelWellSeparator = 5;
			float x;

			// Each plate row starts with its letter label at the left margin, followed by one
			// ellipse per column every 20 pixels.
			for (int row = 0; row < Constants.rowsNumber; row++)
			{
				x = leftMargin;
				string ik = "" + (char)('A' + row);
				g.DrawString(ik, dataGrid.Font, blackBrush, x, currentY);
				x += ellipseWidth + labelWellSeparator;

				for (int column = 0; column < Constants.columnsNumber; column++)
				{
					// Gets the index of the table row describing this well, which
					// drawLabelWellDefined reads for its control option.
					int idc = IsDefinedWell(row, column);
					// -1 means that the well isn't defined
					if (idc != -1)
					{
						drawLabelWellDefined(g, idc, (int)x, (int)currentY);
					}
					else
					{
						drawLabelWellNotDefined(g, (int)x, (int)currentY);
					}
					x += ellipseWidth + labelWellSeparator;
				}
				currentY += ellipseHeight + labelWellSeparator;
			}

			// Column numbers, starting at 1, are drawn under the plate and aligned with the wells
			// above them.
			x = leftMargin + ellipseWidth + labelWellSeparator;
			for (int column = 0; column < Constants.columnsNumber; column++)
			{
				string ik = "" + (column + 1);
				g.DrawString(ik, dataGrid.Font, blackBrush, x, currentY);
				x += ellipseWidth + labelWellSeparator;
			}
			currentY += ellipseHeight + labelWellSeparator;
		}//......................................................

		/// <summary>
		/// Draws a label for a defined well 
		/// </summary>
		/// <param name="g">The graphics object</param>
		/// <param name="row">The row for the label well</param>
		/// <param name="x">The x coordinate</param>
		/// <param name="y">The y coordinate</param>
		private void drawLabelWellDefined(Graphics g, int row, int x, int y)
		{
			//check the row
			int ellipseWidth = LABEL_WELL_WIDTH;
			int ellipseHeight = LABEL_WELL_HEIGHT;
			DataRow dr = dt.Rows[row];
			// Only the three values below draw anything; any other value leaves the well blank.
			string control = (string)dr["Control option"];
			Pen p = new Pen(Color.Gray, 1);

			if (control.Equals("Standard"))
			{
				g.FillEllipse(brushWellDefined, x, y, ellipseWidth, ellipseHeight);
				g.DrawEllipse(p, x, y, ellipseWidth, ellipseHeight);
			}
			else if (control.Equals("No Program Control"))
			{
				g.FillEllipse(brushWellNoDefined, x, y, ellipseWidth, ellipseHeight);
				g.DrawEllipse(p, x, y, ellipseWidth, ellipseHeight);
				// The well is filled with the not-defined colour and marked with a small dot in
				// the defined colour.
				g.FillEllipse(brushWellDefined, x + SHIFT, y + SHIFT, 
					NO_PROG_SIZE, NO_PROG_SIZE);
			}
			else if (control.Equals("No substrate Control"))
			{
				g.FillEllipse(brushWellDefined, x, y, ellipseWidth, ellipseHeight);
				g.DrawEllipse(p, x, y, ellipseWidth, ellipseHeight);
				// Four points forming a diagonal band from upper left to lower right, for example
				// (x+4,y+1), (x+13,y+11), (x+11,y+14), (x+2,y+4); the band is filled over the
				// defined colour.
				PointF[] arp = new PointF[4] 
					{ new PointF(x + SHIFT, y + 1), new PointF(x + ellipseWidth - 2, 
						  y + ellipseHeight - 4), new PointF(x + ellipseWidth - 4, 
						  y + ellipseHeight - 1), new PointF(x + 2, y + RECT_HEIGHT) };
				byte[] btr = new byte[4] { 1, 1, 1, 1 };
				System.Drawing.Drawing2D.GraphicsPath gr = 
					new System.Drawing.Drawing2D.GraphicsPath(arp, btr);
				Region reg = new Region(gr);
				g.FillRegion(brushWellNoDefined, reg);
			}

			p.Dispose();
		}//......................................................

		/// <summary>
		/// Draws the label for not defined well.
		/// </summary>
		/// <param name="g">The graphics object</param>
		/// <param name="x">the x coordinate</param>
		/// <param name="y">The y coordinate</param>
		private void drawLabelWellNotDefined(Graphics g, int x, int y)
		{
			int ellipseWidth = LABEL_WELL_WIDTH;
			int ellipseHeight = LABEL_WELL_HEIGHT;

			Pen penGray = new Pen(Color.Gray, 1);
			g.FillEllipse(brushWellNoDefined, x, y, ellipseWidth, ellipseHeight);
			g.DrawEllipse(penGray, x, y, ellipseWidth, ellipseHeight);
			penGray.Dispose();
		}//......................................................

		/// <summary>
		/// Draws vertical cell lines.
		/// </summary>
		/// <param name="g">The graphics object</param>
		/// <param name="startX">The horizontal starting position</param>
		/// <param name="startY">The vertical starting position</param>
		/// <param name="height">The height of the line</param>
		private void DrawVerticalLines(Graphics g, float startX, float startY, 
			float height)
		{
			float horizontalPosition = startX;
			// Draws one line at the left edge of each column in the range, then a closing line at
			// lastVerticalLinePos; a zero-width column draws its line at the same x as its
			// neighbour.
			for (int column = firstColumnToPrint; 
				column <= lastColumnToPrint; column++)
			{
				g.DrawLine(linePen, horizontalPosition, startY, horizontalPosition, 
					startY + height);
				int itemsCellWidth = dataGrid.TableStyles[0].GridColumnStyles
					[column].Width;
				horizontalPosition += itemsCellWidth;
			}

			g.DrawLine(linePen, lastVerticalLinePos, startY, lastVerticalLinePos, 
				startY + height);
		}//......................................................

		/// <summary>
		/// Draws a horizontal line
		/// </summary>
		/// <param name="g">The graphics object</param>
		/// <param name="y">The vertical position of the line</param>
		private void DrawHorizontalLine(Graphics g, float y)
		{
			g.DrawLine(linePen, leftMargin, y, lastVerticalLinePos, y);
		}//......................................................

		/// <summary>
		/// Gets the maximum height of the column headers..
		/// </summary>
		/// <param name="g">The graphics object</param>
		/// <returns>Returns the height in float</returns>
		private float GetMaxHeaderHeight(Graphics g)
		{
			//find the max height of headers
			float maxHeaderHeight = 0;

			// Measures every column, not only the printed range, so the header height is the same
			// on every sub-page; text wraps at the cell width.
			for (int columnCounter = 0; columnCounter < dt.Columns.Count; 
				columnCounter++)
			{
				int itemCellWidth = dataGrid.TableStyles[0].
					GridColumnStyles[columnCounter].Width;

				if (itemCellWidth > 0)
				{
					SizeF sz = g.MeasureString(dt.Columns[columnCounter].ColumnName, 
						dataGrid.Font, itemCellWidth);
					if (maxHeaderHeight < sz.Height)
						maxHeaderHeight = sz.Height;
				}
			}

			return maxHeaderHeight;
		}//......................................................

		/// <summary>
		/// Calculate the height of the rectangle to be drawn.
		/// </summary>
		/// <param name="g">The graphics object</param>
		/// <param name="dr">The current row</param>
		/// <returns>Returns the height of the row in float</returns>
		private float GetRawMaxHeight(Graphics g, DataRow dr)
		{
			//find the max height of row
			float maxHeaderHeight = 0;

			// Measures every column, not only the printed range, so a row has one height on every
			// sub-page and the page break falls on the same row for each column block.
			for (int columnCounter = 0; columnCounter < dt.Columns.Count; 
				columnCounter++)
			{
				int itemCellWidth = dataGrid.TableStyles[0]
					.GridColumnStyles[columnCounter].Width;

				if (itemCellWidth > 0)
				{
					SizeF sz = g.MeasureString(dr[columnCounter].ToString(), 
						dataGrid.Font, itemCellWidth);
					if (maxHeaderHeight < sz.Height)
						maxHeaderHeight = sz.Height;
				}
			}
			return maxHeaderHeight;
		}//......................................................

		/// <summary>
		/// Checks if a well is define using the data table. 
		/// </summary>
		/// <param name="row">The row</param>
		/// <param name="col">The colums</param>
		/// <returns>Returns the number of the well or -1 if is not defined.</returns>
		private int IsDefinedWell(int row, int col)
		{
			// Linear scan of the whole table for each well; the first matching row wins.
			for (int i = 0; i < dt.Rows.Count; i ++)
			{
				DataRow dr = dt.Rows[i];
            
				string dwell = "" + (char)('A' + row);
				string col1 = "";
				// The column text is padded to two characters. Example: col 2 gives " 3" and col
				// 11 gives "12", so plate row 1, col 2 matches a row holding "B" and " 3".
				if (col < 9)
				{
					col1 = " " + (col + 1);
				}
				else
				{
					col1 = "" + (col + 1);
				}

				if (dr[0].Equals(dwell) && dr[1].Equals(col1))
					return i;
			}

			return -1;
		}//......................................................

		/// <summary>
		/// Finds the first column that is wider than the printable page.
		/// </summary>
		/// <returns>The name of that column, or null if there is none.</returns>
		private string GetColumnWiderThanPage()
		{
			for (int columnCounter = 0; columnCounter < dt.Columns.Count; 
				columnCounter++)
			{
				// Such a column could never be placed on any sub-page, so the column split could
				// not advance past it.
				if (dataGrid.TableStyles[0].GridColumnStyles
					[columnCounter].Width > pageWidth - leftMargin - rightMargin)
				return dt.Columns[columnCounter].ColumnName;
			}
			return null;
		}//......................................................

		# region events
		private void DocumentPrinter_BeginPrint(object sender, PrintEventArgs e)
		{
			// PaperSize keeps portrait dimensions, so in landscape its height is used as the page
			// width and its width as the page height.
			DefaultPageSettings.Landscape = true;
			pageWidth = DefaultPageSettings.PaperSize.Height;
			pageHeight = DefaultPageSettings.PaperSize.Width;
			topMargin = DefaultPageSettings.Margins.Top;
			bottomMargin = DefaultPageSettings.Margins.Bottom;
			leftMargin = DefaultPageSettings.Margins.Left;
			rightMargin = DefaultPageSettings.Margins.Right;
			currentPage = 1;
			currentSubPage = 1;
			firstColumnToPrint = 0;
			currentDataRow = 0;

			string column;
			column = GetColumnWiderThanPage();

			if (column != null)
			{
				MessageBox.Show(
					"The column " + column + 
					" is wider than page. Please correct this.");
				e.Cancel = true;
			}
		}//......................................................

		private void DocumentPrinter_EndPrint(object sender, PrintEventArgs e)
		{
		}//......................................................

		private void DocumentPrinter_PrintPage(object sender, PrintPageEventArgs e)
		{
			// Cleared so that DrawHeaders detects the first overflowing column on this page.
			pageNotWidthEnough = false;

			// The heading, description and plate are drawn only on the very first sheet.
			if (currentPage == 1 && currentSubPage == 1)
			{
				// draw head of page
				int descriptionX = leftMargin;
				currentY = topMargin;

				// get Image StreamResource
				Assembly assem = Assembly.GetExecutingAssembly();
				// If the resource is missing, no logo is drawn and the title starts at the left
				// margin.
				Stream logoStream = assem.GetManifestResourceStream("RALRIRA.cyterix.bmp");

				if (logoStream != null)
				{
					Bitmap img = new Bitmap(logoStream);

					if (img != null)
					{
						e.Graphics.DrawImage(img, leftMargin, currentY);
						currentY += img.Height + 15;

						// move the title to the right of the image
						descriptionX += img.Width + 40;
					}
				}

				// draw title
				Font title = new Font(
					dataGrid.Font.FontFamily, 16);
				string author = (string)documentDescription[0];

				// The title wraps within the space to the right of the logo and is drawn at
				// topMargin whatever currentY holds.
				SizeF sz = e.Graphics.MeasureString(author, title, 
					pageWidth - descriptionX - leftMargin);
				RectangleF rltitle = new RectangleF(descriptionX,  
					topMargin, sz.Width, sz.Height);
				e.Graphics.DrawString(author, title, 
					blackBrush, rltitle, cellformat);
			
				currentY += sz.Height + 8;

				// draw the remaining description lines
				for (int line =1; line < documentDescription.Count; line++)
				{
					string text = (string) documentDescription[line];
					sz = e.Graphics.MeasureString(text, dataGrid.Font, 
						pageWidth - rightMargin - leftMargin);
					rltitle = new RectangleF(leftMargin, currentY, sz.Width,sz.Height);
					e.Graphics.DrawString(text, dataGrid.Font, 
						blackBrush, rltitle, cellformat);
				
					currentY += sz.Height + 8;
				}
				currentY += 10;
				// draw wells plate
				PrintWells(e.Graphics);

				// draw table
				currentY += 30;
				// Saved so that column continuation pages of the first row block start their table
				// at this height.
				currentYSubPage = currentY;
			}

			if (currentPage == 1)
				currentY = currentYSubPage;
			else
				currentY = topMargin;

			if (currentSubPage == 1)
			{
				lastColumnToPrint = dt.Columns.Count - 1;
				firstColumnToPrint = 0;
			}
			else
			{
				// Continues with the columns after the last block printed.
				firstColumnToPrint = lastColumnToPrint + 1;
				currentSubPage += 1;
			}

			DrawHeaders(e.Graphics);
			if (DrawRows(e.Graphics))
				e.HasMorePages = true;
			else 
				e.HasMorePages = false;

			// Moves to the next row block only when this page printed the last column block.
			if (!pageNotWidthEnough)
				currentPage += 1;
		}//......................................................
		#endregion events
	}//......................................................
}
