/*
 * Prints a result file as a landscape document: page one carries an embedded logo, a title, the
 * file's name, author, creation date and info lines, a grid of well symbols and the experiment
 * history, then a configuration table and, only when DevMode and valueTransfer are both set, a
 * monitoring table. PrintPage drives this as a state machine, with the state field moving from
 * general through hsInfo and history to config and monit while every drawing method advances the
 * shared currentY cursor. Long history lists and tables resume on later pages from stored indices.
 * Tables wider than the printable width are cut into column slices, each slice reprinting the same
 * rows on its own page before later rows are printed. BeginPrint must run first, because it sets
 * the page geometry and resets every counter.
 */
using System;
using System.Data;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Printing;
using System.Windows.Forms;

using RALRIRA.Utils;

namespace RALRIRA
{
	public class DocumentResultPrinter : PrintDocument
	{
		/// <summary>
		/// Diameter of the inner dot on a well with no program; inset by 4 inside the 15-unit
		/// circle it sits centred (4 + 7 + 4 = 15).
		/// </summary>
		private const int NO_PROG_SIZE = 7;
		private const int SHIFT = 4;
		/// <summary>
		/// Thickness of the bars drawn across well symbols to form the minus and plus marks.
		/// </summary>
		private const int RECT_HEIGHT = 4;
		/// <summary>
		/// Each well symbol is 15 by 15; PrintWells adds 5 units of spacing, so the grid pitch is
		/// 20.
		/// </summary>
		private const int LABEL_WELL_WIDTH = 15;
		private const int LABEL_WELL_HEIGHT = 15;


		private DataGrid dataGridConfig;
		private DataTable dtConfig;
		private DataGrid dataGridMonit;
		private DataTable dtMonit;
		private ResultFile resultFile;

		
		/// <summary>
		/// Page geometry taken from DefaultPageSettings in BeginPrint, in the same units as the
		/// paper size and margins.
		/// </summary>
		int pageWidth, pageHeight,topMargin,bottomMargin,rightMargin,leftMargin;
		/// <summary>
		/// currentPage counts vertical page breaks; a currentSubPage above 1 marks a page that
		/// continues the column slices of rows printed on the previous page.
		/// </summary>
		int currentPage,currentSubPage;
		/// <summary>
		/// Index of the next row to print in the table of the current section; it is rewound when
		/// the same rows must be reprinted for another column slice.
		/// </summary>
		int currentDataRow=0;
		/// <summary>
		/// currentYSubPage holds the Y where the current table starts, so every column slice draws
		/// its header at the same height and breaks at the same rows.
		/// </summary>
		float currentY=0, currentYSubPage=0;
		/// <summary>
		/// Set by the header methods when a column does not fit to the right; reset at the start of
		/// every page.
		/// </summary>
		bool pageNotWidthEnough = false;
		/// <summary>
		/// firstColumnToPrint and lastColumnToPrint form the inclusive column range of the current
		/// slice.
		/// </summary>
		int firstColumnToPrint;
		int lastColumnToPrint;
		/// <summary>
		/// Right edge of the last column drawn in the current slice; horizontal rules end here and
		/// the closing vertical line is drawn here.
		/// </summary>
		float lastVerticalLinePos;

		/// <summary>
		/// Section being printed; it moves from general through hsInfo and history to config and
		/// finally monit.
		/// </summary>
		Constants.PrintingResultFileState state;

		/// <summary>
		/// Index of the first history event still to print, so a history split across pages resumes
		/// at the event that did not fit.
		/// </summary>
		int historyItemToPrint=0;

		/// <summary>
		/// Light blue fill for odd table rows; even rows use whiteBrush.
		/// </summary>
		SolidBrush rawBrush;
		SolidBrush headerBrush;
		StringFormat cellformat;
		Pen linePen;
		Brush whiteBrush, blackBrush;
		Brush brushWellNoDefined;
		Brush brushWellDefined;

