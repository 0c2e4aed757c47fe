/*
 * Keeps one level's high score table in a fixed array sorted from highest score down, with empty
 * slots scored 0 after the filled ones. Each slot is stored as one string value under a per-level
 * registry key. Load replaces the array from the registry, AddScore and InsertScore place a new
 * score while keeping the order, and Save writes the filled slots back. DeleteScore compacts the
 * array, removes the level's key and saves again.
 */
using System;
using Microsoft.Win32;

namespace Shapes
{
    public class CScore
    {
        public struct ScoreItem
        {
		    public string strName;
            public int iScore;
            /// <summary>
            /// AddScore packs this from the local date and time; together with the score it
            /// identifies an entry, so InsertScore refuses an exact duplicate.
            /// </summary>
            public int iTimeStamp;
		    public bool bImported;


            public void Copy(ScoreItem si)
            {
                strName = si.strName;
                iScore = si.iScore;
                iTimeStamp = si.iTimeStamp;
                bImported = si.bImported;
            }
        };


		private int m_iLevel;
		private int m_iMaxScores;
		private ScoreItem[] m_asi;

        public CScore()
        {
            InitScoreItemArray();
        }

        public bool Load(int iLevel, int iMaxScores)
		{
			m_iLevel = iLevel;
			m_iMaxScores = iMaxScores;
			// Emptied first, so no slot keeps an entry of the level loaded before.
			InitScoreItemArray();

			string strRegKey = string.Format(@"Software\Tortavio Software\Shapes\Score\{0}", m_iLevel);

			RegistryKey rkScore = Registry.CurrentUser.OpenSubKey(strRegKey);
            if (null == rkScore)
			{
				return false;
			}

			// Each slot comes from the value named by its decimal index; an absent value leaves
			// the slot empty and the loop goes on.
			for(int i = 0; i < m_iMaxScores; i++)
			{
				string strRegVal = string.Format("{0}", i);

				string strScore = "";
				try 
				{
					strScore = (string)rkScore.GetValue(strRegVal);
				}
				catch
				{
					rkScore.Close();
					return false;
				}

				if (null != strScore)
				{
					// Record layout: 1 imported flag character, 10 timestamp characters, 8 score
					// characters, then the name; less than 19 characters cannot hold the fixed
					// part.
					if (19 > strScore.Length)
					{
						rkScore.Close();
						return false;
					}
					m_asi[i].bImported = (strScore.Substring(0, 1) != "0") ? true : false;
					// Convert.ToInt32 accepts the leading spaces Save pads with. Example: flag 0,
					// timestamp 12345, score 500 and name Player are saved as 0, then 12345
					// right-aligned in 10 characters, then 500 in 8, then Player, and these four
					// substrings read them back.
					m_asi[i].iTimeStamp = Convert.ToInt32(strScore.Substring(1, 10));
					m_asi[i].iScore = Convert.ToInt32(strScore.Substring(11, 8));
					m_asi[i].strName = strScore.Substring(19);
				}
			}
			rkScore.Close();

			return true;
		}
	
		public bool Save()
		{
			
			string strRegKey = string.Format(@"Software\Tortavio Software\Shapes\Score\{0}", m_iLevel);

			RegistryKey rkScore = Registry.CurrentUser.OpenSubKey(strRegKey, true);
            if (null == rkScore)
			{
				rkScore = Registry.CurrentUser.CreateSubKey(strRegKey);
				if (null == rkScore)
				{
					return false;
				}
			}
			// Stops at the first slot scored 0, since filled slots stay together at the front.
			for(int i = 0; i < m_iMaxScores && 0 < m_asi[i].iScore; i++)
			{
				ScoreItem si = m_asi[i];
				// A 1, then a 10 and an 8 width field, as Load expects; 10 digits hold every
				// timestamp AddScore packs.
				string strScore = string.Format("{0}{1,10}{2,8}{3}", 
												(true == si.bImported) ? 1 : 0, 
												si.iTimeStamp,
												si.iScore,
												si.strName);
				string strRegVal = string.Format("{0}", i);

				try 
				{
					rkScore.SetValue(strRegVal, strScore);
				}
				catch
				{
					rkScore.Close();
					return false;
				}
			}

			rkScore.Close();

			return true;
		}

