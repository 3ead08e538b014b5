/*
 * Boots the game through the fixture to the title screen and checks that all sprite sheets, fonts
 * and managers are loaded. Enter on the title screen must then lead to the popup with the
 * new-profile menu beneath it. Showing the logo screen again and pressing Enter and U must leave
 * exactly one title screen on the stack.
 */
using Microsoft.Xna.Framework.Graphics;
using Xunit;

namespace TalnoNo.Tests
{
    [Collection("game")]
    public class StartTests
    {
        readonly GameFixture fixture;

        public StartTests(GameFixture fixture)
        {
            this.fixture = fixture;
        }

        [Fact]
        public void BootChainReachesTitleScreenWithEverythingLoaded()
        {
            fixture.RunUntilTop<TitleScreen>();

            // Sixteen sprite sheets are expected, and every one of them must be loaded.
            Assert.Equal(16, Assets.sheet.Length);
            Assert.All(Assets.sheet, Assert.NotNull);
            Assert.All(new SpriteFont[] { Assets.serif, Assets.bitstream, Assets.din, Assets.dinBig, Assets.ventura }, Assert.NotNull);
            Assert.NotNull(Assets.audioManager);
            Assert.NotNull(Assets.particleManager);
            Assert.NotNull(Constants.challengeScores);

            fixture.Press(Microsoft.Xna.Framework.Input.Keys.Enter);
            fixture.RunUntilTop<Popup2>();
            Assert.Contains(fixture.Screens(), screen => screen is NewProfileMenu);

            new Steps(fixture).Show(new LogoScreen());
            fixture.Press(Microsoft.Xna.Framework.Input.Keys.Enter, Microsoft.Xna.Framework.Input.Keys.U);
            Assert.Single(fixture.Screens(), screen => screen is TitleScreen);
        }
    }
}
