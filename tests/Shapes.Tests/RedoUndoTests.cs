/*
 * Checks CRedoUndo as a stack of move lists with a moving index. GetListPosition reports where the
 * index stands, Undo steps back and returns the list it passes, Redo steps forward, and Delete
 * drops what lies past the index.
 */
using System.Collections;
using Shapes;
using Xunit;

public class RedoUndoTests
{
    [Fact]
    public void RedoUndo_PositionsFollowTheIndex_UndoStopsAtTheStart_DeleteEndsTheRedoBranch()
    {
        CRedoUndo redoUndo = new CRedoUndo();
        ArrayList first = new ArrayList { new CScoreMoves() }, second = new ArrayList { new CScoreMoves() };
        Assert.Equal(CRedoUndo.EMPTY_LIST, redoUndo.GetListPosition());

        redoUndo.Add(first);
        redoUndo.Add(second);
        Assert.Equal(CRedoUndo.BOTTOM_LIST, redoUndo.GetListPosition());
        Assert.Same(second, redoUndo.Undo());
        Assert.Equal(CRedoUndo.MIDDLE_LIST, redoUndo.GetListPosition());
        Assert.Same(first, redoUndo.Undo());
        Assert.Equal(CRedoUndo.TOP_LIST, redoUndo.GetListPosition());
        // Past the first entry, Undo returns an empty list and the index stays at 0.
        Assert.Empty(redoUndo.Undo());
        Assert.Equal(0, redoUndo.GetIndex());

        Assert.Same(first, redoUndo.Redo());
        // Delete after one redo leaves only the first entry, so there is nothing left to redo.
        redoUndo.Delete();
        Assert.Equal(1, redoUndo.GetCount());
        Assert.Equal(CRedoUndo.BOTTOM_LIST, redoUndo.GetListPosition());
        Assert.Empty(redoUndo.Redo());
    }
}
