/*
 * Edits the game's audio settings live, in a dialog with three check box and slider pairs for
 * voices, music and sound effects. Each pair starts from the stored settings. Every change is
 * written straight back to AppUtils.Settings and passed to SoundManager.AdjustVolume together with
 * the other half of its pair, so toggling keeps the volume and sliding keeps the on/off state.
 * Shared handlers tell the pairs apart by the string in each control's Tag. The Done button, or
 * Enter, plays a click and fades the window out, and the finished fade closes it with an OK
 * result.
 */
namespace garviNo.Forms
{
    using System;
    using System.ComponentModel;
    using System.Windows.Forms;
    using Classes.Sound;
    using Controls;
    using Helpers;
    using libmactb;

    public class FrmSettings : DialogWindow
    {
        private readonly IContainer components = null;
        /// <summary>
        /// These fields are not readonly because Initialize assigns them, and C# only lets readonly
        /// fields be assigned in the constructor itself.
        /// </summary>
        private Label _lblCaption;
        private CheckBox _chkVoice;
        private MacTrackBar _tbVoice;
        private CheckBox _chkMusic;
        private MacTrackBar _tbMusic;
        private CheckBox _chkSoundFx;
        private MacTrackBar _tbSoundFx;
        private Button _btnDone;

        public FrmSettings()
        {
            // The controls must exist before the stored values are copied into them below.
            Initialize();

            // audio settings
            _chkVoice.Checked = AppUtils.Settings.AudioSettings.Voice.Enabled;
            _tbVoice.Value = AppUtils.Settings.AudioSettings.Voice.Volume;
            _chkMusic.Checked = AppUtils.Settings.AudioSettings.Music.Enabled;
            _tbMusic.Value = AppUtils.Settings.AudioSettings.Music.Volume;
            _chkSoundFx.Checked = AppUtils.Settings.AudioSettings.SoundEffects.Enabled;
            _tbSoundFx.Value = AppUtils.Settings.AudioSettings.SoundEffects.Volume;

            // register for events
            FadeOutCompleted += OnFadeOutComplete;

            // All controls of one kind share a single handler, which picks the setting from the
            // sender's Tag.
            _tbVoice.ValueChanged += TrackBarCallback;
            _tbMusic.ValueChanged += TrackBarCallback;
            _tbSoundFx.ValueChanged += TrackBarCallback;
            _chkVoice.CheckStateChanged += CheckBoxCallback;
            _chkMusic.CheckStateChanged += CheckBoxCallback;
            _chkSoundFx.CheckStateChanged += CheckBoxCallback;
            // _btnDone is the only control wired to ButtonClick.
            _btnDone.Click += ButtonClick;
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
        /// Builds every control in code. Check boxes sit at x 71 and sliders are indented to x 93,
        /// and the rows step down by about 65 pixels (boxes at 79, 145 and 210). Each check box
        /// shares its Tag with the slider below it, which ties the pair together in both handlers.
        /// </summary>
        private void Initialize()
        {
            _lblCaption = new Label
                              {
                                  AutoSize = true,
                                  BackColor = System.Drawing.Color.Transparent,
                                  Font = new System.Drawing.Font("Segoe UI", 12F, System.Drawing.FontStyle.Bold,
                                     System.Drawing.GraphicsUnit.Point, 0),
                                  Location = new System.Drawing.Point(67, 55),
                                  Size = new System.Drawing.Size(122, 21),
                                  Text = "Audio Settings"
                              };

            // The Tag VOICE, here and on _tbVoice, is the key that both handlers switch on.
            _chkVoice = new CheckBox
                            {
                                AutoSize = true,
                                BackColor = System.Drawing.Color.Transparent,
                                Location = new System.Drawing.Point(71, 79),
                                Size = new System.Drawing.Size(60, 19),
                                TabIndex = 0,
                                Tag = "VOICE",
                                Text = "Voices",
                                UseVisualStyleBackColor = false
                            };

            // The 0 to 100 range matches the whole-number volume the handlers store in the
            // settings.
            _tbVoice = new MacTrackBar
                           {
                               AutoSize = true,
                               BackColor = System.Drawing.Color.Transparent,
                               BorderColor = System.Drawing.SystemColors.ActiveBorder,
                               Font = new System.Drawing.Font("Verdana", 8.25F, System.Drawing.FontStyle.Bold,
                                  System.Drawing.GraphicsUnit.Point, 0),
                               ForeColor = System.Drawing.Color.FromArgb(123, 125, 123),
                               IndentHeight = 6,
                               Location = new System.Drawing.Point(93, 105),
                               Maximum = 100,
                               Minimum = 0,
                               Size = new System.Drawing.Size(378, 28),
                               TabIndex = 1,
                               Tag = "VOICE",
                               TextTickStyle = TickStyle.None,
                               TickColor = System.Drawing.Color.FromArgb(148, 146, 148),
                               TickHeight = 4,
                               TickStyle = TickStyle.None,
                               TrackerColor = System.Drawing.Color.FromArgb(24, 130, 198),
                               TrackerSize = new System.Drawing.Size(16, 16),
                               TrackLineColor = System.Drawing.Color.FromArgb(90, 93, 90),
                               TrackLineHeight = 3
                           };

            _chkMusic = new CheckBox
                            {
                                AutoSize = true,
                                BackColor = System.Drawing.Color.Transparent,
                                Location = new System.Drawing.Point(71, 145),
                                Size = new System.Drawing.Size(58, 19),
                                TabIndex = 3,
                                Tag = "MUSIC",
                                Text = "Music",
                                UseVisualStyleBackColor = false
                            };

            _tbMusic = new MacTrackBar
                           {
                               AutoSize = true,
                               BackColor = System.Drawing.Color.Transparent,
                               BorderColor = System.Drawing.SystemColors.ActiveBorder,
                               Font = new System.Drawing.Font("Verdana", 8.25F, System.Drawing.FontStyle.Bold,
                                  System.Drawing.GraphicsUnit.Point, 0),
                               ForeColor = System.Drawing.Color.FromArgb(123, 125, 123),
                               IndentHeight = 6,
                               Location = new System.Drawing.Point(93, 171),
                               Maximum = 100,
                               Minimum = 0,
                               Size = new System.Drawing.Size(378, 28),
                               TabIndex = 4,
                               Tag = "MUSIC",
                               TextTickStyle = TickStyle.None,
                               TickColor = System.Drawing.Color.FromArgb(148, 146, 148),
                               TickHeight = 4,
                               TickStyle = TickStyle.None,
                               TrackerColor = System.Drawing.Color.FromArgb(24, 130, 198),
                               TrackerSize = new System.Drawing.Size(16, 16),
                               TrackLineColor = System.Drawing.Color.FromArgb(90, 93, 90),
                               TrackLineHeight = 3
                           };

            _chkSoundFx = new CheckBox
                              {
                                  AutoSize = true,
                                  BackColor = System.Drawing.Color.Transparent,
                                  Location = new System.Drawing.Point(71, 210),
                                  Size = new System.Drawing.Size(98, 19),
                                  TabIndex = 5,
                                  Tag = "EFFECTS",
                                  Text = "Sound Effects",
                                  UseVisualStyleBackColor = false
                              };

            // The Tag EFFECTS matches no case in either handler and reaches the default branch,
            // which is the sound-effect branch.
            _tbSoundFx = new MacTrackBar
                             {
                                 AutoSize = true,
                                 BackColor = System.Drawing.Color.Transparent,
                                 BorderColor = System.Drawing.SystemColors.ActiveBorder,
                                 Font = new System.Drawing.Font("Verdana", 8.25F, System.Drawing.FontStyle.Bold,
                                    System.Drawing.GraphicsUnit.Point, 0),
                                 ForeColor = System.Drawing.Color.FromArgb(123, 125, 123),
                                 IndentHeight = 6,
                                 Location = new System.Drawing.Point(93, 237),
                                 Maximum = 100,
                                 Minimum = 0,
                                 Size = new System.Drawing.Size(378, 28),
                                 TabIndex = 6,
                                 Tag = "EFFECTS",
                                 TextTickStyle = TickStyle.None,
                                 TickColor = System.Drawing.Color.FromArgb(148, 146, 148),
                                 TickHeight = 4,
                                 TickStyle = TickStyle.None,
                                 TrackerColor = System.Drawing.Color.FromArgb(24, 130, 198),
                                 TrackerSize = new System.Drawing.Size(16, 16),
                                 TrackLineColor = System.Drawing.Color.FromArgb(90, 93, 90),
                                 TrackLineHeight = 3
                             };

            // The sliders end at 93 + 378 = 471, and the button's x of 396 plus its width of 75
            // also ends at 471, so they line up.
            _btnDone = new Button
                           {
                               Location = new System.Drawing.Point(396, 278),
                               Size = new System.Drawing.Size(75, 23),
                               TabIndex = 7,
                               Text = "Done",
                               UseVisualStyleBackColor = true
                           };

            Controls.AddRange(new Control[]
                                  {
                                      _lblCaption,
                                      _chkVoice, _tbVoice,
                                      _chkMusic, _tbMusic,
                                      _chkSoundFx, _tbSoundFx,
                                      _btnDone
                                  });

            // Pressing Enter clicks Done, which raises its Click event and runs ButtonClick just
            // as a mouse click does, sound included.
            AcceptButton = _btnDone;
            // A width of 491 leaves a 20-pixel margin right of the 471 edge, and a height of 313
            // leaves 12 pixels below the button (278 + 23 = 301).
            ClientSize = new System.Drawing.Size(491, 313);
            ControlBox = false;
            Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Regular,
                                    System.Drawing.GraphicsUnit.Point, 0);
            FormBorderStyle = FormBorderStyle.None;
            MaximizeBox = false;
            MinimizeBox = false;
            ShowIcon = false;
            ShowInTaskbar = false;
            // The dialog is centred over the parent window that shows it.
            StartPosition = FormStartPosition.CenterParent;
            Opacity = 0;
        }

