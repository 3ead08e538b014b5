using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace TalnoNo
{
    /// <summary>
    /// Holds the stack of screens: the last one added is on top and alone gets the input, while
    /// every screen is updated and drawn, bottom first, inside one SpriteBatch.
    /// </summary>
    public class ScreenManager
    {
        List<Screen> screens = new List<Screen>();

        public Game1 Game1;
        public SpriteBatch spritebatch;
        public InputManager inputmanager;

        public ScreenManager(Game1 game)
        {
            Game1 = game;
            spritebatch = new SpriteBatch(game.GraphicsDevice);
            inputmanager = new InputManager();
            // Gameplay screens pause themselves when the window goes to the background.
            game.Deactivated += delegate { foreach (Screen screen in screens.ToArray()) screen.LostFocus(); };
        }

        #region Screens

        /// <summary>
        /// Safe to call from a screen's update or a storage callback: the loops below walk a copy
        /// of the list.
        /// </summary>
        public void AddScreen(Screen screen)
        {
            screen.ScreenManager = this;
            screens.Add(screen);
            screen.Initialize();
        }

        /// <summary>
        /// A screen that is fading out no longer counts, so the one under it takes over at once.
        /// </summary>
        public bool IsTopScreen(Screen screen)
        {
            return GetTopScreen() == screen;
        }

        Screen GetTopScreen()
        {
            for (int i = screens.Count - 1; i >= 0; i--)
            {
                if (screens[i].State != ScreenState.TransitionOff && screens[i].State != ScreenState.Deactivated)
                    return screens[i];
            }
            return null;
        }

        public void KillAllScreens()
        {
            foreach (Screen screen in screens.ToArray())
                screen.KillScreen();
        }

        #endregion

        #region Update and Draw

        public void Update(float elapsedTime)
        {
            inputmanager.Update();

            Screen topScreen = GetTopScreen();
            if (topScreen != null)
                topScreen.UpdateInput(elapsedTime, inputmanager);

            foreach (Screen screen in screens.ToArray())
                screen.Update(elapsedTime);

            foreach (Screen screen in screens.ToArray())
            {
                if (screen.State == ScreenState.Deactivated)
                {
                    screens.Remove(screen);
                    screen.Exited();
                }
            }

            if (Assets.audioManager != null)
                Assets.audioManager.Update();
        }

        public void Draw(float elapsedTime)
        {
            // The fades lower alpha only, so colours are blended as non-premultiplied.
            spritebatch.Begin(SpriteSortMode.Deferred, BlendState.NonPremultiplied);
            foreach (Screen screen in screens.ToArray())
                screen.Draw(elapsedTime);
            spritebatch.End();
        }

        #endregion

        /// <summary>
        /// Sets the window title and the 1280x720 back buffer the screens are laid out for.
        /// </summary>
        public void ChangeAppWindow()
        {
            Game1.Window.Title = "TalnoNo";
            GraphicsDeviceManager graphics = (GraphicsDeviceManager)Game1.Services.GetService(typeof(IGraphicsDeviceManager));
            graphics.PreferredBackBufferWidth = 1280;
            graphics.PreferredBackBufferHeight = 720;
            graphics.ApplyChanges();

            foreach (Screen screen in screens.ToArray())
                screen.InitializeBackground();
        }
    }
}
