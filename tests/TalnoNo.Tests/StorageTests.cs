/*
 * Exercises StorageManager and the score helpers against files in the fixture's save directory,
 * choosing devices through the Guide selector. Profile tests delete or corrupt profile.xml before
 * loading, so the first load must report isNew. Score tests replace the in-memory tables before
 * adding to them. The no-device test points TALNONO_SAVE_DIR somewhere else and then, in finally,
 * restores the variable and both devices, so later tests in the collection still save.
 */
using System;
using System.IO;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Storage;
using Xunit;

namespace TalnoNo.Tests
{
    [Collection("game")]
    public class StorageTests
    {
        readonly GameFixture fixture;

        public StorageTests(GameFixture fixture)
        {
            this.fixture = fixture;
        }

        static StorageDevice ChooseDevice()
        {
            // Begin is followed at once by End with no callback or state, so the device is chosen
            // synchronously.
            return Guide.EndShowStorageDeviceSelector(Guide.BeginShowStorageDeviceSelector(PlayerIndex.One, null, null));
        }

        [Fact]
        public void ProfileSavedThenLoadedIsTheSame()
        {
            StorageManager.SetUserDevice(ChooseDevice());
            File.Delete(Path.Combine(fixture.SaveDir, "profile.xml"));
            bool isNew;
            // With no file present, the new profile is expected to take its name from
            // Constants.profileData.
            Constants.profileData = new ProfileData { name = "Gamer One" };
            ProfileData fresh = StorageManager.LoadProfile(out isNew);
            Assert.True(isNew);
            Assert.Equal("Gamer One", fresh.name);

            ProfileData saved = new ProfileData { name = "Zorba", adventureProgress = 7, soundVolume = 40, musicVolume = 60, portraitIndex = 3, rumble = false, challengeUnlock = true };
            StorageManager.SaveProfile(saved);
            ProfileData loaded = StorageManager.LoadProfile(out isNew);

            Assert.False(isNew);
            // infiniteUnlock is never set, so its default of false must survive the round trip.
            Assert.Equal(new object[] { "Zorba", 7, 40, 60, 3, false, true, false },
                new object[] { loaded.name, loaded.adventureProgress, loaded.soundVolume, loaded.musicVolume, loaded.portraitIndex, loaded.rumble, loaded.challengeUnlock, loaded.infiniteUnlock });
        }

        [Fact]
        public void UnreadableProfileCountsAsNone()
        {
            StorageManager.SetUserDevice(ChooseDevice());
            Directory.CreateDirectory(fixture.SaveDir);
            // Text that is not a profile must give a non-null profile flagged as new instead of an
            // error.
            File.WriteAllText(Path.Combine(fixture.SaveDir, "profile.xml"), "not a profile");
            bool isNew;
            Assert.NotNull(StorageManager.LoadProfile(out isNew));
            Assert.True(isNew);
        }

        [Fact]
        public void ScoresLandInTheirTableInRankOrderAndSurviveReload()
        {
            StorageManager.SetHighScoreDevice(ChooseDevice());
            Constants.challengeScores = new ScoreArray();
            Constants.infiniteScores = new ScoreArray();

            // Challenge ranks the shortest time first, infinite the highest score.
            Helpers.AddChallengeScore("slow", 90, 1);
            // The return value is the rank the score took. At 60, "fast" beats 90 and goes to rank
            // 0.
            Assert.Equal(0, Helpers.AddChallengeScore("fast", 60, 2));
            Helpers.AddInfiniteScore("low", 100, 1);
            Assert.Equal(0, Helpers.AddInfiniteScore("high", 500, 1));
            // A zero infinite score gets no rank and returns -1, so the third slot stays empty.
            Assert.Equal(-1, Helpers.AddInfiniteScore("none", 0, 1));

            // The tables are read back from storage, not from Constants, so this shows the adds
            // were saved.
            ScoreArray challenge = StorageManager.LoadChallengeScores();
            ScoreArray infinite = StorageManager.LoadInfiniteScores();
            Assert.Equal(new[] { "fast", "slow", "" }, new[] { challenge.scores[0].name, challenge.scores[1].name, challenge.scores[2].name });
            Assert.Equal(2, challenge.scores[0].playerCount);
            Assert.Equal(new[] { "high", "low", "" }, new[] { infinite.scores[0].name, infinite.scores[1].name, infinite.scores[2].name });
            // Unused slots have empty names, and the table always holds MAXHIGHSCORES entries.
            Assert.Equal(Constants.MAXHIGHSCORES, infinite.scores.Length);
        }

        [Fact]
        public void WithoutDeviceNothingIsWrittenAndTablesStartEmpty()
        {
            // The variable is saved first so finally can restore it.
            string before = Environment.GetEnvironmentVariable("TALNONO_SAVE_DIR");
            string empty = Path.Combine(fixture.SaveDir, "no-device");
            try
            {
                Environment.SetEnvironmentVariable("TALNONO_SAVE_DIR", empty);
                StorageManager.SetUserDevice(null);
                StorageManager.SetHighScoreDevice(null);
                StorageManager.SaveProfile(new ProfileData { name = "Nobody" });
                Constants.challengeScores = new ScoreArray();
                Helpers.AddChallengeScore("Nobody", 30, 1);

                // Without devices, no directory is created, the loaded scores start at 0 and the
                // profile reads as new.
                Assert.False(Directory.Exists(empty));
                Assert.Equal(0, StorageManager.LoadChallengeScores().scores[0].score);
                bool isNew;
                StorageManager.LoadProfile(out isNew);
                Assert.True(isNew);
            }
            finally
            {
                Environment.SetEnvironmentVariable("TALNONO_SAVE_DIR", before);
                StorageManager.SetUserDevice(ChooseDevice());
                StorageManager.SetHighScoreDevice(ChooseDevice());
            }
        }

        [Fact]
        public void GameIsTheTrialUnlessTheTestTurnsItOff()
        {
            // The fixture runs in trial mode, and IsDemo follows Guide.IsTrialMode. Finally puts
            // trial mode back for the later tests.
            Assert.True(Helpers.IsDemo);
            try
            {
                Guide.IsTrialMode = false;
                Assert.False(Helpers.IsDemo);
            }
            finally
            {
                Guide.IsTrialMode = true;
            }
        }
    }
}
