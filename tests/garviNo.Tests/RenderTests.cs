using System.Drawing;
using garviNo.Classes.Game;
using garviNo.Forms;
using garviNo.Helpers;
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
                    Assert.Equal(back.ToArgb(), bitmap.GetPixel(dealer.X + offsets[0].Offset.X + 35, dealer.Y + 48).ToArgb());
                    Assert.Equal(table.ToArgb(), bitmap.GetPixel(600, 300).ToArgb());
                }

                main.StopGame();
                main.Close();
            });
        }
    }
}
