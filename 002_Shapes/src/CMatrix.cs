/*
 * Holds the board as a row-major array of color indices, with iInvalidColor marking an empty cell,
 * and applies the rules of a move. The constructor fills the cells with a random, nearly even
 * share of each color. RemoveShape clears the 4-connected group of one color from a cell and
 * scores it. Reorganize then drops shapes down and packs non-empty columns to the left, firing
 * events to the single subscriber and MatrixUpdated last. Because shapes then rest at the bottom
 * and columns at the left, EndOfGame and MatrixEmpty can stop at the first empty cell. Serialize
 * and DeSerialize store the matrix with BinaryFormatter and read back only CMatrix and int[].
 */
using System;
using System.Windows.Forms;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using System.IO;
namespace Shapes
{
    [Serializable]
    public class CMatrix
    {
        /// <summary>
        /// Bounds for the board size and color count; the constructor does not check its arguments
        /// against them.
        /// </summary>
        public enum eRows { DefRows = 15, MinRows = 5, MaxRows = 15 };
        public enum eColumns { DefColumns = 15, MinColumns = 5, MaxColumns = 15 };
        public enum eColors : uint { DefColors = 3, MinColors = 2, MaxColors = 8 /*basic set*/};
        [NonSerialized]
        public static int iInvalidColor = -1;

        /// <summary>
        /// Leaves a 0x0 matrix with no cell array.
        /// </summary>
        public CMatrix()
        {
            m_iRows = 0;
            m_iColumns = 0;
            m_iColors = 0;
            m_iScore = 0;
            m_iMoves = 0;
            m_aiMatrix = null;
        }
        
        //Constructor
        public CMatrix(int iRows, int iColumns, int iColors)
        {
            m_iRows		= iRows;
            m_iColumns	= iColumns;
            m_iColors		= iColors;
            m_iScore		= 0;
            m_iMoves		= 0;

            m_aiMatrix = new int[m_iRows * m_iColumns]; // size of the matrix

        // init the shapes
        // self generation code
        Random rndColors= new Random(Environment.TickCount);

        // Cells are picked without repeats: aiCands holds the still unfilled cell indices in its
        // first iCount slots, a pick is removed by shifting the tail down one, and color c takes
        // iCount/(colors-c) of what is left. E.g. 5x5 with 3 colors gives 25/3 = 8, then 17/2 = 8,
        // then 9/1 = 9. The last color always takes the rest, so no cell stays unset when there is
        // at least one color.
        int iCount = m_iRows*m_iColumns;
        int[] aiCands = new int[iCount];
        
        for(int i = 0; i < iCount; ++i)
        {
            aiCands[i] = i;
        }
        for(int iColor = 0; iColor < m_iColors; ++iColor)
        {
            for(int i = 0, iColors2Init = iCount/(m_iColors - iColor) ; i < iColors2Init; ++i)
            {
                int iWho = rndColors.Next() % iCount;
                m_aiMatrix[aiCands[iWho]] = iColor;
                --iCount;
                for(; iWho < iCount;++iWho)
                {
                    aiCands[iWho] = aiCands[iWho+1];
                }
            }
        }
        }

        /// <summary>
        /// Writes this matrix with BinaryFormatter, creating or overwriting the file, and leaves
        /// out the subscriber. A SerializationException is logged to the debug output and rethrown;
        /// other I/O errors pass through.
        /// </summary>
        public void Serialize(string strFileName)
        {
            try
            {
                using (FileStream fs = new FileStream(strFileName, FileMode.Create))
                {
                    BinaryFormatter bf = new BinaryFormatter();
                    bf.Serialize(fs, this);
                }
            }
            catch (SerializationException e)
            {
                System.Diagnostics.Debug.WriteLine("Failed to serialize. Reason: " + e.Message);
                throw e;
            }
            
        }

        // Read file
        public static CMatrix DeSerialize(string strFileName)
        {
            // Reads through CMatrixBinder, so a stream holding any other type raises a
            // SerializationException, which is logged and rethrown. The result has no subscriber,
            // so Subscribe must be called before any move.
            CMatrix Matrix = null;
            try
            {
                using (FileStream fs = new FileStream(strFileName, FileMode.Open))
                {
                    BinaryFormatter bf = new BinaryFormatter();
                    bf.Binder = new CMatrixBinder();
                    Matrix = (CMatrix)bf.Deserialize(fs);
                }
            }
            catch(SerializationException e)
            {
                System.Diagnostics.Debug.WriteLine("Failed to deserialize. Reason: " + e.Message);
                throw e;                
            }
            return Matrix;
        }

        // only the types a saved matrix consists of may be read back
        private sealed class CMatrixBinder : SerializationBinder
        {
            /// <summary>
            /// Matches on the full type name only and ignores the assembly name; any other type
            /// name throws and stops the read.
            /// </summary>
            public override Type BindToType(string assemblyName, string typeName)
            {
                if (typeName == typeof(CMatrix).FullName)
                {
                    return typeof(CMatrix);
                }
                if (typeName == typeof(int[]).FullName)
                {
                    return typeof(int[]);
                }
                throw new SerializationException("Unexpected type in saved matrix: " + typeName);
            }
        }
                      
