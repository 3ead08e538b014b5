/*
 * Plays the challenge, infinite and practice modes through the shared game fixture, from the main
 * menu to the in-memory score tables and the copies reloaded from storage. LevelPlay holds the
 * steps the tests share. NewGame empties the screen stack and resets the profile, the players and
 * both tables, and FullGame wraps a test body with trial mode switched off. Live, Goodies, Clear,
 * Park and Hit read Level's private bubble manager by reflection and move player 1 each frame, so
 * every hit goes through the level's own code. The tests share one fixture and the global
 * Constants, so each one starts through NewGame, FullGame or StartInfinite.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Input;
using Xunit;

namespace TalnoNo.Tests
{
    /// <summary>Challenge, infinite and practice, from the main menu to the score tables.</summary>
    [Collection("game")]
    public class ModeTests : LevelPlay
    {
        public ModeTests(GameFixture fixture) : base(fixture)
        {
        }

        [Fact]
        public void ChallengeThreeMissionsAgainstTheClockEnterTheTimeInTheTable()
        {
            FullGame(() =>
            {
                // By TimeOf, 95959 is 9*60 + 59 + 59/60, about 600 s, so any real run should rank
                // above it.
                Constants.challengeScores.scores[0].name = "Slowcoach";
                Constants.challengeScores.scores[0].score = 95959;
                // Panel 1 of the main menu opens ChallengeMenu, and Enter starts the run.
                OpenFromMainMenu<ChallengeMenu>(1);
                fixture.Press(Keys.Enter);
                Level level = fixture.RunUntilTop<Level>();
                // The level replaces the menus and stays as the only screen.
                Assert.Single(fixture.Screens());

                // Sums the frames that Hit reports, which is the upper bound of the time check
                // below.
                int played = 0;
                for (int mission = 0; mission < 3; mission++)
                {
                    // Every challenge mission is built from two filters.
                    Assert.Equal(2, level.GetCurrentLevel().Filters.Length);
                    fixture.RunUntil(() => Goodies(level) > 0);
                    // Only the first mission takes one bad bubble, so the time carries exactly one
                    // penalty.
                    if (mission == 0)
                        played += Hit(level, false);
                    // Clearing every remaining good bubble ends the mission.
                    while (Goodies(level) > 0)
                        played += Hit(level, true);
                }
                // Lets the end of the run play out before Enter leads back to ChallengeMenu.
                fixture.Frames(300);
                fixture.Press(Keys.Enter);
                fixture.RunUntilTop<ChallengeMenu>();

                // The bad bubble cost 30 s on top of the seconds played; the faster time ranks first.
                ScoreEntry entry = Constants.challengeScores.scores[0];
                // The name comes from the profile that NewGame sets.
                Assert.Equal("Tester", entry.name);
                Assert.InRange(played, 1, 1500);
                // The entry is converted back to seconds, which must be at least the penalty and
                // at most the penalty plus the frames Hit spent.
                Assert.InRange(TimeOf(entry.score), Constants.CHALLENGE_PENALTY, Constants.CHALLENGE_PENALTY + played * GameFixture.FRAME);
                Assert.Equal("Slowcoach", Constants.challengeScores.scores[1].name);
                // The saved table must hold the same first entry.
                Assert.Equal(entry.score, StorageManager.LoadChallengeScores().scores[0].score);
            });
        }

        [Fact]
        public void InfiniteRoundsUntilABadBubbleThenTheReportEntersTheScore()
        {
            FullGame(() =>
            {
                // Seeds 5000 and 500 so that a score of 1200 must land between them, at index 1.
                Constants.infiniteScores.scores[0].name = "Ace";
                Constants.infiniteScores.scores[0].score = 5000;
                Constants.infiniteScores.scores[1].name = "Rookie";
                Constants.infiniteScores.scores[1].score = 500;
                // Panel 2 of the main menu opens InfiniteMenu.
                OpenFromMainMenu<InfiniteMenu>(2);
                fixture.Press(Keys.Enter);
                Level level = fixture.RunUntilTop<Level>();

                // Clears every good bubble of round 0 to reach round 1.
                fixture.RunUntil(() => Goodies(level) > 0);
                while (Goodies(level) > 0)
                    Hit(level, true);
                fixture.RunUntil(() => Goodies(level) > 0);
                // Takes two good bubbles in round 1, then a bad one, which ends the run.
                Hit(level, true);
                Hit(level, true);
                Hit(level, false);
                // The report must appear within 200 frames.
                fixture.RunUntilTop<InfiniteReport>(200);
                fixture.Press(Keys.Enter);
                fixture.RunUntilTop<InfiniteMenu>();

                // Round 1 reached (1000) and two bubbles in it (2 x 100); higher scores rank first.
                Assert.Equal(new[] { "Ace", "Tester", "Rookie" }, Constants.infiniteScores.scores.Take(3).Select(s => s.name));
                Assert.Equal(1200, Constants.infiniteScores.scores[1].score);
                // The saved table must agree at the same index.
                Assert.Equal(1200, StorageManager.LoadInfiniteScores().scores[1].score);
            });
        }

        [Fact]
        public void PracticeSliderSetsTheBubblesAndTheRoundsGoOnUntilLeftThroughThePause()
        {
            FullGame(() =>
            {
                // Panel 3 opens PracticeMenu. Two Ups reach the slider, Left is held for 12
                // frames, and two Downs come back to the start item.
                OpenFromMainMenu<PracticeMenu>(3);
                fixture.Press(Keys.Up);
                fixture.Press(Keys.Up);
                fixture.Hold(12, Keys.Left);
                // Gives the slider a few frames to settle before the cursor moves.
                fixture.Frames(5);
                fixture.Press(Keys.Down);
                fixture.Press(Keys.Down);
                fixture.Press(Keys.Enter);
                Level level = fixture.RunUntilTop<Level>();

                // The slider starts at 14 of 5..25; 0.2 of its length to the left is 10.
                LevelFilter filter = level.GetCurrentLevel().Filters.Single();
                Assert.Equal(LevelFilter.ModeType.GrammarVerbs, filter.modetype);
                // 9 or 10 allows the slider position to round either way.
                Assert.InRange(filter.MaxBubbles, 9, 10);
                for (int round = 0; round < 2; round++)
                {
                    // Puts player 1 back at the same spot before each round's bubbles come in.
                    Constants.players[0].Position = ControlTip;
                    fixture.RunUntil(() => Goodies(level) > 0);
                    // Every round spawns exactly the number of bubbles the slider set.
                    Assert.Equal(filter.MaxBubbles, Live(level).Count);
                    while (Goodies(level) > 0)
                        Hit(level, true);
                }
                // Space pauses the level. Down, Down and Enter pick the pause menu's third item,
                // which leads back to the main menu.
                fixture.Press(Keys.Space);
                fixture.RunUntilTop<PauseScreen>();
                fixture.Press(Keys.Down);
                fixture.Press(Keys.Down);
                fixture.Press(Keys.Enter);
                fixture.RunUntilTop<MainMenu>();
                // No Level may remain beneath the menu.
                Assert.DoesNotContain(fixture.Screens(), screen => screen is Level);
            });
        }

        [Fact]
        public void PracticeOfAllStartsOverWithTheFirstContinentsMap()
        {
            // Builds the practice level directly with two continent filters, 5 bubbles each,
            // starting at index 0.
            NewGame();
            LevelFilter[] filters = { new LevelFilter(LevelFilter.ModeType.Countries, Landmass.Africa), new LevelFilter(LevelFilter.ModeType.Countries, Landmass.Asia) };
            Assets.screenManager.AddScreen(new Level(filters.Select(f => { f.MaxBubbles = 5; return new LevelInfo(f); }).ToArray(), Level.LevelType.practice, 0));
            Level level = fixture.RunUntilTop<Level>();
            Constants.players[0].Position = ControlTip;
            for (int round = 0; round < 3; round++)
            {
                fixture.RunUntil(() => Goodies(level) > 0);
                // round % 2 picks the filter, so round 2 returns to filters[0], Africa.
                Assert.All(Live(level).Where(b => b.IsGoodie), b => Assert.Equal(filters[round % 2].Continent, ((CountryBubble)b).countryData.Continent));
                object geoscape = typeof(Level).GetField("geoscape", Private).GetValue(level);
                // The private geoscape's backdrop must be the map of that same continent.
                Assert.Same(round % 2 == 0 ? Sprites.geography.Africa.continent : Sprites.geography.Asia.continent, typeof(Geoscape).GetField("curBackdrop", Private).GetValue(geoscape));
                while (Goodies(level) > 0)
                    Hit(level, true);
            }
        }

        [Fact]
        public void InfiniteRunEndsWhenTheOctopusCatchesThePlane()
        {
            // Round 4 has exactly one octopus, which Single checks.
            Level level = StartInfinite(4);
            fixture.RunUntil(() => Goodies(level) > 0);
            Boss octopus = level.GetCurrentLevel().bossList.Single();
            // Waits 30 frames before chasing it.
            fixture.Frames(30);

            // Onto the octopus whenever no bubble is near it: the report comes 2 s after the
            // catch, before the round's 6.9 s could run out.
            int frames = fixture.RunUntil(() =>
            {
                Vector2 at = PositionOf(octopus);
                Constants.players[0].Position = Clear(at, Live(level)) ? at : Park(level);
                return fixture.Top() is InfiniteReport;
            }, 600);
            // Converts the frames to seconds and checks them against the 2 s delay and the 6.9 s
            // round.
            Assert.InRange(frames * GameFixture.FRAME, 2f, 8f);

            // From round 8 there are two, and the second catches too at MonoGame's own frame length.
            level = StartInfinite(8);
            fixture.RunUntil(() => Goodies(level) > 0);
            Boss[] octopuses = level.GetCurrentLevel().bossList;
            // Sends the first octopus far away, so only the second one can make the catch.
            typeof(Boss).GetField("position", Private).SetValue(octopuses[0], new Vector2(-5000));
            // Calls UpdateInput directly up to 12 times, and stops as soon as player 1 leaves the
            // normal state.
            for (int i = 0; i < 12 && Constants.players[0].playerState == Player.PlayerState.normal; i++)
            {
                Constants.players[0].Position = PositionOf(octopuses[1]);
                // 166667 ticks is 0.0166667 s, about one sixtieth of a second.
                level.UpdateInput((float)TimeSpan.FromTicks(166667).TotalSeconds, Assets.screenManager.inputmanager);
            }
            Assert.Equal(Player.PlayerState.gameOver, Constants.players[0].playerState);
        }

        [Fact]
        public void ScoreTablesRankTimesLowestFirstAndScoresHighestFirstTiesBelow()
        {
            NewGame();
            // AddChallengeScore returns the index where the entry lands. Ann's 5000 goes first
            // into the empty table.
            Assert.Equal(0, Helpers.AddChallengeScore("Ann", 5000, 1));
            // Bob's 4000 is a lower time, so it goes above Ann at index 0.
            Assert.Equal(0, Helpers.AddChallengeScore("Bob", 4000, 2));
            // Cat ties Ann at 5000 and goes below her, at 2.
            Assert.Equal(2, Helpers.AddChallengeScore("Cat", 5000, 1));
            // Slots never filled keep an empty name.
            Assert.Equal(new[] { "Bob", "Ann", "Cat", "" }, Constants.challengeScores.scores.Take(4).Select(s => s.name));
            // The player count is saved with the entry.
            Assert.Equal(2, StorageManager.LoadChallengeScores().scores[0].playerCount);

            Assert.Equal(0, Helpers.AddInfiniteScore("Ann", 1000, 1));
            // Higher scores rank first, so Bob's 3000 takes index 0 and Cat's tie with Ann puts
            // her at 2.
            Assert.Equal(0, Helpers.AddInfiniteScore("Bob", 3000, 1));
            Assert.Equal(2, Helpers.AddInfiniteScore("Cat", 1000, 1));
            // A score of 0 is not entered and gets -1.
            Assert.Equal(-1, Helpers.AddInfiniteScore("Dan", 0, 1));
            Assert.Equal(new[] { "Bob", "Ann", "Cat", "" }, Constants.infiniteScores.scores.Take(4).Select(s => s.name));

            // A full table drops its last entry for a better score and takes no worse one.
            foreach (ScoreEntry entry in Constants.infiniteScores.scores.Skip(3))
                entry.score = 100;
            // Eve only ties the 100s that fill the rest of the table, so she is placed below them
            // and dropped.
            Assert.Equal(-1, Helpers.AddInfiniteScore("Eve", 100, 1));
            // Fay's 200 beats the first 100, at index 3, just below Cat.
            Assert.Equal(3, Helpers.AddInfiniteScore("Fay", 200, 1));
            ScoreArray saved = StorageManager.LoadInfiniteScores();
            // The table keeps its fixed length after the insert.
            Assert.Equal(Constants.MAXHIGHSCORES, saved.scores.Length);
            Assert.Equal("Fay", saved.scores[3].name);
        }

        [Fact]
        public void ChallengeAndInfiniteAreLockedInTheFullGameUntilUnlocked()
        {
            FullGame(() =>
            {
                // Locks both modes after FullGame has switched trial mode off, so only the profile
                // flags decide.
                Constants.profileData.challengeUnlock = false;
                Constants.profileData.infiniteUnlock = false;
                Assets.screenManager.AddScreen(new MainMenu());
                // After Escape the menu stays on the last panel, so one Right per pass moves from
                // panel 1 to panel 2.
                for (int panel = 1; panel <= 2; panel++)
                {
                    fixture.Press(Keys.Right);
                    fixture.Press(Keys.Enter);
                    // A locked panel gives a Popup and must not open its high-score screen.
                    Assert.IsType<Popup>(fixture.RunUntilTop<Popup>());
                    Assert.DoesNotContain(fixture.Screens(), screen => screen is HighScoreScreen);
                    // Escape closes the popup and returns to the menu.
                    fixture.Press(Keys.Escape);
                    fixture.RunUntilTop<MainMenu>();
                }
            });
        }

        /// <summary>
        /// Reads the boss's private position field.
        /// </summary>
        static Vector2 PositionOf(Boss octopus)
        {
            return (Vector2)typeof(Boss).GetField("position", Private).GetValue(octopus);
        }

        /// <summary>Seconds in a table time: ConvertTimeToScore packs m:ss.ff (sixtieths) as digits.</summary>
        static float TimeOf(int score)
        {
            // Integer division splits the digits. For example, 12345 gives 1*60 + 23 + 45/60,
            // which is 83.75 s.
            return score / 10000 * 60 + score / 100 % 100 + score % 100 / 60f;
        }
    }

    /// <summary>
    /// Drives levels: steps the real game through the fixture with input from the gamepad
    /// stand-in, and flies player 1 into bubbles through Level's own hit handling.
    /// </summary>
    public abstract class LevelPlay
    {
        /// <summary>
        /// The shared fixture that steps frames and presses keys for every test in the collection.
        /// </summary>
        protected readonly GameFixture fixture;
        /// <summary>
        /// Binding flags for reaching private instance fields of Level, Boss, BubbleManager and
        /// Geoscape.
        /// </summary>
        protected static readonly BindingFlags Private = BindingFlags.NonPublic | BindingFlags.Instance;
        /// <summary>
        /// A fixed screen spot where player 1 is placed before rounds.
        /// </summary>
        protected static readonly Vector2 ControlTip = new Vector2(640, 260);

        protected LevelPlay(GameFixture fixture)
        {
            this.fixture = fixture;
        }

        /// <summary>Boots if needed; an empty stack, a new profile with all unlocked, one player, empty tables.</summary>
        protected void NewGame()
        {
            // challengeScores is still null before the game has booted, and running to TitleScreen
            // gets past that.
            if (Constants.challengeScores == null)
                fixture.RunUntilTop<TitleScreen>();
            // One frame after KillAllScreens lets the removal take effect before the new state is
            // set.
            Assets.screenManager.KillAllScreens();
            fixture.Frames(1);
            Constants.profileData = new ProfileData { name = "Tester", challengeUnlock = true, infiniteUnlock = true, adventureProgress = 1 };
            Constants.controllingIndex = 0;
            // The player list is emptied before ProfileChanged(0) runs.
            Constants.players = new List<Player>();
            Helpers.ProfileChanged(0);
            // Both tables are replaced last, so each test starts with empty tables.
            Constants.challengeScores = new ScoreArray();
            Constants.infiniteScores = new ScoreArray();
        }

        protected void FullGame(Action play)
        {
            // Trial mode is set back to true in finally, even when the body fails.
            Guide.IsTrialMode = false;
            try
            {
                NewGame();
                play();
            }
            finally
            {
                Guide.IsTrialMode = true;
            }
        }

        /// <summary>Main menu, right to the given panel, A.</summary>
        protected T OpenFromMainMenu<T>(int panel) where T : Screen
        {
            Assets.screenManager.AddScreen(new MainMenu());
            // Each Right moves one panel from panel 0, then Enter opens it.
            for (int i = 0; i < panel; i++)
                fixture.Press(Keys.Right);
            fixture.Press(Keys.Enter);
            return fixture.RunUntilTop<T>();
        }

        /// <summary>An infinite run from the given round, as InfiniteMenu starts one from 0.</summary>
        protected Level StartInfinite(int round)
        {
            NewGame();
            // Six rounds, one for each multiple from 2 to 7, as Range(2, 6) gives 2 through 7. The
            // start round is passed to Level separately.
            LevelInfo[] rounds = Enumerable.Range(2, 6).Select(n => new LevelInfo(new LevelFilter(LevelFilter.ModeType.MathMultiple, n))).ToArray();
            Assets.screenManager.AddScreen(new Level(rounds, Level.LevelType.infinite, round));
            return fixture.RunUntilTop<Level>();
        }

        /// <summary>The level's bubbles that a plane can still touch.</summary>
        internal static List<Bubble> Live(Level level)
        {
            // Reads Level's private bubble manager and drops bubbles that are popped or destroyed.
            BubbleManager manager = (BubbleManager)typeof(Level).GetField("bubbleManager", Private).GetValue(level);
            return manager.Bubbles.Where(b => b.bubblestate != Bubble.BubbleState.destroyed && b.bubblestate != Bubble.BubbleState.popped).ToList();
        }

        protected static int Goodies(Level level)
        {
            // Counts only good bubbles still in the normal state, the ones a plane can still
            // collect.
            return Live(level).Count(b => b.IsGoodie && b.bubblestate == Bubble.BubbleState.normal);
        }

        /// <summary>No bubble is near enough to the spot for a plane there to touch it.</summary>
        internal static bool Clear(Vector2 spot, IEnumerable<Bubble> others)
        {
            // 85 is the distance taken as touching. With no bubbles given, any spot is clear.
            return others.All(o => Vector2.Distance(o.Position, spot) > 85);
        }

        /// <summary>A spot clear of every bubble, for player 1 to wait at.</summary>
        internal static Vector2 Park(Level level)
        {
            List<Bubble> live = Live(level);
            // Tries an 18 by 10 grid, 60 apart from x 100 and 55 apart from y 160. For example, i
            // = 19 gives (160, 215). It falls back to Vector2.Zero if no point is clear.
            return Enumerable.Range(0, 180).Select(i => new Vector2(100 + i % 18 * 60, 160 + i / 18 * 55)).FirstOrDefault(p => Clear(p, live));
        }

        /// <summary>
        /// Spots tried for each bubble: its centre, then 30 to the right, left, below and above.
        /// </summary>
        internal static readonly Vector2[] Offsets = { Vector2.Zero, new Vector2(30, 0), new Vector2(-30, 0), new Vector2(0, 30), new Vector2(0, -30) };

        /// <summary>
        /// Flies player 1 into a good or bad bubble, at a spot where it touches none it must not
        /// (for a bad one: no other; for a good one: no bad one), parked while there is none, frame
        /// by frame until the level has handled the hit. Returns the frames that took.
        /// </summary>
        protected int Hit(Level level, bool goodie)
        {
            // Gives up after 1799 frames.
            for (int frame = 1; frame < 1800; frame++)
            {
                List<Bubble> live = Live(level);
                // Takes the first spot, over all matching bubbles and offsets, that is clear of
                // the bubbles it must not touch.
                var pick = live.Where(b => b.bubblestate == Bubble.BubbleState.normal && b.IsGoodie == goodie)
                    .SelectMany(b => Offsets.Select(o => (bubble: b, spot: b.Position + o)))
                    .FirstOrDefault(t => Clear(t.spot, live.Where(o => o != t.bubble && !(goodie && o.IsGoodie))));
                Constants.players[0].Position = pick.bubble != null ? pick.spot : Park(level);
                fixture.Frames(1);
                // The hit counts as handled once the chosen bubble leaves the normal state. The
                // frame count is returned to the caller.
                if (pick.bubble != null && pick.bubble.bubblestate != Bubble.BubbleState.normal)
                    return frame;
            }
            throw new Xunit.Sdk.XunitException("no bubble was hit");
        }
    }
}
