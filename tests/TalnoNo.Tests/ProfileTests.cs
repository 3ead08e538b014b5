/*
 * Walks the profile flow from the title screen: the sign-in popup, the portrait choice on
 * NewProfileMenu, saving, reloading on the next start, and switching profile from the main menu.
 * Each test first signs out and deletes the saved profile so the flow starts as on a first start.
 * Two tests sign out again in finally, so later tests find nobody signed in.
 */
using System.IO;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Input;
using Xunit;

namespace TalnoNo.Tests
{
    /// <summary>The profile flow from the title screen, and switching profile from the main menu.</summary>
    [Collection("game")]
    public class ProfileTests
    {
        readonly GameFixture fixture;
        readonly Steps steps;

        public ProfileTests(GameFixture fixture)
        {
            this.fixture = fixture;
            steps = new Steps(fixture);
        }

        [Fact]
        public void FirstStartMakesTheLicenceAndSavesIt_NextStartLoadsItAndGoesToTheMainMenu()
        {
            try
            {
                steps.SignOut();
                steps.DeleteProfile();
                steps.Show(new TitleScreen());
                fixture.Press(Keys.Enter);
                // Enter on the title screen raises the sign-in popup.
                fixture.RunUntilTop<Popup2>();
                fixture.Press(Keys.Enter); // Yes: signs in, the storage device is chosen
                NewProfileMenu card = fixture.RunUntilTop<NewProfileMenu>();
                string tag = Gamer.SignedInGamers[PlayerIndex.One].Gamertag;
                // A signed-in player's gamertag becomes the profile name.
                Assert.Equal(tag, Constants.profileData.name);

                // Reads the card's private portrait index, which the key presses change modulo 9.
                int start = steps.Field<int>(card, "portraitIndex");
                fixture.Press(Keys.Left);
                fixture.Press(Keys.Q);
                Assert.Equal((start + 2) % 9, steps.Field<int>(card, "portraitIndex"));
                fixture.Press(Keys.Right);
                fixture.Press(Keys.E);
                fixture.Press(Keys.E);
                // Net change of 8 modulo 9. For example, a start of 3 goes to 5 after Left and Q,
                // then to 11 % 9 = 2 after Right, E and E.
                int chosen = (start + 8) % 9;
                Assert.Equal(chosen, steps.Field<int>(card, "portraitIndex"));

                fixture.Press(Keys.Enter); // the fanfare plays before the adventure starts
                // The Level is not there at once, only after the fanfare.
                Assert.DoesNotContain(fixture.Screens(), screen => screen is Level);
                fixture.RunUntil(() => fixture.Screens().Any(screen => screen is Level));
                Assert.Equal(chosen, Constants.players[0].portraitIndex);
                // The saved file holds the chosen portrait and the gamertag.
                Assert.Equal(chosen, steps.SavedProfile().portraitIndex);
                Assert.Equal(tag, steps.SavedProfile().name);

                steps.Show(new TitleScreen());
                fixture.Press(Keys.Enter);
                // With a profile saved, the next start goes straight to the main menu.
                fixture.RunUntilTop<MainMenu>();
                Assert.Equal(tag, Constants.profileData.name);
                Assert.Equal(chosen, Constants.profileData.portraitIndex);
            }
            finally
            {
                steps.SignOut();
            }
        }

        [Fact]
        public void NoOnTheSignInPopupGivesARandomNameAndSavesNothing()
        {
            steps.SignOut();
            steps.DeleteProfile();
            steps.UseSaveFolder(); // a device chosen earlier must not receive this profile either
            steps.Show(new TitleScreen());
            fixture.Press(Keys.Enter);
            fixture.RunUntilTop<Popup2>();
            // Left moves to No on the popup.
            fixture.Press(Keys.Left);
            fixture.Press(Keys.Enter);

            fixture.RunUntilTop<NewProfileMenu>();
            // No leaves nobody signed in, yet the profile still gets a name.
            Assert.Null(Gamer.SignedInGamers[PlayerIndex.One]);
            Assert.False(string.IsNullOrEmpty(Constants.profileData.name));
            fixture.Press(Keys.Enter);
            fixture.RunUntil(() => fixture.Screens().Any(screen => screen is Level));
            // No profile file is written.
            Assert.False(File.Exists(steps.ProfileFile));
        }

        [Fact]
        public void SwitchProfileReturnsToTheTitleScreenAndRunsTheProfileFlowAgain()
        {
            try
            {
                steps.SignOut();
                steps.DeleteProfile();
                Constants.profileData = new ProfileData { name = "Someone" };
                Constants.shouldCheckSignIn = true; // as NewProfileMenu leaves it
                steps.Show(new MainMenu());
                // Up selects the switch-profile entry, and Enter confirms it on the popup.
                fixture.Press(Keys.Up);
                fixture.Press(Keys.Enter);
                fixture.RunUntilTop<Popup2>();
                fixture.Press(Keys.Enter);

                fixture.RunUntilTop<TitleScreen>();
                fixture.Press(Keys.Enter);
                fixture.RunUntilTop<NewProfileMenu>();
                // Running the flow again signs in and takes the gamertag as the name.
                Assert.Equal(Gamer.SignedInGamers[PlayerIndex.One].Gamertag, Constants.profileData.name);
            }
            finally
            {
                steps.SignOut();
            }
        }
    }
}
