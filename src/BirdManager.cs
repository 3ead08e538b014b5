/*
 * Animates flocks of background birds from a fixed pool of 128 animations that are switched on and
 * off instead of created. Update moves each active bird along a straight line from its start to
 * its target, adds a sway, and frees the bird when it arrives. A random timer starts a new squad
 * just off the top or right edge. SpawnSquad arranges each squad as two diverging arms from one
 * start point, using whatever pool slots are free. Draw renders the active birds, with an optional
 * shadow under each.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

namespace TalnoNo
{
    public class BirdManager
    {
        /// <summary>
        /// Pool of reusable birds. A slot is free whenever its active flag is false, and slots are
        /// never added or removed after construction.
        /// </summary>
        Animation[] birdArray;
        /// <summary>
        /// Counts down by elapsedTime. Because it starts at zero, the first Update spawns a squad
        /// at once.
        /// </summary>
        float spawnTimer;
        public bool drawShadow = false;
        /// <summary>
        /// These two values are the bounds passed to RandInt for each bird's alpha in GetWingColor.
        /// </summary>
        public int minAlpha = 32;
        public int maxAlpha = 128;

        public BirdManager()
        {
            // Six frames, with the third repeated at the end; every pooled bird shares this one
            // array.
            SpriteData[] frames = { Sprites.animation.birdflap1, Sprites.animation.birdflap2, Sprites.animation.birdflap3, Sprites.animation.birdflap4, Sprites.animation.birdflap5, Sprites.animation.birdflap3 };
            birdArray = new Animation[128];
            for (int i = 0; i < birdArray.Length; i++)
                birdArray[i] = new Animation(frames, 0.1f, true);
        }

        public void Update(float elapsedTime)
        {
            for (int i = 0; i < birdArray.Length; i++)
            {
                if (birdArray[i].active)
                {
                    birdArray[i].Update(elapsedTime);
                    birdArray[i].moveTransition = Helpers.GetDelta(elapsedTime, birdArray[i].moveSpeed, birdArray[i].moveTransition);
                    // Position is rebuilt from startPos and targetPos each frame rather than
                    // accumulated, so the sway added next never pushes the bird off its line.
                    birdArray[i].position = Helpers.Lerp(birdArray[i].startPos, birdArray[i].targetPos, birdArray[i].moveTransition);
                    birdArray[i].position.X += Helpers.Pulse(birdArray[i].swayXdistance, birdArray[i].swayXspeed);
                    birdArray[i].position.Y += Helpers.Pulse(birdArray[i].swayYdistance, birdArray[i].swayYspeed);
                    // Once the transition reaches 1, the slot becomes free for GetFreeIndex to
                    // reuse.
                    if (birdArray[i].moveTransition >= 1)
                        birdArray[i].active = false;
                }
            }

            spawnTimer -= elapsedTime;
            if (spawnTimer <= 0.0f)
            {
                // The next squad comes after a random wait of 2 to 9 in elapsedTime units.
                spawnTimer = Helpers.RandFloat(2, 9.0f);
                SpawnSquad(GetStartPos());
            }
        }

        /// <summary>
        /// Places three squads within 500 horizontally and 300 vertically of the screen centre, so
        /// birds are already visible rather than only entering from the edges.
        /// </summary>
        public void PrePopulate()
        {
            for (int i = 0; i < 3; i++)
            {
                Vector2 startPos = new Vector2();
                Vector2 screenCenter = Helpers.GetScreenCenter();
                startPos.X = screenCenter.X + Helpers.RandInt(-500, 500);
                startPos.Y = screenCenter.Y + Helpers.RandInt(-300, 300);
                SpawnSquad(startPos);
            }
        }

        void SpawnSquad(Vector2 startPos)
        {
            int birdcount = Helpers.RandInt(7, 16);
            // Travel distance is 1.5 viewport widths, measured from each bird's formation slot
            // along startAngle.
            int startDist = (int)(Assets.screenManager.Game1.GraphicsDevice.Viewport.Width * 1.5f);
            float startAngle = 2.355f + Helpers.RandFloat(-0.4f, 0.4f);
            float speed = Helpers.RandFloat(20, 40);
            float formationAngle = Helpers.RandFloat(0.5f, 1.0f);
            // One random value sets both size and spacing, so smaller birds fly closer together:
            // randSize 0.5 gives scale 0.75 and mod 30.
            float randSize = Helpers.RandFloat(0.0f, 1.0f);
            float scale = Helpers.Lerp(0.5f, 1.0f, randSize);
            float mod = Helpers.Lerp(20, 40, randSize);
            int freeIndex;
            Vector2 birdStart;

            for (int i = 0; i < birdcount; i++)
            {
                freeIndex = GetFreeIndex();
                // When the pool is full, the rest of the squad is dropped, leaving a partial
                // formation.
                if (freeIndex < 0)
                    return;

                birdStart = startPos;
                // The first birdcount/2 birds form one arm at i*mod from the start, and the rest
                // form the other arm; the arms differ only in the sign of formationAngle. With
                // birdcount 7, birds 0 to 2 sit at 0, mod and 2*mod, and birds 3 to 6 get count 1
                // to 4.
                if (i < birdcount / 2)
                {
                    birdStart.Y += (float)Math.Sin(startAngle + formationAngle + 1.57f) * (i * mod);
                    birdStart.X += (float)Math.Cos(startAngle + formationAngle - 1.57f) * (i * mod);
                }
                else
                {
                    int count = 1 + i - birdcount / 2;
                    birdStart.Y += (float)Math.Sin(startAngle - formationAngle + 1.57f) * (count * mod);
                    birdStart.X += (float)Math.Cos(startAngle - formationAngle - 1.57f) * (count * mod);
                }

                birdArray[freeIndex].active = true;
                birdArray[freeIndex].size = scale;
                birdArray[freeIndex].moveSpeed = speed;
                birdArray[freeIndex].moveTransition = 0.0f;
                birdArray[freeIndex].startPos = birdStart;
                // Start and target are each jittered by up to 20 on their own, so each bird's path
                // is slightly off parallel.
                birdArray[freeIndex].startPos.X += Helpers.RandFloat(-20, 20);
                birdArray[freeIndex].startPos.Y += Helpers.RandFloat(-20, 20);
                birdArray[freeIndex].targetPos = birdStart + Helpers.GetAngledVector(startDist, startAngle);
                birdArray[freeIndex].targetPos.X += Helpers.RandFloat(-20, 20);
                birdArray[freeIndex].targetPos.Y += Helpers.RandFloat(-20, 20);
                birdArray[freeIndex].color = GetWingColor();
                // The sprite is turned to the same angle that sets its travel direction.
                birdArray[freeIndex].rotation = startAngle;
                birdArray[freeIndex].swayXdistance = Helpers.RandFloat(-9.0f, 9.0f);
                birdArray[freeIndex].swayXspeed = Helpers.RandFloat(1, 4.0f);
                birdArray[freeIndex].swayYdistance = Helpers.RandFloat(-9.0f, 9.0f);
                birdArray[freeIndex].swayYspeed = Helpers.RandFloat(1, 4.0f);
            }
        }

        Color GetWingColor()
        {
            // Any value other than 0, 1 or 2 falls through to the last tint.
            int wingType = Helpers.RandInt(4);
            int alpha = Helpers.RandInt(minAlpha, maxAlpha);
            if (wingType == 0)
                return new Color(0, 0, 0, alpha);
            else if (wingType == 1)
                return new Color(80, 50, 0, alpha);
            else if (wingType == 2)
                return new Color(120, 110, 90, alpha);
            else
                return new Color(60, 80, 60, alpha);
        }

        /// <summary>
        /// Scans in order for the first inactive slot and returns -1 when every slot is active.
        /// </summary>
        int GetFreeIndex()
        {
            for (int i = 0; i < birdArray.Length; i++)
            {
                if (!birdArray[i].active)
                    return i;
            }
            return -1;
        }

        Vector2 GetStartPos()
        {
            Vector2 pos = new Vector2();
            // Picks one of two ways at random. Either the squad starts 64 above the top edge, or
            // 64 past the right edge, with the other coordinate randomised from the viewport size.
            if (Helpers.RandInt(2) == 0)
            {
                pos.Y = -64;
                pos.X = 256 + Helpers.RandInt(Assets.screenManager.Game1.GraphicsDevice.Viewport.Width);
            }
            else
            {
                pos.Y = -256 + Helpers.RandInt(Assets.screenManager.Game1.GraphicsDevice.Viewport.Height);
                pos.X = Assets.screenManager.Game1.GraphicsDevice.Viewport.Width + 64;
            }
            return pos;
        }

        public void Draw(float elapsedTime)
        {
            for (int i = 0; i < birdArray.Length; i++)
            {
                if (birdArray[i].active)
                {
                    // The shadow is drawn first so the bird covers it.
                    if (drawShadow)
                        birdArray[i].Draw(elapsedTime, new Vector2(0, 20), new Color(0, 0, 0, 32), 0.9f);
                    birdArray[i].Draw(elapsedTime);
                }
            }
        }
    }
}
