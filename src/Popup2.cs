/*
 * A modal two-choice dialog drawn over a darkened screen. Initialize adds a yes entry at index 0,
 * right of center, and a no entry at index 1, left of center. These are wired to OnSelectOK and
 * OnSelectCancel, which call the optional onOK or onCancel callback and then close. UpdateInput
 * lets any pad move between the two entries, activate one with A, or close with B unless allowExit
 * is false. Draw slides the window and its buttons in with Transition.
 */
using System;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework;

namespace TalnoNo
{
    public class Popup2 : MenuScreen
    {
        const int WINDOWWIDTH = 500;
        const int MARGINWIDTH = 28;
        
        /// <summary>
        /// When false, B does nothing, so the player must answer. Closing with B never calls
        /// onCancel.
        /// </summary>
        public bool allowExit = true;
        protected string title;
        protected string text;
        protected float titleSize = 1.3f;

        public EventHandler onOK;
        public EventHandler onCancel;

        public Popup2(string Title, string txt)
            : base()
        {
            title = Title;
            // Wrapped once here; later changes to text are drawn as they are.
            text = Helpers.StringWrap(txt, 467);
        }

        public override void Initialize()
        {
            MenuEntry yesEntry = new MenuEntry(Resource.MenuYes);
            yesEntry.Selected += OnSelectOK;
            yesEntry.alignment = TextAlign.CenterCenter;
            yesEntry.boundary = new Vector2(200, 50);
            yesEntry.position = new Vector2 (
                ScreenManager.Game1.GraphicsDevice.Viewport.Width / 2 +105,
                ScreenManager.Game1.GraphicsDevice.Viewport.Height / 2 +150
            );
            MenuEntries.Add(yesEntry);

            MenuEntry noEntry = new MenuEntry(Resource.MenuNo);
            noEntry.Selected += OnSelectCancel;
            noEntry.alignment = TextAlign.CenterCenter;
            noEntry.boundary = new Vector2(200, 50);
            noEntry.position = new Vector2(
                ScreenManager.Game1.GraphicsDevice.Viewport.Width / 2 -105,
                ScreenManager.Game1.GraphicsDevice.Viewport.Height / 2 +150
            );
            MenuEntries.Add(noEntry);

            // Entries are added before the base initialization, and subclasses rely on indexes 0
            // and 1 existing afterward.
            base.Initialize();
        }





        public virtual void OnSelectOK(object sender, EventArgs e)
        {
            // Callbacks receive a null sender and null args.
            if (onOK != null) onOK(null, null);
            ExitScreen();
        }

        public virtual void OnSelectCancel(object sender, EventArgs e)
        {
            if (onCancel != null) onCancel(null, null);
            ExitScreen();
        }





        public override void UpdateInput(float elapsedTime, InputManager inputManager)
        {

            //Play a rollover sound if we went over something new
            if (playRolloverSounds) UpdateRolloverSound();

            for (int i = 0; i < Constants.MAXPLAYERS; i++)
            {
                if (allowExit && inputManager.PressB(i))
                {
                    ExitScreen();
                }

                if (inputManager.PressSysRight(i))
                {
                    // Yes sits on the right, so right selects index 0 and left selects index 1.
                    if (selectedEntry == 1) selectedEntry = 0;
                }
                
                if (inputManager.PressSysLeft(i))
                {
                    if (selectedEntry == 0) selectedEntry = 1;
                }

                //OK
                if (inputManager.PressA(i) == true)
                {
                    OnSelectEntry(selectedEntry, i);
                    // Stops after the first pad that presses A, so one press activates the entry
                    // only once.
                    break;
                }

            }
        }





        public override void Draw(float elapsedTime)
        {
            Helpers.DrawDarkenScreen(Transition);
            Vector2 point = Helpers.GetScreenCenter();

            Vector2 offset = new Vector2(0, Helpers.PopLerp(-300, 50, 0, Transition));
            point += offset;
            Helpers.DrawDialogue(point, WINDOWWIDTH, 400, 60, title, Transition, titleSize);

            // Buttons get the same slide offset as the window.
            DrawButtons(offset);
            
            // For example, a center x of 640 gives 640 - 250 + 28 = 418.
            float textX = point.X - (WINDOWWIDTH / 2) + MARGINWIDTH;
            float textY = point.Y - 125;

            Helpers.DrawString(Assets.serif, text, new Vector2(textX, textY), Helpers.fadeColor(Constants.UI_DESCRIPTIONTEXT, Transition), 0, TextAlign.leftTop, Constants.TEXTBOXFONTSIZE);




            base.Draw(elapsedTime);
        }
    }
}
