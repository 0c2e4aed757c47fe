namespace Common
{
    using System.Windows.Forms;

	/// <summary>
	/// Summary description for OpenSaveShapeFiles.
	/// </summary>
	public class COpenSaveShapeFiles
	{
		#region Data Members
		private string m_strFileExtension;
		private string m_strFileSelected;
		#endregion Data Members

		#region Constructor and Initializations
		/// <summary>
		/// COpenSaveShapeFiles constructor.
		/// <param name="strFileExtension">File extension to use in Open and Save dialogs.</param>
		/// </summary>
		public COpenSaveShapeFiles(string strFileExtension)
		{
			m_strFileExtension = strFileExtension;
		}
		#endregion Constructor and Initializations

		#region Operations
		/// <summary>
		/// This method opens a dialog for user to pick file to open 
		/// </summary>
		/// <returns>true if successfull; false if unsuccessfull.</returns>
		public bool ReadFile(bool bGameActive, IGameBase game, CAbstractResourcer resourcer)
		{
			// Cleared first, so a declined save or a cancelled dialog leaves GetSelectedFile
			// returning an empty name instead of an earlier choice.
			m_strFileSelected = "";
			if ( bGameActive )		// Ask if user wants to save game before opening/reading new file
			{
				string strAppName = resourcer.GetString("IDS_GAME_NAME");
				string strMsg = resourcer.GetString("IDS_OPENSAVE_SAVEGAME");
				if ( DialogResult.Yes == MessageBox.Show(strMsg, strAppName,
                    MessageBoxButtons.YesNo, MessageBoxIcon.Question) )
				{
					// Save file if user chooses to save game; else, just continue
					if ( !WriteFile("ShpFile1.shp", resourcer) )
						return false;
					// With a non-empty name WriteFile shows no dialog and just stores that name,
					// so the game is saved to it. The open dialog below then replaces
					// m_strFileSelected.
					game.Save(m_strFileSelected);
				}
			}
			using (OpenFileDialog dlgFile = new OpenFileDialog())
			{
				dlgFile.Filter = resourcer.GetString("IDS_OPENSAVE_FILTER");
				dlgFile.Title = resourcer.GetString("IDS_OPENSAVE_OPENTITLE");
				dlgFile.FileName = resourcer.GetString("IDS_OPENSAVE_TEMPFNAME");
				// Only an existing file can be picked for reading.
				dlgFile.CheckFileExists = true;
				dlgFile.InitialDirectory = @"C:\";
				dlgFile.DefaultExt = m_strFileExtension;
				if ( DialogResult.OK == dlgFile.ShowDialog() )
				{
					m_strFileSelected = dlgFile.FileName;
				}
				else
				{
					// On cancel m_strFileSelected stays empty and the caller gets false.
					return false;
				}
			}
			return true;
		}

		/// <summary>
		/// This method writes a file 
		/// </summary>
		/// <param name="strFName">This can be empty; in which case a dialog opens asking user to pick a file.</param>
		/// <returns>true if successfull; false if unsuccessfull. If strName is set not empty, then it always returns true.</returns>
		public bool WriteFile(string strFName, CAbstractResourcer resourcer)
		{
			m_strFileSelected = "";
			// strFName must not be null, because reading Length on null throws. Any non-empty name
			// skips the dialog and always returns true.
			if ( 0 == strFName.Length )
			{ 
				// Show dialog asking file name only if strFName is empty!
				using (SaveFileDialog dlgFile = new SaveFileDialog())
				{
					dlgFile.Filter = resourcer.GetString("IDS_OPENSAVE_FILTER");
					dlgFile.Title = resourcer.GetString("IDS_OPENSAVE_SAVETITLE");
					dlgFile.FileName = resourcer.GetString("IDS_OPENSAVE_TEMPFNAME");
					// Saving may name a file that does not exist yet.
					dlgFile.CheckFileExists = false;
					dlgFile.InitialDirectory = @"C:\";
					dlgFile.DefaultExt = m_strFileExtension;
					if ( DialogResult.OK == dlgFile.ShowDialog() )
					{
						m_strFileSelected = dlgFile.FileName;
					}
					else
					{
						return false;
					}
				}
			}
			else
			{
				// Use specific file name passed in strFName
                m_strFileSelected = strFName;		// For work file from exit from application
			}
			return true;
		}

		/// <summary>
		/// This method returns the file selected from either Open or Save methods.
		/// </summary>
		/// <returns>A file name as a string</returns>
		public string GetSelectedFile()
		{
			return m_strFileSelected;
		}
		#endregion Operations
	}
}
