using System;
using System.Windows.Forms;

namespace garviNo.Controls
{
    /// <summary>
    /// Window that fades in when it is shown and fades out on request. Windows deriving from it
    /// start with an Opacity of 0 and leave the fading to this class.
    /// </summary>
    public class FadingForm : Form
    {
        /// <summary>
        /// Opacity gained or lost on each tick of the fade timer.
        /// </summary>
        private const double FadeStep = 0.1;

        private readonly Timer _fadeTimer;
        private bool _fadingOut;

        /// <summary>
        /// Opacity the fade has reached; kept apart from Opacity, which the platform may round.
        /// </summary>
        private double _level;

        /// <summary>
        /// Occurs when the window has faded in to full opacity.
        /// </summary>
        public event Action FadeInCompleted;

        /// <summary>
        /// Occurs when the window has faded out after <see cref="BeginFadeOut"/>.
        /// </summary>
        public event Action FadeOutCompleted;

        public FadingForm()
        {
            _fadeTimer = new Timer {Interval = 25};
            _fadeTimer.Tick += FadeTick;
        }

        /// <summary>
        /// Fades the window out, then raises <see cref="FadeOutCompleted"/>.
        /// </summary>
        public void BeginFadeOut()
        {
            _fadingOut = true;
            _fadeTimer.Enabled = true;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                _fadeTimer.Dispose();
            }

            base.Dispose(disposing);
        }

        /// <summary>
        /// Starts the fade-in once the window is on the screen.
        /// </summary>
        protected override void OnShown(EventArgs e)
        {
            base.OnShown(e);
            _fadingOut = false;
            _level = Opacity;
            _fadeTimer.Enabled = true;
        }

        private void FadeTick(object sender, EventArgs e)
        {
            _level = Math.Max(0, Math.Min(1, _level + (_fadingOut ? -FadeStep : FadeStep)));
            Opacity = _level;

            if (_level > 0 && _level < 1)
            {
                return;
            }

            // The timer stops before the event, so a handler that closes the window ends the fade.
            _fadeTimer.Enabled = false;

            if (_fadingOut)
            {
                if (FadeOutCompleted != null) FadeOutCompleted();
            }
            else
            {
                if (FadeInCompleted != null) FadeInCompleted();
            }
        }
    }
}
