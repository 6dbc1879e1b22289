/*
 * Shows a borderless splash window while game data and sound load, then hands off to the main
 * form. Once the window has faded in, a background thread loads gameplay data and then sound. The
 * sound manager's music-loaded event is passed back to the UI thread, where the main form's border
 * image is installed and a two-second timer starts. When that timer ticks the window fades out,
 * and the finished fade closes it.
 */
namespace garviNo.Forms
{
    using System;
    using System.ComponentModel;
    using System.Windows.Forms;
    using Classes.Game;
    using Classes.Sound;
    using Controls;
    using Helpers;
    using Properties;

    public sealed class FrmLoading : FadingForm
    {
        private readonly IContainer components = null;
        private readonly Form _mainForm;
        private readonly ProgressBar _prgWait;
        private readonly Timer _timeOut;
        private readonly UiSynchronize _sync;

        public FrmLoading(Form mainForm)
        {
            _sync = new UiSynchronize(this);

            _mainForm = mainForm;

            // Setup the form display
            FormBorderStyle = FormBorderStyle.None;
            StartPosition = FormStartPosition.CenterScreen;
            // Any form pixel drawn in exactly this colour, including pixels of the background
            // image, is shown see-through.
            BackColor = System.Drawing.Color.Magenta;
            TransparencyKey = BackColor;
            BackgroundImage = Resources.load_screen;
            ClientSize = BackgroundImage.Size;
            BackgroundImageLayout = ImageLayout.None;
            ControlBox = false;
            ShowIcon = false;
            ShowInTaskbar = false;
            Opacity = 0;

            _prgWait = new ProgressBar
            {
                Location = new System.Drawing.Point(95, 62),
                Maximum = 10,
                Size = new System.Drawing.Size(269, 15),
                Style = ProgressBarStyle.Marquee
            };

            Controls.Add(_prgWait);

            // This Windows Forms timer ticks on the UI thread and is only enabled in LoadComplete,
            // so the splash stays up about 2000 ms after loading ends.
            _timeOut = new Timer {Interval = 2000};
            _timeOut.Tick += TimeOut;

            FadeInCompleted += OnFadeInComplete;
            FadeOutCompleted += OnFadeOutComplete;

            // This event follows SoundManager.Initialize on the loader thread, so the handler hands
            // its work to _sync.
            SoundManager.MusicLoaded += OnMusicLoaded;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            // Unhooked whatever the disposing flag, so the sound manager no longer holds or calls
            // into this form after disposal.
            SoundManager.MusicLoaded -= OnMusicLoaded;
            base.Dispose(disposing);
        }

        private void LoadData()
        {
            GamePlayData.Initialize();
            SoundManager.Initialize(_mainForm);
        }

        private void OnMusicLoaded()
        {
            _sync.Execute(LoadComplete);
        }

        private void LoadComplete()
        {
            _timeOut.Enabled = true;

            // LoadData initializes GamePlayData before sound, so the graphics data is already
            // loaded when this lookup runs.
            var imageData = GamePlayData.GraphicsData.GetImage("BORDER");

            // The main form passed to the constructor must be a WindowRenderer, or this cast
            // throws.
            var target = (WindowRenderer) _mainForm;
            target.WindowImage = (System.Drawing.Bitmap) System.Drawing.Image.FromFile(AppUtils.AppPath($"\\data\\{imageData.Source}"));
            target.WindowImage.MakeTransparent(imageData.Key);
        }

        private void OnFadeInComplete()
        {
            // As a background thread it does not keep the process alive if the app exits mid-load.
            var t = new System.Threading.Thread(LoadData) {IsBackground = true};
            t.Start();
        }

        private void OnFadeOutComplete()
        {
            Close();
        }

        private void TimeOut(object sender, EventArgs e)
        {
            _timeOut.Enabled = false;
            BeginFadeOut();
        }
    }
}
