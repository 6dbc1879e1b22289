/*
 * Paints the table each time the control repaints: the background first, then, while a game is
 * playing, each seat's highlight, cards, bet, insurance and money chips and text, then one status
 * line, and last the window skin through the base painter. Seat i takes its positions from index i
 * of the offset lists in GamePlayData.GraphicsData.MainPlayers, so every list read for a seat
 * needs an entry at that seat's index. All state comes from the static GamePlayData, which this
 * class only reads and never keeps a copy of.
 */
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using garviNo.Classes.Game;
using garviNo.Classes.Player;
using garviNo.Helpers;
using static garviNo.Classes.Game.GraphicsData.Offsets;

namespace garviNo.Controls
{
    /// <summary>
    /// Paints the table and the game in play from GamePlayData, under the window skin that
    /// WindowRenderer draws. Offset list [i] of graphics.xml's players belongs to seat i.
    /// </summary>
    public class GameRenderer : WindowRenderer
    {
        protected override void OnPaint(PaintEventArgs e)
        {
            // A hidden control skips all painting, the skin included, because base.OnPaint is
            // never reached.
            if (!Visible)
            {
                return;
            }

            Graphics g = e.Graphics;
            g.DrawImage(GamePlayData.BackGround, ClientRectangle);

            // Outside a game only the background and the skin are drawn.
            if (GamePlayData.GamePlaying)
            {
                GraphicsData.Players offsets = GamePlayData.GraphicsData.MainPlayers;

                // Indexed loops, since the round's worker thread deals cards while this paints.
                for (int i = 0; i < GamePlayData.Players.Count; i++)
                {
                    IPlayer player = GamePlayData.Players[i];

                    // Only the seat whose turn it is gets the highlight, and only once it holds a
                    // card.
                    if (i == GamePlayData.CurrentPlayer && player.Cards.Count > 0)
                        DrawHighlight(g, player, offsets.HighlightOffsets.OffsetList[i]);

                    DrawCards(g, player, offsets.CardOffsets.OffsetList[i]);
                    DrawChips(g, player.CurrentBet, offsets.BetOffsets.OffsetList[i].Location);
                    DrawChips(g, player.Insurance, offsets.InsuranceOffsets.OffsetList[i].Location);

                    // A split hand shows its bet and insurance but no money stack, as
                    // DrawPlayerText also leaves out the money line for it.
                    if (!player.IsSplit)
                        DrawChips(g, player.Money, offsets.MoneyOffsets.OffsetList[i].Location);

                    DrawPlayerText(g, player, offsets.TextOffsets.OffsetList[i]);
                }

                // Drawn after every seat, so the status line lies over them.
                DrawState(g);
            }

            base.OnPaint(e);
        }

        /// <summary>
        /// The dealer's second card stays face down until the dealer's turn has begun.
        /// </summary>
        private static bool IsHidden(IPlayer player, int card)
        {
            // Card index 1 is the second card dealt; a dealer holding 9 and 5 before HasBegunTurn
            // shows the 9 and the deck back in place of the 5.
            return player.IsDealer && card == 1 && !player.HasBegunTurn;
        }

        private static void DrawHighlight(Graphics g, IPlayer player, OffsetData offset)
        {
            // The dealer's highlight is built from the hand and the card spacing on each call, so
            // it is disposed after drawing; other seats reuse the one GamePlayData.Highlight
            // bitmap on every paint, so it is left undisposed.
            if (player.IsDealer)
            {
                using (Bitmap highlight = DrawingUtils.GetCardHighlight(player, offset.Offset))
                    g.DrawImage(highlight, offset.Location.X, offset.Location.Y, highlight.Width, highlight.Height);
            }
            else
            {
                Bitmap highlight = GamePlayData.Highlight;
                g.DrawImage(highlight, offset.Location.X, offset.Location.Y, highlight.Width, highlight.Height);
            }
        }

        private static void DrawCards(Graphics g, IPlayer player, OffsetData offset)
        {
            Point location = offset.Location;

            for (int j = 0; j < player.Cards.Count; j++)
            {
                // The face comes from MasterCards at the card's Index, and a hidden card shows the
                // deck back instead.
                Bitmap image = IsHidden(player, j)
                    ? GamePlayData.DeckBack
                    : GamePlayData.MasterCards[player.Cards[j].Index].Image;

                // A rotated copy is made only for an angled seat and freed after drawing, while
                // seats with no angle draw the image as it is.
                if (offset.Angle != 0)
                {
                    using (Bitmap rotated = DrawingUtils.Rotate(image, offset.Angle, Color.Transparent))
                        g.DrawImage(rotated, location.X, location.Y, rotated.Width, rotated.Height);
                }
                else
                {
                    g.DrawImage(image, location.X, location.Y, image.Width, image.Height);
                }

                // Point is a struct, so only the local copy moves; with Location (100,50) and
                // Offset (15,0) the cards land at x 100, 115 and 130.
                location.Offset(offset.Offset);
            }
        }

