namespace garviNo.Classes.Assets
{
  /// <summary>
  /// Holds Each Card Object
  /// </summary>
  public class Card
  {
    /// <summary>
    /// Position of the card as it stands.
    /// </summary>
    public int Index { get; set; }

    public Suit Suit { get; set; }

    public int Value { get; set; }
  }
}
