namespace garviNo.Classes.Sound
{
    /// <summary>
    /// Represents the state of the play back device.
    /// </summary>
    public enum PlayBackState
    {
        /// <summary>
        /// Playback stopped.
        /// </summary>
        Stopped = 0,

        /// <summary>
        /// Playback device playing.
        /// </summary>
        Playing = 2
    }
}
