/*
 * Checks that the shipped data loads into GamePlayData's static card, chip and image data, and
 * that sounds.xml deserializes with the expected counts. The three lists are cleared before
 * GamePlayData.Initialize because they are static and can already hold entries, and the counts
 * asserted below rely on them starting empty.
 */
using System;
using System.Linq;
using garviNo.Classes.Game;
using garviNo.Classes.Sound;
using garviNo.Helpers;
using Xunit;

namespace garviNo.Tests
{
    public class DataTests
    {
        [Fact]
        public void TheShippedDataLoadsCardsChipsImagesAndSounds()
        {
            Ui.Data();
            GamePlayData.MasterCards.Clear();
            GamePlayData.Cards.Clear();
            GamePlayData.MasterChips.Clear();

            GamePlayData.Initialize();

            Assert.Equal(52, GamePlayData.Cards.Count);
            Assert.Equal(Enumerable.Range(0, 52), GamePlayData.Cards.Select(c => c.Index));
            // The first 13 values are 11, then 2 through 10, then 10 three more times, so each
            // card's value follows from its place in the data.
            Assert.Equal(new[] {11, 2, 3, 4, 5, 6, 7, 8, 9, 10, 10, 10, 10}, GamePlayData.Cards.Take(13).Select(c => c.Value));
            Assert.Equal(52, GamePlayData.MasterCards.Count);
            // The face images must follow the deck's suit order card by card.
            Assert.Equal(GamePlayData.Cards.Select(c => c.Suit), GamePlayData.MasterCards.Select(c => c.Suit));
            Assert.Equal(new System.Drawing.Size(71, 96), GamePlayData.MasterCards[51].Image.Size);
            Assert.NotNull(GamePlayData.DeckBack);
            Assert.Equal(new[] {10, 20, 50, 100, 500, 1000, 2000, 5000}, GamePlayData.MasterChips.Select(c => c.Value));
            Assert.NotNull(GamePlayData.BackGround);
            Assert.NotNull(GamePlayData.DialogBackground);
            Assert.NotNull(GamePlayData.BettingBackground);
            Assert.NotNull(GamePlayData.ButtonsBackground);
            Assert.NotNull(GamePlayData.Highlight);
            Assert.NotNull(GamePlayData.DealerHighlight);

            var sounds = new Sounds();
            Assert.True(XmlSerialize<Sounds>.Load(AppUtils.AppPath(@"\data\sounds.xml"), ref sounds));
            Assert.Equal(2, sounds.Dealers.Dealer.Count);
            Assert.Equal(21, sounds.VoiceData.Number.Count);
            // sounds.xml needs one voice event entry for each DealerVoiceEvent member, so a new
            // member needs a new entry.
            Assert.Equal(Enum.GetValues(typeof(DealerVoiceEvent)).Length, sounds.VoiceData.Event.Count);
        }
    }
}
