using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Input;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace TalnoNo.Tests
{
    /// <summary>
    /// One real Game1 for the whole run (the game keeps its state in statics), saving into a
    /// fresh temporary folder. A frame does what MonoGame's run loop does (SDL events, Update,
    /// Draw) with a fixed 1/60 s step and no waiting; input comes from the gamepad stand-in.
    /// Drawing the placeholder art in software is nearly all of a frame's time, so only the first
    /// frame of each new top screen and one frame in DRAWEVERY are drawn.
    /// </summary>
    public sealed class GameFixture : IDisposable
    {
        public const float FRAME = 1f / 60f;
        const int DRAWEVERY = 60;
        public readonly Game1 Game;
        public readonly string SaveDir;
        readonly object platform;
        readonly MethodInfo pollEvents, doUpdate, doDraw;
        TimeSpan total;
        int frameCount;
        Screen lastDrawnTop;

        public GameFixture()
        {
            SaveDir = Path.Combine(Path.GetTempPath(), "talnono-tests-" + Guid.NewGuid().ToString("N"));
            Environment.SetEnvironmentVariable("TALNONO_SAVE_DIR", SaveDir);
            Game = new Game1();
            Game.RunOneFrame();
            VirtualPads.Attach(2);

            BindingFlags any = BindingFlags.NonPublic | BindingFlags.Instance;
            platform = typeof(Game).GetField("Platform", any).GetValue(Game);
            pollEvents = platform.GetType().GetMethod("SdlRunLoop", any);
            doUpdate = typeof(Game).GetMethod("DoUpdate", any);
            doDraw = typeof(Game).GetMethod("DoDraw", any);
            Frames(2);
        }

        public void Frames(int count)
        {
            for (int i = 0; i < count; i++)
            {
                pollEvents.Invoke(platform, null);
                total += TimeSpan.FromSeconds(FRAME);
                GameTime time = new GameTime(total, TimeSpan.FromSeconds(FRAME));
                doUpdate.Invoke(Game, new object[] { time });
                if (++frameCount % DRAWEVERY == 0 || Top() != lastDrawnTop)
                {
                    lastDrawnTop = Top();
                    doDraw.Invoke(Game, new object[] { time });
                }
            }
        }

        public void Seconds(float seconds)
        {
            Frames((int)(seconds / FRAME));
        }

        /// <summary>Holds these keys of the stand-in's key map for a few frames.</summary>
        public void Hold(int frames, params Keys[] keys)
        {
            VirtualPads.Feed(new KeyboardState(keys));
            Frames(frames);
            VirtualPads.Feed(new KeyboardState());
        }

        /// <summary>Presses and releases keys of the stand-in's key map, then lets 5 frames pass.</summary>
        public void Press(params Keys[] keys)
        {
            Hold(2, keys);
            Frames(5);
        }

        /// <summary>Runs frames until the condition holds and returns how many that took, or fails after maxFrames.</summary>
        public int RunUntil(Func<bool> condition, int maxFrames = 900)
        {
            int frames = 0;
            for (; !condition(); frames++)
            {
                if (frames == maxFrames)
                    throw new Xunit.Sdk.XunitException("not reached after " + maxFrames + " frames; top screen is " + Top()?.GetType().Name);
                Frames(1);
            }
            return frames;
        }

        public T RunUntilTop<T>(int maxFrames = 600) where T : Screen
        {
            RunUntil(() => Top() is T, maxFrames);
            return (T)Top();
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