        // access to one element (of the matrix)
        public void SetColor(int iRow, int iColumn, int iColor)
        {
            // Uses a row-major index: row 2, column 3 on 15 columns is 2*15+3 = 33. Only the array
            // bounds are checked, so a column past the last lands in the next row.
            m_aiMatrix[iRow*m_iColumns + iColumn] = iColor;
        }
        public int GetColor(int iRow, int iColumn)
        {
            return m_aiMatrix[iRow*m_iColumns + iColumn];
        }

        // access to parameters
        public int GetRows()
        {
            return m_iRows;
        }
        public int GetColumns()
        {
            return m_iColumns;
        }
        public int GetColors()
        {
            return m_iColors;
        }
        /// <summary>
        /// Counts every non-empty cell, so the result is 0 exactly when the board is cleared.
        /// </summary>
        public int GetShapesLeft()
        {
            int iCount = 0;

            for(int iColumn=0; iColumn < m_iColumns; ++iColumn)
            {
                for(int iRow=0; iRow < m_iRows; ++iRow)
                {
                    if(GetColor(iRow, iColumn) != iInvalidColor)
                    {
                        ++iCount;
                    }
                }
            }
            return iCount;
        }

        // high level functions
        public int RemoveShape(int iRow, int iColumn)
        {
            // Removes the clicked group, adds n(n+1)/2 for n shapes (2 give 3, 5 give 15), counts
            // one move and then settles the board, which fires MatrixUpdated before this returns.
            int iColor = GetColor(iRow,iColumn);            
            int iCount = RemoveShape(iRow, iColumn, iColor);
            
            // +1/2 score points per each shape taken
            m_iScore += (iCount*(iCount+1))/2;
            
            //undo
            ++ m_iMoves;
            
            Reorganize();

            return iCount;
        }

        public bool CanRemoveShape(int iRow, int iColumn)
        {
            // A cell can go only if it is not empty and at least one of its four neighbours inside
            // the board has the same color, that is, it belongs to a group of two or more.
            int iColor = GetColor(iRow,iColumn);

            if(iColor == iInvalidColor)
            {
                return false;
            }
            if(IsValidRow(iRow - 1) && GetColor(iRow - 1, iColumn) == iColor)
            {
                return true;
            }
            if(IsValidRow(iRow + 1) && GetColor(iRow + 1, iColumn) == iColor)
            {
                return true;
            }
            if(IsValidColumn(iColumn - 1) && GetColor(iRow, iColumn - 1) == iColor)
            {
                return true;
            }
            if(IsValidColumn(iColumn + 1) && GetColor(iRow, iColumn + 1) == iColor)
            {
                return true;
            }

            return false;
        }

        public bool EndOfGame()
        {
            // Columns are scanned left to right until one has an empty bottom cell, and each
            // column bottom up until an empty cell; after Reorganize every shape lies in that
            // region. Returns true when none of them can be removed, which includes an empty
            // board.
            for(int iColumn=0; iColumn < m_iColumns && GetColor(m_iRows - 1, iColumn) != iInvalidColor; ++iColumn)
            {
                for(int iRow = m_iRows-1; iRow >= 0 &&  GetColor(iRow,iColumn) != iInvalidColor; --iRow)
                {
                    if(CanRemoveShape(iRow,iColumn))
                    {
                        return false;
                    }
                }
            }
            return true;
        }

        /// <summary>
        /// Holds only after Reorganize: with shapes pushed down and columns left, any remaining
        /// shape puts one in the bottom-left cell.
        /// </summary>
        public bool MatrixEmpty()
        {
            return (GetColor(m_iRows - 1, 0) == iInvalidColor); // MatrixEmpty if color of left-bottom shape is undefined
        }

        // matrix score & moves
        public void SetScore(int iScore)
        {
            m_iScore = iScore;
        }
        public void SetMoves(int iMoves)
        {
            m_iMoves = iMoves;
        }
        public int GetScore()
        {
            return m_iScore;
        }
        public int GetMoves()
        {
            return m_iMoves;
        }

        /// <summary>
        /// Undo and Redo change no cells here; each only fires MatrixUpdated to the subscriber.
        /// </summary>
        public void Undo()
        {
            FireMatrixUpdated();
        }
        public void Redo()
        {
            FireMatrixUpdated();
        }
        // low level functions
        private int RemoveShape(int iRow, int iColumn, int iColor)
        {
        
            // Recursive flood fill over the four neighbours. Each cell is set to iInvalidColor
            // before its neighbours are visited, so it fails the color test when reached again and
            // is counted once. ShapeDestroyed fires before the cell is cleared. Recursion can go
            // 225 calls deep on a full 15x15 board.
            if(GetColor(iRow,iColumn) != iColor)
            {
                return 0;
            }

            FireShapeDestroyed(iRow,iColumn);
            SetColor(iRow,iColumn,iInvalidColor);

            int iCount = 1;

            if(IsValidRow(iRow - 1))
            {
                iCount += RemoveShape(iRow - 1, iColumn, iColor);
            }
            if(IsValidRow(iRow + 1))
            {
                iCount += RemoveShape(iRow + 1, iColumn, iColor);
            }
            if(IsValidColumn(iColumn - 1))
            {
                iCount += RemoveShape(iRow, iColumn - 1, iColor);
            }
            if(IsValidColumn(iColumn + 1))
            {
                iCount += RemoveShape(iRow, iColumn + 1, iColor);
            }
            
            return iCount;

        }

