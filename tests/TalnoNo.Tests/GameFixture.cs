using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using Microsoft.Xna.Framework.GamerServices;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace TalnoNo.Tests
{
    /// <summary>
    /// One real Game1 for the whole run (the game keeps its state in statics), saving into a
    /// fresh temporary folder. Frames are driven through the game's own ScreenManager.
    /// </summary>
    public sealed class GameFixture : IDisposable
    {
        public const float FRAME = 1f / 60f;
        public readonly Game1 Game;
        public readonly string SaveDir;

        public GameFixture()
        {
            SaveDir = Path.Combine(Path.GetTempPath(), "talnono-tests-" + Guid.NewGuid().ToString("N"));
            Environment.SetEnvironmentVariable("TALNONO_SAVE_DIR", SaveDir);
            Game = new Game1();
            Game.RunOneFrame();
        }

        public void Frames(int count)
        {
            for (int i = 0; i < count; i++)
            {
                Game.RunOneFrame();
            }
        }

        /// <summary>Runs frames until the top screen is a T, or fails after maxFrames.</summary>
        public T RunUntilTop<T>(int maxFrames = 600) where T : Screen
        {
            for (int i = 0; i < maxFrames; i++)
            {
                if (Top() is T top)
                    return top;
                Game.RunOneFrame();
            }
            throw new Xunit.Sdk.XunitException("top screen is " + Top()?.GetType().Name + ", not " + typeof(T).Name);
        }

        public List<Screen> Screens()
        {
            return (List<Screen>)typeof(ScreenManager).GetField("screens", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(Assets.screenManager);
        }

        public Screen Top()
        {
            foreach (Screen screen in Screens())
                if (Assets.screenManager.IsTopScreen(screen))
                    return screen;
            return null;
        }

        public void Dispose()
        {
            Guide.IsTrialMode = true;
            Game.Dispose();
            if (Directory.Exists(SaveDir))
                Directory.Delete(SaveDir, true);
        }
    }

    [CollectionDefinition("game")]
    public class GameCollection : ICollectionFixture<GameFixture>
    {
    }
}
