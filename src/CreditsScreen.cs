using Microsoft.Xna.Framework;

namespace TalnoNo
{
    /// <summary>
    /// Shows the credits in a dialogue over whatever screen opened it, then exits by itself after
    /// CREDITSTIME seconds, or at once on A, B or Start.
    /// </summary>
    class CreditsScreen : Screen
    {
        const float CREDITSTIME = 10f;
        const int WINDOWWIDTH = 500;
        float creditsTimer;

        public override void Update(float elapsedTime)
        {
            creditsTimer += elapsedTime;
            if (creditsTimer >= CREDITSTIME && State != ScreenState.TransitionOff)
                ExitScreen();

            base.Update(elapsedTime);
        }

        public override void UpdateInput(float elapsedTime, InputManager inputManager)
        {
            for (int i = 0; i < Constants.MAXPLAYERS; i++)
            {
                if (inputManager.PressA(i) || inputManager.PressB(i) || inputManager.PressStart(i))
                {
                    ExitScreen();
                    return;
                }
            }
        }

        public override void Draw(float elapsedTime)
        {
            Helpers.DrawDarkenScreen(Transition);
            Vector2 point = Helpers.GetScreenCenter() + new Vector2(0, Helpers.PopLerp(-300, 50, 0, Transition));
            Helpers.DrawDialogue(point, WINDOWWIDTH, 400, 60, Resource.MenuCredits, Transition);

            // Wrapped to fit inside the window, as in Popup; the first line is the game's name, as
            // in the window title.
            string credits = Helpers.StringWrap("TalnoNo\n\n" + Resource.MenuTeltavelGamesSite + "\n\n" + Resource.Version, 467);
            Helpers.DrawString(Assets.serif, credits, point + new Vector2(0, -60), Helpers.fadeColor(Constants.UI_DESCRIPTIONTEXT, Transition), 0, TextAlign.CenterTop, Constants.TEXTBOXFONTSIZE);
        }
    }
}
