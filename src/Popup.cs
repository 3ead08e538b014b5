/*
 * Shows a modal message box with a title, wrapped text and one OK entry. Draw dims the screen,
 * slides the dialogue window vertically with Transition, and places the button and text relative
 * to it. Selecting OK calls the overridable OnPressOK with the entry's activatorIndex. Pressing B
 * on any controller closes the screen straight away without going through OnPressOK.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;

namespace TalnoNo
{
    public class Popup : MenuScreen
    {
        protected string title;
        protected string text;
        protected float titleSize = 1.3f;

        const int WINDOWWIDTH = 500;
        const int MARGINWIDTH = 28;

        public Popup(string Title, string txt)
            : base()
        {
            // Text is wrapped once here at 467, a little less than the 500-wide window.
            title = Title; text = Helpers.StringWrap(txt, 467);
        }

        public override void Initialize()
        {
            MenuEntry okayEntry = new MenuEntry(Resource.MenuOK);
            okayEntry.Selected += OnSelectOK;
            okayEntry.alignment = TextAlign.CenterCenter;
            okayEntry.boundary = new Vector2(170, 50);
            // The OK entry sits 150 pixels below screen centre.
            okayEntry.position = new Vector2(ScreenManager.Game1.GraphicsDevice.Viewport.Width / 2, ScreenManager.Game1.GraphicsDevice.Viewport.Height / 2 + 150);
            MenuEntries.Add(okayEntry);

            base.Initialize();
        }

        protected void OnSelectOK(object sender, EventArgs e)
        {
            int activator = ((MenuEntry)sender).activatorIndex;
            OnPressOK(activator);
        }

        /// <summary>
        /// Subclasses override this to act on OK; the default only closes the popup.
        /// </summary>
        public virtual void OnPressOK(int activatorIndex)
        {
            ExitScreen();
        }

        public override void UpdateInput(float elapsedTime, InputManager inputManager)
        {
            // B exits directly, so an override of OnPressOK does not run when B is pressed.
            for (int i = 0; i < Constants.MAXPLAYERS; i++)
            {
                if (inputManager.PressB(i))
                {
                    ExitScreen();
                }
            }

            base.UpdateMouseSelection(elapsedTime);

            base.UpdateInput(elapsedTime, inputManager);
        }

        public override void Draw(float elapsedTime)
        {
            //dim the background
            Helpers.DrawDarkenScreen(Transition);

            //create the window
            Vector2 position = Helpers.GetScreenCenter();
            Vector2 offset;

            offset.X = 0;
            // The same offset is passed to DrawButtons, so the OK entry moves with the window.
            offset.Y = Helpers.PopLerp(-300, 50, 0, Transition);
            position += offset;

            Helpers.DrawDialogue(position, WINDOWWIDTH, 400, 60, title, Transition, titleSize);

            DrawButtons(offset);

            Vector2 finalTextPosition = position;
            // The text block starts 222 left of and 125 above the window centre.
            finalTextPosition.X -= 222;
            finalTextPosition.Y -= 125;

            Helpers.DrawString(Assets.serif, text, finalTextPosition, Helpers.fadeColor(Constants.UI_DESCRIPTIONTEXT, Transition), 0f, TextAlign.leftTop, Constants.TEXTBOXFONTSIZE);

            base.Draw(elapsedTime);
        }
    }
}
