/*
 * Checks the game rules by building real levels, bubbles, planes and managers inside the shared
 * game fixture, and drives them through the Driver helper, which reads private fields by name and
 * feeds frames and touches. Most tests start from a new profile. Level tests then put a two-round
 * Level on the screen manager and wait until it is playable before checking its clock, its state
 * or the plane. The class sits in the "game" xUnit collection, so its tests run one after another
 * with the other collection classes and share the fixture's single game.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using Microsoft.Xna.Framework;
using Xunit;

namespace TalnoNo.Tests
{
    /// <summary>The rules the modes rest on: which bubble is good, the clocks, winning and losing.</summary>
    [Collection("game")]
    public class RulesTests
    {
        /// <summary>
        /// Steps whole frames of the running game and waits for a given screen to reach the top.
        /// </summary>
        readonly GameFixture fixture;
        readonly Driver driver;

        public RulesTests(GameFixture fixture)
        {
            this.fixture = fixture;
            // xUnit makes a new class instance for each test, so each test gets its own Driver
            // over the shared fixture.
            driver = new Driver(fixture);
        }

        /// <summary>
        /// Looks the bubble's text up in the word bank and applies the given word test to the
        /// match, so a text that is not in the bank gives false.
        /// </summary>
        static bool IsWord(Bubble bubble, Func<Word, bool> type)
        {
            return Array.Exists(Wordbank.words, word => word.Text == bubble.Text && type(word));
        }

        /// <summary>
        /// Both rounds use the same multiples-of-3 filter capped at the given bubble count, so a
        /// test can win the first round and go on playing the second.
        /// </summary>
        Level Play(Level.LevelType type, int bubbles = 6)
        {
            driver.NewProfile();
            LevelFilter filter = new LevelFilter(LevelFilter.ModeType.MathMultiple, 3);
            filter.MaxBubbles = bubbles;
            Level level = new Level(new[] { new LevelInfo(filter), new LevelInfo(filter) }, type, 0);
            Assets.screenManager.AddScreen(level);
            driver.WaitForPlay(level);
            return level;
        }

        /// <summary>
        /// Reads the level's private levelTimer field, which counts up in challenge mode and down
        /// in infinite mode.
        /// </summary>
        static float Clock(Level level)
        {
            return Driver.Get<float>(level, "levelTimer");
        }

        [Fact]
        public void EverySignHasGoodBubblesThatFitItAndBadOnesThatDoNot()
        {
            driver.NewProfile();
            // Each sign pairs a filter with the text its sign must show and a predicate that
            // decides on its own whether a bubble should be good. The Europe predicate casts to
            // CountryBubble, so countries mode must spawn country bubbles.
            var signs = new (LevelFilter filter, string text, Func<Bubble, bool> fits)[] {
                (new LevelFilter(LevelFilter.ModeType.MathMultiple, 7), Resource.ModeMultiplesOf + " 7", b => int.Parse(b.Text) % 7 == 0),
                (new LevelFilter(LevelFilter.ModeType.GrammarNouns), Resource.ModeNouns, b => IsWord(b, Helpers.IsNoun)),
                (new LevelFilter(LevelFilter.ModeType.GrammarVerbs), Resource.ModeVerbs, b => IsWord(b, Helpers.IsVerb)),
                (new LevelFilter(LevelFilter.ModeType.GrammarAdjectives), Resource.ModeAdjectives, b => IsWord(b, Helpers.IsAdjective)),
                (new LevelFilter(LevelFilter.ModeType.Countries, Landmass.Europe), Resource.ModeCountries + " " + Resource.ContinentEurope,
                    b => ((CountryBubble)b).countryData.Continent == Landmass.Europe) };
            foreach (var sign in signs)
            {
                LevelInfo info = new LevelInfo(sign.filter);
                SignManager signManager = new SignManager();
                signManager.SetInfo(info);
                Assert.Equal(sign.text, Driver.Get<string>(signManager, "text"));

                BubbleManager bubbles = new BubbleManager();
                bubbles.Initialize(info, Constants.players);
                // With Constants.players, every mode is expected to spawn exactly 14 bubbles.
                Assert.Equal(14, bubbles.Bubbles.Count);
                // The IsGoodie flag must match the predicate both ways: no fitting bubble is bad
                // and no bad bubble fits.
                Assert.All(bubbles.Bubbles, b => Assert.True(sign.fits(b) == b.IsGoodie, sign.text + ": " + b.Text));
                Assert.Contains(bubbles.Bubbles, b => b.IsGoodie);
                Assert.Contains(bubbles.Bubbles, b => !b.IsGoodie);
            }

            // No word that fits a grammar sign is in its pool of bad bubbles.
            foreach (var sign in signs[1..4])
            {
                // signs[1..4] takes indices 1 to 3, the three grammar signs. The private
                // PopulateBaddieWords is called through reflection, so the whole source pool is
                // checked and not only the words that made it into one level.
                List<string> baddies = new List<string>();
                typeof(BubbleManager).GetMethod("PopulateBaddieWords", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(new BubbleManager(), new object[] { baddies, sign.filter });
                // The Bubble exists only to carry the text into the predicate.
                Assert.All(baddies, text => Assert.False(sign.fits(new Bubble(text, false, 1f)), sign.text + ": " + text));
            }
        }

        [Fact]
        public void ABadBubbleKillsThePlaneOnlyAfterItsGracePeriod()
        {
            driver.NewProfile();
            Player plane = Driver.Plane;
            plane.Initialize();
            plane.ResetGracePeriod();
            // Right after ResetGracePeriod, a bad bubble is destroyed and the plane stays normal.
            // Hit returns false in both cases.
            Bubble first = new Bubble("13", false, 1f);
            Assert.False(first.Hit(plane));
            Assert.Equal(Bubble.BubbleState.destroyed, first.bubblestate);
            Assert.Equal(Player.PlayerState.normal, plane.playerState);

            // The test expects one second of updates with no bubbles to use up the grace period,
            // so the second bad bubble is marked evil and kills the plane.
            plane.Update(1f, new List<Bubble>());
            Bubble second = new Bubble("13", false, 1f);
            Assert.False(second.Hit(plane));
            Assert.Equal(Bubble.BubbleState.markedEvil, second.bubblestate);
            Assert.Equal(Player.PlayerState.dead, plane.playerState);
        }

        [Fact]
        public void ChallengeClockCountsUpAndABadBubbleAddsThirtySeconds()
        {
            Level level = Play(Level.LevelType.challenge);
            float start = Clock(level);
            // Sixty frames are expected to add exactly one second to the clock, to two decimals.
            fixture.Frames(60);
            Assert.Equal(start + 1f, Clock(level), 2);
            float before = Clock(level);
            driver.Touch(level, Driver.Find(level, false));
            // A touch is expected to run 12 frames, a fifth of a second at the rate checked above,
            // and these count up together with the challenge penalty.
            Assert.Equal(before + 12 * GameFixture.FRAME + Constants.CHALLENGE_PENALTY, Clock(level), 2);
        }

        [Fact]
        public void InfiniteClockGivesTwoSecondsAGoodieAndALevelIsWonByItsLastGoodie()
        {
            Level level = Play(Level.LevelType.infinite);
            // The infinite clock counts down and is expected at 10.9, to one decimal, when play
            // begins.
            Assert.Equal(10.9f, Clock(level), 1);
            float before = Clock(level);
            driver.Touch(level, Driver.Find(level, true));
            // The 12 frames of the touch count down while the goodie adds 2 seconds.
            Assert.Equal(before - 12 * GameFixture.FRAME + 2f, Clock(level), 2);

            // Goodies are taken until one normal goodie is left, and the level must still be
            // running at that point.
            while (Driver.Bubbles(level).FindAll(b => b.IsGoodie && b.bubblestate == Bubble.BubbleState.normal).Count > 1)
                driver.Touch(level, Driver.Find(level, true));
            Assert.Equal(Level.LevelState.normal, Driver.State(level));
            driver.Touch(level, Driver.Find(level, true));
            Assert.Equal(Level.LevelState.victory, Driver.State(level));
            // Victory comes from the last goodie even while bad bubbles remain on screen.
            Assert.NotNull(Driver.Find(level, false));

            // The second round is expected to start one second lower, at 9.9.
            driver.WaitForPlay(level);
            Assert.Equal(9.9f, Clock(level), 1);
            driver.CollectAll(level);
            Assert.Equal(Level.LevelState.victory, Driver.State(level));
        }

        [Fact]
        public void InfiniteRunIsLostWhenTheClockRunsOut()
        {
            // With no bubbles there is nothing to touch. From 10.9, ten seconds leave 0.9 and the
            // level still runs, then one more second runs the clock out and ends the game.
            Level level = Play(Level.LevelType.infinite, bubbles: 0);
            fixture.Frames(600);
            Assert.Equal(Level.LevelState.normal, Driver.State(level));
            fixture.Frames(60);
            Assert.Equal(Player.PlayerState.gameOver, Driver.Plane.playerState);
            // After the loss, the infinite report screen must reach the top within 180 frames.
            fixture.RunUntilTop<InfiniteReport>(180);
        }

        [Fact]
        public void InfiniteRunIsLostByOneBadBubble()
        {
            Level level = Play(Level.LevelType.infinite);
            // In infinite mode one bad bubble ends the run, where challenge mode only adds the
            // penalty.
            driver.Touch(level, Driver.Find(level, false));
            Assert.Equal(Player.PlayerState.gameOver, Driver.Plane.playerState);
            fixture.RunUntilTop<InfiniteReport>(180);
        }

        [Fact]
        public void TheOctopusAppearsAwayFromThePlanes()
        {
            driver.NewProfile();
            // The plane sits at the screen centre, and the test expects GetQuickDistance with
            // radius 384 to be false in each of the 50 random placements.
            Driver.Plane.Position = Helpers.GetScreenCenter();
            for (int i = 0; i < 50; i++)
            {
                Boss octopus = new Boss();
                octopus.FindValidPosition();
                Assert.False(Helpers.GetQuickDistance(Driver.Get<Vector2>(octopus, "position"), 384, Driver.Plane.Position));
            }
        }

        [Fact]
        public void AReusedSprayFiresOnItsFirstUpdateAsANewOneDoes()
        {
            ParticleSpray spray = new ParticleSpray();
            int fired = 0;
            // The spray runs until it goes inactive and is then initialised again with a handler
            // that sets -1. One update must call that new handler, just as a new spray's first
            // update does.
            spray.Initialize(Vector2.Zero, 1f, 0.3f, (sender, e) => fired++);
            while (spray.IsActive)
                spray.Update(GameFixture.FRAME);
            spray.Initialize(Vector2.Zero, 1f, 0.3f, (sender, e) => fired = -1);
            spray.Update(GameFixture.FRAME);
            Assert.Equal(-1, fired);
        }
    }
}
