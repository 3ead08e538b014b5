/*
 * Plays the adventure end to end in the shared game. Each test saves a new profile to the
 * fixture's folder, starts at a chosen level and flies through the control tip. It then uses
 * Driver to put the plane on bubbles and keys, checking points, saved progress and the screens
 * that follow. Driver reads private level fields by reflection and moves the plane by setting its
 * position, while menu input goes through the fixture's Press.
 */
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
    /// Drives levels for AdventureTests and RulesTests through the fixture's frames. Reflection
    /// reads a level's private bubbles, state, timer and keys: nothing else shows where they are.
    /// </summary>
    sealed class Driver
    {
        /// <summary>
        /// Private and internal instance fields. With these flags GetField does not find private
        /// fields declared on a base class, so Get takes the declaring type for those.
        /// </summary>
        const BindingFlags ANY = BindingFlags.NonPublic | BindingFlags.Instance;
        readonly GameFixture fixture;

        public Driver(GameFixture fixture)
        {
            this.fixture = fixture;
        }

        public static Player Plane { get { return Constants.players[0]; } }

        public static T Get<T>(object owner, string field, Type declaring = null)
        {
            // A wrong name makes GetField return null and this line throw; a wrong T fails the
            // cast.
            return (T)(declaring ?? owner.GetType()).GetField(field, ANY).GetValue(owner);
        }

        /// <summary>A signed-in profile saved to the fixture's folder, and no screens.</summary>
        public void NewProfile(int progress = 0, bool challengeUnlock = false)
        {
            Assets.screenManager.KillAllScreens();
            fixture.Frames(1);
            Constants.profileData = new ProfileData { name = "Tester", adventureProgress = progress, challengeUnlock = challengeUnlock };
            Constants.controllingIndex = 0;
            Constants.players = null;
            Helpers.ProfileChanged(0);
            // StorageDevice.ChosenFolder reads TALNONO_SAVE_DIR at each choice, so this device and
            // the save below use the fixture's temporary folder.
            StorageManager.SetUserDevice(Guide.EndShowStorageDeviceSelector(Guide.BeginShowStorageDeviceSelector(null, null)));
            StorageManager.SaveProfile(Constants.profileData);
        }

        public static ProfileData Saved()
        {
            bool isNew;
            return StorageManager.LoadProfile(out isNew);
        }

        public static List<Bubble> Bubbles(Level level)
        {
            return Get<BubbleManager>(level, "bubbleManager").Bubbles;
        }

        public static Bubble Find(Level level, bool good)
        {
            return Bubbles(level).Find(b => b.IsGoodie == good && b.bubblestate == Bubble.BubbleState.normal);
        }

        public static Level.LevelState State(Level level)
        {
            return Get<Level.LevelState>(level, "levelState");
        }

        public void WaitForPlay(Level level)
        {
            // At most 600 frames, ten seconds at the 1/60 s step, before the assert reports the
            // state reached.
            for (int i = 0; i < 600 && State(level) != Level.LevelState.normal; i++)
                fixture.Frames(1);
            Assert.Equal(Level.LevelState.normal, State(level));
        }

        /// <summary>
        /// Flies into the control tip's bubble with the stick (arrows, eight ways as on a pad) and
        /// the left trigger (Z), then waits for play and the end of the grace period.
        /// </summary>
        public void FlyThroughControlTip(Level level)
        {
            Keys[][] ways = { new[] { Keys.Left }, new[] { Keys.Left, Keys.Up }, new[] { Keys.Up }, new[] { Keys.Up, Keys.Right },
                new[] { Keys.Right }, new[] { Keys.Right, Keys.Down }, new[] { Keys.Down }, new[] { Keys.Down, Keys.Left } };
            Vector2 target = Helpers.GetScreenCenter() + new Vector2(0, -100);
            // At most 200 rounds of 4 frames each; the loop ends once the level leaves the control
            // tip state.
            for (int i = 0; i < 200 && State(level) == Level.LevelState.controlTips; i++)
            {
                Vector2 to = target - Plane.Position;
                double want = Math.Atan2(to.Y, to.X);
                // ways[k] points at angle -π + kπ/4 with y down, so the rounded index gives the
                // nearest of eight directions. A target straight above gives Atan2 = -π/2, then
                // (π/2)/(π/4) = 2, which is ways[2], Up. A target straight left gives π, index 8,
                // which % 8 folds to 0, Left.
                List<Keys> keys = new List<Keys>(ways[(int)Math.Round((want + Math.PI) / (Math.PI / 4)) % 8]);
                // Z, the left trigger, is added only when the heading is within 0.3 rad of the
                // target direction and the target is over 40 pixels off. IEEERemainder wraps the
                // difference into -π..π, so wanting 3.1 with a heading of -3.1 gives 6.2 - 2π ≈
                // -0.08, which counts as aligned.
                if (Math.Abs(Math.IEEERemainder(want - Plane.Angle, 2 * Math.PI)) < 0.3 && to.Length() > 40)
                    keys.Add(Keys.Z);
                VirtualPads.Feed(new KeyboardState(keys.ToArray()));
                fixture.Frames(4);
            }
            // Virtual axes keep their last values, so an empty state releases stick and trigger.
            VirtualPads.Feed(new KeyboardState());
            WaitForPlay(level);
            fixture.Frames(50);
        }

        /// <summary>
        /// Puts the plane (after any respawn) on the bubble at a spot clear of every other bubble,
        /// parked while there is none, and lets the level's own collision check, which the plane
        /// runs about every eighth frame, find it.
        /// </summary>
        public void Touch(Level level, Bubble bubble)
        {
            for (int i = 0; i < 600; i++)
            {
                List<Bubble> others = LevelPlay.Live(level).FindAll(b => b != bubble);
                // Candidate spots are the bubble's position plus each of LevelPlay.Offsets, kept
                // only where LevelPlay.Clear passes against all other bubbles; the first one kept
                // is used.
                Vector2[] spots = Array.FindAll(Array.ConvertAll(LevelPlay.Offsets, o => bubble.Position + o), spot => LevelPlay.Clear(spot, others));
                if (spots.Length > 0)
                {
                    PlaceAt(spots[0]);
                    return;
                }
                // Otherwise the plane goes to LevelPlay.Park's position, and one frame lets the
                // bubbles move before the next try.
                Plane.Position = LevelPlay.Park(level);
                fixture.Frames(1);
            }
            throw new Xunit.Sdk.XunitException("no spot on the bubble is clear of the others");
        }

        public void PlaceAt(Vector2 position)
        {
            while (Plane.playerState != Player.PlayerState.normal)
                fixture.Frames(30);
            Plane.Position = position;
            // 12 frames exceed the roughly eight between the plane's collision checks, so at least
            // one check sees the new position.
            fixture.Frames(12);
        }

        public void CollectAll(Level level)
        {
            // At most 40 touches, each on the first normal goodie, stopping once the level leaves
            // the normal state; the assert requires that to have happened.
            for (int i = 0; i < 40 && State(level) == Level.LevelState.normal; i++)
                Touch(level, Find(level, true));
            Assert.NotEqual(Level.LevelState.normal, State(level));
        }
    }

    [Collection("game")]
    public class AdventureTests
    {
        readonly GameFixture fixture;
        readonly Driver driver;

        public AdventureTests(GameFixture fixture)
        {
            this.fixture = fixture;
            driver = new Driver(fixture);
        }

        Level Start(int progress, bool challengeUnlock = false)
        {
            // progress is the zero-based level index, so Start(4) plays the fifth level.
            driver.NewProfile(progress, challengeUnlock);
            Helpers.StartAdventure(Assets.screenManager, progress);
            Level level = fixture.RunUntilTop<Level>(1200);
            driver.FlyThroughControlTip(level);
            return level;
        }

        /// <summary>Puts the plane on the level's key (its position is private) and closes its popup.</summary>
        void TakeKey<TKey>(Level level, string title) where TKey : Powerup
        {
            Powerup key = Driver.Get<List<Powerup>>(level, "powerups").Find(p => p is TKey);
            // Up to ten placements while the key stays active. position and title are declared on
            // Powerup and Popup, so those types are passed to Get.
            for (int i = 0; i < 10 && key.IsActive; i++)
                driver.PlaceAt(Driver.Get<Vector2>(key, "position", typeof(Powerup)));
            Assert.Equal(title, Driver.Get<string>(fixture.RunUntilTop<UnlockPopup>(180), "title", typeof(Popup)));
            fixture.Press(Keys.Enter);
            fixture.RunUntilTop<Level>(1200);
        }

        static void FullGame(Action test)
        {
            // finally puts trial mode back even when the test fails, as the fixture's Dispose also
            // does.
            Guide.IsTrialMode = false;
            try { test(); }
            finally { Guide.IsTrialMode = true; }
        }

        [Fact]
        public void TrialFromMainMenuPlaysIntroAndFirstLevelThenFliesToTheNextCity()
        {
            driver.NewProfile();
            Assets.screenManager.AddScreen(new MainMenu());
            fixture.RunUntilTop<MainMenu>(1200);
            fixture.Press(Keys.Enter);
            fixture.RunUntilTop<ComicScreen>(1200);
            fixture.Press(Keys.Escape);
            Level level = fixture.RunUntilTop<Level>(1200);
            Assert.Equal(2, level.GetCurrentLevel().Filters[0].MathValue);
            driver.FlyThroughControlTip(level);
            Assert.Equal(SignManager.SignState.topWait, Driver.Get<SignManager>(level, "signManager").signstate);
            Assert.Equal(7, Driver.Bubbles(level).Count);

            Bubble good = Driver.Find(level, true);
            int points = Driver.Plane.Points;
            // The goodie is destroyed and adds exactly POINTS_PER_BUBBLE. The bad bubble below
            // then kills the plane and leaves the points unchanged.
            driver.Touch(level, good);
            Assert.Equal(Bubble.BubbleState.destroyed, good.bubblestate);
            Assert.Equal(points + Constants.POINTS_PER_BUBBLE, Driver.Plane.Points);
            Bubble bad = Driver.Find(level, false);
            driver.Touch(level, bad);
            Assert.Equal(Bubble.BubbleState.markedEvil, bad.bubblestate);
            Assert.Equal(Player.PlayerState.dead, Driver.Plane.playerState);
            Assert.Equal(points + Constants.POINTS_PER_BUBBLE, Driver.Plane.Points);

            driver.CollectAll(level);
            fixture.RunUntilTop<MapScreen>(1200);
            Assert.Equal(1, Driver.Saved().adventureProgress);
            fixture.Frames(200);
            fixture.Press(Keys.Enter);
            // The returned screen is not kept: the assert reads the earlier level variable, so it
            // checks that same Level object after the flight.
            fixture.RunUntilTop<Level>(1200);
            Assert.Equal(5, level.GetCurrentLevel().Filters[0].MathValue);
        }

        [Fact]
        public void TrialLastLevelComesWithItsComicAndEndsOnTheSellScreen()
        {
            // Index 2 is the third and last trial level. Finishing it saves progress 3, and the
            // next city comes with a comic and holds only CountryBubble bubbles.
            Level level = Start(2);
            driver.CollectAll(level);
            fixture.RunUntilTop<MapScreen>(1200);
            Assert.Equal(3, Driver.Saved().adventureProgress);
            fixture.Frames(200);
            fixture.Press(Keys.Enter);
            fixture.RunUntilTop<ComicScreen>(1200);
            fixture.Press(Keys.Escape);
            fixture.RunUntilTop<Level>(1200);
            driver.WaitForPlay(level);
            Assert.All(Driver.Bubbles(level), b => Assert.IsType<CountryBubble>(b));
            driver.CollectAll(level);
            fixture.RunUntilTop<SellScreen>(1200);
        }

        [Fact]
        public void FullGameHasTwentyLevelsAndTheOctopusOnTheFifthTakesBackABubbleAndHasAComicAfter()
        {
            FullGame(() =>
            {
                Level level = Start(4);
                LevelInfo[] levels = Helpers.GetAdventureArray();
                Assert.Equal(20, levels.Length);
                // Of the twenty levels, only indices 4 and 10, the fifth and eleventh, have a
                // bossList.
                Assert.Equal(new[] { 4, 10 }, Array.FindAll(new[] { 0, 1, 2, 3, 4, 5, 6, 7, 8, 9, 10, 11, 12, 13, 14, 15, 16, 17, 18, 19 }, i => levels[i].bossList != null));
                Assert.Single(Driver.Get<Boss[]>(level, "levelBoss"));

                // After three seconds the octopus chases the plane, which may take goodies meanwhile.
                int points = 0, goodies = 0;
                // Runs until the points drop, at most 3000 frames. A goodie is taken while the
                // points are still 0, so there is one to lose. Points and the count of normal
                // goodies are read before each frame, so after the loop they hold the values from
                // just before the octopus catches the plane.
                for (int i = 0; i < 3000 && Driver.Plane.Points >= points; i++)
                {
                    if (Driver.Plane.Points == 0)
                        driver.Touch(level, Driver.Find(level, true));
                    points = Driver.Plane.Points;
                    goodies = Driver.Bubbles(level).FindAll(b => b.IsGoodie && b.bubblestate == Bubble.BubbleState.normal).Count;
                    fixture.Frames(1);
                }
                // The catch costs one bubble's points, kills the plane and puts one goodie back in
                // play.
                Assert.Equal(points - Constants.POINTS_PER_BUBBLE, Driver.Plane.Points);
                Assert.Equal(Player.PlayerState.dead, Driver.Plane.playerState);
                Assert.Equal(goodies + 1, Driver.Bubbles(level).FindAll(b => b.IsGoodie && b.bubblestate == Bubble.BubbleState.normal).Count);

                driver.CollectAll(level);
                Assert.Null(Driver.Get<Boss[]>(level, "levelBoss"));
                fixture.RunUntilTop<ComicScreen>(1200);
                fixture.Press(Keys.Escape);
                fixture.RunUntilTop<MapScreen>(1200);
            });
        }

        [Fact]
        public void FullGameFromTheEighthLevelHasTheKeyThatUnlocksChallenge()
        {
            FullGame(() =>
            {
                // Index 7 is the eighth level; its key saves challengeUnlock but not
                // infiniteUnlock.
                TakeKey<KeyPowerup>(Start(7), Resource.MenuChallengeunlockTitle);
                Assert.True(Driver.Saved().challengeUnlock);
                Assert.False(Driver.Saved().infiniteUnlock);
            });
        }

        [Fact]
        public void FullGameLastLevelHasTheInfiniteKeyThenTheLastComicTheEpilogueAndTheCredits()
        {
            FullGame(() =>
            {
                // Index 19 is the last level, started with challenge already unlocked; finishing
                // it saves progress 0.
                Level level = Start(19, challengeUnlock: true);
                TakeKey<InfinitePowerup>(level, Resource.MenuInfiniteUnlockTitle);
                Assert.True(Driver.Saved().infiniteUnlock);
                driver.CollectAll(level);
                fixture.RunUntilTop<ComicScreen>(1200);
                Assert.Equal(0, Driver.Saved().adventureProgress);
                fixture.Press(Keys.Escape);
                fixture.RunUntilTop<AdventureEnd>(1200);
                // Seventeen presses of A page through the epilogue to the credits.
                for (int story = 0; story < 17; story++)
                    fixture.Press(Keys.Enter);
                fixture.RunUntilTop<CreditsScreen>(1200);
                Assert.Contains(fixture.Screens(), screen => screen is MainMenu);
                fixture.Press(Keys.Enter);
                fixture.RunUntilTop<MainMenu>(1200);
            });
        }
    }
}
