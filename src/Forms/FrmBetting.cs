/*
 * Shows a small borderless window where the human player picks a bet in steps of the table minimum
 * and then commits it. The constructor starts from the bet saved in the game settings. The up and
 * down buttons move that amount within the table limits and the player's money, and the done
 * button hands it to the player through EndBet and closes the window. Every close writes the
 * current amount back to the settings, so the next window opens with it.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using garviNo.Classes.Game;
using garviNo.Classes.Player;
using garviNo.Classes.Sound;
using garviNo.Controls;
using garviNo.Helpers;

namespace garviNo.Forms
{
    /// <summary>
    ///     Dialog window to manage the bet amount.
    /// </summary>
    public class FrmBetting : FadingForm
    {
        private readonly System.ComponentModel.IContainer components;

        // Other variables.
        private readonly IPlayer _human;

        // Form components
        private Label _lblCaption;

        private Label _lblBet;
        private Button _btnUp;
        private Button _btnDown;
        private Button _btnDone;
        private int _bet;
        /// <summary>
        /// True when the form is hosted by the Windows Forms designer; painting and resize handling
        /// are skipped then, so no game bitmap is drawn at design time.
        /// </summary>
        private readonly bool _isDesignMode = System.ComponentModel.LicenseManager.UsageMode ==
                                              System.ComponentModel.LicenseUsageMode.Designtime;

        public FrmBetting(IPlayer human)
        {
            // Must run first, because the labels and buttons used below are created here.
            Initialize();
            _human = human;
            _bet = AppUtils.Settings.GameSettings.Bet;

            // A saved bet the player can no longer cover falls back to the table minimum; a saved
            // 200 with 150 in hand opens at the minimum.
            if (_bet > _human.Money)
            {
                _bet = GamePlayData.TableMinimum;
            }

            _lblBet.Text = AppUtils.FormatCurrency(_bet);
            // All three buttons share one handler, which tells them apart by their Tag.
            _btnUp.Click += ButtonClick;
            _btnDown.Click += ButtonClick;
            _btnDone.Click += ButtonClick;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }

            base.Dispose(disposing);
        }

        protected override bool ShowWithoutActivation
        {
            // The window appears without taking focus from the form that shows it.
            get { return true; }
        }

        protected override void OnResize(EventArgs e)
        {
            if (!Visible || _isDesignMode)
            {
                return;
            }

            // Repaints the whole client area so the background bitmap is drawn again after a size
            // change.
            Invalidate();
            base.OnResize(e);
        }

        protected override void OnClosing(System.ComponentModel.CancelEventArgs e)
        {
            // Runs on every close, not only after the done button, so the last amount shown
            // becomes the saved bet.
            AppUtils.Settings.GameSettings.Bet = _bet;
            base.OnClosing(e);
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            if (!Visible || _isDesignMode)
            {
                return;
            }

            Bitmap image = GamePlayData.BettingBackground;
            // Draws the bitmap at its own size from the top-left corner before the base class
            // raises Paint.
            e.Graphics.DrawImage(image, 0, 0, image.Width, image.Height);
            base.OnPaint(e);
        }

        #region Initialize Method

        private void Initialize()
        {
            _lblCaption = new Label
            {
                AutoSize = true,
                BackColor = Color.Transparent,
                Font = new Font("Segoe UI", 12F, FontStyle.Bold, GraphicsUnit.Point, 0),
                Location = new Point(65, 8),
                Size = new Size(80, 21),
                Text = "Place bet",
            };

            _lblBet = new Label
            {
                AutoSize = true,
                BackColor = Color.Transparent,
                Font = new Font("Segoe UI", 15.75F, FontStyle.Bold, GraphicsUnit.Point, 0),
                Location = new Point(64, 32),
                Size = new Size(49, 30),
            };

            // The Tag values UP, DOWN and CLOSE are the keys the click handler switches on, so
            // changing one here needs the same change there.
            _btnUp = new Button
            {
                Font = new Font("Wingdings", 9F, FontStyle.Regular, GraphicsUnit.Point, 2),
                Location = new Point(146, 32),
                Size = new Size(32, 32),
                TabIndex = 0,
                Tag = "UP",
                Text = "Ù",
                UseVisualStyleBackColor = true
            };

            _btnDown = new Button
            {
                Font = new Font("Wingdings", 9F, FontStyle.Regular, GraphicsUnit.Point, 2),
                Location = new Point(179, 32),
                Size = new Size(32, 32),
                TabIndex = 1,
                Tag = "DOWN",
                Text = "Ú",
                UseVisualStyleBackColor = true
            };

            _btnDone = new Button
            {
                Location = new Point(218, 32),
                Size = new Size(75, 32),
                TabIndex = 2,
                Tag = "CLOSE",
                Text = "Bet!",
                UseVisualStyleBackColor = true
            };

            Controls.AddRange(new Control[] {_lblCaption, _lblBet, _btnUp, _btnDown, _btnDone});

            // The key colour of the BETTING image is used as both background and transparency key,
            // so every area in that colour shows through.
            Color backColor = GamePlayData.GraphicsData.GetImage("BETTING").Key;
            TransparencyKey = backColor;
            BackColor = backColor;
            ClientSize = new Size(300, 70);
            Font = new Font("Segoe UI", 9F, FontStyle.Regular, GraphicsUnit.Point, 0);
            FormBorderStyle = FormBorderStyle.None;
            ControlBox = false;
            MaximizeBox = false;
            MinimizeBox = false;
            ShowIcon = false;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.Manual;
            // The form starts fully transparent and stays invisible until its Opacity is raised.
            Opacity = 0D;
        }

        #endregion Initialize Method

        #region Forms Events

        private void ButtonClick(object sender, EventArgs e)
        {
            var button = sender as Button;
            if (button == null)
            {
                return;
            }

            SoundManager.PlaySoundEffect("BUTTON_CLICK");

            switch (button.Tag.ToString())
            {
                case "UP":
                    // The bet is clamped to the player's money first and then to the table
                    // maximum, so it ends at the lower of the two; with minimum 10, maximum 500
                    // and 35 in hand, a bet of 30 goes to 40 and is cut to 35.
                    _bet += GamePlayData.TableMinimum;
                    if (_bet > _human.Money)
                    {
                        _bet = _human.Money;
                    }

                    if (_bet > GamePlayData.TableMaximum)
                    {
                        _bet = GamePlayData.TableMaximum;
                    }

                    _lblBet.Text = AppUtils.FormatCurrency(_bet);
                    break;

                case "DOWN":
                    _bet -= GamePlayData.TableMinimum;
                    // A bet that falls under the table minimum is set back to it. With a minimum
                    // of 10, a bet of 15 goes down to 10, and so does a bet of 10.
                    if (_bet < GamePlayData.TableMinimum)
                    {
                        _bet = GamePlayData.TableMinimum;
                    }

                    _lblBet.Text = AppUtils.FormatCurrency(_bet);
                    break;

                case "CLOSE":
                    // The amount is handed to the player before the window closes; OnClosing then
                    // saves it.
                    _human.EndBet(_bet);
                    Close();
                    break;
            }

            // After every click, the closing one included, focus goes back to the main form.
            AppUtils.MainForm.Activate();
        }

        #endregion Forms Events
    }
}
