using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace TalnoNo
{
    /// <summary>
    /// First screen of the game: loads the sheets, fonts, sound and particles that every other
    /// screen draws with, then hands on to the high score storage screen.
    /// </summary>
    class LoadScreen : Screen
    {
        public override void Initialize()
        {
            Helpers.random = new Random();

            Assets.LoadTextures();

            LoadFonts();

            Assets.audioManager = new AudioManager();
            Assets.particleManager = new ParticleManager();

            base.Initialize();
        }

        void LoadFonts()
        {
            Microsoft.Xna.Framework.Content.ContentManager content = ScreenManager.Game1.Content;
            Assets.serif = content.Load<SpriteFont>(@"fonts\serif");
            Assets.bitstream = content.Load<SpriteFont>(@"fonts\bitstream");
            Assets.din = content.Load<SpriteFont>(@"fonts\din");
            Assets.dinBig = content.Load<SpriteFont>(@"fonts\dinBig");
            Assets.ventura = content.Load<SpriteFont>(@"fonts\ventura");
        }

        public override void Update(float elapsedTime)
        {
            if (State != ScreenState.TransitionOff)
            {
                ExitScreen();
                ScreenManager.AddScreen(new ScoreInitScreen());
            }
            base.Update(elapsedTime);
        }

        public override void Draw(float elapsedTime)
        {
            Helpers.DrawFill(Color.White);
        }
    }
}
