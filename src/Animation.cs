/*
 * Plays a looping run of sprite frames. Update adds elapsed time to a timer and moves to the next
 * frame each time frameTime is reached. Draw renders the current frame through Helpers.Draw, using
 * either the public position, color, rotation and size or a caller-supplied offset, colour and
 * size factor.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;

namespace TalnoNo
{
    public class Animation
    {
        /// <summary>
        /// Seconds each frame stays on screen; Update compares the accumulated curTimer against it.
        /// </summary>
        float frameTime;
        SpriteData[] Frames;
        int curFrame;
        float curTimer;

        public Vector2 position;
        public Color color;
        public float rotation;
        public float size = 1;
        public float moveSpeed = 4f;

        public bool active;

        public Vector2 targetPos;
        public Vector2 startPos;
        public float moveTransition;

        public float swayXdistance;
        public float swayXspeed;

        public float swayYdistance;
        public float swayYspeed;

        //even though its an argument, if we change this you'll get a jerk
        public Animation(SpriteData[] frames, float frametime, bool randomStartFrame)
        {
            this.frameTime = frametime;
            Frames = frames;

            // Without this, every Animation built from the same frames begins on frame 0; a random
            // start keeps several copies out of step.
            if (randomStartFrame)
            {
                curFrame = Helpers.RandInt(frames.Length);
            }
        }

        /// <summary>
        /// Static Update
        /// </summary>
        public void Update(float elapsedTime)
        {
            curTimer += elapsedTime;
            if (curTimer >= frameTime)
            {
                // The timer is reset to 0 rather than reduced by frameTime, so leftover time is
                // dropped and one Update never advances more than one frame.
                curTimer = 0;
                // Wraps after the last frame: with three frames the index runs 0, 1, 2, 0.
                if (curFrame >= Frames.Length - 1)
                {
                    curFrame = 0;
                }
                else
                {
                    curFrame++;
                }
            }
        }

        /// <summary>
        /// Static Draw
        /// </summary>
        public void Draw(float elapsedTime, Vector2 offset, Color customColor, float sizeMod)
        {
            // rotation is negated before drawing and size is multiplied by sizeMod; Frames must
            // hold at least one frame for this index to work.
            Helpers.Draw(Frames[curFrame], position + offset, customColor, rotation * -1, size * sizeMod);
        }

        /// <summary>
        /// Static Draw
        /// </summary>
        public void Draw(float elapsedTime)
        {
            Helpers.Draw(Frames[curFrame], position, color, rotation * -1, size);
        }
    }
}
