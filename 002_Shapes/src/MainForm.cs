/*
 * Runs the Shapes game in a Windows Forms window with a menu, a toolbar and one CGame held in
 * m_game. The constructor checks the license first, and Main shows the window only if that check
 * passed. Menu items and toolbar buttons call a small set of On* methods, which replace or act on
 * m_game and keep the Save, Close, Undo, Redo, Inflate and Deflate items enabled to match. Mouse
 * clicks reach the game through the m_bTap gate. When the game raises its new-game event with a
 * positive score, a timer and a bonus dialog run before the next game starts with that score. On
 * close, the window bounds go to the registry and the license data is updated; the bounds are read
 * back when the control is created.
 */
using System;
using System.Drawing;
using System.Collections;
using System.ComponentModel;
using System.Windows.Forms;
using System.Diagnostics;

namespace Shapes
{
	public class MainForm : System.Windows.Forms.Form
	{
		private System.Windows.Forms.MenuItem miNew;
		private System.Windows.Forms.MenuItem miOpen;
		private System.Windows.Forms.MenuItem miSave;
		private System.Windows.Forms.MenuItem miClose;
		private System.Windows.Forms.MenuItem miExit;
		private System.Windows.Forms.MenuItem miRedo;
		private System.Windows.Forms.MenuItem miAbout;
		private System.Windows.Forms.MenuItem miUndo;
		private System.Windows.Forms.MainMenu mainMenu;
		private System.Windows.Forms.MenuItem miPopGame;
		private System.Windows.Forms.MenuItem miPopAction;
		private System.Windows.Forms.MenuItem miPopOptions;
		private System.Windows.Forms.MenuItem mipopHelp;
		private System.Windows.Forms.MenuItem miHowTo;
		private System.Windows.Forms.ToolBar toolBarMain;
		private System.Windows.Forms.ToolBarButton tbBtnNew;
		private System.Windows.Forms.ToolBarButton tbBtnOpen;
		private System.Windows.Forms.ToolBarButton tbBtnSave;
		private System.Windows.Forms.ToolBarButton tbBtnClose;
		private System.Windows.Forms.ToolBarButton tbSep1;
		private System.Windows.Forms.ToolBarButton tbBtnUndo;
		private System.Windows.Forms.ToolBarButton tbBtnRedo;
		private System.Windows.Forms.ImageList imageListTbar;
		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.MenuItem menuItem1;

		/// <summary>
		/// Null while no game is open (after Close, a cancelled Open, or during the bonus wait), so
		/// every handler checks it first.
		/// </summary>
		public CGame m_game;
		/// <summary>
		/// Pixel step of the Inflate/Deflate size ladder, which starts at MinimumSize.
		/// </summary>
		private const int m_iZoomValue = 50;
		private System.Windows.Forms.MenuItem miScores;
		private System.Windows.Forms.MenuItem miColors;
		private System.Windows.Forms.Timer m_timerBonus;
		private System.Windows.Forms.ToolBarButton m_tbSep2;
		private System.Windows.Forms.ToolBarButton m_tbBtnInflate;
		private System.Windows.Forms.ToolBarButton m_tbBtnDeflate;
    private System.Windows.Forms.MenuItem menuItem3;
    private System.Windows.Forms.MenuItem m_miInflate;
    private System.Windows.Forms.MenuItem m_miDeflate;
		public static string strAppPath;
		private System.Windows.Forms.MenuItem m_miSettings;
		private System.Windows.Forms.MenuItem m_miShapes;
		private System.Windows.Forms.Panel m_panelTbar;
		/// <summary>
		/// Static so that the open and save dialogs can be passed the same resource set that the
		/// constructor loaded.
		/// </summary>
		public static CResourcerShapes m_resourcer;

    /// <summary>
    /// Armed by OnMouseDown or OnDoubleClick according to the double-tap option, and cleared on
    /// each left mouse-up; only an armed mouse-up reaches the game.
    /// </summary>
    private bool m_bTap;
    /// <summary>
    /// Number of bonus timer ticks since the bonus dialog was opened.
    /// </summary>
    private int m_iBonusInterval;
    /// <summary>
    /// The open bonus dialog, or null when none is showing; TimerOnTick uses null to spot its first
    /// tick.
    /// </summary>
    private CFormBonus m_formBonus;
    /// <summary>
    /// Nonzero only while a bonus is pending, between the game's new-game event and the timer's
    /// third tick.
    /// </summary>
    private int m_iBonusScore;
    /// <summary>
    /// Result of the last CheckLicense call; UpdateLicense acts on it when the form closes.
    /// </summary>
    private Common.License.LicenseConstants.EnumLicenseExistence _enumLicExistence = Common.License.LicenseConstants.EnumLicenseExistence.eleNoFile;

    #region license control 
    private static bool _isLicenseValid = true;
    /// <summary>
    /// Starts true and becomes false only when the constructor's license check fails; Main reads it
    /// after building the form.
    /// </summary>
    private static bool IsLicenseValid()
    {
      return _isLicenseValid;
    }
    #endregion

