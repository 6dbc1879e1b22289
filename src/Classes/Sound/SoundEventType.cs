/*
 * Names three sound categories, with fixed numbers zero through two.
 */
namespace garviNo.Classes.Sound
{
    public enum SoundEventType
    {
        Voice = 0,
        Music = 1,
        SoundEffects = 2
    }
}
