/*
 * Renders the main window to a bitmap and compares single pixels with the source images, covering
 * the table, the dealt cards, the face-down dealer card, the window skin and the close button.
 * Every sample point is worked out from graphics.xml offsets and resource areas, so changing those
 * in the data moves the sampled points with them.
 */
using System.Drawing;
using System.Linq;
using garviNo.Classes.Game;
using garviNo.Forms;
using garviNo.Helpers;
using libbtn;
using Xunit;

namespace garviNo.Tests
{
    public class RenderTests
    {
        [Fact]
        public void TheTableShowsTheDealtCardsAndTheDealersCardFaceDown()
        {
            Ui.Run(() =>
            {
                FrmMain main = Ui.StartMain();
                main.Show();
                AppUtils.Settings.GameSettings.Players = 1;
                main.NewGame();
                // Seat 0 is sampled below as the dealer and seat 2 as the player.
                GamePlayData.Players[0].Cards.AddRange(new[] {Ui.Card(10), Ui.Card(7)});
                GamePlayData.Players[2].Cards.AddRange(new[] {Ui.Card(9), Ui.Card(5)});

                var offsets = GamePlayData.GraphicsData.MainPlayers.CardOffsets.OffsetList;
                Color table = GamePlayData.BackGround.GetPixel(600, 300);
                Color card = GamePlayData.MasterCards[8].Image.GetPixel(35, 48);
                Color back = GamePlayData.DeckBack.GetPixel(35, 48);

                using (var bitmap = new Bitmap(main.ClientSize.Width, main.ClientSize.Height))
                {
                    main.DrawToBitmap(bitmap, new Rectangle(Point.Empty, main.ClientSize));

                    Point player = offsets[2].Location;
                    Point dealer = offsets[0].Location;
                    Assert.Equal(card.ToArgb(), bitmap.GetPixel(player.X + 35, player.Y + 48).ToArgb());
                    Assert.Equal(card.ToArgb(), bitmap.GetPixel(dealer.X + 5, dealer.Y + 48).ToArgb());
                    // The dealer's second card lies one Offset along from the first and must show
                    // the deck back, because the dealer's turn has not begun.
                    Assert.Equal(back.ToArgb(), bitmap.GetPixel(dealer.X + offsets[0].Offset.X + 35, dealer.Y + 48).ToArgb());
                    // A point away from the seats must still show the plain table.
                    Assert.Equal(table.ToArgb(), bitmap.GetPixel(600, 300).ToArgb());
                }

                // A card turned by -270 degrees lies as one turned by 90, inside its bitmap.
                using (Bitmap turned = DrawingUtils.Rotate(GamePlayData.MasterCards[8].Image, -270, Color.Transparent))
                    Assert.Equal(card.ToArgb(), turned.GetPixel(48, 35).ToArgb());

                main.StopGame();
                main.Close();
            });
        }

        [Fact]
        public void TheSkinFramesTheWindowAndItsCloseButtonClosesIt()
        {
            Ui.Run(() =>
            {
                FrmMain main = Ui.StartMain();
                // A resize while hidden is still raised, so layout and Resize handlers run.
                bool resized = false;
                main.Resize += (s, e) => resized = true;
                // The client is widened by 20 pixels while the window is still hidden.
                main.ClientSize = new Size(main.ClientSize.Width + 20, main.ClientSize.Height);
                Assert.True(resized);

                main.Show();
                bool closed = false;
                main.FormClosed += (s, e) => closed = true;
                var caption = GamePlayData.GraphicsData.GetResourceByName("CAPTION_LEFT").ImageArea;
                var edge = GamePlayData.GraphicsData.GetResourceByName("EDGE_RIGHT").ImageArea;

                using (var bitmap = new Bitmap(main.ClientSize.Width, main.ClientSize.Height))
                {
                    main.DrawToBitmap(bitmap, new Rectangle(Point.Empty, main.ClientSize));

                    // The corner pixel must match the same spot inside CAPTION_LEFT's area of the
                    // skin image.
                    Assert.Equal(main.WindowImage.GetPixel(caption.X + 2, caption.Y + 2).ToArgb(), bitmap.GetPixel(2, 2).ToArgb());
                    // The right edge is sampled halfway down, edge.Width in from the right side;
                    // with a client 1000 pixels wide and an edge 10 pixels wide, that is x 992.
                    Assert.Equal(main.WindowImage.GetPixel(edge.X + 2, edge.Y + 2).ToArgb(),
                        bitmap.GetPixel(main.ClientSize.Width - edge.Width + 2, main.ClientSize.Height / 2).ToArgb());
                    // Inside the frame, the table background must give the same pixel as its own
                    // image at these coordinates.
                    Assert.Equal(GamePlayData.BackGround.GetPixel(400, 250).ToArgb(), bitmap.GetPixel(400, 250).ToArgb());
                }

                // The close button is found by its CLOSE Tag, and Single throws unless exactly one
                // button has it.
                main.Controls.OfType<CButton>().Single(b => (string) b.Tag == "CLOSE").PerformClick();
                Assert.True(closed);
            });
        }
    }
}
