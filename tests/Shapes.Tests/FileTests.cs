/*
 * Drives the form through its save and open paths and checks the written files by reading them
 * back with the serialization helpers. Each dialog or message box that a handler opens is answered
 * by a callback queued before the click or key. An answer for a box that a dialog's own button
 * opens must be queued from PickFile's next action, before that press. The last test runs the
 * helpers alone: each type reads back what it wrote and refuses a file of another type.
 */
using System.Collections;
using System.IO;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using System.Windows.Forms;
using Shapes;
using Xunit;

/// <summary>Saving and opening games, and the serialization helpers.</summary>
public class FileTests : GameTest
{
    /// <summary>
    /// Types the file's full name into the next file dialog and presses its button; next, if
    /// given, runs before the press (to answer what the open shows).
    /// </summary>
    private void PickFile(string strName, System.Action next = null, string strButton = "Open")
    {
        // The answer waits for the next modal window, so this must run before the click or key
        // that opens the dialog; next runs before the press, so a box the press opens already has
        // its answer queued.
        Answer(strButton, f =>
        {
            Find<ComboBox>(f, c => ComboBoxStyle.DropDown == c.DropDownStyle).Text = Path.Combine(m_strFolder, strName);
            if (null != next) next();
        });
    }

    [Fact]
    public void SaveGame_WritesTheGameToTheShpFilePickedInTheDialog()
    {
        MainForm form = StartEasy(OneGroup);
        // Removing the three 2s at the bottom left scores 3 × 4 / 2 = 6 and leaves one undo step;
        // the saved file must carry both.
        ClickCell(form, 4, 0);
        PickFile("saved.shp", null, "Save");

        Key(form, Keys.Control | Keys.S);

        CGameSerializable saved = CGameSerializable.DeSerialize(Path.Combine(m_strFolder, "saved.shp"));
        Assert.Equal(Rows(Matrix(form.m_game)), Rows(saved.m_pMatrix));
        Assert.Equal(6, saved.m_pMatrix.GetScore());
        Assert.Equal(1, saved.m_pRedoUndo.GetCount());
        Assert.Equal(COptions.Level.Easy, saved.m_level);
        Assert.Equal("Player", saved.m_strPName);
    }

    [Fact]
    public void OpenGame_SavesTheActiveGameToTheWorkFile_ThenRestoresTheGameWithLevelShapeAndName()
    {
        COptions options = new COptions();
        options.SetPlayerName("Ann");
        options.SetShapeType(COptions.ShapeType.estStar);
        options.SaveGameSettings();
        options.SaveShapeType();
        MainForm form = StartEasy(LastMove);
        // The file name is relative, so it lands in the test folder that the base constructor made
        // current; Easy, star and Ann are in force here.
        form.m_game.Save("ann.shp");
        options = new COptions();
        options.SetLevel(COptions.Level.Moderate);
        options.SetPlayerName("Bob");
        options.SetShapeType(COptions.ShapeType.estCircle);
        options.SaveGameSettings();
        options.SaveShapeType();
        Click(form, "miNew_Click");
        // Only the top-left two cells are set, a pair of 0s; clicking it makes a move, so the open
        // has an active game to ask about.
        Fill(Matrix(form.m_game), "00");
        ClickCell(form, 0, 0);
        string[] active = Rows(Matrix(form.m_game));
        string strQuestion = null;
        // The save question comes first; the pick for the open dialog is queued from inside it,
        // before Yes, because that dialog only follows the answer.
        OnModal(box => { strQuestion = MessageText(box); PickFile("ann.shp"); Press(box, "Yes"); });

        Key(form, Keys.Control | Keys.O);

        Assert.Equal("Save current game?", strQuestion);
        Assert.Equal(active, Rows(CGameSerializable.DeSerialize("ShpFile1.shp").m_pMatrix));
        Assert.Equal(LastMove, Rows(Matrix(form.m_game)));
        options = new COptions();
        Assert.Equal(COptions.Level.Easy, options.GetLevel());
        Assert.Equal(COptions.ShapeType.estStar, options.GetShapeType());
        Assert.Equal("Ann", options.GetPlayerName());

        // Opened onto a closed board, the game runs on to its end, and a new game follows.
        Click(form, "miClose_Click");
        PickFile("ann.shp");
        Click(form, "miOpen_Click");
        CGame game = form.m_game;
        // Queued before the click because the window that the game's end opens shows while
        // ClickCell runs; (0,1) is in the 2s at the top, the last group of LastMove.
        Answer("No");
        ClickCell(form, 0, 1);
        Assert.NotSame(game, form.m_game);
        Assert.Equal(0, form.m_game.GetScore());
    }

