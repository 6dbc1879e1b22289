/*
 * Checks the sound manager through its private static state, read with Ui.Field. One test shows
 * music files are found, played one after another, and follow the music slider and switch in
 * FrmSettings. The other shows that dealer voice lines play only while voices are enabled.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using garviNo.Classes.Sound;
using garviNo.Forms;
using garviNo.Helpers;
using Xunit;

namespace garviNo.Tests
{
    public class SoundTests
    {
        public SoundTests()
        {
            Ui.Data();
        }

        private static Sound Track
        {
            // Reads the private current music Sound on every access, so it reflects whichever
            // track is playing now.
            get { return (Sound) Ui.Field(typeof(SoundManager), "_musicPlayback"); }
        }

        [Fact]
        public void MusicIsFoundPlaysTrackAfterTrackAndFollowsTheAudioSettings()
        {
            Ui.Run(() =>
            {
                // Music is switched on before Initialize, and the handler is attached first so the
                // load event is not missed.
                AppUtils.Settings.AudioSettings.Music.Enabled = true;
                bool loaded = false;
                SoundManager.MusicLoaded += () => loaded = true;

                SoundManager.Initialize(null);
                Ui.WaitUntil(() => loaded);

                var files = (List<string>) Ui.Field(typeof(SoundManager), "MusicFiles");
                Assert.Equal(new[] {"track1.mp3", "track2.mp3"},
                    files.Select(System.IO.Path.GetFileName).Distinct().OrderBy(f => f));

                SoundManager.MusicPlayback();
                Sound first = Track;
                Assert.Equal(PlayBackState.Playing, first.State);
                // Waits up to 10 seconds for a different Sound to take over, the sign that the
                // next track has started.
                Ui.WaitUntil(() => Track != null && Track != first, 10);
                Assert.Equal(PlayBackState.Playing, Track.State);

                using (var settings = new FrmSettings())
                {
                    settings.Show();
                    var music = settings.Controls.OfType<CheckBox>().Single(c => c.Text == "Music");
                    var volume = settings.Controls.OfType<TrackBar>().Single(t => (string) t.Tag == "MUSIC");

                    // Moving the slider alone sets both the playing track's volume and the saved
                    // setting.
                    volume.Value = 30;
                    Assert.Equal(30, Track.Volume);
                    Assert.Equal(30, AppUtils.Settings.AudioSettings.Music.Volume);

                    music.CheckState = CheckState.Unchecked;
                    Assert.Equal(PlayBackState.Stopped, Track.State);
                    Assert.False(AppUtils.Settings.AudioSettings.Music.Enabled);
                }
            });
        }

        [Fact]
        public void AVoiceEventPlaysOnlyWhileVoicesAreOn()
        {
            Ui.Run(() =>
            {
                var voices = (List<Sound>) Ui.Field(typeof(SoundManager), "VoicePlayback");
                int playing = voices.Count;

                AppUtils.Settings.AudioSettings.Voice.Enabled = false;
                // With voices off, no Sound is added to the list.
                SoundManager.PlayDealerVoiceEvent(DealerVoiceEvent.Welcome);
                Assert.Equal(playing, voices.Count);

                AppUtils.Settings.AudioSettings.Voice.Enabled = true;
                SoundManager.PlayDealerVoiceEvent(DealerVoiceEvent.Welcome);
                Assert.Equal(PlayBackState.Playing, voices.Last().State);
                // The finished voice leaves the list, bringing the count back to its start within
                // 5 seconds.
                Ui.WaitUntil(() => voices.Count == playing, 5);
            });
        }
    }
}