		public DocumentResultPrinter(DataGrid dataGridConfig, DataTable dtConfig, DataGrid dataGridMonit, DataTable dtMonit, ResultFile resultFile)
		{
			this.dataGridConfig = dataGridConfig;
			this.dtConfig = dtConfig;
			this.dataGridMonit = dataGridMonit;
			this.dtMonit = dtMonit;
			this.resultFile = resultFile;

			// All printing runs through these three handlers, so the object only needs Print
			// called on it.
			this.BeginPrint += new PrintEventHandler(DocumentPrinter_BeginPrint);
			this.PrintPage += new PrintPageEventHandler(DocumentPrinter_PrintPage);
			this.EndPrint += new PrintEventHandler(DocumentPrinter_EndPrint);
			rawBrush = new SolidBrush(Color.FromArgb(196,210,229));
			linePen = new Pen(Color.Black,1);
			whiteBrush = new SolidBrush(Color.White);
			blackBrush = new SolidBrush(Color.Black);
			headerBrush = new SolidBrush(Color.FromArgb(206,209,210));
			brushWellDefined = new SolidBrush(Constants.wellColorDefined);
			brushWellNoDefined = new SolidBrush(Constants.wellColorNotDefined);
			cellformat = new StringFormat();
			// Text that does not fit its cell rectangle is cut with an ellipsis instead of
			// spilling into the next cell.
			cellformat.Trimming = StringTrimming.EllipsisCharacter;

		}


		/// <summary>
		/// Draws the file name, author, creation date and each info line one below another, 8 units
		/// apart and 30 after the date block, then the well grid and the history. If the history
		/// overflows the page, PrintHistory leaves the state at history, so PrintPage's history
		/// step later resumes it from historyItemToPrint.
		/// </summary>
		private void PrintDocumentDescription(Graphics g)
		{
			string pString;

			pString = "File: "+resultFile.fileFullName;
			SizeF sizepString = g.MeasureString(pString, dataGridConfig.Font, pageWidth);
			RectangleF rectstring1 = new RectangleF(leftMargin,currentY,sizepString.Width, sizepString.Height);
			g.DrawString(pString,dataGridConfig.Font,blackBrush,rectstring1,cellformat);
			currentY +=  sizepString.Height + 8;

			pString = "Author: "+resultFile.Author;
			sizepString = g.MeasureString(pString, dataGridConfig.Font, pageWidth);
			rectstring1 = new RectangleF(leftMargin,currentY,sizepString.Width, sizepString.Height);
			g.DrawString(pString,dataGridConfig.Font,blackBrush,rectstring1,cellformat);
			currentY +=  sizepString.Height + 8;

			pString = "Created: "+resultFile.CreationDate;
			sizepString = g.MeasureString(pString, dataGridConfig.Font, pageWidth);
			rectstring1 = new RectangleF(leftMargin,currentY,sizepString.Width, sizepString.Height);
			g.DrawString(pString,dataGridConfig.Font,blackBrush,rectstring1,cellformat);
			currentY +=  sizepString.Height + 30;

			this.state = Constants.PrintingResultFileState.hsInfo;
			for(int i=0;i<this.resultFile.hsInfo.hsInfoArray.Count;i++)
			{
				HSItem aux = (HSItem)this.resultFile.hsInfo.hsInfoArray[i];
				pString = aux.Label+" "+aux.Value;
				sizepString = g.MeasureString(pString, dataGridConfig.Font, pageWidth);
				rectstring1 = new RectangleF(leftMargin,currentY,sizepString.Width, sizepString.Height);
				g.DrawString(pString,dataGridConfig.Font,blackBrush,rectstring1,cellformat);
				currentY +=  sizepString.Height + 8;
			}

			currentY += 10;

			PrintWells(g);
			
			currentY += 30;
			this.state = Constants.PrintingResultFileState.history;

			PrintHistory(g);

		}

		/// <summary>
		/// Draws history events from historyItemToPrint onward, the date at the left margin and the
		/// message 125 units to its right. It returns true with historyItemToPrint set to the first
		/// event that did not fit; on completion it adds spacing, switches the state to config and
		/// returns false. With no events it prints nothing, not even the title.
		/// </summary>
		private bool PrintHistory(Graphics g)
		{
			RectangleF rectstring1, rectstring2;
			SizeF sizepStringDescription, sizepString;

			int shift = 5;
			string pString;

			for(int i=this.historyItemToPrint;i<resultFile.eEvents.Count;i++)
			{
				// The title goes only before the first event, so continuation pages do not repeat
				// it.
				if(i==0)
				{
					pString = "Experiment history";
					sizepStringDescription = g.MeasureString(pString, dataGridConfig.Font, pageWidth);
					rectstring1 = new RectangleF(leftMargin,currentY,sizepStringDescription.Width, sizepStringDescription.Height);
					if(currentY+rectstring1.Height > this.pageHeight-this.bottomMargin)
					{
						this.historyItemToPrint = i;
						return true;
					}
					g.DrawString(pString,dataGridConfig.Font,blackBrush,rectstring1,cellformat);
					currentY +=  sizepStringDescription.Height + shift;
				}

				ExperimentEvents aux = (ExperimentEvents)resultFile.eEvents[i];
			
				pString = aux.date;
				sizepString = g.MeasureString(pString, dataGridConfig.Font, pageWidth);
				rectstring1 = new RectangleF(leftMargin,currentY,sizepString.Width, sizepString.Height);
				// Only the date's height is tested; the message shares that row and height.
				if(currentY+rectstring1.Height>this.pageHeight-this.bottomMargin)
				{
					this.historyItemToPrint = i;
					return true;
				}
				g.DrawString(pString,dataGridConfig.Font,blackBrush,rectstring1,cellformat);

				// The message starts at a fixed 125 units from the margin. Its rectangle takes
				// the message's own measured width and the date's height.
				rectstring2 = new RectangleF(leftMargin+125,currentY,g.MeasureString(aux.msg, dataGridConfig.Font).Width, sizepString.Height);
				
				pString =  aux.msg;
				g.DrawString(pString,dataGridConfig.Font,blackBrush,rectstring2,cellformat);
				
				currentY +=  sizepString.Height + shift;
			}
			currentY += shift * 4;
			this.state = Constants.PrintingResultFileState.config;
			return false;
		}

