using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace Shapes
{
	/// <summary>
	/// Score table dialog with one tab per level. A positive iScore shows that score and
	/// iShapesLeft below the list, while zero leaves both labels empty.
	/// </summary>
	public class CFormScores : System.Windows.Forms.Form
	{
		// Windows controls.
		private System.Windows.Forms.ListView m_lstViewScores;
		private System.Windows.Forms.ColumnHeader m_chIndex;
		private System.Windows.Forms.ColumnHeader m_chName;
		private System.Windows.Forms.ColumnHeader m_chScore;
		private System.Windows.Forms.TabControl m_tabCtrlLevel;
		private System.Windows.Forms.TabPage m_tabPageEasy;
		private System.Windows.Forms.TabPage m_tabPageModerate;
		private System.Windows.Forms.TabPage m_tabPageHard;
		private System.Windows.Forms.Button m_btnUnselAll;
		private System.Windows.Forms.Button m_btnDelete;
		private System.Windows.Forms.Button m_btnRefresh;
		private System.Windows.Forms.Button m_btnClose;
		private System.Windows.Forms.Button m_btnSelAll;
		private System.Windows.Forms.Label m_labelScore;
		private System.Windows.Forms.Label m_labelShapesLeft;

		// Private data members.
		private CScore m_Score;
		/// <summary>
		/// Level from the stored options. It only picks the tab shown first.
		/// </summary>
		private COptions.Level m_levelScore;
		/// <summary>
		/// Level whose scores were last loaded into m_Score and shown in the list.
		/// </summary>
		private COptions.Level m_levelSelected;
		private int m_iMaxScores;
		private int m_iScore;
		private int m_iShapesLeft;

		// Required designer variable.
		private System.ComponentModel.Container components = null;


		/// <summary>
		/// Standard constructor.
		/// </summary>
		public CFormScores( int iScore, int iShapesLeft )
		{
			// Windows generated routine.
			InitializeComponent();
			
			// Initializations.
			m_Score = new CScore();
			// Unknown until OnCreateControl loads the options.
			m_levelScore = COptions.Level.Unknown;
			m_levelSelected = COptions.Level.Unknown;
			// Stays 8 only until LoadDefaultOptions replaces it with the stored count.
			m_iMaxScores = 8;

			// Score.
			m_iScore = iScore;
			m_iShapesLeft = iShapesLeft;
		}


		/// <summary>
		/// OnCreateControl.
		/// </summary>
		protected override void OnCreateControl()
		{
			// Call the base.
			base.OnCreateControl();

			// Load the game settings.
			LoadDefaultOptions();

			// Set the focus to the window.
			m_lstViewScores.Focus();

			// Initialize the tab level.
			SetupTabLevel();

			// Initialize the static text.
			SetStaticText();

			// Initialize the list view.
			RefreshListView();

			// Enable the list controls.
			EnableListControls();
		}


		/// <summary>
		/// Selection changed handler for the list control.
		/// </summary>
		private void OnListSelectionChanged( object sender, System.EventArgs e )
		{
			// Enable the list controls.
			EnableListControls();
		}


		/// <summary>
		/// Selection changed handler for the level tab.
		/// </summary>
		private void OnTabSelectionChanged( object sender, System.EventArgs e )
		{
			// Get the selected tab.
			switch ( m_tabCtrlLevel.SelectedIndex )
			{
				// Tab indexes follow the order the pages are added: Easy, Moderate, Hard. Any
				// other index keeps the previous level.
				case 0:
					m_levelSelected = COptions.Level.Easy;
					break;

				case 1:
					m_levelSelected = COptions.Level.Moderate;
					break;

				case 2:
					m_levelSelected = COptions.Level.Hard;
					break;
			}

			// Refresh the list view.
			RefreshListView();

			// Enable the list controls.
			EnableListControls();
		}
		

		/// <summary>
		/// Click handler for the Select All button.
		/// </summary>
		private void m_btnSelAll_Click( object sender, System.EventArgs e )
		{
			// Select all the items.
			for ( int i = 0; i < m_lstViewScores.Items.Count; i++ )
			{
				// Each selection raises SelectedIndexChanged, so button states update per item.
				// The call below the loop still runs when the list is empty.
				m_lstViewScores.Items[i].Selected = true;
			}

			// Refresh the list control.
			this.Update();
			m_lstViewScores.Focus();

			// Enable the list controls.
			EnableListControls();
		}


		/// <summary>
		/// Click handler for the Unselect all button.
		/// </summary>
		private void m_btnUnselAll_Click( object sender, System.EventArgs e )
		{
			// Unselect all the items.
			for ( int i = 0; i < m_lstViewScores.Items.Count; i++ )
			{
				m_lstViewScores.Items[i].Selected = false;
			}

			// Refresh the list control.
			this.Update();
			
			// Enable the list controls.
			EnableListControls();
		}

		
		/// <summary>
		/// Click handler of the Delete button.
		/// </summary>
		private void m_btnDelete_Click( object sender, System.EventArgs e )
		{
			string strOriginal = MainForm.m_resourcer.GetString( "IDS_DLGSCORE_CLEARBODY" );
			string strTitle = MainForm.m_resourcer.GetString( "IDS_DLGSCORE_CLEARTITLE" );
			if ( DialogResult.Yes == MessageBox.Show( strOriginal, strTitle, MessageBoxButtons.YesNo, MessageBoxIcon.Question ) )
			{
				// Delete all the selected items.
				for ( int i = m_lstViewScores.SelectedItems.Count - 1; i >= 0; i-- )
				{
					// Delete index.
					ListViewItem item = m_lstViewScores.SelectedItems[i];
					// Index must be read before Remove detaches the item. The loop runs from the
					// last selected item down, so removing a higher row never shifts a lower index
					// still to be deleted. With indexes 1 and 4 selected, 4 goes first and 1 keeps
					// its place.
					int iIndex = item.Index;

					// Remove from list view.
					m_lstViewScores.Items.Remove( item );

					// Remove from score data base.
					m_Score.DeleteScore( iIndex );
				}

				// Refresh the list view.
				RefreshListView();

				// Enable the list controls.
				EnableListControls();
			}

			// Refresh the control.
			this.Update();
		}


		/// <summary>
		/// Click handler of the refresh button.
		/// </summary>
		private void m_btnRefresh_Click( object sender, System.EventArgs e )
		{
		}


		/// <summary>
		/// Load the game settings.
		/// </summary>
		private void LoadDefaultOptions()
		{
			// Load the "defaults".
			COptions options = new COptions();
			options.Load();

			// Retrieve the options.
			m_levelScore = options.GetLevel();
			// Caps both the rows loaded and the rows shown per level.
			m_iMaxScores = options.GetMaxScores();
		}


		/// <summary>
		/// Sets up the tab level control.
		/// </summary>
		private void SetupTabLevel()
		{
			// Get the current level.
			m_levelSelected = m_levelScore;

			// Initialize the tab control.
			switch ( m_levelSelected )
			{
				// Setting SelectedIndex raises OnTabSelectionChanged only if it differs from the
				// current index. For Easy it stays 0 and no event fires, so OnCreateControl
				// refreshes the list itself afterwards.
				case COptions.Level.Easy:
					m_tabCtrlLevel.SelectedIndex = 0;
					break;

				case COptions.Level.Moderate:
					m_tabCtrlLevel.SelectedIndex = 1;
					break;

				case COptions.Level.Hard:
					m_tabCtrlLevel.SelectedIndex = 2;
					break;
			}
		}


		/// <summary>
		/// Sets up the static text.
		/// </summary>
		private void SetStaticText()
		{
			// Check if the score must be displayed
			if ( m_iScore > 0 )
			{
				// Show the score label.
				string strOriginal = MainForm.m_resourcer.GetString( "IDS_DLGSCORE_SCORE" );
				// The resource string needs a {0} placeholder for the value.
				string strScore = String.Format( strOriginal, m_iScore );
				m_labelScore.Text = strScore;

				// Show the shapes left label.
				strOriginal = MainForm.m_resourcer.GetString( "IDS_DLGSCORE_SHAPESLEFT" );
				strScore = String.Format( strOriginal, m_iShapesLeft );
				m_labelShapesLeft.Text = strScore;
			}
		}


		/// <summary>
		/// Get the rows and fill the list view.
		/// </summary>
		private void RefreshListView()
		{
			// Remove all items.
			m_lstViewScores.Items.Clear();

			// Load the score.
			m_Score.Load( ( int )m_levelSelected, m_iMaxScores );

			// Fill the list view.
			for ( int i = 0; i < m_iMaxScores; i++ )
			{
				// The first zero score marks the end of the stored entries and stops the fill.
				// With a maximum of 8 and three scores stored, rows "1." to "3." appear.
				CScore.ScoreItem item = m_Score.GetScore( i );

				// Check if any scores were retrieved.
				if ( 0 == item.iScore )
					return;

				// Add to list.
				ListViewItem listItem = new ListViewItem( ( i + 1 ).ToString() + "." );
				listItem.SubItems.Add( item.strName );
				listItem.SubItems.Add( item.iScore.ToString() );
				m_lstViewScores.Items.Add( listItem );
			}
		}


		/// <summary>
		/// Enable the list controls.
		/// </summary>
		private void EnableListControls()
		{
			// Total items in list.
			int iTotalItems = m_lstViewScores.Items.Count;

			// At least one selected ?
			int iSelItems = m_lstViewScores.SelectedItems.Count;
			// Select All is off when every row is selected or the list is empty. Unselect All and
			// Delete need at least one selected row.
			if ( iSelItems > 0 )
			{
				// Check "Select All".
				if ( iSelItems == iTotalItems )
					m_btnSelAll.Enabled = false;
				else
					m_btnSelAll.Enabled = true;

				// Check "Unselect All".
				m_btnUnselAll.Enabled = true;

				// Check Delete.
				m_btnDelete.Enabled = true;
			}
			else
			{
				// Check "Select All".
				if ( iTotalItems > 0 )
					m_btnSelAll.Enabled = true;
				else
					m_btnSelAll.Enabled = false;

				// Check "Unselect All".
				m_btnUnselAll.Enabled = false;

				// Check Delete.
				m_btnDelete.Enabled = false;
			}
		}


		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if( components != null )
					components.Dispose();
			}
			base.Dispose( disposing );
		}
		

		#region Windows Form Designer generated code
		private void InitializeComponent()
		{
			m_tabCtrlLevel = new System.Windows.Forms.TabControl();
			m_tabPageEasy = new System.Windows.Forms.TabPage();
			m_tabPageModerate = new System.Windows.Forms.TabPage();
			m_tabPageHard = new System.Windows.Forms.TabPage();
			m_btnUnselAll = new System.Windows.Forms.Button();
			m_btnDelete = new System.Windows.Forms.Button();
			m_btnRefresh = new System.Windows.Forms.Button();
			m_btnClose = new System.Windows.Forms.Button();
			m_lstViewScores = new System.Windows.Forms.ListView();
			m_chIndex = new System.Windows.Forms.ColumnHeader();
			m_chName = new System.Windows.Forms.ColumnHeader();
			m_chScore = new System.Windows.Forms.ColumnHeader();
			m_labelScore = new System.Windows.Forms.Label();
			m_labelShapesLeft = new System.Windows.Forms.Label();
			m_btnSelAll = new System.Windows.Forms.Button();
			m_tabCtrlLevel.SuspendLayout();
			this.SuspendLayout();
			// 
			// m_tabCtrlLevel
			// 
			m_tabCtrlLevel.Controls.Add( m_tabPageEasy );
			m_tabCtrlLevel.Controls.Add( m_tabPageModerate );
			m_tabCtrlLevel.Controls.Add( m_tabPageHard );
			m_tabCtrlLevel.Location = new System.Drawing.Point( 16, 13 );
			m_tabCtrlLevel.Name = "m_tabCtrlLevel";
			m_tabCtrlLevel.SelectedIndex = 0;
			m_tabCtrlLevel.Size = new System.Drawing.Size( 144, 100 );
			m_tabCtrlLevel.TabIndex = 13;
			m_tabCtrlLevel.SelectedIndexChanged += new System.EventHandler( OnTabSelectionChanged );
			// 
			// m_tabPageEasy
			// 
			m_tabPageEasy.Location = new System.Drawing.Point( 4, 22 );
			m_tabPageEasy.Name = "m_tabPageEasy";
			m_tabPageEasy.Size = new System.Drawing.Size( 136, 74 );
			m_tabPageEasy.TabIndex = 0;
			m_tabPageEasy.Text = "Easy";
			// 
			// m_tabPageModerate
			// 
			m_tabPageModerate.Location = new System.Drawing.Point( 4, 22 );
			m_tabPageModerate.Name = "m_tabPageModerate";
			m_tabPageModerate.Size = new System.Drawing.Size( 136, 74 );
			m_tabPageModerate.TabIndex = 1;
			m_tabPageModerate.Text = "Moderate";
			// 
			// m_tabPageHard
			// 
			m_tabPageHard.Location = new System.Drawing.Point( 4, 22 );
			m_tabPageHard.Name = "m_tabPageHard";
			m_tabPageHard.Size = new System.Drawing.Size( 136, 74 );
			m_tabPageHard.TabIndex = 2;
			m_tabPageHard.Text = "Hard";
			// 
			// m_btnUnselAll
			// 
			m_btnUnselAll.Location = new System.Drawing.Point( 96, 236 );
			m_btnUnselAll.Name = "m_btnUnselAll";
			m_btnUnselAll.TabIndex = 12;
			m_btnUnselAll.Text = "Unselect All";
			m_btnUnselAll.Click += new System.EventHandler( m_btnUnselAll_Click );
			// 
			// m_btnDelete
			// 
			m_btnDelete.Location = new System.Drawing.Point( 214, 236 );
			m_btnDelete.Name = "m_btnDelete";
			m_btnDelete.TabIndex = 11;
			m_btnDelete.Text = "Delete";
			m_btnDelete.Click += new System.EventHandler( m_btnDelete_Click );
			// 
			// m_btnRefresh
			// 
			m_btnRefresh.Location = new System.Drawing.Point( 214, 8 );
			m_btnRefresh.Name = "m_btnRefresh";
			m_btnRefresh.TabIndex = 10;
			m_btnRefresh.Text = "Refresh";
			m_btnRefresh.Visible = false;
			m_btnRefresh.Click += new System.EventHandler( m_btnRefresh_Click );
			// 
			// m_btnClose
			// 
			m_btnClose.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			m_btnClose.Location = new System.Drawing.Point( 214, 290 );
			m_btnClose.Name = "m_btnClose";
			m_btnClose.TabIndex = 9;
			m_btnClose.Text = "Close";
			// 
			// m_lstViewScores
			// 
			m_lstViewScores.Columns.AddRange( new System.Windows.Forms.ColumnHeader[] {
				m_chIndex,
				m_chName,
				m_chScore} );
			m_lstViewScores.FullRowSelect = true;
			m_lstViewScores.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.None;
			m_lstViewScores.HideSelection = false;
			m_lstViewScores.Location = new System.Drawing.Point( 16, 32 );
			m_lstViewScores.Name = "m_lstViewScores";
			m_lstViewScores.Size = new System.Drawing.Size( 272, 200 );
			m_lstViewScores.TabIndex = 8;
			m_lstViewScores.View = System.Windows.Forms.View.Details;
			m_lstViewScores.SelectedIndexChanged += new System.EventHandler( OnListSelectionChanged );
			// 
			// m_chIndex
			// 
			m_chIndex.Text = "#";
			m_chIndex.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
			m_chIndex.Width = 30;
			// 
			// m_chName
			// 
			m_chName.Text = "Player Name";
			m_chName.Width = 176;
			// 
			// m_chScore
			// 
			m_chScore.Text = "Score";
			m_chScore.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
			m_chScore.Width = 45;
			// 
			// m_labelScore
			// 
			m_labelScore.Font = new System.Drawing.Font( "Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ( ( System.Byte )( 0 ) ) );
			m_labelScore.ForeColor = System.Drawing.SystemColors.Desktop;
			m_labelScore.Location = new System.Drawing.Point( 16, 264 );
			m_labelScore.Name = "m_labelScore";
			m_labelScore.TabIndex = 1;
			m_labelScore.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// m_labelShapesLeft
			// 
			m_labelShapesLeft.Font = new System.Drawing.Font( "Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ( ( System.Byte )( 0 ) ) );
			m_labelShapesLeft.ForeColor = System.Drawing.SystemColors.Desktop;
			m_labelShapesLeft.Location = new System.Drawing.Point( 136, 264 );
			m_labelShapesLeft.Name = "m_labelShapesLeft";
			m_labelShapesLeft.Size = new System.Drawing.Size( 152, 23 );
			m_labelShapesLeft.TabIndex = 0;
			m_labelShapesLeft.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// m_btnSelAll
			// 
			m_btnSelAll.Location = new System.Drawing.Point( 16, 236 );
			m_btnSelAll.Name = "m_btnSelAll";
			m_btnSelAll.TabIndex = 14;
			m_btnSelAll.Text = "Select All";
			m_btnSelAll.Click += new System.EventHandler( m_btnSelAll_Click );
			// 
			// CFormScores
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size( 5, 13 );
			this.ClientSize = new System.Drawing.Size( 302, 319 );
			this.Controls.Add( m_btnSelAll );
			this.Controls.Add( m_labelShapesLeft );
			this.Controls.Add( m_labelScore );
			this.Controls.Add( m_lstViewScores );
			this.Controls.Add( m_btnClose );
			this.Controls.Add( m_btnRefresh );
			this.Controls.Add( m_btnDelete );
			this.Controls.Add( m_btnUnselAll );
			this.Controls.Add( m_tabCtrlLevel );
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "CFormScores";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Scores";
			m_tabCtrlLevel.ResumeLayout( false );
			this.ResumeLayout( false );

		}
		#endregion
	}
}
