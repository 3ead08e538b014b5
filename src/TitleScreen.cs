/*
 * Runs the title screen: a sky fill, a pool of 64 plane silhouettes started at random intervals,
 * and clouds spawned into the shared particle manager. Over these it draws a bobbing plane with a
 * cat pilot in a randomly picked player colour, the title box, a trial badge when Helpers.IsDemo
 * is set, and a press prompt that pops in after one second. Clouds are seeded in Initialize,
 * updated and drawn here, and the particle manager is reset on Exited. Pressing A or Start on any
 * controller stores that controller's index as the controlling one and replaces this screen with
 * NewProfileMenu.
 */
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;

namespace TalnoNo
{
    class TitleScreen : Screen
    {
        /// <summary>
        /// Picked once in the constructor, so the plane keeps one player colour for the screen's
        /// whole life.
        /// </summary>
        int randomPlayer;
        /// <summary>
        /// Fixed pool filled in the constructor and reused: silhouettes are switched on and off
        /// rather than created per flight.
        /// </summary>
        PlaneSilhouette[] silhouettes;
        float silhouetteTimer;
        float cloudTimer;
        /// <summary>
        /// Drives the press prompt's slide and fade; while the screen transitions off it simply
        /// follows Transition.
        /// </summary>
        float clickTransition;
        float clickTimer;

        public TitleScreen()
        {
            transitionOnTime = 0.4f;

            randomPlayer = Helpers.RandInt(4);

            silhouettes = new PlaneSilhouette[64];
            for (int i = 0; i < silhouettes.Length; i++)
            {
                silhouettes[i] = new PlaneSilhouette();
            }
        }

        public override void Update(float elapsedTime)
        {
            if (State == ScreenState.TransitionOff)
            {
                clickTransition = Transition;
            }
            else
            {
                clickTimer += elapsedTime;
                // The prompt is held back for the first second, after which clickTransition
                // advances through GetDelta with 0.3.
                if (clickTimer >= 1f)
                {
                    clickTransition = Helpers.GetDelta(elapsedTime, 0.3f, clickTransition);
                }
            }

            for (int i = 0; i < silhouettes.Length; i++)
            {
                silhouettes[i].Update(elapsedTime);
            }

            silhouetteTimer -= elapsedTime;
            if (silhouetteTimer <= 0)
            {
                // The next launch comes 0.01–0.5 seconds later; if all 64 silhouettes are flying,
                // this launch is skipped, not queued.
                silhouetteTimer = Helpers.RandFloat(0.01f, 0.5f);

                int silIndex = GetFreeSilhouetteIndex();
                if (silIndex >= 0)
                {
                    silhouettes[silIndex].Activate();
                }
            }

            GenerateCloud(elapsedTime);

            Assets.particleManager.Update(elapsedTime);

            //update base screen at last to calculate current transition time
            base.Update(elapsedTime);
        }

        /// <summary>
        /// returns -1 is no free silhouette found
        /// </summary>
        private int GetFreeSilhouetteIndex()
        {
            for (int i = 0; i < silhouettes.Length; i++)
            {
                if (!silhouettes[i].IsActive)
                {
                    return i;
                }
            }

            return -1;

        }

        public override void Initialize()
        {
            // 32 clouds are scattered over the whole viewport, so clouds are present from the
            // first frame and not only those GenerateCloud adds at the edges.
            for (int i = 0; i < 32; i++)
            {
                Vector2 position = new Vector2(Helpers.RandInt(ScreenManager.Game1.GraphicsDevice.Viewport.Width), Helpers.RandInt(ScreenManager.Game1.GraphicsDevice.Viewport.Height));
                // Same -0.3f argument and 128–768 size range as GenerateCloud.
                Assets.particleManager.AddCloud(position, -0.3f, Helpers.RandInt(128, 768));
            }

            base.Initialize();
        }

        /// <summary>
        /// creates a job cloud wheb it's ready
        /// </summary>
        private void GenerateCloud(float elapsedTime)
        {
            cloudTimer -= elapsedTime;
            if (cloudTimer > 0) { return; }
            // A new cloud every 0.05–0.1 seconds.
            cloudTimer = Helpers.RandFloat(0.05f, 0.1f);

            Vector2 position;
            // Coin toss between the left edge and below the bottom edge. On the left, x is -128
            // and y is 128 down plus a random height. Below, y is height + 128 and x is 128 left
            // plus a random width. Both starting points lie outside the viewport.
            if (Helpers.RandInt(2) == 0)
            {
                //left side
                position = new Vector2(-128, 128 + Helpers.RandInt(ScreenManager.Game1.GraphicsDevice.Viewport.Height));
            }
            else
            {
                //bottom
                position = new Vector2(-128 + Helpers.RandInt(ScreenManager.Game1.GraphicsDevice.Viewport.Width), ScreenManager.Game1.GraphicsDevice.Viewport.Height + 128);
            }

            Assets.particleManager.AddCloud(position, -0.3f, Helpers.RandInt(128, 768));
        }