        /// <summary>
        /// Settles the board in two passes, shapes down and then columns left, then adds a 500
        /// bonus for a cleared board. MatrixUpdated fires last, so the subscriber sees the final
        /// state.
        /// </summary>
        private void Reorganize()
        {
                // move down
            for(int iColumn=0; iColumn < m_iColumns; ++iColumn)
            {
                // Gravity runs per column from the bottom up: iDrop counts the empty cells met so
                // far, and each row takes the color iDrop rows above it, or becomes empty once
                // that is above the top. E.g. with rows 0 to 2 holding B, empty, A: row 2 keeps A,
                // row 1 finds the gap (iDrop 1) and takes B, and row 0 has nothing above and is
                // cleared, giving empty, B, A.
                int iDrop = 0;
                int iRow = m_iRows - 1;
                while(iRow >= 0)
                {
                    while(IsValidRow(iRow - iDrop) && GetColor(iRow - iDrop, iColumn) == iInvalidColor)
                    {
                        ++iDrop;
                    }
                    if(0 < iDrop)
                    {
                        if(IsValidRow(iRow - iDrop))
                        {
                            FireShapeDropped(iRow-iDrop,iColumn,iDrop);
                            SetColor(iRow,iColumn,GetColor(iRow - iDrop, iColumn));
                        }
                        else
                        {
                            SetColor(iRow,iColumn,iInvalidColor);
                        }
                    }
                    
                    -- iRow;
                }
            }

			// move to left
            int iMove = 0;      
            // iMove carries over between columns and counts the empty columns found so far, judged
            // by their bottom cell after the drop pass. Each column copies the one iMove to its
            // right, and columns past the last source are cleared. E.g. with column 1 of 4 empty,
            // columns 2 and 3 move to 1 and 2, and column 3 is cleared.
            for(int iColumn = 0; iColumn < m_iColumns; ++iColumn)
            {
                while(IsValidColumn(iColumn + iMove) && GetColor(m_iRows - 1, iColumn + iMove)== iInvalidColor)
                {
                    ++iMove;
                }
                if(0 < iMove)
                {
                    if(IsValidColumn(iColumn + iMove))
                    {
                        FireColumnMoved(iColumn + iMove, iMove);
                        for(int iRow = 0; iRow < m_iRows; ++iRow)
                        {   
                            SetColor(iRow,iColumn,GetColor(iRow,iColumn + iMove));
                        }
                    }
                    else
                    {
                        for(int iRow = 0; iRow < m_iRows; ++iRow)
                        {
                            SetColor(iRow,iColumn,iInvalidColor);
                        }
                    }
                }
            }
            // MatrixEmpty?
            if(MatrixEmpty())
            {
                m_iScore += 500;
            }
            FireMatrixUpdated();
        }

        private bool IsValid(int iRow, int iColumn)
        {
            return IsValidRow(iRow) && IsValidColumn(iColumn);
        }       
        private bool IsValidRow(int iRow)
        {
            return (0 <= iRow && iRow < m_iRows);
        }
        private bool IsValidColumn(int iColumn)
        {
            return (0 <= iColumn && iColumn < m_iColumns);
        }

        // notification to CShapes (in future to aggregated matrix for redo/undo)
        public void Subscribe(CShapesEvents shEvents)
        {
            // Only one subscriber is kept, and a second call replaces the first. The Fire methods
            // call it without a null check, so a matrix must be subscribed before RemoveShape,
            // Undo or Redo.
            m_shEvents = shEvents;
        }

        public void Unsubscribe(CShapesEvents shEvents)
        {
            // Clears the subscriber whatever argument is passed.
            m_shEvents = null;
        }
        private void FireShapeDestroyed(int iRow, int iColumn)
        {
            m_shEvents.ShapeDestroyed(iRow,iColumn);
        }

        private void FireShapeDropped(int iRow, int iColumn, int iDrop)
        {
            m_shEvents.ShapeDropped(iRow,iColumn,iDrop);
        }
        private void FireColumnMoved(int iColumn, int iMove)
        {
            m_shEvents.ColumnMoved(iColumn,iMove);
        }
        private void FireMatrixUpdated()
        {
            m_shEvents.MatrixUpdated();
        }


        // inplementation
        private int m_iRows;
        private int m_iColumns;
        private int m_iColors;
        /// <summary>
        /// Holds rows*columns cells in row-major order, each a color index or iInvalidColor.
        /// </summary>
        private int[] m_aiMatrix;
        /// <summary>
        /// Score and move count are fields of the matrix, so they are saved and restored with it.
        /// </summary>
        private int m_iScore;
        private int m_iMoves;
		
        //notification: do not serialize this !!
        [NonSerialized]
        private CShapesEvents m_shEvents;

    }
}
