/*
 * Shows the stored game options for editing, checks what the user enters, and writes the options
 * back when OK is accepted. The constructor fills the controls from a loaded COptions. The OK
 * handler compares the chosen level and player name against a new COptions instance. It asks for
 * confirmation when the level differs and rejects a score outside 1 to 40. It then saves every
 * setting at once and records two change flags that callers read through IsLevelChanged and
 * IsPlayerNameChanged. A rejected or declined click sets DialogResult to None, so the form stays
 * open.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;


namespace Shapes
{
	public class CFormPreferences : System.Windows.Forms.Form
	{		
		// Windows controls.
		private System.Windows.Forms.GroupBox m_grpPName;
		private System.Windows.Forms.TextBox m_txtPName;
		private System.Windows.Forms.GroupBox m_grpLevel;
		private System.Windows.Forms.RadioButton m_radioEasy;
		private System.Windows.Forms.RadioButton m_radioModerate;
		private System.Windows.Forms.RadioButton m_radioHard; 
		private System.Windows.Forms.GroupBox m_grpOptions;
		private System.Windows.Forms.CheckBox m_checkSound;
		private System.Windows.Forms.CheckBox m_checkTap;
		private System.Windows.Forms.GroupBox m_grpScore;
		private System.Windows.Forms.Label m_lblScore;
		private System.Windows.Forms.TextBox m_txtScore;
		private System.Windows.Forms.Button m_btnOk;
		private System.Windows.Forms.Button m_btnCancel;

		// Private data members.
		private bool m_bLevelChanged;
		/// <summary>
		/// Callers read these after the dialog closes. The level flag is cleared at the start of
		/// every OK click, but the name flag is cleared only once the score check has passed.
		/// </summary>
		private bool m_bPlayerNameChanged;
		
		// Required designer variable.
		private System.ComponentModel.Container components = null;


		/// <summary>
		/// Standard constructor.
		/// </summary>
		public CFormPreferences()
		{
			// Windows generated routine.
			InitializeComponent();

			// Initialization.
			m_bLevelChanged = false;
			m_bPlayerNameChanged = false;
			// Init has to follow InitializeComponent because it sets checked states and text on
			// controls that are created there.
			Init();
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
		

		/// <summary>
		/// Click handler for the OK button.
		/// </summary>
		private void m_btnOk_Click( object sender, System.EventArgs e )
		{
			// Get the selected level.
			COptions options = new COptions();
			// Moderate stays if no radio button is checked.
			COptions.Level level = COptions.Level.Moderate;
			if( m_radioEasy.Checked )
				level = COptions.Level.Easy;
			else if( m_radioModerate.Checked )
				level = COptions.Level.Moderate;
			else if( m_radioHard.Checked )
				level = COptions.Level.Hard;

			// Level changed ?
			m_bLevelChanged = false;
			// Picking the same level as the stored one skips the prompt, so the flag stays false.
			if( level != options.GetLevel() )
			{
				string strOriginal = MainForm.m_resourcer.GetString( "IDS_DLGPREFERENCES_LEVELCHANGED" );
				string strTitle = MainForm.m_resourcer.GetString( "IDS_GAME_NAME" );
				
				// Answering No keeps the dialog open and returns before anything is saved.
				if( DialogResult.No == MessageBox.Show( this, strOriginal, strTitle, MessageBoxButtons.YesNo, MessageBoxIcon.Question ) )
				{
					this.DialogResult = DialogResult.None;
					return;
				}
				m_bLevelChanged = true;
			}
			
			int iScore;
			// The text box holds at most two characters, so values from -9 to 0 and from 41 to 99
			// are the ones these bounds reject.
			if( !int.TryParse( m_txtScore.Text, out iScore ) || iScore < 1 || iScore > 40 )
			{
				// Display error box and cancel the click event.
				string strOriginal = MainForm.m_resourcer.GetString( "IDS_DLGPREFERENCES_INVALIDNBOFGAMES" );
				string strTitle = MainForm.m_resourcer.GetString( "IDS_GAME_NAME" );
				string strError = string.Format( strOriginal, (int)COptions.MaxScore.MaxScoresAllowed );
				MessageBox.Show( this, strError, strTitle, MessageBoxButtons.OK, MessageBoxIcon.Information );

				// Focus returns to the score box so the user can correct the value straight away.
				m_txtScore.Focus();
				this.DialogResult = DialogResult.None;
				return;
			}

			// Set player name changed flag.
			m_bPlayerNameChanged = false;
			// This is an exact, case-sensitive comparison, so even adding a trailing space counts
			// as a name change.
			if( m_txtPName.Text != options.GetPlayerName() )
				m_bPlayerNameChanged = true;

			// Save options.
			options.SetLevel( level );
			// Nothing is set until the level prompt and the score check have both passed, so a
			// rejected click leaves the saved settings as they were.
			options.SetSound( m_checkSound.Checked );
			options.SetDoubleTap( m_checkTap.Checked );
			options.SetPlayerName( m_txtPName.Text );
			options.SetMaxScores( iScore );
			options.SaveGameSettings();
			// Only a click that passed every check closes the dialog; the button has no
			// DialogResult of its own.
			this.DialogResult = DialogResult.OK;
		}


		/// <summary>
		/// Level changed accessor.
		/// </summary>
		public bool IsLevelChanged()
		{
			// Returns false until an OK click confirms a different level, so it is meaningful only
			// after the dialog has closed with OK.
			return m_bLevelChanged;
		}


		/// <summary>
		/// Player name changed accessor.
		/// </summary>
		public bool IsPlayerNameChanged()
		{
			return m_bPlayerNameChanged;
		}


		/// <summary>
		/// Initialize controls.
		/// </summary>
		private void Init()
		{
			// Get the game options.
			COptions options = new COptions();
			options.Load();

			// Level.
			switch ( options.GetLevel() )
			{
				// A stored level outside these three cases leaves every radio button unchecked.
				case COptions.Level.Easy:
					m_radioEasy.Checked = true;
					break;

				case COptions.Level.Moderate:
					m_radioModerate.Checked = true;
					break;

				case COptions.Level.Hard:
					m_radioHard.Checked = true;
					break;
			}

			// Options.
			m_checkSound.Checked = options.GetSound();
			m_checkTap.Checked = options.GetDoubleTap();

			// Player name.
			m_txtPName.Text = options.GetPlayerName();

			// Score.
			m_txtScore.Text = options.GetMaxScores().ToString();
		}


		#region Windows Form Designer generated code
		/// <summary>
		/// Only the OK button gets a Click handler. Cancel closes the dialog through its
		/// DialogResult.Cancel alone, without touching the options.
		/// </summary>
		private void InitializeComponent()
		{
			m_grpPName = new System.Windows.Forms.GroupBox();
			m_txtPName = new System.Windows.Forms.TextBox();
			m_grpLevel = new System.Windows.Forms.GroupBox();
			m_radioHard = new System.Windows.Forms.RadioButton();
			m_radioModerate = new System.Windows.Forms.RadioButton();
			m_radioEasy = new System.Windows.Forms.RadioButton();
			m_grpOptions = new System.Windows.Forms.GroupBox();
			m_checkTap = new System.Windows.Forms.CheckBox();
			m_checkSound = new System.Windows.Forms.CheckBox();
			m_grpScore = new System.Windows.Forms.GroupBox();
			m_txtScore = new System.Windows.Forms.TextBox();
			m_lblScore = new System.Windows.Forms.Label();
			m_btnOk = new System.Windows.Forms.Button();
			m_btnCancel = new System.Windows.Forms.Button();
			m_grpPName.SuspendLayout();
			m_grpLevel.SuspendLayout();
			m_grpOptions.SuspendLayout();
			m_grpScore.SuspendLayout();
			this.SuspendLayout();

			// m_grpPName.
			m_grpPName.Controls.AddRange( new System.Windows.Forms.Control[]{ m_txtPName } );
			m_grpPName.Location = new System.Drawing.Point( 16, 8 );
			m_grpPName.Name = "m_grpPName";
			m_grpPName.Size = new System.Drawing.Size( 264, 48 );
			m_grpPName.TabIndex = 0;
			m_grpPName.TabStop = false;
			m_grpPName.Text = "Player Name";

			// m_txtPName.
			m_txtPName.Location = new System.Drawing.Point( 8, 16 );
			m_txtPName.Name = "m_txtPName";
			m_txtPName.Size = new System.Drawing.Size( 248, 20 );
			m_txtPName.TabIndex = 1;
			m_txtPName.Text = "";

			// m_grpLevel.
			m_grpLevel.Controls.AddRange( new System.Windows.Forms.Control[]{ m_radioHard, m_radioModerate, m_radioEasy } );
			m_grpLevel.Location = new System.Drawing.Point( 16, 72 );
			m_grpLevel.Name = "m_grpLevel";
			m_grpLevel.Size = new System.Drawing.Size( 264, 96 );
			m_grpLevel.TabIndex = 1;
			m_grpLevel.TabStop = false;
			m_grpLevel.Text = "Game Level";

			// m_radioHard.
			m_radioHard.Location = new System.Drawing.Point( 16, 64 );
			m_radioHard.Name = "m_radioHard";
			m_radioHard.Size = new System.Drawing.Size( 232, 24 );
			m_radioHard.TabIndex = 4;
			m_radioHard.Text = "Hard (15x15 matrix, 5 colors)";

			// m_radioModerate.
			m_radioModerate.Location = new System.Drawing.Point( 16, 40 );
			m_radioModerate.Name = "m_radioModerate";
			m_radioModerate.Size = new System.Drawing.Size( 232, 24 );
			m_radioModerate.TabIndex = 3;
			m_radioModerate.Text = "Moderate (15x15 matrix, 3 colors)";

			// m_radioEasy.
			m_radioEasy.Location = new System.Drawing.Point( 16, 16 );
			m_radioEasy.Name = "m_radioEasy";
			m_radioEasy.Size = new System.Drawing.Size( 232, 24 );
			m_radioEasy.TabIndex = 2;
			m_radioEasy.Text = "Easy (5x5 matrix, 3 colors)";

			// m_grpOptions.
			m_grpOptions.Controls.AddRange( new System.Windows.Forms.Control[]{ m_checkTap, m_checkSound } );
			m_grpOptions.Location = new System.Drawing.Point( 16, 184 );
			m_grpOptions.Name = "m_grpOptions";
			m_grpOptions.Size = new System.Drawing.Size( 264, 72 );
			m_grpOptions.TabIndex = 2;
			m_grpOptions.TabStop = false;
			m_grpOptions.Text = "Game Options";
			
			// m_checkTap.
			m_checkTap.Location = new System.Drawing.Point( 16, 40 );
			m_checkTap.Name = "m_checkTap";
			m_checkTap.Size = new System.Drawing.Size( 232, 24 );
			m_checkTap.TabIndex = 1;
			m_checkTap.Text = "Double Tap Mode";

			// m_checkSound.
			m_checkSound.Location = new System.Drawing.Point( 16, 16 );
			m_checkSound.Name = "m_checkSound";
			m_checkSound.Size = new System.Drawing.Size( 232, 24 );
			m_checkSound.TabIndex = 0;
			m_checkSound.Text = "Sound";

			// m_grpScore.
			m_grpScore.Controls.AddRange( new System.Windows.Forms.Control[]{ m_txtScore, m_lblScore } );
			m_grpScore.Location = new System.Drawing.Point( 16, 272 );
			m_grpScore.Name = "m_grpScore";
			m_grpScore.Size = new System.Drawing.Size( 264, 48 );
			m_grpScore.TabIndex = 3;
			m_grpScore.TabStop = false;
			m_grpScore.Text = "Game Score";

			// m_txtScore.
			m_txtScore.Location = new System.Drawing.Point( 216, 16 );
			m_txtScore.MaxLength = 2;
			m_txtScore.Name = "m_txtScore";
			m_txtScore.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
			m_txtScore.Size = new System.Drawing.Size( 40, 20 );
			m_txtScore.TabIndex = 1;
			m_txtScore.Text = "";

			// m_lblScore.
			m_lblScore.Location = new System.Drawing.Point( 16, 16 );
			m_lblScore.Name = "m_lblScore";
			m_lblScore.Size = new System.Drawing.Size( 168, 23 );
			m_lblScore.TabIndex = 0;
			m_lblScore.Text = "Number of scores (max 40):";

			// m_btnOk. 
			m_btnOk.Location = new System.Drawing.Point( 64, 336 );
			m_btnOk.Name = "m_btnOk";
			m_btnOk.TabIndex = 4;
			m_btnOk.Text = "OK";
			m_btnOk.Click += new System.EventHandler( m_btnOk_Click );

			// m_btnCancel. 
			m_btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			m_btnCancel.Location = new System.Drawing.Point( 152, 336 );
			m_btnCancel.Name = "m_btnCancel";
			m_btnCancel.TabIndex = 5;
			m_btnCancel.Text = "Cancel";

			// CFormPreferences.
			this.AutoScaleBaseSize = new System.Drawing.Size( 5, 13 );
			this.ClientSize = new System.Drawing.Size( 292, 373 );
			this.Controls.AddRange( new System.Windows.Forms.Control[]{ m_btnCancel, m_btnOk, m_grpScore, m_grpOptions, m_grpLevel, m_grpPName } );
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "CFormPreferences";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Game Settings";
			m_grpPName.ResumeLayout( false );
			m_grpLevel.ResumeLayout( false );
			m_grpOptions.ResumeLayout( false );
			m_grpScore.ResumeLayout( false );
			this.ResumeLayout( false );
		}
		#endregion
	}
}
