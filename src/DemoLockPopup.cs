/*
 * Turns the yes/no popup into a buy prompt. Initialize runs Popup2's setup first, which creates
 * entry 0 (OK) and entry 1 (cancel), and only then relabels and moves them. OK closes the screen
 * and starts the purchase for the pad that chose it. Cancel closes it with a sound. Neither calls
 * the onOK or onCancel callbacks.
 */
using System;
using Microsoft.Xna.Framework;

namespace TalnoNo
{
    public class DemoLockPopup : Popup2
    {
        public DemoLockPopup(string Title, string txt) : base(Title, txt) { }

        public override void Initialize()
        {
            base.Initialize();

            title = Resource.MenuDemoLockTitle;
            // The text passed to the constructor, already wrapped by Popup2, is inserted into the
            // lock message.
            text = string.Format(Resource.MenuDemoLock, text);

            MenuEntries[0].Text = Resource.MenuBuy;
            MenuEntries[0].alignment = TextAlign.RightCenter;
            MenuEntries[0].boundary = new Vector2(270, 50); //To make it bigger for the text that is longer
            MenuEntries[0].position = new Vector2(
                ScreenManager.Game1.GraphicsDevice.Viewport.Width / 2 + 225,
                ScreenManager.Game1.GraphicsDevice.Viewport.Height / 2 + 150
            );

            MenuEntries[1].Text = Resource.MenuNoThanks;
            MenuEntries[1].alignment = TextAlign.leftCenter;
            MenuEntries[1].boundary = new Vector2(170, 50); //To make it bigger for the text that is longer
            MenuEntries[1].position = new Vector2(
                ScreenManager.Game1.GraphicsDevice.Viewport.Width / 2 - 225,
                ScreenManager.Game1.GraphicsDevice.Viewport.Height / 2 + 150
            );
        }

        public override void OnSelectOK(object sender, EventArgs e)
        {
            // The pad index is read from the entry that fired, before the screen exits.
            int playerIndex = ((MenuEntry)sender).activatorIndex;
            ExitScreen();

            Helpers.BuyGame(playerIndex);
        }

        public override void OnSelectCancel(object sender, EventArgs e)
        {
            ExitScreen();
            Helpers.PlaySound(Assets.sound.aww);
        }


    }
}
