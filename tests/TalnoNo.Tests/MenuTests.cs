/*
 * Drives the main menu, options, credits, pause, and the trial's locks and buy paths in the shared
 * game. It presses keys on the virtual pads and reads screens and private fields. Steps does the
 * setup: it leaves one screen on the stack, chooses the save folder, removes the profile file and
 * signs out. It also reads back the highlighted entry, category volumes, the saved profile and
 * exit requests. Tests that change trial mode or sign-in restore them in finally, because later
 * tests share the same statics.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Input;
using Xunit;

namespace TalnoNo.Tests
{
    /// <summary>Options and credits, pause, the main menu and exit, the trial and buying.</summary>
    [Collection("game")]
    public class MenuTests
    {
        readonly GameFixture fixture;
        readonly Steps steps;

        public MenuTests(GameFixture fixture)
        {
            this.fixture = fixture;
            steps = new Steps(fixture);
        }

        [Fact]
        public void OptionsFromTheMainMenuSetVolumesAndRumbleAtOnceOpenCreditsAndSaveOnDone()
        {
            Constants.profileData = new ProfileData();
            steps.UseSaveFolder();
            // The profile file is removed so that the save checked at the end can only come from
            // Done.
            steps.DeleteProfile();
            steps.Show(new MainMenu());
            // Down from the first panel goes to entry 4, the options, as the panel test below also
            // shows.
            fixture.Press(Keys.Down);
            fixture.Press(Keys.Enter);
            fixture.RunUntilTop<OptionsMenu>();
            fixture.Frames(6);
            // A result of 40 to 60 after 30 frames means about 100 points per second, so the 15
            // frames below should give 65 to 85.
            fixture.Hold(30, Keys.Left); // sound: half a second from full
            int sound = Constants.profileData.soundVolume;
            Assert.InRange(sound, 40, 60);
            // The category gets the percentage over 100, so 50 reads 0.5.
            Assert.Equal(sound / 100f, steps.Volume("SoundCategory"));
            fixture.Press(Keys.Down);
            fixture.Frames(6);
            fixture.Hold(15, Keys.Left);
            int music = Constants.profileData.musicVolume;
            Assert.InRange(music, 65, 85);
            Assert.Equal(music / 100f, steps.Volume("MusicCategory"));

            // Starting from a fresh profile, A reads false, true, false across three presses.
            fixture.Press(Keys.Down); // Vibration: once per press
            fixture.Press(Keys.Enter);
            Assert.False(Constants.profileData.rumble);
            fixture.Press(Keys.Enter);
            Assert.True(Constants.profileData.rumble);
            fixture.Press(Keys.Enter);
            Assert.False(Constants.profileData.rumble);

            fixture.Press(Keys.Down); // Credits: B closes them only
            fixture.Press(Keys.Enter);
            fixture.RunUntilTop<CreditsScreen>();
            fixture.Press(Keys.Escape);
            Assert.IsType<OptionsMenu>(fixture.Top());
            fixture.Press(Keys.Enter); // and they close themselves after 10 s
            fixture.RunUntilTop<CreditsScreen>();
            // Seconds are fed to the manager directly: 9.8 leaves the credits up, and 0.2 more
            // closes them.
            Assets.screenManager.Update(9.8f);
            Assert.IsType<CreditsScreen>(fixture.Top());
            Assets.screenManager.Update(0.2f);
            Assert.IsType<OptionsMenu>(fixture.Top());
            fixture.Frames(20);

            fixture.Press(Keys.Down);
            fixture.Press(Keys.Enter); // Done
            fixture.RunUntilTop<MainMenu>();
            // Read back from the save folder: both volumes and the rumble off were written by
            // Done.
            ProfileData saved = steps.SavedProfile();
            Assert.Equal(sound, saved.soundVolume);
            Assert.Equal(music, saved.musicVolume);
            Assert.False(saved.rumble);
        }

        [Fact]
        public void PauseResumesOnStartBOrReturnAndOpensOptionsCreditsAddPlayerAndMainMenu()
        {
            Constants.profileData = new ProfileData { name = "Pat" };
            steps.UseSaveFolder();
            steps.DeleteProfile();
            Constants.players = new List<Player>();
            Helpers.ProfileChanged(0);
            Helpers.StartAdventure(Assets.screenManager, 0);
            fixture.Frames(3);
            fixture.Press(Keys.Escape); // leaves the intro comic
            Level level = fixture.RunUntilTop<Level>();

            // Three ways out of pause: Start (Space), B (Escape), and Up twice then A on the
            // resume entry. Each must leave the same Level on top.
            foreach (Keys[] resume in new[] { new[] { Keys.Space }, new[] { Keys.Escape }, new[] { Keys.Up, Keys.Up, Keys.Enter } })
            {
                fixture.Press(Keys.Space);
                fixture.RunUntilTop<PauseScreen>();
                foreach (Keys key in resume)
                    fixture.Press(key);
                Assert.Same(level, fixture.Top());
            }

            fixture.Press(Keys.Space);
            fixture.Press(Keys.Down);
            fixture.Press(Keys.Enter);
            fixture.RunUntilTop<OptionsMenu>();
            fixture.Press(Keys.Up);
            fixture.Press(Keys.Up);
            fixture.Press(Keys.Enter);
            fixture.RunUntilTop<CreditsScreen>();
            fixture.Press(Keys.Escape);
            Assert.IsType<OptionsMenu>(fixture.Top());
            fixture.Press(Keys.Escape); // B saves and leaves the options
            Assert.IsType<PauseScreen>(fixture.Top());
            // The name shows that leaving the options wrote the profile.
            Assert.Equal("Pat", steps.SavedProfile().name);

            fixture.Press(Keys.Up);
            fixture.Press(Keys.Enter);
            fixture.RunUntilTop<AddPlayerScreen>();
            fixture.Press(Keys.Escape);
            Assert.IsType<PauseScreen>(fixture.Top());

            // Leaving for the main menu takes the level off the stack.
            fixture.Press(Keys.Down);
            fixture.Press(Keys.Down);
            fixture.Press(Keys.Enter);
            fixture.RunUntilTop<MainMenu>();
            Assert.DoesNotContain(fixture.Screens(), screen => screen is Level);
        }

        [Fact]
        public void MainMenuMovesBetweenPanelsAndLowerEntries_QuitInTheTrialSellsAndTheSellScreenQuits()
        {
            Constants.profileData = new ProfileData();
            MainMenu menu = new MainMenu();
            steps.Show(menu);
            // Entries 0 to 3 are the top panels, which Left and Right cycle through with wrap. Up
            // cycles 0, 6, 5, 4, 0, and Down from a panel goes to 4. Right from entry 4 goes to
            // panel 3.
            var moves = new (Keys key, int entry)[] { (Keys.Right, 1), (Keys.Right, 2), (Keys.Right, 3), (Keys.Right, 0), (Keys.Left, 3),
                (Keys.Up, 6), (Keys.Up, 5), (Keys.Up, 4), (Keys.Up, 0), (Keys.Down, 4), (Keys.Right, 3), (Keys.Down, 4), (Keys.Down, 5) };
            foreach (var move in moves)
            {
                fixture.Press(move.key);
                Assert.Equal(move.entry, steps.Highlighted(menu));
            }

            // Entry 5 is Quit. In the trial it opens the sell screen instead of exiting, and quit
            // there is one entry to the left.
            fixture.Press(Keys.Enter);
            fixture.RunUntilTop<SellScreen>();
            Assert.False(steps.ExitRequested());
            fixture.Press(Keys.Left);
            fixture.Press(Keys.Enter);
            Assert.True(steps.ExitRequested());
        }

        [Fact]
        public void QuitInTheFullGameClosesTheGame()
        {
            try
            {
                Guide.IsTrialMode = false;
                Constants.profileData = new ProfileData();
                steps.Show(new MainMenu());
                // Down twice from entry 0 reaches Quit, entry 5, which in the full game exits with
                // no sell screen.
                fixture.Press(Keys.Down);
                fixture.Press(Keys.Down);
                fixture.Press(Keys.Enter);
                Assert.True(steps.ExitRequested());
                Assert.DoesNotContain(fixture.Screens(), screen => screen is SellScreen);
            }
            finally
            {
                Guide.IsTrialMode = true;
            }
        }

        [Fact]
        public void TrialLocksPracticeChallengeAndInfiniteBehindTheDemoLockPopup()
        {
            try
            {
                // Starts signed out so that Buy below meets the sign-in error.
                steps.SignOut();
                Constants.profileData = new ProfileData();
                steps.Show(new MainMenu());
                fixture.Press(Keys.Right); // Challenge: No Thanks
                fixture.Press(Keys.Enter);
                fixture.RunUntilTop<DemoLockPopup>();
                fixture.Press(Keys.Left);
                fixture.Press(Keys.Enter);
                Assert.IsType<MainMenu>(fixture.Top());
                fixture.Press(Keys.Right); // Infinite: B
                fixture.Press(Keys.Enter);
                fixture.RunUntilTop<DemoLockPopup>();
                fixture.Press(Keys.Escape);
                Assert.IsType<MainMenu>(fixture.Top());
                fixture.Press(Keys.Right); // Practice: Buy, signed out
                fixture.Press(Keys.Enter);
                fixture.RunUntilTop<DemoLockPopup>();
                fixture.Press(Keys.Enter);
                Assert.IsType<Popup2>(fixture.Top()); // the sign-in error
                fixture.Press(Keys.Enter); // Yes signs in
                // Yes signs player one in, and the game stays a demo.
                Assert.NotNull(Gamer.SignedInGamers[PlayerIndex.One]);
                Assert.IsType<MainMenu>(fixture.Top());
                Assert.True(Helpers.IsDemo);
            }
            finally
            {
                steps.SignOut();
            }
        }

        [Fact]
        public void BuyReachesTheMarketplaceWhenSignedInAndShowsTheSignInErrorWhenNot()
        {
            try
            {
                steps.SignOut();
                Constants.profileData = new ProfileData();
                steps.Show(new MainMenu());
                // Signed out, X on the main menu, Buy on the pause screen and Buy on the sell
                // screen each only raise the sign-in error Popup2.
                fixture.Press(Keys.X);
                Assert.IsType<Popup2>(fixture.Top());
                steps.Show(new PauseScreen());
                fixture.Press(Keys.Up); // Buy
                fixture.Press(Keys.Enter);
                Assert.IsType<Popup2>(fixture.Top());
                steps.Show(new SellScreen(false));
                fixture.Press(Keys.Enter); // Buy
                Assert.IsType<Popup2>(fixture.Top());
                fixture.Press(Keys.Escape);
                Assert.IsType<SellScreen>(fixture.Top());

                steps.SignIn();
                fixture.Press(Keys.Enter); // the marketplace opens, so the sell screen goes to the main menu
                fixture.RunUntilTop<MainMenu>();
                // Signed in, the main menu's X and the pause screen's Buy leave their screens in
                // place.
                fixture.Press(Keys.X);
                Assert.IsType<MainMenu>(fixture.Top());
                steps.Show(new PauseScreen());
                fixture.Press(Keys.Up);
                fixture.Press(Keys.Enter);
                Assert.IsType<PauseScreen>(fixture.Top());
                // Nothing is bought, so the game is still a demo.
                Assert.True(Helpers.IsDemo);
            }
            finally
            {
                steps.SignOut();
            }
        }
    }

    /// <summary>The set-up and observations the menu and profile tests share.</summary>
    sealed class Steps
    {
        const BindingFlags ANY = BindingFlags.NonPublic | BindingFlags.Instance;
        readonly GameFixture fixture;

        public Steps(GameFixture fixture)
        {
            this.fixture = fixture;
        }

        /// <summary>Leaves this screen alone on the stack, faded in.</summary>
        public void Show(Screen screen)
        {
            // One frame passes between the kill and the add, and 20 more before the test's first
            // press.
            Assets.screenManager.KillAllScreens();
            fixture.Frames(1);
            Assets.screenManager.AddScreen(screen);
            fixture.Frames(20);
        }

        public void SignIn()
        {
            Guide.ShowSignIn(1, false);
        }

        /// <summary>The stand-in has no sign-out, and the next test may need nobody signed in.</summary>
        public void SignOut()
        {
            // Clears the collection's private Gamer field; the tests then expect Buy to raise the
            // sign-in error.
            typeof(SignedInGamerCollection).GetField("Gamer", ANY).SetValue(Gamer.SignedInGamers, null);
        }

        public string ProfileFile
        {
            get { return Path.Combine(fixture.SaveDir, "profile.xml"); }
        }

        public void DeleteProfile()
        {
            // The check also covers a save folder not made yet, where File.Delete would throw
            // DirectoryNotFoundException.
            if (File.Exists(ProfileFile))
                File.Delete(ProfileFile);
        }

        public void UseSaveFolder()
        {
            // A device chosen here reads TALNONO_SAVE_DIR again, so it points at the fixture's
            // folder.
            StorageManager.SetUserDevice(Guide.EndShowStorageDeviceSelector(Guide.BeginShowStorageDeviceSelector(null, null)));
        }

        /// <summary>What the next start loads.</summary>
        public ProfileData SavedProfile()
        {
            UseSaveFolder();
            // isNew must be false, so a missing profile fails here rather than passing unnoticed.
            ProfileData saved = StorageManager.LoadProfile(out bool isNew);
            Assert.False(isNew);
            return saved;
        }

        public T Field<T>(object owner, string name)
        {
            return (T)owner.GetType().GetField(name, ANY).GetValue(owner);
        }

        /// <summary>The entry whose highlight has grown most, after it has had time to.</summary>
        public int Highlighted(MenuScreen menu)
        {
            fixture.Frames(6);
            // After six frames the largest SelectionTransition marks the highlighted entry;
            // IndexOf takes the first one on a tie.
            List<float> highlights = menu.MenuEntries.Select(entry => entry.SelectionTransition).ToList();
            return highlights.IndexOf(highlights.Max());
        }

        /// <summary>The volume AudioManager has set on one of its XACT categories.</summary>
        public float Volume(string category)
        {
            AudioCategory audioCategory = Field<AudioCategory>(Assets.audioManager, category);
            // The category's volume is the first slot of its private _volume array.
            return ((float[])typeof(AudioCategory).GetField("_volume", ANY).GetValue(audioCategory))[0];
        }

        /// <summary>
        /// Whether Game1.Exit() was called. Exit only raises MonoGame's flags, which its run loop
        /// (not used by the fixture) would act on; they are lowered again so the game goes on.
        /// </summary>
        public bool ExitRequested()
        {
            FieldInfo shouldExit = typeof(Game).GetField("_shouldExit", ANY);
            bool requested = (bool)shouldExit.GetValue(fixture.Game);
            // The value is read before the flags are lowered, so a request made since the last
            // call is reported once.
            shouldExit.SetValue(fixture.Game, false);
            typeof(Game).GetField("_suppressDraw", ANY).SetValue(fixture.Game, false);
            return requested;
        }
    }
}
