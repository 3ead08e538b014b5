/*
 * Holds one pooled sprite particle. Initialize gives it start and end values, and over its
 * lifetime it blends colour and scale from start to end while spinning and moving in a straight
 * line, then marks itself inactive. Update advances these values each frame and Draw renders the
 * current state. Both do nothing while the particle is inactive, so the same object can be reused
 * by calling Initialize again.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;


namespace TalnoNo
{
    public class Particle
    {
        private bool isActive;
        public bool IsActive { get { return isActive; } }

        //Initial Variables
        private SpriteData image;
        private float lifeMax;
        private float lifeTransition;
        private Color startColor;
        private Color endColor;
        private float startSize;
        private float endSize;
        private float angleSpeed;
        private float moveAngle;
        private float moveSpeed;

        //Current Values
        private Color curColor;
        private float curScale;
        private float curRotation;
        private Vector2 curPosition;

        //Cache
        private Vector2 curCenter;
        private SpriteData curSpritedata;


        public void Reset()
        {
            this.isActive = false;
        }


        public void Initialize(SpriteData img, Vector2 pos, float lifetime, Color startcolor, Color endcolor, float startsize, float endsize, float startangle, float anglespeed, float moveangle, float movespeed)
        {
            this.isActive = true;
            this.lifeTransition = 0;
            //Initialize Initial Values
            this.image = img;

            this.lifeMax = lifetime;
            this.startColor = startcolor;
            this.endColor = endcolor;
            this.startSize = startsize;
            this.endSize = endsize;
            this.angleSpeed = anglespeed;
            this.moveSpeed = movespeed;
            this.moveAngle = moveangle;

            //Initialize Current Values
            this.curSpritedata = img;

            // Half the source rectangle's width and height, used as the draw origin so the sprite
            // turns and scales about its middle.
            this.curCenter = new Vector2(this.image.rectangle.Width / 2, this.image.rectangle.Height / 2);
            this.curColor = this.startColor;
            this.curScale = this.startSize;
            this.curRotation = startangle;
            this.curPosition = pos;
        }

        public void Update(float elapsedTime)
        {
            if (isActive == false) { return; }

            // lifeTransition is the share of the lifetime that has passed, kept between 0 and 1 by
            // the Clamp call. Colour and scale are interpolated from it, while rotation and
            // position advance by elapsedTime directly.
            lifeTransition = Helpers.Clamp(lifeTransition + Helpers.GetDelta(elapsedTime, this.lifeMax), 0f, 1f);

            //Update Color and Scale
            this.curColor = Helpers.Lerp(this.startColor, this.endColor, lifeTransition);
            this.curScale = Helpers.Lerp(this.startSize, this.endSize, lifeTransition);

            //Update Rotation
            if (this.angleSpeed != 0)
            {
                this.curRotation += (this.angleSpeed * elapsedTime);
            }

            //Update Position
            if (this.moveSpeed != 0)
            {
                // Moves along moveAngle. With moveAngle 0, moveSpeed 100 and elapsedTime 0.02, X
                // grows by 2 and Y is unchanged. A negative moveSpeed moves the particle the
                // opposite way.
                this.curPosition = new Vector2(this.curPosition.X + (float)Math.Cos(this.moveAngle) * this.moveSpeed * elapsedTime,
                    this.curPosition.Y + (float)Math.Sin(this.moveAngle) * this.moveSpeed * elapsedTime);
            }

            // The particle is switched off only after this update's colour, scale and movement are
            // applied, so the final step still counts; Draw skips it from then on.
            if (lifeTransition >= 1)
            {
                this.isActive = false;
            }

        }

        public void Draw()
        {
            if (this.isActive == false) { return; }
            // Rotation is negated before drawing, so callers that pass a negated heading as
            // startAngle see the sprite drawn turned by the heading itself.
            Assets.screenManager.spritebatch.Draw(
                Assets.sheet[(int)curSpritedata.imageSheet],
                this.curPosition,
                this.curSpritedata.rectangle,
                this.curColor,
                this.curRotation * -1,
                this.curCenter,
                this.curScale,
                SpriteEffects.None,
                0);
        }
    }
}
