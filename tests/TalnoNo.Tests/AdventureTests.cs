using System;
using System.Collections.Generic;
using System.Reflection;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Input;
using Xunit;

namespace TalnoNo.Tests
{
    /// <summary>
    /// The adventure through the real screens. A frame of a level takes long to draw with the
    /// software renderer, so these run the game's own Update every frame but draw only the first
    /// frame of each new top screen and one frame in DRAWEVERY.
    /// </summary>
    [Collection("game")]
    public class AdventureTests
    {
        const int DRAWEVERY = 300;
        const BindingFlags ANY = BindingFlags.NonPublic | BindingFlags.Instance;
        readonly GameFixture fixture;
        readonly object platform;
        readonly MethodInfo pollEvents, doUpdate, doDraw;

        public AdventureTests(GameFixture fixture)
        {
            this.fixture = fixture;
            platform = typeof(Game).GetField("Platform", ANY).GetValue(fixture.Game);
            pollEvents = platform.GetType().GetMethod("SdlRunLoop", ANY);
            doUpdate = typeof(Game).GetMethod("DoUpdate", ANY);
            doDraw = typeof(Game).GetMethod("DoDraw", ANY);
        }

        #region helpers
        static int frameCount;
        static Screen lastDrawnTop;

        internal void Run(int frames)
        {
            GameTime time = new GameTime(TimeSpan.Zero, TimeSpan.FromSeconds(GameFixture.FRAME));
            for (int i = 0; i < frames; i++)
            {
                pollEvents.Invoke(platform, null);
                doUpdate.Invoke(fixture.Game, new object[] { time });
                if (++frameCount % DRAWEVERY == 0 || fixture.Top() != lastDrawnTop)
                {
                    lastDrawnTop = fixture.Top();
                    doDraw.Invoke(fixture.Game, new object[] { time });
                }
            }
        }

        internal void Press(params Keys[] keys)
        {
            VirtualPads.Feed(new KeyboardState(keys));
            Run(2);
            VirtualPads.Feed(new KeyboardState());
            Run(5);
        }

        internal T RunUntil<T>(int maxSeconds = 20) where T : Screen
        {
            for (int i = 0; i < maxSeconds * 60; i++)
            {
                if (fixture.Top() is T top)
                    return top;
                Run(1);
            }
            throw new Xunit.Sdk.XunitException("top screen is " + fixture.Top()?.GetType().Name + ", not " + typeof(T).Name);
        }

        internal static T Get<T>(object owner, string field, Type declaring = null)
        {
            return (T)(declaring ?? owner.GetType()).GetField(field, ANY).GetValue(owner);
        }

        /// <summary>A fresh signed-in profile saved to the fixture's folder, with no screens up.</summary>
        internal void NewProfile(int progress, bool challengeUnlock = false, bool infiniteUnlock = false)
        {
            Assets.screenManager.KillAllScreens();
            Run(1);
            Constants.profileData = new ProfileData { name = "Tester", adventureProgress = progress, challengeUnlock = challengeUnlock, infiniteUnlock = infiniteUnlock };
            Constants.controllingIndex = 0;
            Constants.players = null;
            Helpers.ProfileChanged(0);
            StorageManager.SetUserDevice(Guide.EndShowStorageDeviceSelector(Guide.BeginShowStorageDeviceSelector(null, null)));
            StorageManager.SaveProfile(Constants.profileData);
        }

        static ProfileData SavedProfile()
        {
            bool isNew;
            ProfileData saved = StorageManager.LoadProfile(out isNew);
            Assert.False(isNew);
            return saved;
        }

        internal static List<Bubble> Bubbles(Level level)
        {
            return Get<BubbleManager>(level, "bubbleManager").Bubbles;
        }

        internal static Level.LevelState State(Level level)
        {
            return Get<Level.LevelState>(level, "levelState");
        }

        /// <summary>
        /// Steers player 1 with the stick (arrow keys) and thrusts with the left trigger (Z) until
        /// done() or the time runs out. The stick is one of eight directions, as on a pad.
        /// </summary>
        internal void FlyTo(Vector2 target, Func<bool> done, int maxSeconds = 15)
        {
            Keys[][] octants = {
                new[] { Keys.Left }, new[] { Keys.Left, Keys.Up }, new[] { Keys.Up }, new[] { Keys.Up, Keys.Right },
                new[] { Keys.Right }, new[] { Keys.Right, Keys.Down }, new[] { Keys.Down }, new[] { Keys.Down, Keys.Left } };
            for (int i = 0; i < maxSeconds * 15 && !done(); i++)
            {
                Player player = Constants.players[0];
                Vector2 to = target - player.Position;
                float want = (float)Math.Atan2(to.Y, to.X);
                List<Keys> keys = new List<Keys>(octants[(int)Math.Round((want + Math.PI) / (Math.PI / 4)) % 8]);
                double off = Math.IEEERemainder(want - player.Angle, 2 * Math.PI);
                if (Math.Abs(off) < 0.3 && to.Length() > 40)
                    keys.Add(Keys.Z);
                VirtualPads.Feed(new KeyboardState(keys.ToArray()));
                Run(4);
            }
            VirtualPads.Feed(new KeyboardState());
            Assert.True(done(), "did not get there");
        }

