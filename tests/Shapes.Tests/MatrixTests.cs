/*
 * Tests the board rules on CMatrix alone, with no form. Boards are built from digit rows by the
 * shared Fill helper and read back with Rows, where '.' is an empty cell.
 */
using Shapes;
using Xunit;

/// <summary>The board's rules, on CMatrix alone.</summary>
public class MatrixTests
{
    private static CMatrix Board(params string[] rows)
    {
        CMatrix matrix = new CMatrix(rows.Length, rows[0].Length, 3);
        matrix.Subscribe(new CShapesEvents());
        return GameTest.Fill(matrix, rows);
    }

    [Fact]
    public void RemoveShape_RemovesTheGroup_DropsTheColumns_ClosesThemLeft_ScoresTheTriangularNumber()
    {
        // Removing the 0 at (2,1) takes (0,1), (1,1), (2,0) and (2,1): four cells, 4 × 5 / 2 = 10
        // points. The 1s left in column 0 drop down, then column 2 moves left into the emptied
        // column 1.
        CMatrix matrix = Board("101",
                               "101",
                               "001");

        Assert.Equal(4, matrix.RemoveShape(2, 1));

        Assert.Equal(new[] { ".1.", "11.", "11." }, GameTest.Rows(matrix));
        Assert.Equal(10, matrix.GetScore());
        Assert.Equal(1, matrix.GetMoves());
    }

    [Fact]
    public void RemoveShape_FillsAGapInsideAColumn_AndShiftsPastSeveralEmptyColumns()
    {
        CMatrix matrix = Board("01120",
                               "01112",
                               "01101");

        // The 1s at (0,1) form a group of seven over columns 1 to 3, for 7 × 8 / 2 = 28. The 2 in
        // column 3 drops into the gap below it, and columns 3 and 4 move past both emptied
        // columns.
        Assert.Equal(7, matrix.RemoveShape(0, 1));

        Assert.Equal(new[] { "0.0..", "022..", "001.." }, GameTest.Rows(matrix));
        Assert.Equal(28, matrix.GetScore());
        Assert.False(matrix.MatrixEmpty());
    }

    [Fact]
    public void RemoveShape_ClearingTheBoardAdds500()
    {
        CMatrix matrix = Board("11",
                               "11");

        matrix.RemoveShape(0, 0);

        Assert.True(matrix.MatrixEmpty());
        // Four cells give 10, and the empty board adds 500.
        Assert.Equal(10 + 500, matrix.GetScore());
        Assert.Equal(0, matrix.GetShapesLeft());
        Assert.True(matrix.EndOfGame());
    }

    [Fact]
    public void CanRemoveShape_NeedsANeighbourOfTheSameColour_NeverOnAnEmptyCell()
    {
        CMatrix matrix = Board("00.",
                               "12.",
                               "121");

        Assert.True(matrix.CanRemoveShape(0, 1));
        Assert.True(matrix.CanRemoveShape(2, 0));
        Assert.True(matrix.CanRemoveShape(1, 1));
        // (2,2) has only a 2 and an empty cell beside it.
        Assert.False(matrix.CanRemoveShape(2, 2));
        Assert.False(matrix.CanRemoveShape(0, 2));
    }

    [Fact]
    public void EndOfGame_OnlyWhenNoGroupIsLeft()
    {
        Assert.True(Board("01.", "10.").EndOfGame());
        Assert.False(Board("01.", "11.").EndOfGame());
        Assert.False(Board("0..", "0..", "12.").EndOfGame());
    }
}
