/*
 * Shows a borderless strip of action buttons that lets the current player surrender, hit, sit,
 * split or double down. The constructor builds the buttons and then hides the ones the player's
 * state rules out. OnLoad sizes the client area from the visible buttons, and OnResize lays them
 * out left to right in that same order. OnPaint draws a left cap, a tiled middle and a right cap
 * from a shared background bitmap. A click plays a sound, starts the chosen action on the player,
 * reactivates the main form and closes the strip, so each instance serves one decision.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using garviNo.Classes.Game;
using garviNo.Classes.Player;
using garviNo.Classes.Sound;
using garviNo.Controls;
using garviNo.Helpers;

namespace garviNo.Forms
{
    public class FrmButtons : FadingForm
    {
        private readonly IContainer components;
        private readonly IPlayer _currentPlayer;
        /// <summary>
        /// True when the form is hosted in the designer, so OnResize and OnPaint skip the layout
        /// and drawing that read game graphics data.
        /// </summary>
        private readonly bool _isDesignMode = LicenseManager.UsageMode == LicenseUsageMode.Designtime;
            
        private Button _btnSurrender;
        private Button _btnHit;
        private Button _btnSit;
        private Button _btnSplit;
        private Button _btnDouble;

        public FrmButtons(IPlayer currentPlayer)
        {
            // Initialize must run first because the visibility rules below write to buttons it
            // creates; Split and Double start hidden there and are shown only when their rule
            // holds.
            Initialize();

            _currentPlayer = currentPlayer;
            // After a double down Hit is hidden, leaving Surrender and Sit.
            _btnHit.Visible = !_currentPlayer.HasDoneDouble;
            // Split needs a hand that is not already split, CanSplit true, and money at least the
            // current bet; with Money 100 and CurrentBet 50 it shows, with Money 40 it stays
            // hidden.
            _btnSplit.Visible = (!_currentPlayer.IsSplit) && _currentPlayer.CanSplit &&
                                !(_currentPlayer.Money < _currentPlayer.CurrentBet);
            // Double is offered only on exactly two cards with no earlier double; a split hand
            // checks its Owner's money instead of its own against the bet.
            _btnDouble.Visible = !_currentPlayer.HasDoneDouble && _currentPlayer.Cards.Count == 2 &&
                                ((_currentPlayer.IsSplit) ? _currentPlayer.Owner.Money >= _currentPlayer.CurrentBet :
                                _currentPlayer.Money >= _currentPlayer.CurrentBet);

            // All five buttons share one handler, which tells them apart by their Tag strings.
            _btnSurrender.Click += ButtonClick;
            _btnHit.Click += ButtonClick;
            _btnSit.Click += ButtonClick;
            _btnSplit.Click += ButtonClick;
            _btnDouble.Click += ButtonClick;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }

            base.Dispose(disposing);
        }

        /// <summary>
        /// Returning true lets the strip appear without taking focus from the window beneath it.
        /// </summary>
        protected override bool ShowWithoutActivation
        {
            get { return true; }
        }

        protected override void OnLoad(EventArgs e)
        {
            // Sums the visible buttons plus spacing: 20 left margin and a 3 gap after Surrender
            // make 23, each later visible button adds 3, and 20 is added for the right margin
            // whether or not Double shows; with Surrender, Hit and Sit only, 85+23 + 75+3 + 75+3 +
            // 20 = 284.
            int width = _btnSurrender.Width + 23;
            width += (_btnHit.Visible) ? _btnHit.Width + 3 : 0;
            width += _btnSit.Width + 3;
            width += (_btnSplit.Visible) ? _btnSplit.Width + 3 : 0;
            width += (_btnDouble.Visible) ? _btnDouble.Width + 20 : 20;

            // The height of 48 leaves room for the 32 pixel buttons that OnResize places at y 8.
            ClientSize = new Size(width, 48);

            base.OnLoad(e);
        }


        protected override void OnResize(EventArgs e)
        {
            // Layout runs only while visible; buttons go at y 8 starting from x 20, in the order
            // OnLoad counted them, and hidden ones are skipped so no gap is left.
            if (!Visible || _isDesignMode)
                return;

            int x = 20;

            _btnSurrender.SetBounds(x, 8, _btnSurrender.Width, 
                                    _btnSurrender.Height);
            x += _btnSurrender.Width + 3;

            if (_btnHit.Visible)
            {
                _btnHit.SetBounds(x, 8, _btnHit.Width, 
                                _btnHit.Height);
                x += _btnHit.Width + 3;
            }

            _btnSit.SetBounds(x, 8, _btnSit.Width, 
                                _btnSit.Height);
            x += _btnSit.Width + 3;

            if (_btnSplit.Visible)
            {
                _btnSplit.SetBounds(x, 8, _btnSplit.Width, _btnSplit.Height);
                x += _btnSplit.Width + 3;               
            }

            // Double is the last button, so x needs no further advance after it.
            if (_btnDouble.Visible)
            {
                _btnDouble.SetBounds(x, 8, _btnDouble.Width, _btnDouble.Height);
            }

            base.OnResize(e);
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            if (!Visible || _isDesignMode)
                return;

            // Draws three named regions of one bitmap: a left cap at x 0, a middle piece repeated
            // across the width, and a right cap pinned to the right edge.
            Bitmap buttons = GamePlayData.ButtonsBackground;
            GraphicsData.Resources.ResourceData resource = GamePlayData.GraphicsData.GetResourceByName("BUTTONS_LEFT");

            e.Graphics.DrawImage(buttons, new Rectangle(0, 0, 
                                resource.ImageArea.Width, resource.ImageArea.Height), resource.ImageArea,
                                GraphicsUnit.Pixel);
            
            int x = resource.ImageArea.Width;
            resource = GamePlayData.GraphicsData.GetResourceByName("BUTTONS_MID");
            
            // The counter only bounds the loop; the real exit is x passing the client width, and
            // the last tile may overrun the edge before the right cap is drawn over the end.
            for (int i = 1; i <= ClientSize.Width; i++)
            {
                if (x > ClientSize.Width)
                    break;

                e.Graphics.DrawImage(buttons, new Rectangle(x, 0, resource.ImageArea.Width, resource.ImageArea.Height),
                                     resource.ImageArea,
                                     GraphicsUnit.Pixel);

                x += resource.ImageArea.Width;
            }

            resource = GamePlayData.GraphicsData.GetResourceByName("BUTTONS_RIGHT");
            e.Graphics.DrawImage(buttons, new Rectangle(ClientSize.Width - resource.ImageArea.Width, 0, 
                                resource.ImageArea.Width, resource.ImageArea.Height), resource.ImageArea,
                                GraphicsUnit.Pixel);

            base.OnPaint(e);
        }

        private void Initialize()
        {
            _btnSurrender = new Button
                { 
                    Font = new Font("Segoe UI", 9F, FontStyle.Bold, GraphicsUnit.Point, 0),
                    Size = new Size(85, 32),
                    TabIndex = 0, 
                    Tag = "SURRENDER", 
                    Text = "Surrender",
                    UseVisualStyleBackColor = true
                };

            _btnHit = new Button
                {
                    Font = new Font("Segoe UI", 9F, FontStyle.Bold, GraphicsUnit.Point, 0),
                    Size = new Size(75, 32),
                    TabIndex = 1, 
                    Tag = "HIT", 
                    Text = "Hit",
                    UseVisualStyleBackColor = true
                };

            _btnSit = new Button
                {
                    Font = new Font("Segoe UI", 9F, FontStyle.Bold, GraphicsUnit.Point, 0),
                    ForeColor = Color.DarkGreen,
                    Size = new Size(75, 32),
                    TabIndex = 2, 
                    Tag = "SIT", 
                    Text = "Sit",
                    UseVisualStyleBackColor = true
                };

            _btnSplit = new Button
                {
                    Font = new Font("Segoe UI", 9F, FontStyle.Bold, GraphicsUnit.Point, 0),
                    ForeColor = Color.Blue, 
                    Size = new Size(75, 32),
                    TabIndex = 3, 
                    Tag = "SPLIT", 
                    Text = "Split",
                    UseVisualStyleBackColor = true,
                    Visible = false
                };

            _btnDouble = new Button
                {
                    Font = new Font("Segoe UI", 9F, FontStyle.Bold, GraphicsUnit.Point, 0),
                    ForeColor = Color.Red, 
                    Size = new Size(109, 32),
                    TabIndex = 4, 
                    Tag = "DOUBLE", 
                    Text = "Double Down",
                    UseVisualStyleBackColor = true,
                    Visible = false
                };
            
            Controls.AddRange(new Control[] { _btnSurrender, _btnHit, _btnSit, _btnSplit, _btnDouble});

            // The BUTTONS image's key colour becomes both back colour and transparency key, so
            // pixels of that colour show through and the painted artwork gives the strip its
            // visible shape.
            Color transKey = GamePlayData.GraphicsData.GetImage("BUTTONS").Key;
            BackColor = transKey;
            TransparencyKey = transKey;
            ControlBox = false;
            Font = new Font("Segoe UI", 9F, FontStyle.Regular, GraphicsUnit.Point, 0);
            FormBorderStyle = FormBorderStyle.None;
            MaximizeBox = false;
            MinimizeBox = false;
            ShowIcon = false;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.Manual;
            // The form starts fully transparent, so it stays unseen until its opacity is raised.
            Opacity = 0;
        }

        private void ButtonClick(object sender, EventArgs e)
        {
            // Only Button senders are handled; an unmatched Tag still plays the sound, activates
            // the main form and closes the strip.
            Button button = sender as Button;

            if (button == null)
                return;
            
            SoundManager.PlaySoundEffect("BUTTON_CLICK");

            switch (button.Tag.ToString())
            {
                case "SURRENDER": 
                    _currentPlayer.BeginSurrender();
                    break;

                case "HIT":
                    _currentPlayer.BeginHit();
                    break;

                case "SIT":
                    _currentPlayer.BeginSit();
                    break;

                case "SPLIT":
                    _currentPlayer.BeginSplit();
                    break;

                case "DOUBLE":
                    _currentPlayer.BeginDouble();
                    break;
            }

            // Focus is handed back to the main form because the strip was shown without
            // activation, then the strip closes, so it cannot be reused.
            AppUtils.MainForm.Activate();
            Close();
        }
    }
}