        private void ButtonClick(object sender, EventArgs e)
        {
            var btn = (Button) sender;
            if (btn == null)
                return;

            // The click effect is requested before the fade-out begins.
            SoundManager.PlaySoundEffect("BUTTON_CLICK");
            BeginFadeOut();
        }

        private void CheckBoxCallback(object sender, EventArgs e)
        {
            var chk = (CheckBox) sender;
            if (chk == null)
                return;

            // Every check box gets a Tag in Initialize, so ToString has a value here. Any text
            // other than VOICE or MUSIC, including EFFECTS, lands in default.
            switch (chk.Tag.ToString())
            {
                default:
                    AppUtils.Settings.AudioSettings.SoundEffects.Enabled = chk.Checked;
                    // Passing the slider's current value keeps a category's volume across a
                    // toggle; for example, music at 40 when unchecked sends AdjustVolume(Music,
                    // 40, false).
                    SoundManager.AdjustVolume(SoundEventType.SoundEffects, _tbSoundFx.Value, chk.Checked);
                    break;

                case "VOICE":
                    AppUtils.Settings.AudioSettings.Voice.Enabled = chk.Checked;
                    SoundManager.AdjustVolume(SoundEventType.Voice, _tbVoice.Value, chk.Checked);
                    break;

                case "MUSIC":
                    AppUtils.Settings.AudioSettings.Music.Enabled = chk.Checked;
                    SoundManager.AdjustVolume(SoundEventType.Music, _tbMusic.Value, chk.Checked);
                    break;
            }
        }