		/// <summary>
		/// Starts page one at the top margin: the embedded bitmap at the top left if the resource
		/// exists, the title at the same top edge to its right, then the description. The final Y
		/// is stored in currentYSubPage, which PrintPage uses as page one's cursor.
		/// </summary>
		private void PrintGeneralInformation(Graphics g)
		{
			string pString;

			int strCol = leftMargin;
			currentY = topMargin;

			System.Reflection.Assembly assembly = System.Reflection.Assembly.GetExecutingAssembly();
			System.IO.Stream imageStream = assembly.GetManifestResourceStream("RALRIRA.cyterix.bmp");
			if (imageStream != null)
			{
				Bitmap im = new Bitmap(imageStream);
				if (im != null)
				{
					g.DrawImage(im, this.leftMargin, currentY);
					currentY += im.Height+15;
					// The title column moves 40 units past the logo; without the logo it stays at
					// the left margin.
					strCol += im.Width+40;
				}
			}

			pString = "Result File";
			// Same family as the grid font at size 16, so the title stands out from the body text.
			Font fontPstring = new Font(dataGridConfig.Font.FontFamily,16);
			SizeF sizepString = g.MeasureString(pString, fontPstring, pageWidth - strCol - leftMargin);
			RectangleF rectstring1 = new RectangleF(strCol,topMargin,sizepString.Width, sizepString.Height);
			g.DrawString(pString,fontPstring,blackBrush,rectstring1,cellformat);
			currentY +=  sizepString.Height + 8;
			
			PrintDocumentDescription(g);
			
			currentYSubPage = currentY;
		
		}
		/// <summary>
		/// Draws config rows from currentDataRow for the current column slice. It returns true when
		/// another page is needed: on a vertical overflow, or after the last row when columns
		/// remain, in which case currentDataRow is rewound to this page's first row. It returns
		/// false only when every row and column is done, after switching the state to monit.
		/// </summary>
		public bool DrawConfigRows(Graphics g)
		{
			int firstRowInPage = this.currentDataRow;
			while(currentDataRow<dtConfig.Rows.Count)
			{
				Brush brushRaw;
				DataRow dr = dtConfig.Rows[currentDataRow];
		
				// The height is measured over all visible columns, not only this slice, so each
				// slice of a row has the same height and page breaks line up across slices.
				float maxHeight = GetRawMaxHeight(g,dr, this.dataGridConfig, this.dtConfig);

				// A row that would cross the bottom margin is not drawn; the table is closed with
				// a rule at the current Y.
				if(currentY + maxHeight > this.pageHeight-this.bottomMargin)
				{
					DrawHorizontalLine(g,currentY);
					// When columns remain, the next page reprints the same rows with the next
					// slice instead of moving on to later rows.
					if(this.pageNotWidthEnough)
					{
						this.currentDataRow = firstRowInPage;
						this.currentSubPage++;
						return true;
					}
					else
					{
						// All columns fitted, so the next page starts a new vertical page from
						// column 0 with the following rows.
						this.currentSubPage = 1;
						return true;
					}
			    }

				int strCol = leftMargin;
				// Alternating fills: row 0 white, row 1 light blue, row 2 white, and so on.
				if(currentDataRow%2==0)
					brushRaw = whiteBrush;
				else
					brushRaw = rawBrush;

				DrawHorizontalLine(g,currentY);

				RectangleF rect;

				for(int i=this.firstColumnToPrint;i<=this.lastColumnToPrint;i++)
				{
					int colWidth = dataGridConfig.TableStyles[0].GridColumnStyles[i].Width;
					// Zero-width columns are hidden in the grid and are skipped entirely.
					if(colWidth>0)
					{
						rect = new RectangleF(strCol, currentY, colWidth, maxHeight);		
						if(strCol+colWidth<=this.pageWidth-this.rightMargin)
						{		
							g.FillRectangle(brushRaw,rect);	
							g.DrawString(dr[i].ToString(),dataGridConfig.Font,blackBrush,rect,cellformat);
						}
						else
							break;
						strCol += dataGridConfig.TableStyles[0].GridColumnStyles[i].Width;
					}
				}


				// The fills cover the rule drawn above, so the row's top border is drawn again on
				// top of them.
				DrawHorizontalLine(g,currentY);
				DrawVerticalLines(g,dataGridConfig,leftMargin,currentY,maxHeight);
				currentY +=  maxHeight;

				currentDataRow++;
			}
			DrawHorizontalLine(g,currentY);

			if(this.pageNotWidthEnough)
			{

				this.currentDataRow = firstRowInPage;
				this.currentSubPage++;
				return true;
			}
			else
			{
				// Once all columns and rows are done, the next section is monitoring, starting
				// from column 0 and row 0.
				this.firstColumnToPrint = 0;
				this.currentDataRow = 0;
				this.state = Constants.PrintingResultFileState.monit;
				return false;
			}
		}
		
