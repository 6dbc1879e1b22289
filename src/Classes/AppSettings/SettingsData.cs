/*
 * Holds the application's saved settings as an XML tree rooted at "settings", with window position
 * and size, game options, and on/off plus volume for the voice, music and effects channels. The
 * constructor fills in the defaults first. XmlSerializer runs that constructor before it reads the
 * file, so a value missing from the XML keeps its default. Window geometry is written through
 * string properties, because the Point and Size properties themselves are ignored by the
 * serializer.
 */
using System;
using System.Xml.Serialization;
using garviNo.Classes.Game;
using garviNo.Helpers;
using System.Drawing;

namespace garviNo.Classes.AppSettings
{
  [Serializable]
  [XmlRoot("settings")]
  public class SettingsData
  {
    /// <summary>
    /// Window geometry, written as the "location" and "size" attributes of the "application"
    /// element.
    /// </summary>
    [XmlElement("application")]
    public ApplicationData ApplicationSettings = new ApplicationData();

    /// <summary>
    /// Holds User Name and Other
    /// </summary>
    [XmlElement("game")]
    public GameData GameSettings = new GameData();

    [XmlElement("audio")]
    public Audio AudioSettings = new Audio();

    public SettingsData()
    {
      // Default Values
      ApplicationSettings.WinLocation = new Point(100, 100);
      ApplicationSettings.WinSize = new Size(800, 500);
      // Difficulty is stored as a plain int, so the enum value is cast here and must be cast back
      // when it is read.
      GameSettings.Difficulty = (int)GameDifficulty.Novice;
      GameSettings.Players = 1;
      AudioSettings.Voice.Enabled = true;
      AudioSettings.Voice.Volume = 90;
      AudioSettings.Music.Enabled = true;
      AudioSettings.Music.Volume = 60;
      AudioSettings.SoundEffects.Enabled = true;
      AudioSettings.SoundEffects.Volume = 90;
    }

    /// <summary>
    /// Only the two string properties reach the XML, and each one converts to and from its ignored
    /// struct property.
    /// </summary>
    public class ApplicationData
    {
      [XmlAttribute("location")]
      public string LocationString
      {
        get
        {
          // Returning null for an empty point makes the serializer leave the attribute out. For
          // example, a location of (0,0) is not written, so on load the setter never runs and the
          // constructor's (100,100) stays.
          return WinLocation == Point.Empty ? null :
            XmlFormatting.WritePointFormat(WinLocation);
        }
        set { WinLocation = XmlFormatting.ParsePointFormat(value); }
      }

      [XmlAttribute("size")]
      public string SizeString
      {
        get
        {
          // Same as the location: an empty size is left out, and on load the 800x500 default is
          // kept.
          return WinSize == Size.Empty ? null :
            XmlFormatting.WriteSizeFormat(WinSize);
        }
        set { WinSize = XmlFormatting.ParseSizeFormat(value); }
      }

      [XmlIgnore]
      public Size WinSize { get; set; }

      [XmlIgnore]
      public Point WinLocation { get; set; }
    }

    /// <summary>
    /// Game Settings
    /// </summary>
    public class GameData
    {
      /// <summary>
      /// Gets or sets the name.
      /// </summary>
      /// <value>The name.</value>
      [XmlAttribute("name")]
      public string Name { get; set; }

      /// <summary>
      /// Gets or sets the dealer.
      /// </summary>
      /// <value>The dealer.</value>
      [XmlAttribute("dealer")]
      public int Dealer { get; set; }

      /// <summary>
      /// Gets or sets the difficulty.
      /// </summary>
      /// <value>The difficulty.</value>
      [XmlAttribute("difficulty")]
      public int Difficulty { get; set; }

      /// <summary>
      /// Gets or sets the players.
      /// </summary>
      /// <value>The players.</value>
      [XmlAttribute("players")]
      public int Players { get; set; }

      /// <summary>
      /// Gets or sets the bet.
      /// </summary>
      /// <value>The bet.</value>
      [XmlAttribute("bet")]
      public int Bet { get; set; }
    }

    /// <summary>
    /// Each of the three channels has its own AudioData object, written as the "voice", "music" and
    /// "sfx" elements.
    /// </summary>
    public class Audio
    {
      [XmlElement("voice")]
      public AudioData Voice = new AudioData();

      [XmlElement("music")]
      public AudioData Music = new AudioData();

      [XmlElement("sfx")]
      public AudioData SoundEffects = new AudioData();
    }

    /// <summary>
    /// Enabled would default to false on a new instance; the settings constructor sets all three
    /// channels to true.
    /// </summary>
    public class AudioData
    {
      [XmlAttribute("enabled")]
      public bool Enabled { get; set; }

      [XmlAttribute("volume")]
      public int Volume { get; set; }
    }
  }
}
