/*
 * Saves and restores a game's state: its matrix, undo/redo history, player name, level and shape
 * type. Saving writes the whole object graph with BinaryFormatter. Loading reads the graph through
 * a nested binder that admits a fixed set of types and defers every other name to the undo list's
 * binder. A serialization failure on save or load shows a localized message; on load, the result
 * is then null. A separate event-args class carries the starting score of a new game.
 */
using System;

using System.Windows.Forms;
using System.IO;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;




using Common;


namespace Shapes
{
	public class OnNewGameEventArgs : EventArgs
	{
		public int m_iStartScore;
		
		public OnNewGameEventArgs( int iScore ) {
			m_iStartScore = iScore;
		}
	}


	[Serializable()]
	public class CGameSerializable
	{
		public CMatrix m_pMatrix;	
		public CRedoUndo m_pRedoUndo;
		public string m_strPName;
		public COptions.Level m_level;
		public COptions.ShapeType m_shapeType;

		public CGameSerializable()
		{
			m_pMatrix = null;	
			// The matrix starts unset, while an empty undo/redo history exists from construction
			// on.
			m_pRedoUndo = new CRedoUndo();
		}

		public void Serialize( string strFileName ) {
			try
			{
				// FileMode.Create replaces any existing file, and the using block closes the
				// stream even when writing throws.
				using (FileStream s = new FileStream( strFileName, FileMode.Create))
				{
					BinaryFormatter f = new BinaryFormatter();
					f.Serialize(s, this);
				}
			}
			catch( SerializationException e )
			{
				// Only serialization failures are caught here; file errors such as an unwritable
				// path propagate to the caller.
				string strMessageFormat = MainForm.m_resourcer.GetString("IDS_GAME_SERIALIZATIONERROR");
				string strMessage = string.Format( strMessageFormat, (string) e.Message );
				MessageBox.Show( strMessage );
			}
		}
	
		public static CGameSerializable DeSerialize( string strFileName ) {
			// Stays null when reading fails with a SerializationException, so callers must check
			// for null.
			CGameSerializable pSRet = null;

			try
			{
				using (FileStream s = new FileStream( strFileName, FileMode.Open))
				{
					BinaryFormatter f = new BinaryFormatter();
					// The binder accepts only the types a saved game consists of.
					f.Binder = new CGameBinder();
					pSRet = (CGameSerializable) f.Deserialize(s);
				}
			}
			catch( SerializationException e )
			{
				string strMessageFormat = MainForm.m_resourcer.GetString("IDS_GAME_SERIALIZATIONERROR");
				string strMessage = string.Format( strMessageFormat, (string) e.Message );
				MessageBox.Show( strMessage );
			}

			return pSRet;
		}

		// only the types a saved game consists of may be read back
		private sealed class CGameBinder : SerializationBinder
		{
			private static readonly Type[] m_aTypes = { typeof(CGameSerializable), typeof(CMatrix), typeof(int[]),
				typeof(COptions.Level), typeof(COptions.ShapeType) };

			public override Type BindToType(string assemblyName, string typeName)
			{
				foreach (Type type in m_aTypes)
				{
					// Only the full type name is compared; the assembly name matters only to the
					// fallback binder.
					if (typeName == type.FullName)
					{
						return type;
					}
				}
				// The undo list's types are the ones its own binder admits; it refuses any other.
				return new CUndoRedoBinder().BindToType(assemblyName, typeName);
			}
		}
	}

}