		/// <summary>
		/// Draws the config header row from firstColumnToPrint and decides the slice:
		/// lastColumnToPrint starts as the last column and is cut back to the column before the
		/// first one that would cross the right margin, setting pageNotWidthEnough.
		/// </summary>
		public void DrawConfigHeaders(Graphics g)
		{		
			int strCol = leftMargin;

			float maxHeight = GetMaxHeaderHeight(g,this.dataGridConfig, this.dtConfig);
			this.lastColumnToPrint = this.dtConfig.Columns.Count-1;

			for(int i=this.firstColumnToPrint;i<this.dtConfig.Columns.Count;i++)
			{
				int colWidth = dataGridConfig.TableStyles[0].GridColumnStyles[i].Width;
				if(colWidth>0)
				{
					RectangleF rect = new RectangleF(strCol, currentY, colWidth, maxHeight);
					if(strCol+colWidth<=this.pageWidth-this.rightMargin)
					{
						g.FillRectangle(headerBrush,rect);
						g.DrawString(this.dtConfig.Columns[i].ColumnName,dataGridConfig.Font,blackBrush,rect,cellformat);
					
						strCol += dataGridConfig.TableStyles[0].GridColumnStyles[i].Width;	
						lastVerticalLinePos = strCol;
					}
					else
					{
						if(!this.pageNotWidthEnough)
						{
							this.lastColumnToPrint = i-1;
							this.pageNotWidthEnough = true;
							// The header's Y is kept so the next slice's header is drawn at the
							// same height.
							this.currentYSubPage = currentY;
							this.lastVerticalLinePos = strCol;
							break;
						}
					}
				}
			}
			DrawHorizontalLine(g,currentY);
			DrawVerticalLines(g,dataGridConfig,leftMargin,currentY,maxHeight);
			currentY +=  maxHeight;
		}



		/// <summary>
		/// Same page and slice logic as DrawConfigRows for the monitoring table; monitoring is the
		/// last section, so completion returns false without changing the state.
		/// </summary>
		public bool DrawMonitRows(Graphics g)
		{
			int firstRowInPage = this.currentDataRow;
			while(currentDataRow<dtMonit.Rows.Count)
			{
				Brush brushRaw;
				DataRow dr = dtMonit.Rows[currentDataRow];
		
				float maxHeight = GetRawMaxHeight(g,dr, this.dataGridMonit, this.dtMonit);

				if(currentY + maxHeight > this.pageHeight-this.bottomMargin)
				{
					DrawHorizontalLine(g,currentY);
					if(this.pageNotWidthEnough)
					{
						this.currentDataRow = firstRowInPage;
						this.currentSubPage++;
						return true;
					}
					else
					{
						this.currentSubPage = 1;
						return true;
					}
				}

				int strCol = leftMargin;
				if(currentDataRow%2==0)
					brushRaw = whiteBrush;
				else
					brushRaw = rawBrush;

				DrawHorizontalLine(g,currentY);

				RectangleF rect;

				for(int i=this.firstColumnToPrint;i<=this.lastColumnToPrint;i++)
				{
					int colWidth = dataGridMonit.TableStyles[0].GridColumnStyles[i].Width;
					
					if(colWidth>0)
					{
						rect = new RectangleF(strCol, currentY, colWidth, maxHeight);		
						if(strCol+colWidth<=this.pageWidth-this.rightMargin)
						{		
							g.FillRectangle(brushRaw,rect);	
							g.DrawString(dr[i].ToString(),dataGridMonit.Font,blackBrush,rect,cellformat);
						}
						else
							break;
						strCol += dataGridMonit.TableStyles[0].GridColumnStyles[i].Width;
					}
				}


				DrawHorizontalLine(g,currentY);
				DrawVerticalLines(g,dataGridMonit,leftMargin,currentY,maxHeight);
				currentY +=  maxHeight;

				currentDataRow++;
			}
			DrawHorizontalLine(g,currentY);

			if(this.pageNotWidthEnough)
			{

				this.currentDataRow = firstRowInPage;
				this.currentSubPage++;
				return true;
			}
			else
			{
				return false;
			}
		}

