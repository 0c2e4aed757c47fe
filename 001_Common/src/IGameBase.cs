using System.Drawing;

namespace Common
{
	/// <summary>
	/// This object is used to implement common services for all children of a generic game.
	/// </summary>
	public interface IGameBase
	{
		/* ************
		 * OPERATIONS *
		 * ************/

		/// <summary>
		/// <para>This function should implement starting and ending routines for new game session. Usually used as a
		/// 'ini' function for variables related to a new game.</para>
		/// </summary>
		bool NewGame( Rectangle rectClient );

		/// <summary>
		/// <para>This function should implement the routines performed at the end of the game session. If
		/// match finished normally it can add game record to the game record list asking
		/// user first if it is wanted. If match is aborted it should 'clean' after it the infotmation
		/// unnecessary.</para>
		/// </summary>
		void EndOfGame();

		/// <summary>
		/// <para>This function should change necessary variables when resizing(ex. When resizing
		/// there is two options, grow a meeple or shrink a meeple depending on why size has changed.)</para>
		/// </summary>
		/// <param name="rectClient">Client rectangle</param>
		void Size( Rectangle rectClient );

		/// <summary>
		/// This function should implement the graphics drawing for the game screen.
		/// </summary>
		/// <param name="grfx">'Graphics object' used for drawing.</param>
		void OnDraw( Graphics grfx );

		/// <summary>
		/// This function should implement the operations after left button click event.
		/// </summary>
		/// <param name="point">Mouse coordination</param>
		/// <returns>True if a meeple was placed on the board.</returns>
		bool LButtonUp( Point point );


		/// <summary>
		/// The interface does not say what Undo or Redo do when CanUndo or CanRedo returns false.
		/// Each implementation decides that.
		/// </summary>
		void Undo();
		void Redo();
		bool CanUndo();
		bool CanRedo();
		void Save( string strFileName );
		/// <summary>
		/// Restore takes the client rectangle, as NewGame does, so a loaded game can be laid out
		/// for the current window size.
		/// </summary>
		void Restore( string strFileName, Rectangle rectClient );
		bool IsGameActive();


	}
}
