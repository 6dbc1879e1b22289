/*
 * Holds a chip's bitmap, integer value and Y offset as settable properties.
 */
using System.Drawing;

namespace garviNo.Classes.Assets
{
    public class ChipDefinition
    {
        public Bitmap Image { get; set; }
        public int Value { get; set; }
        public int YOffset { get; set; }
    }
}
