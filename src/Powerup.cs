/*
 * Runs a collectible that spawns 64 units in from a random screen edge, drifts at 24 units per
 * second on a random heading and bounces off the playfield edges. It is taken by the first player
 * in the normal state whose box overlaps it. On pickup isActive turns false and GotPowerup runs at
 * once; delayTransition then counts toward 1 so PopupDelay runs once later. InfinitePowerup uses
 * these two hooks to save a profile unlock on pickup and show an unlock popup after the delay.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using System;

namespace TalnoNo
{
    public class Powerup
    {
        int size = 64;

        bool isActive = true;

        float pulseTimer = 0;

        bool shownTransition = false;
        float delayTransition = 0;
        float moveSpeed = 24;
        float moveAngle;

        Vector2 position;
        protected SpriteData sprite;

        float effectTimer = 0;

        public bool IsActive
        {
            get { return isActive; }
        }

        /// <summary>
        /// moveAngle comes from RandFloat(-6, 6) radians, nearly a full circle either way.
        /// RandInt(4) picks the edge: 0 top, 1 bottom, 2 left, anything else right, with a random
        /// coordinate along that edge.
        /// </summary>
        public Powerup()
        {
            moveAngle = Helpers.RandFloat(-6, 6);

            int pos = Helpers.RandInt(4);
            int w = Assets.screenManager.Game1.GraphicsDevice.Viewport.Width;
            int h = Assets.screenManager.Game1.GraphicsDevice.Viewport.Height;

            if (pos == 0)
            {
                position = new Vector2(Helpers.RandInt(w), 64);
            }
            else if (pos == 1)
            {
                position = new Vector2(Helpers.RandInt(w), h - 64);
            }
            else if (pos == 2)
            {
                position = new Vector2(64, Helpers.RandInt(h));
            }
            else
            {
                position = new Vector2(w - 64, Helpers.RandInt(h));
            }
        }

        public void Update(float elapsedTime)
        {
            // The pickup delay runs only once the powerup is inactive, advancing delayTransition
            // with the three-argument Helpers.GetDelta. shownTransition makes PopupDelay fire a
            // single time.
            if (delayTransition < 1 && !isActive)
            {
                delayTransition = Helpers.GetDelta(elapsedTime, 0.5f, delayTransition);
            }

            if (delayTransition >= 1 && !shownTransition)
            {
                shownTransition = true;
                PopupDelay();
            }

            if (!isActive) { return; }

            // While active, a glow particle appears every 0.9 s and hover sparks every 0.1 s.
            pulseTimer -= elapsedTime;
            if (pulseTimer <= 0)
            {
                pulseTimer = 0.9f;
                Assets.particleManager.PowerupGlow(position);
            }

            // Pickup compares axis-aligned boxes: the powerup's 64-unit square against a 96-unit
            // square around each player. Centers closer than about 80 units on both axes overlap,
            // since the half-sizes add to 32 + 48.
            int collisionSize = 96;
            position.Y += (float)Math.Sin(moveAngle) * moveSpeed * elapsedTime; ;
            position.X += (float)Math.Cos(moveAngle) * moveSpeed * elapsedTime; ;

            BorderCollisionCircle();

            Rectangle rect = new Rectangle((int)position.X - size / 2, (int)position.Y - size / 2, size, size);

            // Several players can intersect in one frame; the first one collects it and the loop
            // stops there.
            for (int i = 0; i < Constants.players.Count; i++)
            {
                if (Constants.players[i].playerState == Player.PlayerState.normal)
                {
                    Rectangle r1 = new Rectangle((int)Constants.players[i].Position.X - collisionSize / 2, (int)Constants.players[i].Position.Y - collisionSize / 2, collisionSize, collisionSize);

                    if (rect.Intersects(r1))
                    {
                        Helpers.PlaySound(Assets.sound.hooray);
                        isActive = false;
                        GotPowerup();
                        Assets.particleManager.AddGoodieGet(position);
                        break;
                    }
                }
            }

            effectTimer -= elapsedTime;
            if (effectTimer <= 0)
            {
                effectTimer = 0.1f;
                Assets.particleManager.AddMapHoverSparks(position);
            }
        }

        /// <summary>
        /// Hook run on the pickup frame; the base does nothing.
        /// </summary>
        public virtual void GotPowerup()
        {

        }

        /// <summary>
        /// Hook run once after the pickup delay; the base pauses every player's engine loop, and
        /// InfinitePowerup calls it before adding its popup.
        /// </summary>
        public virtual void PopupDelay()
        {
            for (int i = 0; i < Constants.players.Count; i++)
            {
                Constants.players[i].KillAllSounds();
            }
        }

        /// <summary>
        /// Bounces by π - moveAngle on the side edges and -moveAngle on the top (TOPMARGIN) and
        /// bottom, nudging 4 units back in each time. All four edges are tested independently, with
        /// no margin beyond half the 64-unit size.
        /// </summary>
        private bool BorderCollisionCircle()
        {
            bool isCollided = false;
            int bounceSpeed = 4;

            if (position.X - (size / 2) < 0)
            {
                position.X += bounceSpeed;
                moveAngle = (float)Math.PI - moveAngle;
                isCollided = true;
                Helpers.PlayWallHitParticles(position, 0);
            }

            if (position.X + (size / 2) > Assets.screenManager.Game1.GraphicsDevice.Viewport.Width)
            {
                position.X -= bounceSpeed;
                moveAngle = (float)Math.PI - moveAngle;
                isCollided = true;
                Helpers.PlayWallHitParticles(position, 1);
            }

            if (position.Y - (size / 2) < Constants.TOPMARGIN)
            {
                position.Y += bounceSpeed;
                moveAngle = moveAngle * -1;
                isCollided = true;
                Helpers.PlayWallHitParticles(position, 2);
            }

            if (position.Y + (size / 2) > Assets.screenManager.Game1.GraphicsDevice.Viewport.Height)
            {
                position.Y -= bounceSpeed;
                moveAngle = moveAngle * -1;
                isCollided = true;
                Helpers.PlayWallHitParticles(position, 3);
            }

            return isCollided;
        }

        /// <summary>
        /// Inactive powerups are not drawn; a translucent yellow halo pulses around a sprite whose
        /// rotation is half of Helpers.worldTime.
        /// </summary>
        public void Draw()
        {
            if (!isActive) { return; }

            float pulseSize = 1.8f + Helpers.Pulse(0.1f, 16);
            Helpers.Draw(Sprites.particles.lightDonut, position, new Color(255, 224, 64, 96), 0f, pulseSize);

            float spin = Helpers.worldTime * 0.5f;
            Helpers.Draw(sprite, position, Color.White, spin, 1f);
        }
    }

    public class InfinitePowerup : Powerup
    {
        public InfinitePowerup() : base()
        {
            // Supplies the sprite that the base Draw uses.
            sprite = Sprites.bubble.key;
        }

        /// <summary>
        /// Sets and saves the infinite-mode unlock the moment the powerup is picked up, before the
        /// popup appears.
        /// </summary>
        public override void GotPowerup()
        {
            Constants.profileData.infiniteUnlock = true;
            StorageManager.SaveProfile(Constants.profileData);
            base.GotPowerup();
        }

        public override void PopupDelay()
        {
            base.PopupDelay();
            Assets.screenManager.AddScreen(new UnlockPopup(Resource.MenuInfiniteUnlockTitle, Resource.MenuInfiniteUnlockDesc));
        }
    }

}
