/*
 * Paints a WinForms ToolBar itself as a single row of fixed-size image buttons with hover and
 * pressed colors, and turns mouse presses into button clicks. The mouse handlers hit-test the
 * pointer with CalculateSelectedIndex and store the result in two shared indexes, selectedIndex
 * for hover and buttonPressedIndex for a held button, where -1 means none. They call Refresh only
 * when an index changes. OnPaint reads both indexes to pick each button's fill color, centers its
 * ImageList image, and draws the images of disabled buttons in grayscale.
 */
using System.Drawing;
using System.Windows.Forms;
using System.ComponentModel;

namespace CustomToolbar
{
    [ToolboxBitmap(typeof(ToolBar))]
    [DefaultEvent("Clicked")]
    public class CustomToolbar: ToolBar
    {
        public delegate void EventHandler(int selectedIndex);

        /// <summary>
        /// Each button slot is 23 + 2 = 25 pixels wide. Painting and hit-testing both use these
        /// constants, so changing one changes both.
        /// </summary>
        private const int buttonWidth = 23;
        private const int buttonHeight = 24;
        private const int spaceBetweenButtons = 2;
        private const int spaceFromTop = 2;

        /// <summary>
        /// BackColor is stored only in this field and never passed to the base property, and
        /// OnPaint fills with it.
        /// </summary>
        private Color backColor = Color.Blue;
        private Color colorItemMouseOn = Color.Yellow;
        private Color colorItemMousePressed = Color.Red;

        /// <summary>
        /// Index of the enabled button under the pointer, or -1 for none.
        /// </summary>
        private int selectedIndex = -1;
        /// <summary>
        /// Index of the enabled button where the press started, or -1 for none.
        /// </summary>
        private int buttonPressedIndex = -1;

        public CustomToolbar() : base()
        {
            // UserPaint means OnPaint draws the whole control, and double buffering keeps the
            // repeated Refresh calls from flickering.
            SetStyle(ControlStyles.DoubleBuffer, true);
            SetStyle(ControlStyles.AllPaintingInWmPaint, true);
            SetStyle(ControlStyles.ResizeRedraw, true);
            SetStyle(ControlStyles.UserPaint, true);
        }
        #region properties

        [DefaultValue(typeof(Color), "Color.Red")]
        public Color ColorItemMousePressed
        {
            get
            {
                return this.colorItemMousePressed;
            }
            set
            {
                this.colorItemMousePressed = value;
            }
        }

        [DefaultValue(typeof(Color), "Color.Yellow")]
        public Color ColorItemMouseOn
        {
            get
            {
                return this.colorItemMouseOn;
            }
            set
            {
                this.colorItemMouseOn = value;
            }
        }

        [DefaultValue(typeof(Color), "Color.Blue")]
        public override Color BackColor
        {
            get
            {
                return this.backColor;
            }
            set
            {
                this.backColor = value;
            }
        }

        #endregion

        #region methods

        private Bitmap ConvertToGrayscale(Image image)
        {
            // Works on a new Bitmap copy, so the source image is not changed, and each call
            // allocates another bitmap.
            Bitmap grayImage = new Bitmap(image);

            for (int y = 0; y < grayImage.Height; y++)
            {
                for (int x = 0; x < grayImage.Width; x++)
                {
                    Color pixelColor = grayImage.GetPixel(x, y);
                    // Averages the three channels and keeps alpha, so (200, 100, 30) becomes 330 /
                    // 3 = 110.
                    int gray = (pixelColor.R + pixelColor.G + pixelColor.B) / 3;

                    grayImage.SetPixel(x, y, Color.FromArgb(pixelColor.A, gray, gray, gray));
                }
            }
            return grayImage;
        }

        private int CalculateSelectedIndex(int x, int y)
        {
            int itemIndex;

            // Only the band from y = 2 to y = 26, inclusive, can hit a button.
            if (y >= spaceFromTop && y <= (spaceFromTop + buttonHeight))
            {
                // Integer division gives the slot, and the next check rejects the 2-pixel gap. For
                // x = 47, 47 / 25 = 1 and 47 < 48, so the result is 1. For x = 48, the point is in
                // the gap and the result is -1.
                itemIndex = x / (buttonWidth + spaceBetweenButtons);
                if ((x < (itemIndex * (buttonWidth + spaceBetweenButtons) + buttonWidth)) && itemIndex < this.Buttons.Count)
                {
                    // Disabled buttons give -1, so they can neither be hovered nor pressed.
                    if (this.Buttons[itemIndex].Enabled == true)
                        return itemIndex;
                    else
                        return -1;
                }
                else
                    return -1;
            }
            else
                return -1;
        }

