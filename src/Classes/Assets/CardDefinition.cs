/*
 * Pairs a card's bitmap image with the suit it belongs to.
 */
namespace garviNo.Classes.Assets
{
  public class CardDefinition
  {
    public System.Drawing.Bitmap Image { get; set; }

    public Suit Suit { get; set; }
  }
}
