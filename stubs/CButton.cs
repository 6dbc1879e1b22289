// Stand-in: the outside button control libbtn.CButton is served by no package registry. This is a
// small replacement on the framework's Button with only the members the game uses: it shows its
// image on a solid fill and raises Click.
using System.Drawing;
using System.Windows.Forms;

namespace libbtn
{
    /// <summary>
    /// Flat button with a solid fill, an optional border and an image.
    /// </summary>
    public class CButton : Button
    {
        /// <summary>
        /// How the button's face is filled.
        /// </summary>
        public enum EFillType
        {
            SolidFill
        }

        private Color _borderColor;

        /// <summary>
        /// Creates the button with its caption; the parent adds it to its own controls.
        /// </summary>
        public CButton(Control parent, string text)
        {
            Text = text;
            FlatStyle = FlatStyle.Flat;
            FlatAppearance.BorderSize = 0;
            SetStyle(ControlStyles.SupportsTransparentBackColor, true);
        }

        /// <summary>
        /// Gets or sets the border colour; a transparent colour draws no border.
        /// </summary>
        public Color BorderColor
        {
            get { return _borderColor; }
            set
            {
                _borderColor = value;
                FlatAppearance.BorderSize = value.A == 0 ? 0 : 1;
                if (value.A != 0) FlatAppearance.BorderColor = value;
            }
        }

        /// <summary>
        /// Gets or sets the colour of the solid fill.
        /// </summary>
        public Color ColorFillSolid
        {
            get { return BackColor; }
            set { BackColor = value; }
        }

        /// <summary>
        /// Gets or sets how the face is filled.
        /// </summary>
        public EFillType FillType { get; set; }

        /// <summary>
        /// Gets or sets the index of the image; unlike the framework's Button, it keeps Image.
        /// </summary>
        public new int ImageIndex { get; set; }
    }
}
