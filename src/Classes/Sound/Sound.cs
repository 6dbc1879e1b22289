using System;
using System.Threading;
using garviNo.Stubs;
using NLayer;

namespace garviNo.Classes.Sound
{
    /// <summary>
    /// One MP3 sound: a music track, a dealer voice or an effect, played on the sound output.
    /// </summary>
    public sealed class Sound : IDisposable
    {
        private readonly SilentOutput _output;

        /// <summary>
        /// Thread the sound was made on, when it runs a message loop; the end is reported there.
        /// </summary>
        private readonly SynchronizationContext _context;

        /// <summary>
        /// Occurs once when the sound has played to its end; Stop does not raise it.
        /// </summary>
        public event Action<Sound> OnMediaEnded;

        /// <summary>
        /// Opens the MP3 file and reads its length.
        /// </summary>
        public Sound(string fileName)
        {
            _context = SynchronizationContext.Current;

            TimeSpan length;
            using (var file = new MpegFile(fileName))
                length = file.Duration;

            _output = new SilentOutput(length);
            _output.Ended += OutputEnded;
        }

        /// <summary>
        /// Gets or sets the volume, 0 to 100.
        /// </summary>
        public int Volume
        {
            get { return _output.Volume; }
            set { _output.Volume = value; }
        }

        /// <summary>
        /// Gets whether the sound is playing.
        /// </summary>
        public PlayBackState State
        {
            get { return _output.Playing ? PlayBackState.Playing : PlayBackState.Stopped; }
        }

        /// <summary>
        /// Starts the sound, or resumes it after <see cref="Stop"/>.
        /// </summary>
        public void Play()
        {
            _output.Play();
        }

        public void Stop()
        {
            _output.Stop();
        }

        public void Dispose()
        {
            _output.Dispose();
        }

        private void OutputEnded()
        {
            if (_context != null)
                _context.Post(s => RaiseMediaEnded(), null);
            else
                RaiseMediaEnded();
        }

        private void RaiseMediaEnded()
        {
            if (OnMediaEnded != null) OnMediaEnded(this);
        }
    }
}
