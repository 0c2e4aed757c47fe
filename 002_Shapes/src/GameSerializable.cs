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
			m_pRedoUndo = new CRedoUndo();
		}

		public void Serialize( string strFileName ) {
			try
			{
				FileStream s = new FileStream( strFileName, FileMode.Create);
				BinaryFormatter f = new BinaryFormatter();
				f.Serialize(s, this);
				s.Close();
			}
			catch( SerializationException e )
			{
				string strMessageFormat = MainForm.m_resourcer.GetString("IDS_GAME_SERIALIZATIONERROR");
				string strMessage = string.Format( strMessageFormat, (string) e.Message );
				MessageBox.Show( strMessage );
			}
		}
	
		public static CGameSerializable DeSerialize( string strFileName ) {
			CGameSerializable pSRet = null;

			try
			{
				FileStream s = new FileStream( strFileName, FileMode.Open);
				BinaryFormatter f = new BinaryFormatter();
				pSRet = (CGameSerializable) f.Deserialize(s);
				s.Close();
			}
			catch( SerializationException e )
			{
				string strMessageFormat = MainForm.m_resourcer.GetString("IDS_GAME_SERIALIZATIONERROR");
				string strMessage = string.Format( strMessageFormat, (string) e.Message );
				MessageBox.Show( strMessage );
			}

			return pSRet;
		}
	}

}
