/*
 * Checks two owner-drawn controls through their public behaviour: the DorbeLio tab control's
 * inherited back colour and its selection after a page is removed, and the CustomToolbar's click
 * rule. Toolbar subclasses the toolbar only to reach its protected mouse handlers.
 */
using System.Drawing;
using System.Windows.Forms;
using Xunit;

public class PaintedControlsTests
{
    [Fact]
    public void DorbeLioBackColorFollowsItsParentUntilSet()
    {
        Panel parent = new Panel();
        parent.BackColor = Color.Red;
        DorbeLio.DorbeLio tabs = new DorbeLio.DorbeLio();
        parent.Controls.Add(tabs);
        // Until BackColor is set, the tab control reports its parent's colour. Once it is set,
        // later changes to the parent no longer reach it.
        Assert.Equal(Color.Red, tabs.BackColor);
        tabs.BackColor = Color.Blue;
        parent.BackColor = Color.Green;
        Assert.Equal(Color.Blue, tabs.BackColor);
    }

    [Fact]
    public void DorbeLioShowsThePageThatTakesTheRemovedSelectedPagesPlace()
    {
        Form form = new Form();
        DorbeLio.DorbeLio tabs = new DorbeLio.DorbeLio();
        form.Controls.Add(tabs);
        TabPage first = new TabPage("first"), second = new TabPage("second");
        tabs.TabPages.Add(first);
        tabs.TabPages.Add(second);
        // Showing the form creates the handles, so a page's Visible reflects what is actually
        // displayed.
        form.Show();
        tabs.SelectedTab = first;
        tabs.TabPages.Remove(first);
        Assert.Same(second, tabs.SelectedTab);
        Assert.True(second.Visible);
        form.Close();
    }

    class Toolbar : CustomToolbar.CustomToolbar
    {
        public void PressAndRelease(int downX, int upX)
        {
            // Both events use y = 10 and only x differs, so which button is hit depends on x
            // alone.
            OnMouseDown(new MouseEventArgs(MouseButtons.Left, 1, downX, 10, 0));
            OnMouseUp(new MouseEventArgs(MouseButtons.Left, 1, upX, 10, 0));
        }
    }

    [Fact]
    public void CustomToolbarClicksOnlyWhenPressAndReleaseHitTheSameButton()
    {
        Toolbar bar = new Toolbar();
        bar.Buttons.Add(new ToolBarButton());
        bar.Buttons.Add(new ToolBarButton());
        ToolBarButton clicked = null;
        bar.ButtonClick += (s, e) => clicked = e.Button;
        // The test relies on x 5 and x 30 falling on different buttons, so no click is raised.
        // Then x 30 and x 35 both fall on the second button, which is clicked.
        bar.PressAndRelease(5, 30);
        Assert.Null(clicked);
        bar.PressAndRelease(30, 35);
        Assert.Same(bar.Buttons[1], clicked);
    }
}
