/*
 * Dialog that gathers a player name, difficulty, player count and dealer, prefilled from saved
 * game settings and written back to them when it closes. Begin requires a name that is not empty.
 * Either button records the intended result and starts a fade-out, and the fade-out completion
 * handler applies that result and closes the form. Because saving happens in OnClosing, the
 * choices are stored on Cancel as well as on Begin.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using garviNo.Classes.Game;
using garviNo.Classes.Sound;
using garviNo.Controls;
using garviNo.Helpers;

namespace garviNo.Forms
{
    public class FrmNewGame : DialogWindow
    {
        private readonly IContainer components;

        private Label _lblDifficulty;
        private ComboBox _cmbDifficulty;
        private Label _lblPlayers;
        private ComboBox _cmbPlayers;
        private Label _lblDealer;
        private ComboBox _cmbDealer;

        private Label _lblCaption;
        private Label _lblName;
        private TextBox _txtName;       
        
        private Button _btnBegin;
        private Button _btnCancel;

        /// <summary>
        /// Holds the chosen result during the fade-out; DialogResult is set only after fading ends,
        /// because setting it on a modal form closes that form at once.
        /// </summary>
        private DialogResult _result;

        public FrmNewGame()
        {
            Initialize();

            _btnBegin.Click += ButtonClick;
            _btnCancel.Click += ButtonClick;

            FadeOutCompleted += OnFadeOutComplete;

            // Uses the saved name unless it is null or empty, otherwise falls back to the
            // operating system user name.
            _txtName.Text = !string.IsNullOrEmpty(AppUtils.Settings.GameSettings.Name) ? 
                AppUtils.Settings.GameSettings.Name : Environment.UserName;

            // Each difficulty value becomes an item whose Text is the value's description and
            // whose Data is its number; the item equal to the saved difficulty is selected.
            // Difficulty is later saved as list position plus one, which matches this comparison
            // only when the enum values run consecutively from 1.
            foreach (GameDifficulty gameDifficulty in Enum.GetValues(typeof(GameDifficulty)))
            {
                EnumComboData enumComboData = new EnumComboData
                    {
                        Text = AppUtils.GetDescriptionFromEnumValue(gameDifficulty), 
                        Data = (uint) gameDifficulty
                    };

                _cmbDifficulty.Items.Add(enumComboData);

                if (gameDifficulty == (GameDifficulty) AppUtils.Settings.GameSettings.Difficulty)
                {
                    _cmbDifficulty.SelectedItem = enumComboData;
                }
            }

            // index tracks the dealer's list position, which is what gets saved as Dealer; a saved
            // value outside the list leaves nothing selected.
            int index = 0;

            foreach (var dealer in SoundManager.SoundVoiceEffect.Dealers.Dealer)
            {
                _cmbDealer.Items.Add(dealer.Name);

                if (index == AppUtils.Settings.GameSettings.Dealer)
                    _cmbDealer.SelectedIndex = index;

                index++;
            }

            // Offers 1 to 3 players; a saved count n selects index n - 1, and a count outside that
            // range leaves nothing selected.
            for (int i = 1; i <= 3; i++)
            {
                _cmbPlayers.Items.Add(i);

                if (i == AppUtils.Settings.GameSettings.Players)
                    _cmbPlayers.SelectedIndex = i - 1;
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }

            base.Dispose(disposing);
        }

        private void Initialize()
        {
            _lblCaption = new Label
                {
                    AutoSize = true, 
                    BackColor = Color.Transparent, 
                    Font = new Font("Segoe UI", 12F, FontStyle.Bold, GraphicsUnit.Point, 0), 
                    Location = new Point(67, 55), 
                    Size = new Size(133, 21), 
                    Text = "Start New Game"
                };

            _lblName = new Label
                {
                    AutoSize = true, 
                    BackColor = Color.Transparent, 
                    Location = new Point(68, 76),
                    Size = new Size(42, 15),
                    Text = "Name:"
                };

            _txtName = new TextBox
                {
                    Location = new Point(71, 94), 
                    Size = new Size(235, 23), 
                    MaxLength = 25, 
                    TabIndex = 0
                };

            _lblDifficulty = new Label
                {
                    AutoSize = true, 
                    BackColor = Color.Transparent, 
                    Location = new Point(67, 120),
                    Size = new Size(85, 15),
                    Text = "Difficulty level:"
                };

            _cmbDifficulty = new ComboBox
                {
                    DropDownStyle = ComboBoxStyle.DropDownList, 
                    FormattingEnabled = true,
                    Location = new Point(70, 138), 
                    Size = new Size(387, 23), 
                    TabIndex = 1
                };


            _lblPlayers = new Label
                {
                    AutoSize = true, 
                    BackColor = Color.Transparent, 
                    Location = new Point(67, 164), 
                    Size = new Size(101, 15),
                    Text = "Numer of players:"
                };

            _cmbPlayers = new ComboBox
                {
                    DropDownStyle = ComboBoxStyle.DropDownList, 
                    FormattingEnabled = true,
                    Location = new Point(70, 182), 
                    Size = new Size(98, 23), 
                    TabIndex = 2
                };

            _lblDealer = new Label
                {
                    AutoSize = true, 
                    BackColor = Color.Transparent, 
                    Location = new Point(67, 208), 
                    Size = new Size(43, 15),
                    Text = "Dealer:"
                };

            _cmbDealer = new ComboBox
                {
                    DropDownStyle = ComboBoxStyle.DropDownList, 
                    FormattingEnabled = true,
                    Location = new Point(70, 226), 
                    Size = new Size(236, 23), 
                    TabIndex = 3
                };

            _btnBegin = new Button
                {
                    Location = new Point(301, 260), 
                    Size = new Size(75, 23), 
                    TabIndex = 5, 
                    Tag = "OK", 
                    Text = "Begin", 
                    UseVisualStyleBackColor = true
                };

            _btnCancel = new Button
                {
                    Location = new Point(382, 260), 
                    Size = new Size(75, 23), 
                    TabIndex = 4, 
                    Tag = "CANCEL", 
                    Text = "Cancel", 
                    UseVisualStyleBackColor = true
                };

            Controls.AddRange(new Control[] {  
                _lblCaption, _lblName, _txtName, _lblDifficulty, _cmbDifficulty, _lblPlayers, _cmbPlayers,
                _lblDealer, _cmbDealer, _btnBegin, _btnCancel});
            // Pressing Enter triggers Begin through AcceptButton.
            AcceptButton = _btnBegin;

            ClientSize = new Size(478, 295);
            Font = new Font("Segoe UI", 9F, FontStyle.Regular, GraphicsUnit.Point, 0);
            FormBorderStyle = FormBorderStyle.None;
            ControlBox = false;
            MaximizeBox = false;
            MinimizeBox = false;
            ShowIcon = false;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
            Opacity = 0;
        }

        private void ButtonClick(object sender, EventArgs e)
        {
            Button button = sender as Button;

            if (button == null)
                return;           
            
            SoundManager.PlaySoundEffect("BUTTON_CLICK");

            switch (button.Tag.ToString())
            {
                case "OK": 

                    // Only an empty name is rejected, so a name of spaces passes; returning after
                    // the message keeps the dialog open and skips the fade-out.
                    if (_txtName.Text.Length == 0)
                    {
                        MyMessageBox.Show(this,
                                        @"Name field cannot be left blank! Please enter your name.",
                                        "Please Enter Your Name", MessageBoxButtons.OK);
                        return;
                    }

                    _result = DialogResult.OK;
                    
                    break;

                default:

                    // Any other tag, which here means Cancel, yields a Cancel result.
                    _result = DialogResult.Cancel;

                    break;
            }

            // Closing is deferred until the fade finishes and OnFadeOutComplete runs.
            BeginFadeOut();
        }

        /// <summary>
        /// Subscribed to FadeOutCompleted in the constructor; it applies the stored result and then
        /// closes the form.
        /// </summary>
        private void OnFadeOutComplete()
        {
            DialogResult = _result;
            Close();
        }

        protected override void OnClosing(CancelEventArgs e)
        {
            // Runs on every close, so the choices are saved even on Cancel; values are stored as
            // positions, Dealer as the index and Players and Difficulty as index plus one, so with
            // nothing selected Dealer becomes -1 and Players becomes 0.
            AppUtils.Settings.GameSettings.Name = _txtName.Text;
            AppUtils.Settings.GameSettings.Dealer = _cmbDealer.SelectedIndex;
            AppUtils.Settings.GameSettings.Players = _cmbPlayers.SelectedIndex + 1;
            AppUtils.Settings.GameSettings.Difficulty = _cmbDifficulty.SelectedIndex + 1;
            
            base.OnClosing(e);
        }
    }
}