        void GoToNextScreen(int activatorIndex)
        {
            // Stored globally before leaving, so the controller that pressed is recorded for later
            // screens.
            Constants.controllingIndex = activatorIndex;

            Helpers.PlaySound(Assets.sound.clickbeep);

            ExitScreen();

            ScreenManager.AddScreen(new NewProfileMenu(false));

        }

        public override void Exited()
        {
            // The title screen is what fills the shared particleManager with clouds, so it resets
            // it on leaving.
            Assets.particleManager.Reset();

            base.Exited();
        }

        public override void UpdateInput(float elapsedTime, InputManager inputManager)
        {
            // Every controller is polled, so whichever one the player picks up can start the game;
            // the first one to press in a frame takes control.
            for (int i = 0; i < Constants.MAXPLAYERS; i++)
            {
                if (inputManager.PressA(i) || inputManager.PressStart(i))
                {
                    GoToNextScreen(i);
                    break;
                }
            }

            base.UpdateInput(elapsedTime, inputManager);
        }

        float trans;

        public override void Draw(float elapsedTime)
        {
            Helpers.DrawFill(Helpers.fadeColor(Constants.SKYCOLOR, Transition));

            Vector2 center = Helpers.GetScreenCenter();

            trans = Helpers.Clamp(trans + Helpers.GetDelta(elapsedTime, 6), 0, 1); //flicker
            if (trans >= 1) { trans = 0; }

            int i;
            for (i = 0; i < silhouettes.Length; i++)
            {
                // Silhouettes are drawn before the plane, clouds and text.
                silhouettes[i].Draw(Transition);
            }

            Vector2 planeOffset = center + new Vector2(180, 50);

            // On transition on, the plane eases in from 500 right and 100 up of its rest spot; on
            // transition off it uses 500 left and 100 down. At a smoothstepped value of 1 it sits
            // at rest, (180, 50) from centre.
            if (State == ScreenState.TransitionOn)
            {
                float TransVal = Helpers.smoothstep(Transition);
                planeOffset = Helpers.Lerp(planeOffset + new Vector2(500, -100), planeOffset, TransVal);
            }
            else if (State == ScreenState.TransitionOff)
            {
                float TransVal = Helpers.smoothstep(Transition);
                planeOffset = Helpers.Lerp(planeOffset + new Vector2(-500, 100), planeOffset, TransVal);
            }

            planeOffset.Y += Helpers.Pulse(16, 5);
            planeOffset.X += Helpers.Pulse(8, 2.5f);

            Color titleColor = Helpers.GetPlayerColor(randomPlayer);
            titleColor = Helpers.fadeColor(titleColor, Transition);


            Helpers.Draw(Sprites.plane.largePic, planeOffset, titleColor, 0f, 1f);

            Helpers.Draw(Sprites.plane.catPilot, planeOffset + new Vector2(-113, -40), Helpers.fadeColor(Color.White, Transition), 0f, 1f);


            // Clouds are drawn after the plane and before the title box.
            Assets.particleManager.Draw(elapsedTime);

            Vector2 boxOffset = center + new Vector2(-170, -110);
            boxOffset.Y += Helpers.Pulse(6, 5);
            Helpers.Draw(Sprites.menus.Title, boxOffset, Helpers.fadeColor(new Color(255, 250, 160), Transition), 0f, 1.3f);

            if (Helpers.IsDemo)
            {
                Vector2 trialOffset = boxOffset + new Vector2(310, -20);
                trialOffset.Y += Helpers.Pulse(2, 5);
                float trialAngle = -0.1f + Helpers.Pulse(0.05f, 2.5f);
                Helpers.Draw(Sprites.menu.trialversion, trialOffset, Helpers.fadeColor(Constants.TRIALCOLOR, Transition), trialAngle, 0.8f);
            }

            Vector2 textOffset = center + new Vector2(0, 220);
            textOffset.Y += Helpers.Pulse(8, 5);
            float wobblyThing = Helpers.Pulse(0.05f, 2.5f);

            // The prompt's vertical slide comes from PopLerp over clickTransition, so it only
            // moves in once the one-second wait has passed.
            textOffset.Y += Helpers.PopLerp(300, -50, 0, clickTransition);
            // A translucent black copy 3 pixels down and right is drawn first as a drop shadow,
            // then the outlined prompt.
            Helpers.DrawString(Assets.serif, Resource.MenuPress, textOffset + new Vector2(3, 3), Helpers.fadeColor(new Color(0, 0, 0, 192), Transition), wobblyThing, TextAlign.CenterCenter, Constants.FONTSIZE);
            Helpers.DrawStringOutline(Assets.serif, Resource.MenuPress, textOffset, Helpers.fadeColor(new Color(255, 190, 0), clickTransition), Helpers.fadeColor(new Color(94, 94, 0), clickTransition), wobblyThing, TextAlign.CenterCenter, Constants.FONTSIZE);

            Color bounceColor = Helpers.fadeColor(Color.White, Transition);
            float bounceSize = 1 + Helpers.Pulse(0.05f, 5);
            Vector2 bouncePos = textOffset + new Vector2(0, 40);
            bouncePos.Y += Helpers.Pulse(4, 5);
            // The A button icon sits 40 below the prompt, scaled by 1 plus a 0.05 pulse.
            Helpers.Draw(Sprites.keyboard.buttonA, bouncePos, bounceColor, 0f, bounceSize);
        }
    }

