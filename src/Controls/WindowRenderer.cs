/*
 * A borderless Windows Forms window that paints its own frame from named regions of a sprite image
 * and does its own hit-testing, so the top strip drags the window and the bottom-right corner
 * resizes it. The constructor sets the fixed size and creates two image buttons, then places them
 * at the top right. Later resizes move them again while the form is visible. Painting draws the
 * side edges, then the caption, then the bottom border. Button clicks play a sound and act on the
 * button's Tag string.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using libbtn;
using garviNo.Classes.Game;
using static garviNo.Classes.Game.GraphicsData.Resources;
using garviNo.Classes.Sound;
using garviNo.Properties;

namespace garviNo.Controls
{
    public class WindowRenderer : Form
    {
        /// <summary>
        /// Side in pixels of the square bottom-right resize zone. With a 700x490 client area, it
        /// covers X &gt;= 684 and Y &gt;= 474.
        /// </summary>
        private const int ResizeGrip = 16;
        /// <summary>
        /// Height of the top strip that is reported as caption. The buttons sit inside it, but they
        /// are child windows and get their own mouse messages, so they still click.
        /// </summary>
        private const int CaptionBar = 32;
        /// <summary>
        /// Owns the two tooltips and is disposed in Dispose.
        /// </summary>
        private readonly IContainer components = new Container();
        private CButton _btnMinimize;
        private CButton _btnClose;
        private ToolTip _toolTipMinimize;
        private ToolTip _toolTipClose;
        /// <summary>
        /// Read once at construction. In the designer, painting and button moves are skipped.
        /// </summary>
        private readonly bool _isDesignMode = LicenseManager.UsageMode == LicenseUsageMode.Designtime;
        /// <summary>
        /// Sprite sheet that every frame piece is copied from. It must be assigned before the first
        /// visible paint.
        /// </summary>
        public Bitmap WindowImage { get; set; }
        public WindowRenderer()
        {
            // The whole frame is redrawn on each paint. Double buffering limits flicker, and
            // ResizeRedraw repaints after every size change so the tiles are recomputed.
            SetStyle(ControlStyles.UserPaint |
                     ControlStyles.ResizeRedraw |
                     ControlStyles.AllPaintingInWmPaint |
                     ControlStyles.OptimizedDoubleBuffer, true);

            // Initialize must run first, because it creates the buttons that MoveButtons
            // positions.
            Initialize();
            MoveButtons();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        protected override void OnLoad(EventArgs e)
        {
            // Forces a button layout at load. OnResize ignores the call while the form is not yet
            // Visible.
            OnResize(new EventArgs());
            base.OnLoad(e);
        }

        protected override void OnResize(EventArgs e)
        {
            base.OnResize(e);

            // While hidden or in the designer, the button move is skipped.
            if (!Visible || _isDesignMode)
            {
                return;
            }

            MoveButtons();
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            if (!Visible || _isDesignMode)
            {
                return;
            }

            DrawWindow(e.Graphics);
            base.OnPaint(e);
        }

        protected override void WndProc(ref Message m)
        {
            // Allow the window to be dragged by its caption and resized from the lower right corner
            if (m.Msg == 0x0084)
            {
                // lParam holds screen coordinates, X in the low word and Y in the high word. Only
                // its low 32 bits are read, since a 64-bit lParam may not fit an int. The short
                // cast and the arithmetic shift keep both signs, so negative coordinates on
                // monitors left of or above the primary one stay correct.
                var lParam = (int)m.LParam.ToInt64();
                // Example: an lParam of 0xFFF60064 gives X 100 and Y -10.
                var p = new Point((short)(lParam & 0xFFFF), lParam >> 16);
                p = PointToClient(p);
				
                // Example: a client Y of 20 falls inside the 32-pixel strip, so the point drags
                // the window.
                if (p.Y < CaptionBar)
                {
                    m.Result = (IntPtr)2; // HTCAPTION
                    return;
                }
				
                // Checked only after the caption test, so a point in both the top strip and the
                // right edge counts as caption.
                if (p.X >= ClientSize.Width - ResizeGrip)
                {
                    if (p.Y >= ClientSize.Height - ResizeGrip)
                    {
                        m.Result = (IntPtr)17; // HTBOTTOMRIGHT
                        return;
                    }
                }
            }
            // All other messages and points get the default handling.
            base.WndProc(ref m);
        }

        private void ButtonClick(object sender, EventArgs e)
        {
            var btn = (CButton)sender;
            if (btn == null)
            {
                return;
            }

            // The sound plays before the action, so Close also plays it.
            SoundManager.PlaySoundEffect("BUTTON_CLICK");

            // Initialize sets Tag to "MIN" or "CLOSE". Any other tag plays the sound and then does
            // nothing.
            switch (btn.Tag.ToString())
            {
                case "MIN":
                    WindowState = FormWindowState.Minimized;
                    break;
                case "CLOSE":
                    Close();
                    break;
            }
        }

        private void Initialize()
        {
            // The start size equals MinimumSize, so the window can grow but not shrink.
            ClientSize = new Size(700, 490);
            MaximizeBox = false;
            MinimumSize = new Size(700, 490);
            StartPosition = FormStartPosition.Manual;
            // Without a border there is no system caption, so WndProc supplies dragging and
            // resizing.
            FormBorderStyle = FormBorderStyle.None;
            ControlBox = false;

            // Add our buttons
            _btnMinimize = new CButton(this, "")
            {
                BackColor = Color.Transparent,
                BorderColor = Color.Transparent,
                ColorFillSolid = Color.Transparent,
                FillType = CButton.EFillType.SolidFill,
                Image = Resources.minimize.ToBitmap(),
                ImageAlign = ContentAlignment.MiddleCenter,
                ImageIndex = 0,
                Location = new Point(10, 10),
                Size = new Size(24, 24),
                Tag = "MIN"
            };

            _btnClose = new CButton(this, "")
            {
                BackColor = Color.Transparent,
                BorderColor = Color.Transparent,
                ColorFillSolid = Color.Transparent,
                FillType = CButton.EFillType.SolidFill,
                Image = Resources.close.ToBitmap(),
                ImageAlign = ContentAlignment.MiddleCenter,
                ImageIndex = 0,
                Location = new Point(50, 10),
                Size = new Size(24, 24),
                Tag = "CLOSE"
            };

            // Both buttons are added as children of the form.
            Controls.AddRange(new Control[] { _btnClose, _btnMinimize });

            _btnMinimize.Click += ButtonClick;
            _btnClose.Click += ButtonClick;

            // Setup the tool tips
            _toolTipMinimize = new ToolTip(components);
            _toolTipMinimize.SetToolTip(_btnMinimize, "Minimize");

            _toolTipClose = new ToolTip(components);
            _toolTipClose.SetToolTip(_btnClose, "Close");
        }

        private void MoveButtons()
        {
            // Example: with a client width of 700 and 24-pixel buttons, Close sits at X 670 and
            // Minimize at 670 - 27 = 643.
            _btnClose.Location = new Point(ClientRectangle.Width - (_btnClose.Width + 6), 6);
            _btnMinimize.Location = new Point(_btnClose.Location.X - (_btnMinimize.Width + 3), 6);
        }

        private void DrawWindow(Graphics g)
        {
            // Pieces drawn later cover earlier ones. The caption and bottom border therefore
            // overlap the ends of the side edges.
            DrawLeftRightBorders(g, GamePlayData.GraphicsData.GetResourceByName("EDGE_LEFT").ImageArea, false);
            DrawLeftRightBorders(g, GamePlayData.GraphicsData.GetResourceByName("EDGE_RIGHT").ImageArea, true);
            DrawCaptionBar(g);
            DrawBottomBorder(g);
        }

        private void DrawLeftRightBorders(Graphics g, Rectangle imageArea, bool right)
        {
            // Tiles step down by the tile height until they reach the client height, and i caps
            // the number of iterations. Example: a height of 490 with 32-pixel tiles draws at Y 0
            // through 480, which is 16 tiles, and the last one is clipped.
            for (int height = 0, i = 0; i <= ClientRectangle.Height; i++)
            {
                if (height >= ClientRectangle.Height)
                {
                    return;
                }

                // Right-edge tiles are placed so their right side meets the client width.
                DrawBorderBar(g, imageArea, new Point(right ? ClientRectangle.Width - imageArea.Width : 0, height));
                height += imageArea.Height;
            }
        }

        private void DrawCaptionBar(Graphics g)
        {
            ResourceData resource = GamePlayData.GraphicsData.GetResourceByName("CAPTION_LEFT");
            DrawBorderBar(g, resource.ImageArea, new Point(0, 0));

            // Middle tiles start after the left cap and run to the right edge. The right cap is
            // then drawn over the tail.
            DrawTopBottomBorder(g, GamePlayData.GraphicsData.GetResourceByName("CAPTION_MID").ImageArea,
                                resource.ImageArea.Width, 0);

            resource = GamePlayData.GraphicsData.GetResourceByName("CAPTION_RIGHT");
            DrawBorderBar(g, resource.ImageArea, new Point(ClientRectangle.Width - resource.ImageArea.Width, 0));
        }

        private void DrawBottomBorder(Graphics g)
        {
            ResourceData resource = GamePlayData.GraphicsData.GetResourceByName("BOTTOM_LEFT");
            int midWidth = resource.ImageArea.Width;
            // The bottom row's Y comes from the height of BOTTOM_LEFT. The middle and right pieces
            // reuse it, so their bottoms line up only if their heights match.
            int midHeight = ClientRectangle.Height - resource.ImageArea.Height;

            DrawBorderBar(g, resource.ImageArea, new Point(0, midHeight));
            DrawTopBottomBorder(g, GamePlayData.GraphicsData.GetResourceByName("BOTTOM_MID").ImageArea, midWidth, midHeight);

            resource = GamePlayData.GraphicsData.GetResourceByName("BOTTOM_RIGHT");
            DrawBorderBar(g, resource.ImageArea, new Point(ClientRectangle.Width - resource.ImageArea.Width, midHeight));
        }

        private void DrawTopBottomBorder(Graphics g, Rectangle imageArea, int startX, int startY)
        {
            // Horizontal counterpart of the side tiling. The last tile may overrun the width and
            // be clipped.
            for (var i = 1; i <= ClientRectangle.Width; i++)
            {
                if (startX >= ClientRectangle.Width)
                {
                    return;
                }

                DrawBorderBar(g, imageArea, new Point(startX, startY));
                startX += imageArea.Width;
            }
        }

        private void DrawBorderBar(Graphics g, Rectangle imageArea, Point physicalArea)
        {
            // Copies the source rectangle from WindowImage at the same size, without scaling.
            g.DrawImage(WindowImage,
                        new Rectangle(physicalArea.X,
                                      physicalArea.Y,
                                      imageArea.Width,
                                      imageArea.Height),
                        imageArea,
                        GraphicsUnit.Pixel);
        }
    }
}
