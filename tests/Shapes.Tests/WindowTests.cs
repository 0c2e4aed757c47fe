/*
 * Checks the main window: the default game it opens with, and the layout of board and score strip
 * for a given client size. It also covers the inflate and deflate steps with their limits, and the
 * bounds and colour saved on close and restored by the next MainForm. Each test builds the form
 * and looks up controls and handlers by their field names.
 */
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Shapes;
using Xunit;

/// <summary>Start, and the main window's size and place.</summary>
public class WindowTests : GameTest
{
    [Fact]
    public void Start_OpensTheMainWindowWithANewModerateGame_ToolbarMenusAndScoreStrip()
    {
        MainForm form = StartGame();

        CMatrix matrix = Matrix(form.m_game);
        // The default moderate board is 15 by 15 in 3 colours, so it holds 225 shapes.
        Assert.Equal(new[] { 15, 15, 3 }, new[] { matrix.GetRows(), matrix.GetColumns(), matrix.GetColors() });
        Assert.Equal(225, form.m_game.GetShapesLeft());
        Assert.Equal(0, form.m_game.GetScore());
        Assert.Equal(new[] { "&Game", "&Action", "&Options", "&Help" }, form.Menu.MenuItems.Cast<MenuItem>().Select(m => m.Text));
        ToolBar toolbar = (ToolBar)Get(form, "toolBarMain");
        Assert.Equal(10, toolbar.Buttons.Count);
        Assert.Equal(8, toolbar.ImageList.Images.Count);
        Assert.True(Enabled(form, "tbBtnSave") && Enabled(form, "tbBtnClose"));
        Assert.False(Enabled(form, "tbBtnUndo") || Enabled(form, "tbBtnRedo"));
        Rectangle score = form.m_game.GetScoreRect();
        Assert.Equal(form.ClientRectangle.Bottom, score.Bottom);
        Assert.True(0 < score.Height && form.m_game.GetGameRect().Bottom <= score.Top);
    }

    [Fact]
    public void Resize_LaysTheBoardOutForTheNewClientArea()
    {
        MainForm form = StartGame();
        int iWidthBefore = form.m_game.GetShapeWidth();

        form.Size = new Size(650, 720);

        // Below the toolbar: a score strip of a twelfth of the height, the rest inset by 5 and
        // cut to whole cells.
        int iTop = ((ToolBar)Get(form, "toolBarMain")).ClientRectangle.Height;
        // For example, a 634 by 681 client area under a 28 pixel toolbar gives a 54 pixel strip.
        // Cells are then (634 - 10) / 15 = 41 by (681 - 28 - 54 - 10) / 15 = 39, and the board is
        // 615 by 585.
        int iScore = (form.ClientSize.Height - iTop) / 12;
        int iWidth = (form.ClientSize.Width - 10) / 15, iHeight = (form.ClientSize.Height - iTop - iScore - 10) / 15;
        Assert.Equal(new Rectangle(0, form.ClientSize.Height - iScore, form.ClientSize.Width, iScore), form.m_game.GetScoreRect());
        Assert.Equal(new Rectangle(5, iTop + 5, 15 * iWidth, 15 * iHeight), form.m_game.GetGameRect());
        Assert.Equal(iWidth, form.m_game.GetShapeWidth());
        Assert.True(iWidth > iWidthBefore);
    }

    [Fact]
    public void InflateDeflate_StepOnA50PixelGridWithinTheMinimumAndTheScreen_ButtonsFollowTheBounds()
    {
        MainForm form = StartGame();
        form.Size = new Size(380, 440);

        Click(form, "m_miInflate_Click");
        // From 380 by 440, one inflate gives 450 by 520. Each deflate then takes 50 off both sides
        // until MinimumSize stops it.
        Assert.Equal(new Size(450, 520), form.Size);
        Toolbar(form, "m_tbBtnDeflate");
        Assert.Equal(new Size(400, 470), form.Size);
        Click(form, "m_miDeflate_Click");
        Assert.Equal(form.MinimumSize, form.Size);
        Assert.False(Enabled(form, "m_tbBtnDeflate"));
        Assert.True(Enabled(form, "m_tbBtnInflate"));

        // The cap of 50 presses ends the loop even if the button never turns off.
        for (int i = 0; i < 50 && Enabled(form, "m_tbBtnInflate"); i++) Toolbar(form, "m_tbBtnInflate");
        Assert.Equal(SystemInformation.PrimaryMonitorSize, form.Size);
        Assert.True(Enabled(form, "m_tbBtnDeflate"));
    }

    [Fact]
    public void WindowPosition_AndSize_AreRememberedBetweenRuns()
    {
        MainForm form = StartGame();
        form.SetBounds(120, 90, 500, 560);
        // Closing stores the bounds that the next MainForm opens with.
        form.Close();

        MainForm next = Show(new MainForm());

        Assert.Equal(new Rectangle(120, 90, 500, 560), next.Bounds);
        // The colours are compared as ARGB because Color equality also compares names, and a
        // restored colour need not carry the name Cornsilk.
        Assert.Equal(Color.Cornsilk.ToArgb(), next.BackColor.ToArgb());
    }
}