    [Fact]
    public void OpenGame_Cancel_LeavesAllAsItWas()
    {
        MainForm form = StartEasy(OneGroup);
        CGame game = form.m_game;
        Answer("Cancel");

        Click(form, "miOpen_Click");

        Assert.Same(game, form.m_game);
        Assert.Equal(OneGroup, Rows(Matrix(form.m_game)));

        Click(form, "miClose_Click");
        Answer("Cancel");
        Toolbar(form, "tbBtnOpen");
        Assert.Null(form.m_game);
    }

    [Fact]
    public void OpenGame_AFileThatIsNoSavedGame_ShowsTheError_AndTheGameGoesOn()
    {
        MainForm form = StartEasy(OneGroup);
        File.WriteAllText("text.shp", "no saved game");
        // A file that holds another type is refused by the binder, as a text is by the format.
        using (FileStream stream = File.Create("version.shp")) new BinaryFormatter().Serialize(stream, new System.Version(1, 0));
        foreach (string strFile in new[] { "text.shp", "version.shp" })
        {
            string strMessage = null;
            // The error box opens while the dialog's button is pressed, so its answer is queued in
            // next, before the press, and records the message.
            PickFile(strFile, () => Answer("OK", box => strMessage = MessageText(box)));

            Click(form, "miOpen_Click");

            Assert.StartsWith("The serialization process failed.", strMessage);
        }
        // Removing the 2s again for 6 points shows that the game still takes moves after both
        // failed opens.
        Fill(Matrix(form.m_game), OneGroup);
        ClickCell(form, 4, 0);
        Assert.Equal(6, form.m_game.GetScore());
    }

    [Fact]
    public void FileHelpers_RoundTripThroughAFile_AndTheBinderRefusesAnotherType()
    {
        CMatrix matrix = Fill(new CMatrix(2, 3, 3), "012", "201");
        matrix.SetScore(12);
        matrix.Serialize("matrix.bin");
        CMatrix matrixBack = CMatrix.DeSerialize("matrix.bin");
        Assert.Equal(new[] { "012", "201" }, Rows(matrixBack));
        Assert.Equal(12, matrixBack.GetScore());

        CScoreMoves moves = new CScoreMoves();
        moves.iNewScore = 3;
        moves.Serialize("moves.bin");
        Assert.Equal(3, CScoreMoves.DeSerialize("moves.bin").iNewScore);

        CFromTo fromTo = new CFromTo();
        fromTo.iColumn = 2;
        fromTo.iNewColor = 1;
        fromTo.Serialize("fromto.bin");
        CFromTo fromToBack = CFromTo.DeSerialize("fromto.bin");
        Assert.Equal(new[] { 2, 1 }, new[] { fromToBack.iColumn, fromToBack.iNewColor });

        CRedoUndo redoUndo = new CRedoUndo();
        // One undo step is a list of move records; after one Add the index is 1, and step 0 holds
        // both records in order.
        redoUndo.Add(new ArrayList { moves, fromTo });
        redoUndo.Serialize("redo.bin");
        CRedoUndo redoUndoBack = CRedoUndo.DeSerialize("redo.bin");
        Assert.Equal(1, redoUndoBack.GetIndex());
        Assert.Equal(2, ((CFromTo)redoUndoBack.GetAtIndex(0)[1]).iColumn);

        // Reading a file written by another helper throws.
        Assert.Throws<SerializationException>(() => CMatrix.DeSerialize("moves.bin"));
        Assert.Throws<SerializationException>(() => CRedoUndo.DeSerialize("matrix.bin"));
    }
}
