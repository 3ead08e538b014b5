/*
 * Checks how players join and leave a running level and whether the score display shows them.
 * ScoreRing draws every screen once to an offscreen 1280×720 target and counts pixels in a
 * player's colour round a portrait. TapPad2 reads VirtualPads' private pads array and presses a
 * button on the second pad through SDL's virtual-joystick call, for buttons that keys cannot
 * reach.
 */
using System;
using System.Reflection;
using System.Runtime.InteropServices;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Xunit;

namespace TalnoNo.Tests
{
    /// <summary>Adding and removing players in a level, and the score display for them.</summary>
    [Collection("game")]
    public class PlayerTests : LevelPlay
    {
        public PlayerTests(GameFixture fixture) : base(fixture)
        {
        }

        [Fact]
        public void SecondPadJoinsWithItsAChangesPortraitAndIsRemovedThroughThePause()
        {
            NewGame();
            // Panel 0 of the main menu opens a Level directly.
            OpenFromMainMenu<Level>(0);
            Constants.players[0].Position = ControlTip;
            fixture.Frames(10);
            fixture.Press(Keys.X);
            fixture.RunUntilTop<AddPlayerScreen>();

            // U joins pad 2, which becomes the second player with control index 1.
            fixture.Press(Keys.U);
            Assert.Equal(2, Constants.players.Count);
            Assert.Equal(1, Constants.players[1].controlIndex);
            Constants.players[1].portraitIndex = 8;
            int portrait = Constants.players[0].portraitIndex;
            // With the portrait at 8, button 10 moves it on to 0, and the first player's portrait
            // stays the same.
            TapPad2(10);
            Assert.Equal(0, Constants.players[1].portraitIndex);
            Assert.Equal(portrait, Constants.players[0].portraitIndex);
            fixture.Press(Keys.O);
            fixture.RunUntil(() => fixture.Screens().Count == 1);
            // Row 1 shows a ring in player 2's colour once the add-player screen is closed.
            Assert.InRange(ScoreRing(1, 1), 20, 500);

            fixture.Press(Keys.Space);
            fixture.RunUntilTop<PauseScreen>();
            fixture.Press(Keys.Enter);
            fixture.RunUntilTop<AddPlayerScreen>();
            // Enter on AddPlayerScreen removes the second player, and the next Enter returns to
            // the pause menu.
            fixture.Press(Keys.Enter);
            Assert.Single(Constants.players);
            fixture.Press(Keys.Enter);
            fixture.RunUntilTop<PauseScreen>();
            fixture.Press(Keys.Escape);
            fixture.RunUntil(() => fixture.Screens().Count == 1);
            // With one player left, row 1 has no ring.
            Assert.Equal(0, ScoreRing(1, 1));
        }

        [Fact]
        public void CompetitiveModesShowNoScoresForOnePlayer()
        {
            StartInfinite(0);
            fixture.Frames(30);
            // A single player in infinite gets no ring at all.
            Assert.Equal(0, ScoreRing(0, 0));
            Constants.players.Add(new Player(Helpers.GetPlayerColor(1), 1));
            // Once a second player is added directly, each row shows one of the two colours, in
            // either order.
            Assert.InRange(ScoreRing(0, 0) + ScoreRing(0, 1), 20, 500);
            Assert.InRange(ScoreRing(1, 0) + ScoreRing(1, 1), 20, 500);
        }

        /// <summary>
        /// SDL2's call that sets a button on a virtual joystick.
        /// </summary>
        [DllImport("libSDL2-2.0.so.0")]
        static extern int SDL_JoystickSetVirtualButton(IntPtr joystick, int button, byte value);

        /// <summary>Presses a button that the stand-in's key map leaves out on pad 2 (9, 10: bumpers).</summary>
        void TapPad2(int button)
        {
            // Index 1 of the private static pads array is the second pad.
            IntPtr pad = ((IntPtr[])typeof(VirtualPads).GetField("pads", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null))[1];
            SDL_JoystickSetVirtualButton(pad, button, 1);
            // Holds the button for 2 frames, releases it, then gives the game 5 frames to react.
            fixture.Frames(2);
            SDL_JoystickSetVirtualButton(pad, button, 0);
            fixture.Frames(5);
        }

        /// <summary>
        /// Draws the screens once and counts the pixels in a player's colour round the portrait of
        /// the given row of the score display; the planes are moved out of the way first.
        /// </summary>
        int ScoreRing(int row, int player)
        {
            // Moves every plane to (1000, 600), away from the portraits, so none covers the
            // counted area.
            foreach (Player plane in Constants.players)
                plane.Position = new Vector2(1000, 600);
            GraphicsDevice device = fixture.Game.GraphicsDevice;
            Color[] pixels = new Color[1280 * 720];
            using (RenderTarget2D target = new RenderTarget2D(device, 1280, 720))
            {
                device.SetRenderTarget(target);
                // Draws with 0 elapsed time into the target, then reads it back into the pixel
                // buffer.
                Assets.screenManager.Draw(0f);
                device.SetRenderTarget(null);
                target.GetData(pixels);
            }
            int count = 0;
            // Rows are 48 pixels high and 52 apart, starting at y 133, over x 76 to 123. For
            // example, row 1 spans y 185 to 232.
            for (int y = 133 + row * 52; y < 181 + row * 52; y++)
                for (int x = 76; x < 124; x++)
                    if (pixels[y * 1280 + x] == Helpers.GetPlayerColor(player))
                        count++;
            return count;
        }
    }
}
