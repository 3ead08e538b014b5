/*
 * A bubble moves in a straight line at `speed` along `angle`, reflects off the screen borders and
 * can be turned away from other bubbles. When hit, a goodie is collected, and any other bubble
 * turns evil and may kill the player. `Update` and `Draw` both stop once `ShouldDrawBubble` is
 * false, that is once the state is popped or destroyed. `evilTransition` rises from 0 to 1 after
 * the bubble is marked evil and crossfades the normal sprites into the spiked ones. A separate
 * glow timer plays a glimmer now and then on normal circular bubbles.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace TalnoNo
{
    public class Bubble
    {
        /// <summary>
        /// Popped and destroyed both end updating and drawing, with no other difference in this
        /// class. markedEvil keeps the bubble active and drives `evilTransition` and the black
        /// trail.
        /// </summary>
        public enum BubbleState : int
        {
            normal,
            destroyed,
            markedEvil,
            popped,
        }

        public enum BubbleShape : int
        {
            circle,
            rectangle,
        }

        public enum BubbleSize : int
        {
            Size64,
            Size96,
        }

        /// <summary>
        /// Circle collisions use `Size` and rectangle collisions use `boxSize`. The base
        /// constructors set neither, so a plain `Bubble` is a circle of `BubbleSize.Size64`, the
        /// enum default.
        /// </summary>
        protected BubbleShape bubbleShape;
        protected Point boxSize;

        protected BubbleState bubbleState;
        /// <summary>
        /// Crossfade amount from 0 to 1: 0 draws only the normal bubble and 1 only the evil one.
        /// </summary>
        protected float evilTransition;
        protected Vector2 position;
        protected string text;
        protected bool isGoodie;
        protected float textSize = 1;
        protected float speed = Constants.BUBBLESPEED;

        protected BubbleSize size;

        protected float angle;

        /// <summary>
        /// `glowTimer` counts down to the next glimmer. `glowTransition` is the glimmer's progress,
        /// where 1 means no glimmer showing.
        /// </summary>
        float glowTimer = 2f;
        float particleTimer;
        float glowTransition = 1f;

        public BubbleShape bubbleshape
        {
            get { return bubbleShape; }
        }

        public Point BoxSize
        {
            get { return boxSize; }
        }

        public BubbleState bubblestate
        {
            get { return bubbleState; }
            set { bubbleState = value; }
        }

        public Vector2 Position
        {
            get { return position; }
            set { position = value; }
        }

        public string Text
        {
            get { return text; }
            set { text = value; }
        }

        public float TextSize
        {
            get { return textSize; }
        }

        public bool IsGoodie
        {
            get { return isGoodie; }
            set { isGoodie = value; }
        }

        public int Size
        {
            // Collision code halves this integer with integer division to get a radius or
            // half-width.
            get { return Helpers.GetBubbleSize(size); }
        }

        public float Speed
        {
            set { speed = value; }
        }

        public float Angle
        {
            get { return angle; }
            set { angle = value; }
        }

        public Bubble()
        {
        }

        public Bubble(string txt, bool isGood, float txtSize)
        {
            text = txt;
            isGoodie = isGood;
            textSize = txtSize;

            // Randomises the first glimmer to 2–4 time units, so bubbles created together don't
            // all glimmer at once.
            glowTimer = Helpers.RandFloat(2f, 4f);
        }

        public void StopBubble()
        {
            speed = 0;
        }

        /// <summary>
        /// Returns to normal and drops the evil look at once, with no fade back.
        /// </summary>
        public void ResetState()
        {
            bubblestate = BubbleState.normal;
            evilTransition = 0;
        }

        public virtual void Update(float elapsedTime, LevelInfo level)
        {
            if (!ShouldDrawBubble())
                return;
            
            // update bubble glow effect
            glowTimer -= elapsedTime;
            // When the countdown expires, the next one gets a random 1.5–3 delay and the glimmer
            // restarts from 0.
            if (glowTimer <= 0)
            {
                glowTimer = Helpers.RandFloat(1.5f, 3f);
                glowTransition = 0;
            }

            if (glowTransition < 1)
            {
                glowTransition = Helpers.Clamp(glowTransition + Helpers.GetDelta(elapsedTime, 1f), 0, 1);
            }

            if (bubbleState == BubbleState.markedEvil && speed > 0)
            {
                // Only moving evil bubbles leave a trail. The timer fills at rate 0.1 and drops
                // one black trail particle each time it reaches 1.
                particleTimer = Helpers.Clamp(particleTimer + Helpers.GetDelta(elapsedTime, 0.1f), 0, 1);

                if (particleTimer >= 1)
                {
                    particleTimer = 0;
                    Assets.particleManager.AddBlackTrail(position);
                }
            }

            if (speed > 0)
            {
                // `angle` is in radians: 0 moves right, and positive sine moves toward larger Y.
                position.Y += (float)Math.Sin(angle) * speed * elapsedTime;
                position.X += (float)Math.Cos(angle) * speed * elapsedTime;
            }
            
            // The returned flag is not used here; only the bounce side effects matter.
            UpdateBorderCollision();
            
            // Keeps fading toward the evil look even while the bubble is stopped.
            if (bubbleState == BubbleState.markedEvil)
                evilTransition = Helpers.Clamp(evilTransition + Helpers.GetDelta(elapsedTime, 0.2f), 0, 1);

        }

        public void BubbleWallExplode()
        {
            bubblestate = BubbleState.popped;
        }

        public virtual bool UpdateBorderCollision()
        {
            if (bubbleShape == BubbleShape.circle)
            {
                return BorderCollisionCircle();
            }
            else
            {
                return BorderCollisionRectangle();
            }
        }

        /// <summary>
        /// Reflects the heading at each wall it overlaps. Left and right walls use π - angle, which
        /// flips the X component, and top and bottom use -angle, which flips Y. For example, 0.3
        /// rad hitting the right wall becomes about 2.84 rad, which keeps the vertical motion and
        /// reverses the horizontal. The position is also nudged 4 px inward. Returns true if any
        /// wall was touched.
        /// </summary>
        bool BorderCollisionCircle()
        {
            bool remove = false;
            int backness = 4;
            // The side and bottom limits use `BUBBLESAFESCREEN`, but the top uses `TOPMARGIN`; the
            // wall codes 0–3 passed for particles are left, right, top, bottom.
            if (position.X - Size / 2 < Constants.BUBBLESAFESCREEN)
            {
                position.X += backness;
                angle = (float)Math.PI - angle;
                remove = true;

                Helpers.PlayWallHitParticles(position, 0);
            }

            if (position.X + Size / 2 > Assets.screenManager.Game1.GraphicsDevice.Viewport.Width - Constants.BUBBLESAFESCREEN)
            {
                position.X -= backness;
                angle = (float)Math.PI - angle;
                remove = true;

                Helpers.PlayWallHitParticles(position, 1);
            }

            if (position.Y - Size / 2 < Constants.TOPMARGIN)
            {
                position.Y += backness;
                angle = angle * -1;
                remove = true;

                Helpers.PlayWallHitParticles(position, 2);
            }

            if (position.Y + Size / 2 > Assets.screenManager.Game1.GraphicsDevice.Viewport.Height - Constants.BUBBLESAFESCREEN)
            {
                position.Y -= backness;
                angle = angle * -1;
                remove = true;

                Helpers.PlayWallHitParticles(position, 3);
            }

            return remove;
        }

        /// <summary>
        /// Same reflection and nudge as the circle version, but it tests the box's half-width and
        /// half-height against the walls.
        /// </summary>
        bool BorderCollisionRectangle()
        {
            bool remove = false;
            int backness = 4;
            if (position.X - boxSize.X / 2 < Constants.BUBBLESAFESCREEN)
            {
                position.X += backness;
                angle = (float)Math.PI - angle;
                remove = true;

                Helpers.PlayWallHitParticles(position, 0);
            }

            if (position.X + boxSize.X / 2 > Assets.screenManager.Game1.GraphicsDevice.Viewport.Width - Constants.BUBBLESAFESCREEN)
            {
                position.X -= backness;
                angle = (float)Math.PI - angle;
                remove = true;

                Helpers.PlayWallHitParticles(position, 1);
            }

            if (position.Y - boxSize.Y / 2 < Constants.TOPMARGIN)
            {
                position.Y += backness;
                angle = angle * -1;
                remove = true;

                Helpers.PlayWallHitParticles(position, 2);
            }

            if (position.Y + boxSize.Y / 2 > Assets.screenManager.Game1.GraphicsDevice.Viewport.Height - Constants.BUBBLESAFESCREEN)
            {
                position.Y -= backness;
                angle = angle * -1;
                remove = true;

                Helpers.PlayWallHitParticles(position, 3);
            }

            return remove;
        }

        // called when this bubble collides with another bubble
        public virtual bool UpdateBubbleCollision(Bubble otherBubble)
        {
            // Only this bubble's heading changes; the other bubble is not altered by this call.
            if (!BubbleHitOtherBubble(otherBubble))
                return false;

            BounceAway(otherBubble.position);

            return true;
        }

        public void BounceAway(Vector2 otherPos)
        {
            // The new heading points from the other bubble to this one, so it moves straight away
            // at unchanged speed. For example, with the other at (0,0) and this at (10,0),
            // atan2(0, 10) = 0 and it heads right.
            Vector2 ang = position - otherPos;
            float dx = ang.X, dy = ang.Y;
            
            angle = (float)Math.Atan2(dy, dx);
        }

        public bool BubbleHitOtherBubble(Bubble otherBubble)
        {
            if (bubbleShape == BubbleShape.circle)
            {
                // Circle case: the bubbles overlap when their centres are closer than the sum of
                // the radii, using the other's `Size` whatever its shape. Two bubbles with a
                // `Size` of 64 touch once their centres are less than 64 apart.
                int radiuses = Size / 2 + otherBubble.Size / 2;

                if (Helpers.GetDistance(position, otherBubble.position, 160) < radiuses)
                    return true;
            }
            else
            {
                // Rectangle case: an axis-aligned box centred on `position`, tested with
                // `Rectangle.Intersects`.
                Rectangle box = new Rectangle((int)(position.X - boxSize.X / 2), (int)(position.Y - boxSize.Y / 2), boxSize.X, boxSize.Y);

                if (otherBubble.bubbleShape == BubbleShape.rectangle)
                {
                    Rectangle box2 = new Rectangle((int)(otherBubble.position.X - otherBubble.boxSize.X / 2), (int)(otherBubble.position.Y - otherBubble.boxSize.Y / 2), otherBubble.boxSize.X, otherBubble.boxSize.Y);
                    return box.Intersects(box2);
                }
                else
                {
                    // A circular other bubble is stood in for by its bounding square, so corner
                    // contacts count as hits.
                    Rectangle box2 = new Rectangle((int)(otherBubble.position.X - otherBubble.Size / 2), (int)(otherBubble.position.Y - otherBubble.Size / 2), otherBubble.Size, otherBubble.Size);
                    return box.Intersects(box2);
                }
            }

            return false;
        }

        public void VictoryPop()
        {
            Helpers.PlayCymbal();
            Assets.particleManager.AddExplosion(position);
            bubbleState = BubbleState.popped;
        }

        public void BossPop()
        {
            bubblestate = Bubble.BubbleState.popped;
        }

        /// <summary>
        /// Returns true only for goodies, which are destroyed and emit a pickup effect. Any other
        /// bubble becomes markedEvil even when `player` is null.
        /// </summary>
        public bool Hit(Player player)
        {
            if (isGoodie)
            {
                bubbleState = BubbleState.destroyed;
                Assets.particleManager.AddGoodieGet(position);
                return true;
            }
            else // handle player bump bubble
            {
                bubbleState = BubbleState.markedEvil;

                Helpers.PlaySound(Assets.sound.growl);

                if (player != null)
                {
                    Vector2 pos = Helpers.Lerp(position, player.Position, 0.5f);

                    // A player still in a grace period survives, and the bubble is destroyed
                    // instead of killing them.
                    if (player.GracePeriod > 0)
                    {
                        bubbleState = BubbleState.destroyed;
                    }
                    else
                    {
                        player.KillPlayer(false);
                    }

                    // The explosion appears halfway between the bubble and the player.
                    Assets.particleManager.AddExplosion(pos);
                }
            }

            return false;
        }

        public void VictoryReveal()
        {
            // Goodies are left unchanged; every other bubble is revealed as evil.
            if (!isGoodie)
            {
                Helpers.PlaySound(Assets.sound.pop);
                bubbleState = Bubble.BubbleState.markedEvil;
            }
        }

        public virtual void Draw(float elapsedTime)
        {
            if (!ShouldDrawBubble())
                return;

            // The normal look fades as the evil one grows; for example, an `evilTransition` of
            // 0.25 draws the normal bubble at 0.75.
            float normalTransition = Helpers.Lerp(1, 0, evilTransition);

            if (normalTransition > 0)
                DrawNormalBubble(elapsedTime, normalTransition);

            if (evilTransition > 0)
            {
                // The evil sprite's scale is taken from `Helpers.PopLerp` on `evilTransition` and
                // is skipped while it is not positive.
                float sp = Helpers.PopLerp(0f, 1.4f, 1f, evilTransition);
                if (sp > 0)
                    DrawEvilBubble(elapsedTime, sp);
            }

            DrawBubbleText();
        }

        void DrawBubbleText()
        {
            Color shadowColor = new Color(0, 0, 0, 64);
            Color textColor = Color.White;
            Color textOutlineColor = Color.Black;

            // Once the bubble starts turning evil, the text switches to black with a white
            // outline.
            if (evilTransition > 0)
            {
                shadowColor = Color.White;
                textColor = Color.Black;
                textOutlineColor = Color.White;
            }

            Vector2 pos = position;

            Helpers.DrawString(Assets.bitstream, text, pos + new Vector2(2, 2), textOutlineColor, 0, TextAlign.CenterCenter, textSize);
            Helpers.DrawStringOutline(Assets.bitstream, text, pos, textColor, shadowColor, 0, TextAlign.CenterCenter, textSize);
        }

        public virtual void DrawNormalBubble(float elapsedTime, float transition)
        {
            if (!ShouldDrawBubble())
                return;

            float ringRotation = Helpers.Pulse(0.8f, 3);
            // `transition` is passed as the sprite scale, so the normal bubble shrinks as the evil
            // one grows.
            Helpers.Draw(Sprites.bubble.Ring64, position, new Color(192, 192, 192), ringRotation, transition);

            float bubbleRotation = Helpers.Pulse(0.2f, 3);
            Helpers.Draw(Sprites.bubble.Bubble64, position, Constants.BUBBLECOLOR, bubbleRotation, transition);

            // The glimmer appears only at full normal scale, never during the evil crossfade.
            if (transition >= 1)
            {
                DrawGlimmer();
            }
        }

        void DrawGlimmer()
        {
            // Circles only, and only while a glimmer is in progress, that is below 1.
            if (bubbleShape != BubbleShape.circle)
                return;

            if (glowTransition >= 1f)
                return;

            float lightRotation = Helpers.Lerp(0.9f, -0.9f, glowTransition);
            float rotation = Helpers.Lerp(3.54f, 2.84f, glowTransition);

            Color lightColor = Color.White;
            Color darkColor = new Color(0, 0, 0, 128);

            // The glimmer fades in over the first half and out over the second. At 0.25, p = 0.5;
            // at 0.75, p = 1 - (0.75 - 0.5) * 2 = 0.5.
            if (glowTransition < 0.5f)
            {
                float p = glowTransition / 0.5f;
                lightColor = Helpers.fadeColor(Color.White, p);
                darkColor = Helpers.fadeColor(darkColor, p);
            }
            else
            {
                float p = glowTransition;
                p -= 0.5f;
                p *= 2;

                p = Helpers.Clamp(1 - p, 0, 1);
                lightColor = Helpers.fadeColor(Color.White, p);
                darkColor = Helpers.fadeColor(darkColor, p);
            }

            Helpers.Draw(Sprites.bubble.glimmer64, position, lightColor, lightRotation, 1f);
            Helpers.Draw(Sprites.bubble.glimmer64, position, darkColor, rotation, 1f);
        }

        public virtual void DrawEvilBubble(float elapsedTime, float transition)
        {
            if (!ShouldDrawBubble())
                return;

            float ringRotation = Helpers.Pulse(0.8f, 3);
            Helpers.Draw(Sprites.bubble.Ring64, position, new Color(192, 192, 192), ringRotation, transition);

            // The spikes turn steadily with world time instead of pulsing like the ring and body.
            float spikeRotation = Helpers.worldTime * 0.5f;
            Helpers.Draw(Sprites.bubble.Spikes64, position, Color.White, spikeRotation, transition);

            float bubbleRotation = Helpers.Pulse(0.2f, 3);
            Helpers.Draw(Sprites.bubble.Bubble64, position, Constants.BADDIECOLOR, bubbleRotation, transition);
        }

        public bool ShouldDrawBubble()
        {
            if (bubbleState == BubbleState.popped)
                return false;

            if (bubbleState == BubbleState.destroyed)
                return false;

            return true;
        }
    }
}