        /// <summary>
        /// From the control tip to play: flies into the control tip's bubble by input, then waits
        /// out the sign, the bubbles popping in and the players' grace period.
        /// </summary>
        internal void PlayThroughControlTip(Level level)
        {
            Assert.Equal(Level.LevelState.controlTips, State(level));
            FlyTo(Helpers.GetScreenCenter() + new Vector2(0, -100), () => State(level) != Level.LevelState.controlTips);
            for (int i = 0; i < 600 && State(level) != Level.LevelState.normal; i++)
                Run(1);
            Assert.Equal(Level.LevelState.normal, State(level));
            Run(50);
        }

        /// <summary>
        /// Puts player 1 on the bubble and lets the level's own collision check run (the player
        /// checks about every eighth frame), after waiting
        /// out a respawn if the drifting plane has met a bad bubble on its own.
        /// </summary>
        internal void Touch(Bubble bubble)
        {
            while (Constants.players[0].playerState != Player.PlayerState.normal)
                Run(30);
            Constants.players[0].Position = bubble.Position;
            Run(12);
        }

        /// <summary>Touches every goodie left until the level is won.</summary>
        internal void CollectAll(Level level)
        {
            for (int tries = 0; tries < 40 && State(level) == Level.LevelState.normal; tries++)
            {
                Bubble goodie = Bubbles(level).Find(b => b.IsGoodie && b.bubblestate == Bubble.BubbleState.normal);
                Touch(goodie);
            }
            Assert.NotEqual(Level.LevelState.normal, State(level));
        }

        /// <summary>Flies player 1 into the level's one key (its position is private) and waits for its popup.</summary>
        void TakeKey<TKey>(Level level, string title) where TKey : Powerup
        {
            Powerup key = Get<List<Powerup>>(level, "powerups").Find(p => p is TKey);
            for (int i = 0; i < 100 && key.IsActive; i++)
            {
                while (Constants.players[0].playerState != Player.PlayerState.normal)
                    Run(30);
                Constants.players[0].Position = Get<Vector2>(key, "position", typeof(Powerup));
                Run(1);
            }
            UnlockPopup popup = RunUntil<UnlockPopup>(3);
            Assert.Equal(title, Get<string>(popup, "title", typeof(Popup)));
            Press(Keys.Enter);
            RunUntil<Level>();
        }

        static void WithFullGame(Action test)
        {
            Guide.IsTrialMode = false;
            try
            {
                test();
            }
            finally
            {
                Guide.IsTrialMode = true;
            }
        }

        #endregion

        [Fact]
        public void TrialAdventureFromMainMenuPlaysIntroThenFirstLevelThenFliesToTheNextCity()
        {
            NewProfile(0);
            Assets.screenManager.AddScreen(new MainMenu());
            RunUntil<MainMenu>();
            Press(Keys.Enter);
            RunUntil<ComicScreen>();
            Press(Keys.Escape);
            Level level = RunUntil<Level>();
            Assert.Equal(2, level.GetCurrentLevel().Filters[0].MathValue);

            PlayThroughControlTip(level);
            List<Bubble> bubbles = Bubbles(level);
            Assert.Equal(7, bubbles.Count);

            Bubble good = bubbles.Find(b => b.IsGoodie && b.bubblestate == Bubble.BubbleState.normal);
            int points = Constants.players[0].Points;
            Touch(good);
            Assert.Equal(Bubble.BubbleState.destroyed, good.bubblestate);
            Assert.Equal(points + Constants.POINTS_PER_BUBBLE, Constants.players[0].Points);

            Bubble bad = bubbles.Find(b => !b.IsGoodie && b.bubblestate == Bubble.BubbleState.normal);
            Touch(bad);
            Assert.Equal(Bubble.BubbleState.markedEvil, bad.bubblestate);
            Assert.Equal(Player.PlayerState.dead, Constants.players[0].playerState);
            Assert.Equal(points + Constants.POINTS_PER_BUBBLE, Constants.players[0].Points);

            CollectAll(level);
            MapScreen map = RunUntil<MapScreen>();
            Assert.Equal(1, SavedProfile().adventureProgress);

            Run(200);
            Press(Keys.Enter);
            RunUntil<Level>();
            Assert.Equal(5, level.GetCurrentLevel().Filters[0].MathValue);
            Assert.Equal(Level.LevelState.intro, State(level));
        }

