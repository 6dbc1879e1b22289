/*
 * A text-and-number pair whose ToString gives the text.
 */
namespace garviNo.Helpers
{
    public class EnumComboData
    {
        public string Text { get; set; }
        public uint Data { get; set; }

        public override string ToString()
        {
            // List controls show this text for the item.
            return Text;
        }
    }
}