		/// <summary>
		/// Same slicing logic as DrawConfigHeaders; currentYSubPage is not set here, since
		/// PrintPage stores it just before calling this.
		/// </summary>
		public void DrawMonitHeaders(Graphics g)
		{		
			int strCol = leftMargin;

			float maxHeight = GetMaxHeaderHeight(g,this.dataGridMonit, this.dtMonit);
			this.lastColumnToPrint = this.dtMonit.Columns.Count-1;

			for(int i=this.firstColumnToPrint;i<this.dtMonit.Columns.Count;i++)
			{
				int colWidth = dataGridMonit.TableStyles[0].GridColumnStyles[i].Width;
				if(colWidth>0)
				{
					RectangleF rect = new RectangleF(strCol, currentY, colWidth, maxHeight);
					if(strCol+colWidth<=this.pageWidth-this.rightMargin)
					{
						g.FillRectangle(headerBrush,rect);
						g.DrawString(this.dtMonit.Columns[i].ColumnName,dataGridMonit.Font,blackBrush,rect,cellformat);
					
						strCol += dataGridMonit.TableStyles[0].GridColumnStyles[i].Width;	
						lastVerticalLinePos = strCol;
					}
					else
					{
						if(!this.pageNotWidthEnough)
						{
							this.lastColumnToPrint = i-1;
							this.pageNotWidthEnough = true;
							this.lastVerticalLinePos = strCol;
							break;
						}
					}
				}
			}
			DrawHorizontalLine(g,currentY);
			DrawVerticalLines(g,dataGridMonit,leftMargin,currentY,maxHeight);
			currentY +=  maxHeight;
		}
		
		
		/// <summary>
		/// Draws the well grid with a row letter at the left of each row and the column numbers
		/// under the last row. For example, with a left margin of 100, the well in row 1, column 2
		/// sits at x = 100 + 20 + 2 × 20 = 160, on the row labelled B, 20 units below row A.
		/// </summary>
		private void PrintWells(Graphics g)
		{
			int cellWidth=LABEL_WELL_WIDTH,cellHeight=LABEL_WELL_HEIGHT,shift = 5;
			int strCol;
			for(int i=0;i<Constants.rowsNumber;i++)
			{
				strCol=leftMargin;
				string rowString = (char) ('A' + i)+"";
				g.DrawString(rowString,dataGridConfig.Font,blackBrush,strCol,currentY);
				strCol += cellWidth + shift;
				for(int j=0;j<Constants.columnsNumber;j++)
				{
					if(this.IsDefinedWell(i,j))
					{
						drawLabelWellDefined(g,i,j,strCol,(int)currentY);
					}
					else
					{
						drawLabelWellNotDefined(g,strCol,(int)currentY);
					}
					strCol += cellWidth + shift;
				}
				currentY += cellHeight + shift;
			}
			
			strCol = leftMargin+cellWidth + shift;
			for(int j=0;j<Constants.columnsNumber;j++)
			{
				string colString = (j+1)+"";
				g.DrawString(colString,dataGridConfig.Font,blackBrush,strCol,currentY);
				strCol += cellWidth + shift;
			}
			currentY += cellHeight + shift;
		}
		/// <summary>
		/// Picks the symbol from the well's program type and result: a not-defined circle with an
		/// inner dot for no program, a plain circle when there is no result, red with a minus or
		/// green with a plus for the standard program, and red with one diagonal or green with a
		/// cross for the no-DNA-control program. Any other combination draws nothing.
		/// </summary>
		private void drawLabelWellDefined(Graphics g, int row, int col, int x, int y)
		{
			int nWidth = LABEL_WELL_WIDTH;
			int nHeight = LABEL_WELL_HEIGHT;

			TypeOfProgram tp = this.resultFile.wells[row][col].Program;

			Color[] cs = new Color[] { Color.Red,
										 Color.LawnGreen, 
										 Color.Pink,
										 Color.Blue, 
										 Color.Black, 
										 Constants.wellColorDefined};
			Pen p = new Pen(Color.Gray,1);

			Brush b = new SolidBrush(cs[0]);
			if(tp == TypeOfProgram.no_program_control)//En este caso no hay programa en control
			{
				((SolidBrush)b).Color = Constants.wellColorNotDefined;
				g.FillEllipse(b,
					x,
					y,
					nWidth,
					nHeight);
				g.DrawEllipse(p,
					x,
					y,
					nWidth,
					nHeight);
				((SolidBrush)b).Color = cs[5];
				g.FillEllipse(b,
					x+4,
					y+4,
					NO_PROG_SIZE,
					NO_PROG_SIZE);
				b.Dispose();
				p.Dispose();
			}
			else
			{
				bool error;

				// A well without a result counts as having no error.
				if(this.resultFile.wells[row][col].Result != null)
					error = this.resultFile.wells[row][col].Result.error;
				else
					error = false;
		
				if(error && tp == TypeOfProgram.standard_program)
				{	
					((SolidBrush)b).Color = cs[0];
					g.FillEllipse(b,
						x,
						y,
						nWidth,
						nHeight);
					g.DrawEllipse(p,
						x,
						y,
						nWidth,
						nHeight);
					((SolidBrush)b).Color = cs[4];
					// Bar from y+5 to y+9 across the 15-unit circle, forming a minus sign.
					g.FillRectangle(b,x,
						y + (nHeight/2) - 2,
						nWidth, 
						RECT_HEIGHT);
				}
				else if(!error && this.resultFile.wells[row][col].Result == null)
				{
					g.FillEllipse(this.brushWellDefined,
						x,
						y,
						nWidth,
						nHeight);
					g.DrawEllipse(p,
						x,
						y,
						nWidth,
						nHeight);
				}
				else if(!error && tp == TypeOfProgram.standard_program)
				{
					((SolidBrush)b).Color = cs[1];
					g.FillEllipse(b,
						x,
						y,
						nWidth,
						nHeight);
					g.DrawEllipse(p,
						x,
						y,
						nWidth,
						nHeight);
					((SolidBrush)b).Color = cs[4];
					g.FillRectangle(b,x,
						y + (nHeight/2) - 2,
						nWidth,
						RECT_HEIGHT);
					// Vertical bar from x+6 to x+10; together with the horizontal bar it forms a
					// plus sign.
					g.FillRectangle(b,x + (nWidth/2) - 1,
						y,
						RECT_HEIGHT,
						nHeight);
				}
				else if(error && tp == TypeOfProgram.no_DNA_control_program)
				{
					((SolidBrush)b).Color = cs[0];
					g.FillEllipse(b,
						x,
						y,
						nWidth,
						nHeight);
					g.DrawEllipse(p,
						x,
						y,
						nWidth,
						nHeight);
					((SolidBrush)b).Color = cs[4];
					// Four corners of a slanted bar running from the lower left to the upper right
					// of the symbol.
					Point[] points = new Point[4];
					points[0] = new Point(x+2,y+11);
					points[1] = new Point(x+11,y+1);
					points[2] = new Point(x+13,y+4);
					points[3] = new Point(x+4,y+14);
					// Every point has type 1, a line point, so the path is the quadrilateral
					// joining the four corners.
					byte[] pointtype = new byte[]{(byte)1,(byte)1,(byte)1,(byte)1};
					GraphicsPath gp = new GraphicsPath(points,pointtype);
					Region reg = new Region(gp);
					g.FillRegion(b,reg);
				}
				else if(!error && tp == TypeOfProgram.no_DNA_control_program)
				{
					((SolidBrush)b).Color = cs[1];
					g.FillEllipse(b,
						x,
						y,
						nWidth,
						nHeight);
					g.DrawEllipse(p,
						x,
						y,
						nWidth,
						nHeight);
					((SolidBrush)b).Color = cs[4];
		
					Point[] points = new Point[4];
					points[0] = new Point(x+2,y+11);
					points[1] = new Point(x+11,y+1);
					points[2] = new Point(x+13,y+4);
					points[3] = new Point(x+4,y+14);
 
					// The mirrored bar, from the upper left to the lower right, which together
					// with the first forms a cross.
					Point[] points2 = new Point[4];
					points2[0] = new Point(x+4,y+1);
					points2[1] = new Point(x+13,y+11);
					points2[2] = new Point(x+11,y+14);
					points2[3] = new Point(x+2,y+4);

					byte[] pointtype = new byte[]{(byte)1,(byte)1,(byte)1,(byte)1};
					GraphicsPath gp = new GraphicsPath(points,pointtype);
					GraphicsPath gp2 = new GraphicsPath(points2,pointtype);

					Region reg = new Region(gp);
					Region reg2 = new Region(gp2);
					g.FillRegion(b,reg);
					g.FillRegion(b,reg2);
				}
				b.Dispose();
				p.Dispose();
			}
		}
		private void drawLabelWellNotDefined(Graphics g, int x, int y)
		{
			int nWidth = LABEL_WELL_WIDTH;
			int nHeight = LABEL_WELL_HEIGHT;

			Pen p = new Pen(Color.Gray,1);
			
			g.FillEllipse(
				this.brushWellNoDefined,
				x,
				y,
				nWidth,
				nHeight);

			g.DrawEllipse(p,
				x,
				y,
				nWidth,
				nHeight);
			p.Dispose();
		}

