/*
 * Drives the game from start-up as a user would. Ui.StartMain runs the loading screen to its end,
 * the New Game dialog is answered through a menu click, and End Game stops play. A second test
 * changes the window's place, size and game settings, closes it and clears the settings in memory,
 * then checks that a new FrmMain brings them back.
 */
using System.Linq;
using System.Windows.Forms;
using garviNo.Classes.Game;
using garviNo.Forms;
using garviNo.Helpers;
using Xunit;

namespace garviNo.Tests
{
    public class StartTests
    {
        [Fact]
        public void StartLoadsTheDataSkinsTheMainWindowAndNewGameRunsUntilEndGame()
        {
            Ui.Run(() =>
            {
                // Returns once the loading screen's message loop ends, so the window image and
                // cards are in place for the asserts.
                FrmMain main = Ui.StartMain();

                Assert.NotNull(main.WindowImage);
                Assert.Empty(Application.OpenForms.OfType<FrmLoading>());
                Assert.NotEmpty(GamePlayData.MasterCards);

                main.Show();
                bool started = false, stopped = false;
                main.GameStarted += () => started = true;
                main.GameStopped += () => stopped = true;
                var menu = main.Controls.OfType<MenuStrip>().Single().Items.Cast<ToolStripItem>().ToList();

                // A blank name is refused with a message; then a name starts the game.
                bool refused = false;
                // Queued on a timer before the menu click, so it can act while that click is still
                // showing the dialog.
                Ui.WhenShown<FrmNewGame>(dialog =>
                {
                    dialog.Controls.OfType<TextBox>().Single().Text = "";
                    // Registered before the first Begin, so the refusal message is answered while
                    // that click is still running.
                    Ui.WhenShown<FrmMessage>(message =>
                    {
                        refused = true;
                        Ui.Click(message, "Ok");
                    });
                    Ui.Click(dialog, "Begin");
                    dialog.Controls.OfType<TextBox>().Single().Text = "Ada";
                    Ui.Click(dialog, "Begin");
                });
                menu.Single(i => i.Text == "New Game").PerformClick();

                Assert.True(refused);
                Assert.True(started);
                Assert.True(GamePlayData.GamePlaying);
                Assert.Equal("Ada", AppUtils.Settings.GameSettings.Name);
                Assert.Contains(GamePlayData.Players, p => p.Name == "Ada");

                ToolStripItem endGame = menu.Single(i => i.Text == "End Game");
                // End Game is enabled while a game runs and disabled again once it stops.
                Assert.True(endGame.Enabled);
                endGame.PerformClick();

                Assert.True(stopped);
                Assert.False(GamePlayData.GamePlaying);
                Assert.False(endGame.Enabled);
                main.Close();
            });
        }

        [Fact]
        public void SettingsWrittenOnCloseAreReadOnTheNextStart()
        {
            Ui.Run(() =>
            {
                FrmMain main = Ui.StartMain();
                main.Show();
                main.Location = new System.Drawing.Point(150, 120);
                main.ClientSize = new System.Drawing.Size(820, 520);
                AppUtils.Settings.GameSettings.Name = "Grace";
                AppUtils.Settings.GameSettings.Difficulty = 2;
                AppUtils.Settings.GameSettings.Players = 3;
                main.Close();

                // A fresh SettingsData empties the settings in memory, so the values asserted
                // below come from what the new FrmMain loads.
                AppUtils.Settings = new Classes.AppSettings.SettingsData();
                var next = new FrmMain();

                Assert.Equal("Grace", AppUtils.Settings.GameSettings.Name);
                Assert.Equal(2, AppUtils.Settings.GameSettings.Difficulty);
                Assert.Equal(3, AppUtils.Settings.GameSettings.Players);
                Assert.Equal(new System.Drawing.Point(150, 120), next.Location);
                Assert.Equal(new System.Drawing.Size(820, 520), next.ClientSize);
                next.Dispose();
            });
        }
    }
}
