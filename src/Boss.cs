/*
 * A roaming enemy that waits out a 3-second spawn delay, then every 0.2 seconds re-aims at the
 * highest-scoring player in the normal state and moves toward them. It moves faster the farther
 * away that player is. FindValidPosition picks a random spawn point away from players. Update runs
 * the timers, trail particles and movement, and keeps the boss inside the viewport below the top
 * margin. CheckPlayerCollision reports contact, and HitPlayer counts hits, lowering the top speed
 * once enough hits have landed.
 */
using System;
using Microsoft.Xna.Framework;
using static TalnoNo.Sprites;

namespace TalnoNo
{
    public class Boss
    {
        private const int HANDICAPMAXSPEED = 32;
        private const int MINSPEED = 4;
        private const int MAXDISTANCE = 640;
        private const float SPAWNTIME = 3.0f;
        private const int SPAWNBUFFER = 384;
        private const int MAXHITCOUNT = 5;

        /// <summary>
        /// Not a constant because HitPlayer lowers it to HANDICAPMAXSPEED; nothing in this class
        /// raises it back.
        /// </summary>
        private int MAXSPEED = 256;

        private int playerHitCount;
        /// <summary>
        /// Counts up from 0 until it reaches SPAWNTIME; until then Update only advances this timer,
        /// so the boss stays still and does not chase.
        /// </summary>
        private float stateTimer; // 0-3

        private Vector2 position;
        private float particleTimer;
        private float thinkTimer;

        private float speed;
        private float moveAngle;
        

        public Boss()
        {
        }

        public void FindValidPosition()
        {
            // Keeps candidates 96 px inside the left, right and bottom edges, and 96 px below the
            // top margin.
            int buffer = 96;
            bool found = false;
            int infinityBreaker = 0;

            while (!found)
            {
                position = new Vector2(
                    Helpers.RandInt(buffer, Assets.screenManager.Game1.GraphicsDevice.Viewport.Width - buffer),
                    Helpers.RandInt(buffer + Constants.TOPMARGIN, Assets.screenManager.Game1.GraphicsDevice.Viewport.Height - buffer)
                    );

                infinityBreaker++;
                // After 8192 attempts it returns with the last random position, even if that
                // position is close to a player.
                if (infinityBreaker >= 8192)
                {
                    found = true;
                    return;
                }
                // Each candidate starts as accepted, and any player for whom GetQuickDistance
                // returns true rejects it.
                found = true;
                for(int i = 0; i < Constants.players.Count; i++)
                {
                    if (Helpers.GetQuickDistance(position, SPAWNBUFFER, Constants.players[i].Position))
                        found = false;
                }
            }
        }

        public void PlaySpawnEffect()
        {
            Helpers.PlaySound(Assets.sound.maraca);
            Assets.particleManager.AddBlackBurst(position);
        }

        public void PlayDeathEffect()
        {
            Assets.particleManager.AddBossExplosion(position);
        }

        public void Update(float elapsedTime)
        {
            if (stateTimer < SPAWNTIME)
            {
                stateTimer += elapsedTime;
                return;
            }

            // Advances toward 1 and is clamped to the range 0 to 1; reaching 1 spawns one trail
            // puff and restarts the count.
            particleTimer = Helpers.Clamp(particleTimer + Helpers.GetDelta(elapsedTime, 0.1f), 0, 1);

            if(particleTimer >= 1.0f)
            {
                particleTimer = 0;
                Vector2 tp = position;
                // The puff is jittered up to 4 px sideways and up to 24 px vertically around the
                // boss.
                tp.X += Helpers.RandFloat(-4, 4);
                tp.Y += Helpers.RandFloat(-24, 24);
                Assets.particleManager.AddBlackTrail(tp);
            }

            thinkTimer -= elapsedTime;

            if(thinkTimer <= 0)
            {
                // Steering is recomputed only every 0.2 seconds; between recomputations the boss
                // keeps its last angle and speed.
                thinkTimer = 0.2f;
                int highest = 0;
                // Fallback used when no player is in the normal state: the angle turns with world
                // time and the target stays the boss's own position, so the boss circles slowly at
                // MINSPEED.
                float newAngle = Helpers.worldTime * 0.6f;
                Vector2 target = position;

                for(int i = 0; i < Constants.players.Count; i++)
                {
                    // not ready, not this one
                    if (Constants.players[i].playerState != Player.PlayerState.normal)
                        continue;

                    // The comparison uses >=, so ties go to the later player in the list. Because
                    // highest starts at 0, a player with 0 points still qualifies.
                    if (Constants.players[i].Points >= highest)
                    {
                        highest = Constants.players[i].Points;
                        newAngle = Helpers.GetVectorAngle(position, Constants.players[i].Position);
                        target = Constants.players[i].Position;
                    }
                }

                moveAngle = newAngle;
                float distance  = Helpers.GetDistance(position, target, MAXDISTANCE);
                // Speed scales with distance: a target 320 px away gives distFrac 0.5, so speed is
                // Lerp(4, 256, 0.5) = 130 px/s.
                float distFrac = distance / (float)MAXDISTANCE;

                speed = Helpers.Lerp(MINSPEED, MAXSPEED, distFrac);
            }

            // Angle is turned into a per-second step along Y and X; scaling by elapsedTime keeps
            // movement independent of frame rate.
            position.Y += (float)Math.Sin(moveAngle) * speed * elapsedTime;
            position.X += (float)Math.Cos(moveAngle) * speed * elapsedTime;

            position.X = Helpers.Clamp(position.X, 0, Assets.screenManager.Game1.GraphicsDevice.Viewport.Width);
            position.Y = Helpers.Clamp(position.Y, Constants.TOPMARGIN, Assets.screenManager.Game1.GraphicsDevice.Viewport.Height);
        }

        public void HitPlayer()
        {
            playerHitCount++;

            // From the fifth hit onward the cap drops to 32, which takes effect at the next
            // 0.2-second steering update.
            if (playerHitCount >= MAXHITCOUNT)
            {
                MAXSPEED = HANDICAPMAXSPEED;
            }
        }

        public bool CheckPlayerCollision(Player player)
        {
            if (player.playerState != Player.PlayerState.normal)
                return false;

            // Contact means the centres are less than 96 px apart; players not in the normal state
            // can never be touched.
            if (Helpers.GetDistance(position, player.Position, 96) < 96)
                return true;

            return false;
        }

        public void Draw(float elapsedTime)
        {
            Vector2 tp = position;
            // The bob and tilt change only where the sprite is drawn, not position, so collision
            // and targeting ignore them.
            tp.Y += Helpers.Pulse(8.0f, 4.0f);
            float angle = Helpers.Pulse(0.1f, 2);
            Helpers.Draw(Sprites.octopus.idle, tp, Color.White, angle, 1.0f);
        }
    }

}
