/*
 * Drives the message box and the About dialog through their fades and checks the result each one
 * returns.
 */
using System.Windows.Forms;
using garviNo.Classes.Game;
using garviNo.Forms;
using Xunit;

namespace garviNo.Tests
{
    public class DialogTests
    {
        public DialogTests()
        {
            Ui.Data();
        }

        [Fact]
        public void AMessageBoxFadesInAndReturnsTheButtonPressed()
        {
            Ui.Run(() =>
            {
                bool fadedIn = false;
                Ui.WhenShown<FrmMessage>(box =>
                {
                    // The flag is set inside the callback, so the assertion after Show proves the
                    // callback ran before the modal box returned.
                    fadedIn = true;
                    Ui.Click(box, "Yes");
                });

                Assert.Equal(DialogResult.Yes, MyMessageBox.Show("Play again?", "You have lost!", MessageBoxButtons.YesNo));
                Assert.True(fadedIn);
            });
        }

        [Fact]
        public void AboutClosesWithOkOnlyAfterItsFadeOut()
        {
            Ui.Run(() =>
            {
                using (var about = new FrmAbout())
                {
                    Ui.WhenShown<FrmAbout>(dialog => Ui.Click(dialog, "Done"));

                    Assert.Equal(DialogResult.OK, about.ShowDialog());
                    // An Opacity of 0 after ShowDialog returns shows that the dialog closed only
                    // once its fade-out had finished.
                    Assert.Equal(0, about.Opacity);
                }
            });
        }
    }
}