		#region ctor, dtor, init
		public MainForm()
		{
      // Without a valid license, no controls, resources or game are created, and Main will not run
      // the form.
      if (CheckLicenseOnInit() == true)
      {
        InitializeComponent();
        int iEnd = Application.ExecutablePath.LastIndexOf(System.IO.Path.DirectorySeparatorChar);
        // strAppPath is the executable's folder without a trailing separator; the resource file is
        // read from beside it.
        strAppPath = Application.ExecutablePath.Substring(0, iEnd);
        m_resourcer = new CResourcerShapes(strAppPath + System.IO.Path.DirectorySeparatorChar + "ShapesRes.txt");
        // The resource set must be generated before OnNewGame or any open/save dialog uses
        // m_resourcer.
        m_resourcer.Generate();
        COptions options = new COptions();
        this.BackColor = options.GetBkgrndColor();

        //call the newgame function
        OnNewGame(0);
        m_bTap = false;
        m_iBonusInterval = 0;
        m_iBonusScore = 0;
      }
      else
      {
        _isLicenseValid = false;
      }
		}

		/// <summary>
		/// The base call paints the background in the BackColor from the options; the game draws
		/// over it.
		/// </summary>
		protected override void OnPaint (System.Windows.Forms.PaintEventArgs e)
		{
			base.OnPaint (e);

			if (m_game != null)
			{
				m_game.OnDraw(e.Graphics);
			}
		}

    protected override void OnResize(System.EventArgs e)
    {
      base.OnResize(e);

      // The toolbar is not docked, so it and its panel are stretched to the form width by hand.
      m_panelTbar.Width = this.Width;
      toolBarMain.Width = this.Width;

      if (m_game != null)
      {
        // The game is sized to the client area below the toolbar, as computed by GetClientRect.
        m_game.Size(GetClientRect());
      }
      UpdateInflateDeflateBtn();

      // Update after Invalidate repaints at once instead of waiting for the next paint message.
      this.Invalidate();
      this.Update();
    }

    protected override void OnMouseDown(System.Windows.Forms.MouseEventArgs e)
    {
      COptions options = new COptions();
      // In single-tap mode every press arms the tap; in double-tap mode a press disarms it, and
      // only OnDoubleClick re-arms it.
      m_bTap = (options.GetDoubleTap() == true) ? false : true;

      base.OnMouseDown (e);
    }

		protected override void OnMouseUp(System.Windows.Forms.MouseEventArgs e)
		{
      if (m_game != null && e.Button == MouseButtons.Left)
      {
        Point mouseUpPt = new Point(e.X, e.Y);
        if (m_bTap)
        {
          // The cells of the current redo/undo entry and the score are repainted only when
          // LButtonUp returns true.
          if (m_game.LButtonUp(mouseUpPt))
          {
            InvalidateCellsRect(true);
          }
        }
        // Clearing the flag stops a later mouse-up from acting unless a new press or double-click
        // arms it again.
        m_bTap = false;

        // update the redo/undo buttons in the toolbar
        UpdateUndoRedoToolbarBtn();
      }

			base.OnMouseUp(e);
		}

		protected override void OnDoubleClick(EventArgs e)
		{
      COptions options = new COptions();

      // WinForms raises DoubleClick before the second MouseUp, so in double-tap mode that mouse-up
      // finds the flag set.
      m_bTap = (options.GetDoubleTap() == true) ? true : false;

      base.OnDoubleClick (e);
		}

    protected override void OnClosed(System.EventArgs e)
    {
      // Bounds must be saved here, while the window still has them.
      this.SaveFormPosition();
      this.UpdateLicense();

      base.OnClosed(e);
    }

		protected override void OnCreateControl()
		{
			base.OnCreateControl ();

      // Runs after the constructor has sized the form, so stored bounds override the designer
      // size.
      RestoreFormPosition();
		}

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
		/// Builds the menus, the toolbar inside its panel, and the bonus timer with its 3000 ms
		/// interval. The toolbar ImageIndex values index imageListTbar, and the 350x420 MinimumSize
		/// is the base of the Inflate/Deflate ladder.
		/// </summary>
		private void InitializeComponent()
		{
			components = new System.ComponentModel.Container();
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(MainForm));

			this.tbSep1 = new System.Windows.Forms.ToolBarButton();
			this.tbBtnSave = new System.Windows.Forms.ToolBarButton();
			this.toolBarMain = new System.Windows.Forms.ToolBar();
			this.tbBtnNew = new System.Windows.Forms.ToolBarButton();
			this.tbBtnOpen = new System.Windows.Forms.ToolBarButton();
			this.tbBtnClose = new System.Windows.Forms.ToolBarButton();
			this.tbBtnUndo = new System.Windows.Forms.ToolBarButton();
			this.tbBtnRedo = new System.Windows.Forms.ToolBarButton();
			this.m_tbSep2 = new System.Windows.Forms.ToolBarButton();
			this.m_tbBtnInflate = new System.Windows.Forms.ToolBarButton();
			this.m_tbBtnDeflate = new System.Windows.Forms.ToolBarButton();
			this.imageListTbar = new System.Windows.Forms.ImageList(this.components);
			this.miHowTo = new System.Windows.Forms.MenuItem();
			this.miOpen = new System.Windows.Forms.MenuItem();
			this.miAbout = new System.Windows.Forms.MenuItem();
			this.miUndo = new System.Windows.Forms.MenuItem();
			this.mipopHelp = new System.Windows.Forms.MenuItem();
			this.miPopAction = new System.Windows.Forms.MenuItem();
			this.miRedo = new System.Windows.Forms.MenuItem();
      this.menuItem3 = new System.Windows.Forms.MenuItem();
      this.m_miInflate = new System.Windows.Forms.MenuItem();
      this.m_miDeflate = new System.Windows.Forms.MenuItem();
			this.miSave = new System.Windows.Forms.MenuItem();
			this.miColors = new System.Windows.Forms.MenuItem();
			this.miPopGame = new System.Windows.Forms.MenuItem();
			this.miNew = new System.Windows.Forms.MenuItem();
			this.miClose = new System.Windows.Forms.MenuItem();
			this.menuItem1 = new System.Windows.Forms.MenuItem();
			this.miExit = new System.Windows.Forms.MenuItem();
			this.mainMenu = new System.Windows.Forms.MainMenu();
			this.miPopOptions = new System.Windows.Forms.MenuItem();
			this.miScores = new System.Windows.Forms.MenuItem();
			this.m_miSettings = new System.Windows.Forms.MenuItem();
			this.m_miShapes = new System.Windows.Forms.MenuItem();
			this.m_timerBonus = new System.Windows.Forms.Timer(this.components);
			this.m_panelTbar = new System.Windows.Forms.Panel();
			