		/// <summary>
		/// Draws a vertical line at the left edge of each column in the slice and a closing line at
		/// lastVerticalLinePos. Zero-width columns do not move x, so their line lands on the next
		/// column's edge.
		/// </summary>
		private void DrawVerticalLines(Graphics g, DataGrid dataGrid, float startX,float startY,float height)
		{
			float x;
			x = startX;

			//Recto las columnas impresas
			for(int i=this.firstColumnToPrint;i<=this.lastColumnToPrint;i++)
			{
				g.DrawLine(this.linePen,x,startY,x,startY+height);
				int colWidth = dataGrid.TableStyles[0].GridColumnStyles[i].Width;
				x += colWidth;
			}
			g.DrawLine(this.linePen,this.lastVerticalLinePos,startY,this.lastVerticalLinePos,startY+height);
		}
		
		private void DrawHorizontalLine(Graphics g, float y)
		{
			g.DrawLine(this.linePen,leftMargin,y,this.lastVerticalLinePos,y);
		}


		/// <summary>
		/// Measures every visible column, not only the slice, so each slice's header row has the
		/// same height.
		/// </summary>
		private float GetMaxHeaderHeight(Graphics g, DataGrid dataGrid, DataTable dt)
		{
			float maxHeight = 0;
			for(int i=0;i<dt.Columns.Count;i++)
			{
				int colWidth = dataGrid.TableStyles[0].GridColumnStyles[i].Width;

				if(colWidth>0)
				{
					SizeF size = g.MeasureString(dt.Columns[i].ColumnName, dataGrid.Font, colWidth);
					if(maxHeight < size.Height)
						maxHeight = size.Height;
				}
			}
			return maxHeight;
		}