		public bool Clear()
		{
			string strRegScoreKey = @"Software\Tortavio Software\Shapes\Score";
			string strRegLevelKey = string.Format("{0}", m_iLevel);

			RegistryKey rkScore = Registry.CurrentUser.OpenSubKey(strRegScoreKey, true);
			if (null == rkScore)
			{
				return false;
			}

			rkScore.DeleteSubKeyTree(strRegLevelKey);
			
            rkScore.Close();

			return true;
		}

		public void DeleteScore(int iIndex)
		{
			ScoreItem[] allScores;
			allScores = new ScoreItem[(int)COptions.MaxScore.MaxScoresAllowed];

			int i = 0;
			int j = 0;
			// Copies every slot except iIndex forward over all MaxScoresAllowed entries, leaving
			// the last slot a default item with score 0; deleting index 1 of 900, 600, 500 gives
			// 900, 500.
			for(; i < (int)COptions.MaxScore.MaxScoresAllowed; i++)
			{
				if (iIndex != i)
				{
					allScores[j] = m_asi[i];
					j++;
				}
			}

			// The level's key is removed and then rewritten from the compacted array, so no value
			// remains past the new last score.
			Clear();

			for(i = 0; i < (int)COptions.MaxScore.MaxScoresAllowed; i++)
			{
				m_asi[i] = allScores[i];
			}

			Save();
		}

		public int GetScoreIndex(int iScore)
		{
			// Returns the first slot the score beats or that is empty; with 900, 500, 0 a score of
			// 600 gives 1, and a score that fits nowhere gives m_iMaxScores.
			for(int iIndex = 0; iIndex < m_iMaxScores; iIndex++)
			{
				if (iScore > m_asi[iIndex].iScore || 0 == m_asi[iIndex].iScore)
				{
					return iIndex;
				}
			}

			return m_iMaxScores;
		}

		public bool AddScore(int iScore, string strName)
		{
			DateTime localTime = DateTime.Now;
			// Folds year since 2000, month, day, hour, minute and second into one integer by
			// repeated multiply and add.
			int iSec = ((((((localTime.Year - 2000) * 100 + localTime.Month) * 12 + localTime.Day) * 31 + localTime.Hour) * 24 + localTime.Minute) * 60 + localTime.Second);

			if (false == InsertScore(iScore, strName, iSec, false))
			{
				return false;
			}

			return true;
		}

		public bool InsertScore(int iScore, string strName, int iTimeStamp, bool bImported)
		{
			for(int i = 0; i < m_iMaxScores; i++)
			{
				if (iScore == m_asi[i].iScore && iTimeStamp == m_asi[i].iTimeStamp)
				{
					return false;
				}

				// Strictly greater, so an equal score goes after the existing ones, and a score of
				// 0 never fills an empty slot. Slots from i onward shift down one and the last
				// entry drops out: inserting 600 into 900, 500, 300 with three slots gives 900,
				// 600, 500.
				if (iScore > m_asi[i].iScore)
				{
					// bumpe previous scores down
					for(int j = m_iMaxScores - 1; j > i; j--)
					{
						m_asi[j] = m_asi[j - 1];
					}

					m_asi[i].iScore		  = iScore;
					m_asi[i].iTimeStamp = iTimeStamp;
					m_asi[i].bImported  = bImported;
					m_asi[i].strName	  = strName;

					return true;
				}
			}

			return false;
		}

		public ScoreItem GetScore(int iIndex)
		{
			return m_asi[iIndex];
		}
		
		public void SetScore(int iIndex, ScoreItem si)
		{
		   m_asi[iIndex] = si;
		}

		private void InitScoreItemArray()
		{
			// Always MaxScoresAllowed long, whatever m_iMaxScores is, which is the length
			// DeleteScore walks.
			m_asi = new ScoreItem[(int)COptions.MaxScore.MaxScoresAllowed];
			for(int i = 0; i < (int)COptions.MaxScore.MaxScoresAllowed; i++)
			{
				m_asi[i].iScore = 0;
				m_asi[i].iTimeStamp = 0;
				m_asi[i].bImported = false;
				m_asi[i].strName = "";
			}
		}
	}
}