			// Initialize the Panel holding the toolbar
			m_panelTbar.SuspendLayout();
			this.SuspendLayout();
			
			// 
			// tbSep1
			// 
			this.tbSep1.Style = System.Windows.Forms.ToolBarButtonStyle.Separator;
			// 
			// tbBtnSave
			// 
			this.tbBtnSave.ImageIndex = 2;
			this.tbBtnSave.ToolTipText = "Save Current Game";
			// 
			// toolBarMain
			// 
			this.toolBarMain.Appearance = System.Windows.Forms.ToolBarAppearance.Flat;
			this.toolBarMain.BackColor = System.Drawing.Color.YellowGreen;
			this.toolBarMain.Buttons.AddRange(new System.Windows.Forms.ToolBarButton[] {
																									this.tbBtnNew,
																									this.tbBtnOpen,
																									this.tbBtnSave,
																									this.tbBtnClose,
																									this.tbSep1,
																									this.tbBtnUndo,
																									this.tbBtnRedo,
																									this.m_tbSep2,
																									this.m_tbBtnInflate,
																									this.m_tbBtnDeflate});
			this.toolBarMain.ButtonSize = new System.Drawing.Size(16, 16);
			this.toolBarMain.Dock = System.Windows.Forms.DockStyle.None;
			this.toolBarMain.DropDownArrows = true;
			this.toolBarMain.ImageList = this.imageListTbar;
			this.toolBarMain.Name = "toolBarMain";
			this.toolBarMain.ShowToolTips = true;
			this.toolBarMain.Size = new System.Drawing.Size(343, 25);
			this.toolBarMain.TabIndex = 0;
			this.toolBarMain.ButtonClick += new System.Windows.Forms.ToolBarButtonClickEventHandler(this.toolBarMain_ButtonClick);
			// 
			// tbBtnNew
			// 
			this.tbBtnNew.ImageIndex = 0;
			this.tbBtnNew.ToolTipText = "New Game";
			// 
			// tbBtnOpen
			// 
			this.tbBtnOpen.ImageIndex = 1;
			this.tbBtnOpen.ToolTipText = "Open Existing Game";
			// 
			// tbBtnClose
			// 
			this.tbBtnClose.ImageIndex = 3;
			this.tbBtnClose.ToolTipText = "Close Current Game";
			// 
			// tbBtnUndo
			// 
			this.tbBtnUndo.ImageIndex = 4;
			this.tbBtnUndo.ToolTipText = "Undo Last Action";
			// 
			// tbBtnRedo
			// 
			this.tbBtnRedo.ImageIndex = 5;
			this.tbBtnRedo.ToolTipText = "Redo Last Action";
			// 
			// m_tbSep2
			// 
			this.m_tbSep2.Style = System.Windows.Forms.ToolBarButtonStyle.Separator;
			// 
			// m_tbBtnInflate
			// 
			this.m_tbBtnInflate.ImageIndex = 6;
			this.m_tbBtnInflate.ToolTipText = "Inflate Game's Window";
			// 
			// m_tbBtnDeflate
			// 
			this.m_tbBtnDeflate.ImageIndex = 7;
			this.m_tbBtnDeflate.ToolTipText = "Deflate Game's Window";
			// 
			// imageListTbar
			// 
			this.imageListTbar.ColorDepth = System.Windows.Forms.ColorDepth.Depth8Bit;
			this.imageListTbar.ImageSize = new System.Drawing.Size(16, 16);
			this.imageListTbar.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageListTbar.ImageStream")));
			this.imageListTbar.TransparentColor = System.Drawing.Color.Magenta;
			// 
			// miHowTo
			// 
			this.miHowTo.Index = 0;
			this.miHowTo.Text = "How To &Play...";
			this.miHowTo.Click += new System.EventHandler(this.miHowTo_Click);
			// 
			// miOpen
			// 
			this.miOpen.Index = 1;
			this.miOpen.Text = "&Open\tCtrl+O";
			this.miOpen.Shortcut = System.Windows.Forms.Shortcut.CtrlO;
			this.miOpen.ShowShortcut = false;
			this.miOpen.Click += new System.EventHandler(this.miOpen_Click);
			// 
			// miAbout
			// 
			this.miAbout.Index = 1;
			this.miAbout.Text = "&About...";
			this.miAbout.Click += new System.EventHandler(this.miAbout_Click);
			// 
			// miUndo
			// 
			this.miUndo.Index = 0;
			this.miUndo.Text = "&Undo\tCtrl+U";
			this.miUndo.Shortcut = System.Windows.Forms.Shortcut.CtrlU;
			this.miUndo.ShowShortcut = false;
			this.miUndo.Click += new System.EventHandler(this.miUndo_Click);
			// 
			// mipopHelp
			// 
			this.mipopHelp.Index = 3;
			this.mipopHelp.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
																									this.miHowTo,
																									this.miAbout});
			this.mipopHelp.Text = "&Help";
			// 
			// miPopAction
			// 
			this.miPopAction.Index = 1;
			this.miPopAction.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
																									  this.miUndo,
																									  this.miRedo,
                                    this.menuItem3,
                                    this.m_miInflate,
                                    this.m_miDeflate});
			this.miPopAction.Text = "&Action";
			// 
			// miRedo
			// 
			this.miRedo.Index = 1;
			this.miRedo.Text = "&Redo\tCtrl+R";
			this.miRedo.Shortcut = System.Windows.Forms.Shortcut.CtrlR;
			this.miRedo.ShowShortcut = false;
			this.miRedo.Click += new System.EventHandler(this.miRedo_Click);
			// 
			// menuItem3
			// 
			this.menuItem3.Index = 2;
			this.menuItem3.Text = "-";
			// 
			// m_miInflate
			// 
			this.m_miInflate.Index = 3;
			this.m_miInflate.Text = "&Inflate";
			this.m_miInflate.Click += new System.EventHandler(this.m_miInflate_Click);
			// 
			// m_miDeflate
			// 
			this.m_miDeflate.Index = 4;
			this.m_miDeflate.Text = "&Deflate";
			this.m_miDeflate.Click += new System.EventHandler(this.m_miDeflate_Click);
			// 
			// miSave
			// 
			this.miSave.Index = 2;
			this.miSave.Text = "&Save\tCtrl+S";
			this.miSave.Shortcut = System.Windows.Forms.Shortcut.CtrlS;
			this.miSave.ShowShortcut = false;
			this.miSave.Click += new System.EventHandler(this.miSave_Click);
			// 
			// miColors
			// 
			this.miColors.Index = 0;
			this.miColors.Text = "&Colors";
			this.miColors.Click += new System.EventHandler(this.miColors_Click);
			// 
			// miPopGame
			// 
			this.miPopGame.Index = 0;
			this.miPopGame.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
																									  this.miNew,
																									  this.miOpen,
																									  this.miSave,
																									  this.miClose,
																									  this.menuItem1,
																									  this.miExit});
			this.miPopGame.Text = "&Game";
			// 
			// miNew
			// 
			this.miNew.Index = 0;
			this.miNew.Text = "&New\tCtrl+N";
			this.miNew.Shortcut = System.Windows.Forms.Shortcut.CtrlN;
			this.miNew.ShowShortcut = false;
			this.miNew.Click += new System.EventHandler(this.miNew_Click);
			// 
			// miClose
			// 
			this.miClose.Index = 3;
			this.miClose.Text = "&Close\tCtrl+c";
			this.miClose.Shortcut = System.Windows.Forms.Shortcut.CtrlC;
			this.miClose.ShowShortcut = false;
			this.miClose.Click += new System.EventHandler(this.miClose_Click);
			// 
			// menuItem1
			// 
			this.menuItem1.Index = 4;
			this.menuItem1.Text = "-";
			// 
			// miExit
			// 
			this.miExit.Index = 5;
			this.miExit.Text = "&Exit";
			this.miExit.Click += new System.EventHandler(this.miExit_Click);
			// 
			// mainMenu
			// 
			this.mainMenu.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
																									this.miPopGame,
																									this.miPopAction,
																									this.miPopOptions,
																									this.mipopHelp});
			// 
			// miPopOptions
			// 
			this.miPopOptions.Index = 2;
			this.miPopOptions.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
																									   this.miColors,
																									   this.miScores,
                                     this.m_miSettings,
																									   this.m_miShapes});
			this.miPopOptions.Text = "&Options";
			// 
			// miScores
			// 
			this.miScores.Index = 1;
			this.miScores.Text = "&Scores";
			this.miScores.Click += new System.EventHandler(this.miScores_Click);
			// 
			// m_miSettings
			// 
			this.m_miSettings.Index = 2;
			this.m_miSettings.Text = "&Game Settings";
			this.m_miSettings.Click += new System.EventHandler(this.m_miSettings_Click);
			// 
			// m_miShapes
			// 
			this.m_miShapes.Index = 3;
			this.m_miShapes.Text = "S&hapes";
			this.m_miShapes.Click += new System.EventHandler(this.m_miShapes_Click);
			// 
			// m_timerBonus
			// 
			this.m_timerBonus.Interval = 3000;
			this.m_timerBonus.Tick += new EventHandler( this.TimerOnTick );
			// 
			// m_panelTbar
			// 
			this.m_panelTbar.BackColor = System.Drawing.SystemColors.Menu;
			this.m_panelTbar.Controls.AddRange(new System.Windows.Forms.Control[] {
																									this.toolBarMain});
			this.m_panelTbar.Name = "m_panelTbar";
			this.m_panelTbar.Size = new System.Drawing.Size(344, 24);
			this.m_panelTbar.TabIndex = 0;
			// 
			// MainForm
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(342, 393);
			this.Controls.AddRange(new System.Windows.Forms.Control[] {
			                                                           this.m_panelTbar});
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.Menu = this.mainMenu;
			this.MinimumSize = new System.Drawing.Size(350, 420);
			this.Name = "MainForm";
			this.Text = "Shapes";
			
			// resume the layout
			m_panelTbar.ResumeLayout(false);
			this.ResumeLayout(false);
		}

		[STAThread]
		private static void Main() 
		{
      // Building the form runs the license check, which may show license dialogs before any window
      // appears.
      MainForm frmMain = new MainForm();

      if (IsLicenseValid() == true)
      {
        Application.Run(frmMain);
      }
		}
		#endregion

		#region OnNewGame, OnColseGame, OnOpenGame, OnSaveGame
    /// <summary>
    /// Shared by the menu, the toolbar, the game's new-game event and the bonus timer; iScore is
    /// the starting score.
    /// </summary>
    public void OnNewGame(int iScore)
		{
      // Closing first nulls m_game, so in the bonus branch no game exists and none is drawn until
      // the timer starts one.
      OnCloseGame();

      // A positive score with no bonus pending starts the bonus wait. Example: an event with score
      // 120 stores 120 and enables the timer; after the third tick TimerOnTick calls
      // OnNewGame(120), which finds m_iBonusScore nonzero and starts a game at 120.
      if (0 < iScore && 0 == m_iBonusScore)
      {
        m_timerBonus.Enabled = true;
        m_iBonusScore = iScore;
      }
      else
      {
        m_game = new CGame();
        m_game.NewGame(GetClientRect());
        Subscribe(m_game);

        Graphics g = this.CreateGraphics();
        // A pending bonus score takes precedence over iScore, so a new game started during the
        // wait keeps the bonus.
        m_game.SetScore(0 < m_iBonusScore ? m_iBonusScore : iScore);
        m_game.DrawScore(g);
        g.Dispose();
        // Clearing the bonus score lets the next positive event start a new bonus wait.
        m_iBonusScore = 0;
      }

      // update buttons
      tbBtnSave.Enabled = true;
      tbBtnClose.Enabled = true;
      miSave.Enabled = true;
      miClose.Enabled = true;

      this.Invalidate();
      this.Update();
    }

		private void OnCloseGame()
		{
			// update buttons
			m_game = null;

			this.Invalidate();
			this.Update();

			tbBtnSave.Enabled = false;
			tbBtnClose.Enabled = false;
			miSave.Enabled = false;
			miClose.Enabled = false;

			// update the redo/undo buttons in the toolbar
			this.UpdateUndoRedoToolbarBtn();
		}

		private void OnOpenGame()
		{
			// A game is created only to receive the file and is thrown away if reading fails.
			Boolean bNewGame = (null == m_game);
			if (bNewGame)
			{
				m_game = new CGame();
			}

      Common.COpenSaveShapeFiles openSave = new Common.COpenSaveShapeFiles(".shp");
      if (true == openSave.ReadFile(m_game.IsGameActive(), m_game, m_resourcer))
      {
        // NewGame lays the board out for the current client area before Restore loads the chosen
        // file into it.
        m_game.NewGame(GetClientRect());
        m_game.Restore(openSave.GetSelectedFile(), GetClientRect());
        if (bNewGame)
        {
          // An existing game is already subscribed; subscribing it again would run each handler
          // twice per event.
          Subscribe(m_game);
        }

        // update buttons
        tbBtnSave.Enabled = true;
        tbBtnClose.Enabled = true;
        miSave.Enabled = true;
        miClose.Enabled = true;

        // update the redo/undo buttons in the toolbar
        UpdateUndoRedoToolbarBtn();

        this.Invalidate();
        this.Update();
      }
			else 
			{
				if (bNewGame)
				{
					m_game = null;
				}
			}
		}

		private void OnSaveGame()
		{
      if (null != m_game)
      {
        Common.COpenSaveShapeFiles openSave = new Common.COpenSaveShapeFiles(".shp");
        // WriteFile only chooses the target file; the game writes its own contents to that file.
        if (true == openSave.WriteFile("", m_resourcer))
        {
          m_game.Save(openSave.GetSelectedFile());
        }
      }
		}

		private void OnUndo()
		{
			if (null != m_game)
			{
				// The undo handler passes false to InvalidateCellsRect and the redo handler passes
				// true; the flag is handed on to GetCurrent.
				m_game.Undo();

				// update the redo/undo buttons in the toolbar
				UpdateUndoRedoToolbarBtn();
			}
			// InvalidateCellsRect returns at once when no game is open.
			InvalidateCellsRect(false);
		}

		private void OnRedo()
		{
			if (null != m_game)
			{
				m_game.Redo();

				// update the redo/undo buttons in the toolbar
				UpdateUndoRedoToolbarBtn();
				InvalidateCellsRect(true);
			}
		}

		private void OnInflate()
		{
			Size sizeNewMainForm = new Size(this.MinimumSize.Width, this.MinimumSize.Height);
			// Climbs the ladder from MinimumSize until a step is larger than the window in some
			// dimension, then adds one more step. Example: 350x420 gives 400x470 in the loop and
			// 450x520 in the end, capped at the primary monitor size.
			while (sizeNewMainForm.Width <= this.Size.Width && 
						 sizeNewMainForm.Height <= this.Size.Height)
			{
				sizeNewMainForm += new Size(m_iZoomValue, m_iZoomValue);
			}
			sizeNewMainForm += new Size(m_iZoomValue, m_iZoomValue);
			if (sizeNewMainForm.Width > SystemInformation.PrimaryMonitorSize.Width || 
					sizeNewMainForm.Height > SystemInformation.PrimaryMonitorSize.Height)
			{
				sizeNewMainForm = SystemInformation.PrimaryMonitorSize;
			}

			this.Size = sizeNewMainForm;
			this.CenterToScreen();

			UpdateInflateDeflateBtn();
		}

		private void OnDeflate()
		{
			Size sizeNewMainForm = new Size(this.MinimumSize.Width, this.MinimumSize.Height);
			// Uses the same climb, then steps back one rung, or two if that rung equals the
			// current size. Example: 450x520 climbs to 500x570 and returns to 400x470; 380x440
			// climbs to 400x470 and returns to 350x420.
			while (sizeNewMainForm.Width <= this.Size.Width && 
						 sizeNewMainForm.Height <= this.Size.Height)
			{
				sizeNewMainForm += new Size(m_iZoomValue, m_iZoomValue);
			}
			if (sizeNewMainForm.Width > this.MinimumSize.Width && 
					sizeNewMainForm.Height > this.MinimumSize.Height)
			{
				sizeNewMainForm -= new Size(m_iZoomValue, m_iZoomValue);
				if (sizeNewMainForm.Width == this.Size.Width && 
						sizeNewMainForm.Height == this.Size.Height)
				{
					sizeNewMainForm -= new Size(m_iZoomValue, m_iZoomValue);
				}
			}

			this.Size = sizeNewMainForm;
			this.CenterToScreen();

			UpdateInflateDeflateBtn();
		}

		#endregion

		#region toolBar and menu event handlers
    private void miExit_Click (object sender, System.EventArgs e)
		{
			this.Close();
		}

		private void toolBarMain_ButtonClick(object sender, System.Windows.Forms.ToolBarButtonClickEventArgs e)
		{
			// Buttons are matched by reference to dispatch to the same On* methods the menu items
			// call.
			if (e.Button.Equals(this.tbBtnClose))
			{
				OnCloseGame();
			}
			else if (e.Button.Equals(this.tbBtnNew))
			{
				OnNewGame(0);
			}
			else if (e.Button.Equals(this.tbBtnOpen))
			{
				OnOpenGame();
			}
			else if (e.Button.Equals(this.tbBtnSave))
			{
				OnSaveGame();
			}
      else if (e.Button.Equals(this.tbBtnUndo))
      {
        OnUndo();
      }
      else if (e.Button.Equals(this.tbBtnRedo))
      {
        OnRedo();
      }
			else if (e.Button.Equals(this.m_tbBtnInflate))
			{
				OnInflate();
			}
			else if (e.Button.Equals(this.m_tbBtnDeflate))
			{
				OnDeflate();
			}
		}

    private void miNew_Click(object sender, System.EventArgs e)
		{
			OnNewGame(0);
		}

		private void miClose_Click(object sender, System.EventArgs e)
		{
			OnCloseGame();
		}

		private void miOpen_Click(object sender, System.EventArgs e)
		{
			OnOpenGame();
		}

		private void miSave_Click(object sender, System.EventArgs e)
		{
			OnSaveGame();
		}

    private void miUndo_Click(object sender, System.EventArgs e)
		{
			OnUndo();
		}

		private void miRedo_Click(object sender, System.EventArgs e)
		{
			OnRedo();
		}

    private void m_miInflate_Click(object sender, System.EventArgs e)
		{
			OnInflate();
		}

		private void m_miDeflate_Click(object sender, System.EventArgs e)
		{
			OnDeflate();
		}

		private void miColors_Click(object sender, System.EventArgs e)
		{
			CFormColors formColors = new CFormColors();
			if (DialogResult.OK == formColors.ShowDialog(this))
			{
				COptions options = new COptions();
				// The colors dialog stores the choice in the options, so the new background color
				// is read back from there.
				this.BackColor = options.GetBkgrndColor();
				this.Invalidate();
			}
		}

		private void miScores_Click(object sender, System.EventArgs e)
		{
			// With no game open, the scores dialog gets zero for the score and for the shapes
			// left.
			CFormScores formScores = (null == m_game) ? new CFormScores(0, 0)
				: new CFormScores(m_game.GetScore(), m_game.GetShapesLeft());
			formScores.ShowDialog(this);
		}

    private void m_miSettings_Click(object sender, System.EventArgs e)
    {
      CFormPreferences formPrefs = new CFormPreferences();

      if (DialogResult.OK == formPrefs.ShowDialog(this))
      {
        if (null != m_game)
        {
        // A level change discards the current game and starts a new one at score 0; a name change
        // only repaints the name and score area.
        if (formPrefs.IsLevelChanged())
        {
          OnNewGame(0);
        }
        else if (formPrefs.IsPlayerNameChanged())
        {
          Graphics g = this.CreateGraphics();
          Invalidate(m_game.GetPNameRect(g));
          m_game.DrawScoreRect(g);
          g.Dispose();
        }
      }
    }
    }

    private void m_miShapes_Click(object sender, System.EventArgs e)
    {
      Shapes.CFormShapes form = new Shapes.CFormShapes();

      if (DialogResult.OK == form.ShowDialog(this))
      {
        if (form.IsShapeTypeChanged())
        {
          this.Invalidate();
        }
      }
    }

    private void miHowTo_Click(object sender, System.EventArgs e)
    {
      int iEnd = Application.ExecutablePath.LastIndexOf(System.IO.Path.DirectorySeparatorChar);
      string strPath = Application.ExecutablePath.Substring(0, iEnd) + System.IO.Path.DirectorySeparatorChar + "Help.htm";
      // Help.htm is looked up beside the executable, as the resource file is.
      Process.Start("IExplore.exe", strPath);
    }

		private void miAbout_Click(object sender, System.EventArgs e)
		{
			FormAbout formAbout = new FormAbout();
			formAbout.ShowDialog(this);
		}

		public void Subscribe(CGame game)
		{
			// Both handlers are needed: the game's new-game event can start the bonus flow, and
			// its end event repaints the window.
			game.OnNewGame += new CGame.OnNewGameHandler(this.OnNewGame);
			game.OnEndGame += new CGame.OnEndGameHandler(this.OnEndGame);
		}
    public void OnNewGame(Object game, OnNewGameEventArgs args)
		{
      // Forwards the score carried by the event, so a positive score goes through the bonus branch
      // of OnNewGame.
      OnNewGame(args.m_iStartScore);
		}

		public void OnEndGame(Object game, System.EventArgs args)
		{
			this.Invalidate();
		}

		private void InvalidateCellsRect(System.Boolean bRedo)
		{
			if (null == m_game) return;

			CRedoUndo redoUndo = m_game.GetRedoUndo();
			// Nothing to repaint while the redo/undo history is empty.
			if (1 > redoUndo.GetCount()) return;

			ArrayList arrayList = redoUndo.GetCurrent(bRedo);

			// Index 0 of the entry is skipped; the items from index 1 are cell moves. Example:
			// game rect at (0, 25) with 30x30 shapes and a move at column 2, row 3 invalidates
			// (60, 115, 30, 30).
			for (int iShape = 1; iShape < arrayList.Count; ++iShape)
			{
				CFromTo cFromTo = (CFromTo) arrayList[iShape];
				Rectangle rectWhole = m_game.GetGameRect();
				Rectangle rectShape = new Rectangle(rectWhole.Left + m_game.GetShapeWidth() * cFromTo.iColumn,
																						rectWhole.Top + m_game.GetShapeHeight() * cFromTo.iRow,
																						m_game.GetShapeWidth(),
																						m_game.GetShapeHeight());
				this.Invalidate(rectShape);
			}

			// get the redraw the score number
			Graphics g = this.CreateGraphics();
			// The score is invalidated and also drawn right away through a temporary Graphics,
			// which is disposed.
			this.Invalidate(m_game.GetScoreNumberRect(g));
			m_game.DrawScore(g);
			g.Dispose();
		}

		private void UpdateUndoRedoToolbarBtn()
		{
			if (null != m_game)
			{
				tbBtnUndo.Enabled = m_game.CanUndo();
				tbBtnRedo.Enabled = m_game.CanRedo();
				// Each menu item copies the state of its toolbar button, so both always agree.
				miUndo.Enabled = tbBtnUndo.Enabled;
				miRedo.Enabled = tbBtnRedo.Enabled;
			}
			else
			{
				tbBtnUndo.Enabled = false;
				tbBtnRedo.Enabled = false;
				miUndo.Enabled = false;
				miRedo.Enabled = false;
			}
		}

		private void UpdateInflateDeflateBtn()
		{
			// Deflate stays enabled while the window is larger than the minimum in either
			// dimension; Inflate stays enabled while it is smaller than the primary monitor in
			// either dimension.
			if (this.Size.Width > this.MinimumSize.Width || this.Size.Height > this.MinimumSize.Height)
			{
				m_tbBtnDeflate.Enabled = true;
				m_miDeflate.Enabled = true;
			}
			else
			{
				m_tbBtnDeflate.Enabled = false;
				m_miDeflate.Enabled = false;
			}
			if (this.Size.Width < SystemInformation.PrimaryMonitorSize.Width || this.Size.Height < SystemInformation.PrimaryMonitorSize.Height)
			{
				m_tbBtnInflate.Enabled = true;
				m_miInflate.Enabled = true;
			}
			else
			{
				m_tbBtnInflate.Enabled = false;
				m_miInflate.Enabled = false;
			}
		}

		private Rectangle GetClientRect()
		{
			Rectangle mainFormRect = new Rectangle(this.ClientRectangle.X, 
																						 this.ClientRectangle.Y, 
																						 this.ClientRectangle.Width, 
																						 this.ClientRectangle.Height);
			Rectangle tbMainRect = new Rectangle(toolBarMain.ClientRectangle.X, 
																					 toolBarMain.ClientRectangle.Y, 
																					 toolBarMain.ClientRectangle.Width, 
																					 toolBarMain.ClientRectangle.Height);
			// The toolbar takes the top strip. Example: a 342x393 client area with a 25-pixel
			// toolbar gives (0, 25, 342, 368).
			mainFormRect.Y += tbMainRect.Height;
			mainFormRect.Height -= tbMainRect.Height;

			return mainFormRect;
		}

    /// <summary>
    /// The first tick has the bonus dialog opened modally as soon as the handler returns; a timer
    /// does not re-enter a Tick handler that is still running. The timer keeps firing while that
    /// dialog's message loop runs, and those later ticks only count up. On the third count the
    /// timer stops, the dialog is closed and disposed and a new game starts with the stored bonus
    /// score. With the 3000 ms interval, this is about 9 s.
    /// </summary>
    private void TimerOnTick(Object obj, EventArgs ea) 
    {
      if (null == m_formBonus)
      {
        m_formBonus = new CFormBonus("Bonus!", Color.Blue, Color.Red);
        // The delegate captures this local copy, so setting m_formBonus to null later does not
        // change the dialog it shows.
        CFormBonus formBonus = m_formBonus;
        BeginInvoke((MethodInvoker)delegate { formBonus.ShowDialog(); });
      }

      m_iBonusInterval++;
      // Respond to the timeout...
      if (3 <= m_iBonusInterval)
      {
        m_timerBonus.Enabled = false;
        m_formBonus.Close();
        m_formBonus.Dispose();
        m_formBonus = null;
        m_iBonusInterval = 0;
        // m_iBonusScore is still nonzero here, so OnNewGame starts the game instead of starting
        // another bonus wait.
        OnNewGame(m_iBonusScore);
      }
    }

    #endregion

    #region Registry
    private void SaveFormPosition()
    {
      Microsoft.Win32.RegistryKey regKey = Microsoft.Win32.Registry.CurrentUser.OpenSubKey(COptions.strOptionsRegKey, true);
      if (null == regKey)
      {
        // The options key is created if it is missing, so the first close still saves the bounds.
        regKey = Microsoft.Win32.Registry.CurrentUser.CreateSubKey(COptions.strOptionsRegKey);
        if (null == regKey)
        {
          return;
        }
      }

      // A minimized window keeps its normal place and size in RestoreBounds.
      Rectangle rectBounds = (FormWindowState.Minimized == this.WindowState) ? this.RestoreBounds : this.Bounds;
      try
      {
        regKey.SetValue("FrmLeft", rectBounds.Left);
        regKey.SetValue("FrmTop", rectBounds.Top);
        regKey.SetValue("FrmWidth", rectBounds.Width);
        regKey.SetValue("FrmHeight", rectBounds.Height);
      }
      catch { }
      regKey.Close();
    }

    private void RestoreFormPosition()
    {
      Microsoft.Win32.RegistryKey regKey = Microsoft.Win32.Registry.CurrentUser.OpenSubKey(COptions.strOptionsRegKey);
      if (null != regKey)
      {
        try
        {
          // The defaults apply to each missing value. A stored value that is not an int throws;
          // values already set are kept and the rest are skipped.
          this.Left = (int) regKey.GetValue("FrmLeft", 200);
          this.Top = (int) regKey.GetValue("FrmTop", 200);
          this.Width = (int) regKey.GetValue("FrmWidth", 350);
          this.Height = (int) regKey.GetValue("FrmHeight", 440);
        }
        catch { }
        regKey.Close();
      }
    }

    #endregion

    #region License
    private bool CheckLicenseOnInit()
    {
      bool bLicenseValid = false;
      Common.License.ProductLicense pl = new Common.License.ProductLicense(Common.License.LicenseConstants.EnumProductLine.eplShapes);
      bLicenseValid = pl.LicenseFNameExist();

      // A product file size of zero or less counts as no license, even when the license file
      // exists.
      if (0 >= pl.GetProdFileSize())
      {
        bLicenseValid = false;
      }

      if (bLicenseValid == false)
      {
        // Create a new license for Shapes
        Common.License.FormLicense formLic = new Common.License.FormLicense(Common.License.LicenseConstants.EnumProductLine.eplShapes, false, this);
        // After the create dialog closes, CheckLicense still decides the result.
        formLic.ShowDialog();
      }
      else
      {
        UpdateLicense();
      }

      return CheckLicense();    
    }

    private bool CheckLicense()
    {
      Common.License.ProductLicense pl = new Common.License.ProductLicense(Common.License.LicenseConstants.EnumProductLine.eplShapes);
      _enumLicExistence = pl.IsValidLicense();
      if (_enumLicExistence == Common.License.LicenseConstants.EnumLicenseExistence.eleTrialExpired)
      {
        // Renew the license
        Common.License.FormLicense formLic = new Common.License.FormLicense(Common.License.LicenseConstants.EnumProductLine.eplShapes, true, this);
        // An expired trial passes only if the renewal dialog returns OK.
        if (System.Windows.Forms.DialogResult.OK != formLic.ShowDialog())
        {
          // Don't open the form for empty license
          return false;
        }
      }
      else if (_enumLicExistence == Common.License.LicenseConstants.EnumLicenseExistence.eleNoFile)
      {
        // fatal error during license check
        System.Windows.Forms.MessageBox.Show("A fatal error occurred. Please contact Tortavio Software support. Sorry for the inconvenience.",
          "Shapes", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Error );
        return false;
      }

      // Any result other than an expired trial or no file counts as valid.
      return true;
    }

    private void UpdateLicense()
    {
      // License data is written on exit only when CheckLicense found a trial license.
      if (Common.License.LicenseConstants.EnumLicenseExistence.eleTrial == _enumLicExistence)
      {
        Common.License.ProductLicense pl = new Common.License.ProductLicense(Common.License.LicenseConstants.EnumProductLine.eplShapes);
        pl.UpdateLicenseDataOnExit();
      }
    }

    #endregion
	}
}
