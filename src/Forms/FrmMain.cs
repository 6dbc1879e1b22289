/*
 * Runs the main window: it loads the saved settings before building its menu, applies the saved
 * position and size, starts the music once the window is shown, and writes the position and size
 * back while closing. Every menu item carries a Tag, and one shared click handler switches on it,
 * so a new item needs both a Tag and a case. End Game is enabled only while
 * GamePlayData.GamePlaying is true, and it is refreshed whenever the base container raises
 * GameStarted or GameStopped.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using garviNo.Classes.AppSettings;
using garviNo.Classes.Game;
using garviNo.Classes.Sound;
using garviNo.Controls;
using garviNo.Helpers;

namespace garviNo.Forms
{
    /// <summary>
    /// The main window: the table, its menu, the settings kept between runs and the music. It is
    /// built before anything is loaded, so its constructor touches no graphics or sounds.
    /// </summary>
    public class FrmMain : GameContainer
    {
        /// <summary>
        /// The settings file in the user's data folder.
        /// </summary>
        private static readonly string SettingsFile = AppUtils.AppPath(@"\garviNo\settings.xml", true);

        private MenuStrip _menu;
        private ToolStripMenuItem _mnuNewGame;
        private ToolStripMenuItem _mnuEndGame;
        private ToolStripMenuItem _mnuSettings;
        private ToolStripMenuItem _mnuAbout;

        public FrmMain()
        {
            // A missing file leaves the defaults of SettingsData.
            XmlSerialize<SettingsData>.Load(SettingsFile, ref AppUtils.Settings);

            // Must run before the handlers below are attached, because it creates the menu items
            // they attach to.
            Initialize();

            // These read the settings that were just loaded, so the window reopens where it was
            // and at the size it had.
            Location = AppUtils.Settings.ApplicationSettings.WinLocation;
            ClientSize = AppUtils.Settings.ApplicationSettings.WinSize;

            _mnuNewGame.Click += MenuClick;
            _mnuEndGame.Click += MenuClick;
            _mnuSettings.Click += MenuClick;
            _mnuAbout.Click += MenuClick;

            GameStarted += OnGameStartedStopped;
            GameStopped += OnGameStartedStopped;
        }

        protected override void OnShown(EventArgs e)
        {
            base.OnShown(e);
            SoundManager.MusicPlayback();
        }

        /// <summary>
        /// The open betting or buttons strip moves with the window.
        /// </summary>
        protected override void OnMove(EventArgs e)
        {
            base.OnMove(e);
            BeginMove();
        }

        protected override void OnFormClosing(FormClosingEventArgs e)
        {
            // A running game is stopped first, the same step that End Game takes.
            if (GamePlayData.GamePlaying)
                StopGame();

            // ClientSize, not Size, is stored, to match the way the constructor restores it.
            AppUtils.Settings.ApplicationSettings.WinLocation = Location;
            AppUtils.Settings.ApplicationSettings.WinSize = ClientSize;
            XmlSerialize<SettingsData>.Save(SettingsFile, AppUtils.Settings);

            base.OnFormClosing(e);
        }

        private void Initialize()
        {
            _mnuNewGame = new ToolStripMenuItem {Tag = "NEW", Text = "New Game"};
            _mnuEndGame = new ToolStripMenuItem {Enabled = false, Tag = "END", Text = "End Game"};
            _mnuSettings = new ToolStripMenuItem {Tag = "SETTINGS", Text = "Audio Settings"};
            _mnuAbout = new ToolStripMenuItem {Tag = "ABOUT", Text = "About"};

            // Left in the caption bar, clear of the minimize and close buttons on the right.
            _menu = new MenuStrip
            {
                AutoSize = true,
                BackColor = Color.Transparent,
                Dock = DockStyle.None,
                Location = new Point(8, 5)
            };

            _menu.Items.AddRange(new ToolStripItem[] {_mnuNewGame, _mnuEndGame, _mnuSettings, _mnuAbout});
            Controls.Add(_menu);
            Text = "BlackJack";
        }

        private void OnGameStartedStopped()
        {
            // One handler serves both events, because it only mirrors the current GamePlaying
            // flag.
            _mnuEndGame.Enabled = GamePlayData.GamePlaying;
        }

        private void MenuClick(object sender, EventArgs e)
        {
            var item = (ToolStripMenuItem) sender;

            // The click sound plays for every item, even when a dialog is then cancelled.
            SoundManager.PlaySoundEffect("BUTTON_CLICK");

            switch (item.Tag.ToString())
            {
                case "NEW":
                    using (var frm = new FrmNewGame())
                    {
                        // A cancelled New Game dialog returns here and leaves any running game as
                        // it is.
                        if (frm.ShowDialog(this) != DialogResult.OK)
                            return;
                    }

                    // A game already in play is stopped before NewGame starts the next one.
                    if (GamePlayData.GamePlaying)
                        StopGame();

                    NewGame();
                    break;

                case "END":
                    StopGame();
                    break;

                case "SETTINGS":
                    using (var frm = new FrmSettings())
                        frm.ShowDialog(this);
                    break;

                case "ABOUT":
                    using (var frm = new FrmAbout())
                        frm.ShowDialog(this);
                    break;
            }
        }
    }
}
