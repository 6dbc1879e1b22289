using System;
using System.IO;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Xml.Serialization;
using garviNo.Classes.Sound;
using garviNo.Helpers;
using garviNo.Forms;
using System.Linq;

namespace garviNo.Classes.Sound
{
  /// <summary>
  /// Static holder for all game audio: voice lines, effects and one background music track at a
  /// time, each kind with its own enable flag and volume from the settings.
  /// </summary>
  public sealed class SoundManager
  {
    #region Define Events

    /// <summary>
    /// Occurs when music has been loaded
    /// </summary>
    public static event Action MusicLoaded;

    #endregion Define Events

    #region Field Members

    /// <summary>
    /// Holds the collection of song file names
    /// </summary>
    private static readonly List<string> MusicFiles = new List<string>();

    /// <summary>
    /// Holds Sound Data Object
    /// </summary>
    public static Sounds SoundVoiceEffect = new Sounds();

    /// <summary>
    /// Voice sounds still playing; each one is removed and disposed when its media ends, so volume
    /// changes reach only live sounds.
    /// </summary>
    private static readonly List<Sound> VoicePlayback = new List<Sound>();

    /// <summary>
    /// Effect sounds still playing, kept the same way as the voice list.
    /// </summary>
    private static readonly List<Sound> EffectsPlayback = new List<Sound>();

    private static FolderSearch _folderSearch;

    /// <summary>
    /// The one music track now playing; null between tracks or before music starts.
    /// </summary>
    private static Sound _musicPlayback = null;

    /// <summary>
    /// Index of the next track to play in MusicFiles; moving past the end reshuffles and starts
    /// again at zero.
    /// </summary>
    private static int _musicPosition = 0;

    #endregion Field Members

    #region Initialization Methods

