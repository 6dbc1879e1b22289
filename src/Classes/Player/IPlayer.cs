namespace garviNo.Classes.Player
{
    #region using directives

    using System;
    using System.Collections.Generic;

    using garviNo.Classes.Assets;
    using garviNo.Classes.Game;
    using garviNo.Classes.Sound;

    #endregion

    /// <summary>
    /// Represents the basic blackjack player
    /// </summary>
    public interface IPlayer
    {
        /// <summary>
        /// Invoked when betting begins for the player.
        /// </summary>
        event Action<IPlayer> BettingBegin;

        /// <summary>
        /// Invoked when betting ends for the player to receives the player's bet.
        /// </summary>
        event Action<IPlayer> BettingEnd;

        /// <summary>
        /// Invoked when the player has decided on all insurance state.
        /// </summary>
        event Action<IPlayer> InsuranceEnd;

        /// <summary>
        /// Invoked a the start of the players turn.
        /// </summary>
        event Action<IPlayer> TurnBegin;

        /// <summary>
        /// Invoked when the player decideds not to proceed with the current hand.
        /// </summary>
        event Action<IPlayer> SurrenderEnd;

        /// <summary>
        /// Invoked when the player is about to take a card.
        /// </summary>
        event Action<IPlayer> HittingBegin;

        /// <summary>
        /// Invoked when the player has finished taking all cards.
        /// </summary>
        event Action<IPlayer> HittingEnd;

        /// <summary>
        /// Invoked when the player no longer wants to take any cards during a round.
        /// </summary>
        event Action<IPlayer> SittingEnd;

        /// <summary>
        /// Invoked when the player decides to split his/her current hand.
        /// </summary>
        event Action<IPlayer> SplittingEnd;

        /// <summary>
        /// Invoked when the player decides to double his/her current bet.
        /// </summary>
        event Action<IPlayer> DoublingEnd;

        /// <summary>
        /// Invoked when the player busts - cards value is over 21.
        /// </summary>
        event Action<IPlayer> Busted;

        /// <summary>
        /// Gets or sets the name of the player.
        /// </summary>
        string Name { get; set; }

        /// <summary>
        /// Gets or sets the amount of money the player has.
        /// </summary>
        int Money { get; set; }

        /// <summary>
        /// Gets or sets if the player represents a house dealer (true) or regular player (false).
        /// </summary>
        bool IsDealer { get; set; }

        /// <summary>
        /// Gets or sets the list of cards currently dealt to the player.
        /// </summary>
        List<Card> Cards { get; set; }

        /// <summary>
        /// Gets or sets the insurance status of a player.
        /// </summary>
        int Insurance { get; set; }

        /// <summary>
        /// Gets or sets the player bet.
        /// </summary>
        int CurrentBet { get; set; }

        /// <summary>
        /// Gets or sets the winnings of the player.
        /// </summary>
        int CurrentWin { get; set; }

        /// <summary>
        /// Gets or sets the losses incurred by the player.
        /// </summary>
        int CurrentLoss { get; set; }

        /// <summary>
        /// Gets or sets the split status of the player.
        /// </summary>
        bool IsSplit { get; set; }

        /// <summary>
        /// Gets or sets the owner of a split hand.
        /// </summary>
        IPlayer Owner { get; set; }

        /// <summary>
        /// Gets or sets the split status of the current hand.
        /// </summary>
        bool CanSplit { get; set; }

        /// <summary>
        /// Gets or sets the blackjack state ot the player's cards - blackjack (10-J-A).
        /// </summary>
        bool HasBlackJack { get; set; }

        /// <summary>
        /// Gets or sets the turn status of the player.
        /// </summary>
        bool HasBegunTurn { get; set; }

        /// <summary>
        /// Gets or sets the split status of the player.
        /// </summary>
        bool HasDoneSplit { get; set; }

        /// <summary>
        /// Gets or sets the double status.
        /// </summary>
        bool HasDoneDouble { get; set; }

        /// <summary>
        /// Gets the total value of the cards this <see cref="IPlayer"/> holds.
        /// </summary>
        int HandValue { get; }

        /// <summary>
        /// Implement the player's betting decision.
        /// </summary>
        void BeginBet();

        /// <summary>
        /// Implement the player's decision to place a bet.
        /// </summary>
        void EndBet(int bet);

        /// <summary>
        /// Implement the player's decision to make an insurance bet for his cards.
        /// </summary>
        void BeginInsurance();

        /// <summary>
        /// Implement the player's decision to either take a card or hold.
        /// </summary>
        void BeginTurn();

        /// <summary>
        /// Implement the player's decision to surrender a hand.
        /// </summary>
        void BeginSurrender();

        /// <summary>
        /// Implement the player's decision to take a card.
        /// </summary>
        void BeginHit();

        /// <summary>
        /// Implement the player's decision to end taking cards for the round.
        /// </summary>
        void EndHit();

        /// <summary>
        /// Implement the player's decision to end the round.
        /// </summary>
        void BeginSit();

        /// <summary>
        /// Implement the player's decision to split his/her hand into two.
        /// </summary>
        void BeginSplit();

        /// <summary>
        /// Implement the player's decision to double his/her bet for this hand.
        /// </summary>
        void BeginDouble();
    }
}
