/*
 * Drives the Colors, Scores, Game Settings and Shapes dialogs from their menu handlers and checks
 * what they store by reading it back through a new COptions or CScore; the last tests use those
 * classes directly. Dialog answers are queued before the handler that opens the dialog. A message
 * box that a button opens gets its answer queued before that press. Then looks at the dialog again
 * after the handler has returned, to see whether it stayed open.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Shapes;
using Xunit;

/// <summary>The Options dialogs, and the settings and scores they keep.</summary>
public class OptionsTests : GameTest
{
    /// <summary>
    /// One string per row, the sub-item texts joined by spaces, e.g. "1. Cid 7".
    /// </summary>
    private static string[] Items(ListView list)
    {
        return list.Items.Cast<ListViewItem>()
            .Select(i => string.Join(" ", i.SubItems.Cast<ListViewItem.ListViewSubItem>().Select(s => s.Text))).ToArray();
    }

    [Fact]
    public void Colors_OkSavesAndRepaints_CancelKeepsTheOldOnes()
    {
        MainForm form = StartGame();
        // ColorShape5 reads back as shape colour 4: the options count shape colours from 0.
        Answer("OK", f => { ((CFormColors)f).ColorBkgrnd = Color.Navy; ((CFormColors)f).ColorShape5 = Color.Orange; });

        Click(form, "miColors_Click");

        COptions options = new COptions();
        Assert.Equal(Color.Navy.ToArgb(), options.GetBkgrndColor().ToArgb());
        Assert.Equal(Color.Orange.ToArgb(), options.GetShapeColor(4).ToArgb());
        Assert.Equal(Color.Navy.ToArgb(), form.BackColor.ToArgb());

        // Cancel after a change leaves both the stored colour and the form's background as they
        // were.
        Answer("Cancel", f => ((CFormColors)f).ColorBkgrnd = Color.Pink);
        Click(form, "miColors_Click");
        Assert.Equal(Color.Navy.ToArgb(), new COptions().GetBkgrndColor().ToArgb());
        Assert.Equal(Color.Navy.ToArgb(), form.BackColor.ToArgb());
    }

    [Fact]
    public void Scores_ATabPerLevelListsTheStoredScores_SelectAll_UnselectAll_DeleteAfterConfirming()
    {
        // The scores are added lowest first, but the list must show them highest first.
        CScore easy = new CScore();
        easy.Load((int)COptions.Level.Easy, 8);
        easy.AddScore(40, "Ann");
        easy.AddScore(90, "Bob");
        easy.Save();
        CScore moderate = new CScore();
        moderate.Load((int)COptions.Level.Moderate, 8);
        moderate.AddScore(7, "Cid");
        moderate.AddScore(5, "Dan");
        moderate.AddScore(3, "Eve");
        moderate.Save();
        MainForm form = StartGame();
        string[] tabs = null, moderateRows = null, easyRows = null, afterDelete = null;
        int iSelected = 0, iUnselected = -1;
        string strConfirm = null;
        // The dialog opens on the Moderate tab, the level in force with nothing stored; selecting
        // tab 0 refills the same ListView with the Easy scores.
        OnModal(f =>
        {
            TabControl tabControl = Find<TabControl>(f);
            ListView list = Find<ListView>(f);
            tabs = tabControl.TabPages.Cast<TabPage>().Select(p => p.Text).ToArray();
            moderateRows = Items(list);
            tabControl.SelectedIndex = 0;
            easyRows = Items(list);
            Press(f, "Select All");
            iSelected = list.SelectedItems.Count;
            Press(f, "Unselect All");
            iUnselected = list.SelectedItems.Count;
            // Only Bob's row is selected, so deleting after Yes leaves Ann.
            list.Items[0].Selected = true;
            Answer("Yes", box => strConfirm = MessageText(box));
            Press(f, "Delete");
            afterDelete = Items(list);
            Press(f, "Close");
        });

        Click(form, "miScores_Click");

        Assert.Equal(new[] { "Easy", "Moderate", "Hard" }, tabs);
        Assert.Equal(new[] { "1. Cid 7", "2. Dan 5", "3. Eve 3" }, moderateRows);
        Assert.Equal(new[] { "1. Bob 90", "2. Ann 40" }, easyRows);
        Assert.Equal(2, iSelected);
        Assert.Equal(0, iUnselected);
        Assert.Equal("Do you really want to delete selected scores?", strConfirm);
        Assert.Equal(new[] { "1. Ann 40" }, afterDelete);
        // Reloaded from the store: the deletion was saved, and the freed place reads as score 0.
        easy = new CScore();
        easy.Load((int)COptions.Level.Easy, 8);
        Assert.Equal(new[] { 40, 0 }, new[] { easy.GetScore(0).iScore, easy.GetScore(1).iScore });
    }

    [Fact]
    public void Scores_OpenWithNoGame_WithoutAScoreLine()
    {
        MainForm form = StartGame();
        Click(form, "miClose_Click");
        string strScore = null;
        // With the game closed, the dialog has no score to show and leaves the label empty.
        Answer("Close", f => strScore = ((Label)Get(f, "m_labelScore")).Text);

        Click(form, "miScores_Click");

        Assert.Equal("", strScore);
    }

    [Fact]
    public void GameSettings_SavesNameSoundTapAndScores_ALevelChangeAsks_NoStays_YesStartsANewGame()
    {
        MainForm form = StartGame();
        CGame game = form.m_game;
        string strQuestion = null;
        bool bStayed = false;
        COptions.Level levelAfterNo = COptions.Level.Unknown;
        // The default level is Moderate, so choosing Easy is a change and OK asks first.
        OnModal(f =>
        {
            Find<TextBox>(f, t => "m_txtPName" == t.Name).Text = "Zoe";
            Find<TextBox>(f, t => "m_txtScore" == t.Name).Text = "12";
            Find<CheckBox>(f, c => "m_checkSound" == c.Name).Checked = false;
            Find<CheckBox>(f, c => "m_checkTap" == c.Name).Checked = true;
            Find<RadioButton>(f, r => "m_radioEasy" == r.Name).Checked = true;
            Answer("No", box => strQuestion = MessageText(box));
            Press(f, "OK");
            // After No the dialog is still shown and the stored level is still Moderate; the
            // second OK, answered Yes, saves everything and starts a new game.
            Then(f, () =>
            {
                bStayed = f.Visible;
                levelAfterNo = new COptions().GetLevel();
                Answer("Yes");
                Press(f, "OK");
            });
        });

        Click(form, "m_miSettings_Click");

        Assert.Equal("Level changed and required a new game. Do you want to continue?", strQuestion);
        Assert.True(bStayed);
        Assert.Equal(COptions.Level.Moderate, levelAfterNo);
        COptions options = new COptions();
        Assert.Equal(COptions.Level.Easy, options.GetLevel());
        Assert.Equal("Zoe", options.GetPlayerName());
        Assert.False(options.GetSound());
        Assert.True(options.GetDoubleTap());
        Assert.Equal(12, options.GetMaxScores());
        Assert.NotSame(game, form.m_game);
        // Easy boards have five rows, so the new game uses the saved level.
        Assert.Equal(5, Matrix(form.m_game).GetRows());
    }

    [Fact]
    public void GameSettings_ANumberOfScoresThatIsNoNumberOrOver40_ShowsAMessage_AndTheDialogStays()
    {
        MainForm form = StartGame();
        List<string> messages = new List<string>();
        int iStayed = 0;
        // Each entry queues the answer to its error box before it presses OK.
        Action<Form, string> enter = (f, strScores) =>
        {
            Find<TextBox>(f, t => "m_txtScore" == t.Name).Text = strScores;
            Answer("OK", box => messages.Add(MessageText(box)));
            Press(f, "OK");
        };
        OnModal(f =>
        {
            enter(f, "ab");
            Then(f, () =>
            {
                iStayed += f.Visible ? 1 : 0;
                enter(f, "41");
                Then(f, () => { iStayed += f.Visible ? 1 : 0; Press(f, "Cancel"); });
            });
        });

        Click(form, "m_miSettings_Click");

        Assert.Equal(2, messages.Count);
        // Text that is no number gets the same over-maximum message as 41.
        Assert.Contains("bigger then the maximum number allowed (40)", messages[0]);
        Assert.Equal(2, iStayed);
        // Nothing was saved, so the maximum is still the default 8.
        Assert.Equal(8, new COptions().GetMaxScores());
    }

    [Fact]
    public void Shapes_OkSavesTheChosenShape_CancelKeepsIt()
    {
        MainForm form = StartGame();
        // This dialog's button reads "Ok", and Press matches the text exactly apart from '&'.
        Answer("Ok", f => Find<RadioButton>(f, r => "m_radioStar" == r.Name).PerformClick());
        Click(form, "m_miShapes_Click");
        Assert.Equal(COptions.ShapeType.estStar, new COptions().GetShapeType());

        Answer("Cancel", f => Find<RadioButton>(f, r => "m_radioX" == r.Name).PerformClick());
        Click(form, "m_miShapes_Click");
        Assert.Equal(COptions.ShapeType.estStar, new COptions().GetShapeType());
    }

    [Fact]
    public void Shapes_EachTypeIsDrawnInItsOwnOutline_TheCellAroundItKeepsTheBackground()
    {
        MainForm form = StartGame();
        Rectangle cell = new Rectangle(form.m_game.GetGameRect().Location, new Size(form.m_game.GetShapeWidth(), form.m_game.GetShapeHeight()));
        foreach (COptions.ShapeType type in new[] { COptions.ShapeType.estCircle, COptions.ShapeType.estStar, COptions.ShapeType.estTriangle,
            COptions.ShapeType.estX, COptions.ShapeType.estDiamond, COptions.ShapeType.estClepsydra, COptions.ShapeType.estHexagon })
        {
            COptions options = new COptions();
            options.SetShapeType(type);
            options.SaveShapeType();
            // Each type is stored before drawing, and the board is drawn onto a bitmap cleared to
            // the form's background.
            using (Bitmap board = new Bitmap(form.ClientSize.Width, form.ClientSize.Height))
            {
                using (Graphics g = Graphics.FromImage(board))
                {
                    g.Clear(form.BackColor);
                    form.m_game.OnDraw(g);
                }
                // Counts the pixels of the top-left cell still in the background colour. More than
                // a tenth, e.g. over 160 in a 40 by 40 cell, shows the shape leaves part of its
                // cell unpainted.
                int iBackground = Enumerable.Range(cell.Left, cell.Width).SelectMany(x => Enumerable.Range(cell.Top, cell.Height)
                    .Where(y => board.GetPixel(x, y).ToArgb() == form.BackColor.ToArgb())).Count();
                Assert.True(iBackground > cell.Width * cell.Height / 10, type + ": " + iBackground);
            }
        }
    }

    [Fact]
    public void Options_DefaultsWithNothingStored_SavedValuesReadBack_ALevelOutOfRangeIsReportedFalse()
    {
        COptions options = new COptions();
        // With nothing stored, Load reports false and the getters give the defaults.
        Assert.False(options.Load());
        Assert.Equal(COptions.Level.Moderate, options.GetLevel());
        Assert.True(options.GetSound());
        Assert.False(options.GetDoubleTap());
        Assert.Equal(COptions.ShapeType.estCircle, options.GetShapeType());
        Assert.Equal(Color.Cornsilk.ToArgb(), options.GetBkgrndColor().ToArgb());
        Assert.Equal(Color.Green.ToArgb(), options.GetShapeColor(0).ToArgb());
        Assert.Equal("Player", options.GetPlayerName());
        Assert.Equal(8, options.GetMaxScores());

        options.SetLevel(COptions.Level.Hard);
        options.SetPlayerName("Ann");
        options.SetMaxScores(20);
        options.SetSound(false);
        options.SetShapeType(COptions.ShapeType.estHexagon);
        options.SetBkgrndColor(Color.Navy);
        options.SetShapeColor(7, Color.Orange);
        Assert.True(options.SaveGameSettings() && options.SaveColors() && options.SaveShapeType());

        COptions back = new COptions();
        Assert.True(back.Load());
        // Hard reads back as 15 rows, 15 columns and 5 colours.
        Assert.Equal(new[] { 15, 15, 5 }, new[] { back.GetRows(), back.GetColumns(), back.GetColors() });
        Assert.Equal("Ann", back.GetPlayerName());
        Assert.Equal(20, back.GetMaxScores());
        Assert.False(back.GetSound());
        Assert.Equal(COptions.ShapeType.estHexagon, back.GetShapeType());
        Assert.Equal(Color.Navy.ToArgb(), back.GetBkgrndColor().ToArgb());
        Assert.Equal(Color.Orange.ToArgb(), back.GetShapeColor(7).ToArgb());

        // 3 is outside the levels, so loading it reports false.
        back.SetLevel((COptions.Level)3);
        back.SaveGameSettings();
        Assert.False(new COptions().Load());
    }

    [Fact]
    public void Score_InsertsInOrder_KeepsTheListBound_SkipsADuplicate_Deletes()
    {
        CScore score = new CScore();
        score.Load(0, 3);

        Assert.True(score.InsertScore(50, "B", 1, false));
        Assert.True(score.InsertScore(70, "A", 2, false));
        Assert.True(score.InsertScore(60, "C", 3, false));
        // 40 is below all three kept scores and is refused. 65 then enters second and pushes 50
        // out, and the same entry again is refused.
        Assert.False(score.InsertScore(40, "D", 4, false));
        Assert.True(score.InsertScore(65, "E", 5, false));
        Assert.False(score.InsertScore(65, "E", 5, false));
        Assert.Equal(new[] { "A", "E", "C" }, Enumerable.Range(0, 3).Select(i => score.GetScore(i).strName));
        // A score of 10 finds no place: the index equals the count, 3.
        Assert.Equal(3, score.GetScoreIndex(10));

        score.Save();
        // The deletion shows in a fresh load, so it reaches the store; the scores below move up
        // and the last place reads 0.
        score.DeleteScore(0);
        CScore back = new CScore();
        back.Load(0, 3);
        Assert.Equal(new[] { 65, 60, 0 }, Enumerable.Range(0, 3).Select(i => back.GetScore(i).iScore));
    }
}
