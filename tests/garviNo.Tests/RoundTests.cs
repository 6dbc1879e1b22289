/*
 * Exercises a blackjack round, first end to end and then rule by rule. One test runs a full bet,
 * deal, stand and settle cycle through the real windows. Others check hand values, splitting and
 * the computer's choices on bare player objects, and bet limits through the betting form. The rest
 * cover payouts through the main window's private settlement, and deck reshuffling with a split
 * hand's double. Each body runs on the STA thread that Ui.Run starts, and hands are built from
 * Ui.Card values in which 11 is an ace. The game's data is static, so each test sets the table,
 * settings and player list it needs before acting.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using garviNo.Classes.Assets;
using garviNo.Classes.Game;
using garviNo.Classes.Player;
using garviNo.Forms;
using garviNo.Helpers;
using Xunit;

namespace garviNo.Tests
{
    public class RoundTests
    {
        /// <summary>
        /// Loads cards and sounds on the first construction only; Ui.Data returns at once while
        /// MasterCards already holds cards.
        /// </summary>
        public RoundTests()
        {
            Ui.Data();
        }

        private static HumanPlayer Hand(params int[] values)
        {
            return new HumanPlayer {Cards = values.Select(Ui.Card).ToList()};
        }

        private static ComputerPlayer ComputerHand(params int[] values)
        {
            return new ComputerPlayer {Cards = values.Select(Ui.Card).ToList(), Money = 1000, CurrentBet = 10};
        }

        [Fact]
        public void OneRoundIsBetDealtSatSettledAndTheNextRoundAsksForBets()
        {
            Ui.Run(() =>
            {
                FrmMain main = Ui.StartMain();
                main.Show();
                AppUtils.Settings.GameSettings.Players = 1;
                AppUtils.Settings.GameSettings.Difficulty = 1;
                main.NewGame();
                // Dealer 10 and 7 (no ace: no insurance), player 10 and 9.
                Ui.StackDeck(10, 10, 7, 9);
                // Index 0 of Players holds the dealer, as Settle also sets up; the human seat read
                // here sits at index 2.
                IPlayer human = GamePlayData.Players[2];

                FrmBetting betting = Ui.Open<FrmBetting>();
                // One press of the 'Ù' button raises the bet, and the assert below shows it at 20
                // once Bet! commits it.
                Ui.Click(betting, "Ù");
                Ui.Click(betting, "Bet!");
                Assert.Equal(20, human.CurrentBet);

                Ui.Click(Ui.Open<FrmButtons>(), "Sit");

                // Waits up to 40 seconds for a betting window other than the first, the sign that
                // this round has ended and the next has begun.
                Ui.WaitUntil(() => Application.OpenForms.OfType<FrmBetting>().Any(f => f != betting), 40);
                // The player's 19 beats the dealer's 17, so the 20 bet is taken from 1000 and 40
                // is paid back, leaving 1020.
                Assert.Equal(1000 - 20 + 40, human.Money);
                Assert.Equal(GamePlayState.Betting, GamePlayData.GamePlayState);

                main.Close();
            });
        }

        [Fact]
        public void AcesCountElevenThenOneAndOnlyAFreshPairSplits()
        {
            Ui.Run(() =>
            {
                HumanPlayer soft = Hand(11, 9, 5);
                bool hitEnded = false, busted = false;
                soft.HittingEnd += p => hitEnded = true;
                soft.Busted += p => busted = true;
                // With the ace at 11, 11 + 9 + 5 = 25 would bust, so the ace counts as 1 and the
                // hand is 15; EndHit raises HittingEnd rather than Busted.
                soft.EndHit();
                Assert.True(hitEnded);
                Assert.Equal(15, soft.HandValue);

                // A 10 brings the hand to 25 even with the ace at 1, so EndHit now raises Busted.
                soft.Cards.Add(Ui.Card(10));
                soft.EndHit();
                Assert.True(busted);

                HumanPlayer aces = Hand(11, 11);
                // BeginTurn sets CanSplit; two aces value 11 + 1 = 12 and still count as a pair.
                aces.BeginTurn();
                Assert.Equal(12, aces.HandValue);
                Assert.True(aces.CanSplit);

                HumanPlayer pair = Hand(8, 8);
                pair.BeginTurn();
                Assert.True(pair.CanSplit);

                HumanPlayer splitHand = Hand(8, 8);
                // A hand already marked as split may not split again, even holding a matching
                // pair.
                splitHand.IsSplit = true;
                splitHand.BeginTurn();
                Assert.False(splitHand.CanSplit);
            });
        }

        [Fact]
        public void TheComputerHitsOnSixteenStandsOnSeventeenAndDoublesOnEleven()
        {
            Ui.Run(() =>
            {
                var actions = new List<string>();
                // Hooks the three events that record the computer's choice and hands the player
                // back, so each turn can be chained onto one line.
                Func<ComputerPlayer, ComputerPlayer> watch = p =>
                {
                    p.HittingBegin += x => actions.Add("hit");
                    p.SittingEnd += x => actions.Add("sit");
                    p.DoublingEnd += x => actions.Add("double");
                    return p;
                };

                // 16 draws, 17 stands and 11 doubles; each BeginTurn adds exactly one entry to
                // actions, in call order.
                watch(ComputerHand(10, 6)).BeginTurn();
                watch(ComputerHand(10, 7)).BeginTurn();
                watch(ComputerHand(5, 6)).BeginTurn();

                Assert.Equal(new[] {"hit", "sit", "double"}, actions);
            });
        }

        [Fact]
        public void TheBetStaysBetweenTheTableMinimumThePlayersMoneyAndTheTableMaximum()
        {
            Ui.Run(() =>
            {
                GamePlayData.TableMinimum = 10;
                GamePlayData.TableMaximum = 200;
                AppUtils.Settings.GameSettings.Bet = 10;
                // A plain Form is set as the main window, so no FrmMain is built for this test.
                AppUtils.MainForm = new System.Windows.Forms.Form();
                var poor = new HumanPlayer {Money = 95};

                using (var betting = new FrmBetting(poor))
                {
                    betting.Show();
                    // The bet amount is the only label whose text starts with '$', which Single
                    // enforces.
                    var label = betting.Controls.OfType<System.Windows.Forms.Label>().Single(l => l.Text.StartsWith("$"));

                    // Twelve raises would pass 95, but the bet stops at the player's money.
                    for (int i = 0; i < 12; i++) Ui.Click(betting, "Ù");
                    Assert.Equal("$95", label.Text);

                    // Lowering from 95 takes off 10, to 85, rather than snapping to a round
                    // multiple.
                    Ui.Click(betting, "Ú");
                    Assert.Equal("$85", label.Text);
                    // Nine more steps of 10 from 85 would reach -5; the bet stops at the table
                    // minimum of 10.
                    for (int i = 0; i < 9; i++) Ui.Click(betting, "Ú");
                    Assert.Equal("$10", label.Text);
                }

                var rich = new HumanPlayer {Money = 1000};
                using (var betting = new FrmBetting(rich))
                {
                    betting.Show();
                    // Thirty raises would pass 200; the bet stops at the table maximum, and Bet!
                    // then takes 200 of the 1000.
                    for (int i = 0; i < 30; i++) Ui.Click(betting, "Ù");
                    Ui.Click(betting, "Bet!");
                }

                Assert.Equal(200, rich.CurrentBet);
                Assert.Equal(800, rich.Money);
            });
        }

        /// <summary>
        /// Settles the seats against the dealer through the main window's EvaluateWinLose.
        /// </summary>
        private static void Settle(IPlayer dealer, params IPlayer[] seats)
        {
            using (var main = new FrmMain())
            {
                // Reading Handle creates the window's handle before EvaluateWinLose is called on
                // this form.
                Assert.NotEqual(IntPtr.Zero, main.Handle);
                // The dealer goes first, at index 0, followed by the seats in the order given.
                GamePlayData.Players = new List<IPlayer> {dealer};
                GamePlayData.Players.AddRange(seats);
                GamePlayData.GamePlaying = true;

                Ui.Call(main, "EvaluateWinLose");
                // A seat's CurrentBet returns to 0 once it is settled; this waits, up to the
                // default 30 seconds, for every seat.
                Ui.WaitUntil(() => seats.All(s => s.CurrentBet == 0));
                GamePlayData.GamePlaying = false;
            }
        }

        [Fact]
        public void PayoutsFollowTheRules()
        {
            Ui.Run(() =>
            {
                // Against a dealer's 20, each seat bets 10 starting from 0 money: the blackjack
                // gets 10 + 15 = 25, 19 loses everything, 20 pushes for 10, and 5 + 6 + 10 = 21
                // wins 20.
                HumanPlayer blackJack = Hand(11, 10), lower = Hand(9, 10), equal = Hand(10, 10), higher = Hand(5, 6, 10);
                blackJack.HasBlackJack = true;
                foreach (var seat in new[] {blackJack, lower, equal, higher}) seat.CurrentBet = 10;
                Settle(Hand(10, 10), blackJack, lower, equal, higher);
                Assert.Equal(new[] {25, 0, 10, 20}, new[] {blackJack, lower, equal, higher}.Select(p => p.Money));

                HumanPlayer standing = Hand(10, 5);
                standing.CurrentBet = 10;
                // The dealer's 10 + 6 + 10 = 26 busts, so the standing 15 wins and gets 20.
                Settle(Hand(10, 6, 10), standing);
                Assert.Equal(20, standing.Money);

                // Insurance pays 2:1 and returns its stake, also beside a blackjack's push.
                HumanPlayer insured = Hand(10, 9), uninsured = Hand(10, 9), insuredBlackJack = Hand(11, 10);
                insured.CurrentBet = uninsured.CurrentBet = insuredBlackJack.CurrentBet = 10;
                insured.Insurance = insuredBlackJack.Insurance = 5;
                insuredBlackJack.HasBlackJack = true;
                HumanPlayer dealerBlackJack = Hand(11, 10);
                dealerBlackJack.HasBlackJack = true;
                // The insured 19 loses its 10 but gets 5 + 10 from insurance, 15; the insured
                // blackjack pushes for 10 and adds those 15, 25.
                Settle(dealerBlackJack, insured, uninsured, insuredBlackJack);
                Assert.Equal(15, insured.Money);
                Assert.Equal(0, uninsured.Money);
                Assert.Equal(25, insuredBlackJack.Money);
            });
        }

        [Fact]
        public void AReshuffleKeepsTheDeckWholeAndDoublingASplitHandCostsItsOwner()
        {
            Ui.Run(() =>
            {
                using (var main = new FrmMain())
                {
                    Assert.NotEqual(IntPtr.Zero, main.Handle);
                    AppUtils.Settings.GameSettings.Players = 1;
                    AppUtils.Settings.GameSettings.Difficulty = 1;
                    main.NewGame();

                    // Each pass moves 80 cards to the discard pile and reshuffles; the second
                    // RemoveRange would throw if the first reshuffle had not refilled the deck.
                    for (int round = 0; round < 2; round++)
                    {
                        GamePlayData.ThrowOutDeck.AddRange(GamePlayData.PlayingDeck.Take(80));
                        GamePlayData.PlayingDeck.RemoveRange(0, 80);
                        Ui.Call(main, "ReshuffleDeck");
                    }

                    // Equal distinct and total counts of 104 show that no card was lost or
                    // duplicated.
                    Assert.Equal(104, GamePlayData.PlayingDeck.Distinct().Count());
                    Assert.Equal(104, GamePlayData.PlayingDeck.Count);
                    Assert.Empty(GamePlayData.ThrowOutDeck);

                    // Players[1] is the split seat and Players[2] the human who owns it.
                    IPlayer split = GamePlayData.Players[1], owner = GamePlayData.Players[2];
                    owner.Money = 500;
                    split.Cards.AddRange(new[] {Ui.Card(5), Ui.Card(6)});
                    split.CurrentBet = 20;
                    // Doubling 20 to 40 takes the extra 20 from the owner, 500 to 480, while the
                    // split seat's own Money stays 0.
                    split.BeginDouble();

                    Assert.Equal(40, split.CurrentBet);
                    Assert.Equal(480, owner.Money);
                    Assert.Equal(0, split.Money);

                    main.StopGame();
                }
            });
        }
    }
}
