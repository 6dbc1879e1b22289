namespace garviNo.Classes.Assets
{
    /// <summary>
    /// Defines available suits of playing cards.
    /// </summary>
    public enum Suit
    {
        /// <summary>
        /// Declaration order sets the values: a card's index is suit times 13 plus rank, 0 to 51.
        /// </summary>
        Clubs, Diamonds, Hearts, Spades, DeckBack
    }
}
