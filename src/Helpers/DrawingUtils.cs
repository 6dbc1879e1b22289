/*
 * Static GDI+ helpers for the game's drawing: one rotates a bitmap onto a new bitmap sized to the
 * rotated bounds, one builds a highlight frame around a player's fanned cards from pieces of the
 * dealer highlight sheet, and one draws horizontally centered text with a black shadow, restoring
 * the caller's Graphics state afterwards.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.Windows.Forms;

using garviNo.Classes.Game;
using static garviNo.Classes.Game.GraphicsData.Images;
using static garviNo.Classes.Game.GraphicsData.Offsets;
using garviNo.Classes.Player;

namespace garviNo.Helpers
{
    public class DrawingUtils
    {
        /// <summary>
        /// Rotates an image by the given angle of rotation measured in degrees.
        /// </summary>
        /// <param name="bmp">The original image.</param>
        /// <param name="angle">Angle of rotation in degrees.</param>
        /// <param name="bkColor">The background color filling the areas unocupied
        /// by the original image. Unless background color is Color.Transparent, the
        /// image is always rotated to PixelFormat.Format32bppArgb.</param>
        /// <returns>
        /// Upon successful return is a <see cref="Bitmap"/> containing the rotated image.
        /// </returns>
        public static Bitmap Rotate(Bitmap bmp, float angle, Color bkColor)
        {
            // Folds the angle into (-180, 180], so 270 becomes -90 and -270 becomes 90.
            angle = angle%360;
            if (angle > 180)
                angle -= 360;
            else if (angle <= -180)
                angle += 360;

            // A Transparent background forces 32bpp ARGB so the uncovered corners can hold alpha;
            // any other color keeps the source pixel format.
            PixelFormat pf = bkColor == Color.Transparent ? PixelFormat.Format32bppArgb : bmp.PixelFormat;

            float sin = (float) Math.Abs(Math.Sin(angle*Math.PI/180.0)); // this function takes radians
            float cos = (float) Math.Abs(Math.Cos(angle*Math.PI/180.0)); // this one too
            // Bounding box of the rotated rectangle: a 100x50 image at 90 degrees has sin 1 and
            // cos near 0, giving 50 wide and 100 tall.
            float newImgWidth = sin*bmp.Height + cos*bmp.Width;
            float newImgHeight = sin*bmp.Width + cos*bmp.Height;
            float originXOffset = 0;
            float originYOffset = 0;

            // Each branch shifts the origin so the rotated image lands in the positive quadrant;
            // at 90 degrees the origin moves to x = 50 (the height), which puts the former
            // bottom-left corner at (0,0).
            if (angle > 0)
            {
                if (angle <= 90)
                    originXOffset = sin*bmp.Height;
                else
                {
                    originXOffset = newImgWidth;
                    originYOffset = newImgHeight - sin*bmp.Width;
                }
            }
            else
            {
                if (angle >= -90)
                    originYOffset = sin*bmp.Width;
                else
                {
                    originXOffset = newImgWidth - sin*bmp.Height;
                    originYOffset = newImgHeight;
                }
            }

            // The casts truncate fractional sizes, so the bitmap can be a pixel smaller than the
            // exact bounds.
            Bitmap newImg = new Bitmap((int) newImgWidth, (int) newImgHeight, pf);
            using (Graphics g = Graphics.FromImage(newImg))
            {
                g.Clear(bkColor);
                // Under GDI+'s default prepend order each source point is rotated first and then
                // shifted by the offset.
                g.TranslateTransform(originXOffset, originYOffset); // offset the origin to our calculated values
                g.RotateTransform(angle); // set up rotate
                g.InterpolationMode = InterpolationMode.HighQualityBilinear; //set high quality interpolation
                g.DrawImageUnscaled(bmp, 0, 0); //paint the image onto the new image
            }
            return newImg;
        }

        public static Bitmap GetCardHighlight(IPlayer player, Point offset)
        {
            // These ImageArea rectangles are source regions cut from the DealerHighlight sheet in
            // the DrawImage calls below.
            var leftImage = GamePlayData.GraphicsData.GetResourceByName("DEALER_HIGHLIGHT_LEFT").ImageArea;
            var rightImage = GamePlayData.GraphicsData.GetResourceByName("DEALER_HIGHLIGHT_RIGHT").ImageArea;

            var cardImageData = GamePlayData.GraphicsData.GetImage("CARDS");
            // The first main-player card offset sets the card step for whichever player is passed.
            OffsetData cardOffsetData = GamePlayData.GraphicsData.MainPlayers.CardOffsets.OffsetList[0];

            // With 70-pixel cards, a 15-pixel step, three cards and offset.X of 10, the mid
            // position is 100 and the bitmap is 120 wide.
            int posMidPanel = cardImageData.ImageSize.Width + (cardOffsetData.Offset.X*(player.Cards.Count - 1));
            int posRight = (posMidPanel + offset.X*2) - rightImage.Width;

            Bitmap resultImage = new Bitmap(offset.X*2 + posMidPanel, leftImage.Height, PixelFormat.Format32bppArgb);
            using (Graphics g = Graphics.FromImage(resultImage))
            {
                g.Clear(Color.Transparent);

                // Left side fame
                g.DrawImage(GamePlayData.DealerHighlight,
                            new Rectangle(0, 0, leftImage.Width, leftImage.Height),
                            leftImage,
                            GraphicsUnit.Pixel);

                // Mid parts
                int x = offset.X;
                int maxSizeMidPanel = posMidPanel - leftImage.Width;
                var midImage = GamePlayData.GraphicsData.GetResourceByName("DEALER_HIGHLIGHT_MID").ImageArea;
                // Draws the mid piece at every pixel column from offset.X to maxSizeMidPanel, each
                // copy overlapping the previous one to form a continuous band before the right
                // piece is drawn at posRight.
                for (int i = x; i <= maxSizeMidPanel; i++)
                {
                    if (x - midImage.Width > maxSizeMidPanel)
                        break;

                    g.DrawImage(GamePlayData.DealerHighlight,
                                new Rectangle(x, 0, midImage.Width, midImage.Height),
                                midImage,
                                GraphicsUnit.Pixel);
                    x++;
                }

                // Right Side fame
                g.DrawImage(GamePlayData.DealerHighlight,
                            new Rectangle(posRight, 0, rightImage.Width, rightImage.Height),
                            rightImage,
                            GraphicsUnit.Pixel);
            }

            return resultImage;
        }

        public static void DrawCenteredText(Graphics g, string text, Point location, Font font, Color foreColor)
        {
            // Saving and resetting the world transform makes location absolute; Restore gives the
            // caller back its transform and other state.
            GraphicsState state = g.Save();
            g.ResetTransform();

            g.TranslateTransform(location.X, location.Y, MatrixOrder.Append);
            // Center alignment makes location.X the text's horizontal middle while location.Y
            // stays its top edge.
            var format = new StringFormat {Alignment = StringAlignment.Center};
            using (var shadowBrush = new SolidBrush(Color.Black))
                g.DrawString(text, font, shadowBrush, 2f, 2f, format);

            // Drawn second so it covers the black shadow, which sits 2 pixels right and down.
            using (var textBrush = new SolidBrush(foreColor))
                g.DrawString(text, font, textBrush, 0, 0, format);

            format.Dispose();
            g.Restore(state);
        }
    }
}