        /// <summary>
        /// Stacks the chips of an amount, each next chip moved up by its own YOffset.
        /// </summary>
        private static void DrawChips(Graphics g, int money, Point location)
        {
            // Each value is matched to the first MasterChips entry with that value, and First
            // throws if no chip has it. Because location is a copy, moving it up the stack leaves
            // the caller's point as it was.
            foreach (int value in GamePlayData.TranslateMoneyToChips(money))
            {
                var chip = GamePlayData.MasterChips.First(c => c.Value == value);
                g.DrawImage(chip.Image, location.X, location.Y, chip.Image.Width, chip.Image.Height);
                // A chip with YOffset 4 drawn at y 300 puts the next chip at y 296.
                location.Y -= chip.YOffset;
            }
        }

        /// <summary>
        /// Name, money and the hand's total, one line each; a seat shows only what it has.
        /// </summary>
        private static void DrawPlayerText(Graphics g, IPlayer player, OffsetData offset)
        {
            string text = player.Name;

            if (!player.IsDealer && !player.IsSplit)
                text += "\n" + AppUtils.FormatCurrency(player.Money);

            // The total appears once a card is dealt, but not while the dealer's second card is
            // hidden, so the total cannot give that card away; a dealer with one card still shows
            // it.
            if (player.Cards.Count > 0 && !(player.Cards.Count > 1 && IsHidden(player, 1)))
                text += "\n" + player.HandValue;

            // A seat with no name and nothing else to show draws no text.
            if (string.IsNullOrEmpty(text))
                return;

            // The font is made at the offset's Size on each call and disposed once drawn.
            // TrimStart drops the newline left by an empty name, so "\n21" becomes "21".
            using (var font = new Font("Segoe UI", offset.Size, FontStyle.Bold))
                DrawingUtils.DrawCenteredText(g, text.TrimStart('\n'), offset.Location, font, Color.White);
        }

        /// <summary>
        /// One line for the states of the round that tell the player something.
        /// </summary>
        private void DrawState(Graphics g)
        {
            // CurrentPlayer can point past the last seat, and then no player is taken.
            IPlayer player = GamePlayData.CurrentPlayer < GamePlayData.Players.Count
                ? GamePlayData.Players[GamePlayData.CurrentPlayer]
                : null;
            // A split hand is announced under its Owner's name, so the player's second hand
            // carries the player's own name.
            string name = player == null ? null : player.IsSplit ? player.Owner.Name : player.Name;
            string text;

            switch (GamePlayData.GamePlayState)
            {
                case GamePlayState.Welcome:
                    text = "Welcome to the table!";
                    break;
                case GamePlayState.Betting:
                    text = "Place your bets";
                    break;
                case GamePlayState.Insurance:
                    text = "Insurance?";
                    break;
                case GamePlayState.DeckReshuffle:
                    text = "Reshuffling the deck";
                    break;
                case GamePlayState.PlayerBust:
                    text = name + " busts!";
                    break;
                case GamePlayState.PlayerWins:
                    text = name + " wins " + AppUtils.FormatCurrency(player.CurrentWin);
                    break;
                case GamePlayState.PlayerLoses:
                    text = name + " loses " + AppUtils.FormatCurrency(player.CurrentLoss);
                    break;
                case GamePlayState.PlayerPush:
                    text = "Push: " + name + " gets " + AppUtils.FormatCurrency(player.CurrentWin) + " back";
                    break;
                case GamePlayState.InsurancePays:
                    text = "Insurance pays " + name + " " + AppUtils.FormatCurrency(player.CurrentWin);
                    break;
                case GamePlayState.DealerWins:
                    text = "Dealer wins";
                    break;
                // Any other state draws no status line.
                default:
                    return;
            }

            // Placed three quarters across the client width and 80 pixels down, so a client 1000
            // pixels wide puts it at x 750.
            using (var font = new Font("Segoe UI", 14f, FontStyle.Bold))
                DrawingUtils.DrawCenteredText(g, text, new Point(ClientSize.Width * 3 / 4, 80), font, Color.Gold);
        }
    }
}
