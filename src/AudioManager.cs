/*
 * Wraps an XACT audio setup. The constructor loads the engine settings, sound bank and wave bank
 * from fixed content paths and looks up two volume categories. Sounds and music are played by
 * turning an enum value into a cue name. The current music cue is kept so Update can start the
 * level music again once it stops. Update also pumps the engine, so it must be called every frame.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;

namespace TalnoNo
{
    /// <summary>
    /// The main class for holding our audio, effects, music, volume, etc.
    /// </summary>
    public class AudioManager
    {
        AudioEngine audioEngine;
        SoundBank soundBank;
        WaveBank waveBank;

        AudioCategory SoundCategory;
        AudioCategory MusicCategory;
        Cue musicCue;

        public AudioManager()
        {
            audioEngine = new AudioEngine("content/xbox/airforte.xgs");
            soundBank = new SoundBank(audioEngine, "content/Xbox/Sound Bank.xsb");
            waveBank = new WaveBank(audioEngine, "content/Xbox/Wave Bank.xwb");

            // Both category names must exist in the loaded engine settings.
            SoundCategory = audioEngine.GetCategory("Default");
            MusicCategory = audioEngine.GetCategory("Music");
        }

        /// <summary>
        /// Sets the soud volume.
        /// </summary>
        /// <param name="amount"></param>
        public void SetSoundVolume(int amount)
        {
            // Maps a 0–100 setting to the 0–1 scale passed to SetVolume, e.g. 50 becomes 0.5.
            float VOL = amount / 100.0f;

            SoundCategory.SetVolume(VOL);

        }

        /// <summary>
        /// Sets the music colume.
        /// </summary>
        /// <param name="amount"></param>
        public void SetMusicVolume(int amount)
        {
            float VOL = amount / 100.0f;

            MusicCategory.SetVolume(VOL);

        }

        public void PlaySound(Assets.sound soundname)
        {
            // The enum member's name is used as the cue name, so each member must match a cue in
            // the sound bank.
            soundBank.PlayCue(soundname.ToString());
        }

        public void PlaySound(Assets.sound soundname, float pitch)
        {
            try
            {
                // Pitch is clamped to 0–1 before it is written to the cue's xPitch variable; any
                // exception from the lookup or playback is caught and the sound is simply not
                // played.
                pitch = Helpers.Clamp(pitch, 0, 1);

                Cue sound = soundBank.GetCue(soundname.ToString());
                sound.SetVariable("xPitch", pitch);
                sound.Play();
            }
            catch { }
        }

        public void Update()
        {
            if (musicCue != null && musicCue.IsStopped)
            {
                PlayLevelMusic();
            }

            audioEngine.Update();
        }

        public Cue GetSound(Assets.sound soundname)
        {
            try
            {
                return soundBank.GetCue(soundname.ToString());
            }
            catch
            {
                // Null is returned when the cue lookup throws, so callers must check the result.
                return null;
            }
        }

        public void PlayLevelMusic()
        {
            PlayMusic(Music.LevelMusic);
        }

        public void PlayMusic(Music cue)
        {
            musicCue = soundBank.GetCue(cue.ToString());
            musicCue.Play();
        }

        public void StopMusic()
        {
            // Clearing musicCue is what keeps Update from restarting the level music.
            soundBank.PlayCue("null");
            musicCue = null;
        }


    }
}