		private float GetRawMaxHeight(Graphics g, DataRow dr, DataGrid dataGrid, DataTable dt)
		{
			float maxHeight = 0;
			for(int i=0;i<dt.Columns.Count;i++)
			{
				int colWidth = dataGrid.TableStyles[0].GridColumnStyles[i].Width;

				if(colWidth>0)
				{
					SizeF size = g.MeasureString(dr[i].ToString(), dataGrid.Font, colWidth);
					if(maxHeight < size.Height)
						maxHeight = size.Height;
				}
			}
			return maxHeight;
		}

		private bool IsDefinedWell(int row, int col)
		{
			return this.resultFile.wells[row][col].Defined;
		}
		/// <summary>
		/// Returns the name of the first column wider than the printable width, or null when none
		/// is. Monitoring columns are checked only when that table will be printed. Slicing needs
		/// every column to fit a page on its own.
		/// </summary>
		private string GetColumnWiderThanPage()
		{
			for(int i=0;i<dtConfig.Columns.Count;i++)
			{
				if(this.dataGridConfig.TableStyles[0].GridColumnStyles[i].Width>this.pageWidth-this.leftMargin-this.rightMargin)
					return this.dtConfig.Columns[i].ColumnName;
			}

			if(this.resultFile.DevMode && this.resultFile.valueTransfer)
			{
				for(int i=0;i<dtMonit.Columns.Count;i++)
				{
					if(this.dataGridMonit.TableStyles[0].GridColumnStyles[i].Width>this.pageWidth-this.leftMargin-this.rightMargin)
						return this.dtMonit.Columns[i].ColumnName;
				}
			}
			return null;
		}

