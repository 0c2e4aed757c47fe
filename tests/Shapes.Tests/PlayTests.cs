/*
 * Drives the main form through whole games on small easy boards. Each test starts a form from
 * fixed rows, then clicks cells or uses keys, menu handlers and toolbar buttons, and checks the
 * board rows, the score and which buttons are enabled. Modal windows are answered by handlers
 * registered before the click that opens them, because that click does not return until they
 * close. Scores are read back through CScore to check what the end of a game saved.
 */
using System.Collections.Generic;
using System.Diagnostics;
using System.Windows.Forms;
using Shapes;
using Xunit;

/// <summary>Moves, the end of a game, the bonus round, undo and redo, new and close.</summary>
public class PlayTests : GameTest
{
    [Fact]
    public void Move_AClickOnAGroupRemovesIt_TheColumnsDrop_TheScoreGrows_ALoneShapeDoesNothing()
    {
        MainForm form = StartEasy(OneGroup);

        // Clicking this cell must change nothing: the rows stay the same and the score stays 0.
        ClickCell(form, 0, 0);
        Assert.Equal(OneGroup, Rows(Matrix(form.m_game)));
        Assert.Equal(0, form.m_game.GetScore());

        ClickCell(form, 4, 0);
        Assert.Equal(new[] { "..010", ".1101", "00010", "11101", "00010" }, Rows(Matrix(form.m_game)));
        // Three shapes go (the three dots), and a group of n scores n(n+1)/2, so 3 * 4 / 2 = 6.
        // The dots sit at the top because the shapes above drop into the gap.
        Assert.Equal(3 * 4 / 2, form.m_game.GetScore());
        Assert.True(Enabled(form, "tbBtnUndo"));
    }

    [Fact]
    public void Move_WithDoubleTapOn_OnlyADoubleClickActs()
    {
        COptions options = new COptions();
        // The option is saved before the form starts, so the new form reads double tap as on.
        options.SetDoubleTap(true);
        options.SaveGameSettings();
        MainForm form = StartEasy(OneGroup);

        ClickCell(form, 4, 0);
        Assert.Equal(0, form.m_game.GetScore());

        // The extra 2 is the click count. Only this second click makes the move, and it scores the
        // same 6.
        ClickCell(form, 4, 0, 2);
        Assert.Equal(6, form.m_game.GetScore());
    }

    [Fact]
    public void EndOfGame_TheScoreEntersTheLevelsList_AMessageGivesThePosition_ANewGameStartsAtZero()
    {
        MainForm form = StartEasy(LastMove);
        CGame game = form.m_game;
        string strMessage = null;
        int iListed = -1;
        // This handler is registered before the last move because the end-of-game message box is
        // modal, so it must already be waiting when ClickCell opens it. It records the text,
        // queues Close for the scores window that opens next while counting its rows, and then
        // answers Yes.
        OnModal(box =>
        {
            strMessage = MessageText(box);
            Answer("Close", scores => iListed = Find<ListView>(scores).Items.Count);
            Press(box, "Yes");
        });

        ClickCell(form, 0, 1);

        Assert.Equal("Congratulation, Player!\nYou scored 6 points and you currently are in position #1 of the highest scores list.\nDo you want to see the list?", strMessage);
        // There is one row: the list was empty, so the 6 points are its only entry.
        Assert.Equal(1, iListed);
        CScore score = new CScore();
        score.Load((int)COptions.Level.Easy, 8);
        Assert.Equal(6, score.GetScore(0).iScore);
        Assert.Equal("Player", score.GetScore(0).strName);
        // The finished game is replaced by a fresh 5 by 5 board rather than reset.
        Assert.NotSame(game, form.m_game);
        Assert.Equal(0, form.m_game.GetScore());
        Assert.Equal(25, form.m_game.GetShapesLeft());
    }

    [Fact]
    public void EndOfGame_AScoreInTheLastPlaceIsReportedThere_BelowAFullListItIsNotInIt()
    {
        CScore score = new CScore();
        score.Load((int)COptions.Level.Easy, 8);
        // Seven entries of 100 to 700 leave one free place below them.
        for (int i = 1; i <= 7; i++) score.InsertScore(100 * i, "P" + i, i, false);
        score.Save();
        MainForm form = StartEasy(LastMove);
        List<string> messages = new List<string>();
        Answer("No", box => messages.Add(MessageText(box)));
        ClickCell(form, 0, 1);

        // The second game starts at 0, so refilling its board and repeating the last move scores 6
        // again. The list is now full and its last entry is also 6, and the equal score does not
        // get in.
        Fill(Matrix(form.m_game), LastMove);
        Answer("No", box => messages.Add(MessageText(box)));
        ClickCell(form, 0, 1);

        Assert.Contains("you currently are in position #8 of", messages[0]);
        Assert.Contains("but unfortunately you are not in the highest scores list", messages[1]);
    }