        [Fact]
        public void TrialFliesToTheLastLevelWithItsComicThenEndsOnTheSellScreen()
        {
            NewProfile(2);
            Helpers.StartAdventure(Assets.screenManager, Constants.profileData.adventureProgress);
            Level level = RunUntil<Level>();
            Assert.Equal(10, level.GetCurrentLevel().Filters[0].MathValue);
            PlayThroughControlTip(level);
            CollectAll(level);
            RunUntil<MapScreen>();
            Assert.Equal(3, SavedProfile().adventureProgress);

            Run(200);
            Press(Keys.Enter);
            RunUntil<ComicScreen>();
            Press(Keys.Escape);
            RunUntil<Level>();
            Assert.Equal(Landmass.SouthAmerica, level.GetCurrentLevel().Filters[0].Continent);
            for (int i = 0; i < 600 && State(level) != Level.LevelState.normal; i++)
                Run(1);
            Assert.All(Bubbles(level), b => Assert.IsType<CountryBubble>(b));
            CollectAll(level);
            RunUntil<SellScreen>();
        }

        [Fact]
        public void FullGameHasTwentyLevelsAndTheOctopusOnTheFifthTakesBackABubble()
        {
            WithFullGame(() =>
            {
                NewProfile(4);
                LevelInfo[] levels = Helpers.GetAdventureArray();
                Assert.Equal(20, levels.Length);
                Assert.Equal(new[] { 4, 10 }, Array.FindAll(new[] { 0, 1, 2, 3, 4, 5, 6, 7, 8, 9, 10, 11, 12, 13, 14, 15, 16, 17, 18, 19 }, i => levels[i].bossList != null));
                Helpers.StartAdventure(Assets.screenManager, Constants.profileData.adventureProgress);
                Level level = RunUntil<Level>();
                PlayThroughControlTip(level);
                Assert.Single(Get<Boss[]>(level, "levelBoss"));

                Touch(Bubbles(level).Find(b => b.IsGoodie && b.bubblestate == Bubble.BubbleState.normal));
                Assert.True(Constants.players[0].Points > 0);
                // The octopus waits three seconds, then chases the plane; the drifting plane may
                // still take a goodie on its own meanwhile.
                int points = 0, goodies = 0;
                for (int i = 0; i < 3000 && Constants.players[0].Points >= points; i++)
                {
                    points = Constants.players[0].Points;
                    goodies = Bubbles(level).FindAll(b => b.IsGoodie && b.bubblestate == Bubble.BubbleState.normal).Count;
                    Run(1);
                }
                Assert.Equal(points - Constants.POINTS_PER_BUBBLE, Constants.players[0].Points);
                Assert.Equal(Player.PlayerState.dead, Constants.players[0].playerState);
                Assert.Equal(goodies + 1, Bubbles(level).FindAll(b => b.IsGoodie && b.bubblestate == Bubble.BubbleState.normal).Count);
            });
        }

        [Fact]
        public void FullGameFromTheEighthLevelHasTheKeyThatUnlocksChallenge()
        {
            WithFullGame(() =>
            {
                NewProfile(7);
                Helpers.StartAdventure(Assets.screenManager, Constants.profileData.adventureProgress);
                Level level = RunUntil<Level>();
                PlayThroughControlTip(level);
                TakeKey<KeyPowerup>(level, Resource.MenuChallengeunlockTitle);
                Assert.True(SavedProfile().challengeUnlock);
                Assert.False(SavedProfile().infiniteUnlock);
            });
        }

        [Fact]
        public void FullGameLastLevelHasTheInfiniteKeyThenTheLastComicTheEpilogueAndTheCredits()
        {
            WithFullGame(() =>
            {
                NewProfile(19, challengeUnlock: true);
                Helpers.StartAdventure(Assets.screenManager, Constants.profileData.adventureProgress);
                Level level = RunUntil<Level>();
                PlayThroughControlTip(level);
                TakeKey<InfinitePowerup>(level, Resource.MenuInfiniteUnlockTitle);
                Assert.True(SavedProfile().infiniteUnlock);

                CollectAll(level);
                RunUntil<ComicScreen>();
                Assert.Equal(0, SavedProfile().adventureProgress);
                Press(Keys.Escape);
                RunUntil<AdventureEnd>();
                for (int story = 0; story < 17; story++)
                    Press(Keys.Enter);
                RunUntil<CreditsScreen>();
                Assert.Contains(fixture.Screens(), screen => screen is MainMenu);
                Press(Keys.Enter);
                RunUntil<MainMenu>();
            });
        }
    }
}
