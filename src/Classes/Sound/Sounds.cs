/*
 * Maps sounds.xml into objects. Repeated "effect", "dealer", "number" and "event" elements are
 * read straight into lists, with no wrapper element for each list.
 */
using System;
using System.IO;
using System.Xml.Serialization;
using System.Collections.Generic;
using garviNo.Helpers;

namespace garviNo.Classes.Sound
{
  /// <summary>
  /// Shape of data\sounds.xml, loaded once in SoundManager.Initialize.
  /// </summary>
  [Serializable]
  [XmlRoot("sounds")]
  public class Sounds
  {
    [XmlElement("effects")]
    public SoundEffectData EffectData = new SoundEffectData();

    [XmlElement("dealers")]
    public DealersData Dealers = new DealersData();

    [XmlElement("voiceData")]
    public DealerVoiceData VoiceData = new DealerVoiceData();

    public class DealersData
    {
      /// <summary>
      /// List position is the index that the game settings' Dealer value selects.
      /// </summary>
      [XmlElement("dealer")]
      public List<DealerData> Dealer = new List<DealerData>();

      public class DealerData
      {
        [XmlAttribute("name")]
        public string Name { get; set; }

        /// <summary>
        /// Folder prefix under data that is put before each voice file name.
        /// </summary>
        [XmlAttribute("path")]
        public string Path { get; set; }
      }
    }

    public class DealerVoiceData
    {
      /// <summary>
      /// Order matters here: number n plays entry n-1, and Event is indexed by the DealerVoiceEvent
      /// value.
      /// </summary>
      [XmlElement("number")]
      public List<string> Number = new List<string>();

      [XmlElement("event")]
      public List<string> Event = new List<string>();
    }

    public class SoundEffectData
    {
      [XmlElement("effect")]
      public List<EffectListData> EffectList = new List<EffectListData>();

      public class EffectListData
      {
        /// <summary>
        /// Path relative to the data folder.
        /// </summary>
        [XmlAttribute("src")]
        public string Source { get; set; }

        /// <summary>
        /// Matched without regard to case, and only the first match is played.
        /// </summary>
        [XmlAttribute("name")]
        public string Name { get; set; }
      }
    }
  }
}
