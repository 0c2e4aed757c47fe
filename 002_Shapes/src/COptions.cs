/*
 * Holds the game's user settings, starting each from a built-in default and overlaying whatever
 * values the current user's options registry key holds. The constructor allocates the shape colour
 * array and then calls Load, which calls Init before reading, so any value missing from the key
 * keeps its default. Writes are split across SaveGameSettings, SaveColors and SaveShapeType, each
 * touching only its own values and creating the key on first use. GetRows, GetColumns and
 * GetColors turn the current level into board size and colour count through a static per-level
 * table.
 */
using System.Drawing;
using Microsoft.Win32;

namespace Shapes
{
    public class COptions
    {
        /// <summary>
        /// Unknown is -1 so that Easy, Moderate and Hard take 0, 1 and 2, the indexes into
        /// mg_aLevelInfo.
        /// </summary>
        public enum Level { Unknown = -1, Easy, Moderate, Hard };
        public enum ShapeType { estCircle, estSquare, estStar, estTriangle, 
                                estX, estDiamond, estClepsydra, estHexagon };
        public enum MaxNameLength { MaxNameLen = 40 };
        /// <summary>
        /// MaxScoresSuggested is the default number of kept scores; MaxScoresAllowed is the length
        /// of the score arrays CScore allocates.
        /// </summary>
        public enum MaxScore { MaxScoresSuggested = 8, MaxScoresAllowed = 40 };

        // public members
        public static string strOptionsRegKey = @"Software\Tortavio Software\Shapes\Options";

        // private constants
		private static Color[] InitShapeColors = { Color.Green, Color.Black, Color.Red, Color.Blue, 
												   Color.Maroon, Color.Aqua, Color.Yellow, Color.White };

		// private data structures
		private struct LevelInfo
		{
			public int iRows;
			public int iColumns;
			public int iColors;

			public LevelInfo(int iRow, int iColumn, int iColor)
			{
				iRows = iRow;
				iColumns = iColumn;
				iColors = iColor;
			}
		};

	    /// <summary>
	    /// Indexed by level: Easy is a 5 by 5 board with 3 colours, Moderate 15 by 15 with 3, Hard
	    /// 15 by 15 with 5.
	    /// </summary>
	    private static LevelInfo[] mg_aLevelInfo = { new LevelInfo(5, 5, 3), new LevelInfo(15, 15, 3), new LevelInfo(15, 15, 5) };


		private Level m_eLevel;
		private bool m_bSound;
		private bool m_bDoubleTap;
		private ShapeType m_eShapeType;
		private Color m_colorBkgrnd;
		private Color[] m_colorShape;
		private string m_strPlayerName;
		private int m_iMaxScores;

        public COptions()
        {
			// Allocated before Load because Init and Load write every slot; InitShapeColors must
			// have at least MaxColors entries, since both index it by slot.
			m_colorShape = new Color[(int)CMatrix.eColors.MaxColors];

			Load();
        }

		public bool Load()
		{
			// Defaults go in first, so a missing key or missing value leaves them in place, and a
			// false return still leaves usable settings.
			Init();
						
			// read from registry
			RegistryKey rkOptions = Registry.CurrentUser.OpenSubKey(strOptionsRegKey);
            if (null == rkOptions)
			{
				return false;
			}
			
			try
			{
				// GetValue returns the given default when a value is absent. Stored DWORDs come
				// back boxed as int; a value of another kind makes a cast throw, and the catch
				// returns false with the fields read so far kept and the rest at their defaults.
				m_eLevel = (Level)((int)rkOptions.GetValue("Level", (int)Level.Moderate));
				// Only a stored 1 turns the option on, and any other number turns it off;
				// DoubleTap follows the same rule.
				m_bSound = ((int)rkOptions.GetValue("Sound", 1) == 1) ? true : false;
				m_bDoubleTap = ((int)rkOptions.GetValue("DoubleTap", 0) == 1) ? true : false;
                m_eShapeType = (ShapeType)rkOptions.GetValue("ShapeType", (int)ShapeType.estCircle);
				
                // The same default as Init's, for a key that holds other values but no colour.
                m_colorBkgrnd = Color.FromArgb((int)rkOptions.GetValue("ColorBkgrnd", Color.Cornsilk.ToArgb()));

                m_iMaxScores = (int)rkOptions.GetValue("MaxScores", (int)MaxScore.MaxScoresSuggested);
                m_strPlayerName = (string)rkOptions.GetValue("PName", "Player");
            	
                // Shape colours are ARGB integers under ColorShape0, ColorShape1 and so on, one
                // per slot, the same names SaveColors writes.
                for(int i = 0; i < (int)CMatrix.eColors.MaxColors; i++)
				{
					string strColorShape = "ColorShape" + i;
					m_colorShape[i] = Color.FromArgb((int)rkOptions.GetValue(strColorShape, InitShapeColors[i].ToArgb()));
				}
			}
			catch
			{
				rkOptions.Close();
				return false;
			}
			rkOptions.Close();

            // A level outside Easy to Hard is reported as false and replaced by the default, since
            // GetRows, GetColumns and GetColors index the level table with it.
            if (Level.Easy > m_eLevel || Level.Hard < m_eLevel)
            {
                m_eLevel = Level.Moderate;
                return false;
            }
            return true;
		}
		
