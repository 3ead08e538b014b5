/*
 * Shows two logo sprites on a white fill, starts the title music once, and hands over to a new
 * TitleScreen when any player presses A or once the logo time has passed and Transition has
 * reached 1. The timer and the growth of the sprites advance in UpdateInput, and the isLoading
 * flag lets the hand-off happen only once.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

namespace TalnoNo
{
    class LogoScreen : Screen
    {
        const float LOGOTIME = 4.5f;
        float logoTimer;

        bool isLoading = false;
        bool hasStartedMusic = false;

        /// <summary>
        /// Both scales start at 0.8 and grow by 0.02 per unit of elapsed time, so they reach 0.89
        /// after 4.5 units.
        /// </summary>
        float teltavelSize = 0.8f;
        float gameSize = 0.8f;

        public LogoScreen()
        : base()
        {
            transitionOffTime = 0.4f;
        }




        public override void Initialize()
        {
            base.Initialize();
        }

        public override void Update(float elapsedTime)
        {
            base.Update(elapsedTime);
        }

        void GoToNextScreen()
        {
            // Set before leaving so neither another A press in the same frame nor the timer check
            // below can open a second title screen while this one fades out.
            isLoading = true;
            ExitScreen();
            this.ScreenManager.AddScreen(new TitleScreen());
        }







        public override void UpdateInput(float elapsedTime, InputManager inputManager)
        {
            for (int player = 0; player < Constants.MAXPLAYERS; player++)
            {
                if (inputManager.PressA(player) && !isLoading)
                {
                    GoToNextScreen();
                }
            }

            teltavelSize += 0.02f * elapsedTime;
            gameSize += 0.02f * elapsedTime;

            logoTimer += elapsedTime;

            if (Transition >= 1 && logoTimer >= LOGOTIME && !isLoading)
            {
                GoToNextScreen();
            }

            base.UpdateInput(elapsedTime, inputManager);

            // Requested after the first base input pass; the flag then stays set, so the music
            // starts only once for this screen.
            if (!hasStartedMusic)
            {
                hasStartedMusic = true;
                Assets.audioManager.PlayMusic(Music.DancingWithSanta);
            }
        }






        public override void Draw(float elapsedTime)
        {
            // While leaving, the fill fades with Transition like the sprites do; otherwise it
            // stays solid white.
            if (State == ScreenState.TransitionOff)
            {
                Helpers.DrawFill(Helpers.fadeColor(Color.White, Transition));
            } else
                Helpers.DrawFill(Color.White);

            Helpers.Draw(Sprites.menus.Teltavel, Helpers.GetScreenCenter(), Helpers.fadeColor(new Color(207, 77, 41), Transition), 0, teltavelSize, TextAlign.CenterBottom);
            Vector2 gscreen = Helpers.GetScreenCenter();
            // The second sprite's top-left corner sits 100 pixels right of center, while the first
            // sprite's bottom center rests on the center.
            gscreen.X += 100;
            Helpers.Draw(Sprites.menus.Games, gscreen, Helpers.fadeColor(Color.Black, Transition), 0, gameSize, TextAlign.leftTop);
        }
    }
}
