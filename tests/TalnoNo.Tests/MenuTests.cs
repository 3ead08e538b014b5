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
            steps.DeleteProfile();
            steps.Show(new MainMenu());
            steps.Press(Keys.Down);
            steps.Press(Keys.Enter);
            steps.RunUntilTop<OptionsMenu>();
            steps.Frames(6);
            steps.Hold(30, Keys.Left); // sound: half a second from full
            int sound = Constants.profileData.soundVolume;
            Assert.InRange(sound, 40, 60);
            Assert.Equal(sound / 100f, steps.Volume("SoundCategory"));
            steps.Press(Keys.Down);
            steps.Frames(6);
            steps.Hold(15, Keys.Left);
            int music = Constants.profileData.musicVolume;
            Assert.InRange(music, 65, 85);
            Assert.Equal(music / 100f, steps.Volume("MusicCategory"));

            steps.Press(Keys.Down); // Vibration: once per press
            steps.Press(Keys.Enter);
            Assert.False(Constants.profileData.rumble);
            steps.Press(Keys.Enter);
            Assert.True(Constants.profileData.rumble);
            steps.Press(Keys.Enter);
            Assert.False(Constants.profileData.rumble);

            steps.Press(Keys.Down); // Credits: B closes them only
            steps.Press(Keys.Enter);
            steps.RunUntilTop<CreditsScreen>();
            steps.Press(Keys.Escape);
            Assert.IsType<OptionsMenu>(fixture.Top());
            steps.Press(Keys.Enter); // and they close themselves after 10 s
            steps.RunUntilTop<CreditsScreen>();
            Assets.screenManager.Update(9.8f);
            Assert.IsType<CreditsScreen>(fixture.Top());
            Assets.screenManager.Update(0.2f);
            Assert.IsType<OptionsMenu>(fixture.Top());
            steps.Frames(20);

            steps.Press(Keys.Down);
            steps.Press(Keys.Enter); // Done
            steps.RunUntilTop<MainMenu>();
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
            steps.Frames(3);
            steps.Press(Keys.Escape); // leaves the intro comic
            Level level = steps.RunUntilTop<Level>();

            foreach (Keys[] resume in new[] { new[] { Keys.Space }, new[] { Keys.Escape }, new[] { Keys.Up, Keys.Up, Keys.Enter } })
            {
                steps.Press(Keys.Space);
                steps.RunUntilTop<PauseScreen>();
                foreach (Keys key in resume)
                    steps.Press(key);
                Assert.Same(level, fixture.Top());
            }

            steps.Press(Keys.Space);
            steps.Press(Keys.Down);
            steps.Press(Keys.Enter);
            steps.RunUntilTop<OptionsMenu>();
            steps.Press(Keys.Up);
            steps.Press(Keys.Up);
            steps.Press(Keys.Enter);
            steps.RunUntilTop<CreditsScreen>();
            steps.Press(Keys.Escape);
            Assert.IsType<OptionsMenu>(fixture.Top());
            steps.Press(Keys.Escape); // B saves and leaves the options
            Assert.IsType<PauseScreen>(fixture.Top());
            Assert.Equal("Pat", steps.SavedProfile().name);

            steps.Press(Keys.Up);
            steps.Press(Keys.Enter);
            steps.RunUntilTop<AddPlayerScreen>();
            steps.Press(Keys.Escape);
            Assert.IsType<PauseScreen>(fixture.Top());

            steps.Press(Keys.Down);
            steps.Press(Keys.Down);
            steps.Press(Keys.Enter);
            steps.RunUntilTop<MainMenu>();
            Assert.DoesNotContain(fixture.Screens(), screen => screen is Level);
        }

        [Fact]
        public void MainMenuMovesBetweenPanelsAndLowerEntries_QuitInTheTrialSellsAndTheSellScreenQuits()
        {
            Constants.profileData = new ProfileData();
            MainMenu menu = new MainMenu();
            steps.Show(menu);
            var moves = new (Keys key, int entry)[] { (Keys.Right, 1), (Keys.Right, 2), (Keys.Right, 3), (Keys.Right, 0), (Keys.Left, 3),
                (Keys.Up, 6), (Keys.Up, 5), (Keys.Up, 4), (Keys.Up, 0), (Keys.Down, 4), (Keys.Right, 3), (Keys.Down, 4), (Keys.Down, 5) };
            foreach (var move in moves)
            {
                steps.Press(move.key);
                Assert.Equal(move.entry, steps.Highlighted(menu));
            }

            steps.Press(Keys.Enter);
            steps.RunUntilTop<SellScreen>();
            Assert.False(steps.ExitRequested());
            steps.Press(Keys.Left);
            steps.Press(Keys.Enter);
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
                steps.Press(Keys.Down);
                steps.Press(Keys.Down);
                steps.Press(Keys.Enter);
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
                steps.SignOut();
                Constants.profileData = new ProfileData();
                steps.Show(new MainMenu());
                steps.Press(Keys.Right); // Challenge: No Thanks
                steps.Press(Keys.Enter);
                steps.RunUntilTop<DemoLockPopup>();
                steps.Press(Keys.Left);
                steps.Press(Keys.Enter);
                Assert.IsType<MainMenu>(fixture.Top());
                steps.Press(Keys.Right); // Infinite: B
                steps.Press(Keys.Enter);
                steps.RunUntilTop<DemoLockPopup>();
                steps.Press(Keys.Escape);
                Assert.IsType<MainMenu>(fixture.Top());
                steps.Press(Keys.Right); // Practice: Buy, signed out
                steps.Press(Keys.Enter);
                steps.RunUntilTop<DemoLockPopup>();
                steps.Press(Keys.Enter);
                Assert.IsType<Popup2>(fixture.Top()); // the sign-in error
                steps.Press(Keys.Enter); // Yes signs in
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
                steps.Press(Keys.X);
                Assert.IsType<Popup2>(fixture.Top());
                steps.Show(new PauseScreen());
                steps.Press(Keys.Up); // Buy
                steps.Press(Keys.Enter);
                Assert.IsType<Popup2>(fixture.Top());
                steps.Show(new SellScreen(false));
                steps.Press(Keys.Enter); // Buy
                Assert.IsType<Popup2>(fixture.Top());
                steps.Press(Keys.Escape);
                Assert.IsType<SellScreen>(fixture.Top());

                steps.SignIn();
                steps.Press(Keys.Enter); // the marketplace opens, so the sell screen goes to the main menu
                steps.RunUntilTop<MainMenu>();
                steps.Press(Keys.X);
                Assert.IsType<MainMenu>(fixture.Top());
                steps.Show(new PauseScreen());
                steps.Press(Keys.Up);
                steps.Press(Keys.Enter);
                Assert.IsType<PauseScreen>(fixture.Top());
                Assert.True(Helpers.IsDemo);
            }
            finally
            {
                steps.SignOut();
            }
        }
    }

    /// <summary>
    /// Input steps as the fixture's, and the set-up and observations the menu and profile tests
    /// share. Under Xvfb drawing the menus is nearly all of a frame's time, so a step updates
    /// every frame as the fixture does but draws only its last one.
    /// </summary>
    sealed class Steps
    {
        const BindingFlags ANY = BindingFlags.NonPublic | BindingFlags.Instance;
        readonly GameFixture fixture;
        readonly object platform;
        readonly MethodInfo pollEvents, doUpdate;

        public Steps(GameFixture fixture)
        {
            this.fixture = fixture;
            platform = typeof(Game).GetField("Platform", ANY).GetValue(fixture.Game);
            pollEvents = platform.GetType().GetMethod("SdlRunLoop", ANY);
            doUpdate = typeof(Game).GetMethod("DoUpdate", ANY);
        }

        void Update()
        {
            pollEvents.Invoke(platform, null);
            doUpdate.Invoke(fixture.Game, new object[] { new GameTime(TimeSpan.Zero, TimeSpan.FromSeconds(GameFixture.FRAME)) });
        }

        public void Frames(int count)
        {
            for (int i = 1; i < count; i++)
                Update();
            fixture.Frames(1);
        }

        public void Hold(int frames, params Keys[] keys)
        {
            VirtualPads.Feed(new KeyboardState(keys));
            for (int i = 0; i < frames; i++)
                Update();
            VirtualPads.Feed(new KeyboardState());
        }

        public void Press(params Keys[] keys)
        {
            Hold(2, keys);
            Frames(5);
        }

        public void RunUntil(Func<bool> condition, int maxFrames = 600)
        {
            for (int i = 0; i < maxFrames && !condition(); i++)
                Update();
            Assert.True(condition(), "top screen is " + fixture.Top()?.GetType().Name);
            fixture.Frames(1);
        }

        public T RunUntilTop<T>() where T : Screen
        {
            RunUntil(() => fixture.Top() is T);
            return (T)fixture.Top();
        }

        /// <summary>Leaves this screen alone on the stack, faded in.</summary>
        public void Show(Screen screen)
        {
            Assets.screenManager.KillAllScreens();
            Update();
            Assets.screenManager.AddScreen(screen);
            Frames(20);
        }

        public void SignIn()
        {
            Guide.ShowSignIn(1, false);
        }

        /// <summary>The stand-in has no sign-out, and the next test may need nobody signed in.</summary>
        public void SignOut()
        {
            typeof(SignedInGamerCollection).GetField("Gamer", ANY).SetValue(Gamer.SignedInGamers, null);
        }

        public string ProfileFile
        {
            get { return Path.Combine(fixture.SaveDir, "profile.xml"); }
        }

        public void DeleteProfile()
        {
            if (File.Exists(ProfileFile))
                File.Delete(ProfileFile);
        }

        public void UseSaveFolder()
        {
            StorageManager.SetUserDevice(Guide.EndShowStorageDeviceSelector(Guide.BeginShowStorageDeviceSelector(null, null)));
        }

        /// <summary>What the next start loads.</summary>
        public ProfileData SavedProfile()
        {
            UseSaveFolder();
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
            Frames(6);
            List<float> highlights = menu.MenuEntries.Select(entry => entry.SelectionTransition).ToList();
            return highlights.IndexOf(highlights.Max());
        }

        /// <summary>The volume AudioManager has set on one of its XACT categories.</summary>
        public float Volume(string category)
        {
            AudioCategory audioCategory = Field<AudioCategory>(Assets.audioManager, category);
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
            shouldExit.SetValue(fixture.Game, false);
            typeof(Game).GetField("_suppressDraw", ANY).SetValue(fixture.Game, false);
            return requested;
        }
    }
}