    /// <summary>
    /// Load Playback Music
    /// </summary>
    public static void Initialize(Control obj)
    {
      // Sounds Effects
      XmlSerialize<Sounds>.Load(
        AppUtils.AppPath(@"\data\sounds.xml"), ref SoundVoiceEffect);

      // Music File Search
      _folderSearch = new FolderSearch();
      // Files are added one by one as found; MusicPlayback finds nothing to play until at least
      // one has arrived.
      _folderSearch.OnFileFound += MusicFileFound;
      _folderSearch.OnFileSearchCompleted += MusicSearchCompleted;
      _folderSearch.BeginSearch(
        new DirectoryInfo(AppUtils.AppPath(@"\data\music\")), "*.mp3", "*", false);
    }

    #endregion Initialization Methods

    #region Playback Methods

    // Music
    /// <summary>
    /// Background Music
    /// </summary>
    public static void MusicPlayback()
    {
      // Do not initialize music playback if disabled
      if (!AppUtils.Settings.AudioSettings.Music.Enabled)
        return;

      // Nothing to play if no music has been found
      if (MusicFiles.Count == 0)
        return;

      // Shuffle Music if End of List is met
      if (_musicPosition > MusicFiles.Count - 1)
      {
        // Once every track has been played, the order is reshuffled for the next round, so no
        // track repeats within a round.
        _musicPosition = 0;
        MusicFiles.Shuffle();
      }

      // The current position is used before being advanced, so MusicFiles[0] plays first after
      // each reshuffle.
      _musicPlayback = new Sound(MusicFiles[_musicPosition]);
      _musicPlayback.Volume = AppUtils.Settings.AudioSettings.Music.Volume;
      // When the track ends, MusicPlaybackEnd disposes it and calls back here, which keeps the
      // music going with no timer.
      _musicPlayback.OnMediaEnded += MusicPlaybackEnd;
      _musicPlayback.Play();

      _musicPosition++;
    }

    // Set of Volume
    public static void AdjustVolume(SoundEventType type, int volume, bool enabled)
    {
      // Music Object
      Sound music = null;

      // Sound Effects List
      List<Sound> effects = null;

      // Voice and music have their own case; every other type falls through to the effects list.
      switch (type)
      {
        case SoundEventType.Voice:
          effects = VoicePlayback;
          break;

        case SoundEventType.Music:
          music = _musicPlayback;
          break;

        default:
          effects = EffectsPlayback;
          break;
      }

      // Set Volume for Music
      if (music != null)
      {
        // Applies to the track already playing; the new volume and enabled flag take effect at
        // once.
        music.Volume = volume;
        EnableDisableSound(music, enabled);
      }
      else
      {
        // No track exists yet, for example because music was off at startup, so one is started
        // here. MusicPlayback reads the stored settings, not these arguments.
        if (type == SoundEventType.Music)
          MusicPlayback();
      }

      // Set Volume for Sound Effects
      if (effects != null)
      {
        foreach (Sound effect in effects)
        {
          effect.Volume = volume;
          EnableDisableSound(effect, enabled);
        }
      }
    }

    /// <summary>
    /// Plays Dealer Voice Event
    /// </summary>
    /// <param name="voiceEvent"></param>
    public static void PlayDealerVoiceEvent(DealerVoiceEvent voiceEvent)
    {
      // Exit early if disabled or item is not within range
      if (!AppUtils.Settings.AudioSettings.Voice.Enabled ||
        (int)voiceEvent > SoundVoiceEffect.VoiceData.Event.Count - 1)
        return;

      // Path is built from the data folder, the chosen dealer's subfolder and the event's file
      // name; GameSettings.Dealer is used as an index into the dealer list.
      string voice = AppUtils.AppPath(
        @"\data\" +
        SoundVoiceEffect.Dealers.Dealer[AppUtils.Settings.GameSettings.Dealer].Path +
        SoundVoiceEffect.VoiceData.Event[(int)voiceEvent]);

      // Create Event for the Voice and Add to Playback Sounds
      Sound sound = new Sound(voice);
      // Added before Play so the end handler always finds it in the list to remove.
      VoicePlayback.Add(sound);
      sound.OnMediaEnded += VoicePlaybackEnd;
      sound.Volume = AppUtils.Settings.AudioSettings.Voice.Volume;
      sound.Play();
    }

    /// <summary>
    /// Plays the voice of the dealer number
    /// </summary>
    /// <param name="number"></param>
    public static void PlayDealerVoiceNumber(int number)
    {
      // Exit early if voice is disabled, invalid number
      if (!AppUtils.Settings.AudioSettings.Voice.Enabled ||
        number > SoundVoiceEffect.VoiceData.Number.Count)
        return;

      // number counts from 1, so number N plays Number[N - 1]; the guard allows at most
      // Number.Count.
      string voice = AppUtils.AppPath(
        @"\data\" +
        SoundVoiceEffect.Dealers.Dealer[AppUtils.Settings.GameSettings.Dealer].Path +
        SoundVoiceEffect.VoiceData.Number[number - 1]);

      // Create Event for the Voice and Add to Playback Sounds
      Sound sound = new Sound(voice);
      VoicePlayback.Add(sound);
      sound.OnMediaEnded += VoicePlaybackEnd;
      sound.Volume = AppUtils.Settings.AudioSettings.Voice.Volume;
      sound.Play();
    }

    /// <summary>
    /// Plays by matching the name in config file
    /// </summary>
    /// <param name="name"></param>
    public static void PlaySoundEffect(string name)
    {
      // Exit early if sound effect if disabled
      if (!AppUtils.Settings.AudioSettings.SoundEffects.Enabled)
        return;

      // Find Effect to Sound specified in Config File
      IEnumerable<Sounds.SoundEffectData.EffectListData> effects =
        SoundVoiceEffect.EffectData.EffectList.Where(
          effect => effect.Name.ToLower() == name.ToLower());

      // Play Sound
      foreach (Sound sound in effects.Select(effect => new Sound(
        AppUtils.AppPath(string.Format(@"\data\{0}", effect.Source)))
        {
          // The volume is set in the initializer, before the sound is added or played.
          Volume = AppUtils.Settings.AudioSettings.SoundEffects.Volume
        }))
      {
        EffectsPlayback.Add(sound);
        sound.OnMediaEnded += EffectsPlaybackEnd;
        sound.Play();
        // Only the first effect whose name matches, ignoring case, is played; if none matches,
        // nothing plays.
        break;
      }
    }

    #endregion Playback Methods

    #region Playback Events

    /// <summary>
    /// Music File Discovered
    /// </summary>
    /// <param name="file"></param>
    private static void MusicFileFound(string file)
    {
      MusicFiles.Add(file);
    }

    /// <summary>
    /// Runs once the search ends; the handlers are taken off so a later search on this object
    /// cannot add duplicates.
    /// </summary>
    private static void MusicSearchCompleted(FolderSearch s)
    {
      _folderSearch.OnFileFound -= MusicFileFound;
      _folderSearch.OnFileSearchCompleted -= MusicSearchCompleted;
      // Shuffles the first play order before listeners are told music is ready.
      MusicFiles.Shuffle(); // Shuffle

      if (MusicLoaded != null)
        MusicLoaded();
    }

    /// <summary>
    /// Stops a playing sound when disabled and restarts a stopped one when enabled; any other state
    /// is left alone.
    /// </summary>
    private static void EnableDisableSound(Sound s, bool enabled)
    {
      // Disable Sound 
      if (!enabled && s.State == PlayBackState.Playing)
      {
        s.Stop();
        return;
      }

      // Enable Sound
      if (enabled && s.State == PlayBackState.Stopped)
        s.Play();
    }

    /// <summary>
    /// Voice Playback Event
    /// </summary>
    /// <param name="sender"></param>
    private static void VoicePlaybackEnd(Sound sender)
    {
      // effect finished, remove from playing collection
      VoicePlayback.Remove(sender);
      // Unhooked before disposal so the disposed sound keeps no reference to this handler.
      sender.OnMediaEnded -= VoicePlaybackEnd;
      sender.Dispose();      
    }

    /// <summary>
    /// Music Playback Event
    /// </summary>
    /// <param name="sender"></param>
    private static void MusicPlaybackEnd(Sound sender)
    {
      // Play Next Track in List
      _musicPlayback.OnMediaEnded -= MusicPlaybackEnd;
      _musicPlayback.Dispose();
      // Cleared so AdjustVolume sees no track and starts a fresh one, unless MusicPlayback below
      // sets a new one first.
      _musicPlayback = null; // Clear from memory
      MusicPlayback();
    }

    /// <summary>
    /// Sound Effects Playback Event
    /// </summary>
    /// <param name="sender"></param>
    private static void EffectsPlaybackEnd(Sound sender)
    {
      // effect finished, remove from playing collection
      EffectsPlayback.Remove(sender);
      sender.OnMediaEnded -= EffectsPlaybackEnd;
      sender.Dispose();
    }

    #endregion Playback Events
  }
}