		public bool SaveGameSettings()
		{
			// Opened writable; the key is created only when absent, and a null from CreateSubKey
			// is reported as false.
			RegistryKey rkOptions = Registry.CurrentUser.OpenSubKey(strOptionsRegKey, true);
			if (null == rkOptions)
			{
				rkOptions = Registry.CurrentUser.CreateSubKey(strOptionsRegKey);
				if (null == rkOptions)
				{
					return false;
				}
			}

			try
			{
				// Written as integers, the form Load casts back; colours and shape type are
				// written only by SaveColors and SaveShapeType.
				rkOptions.SetValue("Level", (int)m_eLevel);
				rkOptions.SetValue("Sound", m_bSound ? 1 : 0);
				rkOptions.SetValue("DoubleTap", m_bDoubleTap ? 1 : 0);
				rkOptions.SetValue("MaxScores", m_iMaxScores);
                rkOptions.SetValue("PName", m_strPlayerName);
			}
			catch
			{
				rkOptions.Close();
				return false;
			}	
			rkOptions.Close();
				
			return true;
		}

		public bool SaveColors()
		{
			RegistryKey rkOptions = Registry.CurrentUser.OpenSubKey(strOptionsRegKey, true);
			if (null == rkOptions)
			{
				rkOptions = Registry.CurrentUser.CreateSubKey(strOptionsRegKey);
				if (null == rkOptions)
				{
					return false;
				}
			}

			try
			{
				rkOptions.SetValue("ColorBkgrnd", m_colorBkgrnd.ToArgb());

				for(int i = 0; i < (int)CMatrix.eColors.MaxColors; i++)
				{
					string strColorShape = "ColorShape" + i;
					rkOptions.SetValue(strColorShape, m_colorShape[i].ToArgb());
				}
			}
			catch
			{
				rkOptions.Close();
				return false;
			}	
			rkOptions.Close();
				
			return true;
		}

		public bool SaveShapeType()
		{
			RegistryKey rkOptions = Registry.CurrentUser.OpenSubKey(strOptionsRegKey, true);
			if (null == rkOptions)
			{
				rkOptions = Registry.CurrentUser.CreateSubKey(strOptionsRegKey);
				if (null == rkOptions)
				{
					return false;
				}
			}

			try
			{
				rkOptions.SetValue("ShapeType", (int)m_eShapeType);
			}
			catch
			{
				rkOptions.Close();
				return false;
			}	
			rkOptions.Close();
				
			return true;
		}

		public int GetRows()
		{
			// The level must be Easy, Moderate or Hard. Load enforces this but SetLevel does not,
			// so callers of SetLevel must pass one of the three.
			return mg_aLevelInfo[(int)m_eLevel].iRows;
		}

		public int GetColumns()
		{
			return mg_aLevelInfo[(int)m_eLevel].iColumns;
		}

		public int GetColors()
		{
			return mg_aLevelInfo[(int)m_eLevel].iColors;
		}

		public Level GetLevel()
		{
			return m_eLevel;
		}

		public bool GetSound()
		{
			return m_bSound;
		}
		
		public bool GetDoubleTap()
		{
			return m_bDoubleTap;
		}

		public ShapeType GetShapeType()
		{
			return m_eShapeType;
		}

		public Color GetBkgrndColor()
		{
			return m_colorBkgrnd;
		}

		public Color GetShapeColor(int iColor)
		{
			// iColor must be below MaxColors, the array's length.
			return m_colorShape[iColor];
		}

		public string GetPlayerName()
		{
			return m_strPlayerName;
		}

		public int GetMaxScores()
		{
			return m_iMaxScores;
		}


		public void SetLevel(Level level)
		{
			m_eLevel = level;
		}

		public void SetSound(bool bSound)
		{
			m_bSound = bSound;
		}
		
		public void SetDoubleTap(bool bDoubleTap)
		{
			m_bDoubleTap = bDoubleTap;
		}
		
		public void SetShapeType(ShapeType eShapeType)
		{
			m_eShapeType = eShapeType;
		}

		public void SetBkgrndColor(Color color)
		{
			m_colorBkgrnd = color;
		}

		public void SetShapeColor(int iColIndex, Color color)
		{
			m_colorShape[iColIndex] = color;
		}

		public void SetPlayerName(string strPName)
		{
			m_strPlayerName = strPName;
		}

		public void SetMaxScores(int iMaxScores)
		{
			m_iMaxScores = iMaxScores;
		}


		private void Init()
		{
			// These must match the defaults Load passes to GetValue, so a missing key and a
			// missing value give the same settings.
			m_eLevel = Level.Moderate; 
			m_bSound = true;
			m_bDoubleTap = false;
			m_eShapeType = ShapeType.estCircle;

			m_colorBkgrnd = Color.Cornsilk;
			m_iMaxScores = (int)MaxScore.MaxScoresSuggested;
			m_strPlayerName = "Player";

            for (int i = 0; i < (int)CMatrix.eColors.MaxColors; i++)
			{
				m_colorShape[i] = InitShapeColors[i];
			}
		}
	}
}
