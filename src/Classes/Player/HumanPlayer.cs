/*
 * Holds a player's hand, money and per-round flags, and turns each game action into an event for a
 * listener to handle. EndBet, BeginTurn, EndHit, BeginSplit and BeginDouble update state first and
 * then raise their event, so handlers see the new values. The other action methods only raise an
 * event. Ace values are lowered from 11 to 1 in place on the cards, and HandValue then sums them.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using garviNo.Classes.Assets;

namespace garviNo.Classes.Player
{
    public class HumanPlayer : IPlayer
    {
        public string Name { get; set; }

        public int Money { get; set; }


        public bool IsDealer { get; set; }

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
        /// Sums whatever values the cards hold now, so it includes any ace already lowered to 1 by
        /// BeginTurn or EndHit.
        /// </summary>
        public int HandValue => Cards.Sum(c => c.Value);


        public HumanPlayer()
        {
            Cards = new List<Card>();
        }


        public event Action<IPlayer> BettingBegin;

        public void BeginBet()
        {
            if (BettingBegin != null)
                BettingBegin(this);
        }


        public event Action<IPlayer> BettingEnd;

        public void EndBet(int bet)
        {
            CurrentBet = bet;
            // The stake leaves Money as soon as it is placed, and no balance check is made here.
            Money -= bet;

            if (BettingEnd != null)
                BettingEnd(this);
        }


        public event Action<IPlayer> InsuranceEnd;

        public void BeginInsurance()
        {
            if (InsuranceEnd != null)
                InsuranceEnd(this);
        }


        public event Action<IPlayer> TurnBegin;

        public void BeginTurn()
        {
            // Two aces: count the second one as 1
            if (HandValue > 21)
            {
                // Example: ace plus ace is 22, so the second ace becomes 1 for a total of 12. The
                // pair stays splittable unless this hand came from a split or has already split.
                CanSplit = !IsSplit && !HasDoneSplit;
                Cards[1].Value = 1;
            }

            // A pair on the first two cards can be split
            if (Cards.Count == 2 && !HasBegunTurn && !IsSplit && !CanSplit && !HasDoneSplit)
                CanSplit = Cards[0].Value == Cards[1].Value;

            // Marks the turn as started so that later BeginTurn calls skip the pair check.
            HasBegunTurn = true;

            if (TurnBegin != null)
                TurnBegin(this);
        }

        public event Action<IPlayer> SurrenderEnd;

        public void BeginSurrender()
        {
            if (SurrenderEnd != null)
                SurrenderEnd(this);
        }

        public event Action<IPlayer> HittingBegin;

        public void BeginHit()
        {
            if (HittingBegin != null)
                HittingBegin(this);
        }


        public event Action<IPlayer> HittingEnd;

        public event Action<IPlayer> SittingEnd;

        public event Action<IPlayer> SplittingEnd;

        public event Action<IPlayer> DoublingEnd;

        public event Action<IPlayer> Busted;

        public void EndHit()
        {
            // Any hit ends the chance to split.
            CanSplit = false;

            if (HandValue <= 21)
            {
                if (HittingEnd != null)
                    HittingEnd(this);

                return;
            }


            // Only the first ace still counted as 11 is lowered on each call. For example,
            // 11+9+5=25 becomes 15 and the hit continues.
            var aceCard = Cards.FirstOrDefault(c => c.Value == 11);
            if (aceCard != null)
                aceCard.Value = 1;


            if (HandValue <= 21)
            {
                if (HittingEnd != null)
                    HittingEnd(this);

                return;
            }


            if (Busted != null)
                Busted(this);
        }

        public void BeginSit()
        {
            if (SittingEnd != null)
                SittingEnd(this);
        }

        public void BeginSplit()
        {
            CanSplit = false;
            // HasDoneSplit stops BeginTurn from offering another split on this hand.
            HasDoneSplit = true;

            if (SplittingEnd != null)
                SplittingEnd(this);
        }

        public void BeginDouble()
        {
            HasDoneDouble = true;

            if (DoublingEnd != null)
                DoublingEnd(this);
        }
    }
}
