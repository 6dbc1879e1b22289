/*
 * A computer-controlled blackjack player that makes its choices with random rolls and fixed
 * hand-value limits, then reports each step by raising an event. Each Begin or End method changes
 * the player's state and raises the matching event. BeginTurn is the decision point: it may lower
 * an ace, set CanSplit, and then go on to BeginDouble, BeginSplit, BeginHit or BeginSit. EndHit is
 * called after a card is added, and it raises HittingEnd or Busted.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using garviNo.Classes.Assets;

namespace garviNo.Classes.Player
{
    public class ComputerPlayer : IPlayer
    {
        #region Events
        public event Action<IPlayer> BettingBegin;
        public event Action<IPlayer> BettingEnd;
        public event Action<IPlayer> InsuranceEnd;
        public event Action<IPlayer> TurnBegin;
        public event Action<IPlayer> SurrenderEnd;
        public event Action<IPlayer> HittingBegin;
        public event Action<IPlayer> HittingEnd;
        public event Action<IPlayer> SittingEnd;
        public event Action<IPlayer> SplittingEnd;
        public event Action<IPlayer> DoublingEnd;
        public event Action<IPlayer> Busted;
        #endregion

        #region Properties
        public string Name { get; set; }
        public int Money { get; set; }
        public bool IsDealer { get; set; }
        /// <summary>
        /// Every card's Value is summed for HandValue, so setting an ace's Value to 1 lowers the
        /// hand by 10.
        /// </summary>
        public List<Card> Cards { get; set; }
        public int Insurance { get; set; }
        public int CurrentBet { get; set; }
        public int CurrentWin { get; set; }
        public int CurrentLoss { get; set; }
        public bool IsSplit { get; set; }
        public IPlayer Owner { get; set; }
        public bool CanSplit { get; set; }
        public bool HasBlackJack { get; set; }
        public bool HasBegunTurn { get; set; }
        public bool HasDoneSplit { get; set; }
        public bool HasDoneDouble { get; set; }

        /// <summary>
        /// HandValue at the start of BeginTurn, before any ace is lowered; it sets the split odds.
        /// </summary>
        private int _originalValue;
        public int HandValue { get { return Cards.Sum(c => c.Value); } }
        #endregion

        public ComputerPlayer()
        {
            Cards = new List<Card>();
        }

        public void BeginBet()
        {
            if (BettingBegin != null) BettingBegin(this);
        }

        public void EndBet(int bet)
        {
            var random = new Random();
            // Next(1, 5) returns 1 to 4, so the raised bet is tried one time in four.
            var rand = random.Next(1, 5);

            if (rand == 2)
            {
                // The same Random rolls again: a second one made at once would share its seed.
                // The multiplier is 1 to 9. Bet 10 times 7 gives 70; if Money is only 50, the bet
                // falls back to 10.
                var multiplier = random.Next(1, 10);
                CurrentBet = bet*multiplier;
                if (CurrentBet > Money)
                {
                    CurrentBet = bet;
                }
            }
            else
            {
                CurrentBet = bet;
            }

            // The stake leaves Money here as soon as the bet is placed.
            Money -= CurrentBet;

            if (BettingEnd != null) BettingEnd(this);
        }

        public void BeginInsurance()
        {
            // Integer division, so a bet of 25 gives insurance of 12.
            var bet = CurrentBet/2;

            if (!IsDealer && Money >= bet)
            {
                var random = new Random();
                // Returns 1 to 9, and three of those values win, so insurance is taken one time in
                // three.
                var roll = random.Next(1, 10);

                if (roll == 2 || roll == 5 || roll == 8)
                {
                    Insurance = bet;
                    Money -= bet;
                }
            }

            if (InsuranceEnd != null) InsuranceEnd(this);
        }

        public void BeginTurn()
        {
            _originalValue = HandValue;

            // ACE
            if (HandValue > 21)
            {
                CanSplit = !IsDealer && !IsSplit;
                Cards[1].Value = 1;
            }

            // CanSplit is tested here so that the two-ace case above is not overwritten.
            if (Cards.Count == 2 && !HasBegunTurn && !IsSplit && !CanSplit && !HasDoneSplit && !IsDealer)
                CanSplit = Cards[0].Value == Cards[1].Value;

            HasBegunTurn = true;
            if (TurnBegin != null) TurnBegin(this);

            // A doubled hand stands as soon as its turn begins again.
            if (HasDoneDouble)
            {
                BeginSit();
            }
            else
            {
                // Doubling needs exactly two cards totalling 11 and enough Money to match
                // CurrentBet.
                if (!IsDealer && !HasDoneDouble && (Money >= CurrentBet) && Cards.Count == 2 && HandValue == 11)
                    BeginDouble();
                else
                {
                    if (CanSplit)
                    {
                        var rnd = new Random();

                        // Both branches split half the time: Next(1, 5) gives 1 to 4 with two
                        // winning values, and Next(1, 3) gives 1 or 2 with one winning value.
                        if (_originalValue < 16)
                        {
                            var splCheck1 = rnd.Next(1, 5);

                            if (splCheck1 == 2 || splCheck1 == 4)
                            {
                                BeginSplit();
                                return;
                            }
                        }
                        else if (_originalValue >= 16)
                        {
                            var splCheck2 = rnd.Next(1, 3);

                            if (splCheck2 == 2)
                            {
                                BeginSplit();
                                return;
                            }
                        }
                    }

                    // Stands on 17 or more. HandValue is summed again after BeginHit, so any
                    // HittingBegin handler has already run when this second test is made.
                    if (HandValue <= 16) 
                        BeginHit();
                    
                    if (HandValue >= 17)
                        BeginSit();
                }
            }
        }

        public void BeginSurrender()
        {
            if (SurrenderEnd != null) SurrenderEnd(this);
        }

        public void BeginHit()
        {
            if (HittingBegin != null) HittingBegin(this);
        }

        public void EndHit()
        {
            // Once a card has been drawn, the hand may no longer be split.
            CanSplit = false;

            if (HandValue <= 21)
            {
                if (HittingEnd != null) HittingEnd(this);
                return;
            }

            // Only the first 11-valued card is lowered on each call. For example, 11 + 9 + 5 = 25
            // becomes 15.
            var acard = Cards.FirstOrDefault(c => c.Value == 11);
            if (acard != null) acard.Value = 1;

            if (HandValue <= 21)
            {
                if (HittingEnd != null) HittingEnd(this);
            }
            else
            {
                if (Busted != null) Busted(this);
            }
        }

        public void BeginSit()
        {
            if (SittingEnd != null) SittingEnd(this);
        }

        public void BeginSplit()
        {
            CanSplit = false;
            HasDoneSplit = true;
            if (SplittingEnd != null) SplittingEnd(this);
        }

        public void BeginDouble()
        {
            HasDoneDouble = true;
            if (DoublingEnd != null) DoublingEnd(this);
        }
    }
}