    [Fact]
    public void BoardCleared_Adds500_ABlinkingBonusWindowFor9Seconds_ThenANewGameCarriesTheScore()
    {
        MainForm form = StartEasy("11111", "11111", "11111", "11111", "11111");
        bool bBonus = false;
        OnModal(f => bBonus = f is CFormBonus);

        // All 25 shapes form one group: 25 * 26 / 2 = 325, plus the 500 bonus makes 825, which is
        // carried into the next game.
        ClickCell(form, 0, 0);
        // The game is cleared while the bonus window runs.
        Assert.Null(form.m_game);
        Stopwatch watch = Stopwatch.StartNew();
        // The window runs on this thread, so messages are pumped until the next game appears. The
        // 30 second cap stops a hung bonus from blocking the test forever.
        while (null == form.m_game && watch.Elapsed.TotalSeconds < 30)
        {
            Application.DoEvents();
            System.Threading.Thread.Sleep(20);
        }

        Assert.True(bBonus);
        // A wide band around the nine seconds allows for timer and scheduling slack.
        Assert.InRange(watch.Elapsed.TotalSeconds, 7, 15);
        Assert.Equal(25 * 26 / 2 + 500, form.m_game.GetScore());
        Assert.Equal(25, form.m_game.GetShapesLeft());
    }

    [Fact]
    public void UndoRedo_StepThroughTheMovesWithTheScore_ButtonsFollow_ANewMoveEndsTheRedoBranch()
    {
        MainForm form = StartEasy(OneGroup);
        ClickCell(form, 4, 0);
        // This is the board after the first move, the state that one undo must return to.
        string[] first = Rows(Matrix(form.m_game));
        ClickCell(form, 2, 0);
        int iSecond = form.m_game.GetScore();
        Assert.True(Enabled(form, "tbBtnUndo"));
        Assert.False(Enabled(form, "tbBtnRedo"));

        Click(form, "miUndo_Click");
        Assert.Equal(first, Rows(Matrix(form.m_game)));
        Assert.Equal(6, form.m_game.GetScore());
        Assert.True(Enabled(form, "tbBtnUndo") && Enabled(form, "tbBtnRedo"));

        Toolbar(form, "tbBtnUndo");
        Assert.Equal(OneGroup, Rows(Matrix(form.m_game)));
        Assert.Equal(0, form.m_game.GetScore());
        Assert.False(Enabled(form, "tbBtnUndo"));

        Toolbar(form, "tbBtnRedo");
        Key(form, Keys.Control | Keys.R);
        Assert.Equal(iSecond, form.m_game.GetScore());
        Assert.False(Enabled(form, "tbBtnRedo"));

        // This undoes the second move and then makes a new one. The undone move is dropped,
        // leaving two entries: the first move and the new one.
        Key(form, Keys.Control | Keys.U);
        ClickCell(form, 3, 0);
        Assert.False(Enabled(form, "tbBtnRedo"));
        Assert.Equal(2, form.m_game.GetRedoUndo().GetCount());
    }

    [Fact]
    public void NewGame_FromTheMenuKeyAndTheToolbar_StartsAFullBoardAtZero()
    {
        MainForm form = StartEasy(OneGroup);
        ClickCell(form, 4, 0);
        CGame game = form.m_game;

        Key(form, Keys.Control | Keys.N);
        // Ctrl+N builds a new CGame object rather than resetting the old one.
        Assert.NotSame(game, form.m_game);
        Assert.Equal(0, form.m_game.GetScore());
        Assert.Equal(25, form.m_game.GetShapesLeft());
        Assert.False(Enabled(form, "tbBtnUndo"));

        game = form.m_game;
        Toolbar(form, "tbBtnNew");
        Assert.NotSame(game, form.m_game);
    }

    [Fact]
    public void CloseGame_EmptiesTheBoard_SaveCloseUndoRedoDisabled()
    {
        MainForm form = StartEasy(OneGroup);
        ClickCell(form, 4, 0);

        Key(form, Keys.Control | Keys.C);

        Assert.Null(form.m_game);
        foreach (string strButton in new[] { "tbBtnSave", "tbBtnClose", "tbBtnUndo", "tbBtnRedo" })
            Assert.False(Enabled(form, strButton));
        foreach (string strItem in new[] { "miSave", "miClose", "miUndo", "miRedo" })
            Assert.False(((MenuItem)Get(form, strItem)).Enabled);

        // Closing with no game open must leave it closed without failing.
        Toolbar(form, "tbBtnClose");
        Assert.Null(form.m_game);
    }
}