        /// <summary>
        /// The value arrives as a decimal and the casts below truncate it to an int, so 42.7
        /// becomes 42 for both the stored setting and the sound manager.
        /// </summary>
        private void TrackBarCallback(object sender, decimal value)
        {
            var tb = (MacTrackBar) sender;
            if (tb == null)
                return;

            // This uses the same Tag routing as the check box handler, so a slider and its check
            // box always update the same setting.
            switch (tb.Tag.ToString())
            {
                default:
                    AppUtils.Settings.AudioSettings.SoundEffects.Volume = (int)value;
                    // The paired check box state goes along, so moving a slider while its category
                    // is off stores the new volume and still reports the category as disabled.
                    SoundManager.AdjustVolume(SoundEventType.SoundEffects, (int) value, _chkSoundFx.Checked);
                    break;

                case "VOICE":
                    AppUtils.Settings.AudioSettings.Voice.Volume = (int)value;
                    SoundManager.AdjustVolume(SoundEventType.Voice, (int)value, _chkVoice.Checked);
                    break;

                case "MUSIC":
                    AppUtils.Settings.AudioSettings.Music.Volume = (int)value;
                    SoundManager.AdjustVolume(SoundEventType.Music, (int)value, _chkMusic.Checked);
                    break;
            }
        }

        private void OnFadeOutComplete()
        {
            // OK is the only result this form sets; changes take effect as they are made, so
            // closing does not need to apply anything.
            DialogResult = DialogResult.OK;
            Close();
        }
    }
}
