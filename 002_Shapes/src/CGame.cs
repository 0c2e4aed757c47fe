/*
 * Runs one game of the shapes puzzle on top of a CMatrix. It builds the matrix from COptions and
 * splits the client area into a grid of equal cells and a score strip. A left-button release
 * becomes a cell removal, and the grid and score are painted from the matrix. While a move is
 * applied, the matrix calls back into this object through the CShapesEvents overrides: these play
 * each sound once per move and, on MatrixUpdated, run the end-of-game handling. Each move is
 * stored as a diff of changed cells plus old and new score and moves, which Undo and Redo replay.
 * The board, score and undo list live in m_gameSerial, so Save and Restore swap them at once, and
 * layout, drawing and clicks do nothing until NewGame or Restore has supplied a matrix.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Runtime.InteropServices;
using System.Collections;

namespace Shapes
{

    public partial class CGame : CShapesEvents, Common.IGameBase
	{              
		/// <summary>
		/// Holds the matrix, the undo list and, at save time, the player name, shape type and
		/// level; Restore replaces it as a whole with a deserialized object.
		/// </summary>
		private CGameSerializable m_gameSerial ;

		/// <summary>
		/// No matrix is made here, so until NewGame or Restore runs the getters return 0, OnDraw
		/// draws nothing and LButtonUp returns false.
		/// </summary>
		public CGame()
		{
			m_bDropped = false;
			m_bDestroyed = false;
			m_iWidthShape = 0;
			m_iHeightShape = 0;
            
			m_gameSerial = new CGameSerializable();
		}

        /// <summary>
        /// The undo list is cleared before the new matrix replaces the old one, so Undo cannot
        /// write cell changes recorded on the previous board. The matrix must be subscribed before
        /// any move, because CMatrix calls its subscriber without a null check, and the layout then
        /// depends on its row and column count. Always returns true.
        /// </summary>
        public bool NewGame(Rectangle rectClient)
		{
			m_gameSerial.m_pRedoUndo.Clear();

			COptions options = new COptions();
            
            m_gameSerial.m_pMatrix = new CMatrix(options.GetRows(),options.GetColumns(),options.GetColors());
            m_gameSerial.m_pMatrix.Subscribe(this);
            
            LayoutWindow(rectClient );
            return true;
        }

        /// <summary>
        /// Called from MatrixUpdated once no group of two or more is left. With shapes still on the
        /// board it raises OnEndGame, records the score in the high-score list of the current level
        /// and offers to show the scoreboard; a cleared board skips all of that. OnNewGame is
        /// raised in both cases.
        /// </summary>
        public void EndOfGame()
        {
            COptions options = new COptions();
            options.Load();
            CScore score = new CScore();

			int iScore = GetScore();
			int iLeft = GetShapesLeft();
            
            // END-GAME detection
            if (iLeft != 0)
            {
				if (OnEndGame != null)
				{
					OnEndGame(this, null);
				}
                // must call this! Score/level presets are required first
                score.Load((int)options.GetLevel(), options.GetMaxScores());
                // The place the score takes, asked before it is added.
                int iListIndex = score.GetScoreIndex(GetScore());
                score.AddScore(GetScore(), options.GetPlayerName());
                score.Save();

                string strDialog;
                string strTitle = MainForm.m_resourcer.GetString( "IDS_GAME_NAME" );
                // An index equal to the number of kept scores is taken as not in the list; e.g.
                // with 10 kept scores, 10 gives the NOTINLIST text and 0 to 9 give place 1 to 10.
                if(iListIndex == options.GetMaxScores())
                {
	                string strMsg = MainForm.m_resourcer.GetString( "IDS_GAMEOVER_NOTINLIST" );
                    strDialog = string.Format(strMsg, options.GetPlayerName(), GetScore());
                }
                else
                {
	                string strMsg = MainForm.m_resourcer.GetString( "IDS_GAMEOVER_INLIST" );
                    // Counted from 1 for the player.
                    strDialog = string.Format(strMsg, options.GetPlayerName(), GetScore(), iListIndex + 1 );
                }
				if (DialogResult.Yes == MessageBox.Show(strDialog, strTitle, MessageBoxButtons.YesNo, MessageBoxIcon.Question))
				{   // show scores
					// A new ApplicationContext has no main form, so the scoreboard is shown with a
					// null owner.
					ApplicationContext context = new ApplicationContext();
				    CFormScores dlg = new CFormScores(0, 0); //scoreboard dialog
					dlg.ShowDialog(context.MainForm);
				}
            }               

            //events
            if (OnNewGame != null)
			{
				// The event carries the score only for a cleared board; a game that ended with
				// shapes left passes 0, its score having gone to the high-score list above.
				OnNewGameEventArgs EventArg = new OnNewGameEventArgs(iLeft == 0 ? iScore : 0);
			    OnNewGame(this, EventArg);
			}
        }

        /// <summary>
        /// Re-runs the layout on resize, but only with a matrix present, since LayoutWindow reads
        /// its row and column count.
        /// </summary>
        public void Size(Rectangle rectClient)
        {
            if(m_gameSerial.m_pMatrix != null)
            {
                LayoutWindow(rectClient);
            }
        }

        public void OnDraw(Graphics grfx)
        {
            // A game made only to be asked IsGameActive (MainForm.OnOpenGame) has no matrix yet,
            // and draws nothing while the open dialogs are shown.
            if(m_gameSerial.m_pMatrix == null)
            {
                return;
            }
            // draw objects
            COptions options = new COptions();
            
            int iRows = m_gameSerial.m_pMatrix.GetRows();
            int iColumns = m_gameSerial.m_pMatrix.GetColumns();            

            for(int iRow = 0; iRow < iRows; ++iRow)
            {
                for(int iColumn = 0; iColumn < iColumns; ++ iColumn)
                {
                    int iColor = m_gameSerial.m_pMatrix.GetColor(iRow, iColumn);
                    if(iColor != CMatrix.iInvalidColor)
                    {
                        // A cell's origin is the game rect corner plus whole cells, e.g. with left
                        // 5 and cells 39 wide, column 2 starts at x 83.
                        Rectangle rectShape = new Rectangle(m_rectGame.Left + m_iWidthShape * iColumn,
                                                    m_rectGame.Top + m_iHeightShape * iRow, 
                                                    m_iWidthShape,
                                                    m_iHeightShape);
                        // The shape type is read from the options on every paint, so a change
                        // there shows on the next redraw without touching the matrix.
                        Shape shape = new Shape(rectShape, iColor, options.GetShapeType() );
                        shape.Draw(grfx);
                    }
                }
            }
            DrawScoreRect(grfx);

        }

        /// <summary>
        /// Paints the score strip: a 2-pixel separator one pixel above it, the score text in its
        /// left half and the player name in its right half. Both texts use a font half the strip's
        /// height and the contrast color from GetTextColor, and every GDI object made here is
        /// disposed at the end.
        /// </summary>
        public void DrawScoreRect(Graphics grfx)
		{
            COptions options = new COptions();
			string pMsg = MainForm.m_resourcer.GetString( "IDS_SCORE_TEXT" ); // "Score: ";
			string pScore = pMsg + GetScore().ToString();
            string pPname = options.GetPlayerName().ToString();

            int iFontSize = m_rectScore.Height/2;
			Font font = new Font("Times New Roman",iFontSize);
			Brush brush = new SolidBrush(GetTextColor());
			StringFormat format = new StringFormat();
			format.Alignment = StringAlignment.Near;
			format.LineAlignment = StringAlignment.Center;

			Pen pen = new Pen(brush, 2.0F);
			grfx.DrawLine(pen,0,m_rectScore.Y - 1, m_rectScore.X+ m_rectScore.Width + 20, m_rectScore.Y - 1);
			RectangleF rfScore = new Rectangle(m_rectScore.X, m_rectScore.Y,m_rectScore.Width/2 , m_rectScore.Height);
			grfx.DrawString(pScore,font,brush,rfScore, format);
			RectangleF rfname = new Rectangle(m_rectScore.X+m_rectScore.Width/2, m_rectScore.Y, m_rectScore.Width/2, m_rectScore.Height);
			grfx.DrawString(pPname,font,brush,rfname, format);

			pen.Dispose();
			format.Dispose();
			brush.Dispose();
			font.Dispose();
		}

        /// <summary>
        /// Draws only the score number, into the rect GetScoreNumberRect computes with the same
        /// Arial font and size.
        /// </summary>
        public void DrawScore(Graphics grfx)
		{
			string pScore = GetScore().ToString();
            int iFontSize = m_rectScore.Height/2;
			Font font = new Font("Arial",iFontSize);
			Brush brush = new SolidBrush(GetTextColor());

			Rectangle rScore = GetScoreNumberRect(grfx);
            
			grfx.DrawString(pScore,font,brush,rScore);

			brush.Dispose();
			font.Dispose();
		}

        /// <summary>
        /// Returns true only when a group was removed. m_rectGame is a whole number of cells, so a
        /// point inside it always maps to a valid row and column. If the area is too small for one
        /// cell per column or row, the cell size and m_rectGame's size are 0, and the bounds test
        /// fails before any division by 0.
        /// </summary>
        public bool LButtonUp(Point point)
        {
            if(m_gameSerial.m_pMatrix == null)
            {
                return false;
            }
            // in game rect??
            if(point.X >= m_rectGame.Left && point.X < m_rectGame.Right && point.Y >= m_rectGame.Top && point.Y < m_rectGame.Bottom)
            {
                int iColumn, iRow;
                // E.g. x 100 with left 5 and cells 39 wide gives column (100-5)/39 = 2.
                iColumn = (point.X - m_rectGame.Left) / m_iWidthShape;
                iRow = (point.Y - m_rectGame.Top) / m_iHeightShape;

                if (m_gameSerial.m_pMatrix.CanRemoveShape(iRow,iColumn))
                {
                    // save prev matrix
                    int iRows = m_gameSerial.m_pMatrix.GetRows();
                    int iColumns = m_gameSerial.m_pMatrix.GetColumns();
                    int iColors = m_gameSerial.m_pMatrix.GetColors();
                    // A full copy of the colors, score and moves is taken before the removal so
                    // that AddToUndoRedo can diff it against the result.
                    CMatrix pMatrixPrev = new CMatrix(iRows, iColumns, iColors);

                    pMatrixPrev.SetScore(m_gameSerial.m_pMatrix.GetScore());
                    pMatrixPrev.SetMoves(m_gameSerial.m_pMatrix.GetMoves());
                    for(int iCol = 0; iCol < m_gameSerial.m_pMatrix.GetColumns(); ++iCol)
                    {
                        for(int iRow2 = 0; iRow2 < m_gameSerial.m_pMatrix.GetRows(); ++iRow2)
                        {
                            pMatrixPrev.SetColor(iRow2,iCol, 
                                            m_gameSerial.m_pMatrix.GetColor(iRow2,iCol));
                        }
                    }
                    // RemoveShape fires the matrix events synchronously, MatrixUpdated included,
                    // so the sounds and any end-of-game dialog happen inside this call, before the
                    // move reaches the undo list.
                    m_gameSerial.m_pMatrix.RemoveShape(iRow,iColumn);
                    AddToUndoRedo(pMatrixPrev);
                    return true;
                }
            }
            return false;
        }

        // IShapesEvents interface implementation
        public override void ShapeDestroyed(int iRow, int iColumn)
        {
            // Fired once per removed cell; m_bDestroyed limits the sound to one play per move
            // until MatrixUpdated clears it. The asynchronous flag lets the move go on while the
            // sound plays.
            COptions options = new COptions();
            if(!m_bDestroyed)
            {
                if (options.GetSound()) 
                {
                    PlaySound("Destroy.wav",IntPtr.Zero,0x00020001); // SND_FILENAME | SND_ASYNC
                }
                m_bDestroyed = true;
            }
            // force redraw of the changed rect
            Rectangle []rect = new Rectangle[1];            
            
            rect[0].X = m_rectGame.Left + m_iWidthShape * iColumn;
            rect[0].Y = m_rectGame.Top + m_iHeightShape * iRow;
            rect[0].Width = m_iWidthShape;
            rect[0].Height = m_iHeightShape;
            
        }

        /// <summary>
        /// Follows the same once-per-move sound rule as ShapeDestroyed, using m_bDropped, and is
        /// fired for each shape that falls.
        /// </summary>
        public override void ShapeDropped(int iRow, int iColumn, int iDrop)
        {
            Rectangle []rect = new Rectangle[1];
            rect[0].X = m_rectGame.Left + m_iWidthShape * iColumn;
            rect[0].Y = m_rectGame.Top + m_iHeightShape * iRow;
            rect[0].Width = m_iWidthShape;
            rect[0].Height = iDrop * m_iHeightShape;
            COptions options = new COptions();
            if(!m_bDropped)
            {
                if (options.GetSound()) 
                {
                    PlaySound("Drop.wav",IntPtr.Zero,0x00020001); // SND_FILENAME | SND_ASYNC
                }
                m_bDropped = true;
            }

        }

        public override void ColumnMoved(int iColumn, int iMove)
        {
            Rectangle []rect = new Rectangle[1];
            rect[0].X = m_rectGame.Left + m_iWidthShape * iColumn;
            rect[0].Y = m_rectGame.Top;
            rect[0].Width = m_iWidthShape;
            rect[0].Height = m_rectGame.Bottom - m_rectGame.Top;
        }

		/// <summary>
		/// CMatrix fires this at the end of each Reorganize, so after a move both sound flags are
		/// reset and the end test runs on the settled board.
		/// </summary>
		public override void MatrixUpdated()
		{
			m_bDestroyed = false;
			m_bDropped = false;
            if(m_gameSerial.m_pMatrix.EndOfGame())
            {
                EndOfGame();
            }            
        }

        /// <summary>
        /// Expects the entry layout that AddToUndoRedo builds: one CScoreMoves first, then one
        /// CFromTo per changed cell, and writes the old values back. An empty list leaves the
        /// matrix as it is. CMatrix.Undo is not called here, so MatrixUpdated does not run from
        /// this method.
        /// </summary>
        public void Undo()
        {
            ArrayList pCmdUndo = m_gameSerial.m_pRedoUndo.Undo();
            
            IEnumerator myEnumerator = pCmdUndo.GetEnumerator();

            if(myEnumerator.MoveNext())
            {
                CScoreMoves pSM = (CScoreMoves)myEnumerator.Current;

                m_gameSerial.m_pMatrix.SetScore(pSM.iOldScore);
                m_gameSerial.m_pMatrix.SetMoves(pSM.iOldMoves);

                while(myEnumerator.MoveNext()) {
                    CFromTo pFT = (CFromTo)myEnumerator.Current;

                    m_gameSerial.m_pMatrix.SetColor(pFT.iRow, pFT.iColumn,pFT.iOldColor);
                }
            }
        }

        /// <summary>
        /// Mirrors Undo, writing the new score, moves and colors from the same entry.
        /// </summary>
        public void Redo()
        {
            ArrayList pCmdRedo = m_gameSerial.m_pRedoUndo.Redo();

            IEnumerator myEnumerator = pCmdRedo.GetEnumerator();

            if(myEnumerator.MoveNext())
            {
                CScoreMoves pSM = (CScoreMoves)myEnumerator.Current;

                m_gameSerial.m_pMatrix.SetScore(pSM.iNewScore);
                m_gameSerial.m_pMatrix.SetMoves(pSM.iNewMoves);

                while(myEnumerator.MoveNext()) {
                    CFromTo pFT = (CFromTo)myEnumerator.Current;

                    m_gameSerial.m_pMatrix.SetColor(pFT.iRow, pFT.iColumn,pFT.iNewColor);
                }
            }
        }

        /// <summary>
        /// A list position of -1 blocks both undo and redo, 0 blocks only undo and 1 blocks only
        /// redo.
        /// </summary>
        public bool CanUndo()
        {
            if(m_gameSerial.m_pRedoUndo.GetListPosition() == 0 || m_gameSerial.m_pRedoUndo.GetListPosition() == -1)
            {
                return false;
            }

            return true;
        }

        public bool CanRedo()
        {
            if(m_gameSerial.m_pRedoUndo.GetListPosition() == 1 || m_gameSerial.m_pRedoUndo.GetListPosition() == -1)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Returns 0 before a matrix exists; GetShapesLeft and SetScore guard against a missing
        /// matrix the same way.
        /// </summary>
        public int GetScore()
        {
            if(m_gameSerial.m_pMatrix == null)
            {
                return 0;
            }
            return m_gameSerial.m_pMatrix.GetScore();
        }

        public void SetScore(int iScore)
        {            
	        if( m_gameSerial.m_pMatrix != null )
            {            
                m_gameSerial.m_pMatrix.SetScore(iScore);
            }       
        }

        public int GetShapesLeft()
        {
            if(m_gameSerial.m_pMatrix == null)
            {
                return 0;
            }
            return m_gameSerial.m_pMatrix.GetShapesLeft();
        }

        public CRedoUndo GetRedoUndo()
        {
            return m_gameSerial.m_pRedoUndo;
        }

        public Rectangle GetGameRect()
        {
            return m_rectGame;
        }

        public Rectangle GetScoreRect()
        {
            return m_rectScore;
        }
        
        /// <summary>
        /// The number's rect starts SCORE_MARGIN pixels after the measured width of the score label
        /// and ends at the middle of the strip. E.g. a 60-pixel label in a 600-wide strip gives x
        /// 70 and width 230. X is not offset by the strip's own left edge.
        /// </summary>
        public Rectangle GetScoreNumberRect(Graphics grfx)
        {
			string pMsg = MainForm.m_resourcer.GetString( "IDS_SCORE_TEXT" ); // "Score: ";
			string pScore = GetScore().ToString();

	        // size of the text
	        int iFontSize = m_rectScore.Height/2;
	        Font font = new Font("Arial",iFontSize);

	        SizeF textSize = grfx.MeasureString(pScore,font);
	        SizeF msgSize = grfx.MeasureString(pMsg,font);
	        font.Dispose();

	        // rect of the Score number
			Rectangle pRect = new Rectangle((int)(msgSize.Width + SCORE_MARGIN), m_rectScore.Y,
		                                    m_rectScore.Width/2 - (int)(msgSize.Width + SCORE_MARGIN), 
                                            m_rectScore.Height);
            
            return pRect;
        }

        /// <summary>
        /// Gives the same right-half rect that DrawScoreRect draws the player name into.
        /// </summary>
        public Rectangle GetPNameRect(Graphics grfx)
        {
            Rectangle pRect = new Rectangle(m_rectScore.X+m_rectScore.Width/2, m_rectScore.Y,
                m_rectScore.Width/2, 
                m_rectScore.Height);
            
            return pRect;
        }

        public int GetShapeWidth()
        {
            return m_iWidthShape;
        }

        public int GetShapeHeight()
        {
            return m_iHeightShape;
        }

        /// <summary>
        /// The current options are copied into the serializable object first, so the file also
        /// restores the player name, shape type and level.
        /// </summary>
        public void Save(string strFileName) {

            COptions options = new COptions();
            m_gameSerial.m_strPName = options.GetPlayerName();
            m_gameSerial.m_shapeType = options.GetShapeType();
            m_gameSerial.m_level = options.GetLevel();
            
            m_gameSerial.Serialize(strFileName);
        }

        public void Restore(string strFileName, Rectangle rectClient)
        {
            // The whole game state, including the matrix and the undo list, is replaced by the
            // deserialized object. A file that is no saved game gives null, after DeSerialize has
            // said so, and the game stays as it is.
            CGameSerializable gameSerial = CGameSerializable.DeSerialize(strFileName);
            if (null == gameSerial)
            {
                return;
            }
            m_gameSerial = gameSerial;

	        LayoutWindow( rectClient );
            // CMatrix does not serialize its subscriber, so the loaded matrix must be subscribed
            // again before any move.
            m_gameSerial.m_pMatrix.Subscribe(this);
            
            COptions options = new COptions();
            // The loaded level, shape type and player name become the current options and are
            // saved, so later games and the score list use them.
            options.SetLevel(m_gameSerial.m_level);
            options.SetShapeType(m_gameSerial.m_shapeType);
            options.SetPlayerName(m_gameSerial.m_strPName);

            options.SaveGameSettings();
            options.SaveShapeType();
        }

        /// <summary>
        /// True only while a matrix exists, at least one move has been made and a removable group
        /// is still left; a fresh or finished game counts as inactive.
        /// </summary>
        public bool IsGameActive()
        {
	        return (m_gameSerial.m_pMatrix != null && 0 < m_gameSerial.m_pMatrix.GetMoves() && !(m_gameSerial.m_pMatrix.EndOfGame()));
        }

        /// <summary>
        /// Builds one undo entry from the cells that differ between the copy and the current
        /// matrix, scanned column by column. The CScoreMoves header is added just before the first
        /// changed cell, so it always comes first, and an unchanged matrix adds no entry. Delete on
        /// the undo list runs first in either case.
        /// </summary>
        private void AddToUndoRedo(CMatrix pMatrixPrev)
        {
			m_gameSerial.m_pRedoUndo.Delete();

			// add to undo/redo info (if matrix changed)
			ArrayList lFromTo = new ArrayList();
			bool bHaveScoreAndMoves = false;

			for(int iColumn = 0; iColumn < m_gameSerial.m_pMatrix.GetColumns();++iColumn)
			{
				for(int iRow = 0; iRow < m_gameSerial.m_pMatrix.GetRows(); ++ iRow)
				{
					if(m_gameSerial.m_pMatrix.GetColor(iRow,iColumn) != pMatrixPrev.GetColor(iRow,iColumn))
					{
						CScoreMoves pSM;
						if(!bHaveScoreAndMoves)
						{
							pSM = new CScoreMoves();
							pSM.iOldScore = pMatrixPrev.GetScore();
							pSM.iNewScore = m_gameSerial.m_pMatrix.GetScore();
							pSM.iOldMoves = pMatrixPrev.GetMoves();
							pSM.iNewMoves = m_gameSerial.m_pMatrix.GetMoves();
							lFromTo.Add(pSM);
							bHaveScoreAndMoves = true;
						}
                        CFromTo pFT = new CFromTo();
						pFT.iRow = iRow;
						pFT.iColumn = iColumn;
						pFT.iOldColor = pMatrixPrev.GetColor(iRow,iColumn);
						pFT.iNewColor = m_gameSerial.m_pMatrix.GetColor(iRow,iColumn);

						lFromTo.Add(pFT);
					}
				}
			}
            
			if(bHaveScoreAndMoves)
			{    
                m_gameSerial.m_pRedoUndo.Add(lFromTo);
            }
        }

        /// <summary>
        /// Splits the client area below the toolbar into the score strip along the bottom and the
        /// game area above it, inset by BORDER_OFFSET and cut to a whole number of cells.
        /// </summary>
        private void LayoutWindow(Rectangle rectClient)
        {
            // E.g. for a 600x480 client, the strip is 480/12 = 40 high at y 440, and the game area
            // of 600x440 inset by 5 is 590x430 at (5,5). On a 15x15 board the cells are 39x28 and
            // m_rectGame is 585x420, leaving the remainder unused at the right and bottom.
            int iScoreHeight = rectClient.Height / SCORE_DIV;
            m_rectScore = new Rectangle(rectClient.Left, rectClient.Bottom - iScoreHeight,
                                        rectClient.Width, iScoreHeight);

            Rectangle rectGame = new Rectangle(rectClient.Left, rectClient.Top,
                                               rectClient.Width, rectClient.Height - iScoreHeight);
            rectGame.Inflate(-BORDER_OFFSET, -BORDER_OFFSET);

            int iRows = m_gameSerial.m_pMatrix.GetRows();
            int iColumns = m_gameSerial.m_pMatrix.GetColumns();
            m_iWidthShape = rectGame.Width / iColumns;
            m_iHeightShape = rectGame.Height / iRows;
            m_rectGame = new Rectangle(rectGame.Left, rectGame.Top,
                                       m_iWidthShape * iColumns, m_iHeightShape * iRows);
        }

        private Color GetTextColor()
        {
            COptions options = new COptions();
			Color color = Color.Black;

			// Black has brightness 0, so white is chosen only for a background whose brightness is
			// also exactly 0, that is black.
			if(color.GetBrightness() == options.GetBkgrndColor().GetBrightness())
			{
				color = Color.White;
			}

	        return color;
        }

        // events
        // Declare the delegates (how they are called)
        public delegate void OnNewGameHandler(object game, OnNewGameEventArgs ea);
        public delegate void OnEndGameHandler(object game, EventArgs ea);
        // Declare the events (what the caller subscribes to)
        public event OnNewGameHandler OnNewGame;
        /// <summary>
        /// OnEndGame is raised with null args before the high-score list is updated; OnNewGame
        /// follows on every run of EndOfGame.
        /// </summary>
        public event OnEndGameHandler OnEndGame;

		/// <summary>
		/// Gap in pixels between the score label and the score number.
		/// </summary>
		private const int SCORE_MARGIN = 10;
		private const int BORDER_OFFSET = 5;
		/// <summary>
		/// The score strip takes one twelfth of the client height.
		/// </summary>
		private const int SCORE_DIV = 12;

		/// <summary>
		/// Each flag is set after the first destroy or drop sound of a move and cleared in
		/// MatrixUpdated, so each sound plays at most once per move.
		/// </summary>
		private bool m_bDestroyed;
		private bool m_bDropped;
 	    /// <summary>
 	    /// Cell size in pixels, set by LayoutWindow; it stays 0 until a layout has run.
 	    /// </summary>
 	    private int m_iWidthShape;
		private int m_iHeightShape;
        private Rectangle m_rectGame;
        private Rectangle m_rectScore;
        /// <summary>
        /// Plays the destroy and drop wave files through the Win32 multimedia library.
        /// </summary>
        [DllImport("winmm.dll")]
	    static extern bool PlaySound( string strFName, IntPtr hModule, uint uSound);
	}
}
