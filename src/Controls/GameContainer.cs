/*
 * Runs a blackjack table inside a rendering control: it builds the shoe and the seats, then drives
 * each round as a chain of timed steps. Most steps end by calling BeginThreadWait, whose
 * background thread sleeps and then picks the next step from the shared GamePlayData.GamePlayState
 * in ThreadWaitCallback. Player events raised by the IPlayer objects feed back into the handlers
 * here, and those handlers set the following state. CurrentPlayer indexes a Players list laid out
 * as the dealer at 0 followed by split-slot and owner pairs. Background steps send UI work through
 * _sync, and GamePlaying is checked at most steps so that StopGame ends the chain.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;
using garviNo.Classes.Assets;
using garviNo.Classes.Player;
using garviNo.Classes.Sound;
using garviNo.Classes.Game;
using garviNo.Helpers;
using garviNo.Forms;
using System.Threading;

namespace garviNo.Controls
{
    public class GameContainer : GameRenderer
    {
        #region Private Fields

        /// <summary>
        /// Wraps this control; background steps hand their redraws and UI calls to its Execute
        /// rather than calling them directly.
        /// </summary>
        private readonly UiSynchronize _sync;
        /// <summary>
        /// Read once when the control is constructed and true only at design time, when OnResize
        /// must not place the child forms.
        /// </summary>
        private readonly bool _isDesignMode = LicenseManager.UsageMode == LicenseUsageMode.Designtime;

        /// <summary>
        /// The human's main hand. Its split hand sits just before it in Players and points back to
        /// it through Owner. Null after StopGame.
        /// </summary>
        private IPlayer _humanPlayer;
        /// <summary>
        /// Created anew each time the human must bet, and kept so that BeginMove and StopGame can
        /// reposition or close it.
        /// </summary>
        private FrmBetting _betting;
        /// <summary>
        /// Created anew at each human turn, and kept so that BeginMove and StopGame can reposition
        /// or close it.
        /// </summary>
        private FrmButtons _buttons;

        #endregion

        #region Events

        /// <summary>
        /// Raised near the end of NewGame, after GamePlaying is set and before the first wait
        /// starts.
        /// </summary>
        public event Action GameStarted;
        /// <summary>
        /// Raised last in StopGame, after the players and decks are cleared and the child forms are
        /// closed.
        /// </summary>
        public event Action GameStopped;

        #endregion

        #region Constructors

        public GameContainer()
        {
            _sync = new UiSynchronize(this);
        }

        #endregion

        #region Protected Methods

        protected override void OnResize(EventArgs e)
        {
            base.OnResize(e);
            // This skips the move in the designer and while hidden, when there is no panel to place.
            if (!Visible || _isDesignMode) return;
            // Keeps the betting and button forms centred above the table's bottom edge as the
            // control changes size.
            BeginMove();
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// Rebuilds the whole table from settings and starts the chain in Welcome. Because it
        /// replaces every list, PlayersPlaceBets can also call it mid-game when the human chooses
        /// to play again.
        /// </summary>
        public void NewGame()
        {
            SoundManager.PlaySoundEffect("CARD_SHUFFLE");
            SoundManager.PlayDealerVoiceEvent(DealerVoiceEvent.Welcome);
            GamePlayData.PlayingDeck = new List<Card>();
            GamePlayData.ThrowOutDeck = new List<Card>();
            GamePlayData.Players = new List<IPlayer>();
            GamePlayData.CurrentPlayer = 0;
            int numberOfDecks;
            int moneyAmount;

            // Any difficulty other than Novice or Average falls to the default case, which gives 8
            // decks, 5000 starting money and a 100 to 2000 table.
            var gameDifficulty = (GameDifficulty)AppUtils.Settings.GameSettings.Difficulty;

            switch (gameDifficulty)
            {
                case GameDifficulty.Novice:
                    numberOfDecks = 2;
                    moneyAmount = 1000;
                    GamePlayData.TableMinimum = 10;
                    GamePlayData.TableMaximum = 200;
                    break;
                case GameDifficulty.Average:
                    numberOfDecks = 4;
                    moneyAmount = 2500;
                    GamePlayData.TableMinimum = 50;
                    GamePlayData.TableMaximum = 1000;
                    break;
                default:
                    numberOfDecks = 8;
                    moneyAmount = 5000;
                    GamePlayData.TableMinimum = 100;
                    GamePlayData.TableMaximum = 2000;
                    break;
            }

            // The human's saved bet starts at the table minimum, for example 50 on Average.
            AppUtils.Settings.GameSettings.Bet = GamePlayData.TableMinimum;
            // Each deck gets new Card objects copied from the GamePlayData.Cards template. Later
            // changes to a dealt card's Value therefore touch neither the template nor other
            // copies. With 4 decks, four copies of every template card are added.
            for (var i = 1; i <= numberOfDecks; i++)
            {
                foreach (var card in GamePlayData.Cards)
                {
                    GamePlayData.PlayingDeck.Add(new Card { Index = card.Index, Suit = card.Suit, Value = card.Value });
                }
            }

            // Cards are later drawn from index 0, so the shuffled order is the deal order.
            GamePlayData.PlayingDeck.Shuffle();
            // The dealer is added first, so index 0 is the dealer for every other method here.
            GamePlayData.Players.Add(new ComputerPlayer
            {
                IsDealer = true,
                Name = SoundManager.SoundVoiceEffect.Dealers.Dealer[AppUtils.Settings.GameSettings.Dealer].Name
            });
            _humanPlayer = new HumanPlayer { Name = AppUtils.Settings.GameSettings.Name, Money = moneyAmount };

            // The split slot goes in before its owner. OnPlayerEndSplit relies on this order when
            // it steps CurrentPlayer back by one to reach it.
            var playerSplit = new HumanPlayer
            {
                IsSplit = true,
                Owner = _humanPlayer
            };

            // Layout examples: Players 1 gives [dealer, split, human]. Players 3 gives [dealer,
            // split, computer, split, human, split, computer], with the human in the second pair.
            if (AppUtils.Settings.GameSettings.Players == 1)
            {
                GamePlayData.Players.Add(playerSplit);
                GamePlayData.Players.Add(_humanPlayer);
            }
            else
            {
                for (var i = 1; i <= AppUtils.Settings.GameSettings.Players; i++)
                {
                    if (i == 2)
                    {
                        GamePlayData.Players.Add(playerSplit);
                        GamePlayData.Players.Add(_humanPlayer);
                    }

                    else
                    {
                        // Each computer seat has its own split slot, which holds only Owner and is
                        // placed just before that computer.
                        var computerPlayer = new ComputerPlayer
                        {
                            Name = GamePlayData.GenerateComputerName(),
                            Money = moneyAmount
                        };

                        GamePlayData.Players.Add(new ComputerPlayer
                        {
                            IsSplit = true,
                            Owner = computerPlayer
                        });

                        GamePlayData.Players.Add(computerPlayer);
                    }
                }
            }

            // Every entry, including the dealer and the split slots, gets all of these handlers;
            // StopGame removes the same set.
            foreach (var player in GamePlayData.Players)
            {
                player.BettingBegin += OnBettingBegin;
                player.BettingEnd += OnBettingEnd;
                player.TurnBegin += OnPlayerTurnBegin;
                player.SurrenderEnd += OnPlayerEndSurrender;
                player.HittingBegin += OnPlayerBeginHit;
                player.HittingEnd += OnPlayerEndHit;
                player.SittingEnd += OnPlayerEndSit;
                player.DoublingEnd += OnPlayerEndDouble;
                player.SplittingEnd += OnPlayerEndSplit;
                player.Busted += OnPlayerBusted;
                player.InsuranceEnd += OnPlayerEndInsurance;
            }

            // GamePlaying must be true before the first wait. Otherwise ThreadWaitCallback would
            // return at once and the chain would never start.
            GamePlayData.GamePlaying = true;
            GameStarted?.Invoke();
            GamePlayData.GamePlayState = GamePlayState.Welcome;
            Invalidate();
            // After 3 seconds the Welcome state moves to RoundStarting, then waits 3 more seconds
            // before bets are called.
            BeginThreadWait(3000);
        }

        /// <summary>
        /// GamePlaying is cleared first so that any pending wait thread, and the dealing or
        /// evaluation loops, return at their next check instead of acting on the lists replaced
        /// below.
        /// </summary>
        public void StopGame()
        {
            GamePlayData.GamePlaying = false;
            GamePlayData.PlayingDeck = new List<Card>();
            GamePlayData.ThrowOutDeck = new List<Card>();

            // Handlers are removed from the old seats before the list is replaced, so those
            // objects no longer call into this control.
            foreach (var player in GamePlayData.Players)
            {
                player.BettingBegin -= OnBettingBegin;
                player.BettingEnd -= OnBettingEnd;
                player.TurnBegin -= OnPlayerTurnBegin;
                player.SurrenderEnd -= OnPlayerEndSurrender;
                player.HittingBegin -= OnPlayerBeginHit;
                player.HittingEnd -= OnPlayerEndHit;
                player.SittingEnd -= OnPlayerEndSit;
                player.DoublingEnd -= OnPlayerEndDouble;
                player.SplittingEnd -= OnPlayerEndSplit;
                player.Busted -= OnPlayerBusted;
                player.InsuranceEnd -= OnPlayerEndInsurance;
            }

            GamePlayData.Players = new List<IPlayer>();
            GamePlayData.CurrentPlayer = 0;
            _humanPlayer = null;

            // Each form is closed only while it is shown; a hidden or never-created form is left
            // alone.
            if (_betting != null && _betting.Visible)
                _betting.Close();
            if (_buttons != null && _buttons.Visible)
                _buttons.Close();

            Invalidate();
            GameStopped?.Invoke();
        }

        /// <summary>
        /// Repositions whichever child form is currently visible. Either form may be null before
        /// its first use.
        /// </summary>
        public void BeginMove()
        {
            if (_betting != null && _betting.Visible)
                MoveControlForm(_betting);

            if (_buttons != null && _buttons.Visible)
                MoveControlForm(_buttons);
        }

        #endregion

        #region Private Methods

        /// <summary>
        /// Called from PlayersPlaceBets with the state already set to DeckReshuffle. After the
        /// 2-second wait, the chain returns to PlayersPlaceBets with the refilled deck.
        /// </summary>
        private void ReshuffleDeck()
        {
            SoundManager.PlaySoundEffect("CARD_SHUFFLE");
            SoundManager.PlayDealerVoiceEvent(DealerVoiceEvent.DeckReshuffle);
            // The throw-out cards go back into the deck and leave the throw-out list, so no Card
            // stands in both.
            GamePlayData.PlayingDeck.AddRange(GamePlayData.ThrowOutDeck);
            GamePlayData.ThrowOutDeck.Clear();
            GamePlayData.PlayingDeck.Shuffle();
            Invalidate();
            BeginThreadWait(2000);
        }

        /// <summary>
        /// Moves a hand's cards to the throw-out pile but leaves player.Cards in place; callers
        /// replace the list afterwards. A card with Value 1 is stored with Value 11, so it
        /// re-enters the deck as 11.
        /// </summary>
        private static void AssignCardsToThrowOutDeck(IPlayer player)
        {
            foreach (var card in player.Cards)
            {
                if (card.Value == 1)
                    card.Value = 11;

                GamePlayData.ThrowOutDeck.Add(card);
            }
        }

        /// <summary>
        /// Runs on the wait thread, not through _sync, so its Thread.Sleep calls pace the deal at
        /// half a second per card while each redraw goes through _sync. GamePlaying is checked
        /// before every card so that StopGame can cut a deal short.
        /// </summary>
        private void DealCards()
        {
            if (!GamePlayData.GamePlaying)
                return;

            // Two passes, one card per seat per pass, starting with the dealer at index 0. Split
            // slots are skipped because they receive cards only when a hand is split. With one
            // human the order is dealer, human, dealer, human.
            for (var i = 1; i <= 2; i++)
            {
                if (!GamePlayData.GamePlaying)
                    return;

                for (var j = 0; j <= GamePlayData.Players.Count - 1; j++)
                {
                    if (!GamePlayData.GamePlaying)
                        return;

                    var player = GamePlayData.Players[j];

                    if (player.IsSplit) continue;

                    var card = GamePlayData.PlayingDeck[0];
                    player.Cards.Add(card);
                    GamePlayData.PlayingDeck.RemoveAt(0);
                    _sync.Execute(CardDealt);
                    Thread.Sleep(500);
                }
            }

            // Turns begin at index 1, the first slot after the dealer.
            GamePlayData.CurrentPlayer = 1;
            // The dealer's first card decides the branch: a Value of 11 opens insurance, and
            // anything else starts the first turn.
            if (GamePlayData.Players[0].Cards[0].Value == 11)
            {
                GamePlayData.GamePlayState = GamePlayState.Insurance;
                SoundManager.PlayDealerVoiceEvent(DealerVoiceEvent.Insurance);
                _sync.Execute(Invalidate);
                // Pauses two seconds after the insurance announcement before the first seat is
                // asked.
                Thread.Sleep(2000);
                _sync.Execute(PlayersBeginInsurance);
            }
            else
            {
                GamePlayData.GamePlayState = GamePlayState.PlayerBegin;
                _sync.Execute(PlayerBeginTurn);
            }
        }

        /// <summary>
        /// Gives the top card to the current seat and sets PlayerEndHit; the 100 ms wait then calls
        /// that seat's EndHit. Serves the human's immediate draw and, through the PlayerHit and
        /// PlayerDouble states, computer hits and every double.
        /// </summary>
        private void PlayerDrawCard()
        {
            if (!GamePlayData.GamePlaying)
                return;

            var card = GamePlayData.PlayingDeck[0];
            var player = GamePlayData.Players[GamePlayData.CurrentPlayer];
            player.Cards.Add(card);
            GamePlayData.PlayingDeck.RemoveAt(0);
            GamePlayData.GamePlayState = GamePlayState.PlayerEndHit;
            CardDealt();
            BeginThreadWait(100);
        }

        /// <summary>
        /// After a split, CurrentPlayer points at the split slot, so i = 0 deals to the split hand
        /// and i = 1 to its owner just after it. The state then becomes PlayerBegin, so the next
        /// turn starts at the split slot.
        /// </summary>
        private void PlayerShortDeal()
        {
            for (var i = 0; i <= 1; i++)
            {
                var card = GamePlayData.PlayingDeck[0];
                var player = GamePlayData.Players[GamePlayData.CurrentPlayer + i];
                player.Cards.Add(card);
                GamePlayData.PlayingDeck.RemoveAt(0);
                _sync.Execute(CardDealt);
                Thread.Sleep(500);
            }

            GamePlayData.GamePlayState = GamePlayState.PlayerBegin;
            BeginThreadWait(1000);
        }

        /// <summary>
        /// Shared redraw-and-sound step for each dealt card. DealCards and PlayerShortDeal pass it
        /// to _sync, while PlayerDrawCard calls it directly.
        /// </summary>
        private void CardDealt()
        {
            Invalidate();
            SoundManager.PlaySoundEffect("CARD_DEAL");
        }

        /// <summary>
        /// Opens each round. It clears every hand and its per-round values, replaces broke seats,
        /// reshuffles when the deck runs low, then moves to Betting. The reshuffle path returns
        /// early and comes back here through the DeckReshuffle state.
        /// </summary>
        private void PlayersPlaceBets()
        {
            if (!GamePlayData.GamePlaying)
                return;

            foreach (var player in GamePlayData.Players)
            {
                // Cards from the previous round go to the throw-out pile before the list is
                // replaced.
                if (player.Cards.Count > 0)
                    AssignCardsToThrowOutDeck(player);

                player.Cards = new List<Card>();
                player.HasBlackJack = false;
                player.HasBegunTurn = false;
                player.CurrentBet = 0;
                player.CurrentWin = 0;
                player.CurrentLoss = 0;
                player.Insurance = 0;
                player.CanSplit = false;
                player.HasDoneSplit = false;
                player.HasDoneDouble = false;

                // Only main seats that cannot cover the table minimum go past this line; split
                // slots and the dealer never count as broke. For example, on Average a seat
                // holding 40 is below the 50 minimum.
                if (player.Money >= GamePlayData.TableMinimum || player.IsSplit || player.IsDealer) continue;

                if (player.GetType() == typeof(HumanPlayer))
                {
                    if (MyMessageBox.Show(this, "You have run out of money! Play again?", "You have lost!",
                            MessageBoxButtons.YesNo) == DialogResult.Yes)
                    {
                        // NewGame and StopGame both replace the Players list, so the loop must
                        // return rather than carry on over the old one.
                        NewGame();
                        return;
                    }

                    StopGame();
                    return;
                }

                // A broke computer seat is reused with a new name and fresh money rather than
                // removed, so the seat layout stays the same.
                player.Name = GamePlayData.GenerateComputerName();
                // Novice and Average give the same starting money as in NewGame; any other value
                // gives 5000.
                player.Money = AppUtils.Settings.GameSettings.Difficulty == (int)GameDifficulty.Novice
                    ? 1000
                    : AppUtils.Settings.GameSettings.Difficulty == (int)GameDifficulty.Average
                        ? 2500
                        : 5000;
            }

            // With fewer than 30 cards left, the throw-out pile is shuffled back in before any
            // bets are taken.
            if (GamePlayData.PlayingDeck.Count < 30)
            {
                GamePlayData.GamePlayState = GamePlayState.DeckReshuffle;
                ReshuffleDeck();
                return;
            }

            Invalidate();
            SoundManager.PlayDealerVoiceEvent(DealerVoiceEvent.PlaceBets);
            GamePlayData.GamePlayState = GamePlayState.Betting;
            // The state stays Betting, so after one second ThreadWaitCallback calls
            // PlayerBeginBet.
            BeginThreadWait(1000);
        }

        /// <summary>
        /// Offers insurance to the seat at CurrentPlayer, stepping past split slots by recursion.
        /// Computer seats decide inside BeginInsurance. The human is asked here and pays half the
        /// current bet, rounded down by integer division, for example 12 on a bet of 25. The
        /// Insurance case in ThreadWaitCallback moves to the next seat after OnPlayerEndInsurance's
        /// wait.
        /// </summary>
        private void PlayersBeginInsurance()
        {
            if (!GamePlayData.GamePlaying)
                return;

            Invalidate();
            var player = GamePlayData.Players[GamePlayData.CurrentPlayer];

            if (player.IsSplit)
            {
                GamePlayData.CurrentPlayer++;
                PlayersBeginInsurance();
            }
            else if (player.GetType() == typeof(HumanPlayer))
            {
                var insurance = _humanPlayer.CurrentBet / 2;

                // The offer is shown only when the human can afford it; otherwise the code takes
                // the same path as a refusal.
                if (_humanPlayer.Money >= insurance &&
                    MyMessageBox.Show(this,
                        "Do you wish to take out insurance against the dealer having a BlackJack for half your original bet?",
                        "Insurance?", MessageBoxButtons.YesNo) == DialogResult.Yes)
                {
                    _humanPlayer.Insurance = insurance;
                    _humanPlayer.Money -= insurance;
                    _humanPlayer.BeginInsurance();
                }
                else if (GamePlayData.CurrentPlayer == GamePlayData.Players.Count - 1)
                {
                    // A refusal at the last index calls OnPlayerEndInsurance directly so the round
                    // still moves on to turns. Earlier refusals skip to the next seat at once.
                    OnPlayerEndInsurance(_humanPlayer);
                }
                else
                {
                    GamePlayData.CurrentPlayer++;
                    PlayersBeginInsurance();
                }
            }
            else
            {
                player.BeginInsurance();
            }
        }

        /// <summary>
        /// Advances CurrentPlayer to the next main seat and asks it to bet. At or past the last
        /// index it resets to 0 first, so the increment lands on 1. Example with [dealer, split,
        /// human]: from 2 it resets to 0, moves to 1, finds a split slot, recurses and reaches 2.
        /// </summary>
        private static void PlayerBeginBet()
        {
            if (!GamePlayData.GamePlaying)
                return;

            if (GamePlayData.CurrentPlayer >= GamePlayData.Players.Count - 1)
                GamePlayData.CurrentPlayer = 0;

            GamePlayData.CurrentPlayer++;
            var player = GamePlayData.Players[GamePlayData.CurrentPlayer];

            if (player.IsSplit)
                PlayerBeginBet();
            else
                player.BeginBet();
        }

        /// <summary>
        /// An index past the end wraps to 0, so after the last seat finishes the dealer at index 0
        /// takes its turn. Split slots with no cards, meaning no split was made, are skipped by
        /// recursion.
        /// </summary>
        private void PlayerBeginTurn()
        {
            if (!GamePlayData.GamePlaying)
                return;

            if (GamePlayData.CurrentPlayer > GamePlayData.Players.Count - 1)
                GamePlayData.CurrentPlayer = 0;

            var player = GamePlayData.Players[GamePlayData.CurrentPlayer];

            if (player.IsSplit && player.Cards.Count == 0)
            {
                GamePlayData.CurrentPlayer++;
                PlayerBeginTurn();
            }
            else
            {
                Invalidate();
                player.BeginTurn();
            }
        }

        /// <summary>
        /// Lets the seat finish its hit. ThreadWaitCallback has already set the state back to
        /// PlayerBegin before calling this.
        /// </summary>
        private static void PlayerEndHit()
        {
            if (!GamePlayData.GamePlaying)
                return;

            GamePlayData.Players[GamePlayData.CurrentPlayer].EndHit();
        }

        /// <summary>
        /// Runs on the wait thread after the dealer's turn and settles each seat in index order,
        /// two seconds apart. CurrentWin includes the returned stake and is added to money in
        /// EvaluateWinLoseUpdate. Slots with no cards, such as busted, surrendered or unsplit ones,
        /// are skipped. ThreadWaitCallback ignores the per-seat states set here, and the final wait
        /// leads back to PlayersPlaceBets.
        /// </summary>
        private void EvaluateWinLose()
        {
            if (!GamePlayData.GamePlaying)
                return;

            var dealer = GamePlayData.Players[0];

            for (var i = 1; i <= GamePlayData.Players.Count - 1; i++)
            {
                // Tracks the seat being settled and is left at the last index, which
                // PlayerBeginBet then wraps back to the start.
                GamePlayData.CurrentPlayer = i;
                var player = GamePlayData.Players[i];

                if (player.Cards.Count == 0)
                    continue;

                // A dealer bust pays every remaining hand before any blackjack check is made.
                if (dealer.HandValue > 21)
                {
                    // For a blackjack, a bet of 100 gives (int)150 + 100 = 250. A bet of 15 gives
                    // (int)22.5 + 15 = 37, because the cast drops the half.
                    if (player.HasBlackJack)
                        player.CurrentWin = (int)(player.CurrentBet * 1.5) + player.CurrentBet;
                    else
                        player.CurrentWin = player.CurrentBet * 2;

                    GamePlayData.GamePlayState = GamePlayState.PlayerWins;
                    _sync.Execute(() => EvaluateWinLoseUpdate(player, DealerVoiceEvent.PlayerWins));
                }

                else if (dealer.HasBlackJack)
                {
                    if (player.HasBlackJack)
                    {
                        // CurrentWin returns the stake itself; EvaluateWinLoseUpdate adds it to
                        // the money the bet was taken from. A push returns the bet and a win
                        // returns twice the bet; insurance pays 2:1 on top of its own stake.
                        player.CurrentWin = player.CurrentBet + player.Insurance * 3;
                        GamePlayData.GamePlayState = GamePlayState.PlayerPush;
                        _sync.Execute(() => EvaluateWinLoseUpdate(player, DealerVoiceEvent.Push));
                    }
                    else if (player.Insurance != 0)
                    {
                        // Insurance pays 2:1 and returns its stake, three times the insurance
                        // bet; the main bet is lost and not added to CurrentWin here.
                        player.CurrentWin = player.Insurance * 3;
                        GamePlayData.GamePlayState = GamePlayState.InsurancePays;
                        _sync.Execute(() => EvaluateWinLoseUpdate(player, DealerVoiceEvent.InsurancePays));
                    }
                    else
                    {
                        // A loss only records CurrentLoss. CurrentWin keeps the 0 set at round
                        // start, so no money comes back.
                        player.CurrentLoss = player.CurrentBet;
                        GamePlayData.GamePlayState = GamePlayState.PlayerLoses;
                        _sync.Execute(() => EvaluateWinLoseUpdate(player, DealerVoiceEvent.PlayerLoses));
                    }
                }

                else if (player.HasBlackJack)
                {
                    if (dealer.HasBlackJack)
                    {
                        player.CurrentWin = player.CurrentBet;
                        GamePlayData.GamePlayState = GamePlayState.PlayerPush;
                        _sync.Execute(() => EvaluateWinLoseUpdate(player, DealerVoiceEvent.Push));
                    }
                    else
                    {
                        // A blackjack against a non-blackjack dealer returns 3:2 plus the stake: a
                        // bet of 50 gives (int)75 + 50 = 125.
                        player.CurrentWin = (int) (player.CurrentBet*1.5) + player.CurrentBet;
                        GamePlayData.GamePlayState = GamePlayState.PlayerWins;
                        _sync.Execute(() => EvaluateWinLoseUpdate(player, DealerVoiceEvent.PlayerWins));
                    }
                }

                else if (dealer.HandValue > player.HandValue)
                {
                    // Ordinary hands compare HandValue, and the dealer's higher total takes the
                    // bet, for example 20 against 18.
                    player.CurrentLoss = player.CurrentBet;
                    GamePlayData.GamePlayState = GamePlayState.PlayerLoses;
                    _sync.Execute(() => EvaluateWinLoseUpdate(player, DealerVoiceEvent.PlayerLoses));
                }

                else if (player.HandValue > dealer.HandValue)
                {
                    // A win returns double the stake: a bet of 50 adds 100 to money.
                    player.CurrentWin = player.CurrentBet * 2;
                    GamePlayData.GamePlayState = GamePlayState.PlayerWins;
                    _sync.Execute(() => EvaluateWinLoseUpdate(player, DealerVoiceEvent.PlayerWins));
                }

                else if (dealer.HandValue == player.HandValue)
                {
                    // A tie returns only the stake.
                    player.CurrentWin = player.CurrentBet;
                    GamePlayData.GamePlayState = GamePlayState.PlayerPush;
                    _sync.Execute(() => EvaluateWinLoseUpdate(player, DealerVoiceEvent.Push));
                }

                // Pauses between seats so each announcement and redraw can be seen in turn.
                Thread.Sleep(2000);
            }

            GamePlayData.GamePlayState = GamePlayState.RoundStarting;
            BeginThreadWait(2000);
        }

        /// <summary>
        /// Clears the bet and credits CurrentWin. A split slot's winnings go to its Owner's money
        /// instead of its own.
        /// </summary>
        private void EvaluateWinLoseUpdate(IPlayer player, DealerVoiceEvent eventType)
        {
            SoundManager.PlaySoundEffect("CHIP_MULTIPLE");
            player.CurrentBet = 0;

            if (player.IsSplit)
                player.Owner.Money += player.CurrentWin;
            else
                player.Money += player.CurrentWin;

            SoundManager.PlayDealerVoiceEvent(eventType);
            Invalidate();
        }

        /// <summary>
        /// Reached when every non-dealer hand has gone bust. It skips the dealer's turn and
        /// evaluation, and the DealerWins state returns to PlayersPlaceBets after two seconds.
        /// </summary>
        private void DealerWinsOnAllBusted()
        {
            GamePlayData.GamePlayState = GamePlayState.DealerWins;
            SoundManager.PlayDealerVoiceEvent(DealerVoiceEvent.DealerWins);
            Invalidate();
            BeginThreadWait(2000);
        }

        /// <summary>
        /// The human gets a new betting form placed above the table; computer seats bet the table
        /// minimum at once.
        /// </summary>
        private void OnBettingBegin(IPlayer player)
        {
            if (!GamePlayData.GamePlaying)
                return;

            if (player.GetType() == typeof(HumanPlayer))
            {
                _betting = new FrmBetting(_humanPlayer);
                MoveControlForm(_betting);
                _betting.Show(this);
            }
            else
            {
                player.EndBet(GamePlayData.TableMinimum);
            }
        }

        /// <summary>
        /// A bet that TranslateMoneyToChips turns into more than one chip plays the multiple-chip
        /// sound.
        /// </summary>
        private void OnBettingEnd(IPlayer player)
        {
            if (!GamePlayData.GamePlaying)
                return;

            SoundManager.PlaySoundEffect(GamePlayData.TranslateMoneyToChips(player.CurrentBet).Count > 1
                ? "CHIP_MULTIPLE"
                : "CHIP_SINGLE");
            Invalidate();

            // Betting ends once the last index has bet, and dealing starts four seconds later.
            // Otherwise the state stays Betting, and after 0.8 s PlayerBeginBet asks the next
            // seat.
            if (GamePlayData.CurrentPlayer == GamePlayData.Players.Count - 1)
            {
                SoundManager.PlayDealerVoiceEvent(DealerVoiceEvent.NoMoreBets);
                GamePlayData.GamePlayState = GamePlayState.Dealing;
                BeginThreadWait(4000);
            }
            else
            {
                BeginThreadWait(800);
            }
        }

        /// <summary>
        /// After the last index, turns start at 1. Otherwise the state is still Insurance, so the
        /// wait steps to the next seat and asks again.
        /// </summary>
        private void OnPlayerEndInsurance(IPlayer player)
        {
            if (player.Insurance != 0)
                SoundManager.PlaySoundEffect("CHIP_SINGLE");

            Invalidate();

            if (GamePlayData.CurrentPlayer == GamePlayData.Players.Count - 1)
            {
                GamePlayData.CurrentPlayer = 1;
                GamePlayData.GamePlayState = GamePlayState.PlayerBegin;
            }

            BeginThreadWait(1000);
        }

        /// <summary>
        /// Announces each turn and marks natural blackjacks; the human also gets a new button form.
        /// Computer seats get nothing further from this handler.
        /// </summary>
        private void OnPlayerTurnBegin(IPlayer player)
        {
            if (!GamePlayData.GamePlaying)
                return;

            // A natural is exactly two cards totalling 21 on a main hand that has not been split.
            // A split slot, or an owner that has split, reaching 21 with two cards does not count.
            if (player.HandValue == 21 && player.Cards.Count == 2 && !player.IsSplit && !player.HasDoneSplit)
            {

                SoundManager.PlayDealerVoiceEvent(player.IsDealer ? DealerVoiceEvent.DealerBlackJack : DealerVoiceEvent.PlayerBlackJack);
                player.HasBlackJack = true;
            }
            else
            {
                // When the dealer's turn starts without a blackjack, every main seat's insurance
                // is set to 0, so the insurance stakes are dropped.
                if (player.IsDealer)
                {
                    foreach (var p in GamePlayData.Players.Where(p => !p.IsDealer && !p.IsSplit))
                    {
                        p.Insurance = 0;
                    }
                    Invalidate();
                }

                SoundManager.PlayDealerVoiceNumber(player.HandValue);
            }

            // This form is placed after Show, whereas the betting form is placed before it.
            if (player.GetType() != typeof(HumanPlayer)) return;
            _buttons = new FrmButtons(player);
            _buttons.Show(this);
            MoveControlForm(_buttons);
        }

        /// <summary>
        /// The human draws at once. A computer hit waits two seconds in the PlayerHit state, which
        /// then calls PlayerDrawCard.
        /// </summary>
        private void OnPlayerBeginHit(IPlayer player)
        {
            if (!GamePlayData.GamePlaying)
                return;

            GamePlayData.GamePlayState = GamePlayState.PlayerHit;

            if (player.GetType() == typeof(HumanPlayer))
                PlayerDrawCard();
            else
                BeginThreadWait(2000);
        }

        /// <summary>
        /// After the PlayerEndHit step the state is PlayerBegin, so this wait restarts the same
        /// seat's turn and it can hit again.
        /// </summary>
        private void OnPlayerEndHit(IPlayer player)
        {
            if (!GamePlayData.GamePlaying)
                return;

            Invalidate();
            BeginThreadWait(1000);
        }

        /// <summary>
        /// Gives back half the bet, rounded down (for example 12 of 25), to the seat or its owner.
        /// It then empties the hand so evaluation skips it. The PlayerSurrender state then moves to
        /// the next seat.
        /// </summary>
        private void OnPlayerEndSurrender(IPlayer player)
        {
            foreach (var card in player.Cards)
            {
                if (card.Value == 1)
                    card.Value = 11;

                GamePlayData.ThrowOutDeck.Add(card);
            }

            player.Cards = new List<Card>();

            if (player.IsSplit)
                player.Owner.Money += (player.CurrentBet / 2);
            else
                player.Money += (player.CurrentBet / 2);

            player.CurrentBet = 0;
            SoundManager.PlaySoundEffect("CHIP_MULTIPLE");
            GamePlayData.GamePlayState = GamePlayState.PlayerSurrender;
            Invalidate();
            BeginThreadWait(2000);
        }

        /// <summary>
        /// Called with the owner as CurrentPlayer. Stepping back one reaches its split slot, which
        /// takes the owner's second card and an equal bet. The PlayerSplit state then deals one new
        /// card to each hand.
        /// </summary>
        private void OnPlayerEndSplit(IPlayer player)
        {
            if (!GamePlayData.GamePlaying)
                return;

            SoundManager.PlaySoundEffect(GamePlayData.TranslateMoneyToChips(player.CurrentBet).Count > 1
                ? "CHIP_MULTIPLE"
                : "CHIP_SINGLE");

            GamePlayData.CurrentPlayer--;
            var splitPlayer = GamePlayData.Players[GamePlayData.CurrentPlayer];

            // Cards[1] is the owner's second card; a Value of 1 is set to 11 before it moves.
            var card = player.Cards[1];
            if (card.Value == 1)
                card.Value = 11;

            splitPlayer.Cards.Add(card);
            player.Cards.Remove(card);
            splitPlayer.CurrentBet = player.CurrentBet;
            player.Money = player.Money - splitPlayer.CurrentBet;
            Invalidate();
            GamePlayData.GamePlayState = GamePlayState.PlayerSplit;
            BeginThreadWait(500);
        }

        /// <summary>
        /// The PlayerSit state moves to the next seat, or to evaluation when the dealer sat.
        /// Computers get a longer pause than the human.
        /// </summary>
        private void OnPlayerEndSit(IPlayer player)
        {
            if (!GamePlayData.GamePlaying)
                return;

            GamePlayData.GamePlayState = GamePlayState.PlayerSit;
            Invalidate();

            if (player.GetType() == typeof(HumanPlayer))
                BeginThreadWait(1000);
            else
                BeginThreadWait(3000);
        }

        /// <summary>
        /// Doubling adds the current bet again, so 100 becomes 200 and 100 more is taken. The
        /// PlayerDouble state then sends the seat to PlayerDrawCard for a card.
        /// </summary>
        private void OnPlayerEndDouble(IPlayer player)
        {
            if (player.IsDealer)
                return;

            SoundManager.PlaySoundEffect("CHIP_MULTIPLE");
            var newBet = player.CurrentBet;
            player.CurrentBet += newBet;
            // A split hand holds no money; its stake comes from its owner.
            if (player.IsSplit)
                player.Owner.Money -= newBet;
            else
                player.Money -= newBet;
            GamePlayData.GamePlayState = GamePlayState.PlayerDouble;
            Invalidate();
            BeginThreadWait(3000);
        }

        /// <summary>
        /// A busted non-dealer hand is thrown out at once, with its bet and insurance set to zero,
        /// so EvaluateWinLose skips it. The dealer's cards stay, so evaluation sees a dealer total
        /// above 21.
        /// </summary>
        private void OnPlayerBusted(IPlayer player)
        {
            if (!GamePlayData.GamePlaying)
                return;

            GamePlayData.GamePlayState = GamePlayState.PlayerBust;
            SoundManager.PlayDealerVoiceEvent(player.IsDealer ? DealerVoiceEvent.DealerBust : DealerVoiceEvent.PlayerBust);

            if (!player.IsDealer)
            {
                AssignCardsToThrowOutDeck(player);
                player.Cards = new List<Card>();
                player.CurrentBet = 0;
                player.Insurance = 0;
            }

            Invalidate();
            BeginThreadWait(2000);
        }

        /// <summary>
        /// Centres the form horizontally and lifts its bottom edge by the BOTTOM_LEFT image's
        /// height, offset by this control's Location. Example: a client area of 800 by 600 at (10,
        /// 20), a form of 300 by 100 and an image height of 50 give x = 400 - 150 + 10 = 260 and y
        /// = 600 + 20 - 100 - 50 = 470.
        /// </summary>
        private void MoveControlForm(Control frm)
        {
            var x = (ClientSize.Width / 2 - frm.ClientSize.Width / 2) + Location.X;
            var y = ClientSize.Height + Location.Y - frm.ClientSize.Height -
                    GamePlayData.GraphicsData.GetResourceByName("BOTTOM_LEFT").ImageArea.Height;
            frm.SetBounds(x, y, frm.ClientSize.Width, frm.ClientSize.Height);
        }

        /// <summary>
        /// Each call starts one new background thread that sleeps and then runs ThreadWaitCallback
        /// once. Being background threads, they do not keep the process alive after the forms
        /// close.
        /// </summary>
        private void BeginThreadWait(int interval)
        {
            var th = new Thread(() => ThreadWaitSleep(interval))
            {
                IsBackground = true
            };
            th.Start();
        }

        private void ThreadWaitSleep(int interval)
        {
            Thread.Sleep(interval);
            ThreadWaitCallback();
        }

        /// <summary>
        /// Runs on the wait thread and picks the next step from GamePlayState. UI steps go through
        /// _sync, while DealCards, PlayerShortDeal and EvaluateWinLose run here directly with their
        /// own sleeps. States that take no action end the chain until a player event starts a new
        /// wait.
        /// </summary>
        private void ThreadWaitCallback()
        {
            if (!GamePlayData.GamePlaying)
                return;

            switch (GamePlayData.GamePlayState)
            {
                case GamePlayState.Welcome:
                    GamePlayData.GamePlayState = GamePlayState.RoundStarting;
                    _sync.Execute(Invalidate);
                    BeginThreadWait(3000);
                    break;
                case GamePlayState.RoundStarting:
                    _sync.Execute(PlayersPlaceBets);
                    break;
                case GamePlayState.Betting:
                    _sync.Execute(PlayerBeginBet);
                    break;
                case GamePlayState.Insurance:
                    // The previous seat has finished with insurance, so step forward and ask the
                    // next one.
                    GamePlayData.CurrentPlayer++;
                    _sync.Execute(PlayersBeginInsurance);
                    break;
                case GamePlayState.Dealing:
                    GamePlayData.CurrentPlayer = 1;
                    DealCards();
                    break;
                case GamePlayState.PlayerBegin:
                    _sync.Execute(PlayerBeginTurn);
                    break;
                case GamePlayState.PlayerHit:
                    _sync.Execute(PlayerDrawCard);
                    break;
                case GamePlayState.PlayerEndHit:
                    // Set before EndHit so the next wait resumes turns rather than drawing again.
                    GamePlayData.GamePlayState = GamePlayState.PlayerBegin;
                    _sync.Execute(PlayerEndHit);
                    break;
                case GamePlayState.PlayerSurrender:
                    GamePlayData.GamePlayState = GamePlayState.PlayerBegin;
                    // The surrendered seat is done; move to the next index, which PlayerBeginTurn
                    // wraps to the dealer after the last seat.
                    GamePlayData.CurrentPlayer++;
                    _sync.Execute(PlayerBeginTurn);
                    break;
                case GamePlayState.PlayerSplit:
                    PlayerShortDeal();
                    break;
                case GamePlayState.PlayerDouble:
                    GamePlayData.GamePlayState = GamePlayState.PlayerHit;
                    _sync.Execute(PlayerDrawCard);
                    break;
                case GamePlayState.PlayerSit:
                    // CurrentPlayer 0 is the dealer, so its sit ends the round and evaluation
                    // starts.
                    if (GamePlayData.CurrentPlayer != 0)
                    {
                        GamePlayData.GamePlayState = GamePlayState.PlayerBegin;
                        GamePlayData.CurrentPlayer++;
                        _sync.Execute(PlayerBeginTurn);
                    }
                    else
                    {
                        GamePlayData.GamePlayState = GamePlayState.RoundEnded;
                        EvaluateWinLose();
                    }
                    break;
                case GamePlayState.PlayerBust:
                    if (GamePlayData.CurrentPlayer != 0)
                    {
                        if (GamePlayData.CurrentPlayer == GamePlayData.Players.Count - 1)
                        {
                            // Checked only when the bust is at the last index. It counts empty
                            // non-dealer slots, including unsplit split slots. If all Count - 1
                            // are empty, for example 2 of 2 for one human who busted without
                            // splitting, the dealer wins outright.
                            var noCards =
                                GamePlayData.Players.Where(p => !p.IsDealer).Count(p => p.Cards.Count == 0);
                            if (noCards == GamePlayData.Players.Count - 1)
                            {
                                _sync.Execute(DealerWinsOnAllBusted);
                                break;
                            }
                        }

                        GamePlayData.CurrentPlayer++;
                        GamePlayData.GamePlayState = GamePlayState.PlayerBegin;
                        _sync.Execute(PlayerBeginTurn);
                    }
                    else
                    {
                        // The dealer busted, so evaluation pays every hand still holding cards.
                        GamePlayData.GamePlayState = GamePlayState.RoundEnded;
                        EvaluateWinLose();
                    }
                    break;
                case GamePlayState.DealerWins:
                    GamePlayData.GamePlayState = GamePlayState.RoundStarting;
                    _sync.Execute(PlayersPlaceBets);
                    break;
                case GamePlayState.DeckReshuffle:
                    GamePlayData.GamePlayState = GamePlayState.RoundStarting;
                    _sync.Execute(PlayersPlaceBets);
                    break;
                // These result states end the chain here, and EvaluateWinLose's own final wait
                // moves the round on.
                case GamePlayState.DealingEnded:
                case GamePlayState.RoundEnded:
                case GamePlayState.PlayerWins:
                case GamePlayState.PlayerLoses:
                case GamePlayState.PlayerPush:
                case GamePlayState.InsurancePays:
                    break;
            }
        }
        #endregion
    }
}