    /**
     * silhouttes move from one location to another. They vary in size, which
     * changes their speed, position, and even color and opacity.
     * 
     * These are only ever allocated on the title screen, so they don't go
     * in the asset manager.
     */
    class PlaneSilhouette
    {
        private Vector2 startPos;
        private Vector2 endPos;
        private float transition;

        private float moveTime;
        /// <summary>
        /// Random 0–1 value set on each Activate; larger values give bigger, darker silhouettes
        /// with more bob.
        /// </summary>
        private float size;

        private bool isActive;
        public bool IsActive
        {
            get { return isActive; }
        }

        public void Activate()
        {
            isActive = true;
            transition = 0f;
            size = Helpers.RandFloat(0, 1);

            //only two paths
            if (Helpers.RandInt(2) == 0)
            {
                //top
                startPos = new Vector2(64 + Helpers.RandInt(Assets.screenManager.Game1.GraphicsDevice.Viewport.Width), -64);
            }
            else
            {
                //right side
                startPos = new Vector2(Assets.screenManager.Game1.GraphicsDevice.Viewport.Width + 64, -64 + Helpers.RandInt(Assets.screenManager.Game1.GraphicsDevice.Viewport.Height));
            }

            // endPos is not added to startPos. It is a fixed point 1.3 viewport widths from the
            // origin at angle 2.5, so every silhouette heads to the same spot.
            endPos = Helpers.GetAngledVector(Assets.screenManager.Game1.GraphicsDevice.Viewport.Width * 1.3f, 2.5f);

            // Bigger silhouettes get shorter moveTime: size 0 gives 15, size 1 gives 3, size 0.5
            // gives 9, each then jittered by up to 1 either way.
            moveTime = Helpers.Lerp(15f, 3f, size);
            moveTime += Helpers.RandFloat(-1f, 1f);
        }

        public void Update(float elapsedTime)
        {
            if (!isActive) { return; }

            transition = Helpers.GetDelta(elapsedTime, moveTime, transition);

            if (transition >= 1f)
            {
                // Reaching the end frees the slot for GetFreeSilhouetteIndex.
                isActive = false;
            }

        }

        public void Draw(float screenTransition)
        {
            if (!isActive) { return; }

            // Colour runs from light (155, 185, 215) at size 0 to darker (100, 130, 160) at size
            // 1, then fades with the title screen's transition.
            Color color = Helpers.Lerp(new Color(155, 185, 215), new Color(100, 130, 160), size);
            color = Helpers.fadeColor(color, screenTransition);

            Vector2 position = Helpers.Lerp(startPos, endPos, transition);
            // With size, the bob amplitude runs 1–12, the second Pulse argument 2–8, and the draw
            // scale 0.1–1.
            position.Y += Helpers.Pulse(Helpers.Lerp(1f, 12f, size), Helpers.Lerp(2f, 8f, size));

            float sizeScale = Helpers.Lerp(0.1f, 1f, size);

            Helpers.Draw(Sprites.plane.silhouette, position, color, 0f, sizeScale);
        }
    }
}
