/*
 * Checks AudioManager against its XACT engine: every sound and music cue plays, volume settings
 * reach the sound and music categories, and level music restarts as it ends until stopped. Private
 * fields are read by reflection, and music and volumes are put back at the end of each test.
 */
using System;
using System.Reflection;
using Microsoft.Xna.Framework.Audio;
using Xunit;

namespace TalnoNo.Tests
{
    [Collection("game")]
    public class AudioTests
    {
        readonly GameFixture fixture;

        public AudioTests(GameFixture fixture)
        {
            this.fixture = fixture;
        }

        static object Field(object target, string name)
        {
            // Reads a private instance field declared on the target's own runtime type; a wrong
            // name throws.
            return target.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(target);
        }

        static Cue MusicCue()
        {
            return (Cue)Field(Assets.audioManager, "musicCue");
        }

        [Fact]
        public void EverySoundCuePlays()
        {
            foreach (Assets.sound sound in Enum.GetValues(typeof(Assets.sound)))
            {
                Cue cue = Assets.audioManager.GetSound(sound);
                Assert.NotNull(cue);
                cue.Play();
                Assert.True(cue.IsPlaying, sound.ToString());
                Assets.audioManager.PlaySound(sound, 0.5f);
            }
            foreach (Music music in Enum.GetValues(typeof(Music)))
            {
                Assets.audioManager.PlayMusic(music);
                Assert.True(MusicCue().IsPlaying, music.ToString());
            }
            Assets.audioManager.StopMusic();
        }

        [Fact]
        public void VolumesReachTheirCategories()
        {
            Assets.audioManager.SetSoundVolume(30);
            Assets.audioManager.SetMusicVolume(70);
            // Percent settings become 0..1 volumes: 30 must read 0.3 and 70 must read 0.7 in the
            // first slot of the category's volume array, to three places.
            Assert.Equal(0.3f, ((float[])Field(Field(Assets.audioManager, "SoundCategory"), "_volume"))[0], 3);
            Assert.Equal(0.7f, ((float[])Field(Field(Assets.audioManager, "MusicCategory"), "_volume"))[0], 3);
            // Back to 100 so later tests start at full volume.
            Assets.audioManager.SetSoundVolume(100);
            Assets.audioManager.SetMusicVolume(100);
        }

        [Fact]
        public void LevelMusicLoopsUntilStopped()
        {
            Assets.audioManager.PlayLevelMusic();
            Cue first = MusicCue();
            Assert.True(first.IsPlaying);

            // The placeholder music lasts a second of real time: ScreenManager's call of
            // AudioManager.Update starts it again when it ends.
            DateTime deadline = DateTime.Now.AddSeconds(5);
            // The limit is five seconds of wall clock, since frames run without waiting; a
            // different cue object marks the restart.
            while (MusicCue() == first && DateTime.Now < deadline)
                fixture.Frames(1);
            Assert.NotSame(first, MusicCue());
            Assert.True(MusicCue().IsPlaying);

            Cue last = MusicCue();
            // Stopping ends the current cue at once; two frames later the manager holds none.
            Assets.audioManager.StopMusic();
            Assert.True(last.IsStopped);
            fixture.Frames(2);
            Assert.Null(MusicCue());
        }
    }
}
