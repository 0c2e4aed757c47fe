/*
 * Writes the game's user-facing strings, each under a resource ID, into a .resources file at the
 * path passed to the constructor.
 */
using System.Resources;

using Common;


namespace Shapes
{
	public class CResourcerShapes : Common.CAbstractResourcer
	{

//--------------------------------------------------------------------------  CLASS METHODS

public CResourcerShapes(string strFileName) : base(strFileName)
{
}


//-------------------------------------------------------------  CLASS OVERRIDE METHODS

public override void Generate()
{
	// m_strFileName reaches the base class through the constructor; the writer collects every
	// AddResource call, so all of them must come before Close.
	ResourceWriter RW = new ResourceWriter(m_strFileName);
	
	// {0}, {1} and {2} are String.Format placeholders: the player name, the score and, in the next
	// string, the list position.
	RW.AddResource("IDS_GAMEOVER_NOTINLIST", "Congratulation, {0}!\nYou scored {1} points, but unfortunately you are not in the highest scores list.\nDo you want to see the list?");
	RW.AddResource("IDS_GAMEOVER_INLIST", "Congratulation, {0}!\nYou scored {1} points and you currently are in position #{2} of the highest scores list.\nDo you want to see the list?");
	RW.AddResource("IDS_GAME_NAME", "Shapes");
	RW.AddResource("IDS_OPENSAVE_SAVEGAME", "Save current game?");
	RW.AddResource("IDS_OPENSAVE_SAVETITLE", "Save Shapes file");
	RW.AddResource("IDS_OPENSAVE_OPENTITLE", "Open Shapes file");
	RW.AddResource("IDS_OPENSAVE_TEMPFNAME", "ShpFile1");
	RW.AddResource("IDS_OPENSAVE_FILTER", "Shapes files (*.shp)|*.shp");
	RW.AddResource("IDS_SCORE_TEXT", "Score:   ");
	RW.AddResource("IDS_DLGSCORE_SCORE", "Score: {0}");
	RW.AddResource("IDS_DLGSCORE_SHAPESLEFT", "Shape(s) left:  {0}");
	RW.AddResource("IDS_DLGSCORE_CLEARBODY", "Do you really want to delete selected scores?");
	RW.AddResource("IDS_DLGSCORE_CLEARTITLE", "Delete selected scores");
	RW.AddResource("IDS_GAME_SERIALIZATIONERROR", "The serialization process failed. Error:\n\n{0}");
	RW.AddResource("IDS_DLGPREFERENCES_LEVELCHANGED", "Level changed and required a new game. Do you want to continue?");
	// Starts with a tab character; {0} takes the allowed maximum.
	RW.AddResource("IDS_DLGPREFERENCES_INVALIDNBOFGAMES", "\tNumber of scores is bigger then the maximum number allowed ({0}). Please correct.");
	
	// Close writes the collected resources into the file.
	RW.Close();
}
//--------------------------------------------------------------------------- End CResourcer
	}
}