		/////////////////// EVENTOS ////////////////////////
		private void DocumentPrinter_BeginPrint(object sender,PrintEventArgs e)
		{
			// In landscape the paper's height becomes the usable width and its width the usable
			// height.
			this.DefaultPageSettings.Landscape = true;
			this.pageWidth = this.DefaultPageSettings.PaperSize.Height;
			this.pageHeight = this.DefaultPageSettings.PaperSize.Width;
			this.topMargin = this.DefaultPageSettings.Margins.Top;
			this.bottomMargin = this.DefaultPageSettings.Margins.Bottom;
			this.leftMargin = this.DefaultPageSettings.Margins.Left;
			this.rightMargin = this.DefaultPageSettings.Margins.Right;

			currentPage = 1;
			currentSubPage = 1;
			firstColumnToPrint=0;
			this.state = Constants.PrintingResultFileState.general;
			this.historyItemToPrint=0;
			this.currentDataRow = 0;

			// The job is cancelled before any page is drawn if some column cannot fit on a page by
			// itself.
			string wrongcolumn = GetColumnWiderThanPage();
			if(wrongcolumn != null)
			{
				MessageBox.Show("The column "+wrongcolumn+" is wider than page. Please correct this.");
				e.Cancel = true;
			}
		}

		private void DocumentPrinter_EndPrint(object sender,PrintEventArgs e)
		{

		}

		/// <summary>
		/// Prints one page: it places the cursor, chooses the column slice, then runs the history,
		/// config and monitoring steps in order, each returning early with HasMorePages when it
		/// fills the page, and otherwise falling through to the next section on the same page.
		/// </summary>
		private void DocumentPrinter_PrintPage(object sender,PrintPageEventArgs e)
		{
			this.pageNotWidthEnough=false;

			if(currentPage==1 && currentSubPage==1)
			{
				this.PrintGeneralInformation(e.Graphics);
			}

			// Page one always resumes below the general information; later pages start at the top
			// margin, or at the stored table start for a continuation slice.
			if(currentPage==1)
			{
				currentY = currentYSubPage;
			}
			else
			{
				if(currentSubPage==1)
					currentY = topMargin;
				else
					currentY = currentYSubPage;
			}

			if(currentSubPage==1)
			{
				if(this.state == Constants.PrintingResultFileState.config)
				{
					this.lastColumnToPrint = this.dtConfig.Columns.Count-1;
					this.firstColumnToPrint=0;
				}
				else if(this.state == Constants.PrintingResultFileState.monit)
				{
					// Monitoring is printed only when DevMode and valueTransfer are both set;
					// otherwise the job ends.
					if(!this.resultFile.DevMode || !this.resultFile.valueTransfer)
					{
						e.HasMorePages = false;
						return;
					}
					this.lastColumnToPrint = this.dtMonit.Columns.Count-1;
					this.firstColumnToPrint=0;
				}
			}
			else
			{
				// A continuation page starts with the column right after the last one the previous
				// page fitted; the rows method has already rewound currentDataRow.
				this.firstColumnToPrint = this.lastColumnToPrint+1;
				currentSubPage++;
			}

			if(this.state == Constants.PrintingResultFileState.history)
			{
				if(this.PrintHistory(e.Graphics) == true)
				{
					e.HasMorePages = true;
					currentPage ++;
					return;
				}
			}
			if(this.state == Constants.PrintingResultFileState.config)
			{
				// Stores the table's start so continuation slices of these rows begin at the same
				// height.
				this.currentYSubPage = currentY;

				this.DrawConfigHeaders(e.Graphics);
				if(this.DrawConfigRows(e.Graphics)==true)
				{
					e.HasMorePages = true;
					// A width split keeps the page number; only a vertical break advances
					// currentPage.
					if(!this.pageNotWidthEnough)
						currentPage ++;
					return;
				}
				// Comprobamos que se han pintado todas las columans. Para ello miramos el enum State
				if(!this.resultFile.DevMode || !this.resultFile.valueTransfer)
				{
					e.HasMorePages = false;
					return;
				}
				// When the config table ended on a column slice, monitoring begins on a fresh page
				// at the top margin instead of below the last slice.
				if(this.state == Constants.PrintingResultFileState.monit  && this.currentSubPage > 1)
				{
					e.HasMorePages = true;
					this.currentSubPage=1;
					currentPage ++;
					return;
				}
			}
			if(this.state == Constants.PrintingResultFileState.monit)
			{
				if(!this.resultFile.DevMode || !this.resultFile.valueTransfer)
				{
					e.HasMorePages = false;
					return;
				}
				this.currentYSubPage = currentY;

				this.DrawMonitHeaders(e.Graphics);
				if(this.DrawMonitRows(e.Graphics)==true)
				{
					e.HasMorePages = true;
					// When this returns, HasMorePages stays false unless set here, which ends the
					// job after the monitoring table.
					if(!this.pageNotWidthEnough)
						currentPage ++;
				}
			}
		}
	}
}