        #endregion

        protected override void OnMouseDown(MouseEventArgs e)
        {
            int oldItemIndex = this.buttonPressedIndex;

            // Any mouse button starts a press.
            this.buttonPressedIndex = this.CalculateSelectedIndex(e.X, e.Y);
            if (oldItemIndex != this.buttonPressedIndex) this.Refresh();

        }

        protected override void OnMouseUp(MouseEventArgs e)
        {
            int oldItemIndex = this.buttonPressedIndex;

            // A click is raised only when the release lands on the same enabled button where the
            // press began. The press state is then cleared either way.
            if ((this.buttonPressedIndex != -1) && (this.CalculateSelectedIndex(e.X, e.Y) == this.buttonPressedIndex))
                this.OnButtonClick(new ToolBarButtonClickEventArgs(this.Buttons[this.buttonPressedIndex]));
            this.buttonPressedIndex = -1;
            if (oldItemIndex != this.buttonPressedIndex) this.Refresh();

        }
      
        protected override void OnMouseLeave(System.EventArgs e)
        {
            // Leaving the control cancels a press, although the repaint depends only on the hover
            // change.
            this.buttonPressedIndex = -1;
            int oldItemIndex = this.selectedIndex;
            this.selectedIndex = -1;
            if (oldItemIndex != this.selectedIndex) this.Refresh();
            
        }

        protected override void OnMouseMove(MouseEventArgs e)
        {
            int oldItemIndex = this.selectedIndex;
            this.selectedIndex = this.CalculateSelectedIndex(e.X, e.Y);
            // Moving off the pressed button while it was hovered cancels the press. For example,
            // press on 1, move to 2, and the press is dropped, so returning to 1 and releasing
            // does not click.
            if (this.buttonPressedIndex == oldItemIndex && this.buttonPressedIndex != this.selectedIndex)
                this.buttonPressedIndex = -1;
            if (oldItemIndex != this.selectedIndex) this.Refresh();
        }

        protected override void OnPaint(PaintEventArgs e)
       {
            Rectangle buttonArea = new Rectangle(0,0,this.Size.Width,this.Size.Height);
            
            e.Graphics.FillRectangle(new SolidBrush(this.backColor),buttonArea);
            
            int xLeftItemPosition = 0;
                      
            for (int index = 0; index < this.Buttons.Count; index++)
            {
                // The top offset is spaceFromTop, which hit-testing uses.
                buttonArea = new Rectangle(xLeftItemPosition, spaceFromTop, buttonWidth, buttonHeight);
                // Steps by 25 pixels, the same slot width that CalculateSelectedIndex divides by.
                xLeftItemPosition += buttonWidth+spaceBetweenButtons;

                
                if (this.selectedIndex == index)
                {
                    
                    // The pressed color appears only while the pressed button is also hovered.
                    if (this.buttonPressedIndex == this.selectedIndex)
                        e.Graphics.FillRectangle(new SolidBrush(this.colorItemMousePressed), buttonArea);
                    else
                        e.Graphics.FillRectangle(new SolidBrush(this.colorItemMouseOn), buttonArea);
                }
                else
                    e.Graphics.FillRectangle(new SolidBrush(this.backColor), buttonArea);
                
                
                if (this.Buttons[index].ImageIndex != -1)
                {
                    // Requires ImageList to be set whenever a button has an image index.
                    Image img = this.ImageList.Images[this.Buttons[index].ImageIndex];
                    // Centers the image in its slot. A 16×16 image in a 23×24 slot lands at (x +
                    // 3, 6).
                    Point p = new Point(buttonArea.X + buttonArea.Width / 2 - img.Width / 2, buttonArea.Y + buttonArea.Height / 2 - img.Height / 2);
                    // A pressed button's image drops 2 pixels to look pushed in.
                    if (buttonPressedIndex == index) p.Y += 2;

                    if (this.Buttons[index].Enabled)
                        e.Graphics.DrawImage(img, p);
                    else
                        e.Graphics.DrawImage(ConvertToGrayscale(img), p);
                }
            }

            // Drawn last, so this 3-pixel white strip along the bottom edge covers anything
            // painted there.
            e.Graphics.FillRectangle(Brushes.White, 0, this.Height - 3, this.Width, 3);
        }

        protected override void Dispose(bool disposing)
        {
            // Clean up any components being used.
            base.Dispose(disposing);
        }
    }
}
