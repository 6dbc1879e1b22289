namespace garviNo.Classes.Sound
{
    /// <summary>
    /// Represents the types of voice events to play.
    /// </summary>
    public enum DealerVoiceEvent
    {
        /// <summary>
        /// Values count up from 0 in declaration order, so inserting a member shifts every later
        /// value.
        /// </summary>
        Welcome = 0,
        PlaceBets,
        NoMoreBets,
        Insurance,
        InsurancePays,
        PlayerBlackJack,
        DealerBlackJack,
        PlayerBust,
        Push,
        PlayerWins,
        PlayerLoses,
        DealerWins,
        DealerBust,
        DeckReshuffle
    }
}
