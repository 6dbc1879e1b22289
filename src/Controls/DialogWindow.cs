using System.Drawing;
using System.Windows.Forms;
using garviNo.Classes.Game;

namespace garviNo.Controls
{
    /// <summary>
    /// Fading dialog that paints graphics.xml's WINDOW image over its client area; the image's key
    /// colour is see-through.
    /// </summary>
    public class DialogWindow : FadingForm
    {
        public DialogWindow()
        {
            // The back colour equals the transparency key, as in FrmBetting and FrmButtons.
            Color backColor = GamePlayData.GraphicsData.GetImage("WINDOW").Key;
            BackColor = backColor;
            TransparencyKey = backColor;
        }

        /// <summary>
        /// The background is stretched to the size each dialog sets for itself.
        /// </summary>
        protected override void OnPaint(PaintEventArgs e)
        {
            e.Graphics.DrawImage(GamePlayData.DialogBackground, ClientRectangle);
            base.OnPaint(e);
        }
    }
}
