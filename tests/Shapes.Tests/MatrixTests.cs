using Shapes;
using Xunit;

public class MatrixTests
{
    // Builds a matrix from rows of digits, top row first; '.' is an empty cell.
    internal static CMatrix Board(params string[] rows)
    {
        CMatrix matrix = new CMatrix(rows.Length, rows[0].Length, 3);
        for (int iRow = 0; iRow < rows.Length; iRow++)
            for (int iColumn = 0; iColumn < rows[0].Length; iColumn++)
                matrix.SetColor(iRow, iColumn, rows[iRow][iColumn] == '.' ? CMatrix.iInvalidColor : rows[iRow][iColumn] - '0');
        matrix.Subscribe(new CShapesEvents());
        return matrix;
    }

    internal static string[] Rows(CMatrix matrix)
    {
        string[] rows = new string[matrix.GetRows()];
        for (int iRow = 0; iRow < matrix.GetRows(); iRow++)
            for (int iColumn = 0; iColumn < matrix.GetColumns(); iColumn++)
            {
                int iColor = matrix.GetColor(iRow, iColumn);
                rows[iRow] += iColor == CMatrix.iInvalidColor ? "." : iColor.ToString();
            }
        return rows;
    }

    [Fact]
    public void Move_RemovesGroup_DropsAndClosesColumns_ScoresTriangularNumber()
    {
        CMatrix matrix = Board("101",
                               "101",
                               "001");

        Assert.Equal(4, matrix.RemoveShape(2, 1));

        Assert.Equal(new[] { ".1.", "11.", "11." }, Rows(matrix));
        Assert.Equal(10, matrix.GetScore());
        Assert.Equal(1, matrix.GetMoves());
    }
}
