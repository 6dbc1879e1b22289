// Stand-in: no machine here has a sound card. This plain replacement for the sound output plays a
// stream of the given length silently, in real time, at the given volume, and reports its end, so
// that music, voices and effects end and follow each other as they would with speakers.
using System;
using System.Diagnostics;
using System.Threading;

namespace garviNo.Stubs
{
    /// <summary>
    /// Silent sound output for one stream.
    /// </summary>
    public sealed class SilentOutput : IDisposable
    {
        private readonly TimeSpan _length;
        private readonly Stopwatch _played = new Stopwatch();
        private readonly Timer _endTimer;

        /// <summary>
        /// Occurs once the whole stream has played.
        /// </summary>
        public event Action Ended;

        public SilentOutput(TimeSpan length)
        {
            _length = length;
            _endTimer = new Timer(OnEnd);
        }

        /// <summary>
        /// Gets or sets the volume, 0 to 100; nothing is heard at any volume.
        /// </summary>
        public int Volume { get; set; }

        /// <summary>
        /// Gets whether the stream is playing.
        /// </summary>
        public bool Playing
        {
            get { return _played.IsRunning; }
        }

        /// <summary>
        /// Starts the stream, resumes it where Stop left it, or starts it again once it has ended.
        /// </summary>
        public void Play()
        {
            if (_played.Elapsed >= _length) _played.Reset();
            _played.Start();
            _endTimer.Change(_length - _played.Elapsed, Timeout.InfiniteTimeSpan);
        }

        /// <summary>
        /// Pauses the stream without reporting an end.
        /// </summary>
        public void Stop()
        {
            _endTimer.Change(Timeout.Infinite, Timeout.Infinite);
            _played.Stop();
        }

        public void Dispose()
        {
            Stop();
            _endTimer.Dispose();
        }

        private void OnEnd(object state)
        {
            _played.Stop();
            if (Ended != null) Ended();
        }
    }
}
