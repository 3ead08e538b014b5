/*
 * Pools particles and timed particle sprays, and turns named game effects into batches of
 * AddParticle calls with randomised lifetimes, colours, sizes, spins and headings. Both pools are
 * allocated once in the constructor. Adding takes the first inactive slot found by a linear scan,
 * and when no slot is free the request is silently dropped. Update advances every particle and
 * then every spray; a spray's callback (OnGoodieSparks or OnExplosion) adds more particles through
 * the same path. Draw renders only the particle pool, and Reset deactivates everything in both
 * pools.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace TalnoNo
{
    public class ParticleManager
    {
        /// <summary>
        /// Upper bound on live particles; AddGoodieFinal alone asks for 197 slots per call, and any
        /// request beyond the free slots is dropped rather than growing the array.
        /// </summary>
        private const int MAXPARTICLES = 3072;

        private Particle[] particles;

        private ParticleSpray[] particleSprays;

        /// <summary>
        /// Creates every Particle and ParticleSpray up front, so effects reuse these objects
        /// instead of allocating per call; the spray pool holds 32 entries.
        /// </summary>
        public ParticleManager()
        {
            //Create array of particles
            this.particles = new Particle[MAXPARTICLES];
            for (int loop = 0; loop < particles.Length; loop++)
            {
                this.particles[loop] = new Particle();
            }

            particleSprays = new ParticleSpray[32];
            for (int loop = 0; loop < particleSprays.Length; loop++)
            {
                particleSprays[loop] = new ParticleSpray();
            }
        }

        //-------------------------------------------- Specific Effects -------------------------------------------//
        /// <summary>
        /// Add particle effects for airplane trails
        /// </summary>
        /// <param name="position"></param>
        /// <param name="angle"></param>
        public void AddPlaneTrail(Vector2 position, float angle)
        {
            // Trail puffs use a negative moveSpeed, so they drift opposite to the given angle
            // (within 0.1 radians). Each grows from about 0.7 to a scale of 2 to 4 while its
            // colour moves toward a grey passed through Helpers.fadeColor with 0.
            this.AddParticle(new SpriteData[] { 
                Sprites.particles.smoke1,
                Sprites.particles.smoke2,
                Sprites.particles.smoke3,
            },
                position,
                Helpers.RandFloat(4f, 6f),
                Color.White,
                Helpers.fadeColor(new Color(192, 192, 192), 0),
                Helpers.RandFloat(0.6f, 0.8f),
                Helpers.RandFloat(2f, 4f),
                Helpers.RandFloat(-6f, 6f),
                Helpers.RandFloat(-2f, 2f),
                angle + Helpers.RandFloat(-0.1f, 0.1f),
                Helpers.RandFloat(-15f, -1f));
        }
        public void AddTinyPlaneTrail(Vector2 position, float angle)
        {
            // Smaller variant of the plane trail, with a wider heading spread of 0.3 radians, a
            // slower backward speed of 1 to 4, and an end colour of grey with alpha 64.
            this.AddParticle(new SpriteData[] { 
                Sprites.particles.smoke1,
                Sprites.particles.smoke2,
                Sprites.particles.smoke3,
            },
                position,
                Helpers.RandFloat(2f, 6f),
                Color.White,
                new Color(192, 192, 192, 64),
                Helpers.RandFloat(0.4f, 0.6f),
                Helpers.RandFloat(1f, 2f),
                Helpers.RandFloat(-6f, 6f),
                Helpers.RandFloat(-2f, 2f),
                angle + Helpers.RandFloat(-0.3f, 0.3f),
                Helpers.RandFloat(-4f, -1f));
        }

        /// <summary>
        /// Takes no heading: moveAngle is random in -6 to 6 and the speed is negative, so black
        /// puffs scatter in any direction while ending as fully transparent black.
        /// </summary>
        public void AddBlackTrail(Vector2 position)
        {
            this.AddParticle(new SpriteData[] {
                Sprites.particles.smoke1,
                Sprites.particles.smoke2,
                Sprites.particles.smoke3,
            },
                position,
                Helpers.RandFloat(2f, 3f),
                Color.Black,
                new Color(0, 0, 0, 0),
                Helpers.RandFloat(0.5f, 2f),
                Helpers.RandFloat(3f, 5f),
                Helpers.RandFloat(-6f, 6f),
                Helpers.RandFloat(-2f, 2f),
                Helpers.RandFloat(-6f, 6f),
                Helpers.RandFloat(-10f, -2f));
        }


        /// <summary>
        /// Add particle effects for fire trails for planes
        /// </summary>
        /// <param name="position"></param>
        /// <param name="angle"></param>
        public void AddFireTrail(Vector2 position, float angle)
        {
            // Three sparks per call, each with its own colour blended between two oranges by a
            // random fraction and placed within 4 units of position.
            for (int loop = 0; loop < 3; loop++)
            {
                Color color = Helpers.Lerp(new Color(255, 110, 000), new Color(255, 180, 000), Helpers.RandDouble());
                Vector2 pos = this.OffsetPosition(position, 4);
                // startAngle is the negated heading because Particle.Draw negates rotation again,
                // so the spark is drawn turned by angle plus jitter. Its negative speed sends it
                // backward along the heading.
                this.AddParticle(new SpriteData[] { 
                    Sprites.particles.spark
                },
                    pos,
                    Helpers.RandFloat(0.5f, 1),
                    color,
                    Helpers.fadeColor(color, 0),
                    3,
                    2,
                    angle * -1 + Helpers.RandFloat(-0.1f, 0.1f),
                    Helpers.RandFloat(-1, 1),
                    angle + Helpers.RandFloat(-0.1f, 0.1f),
                    Helpers.RandFloat(-15f, -8f));
            }
        }


        //Add Bubble trail for Water Speeders
        public void AddBubbleTrail(Vector2 position)
        {
            // One of the two bubble sprites is chosen per particle; a speed of 0 to 20 in a random
            // direction gives a slow spread while alpha drops to 128.
            this.AddParticle(new SpriteData[] { 
                Sprites.particles.TinyBubble,
                Sprites.particles.MicroBubble,
            },
                position,
                Helpers.RandFloat(2f, 3f),
                Color.White,
                new Color(255, 255, 255, 128),
                Helpers.RandFloat(0.9f, 1f),
                Helpers.RandFloat(0.9f, 0.9f),
                Helpers.RandFloat(-0.1f, 0.1f),
                Helpers.RandFloat(-1f, 1f),
                Helpers.RandFloat(-6f, 6f),
                Helpers.RandFloat(0f, 20f));
        }

        public void PowerupGlow(Vector2 position)
        {
            Color color = new Color(255, 224, 64);
            // A stationary glow: spin, heading and speed are all zero, so only scale (0.1 to 8)
            // and colour change over 1.5 seconds.
            this.AddParticle(new SpriteData[] { 
                    Sprites.particles.lightDonut
                },
                position,
                1.5f,
                color,
                Helpers.fadeColor(color, 0),
                0.1f,
                8f,
                0,
                0,
                0,
                0);
        }

        //Add Bursting Bubble Particles (for water bombs)
        public void AddBubblePop(Vector2 position)
        {
            // A quick 0.2-second flash of the donut sprite under the burst, growing from 1 to 4 as
            // alpha falls to 0.
            this.AddParticle(new SpriteData[] { 
                    Sprites.particles.lightDonut
                },
                position,
                0.2f,
                new Color(255, 255, 255, 128),
                new Color(255, 255, 255, 0),
                1f,
                4f,
                0,
                0,
                0,
                0);
            // 32 chunks start at random points within 48 units of the centre. Each uses the angle
            // Helpers.GetVectorAngle gives from the centre to its point as its heading, so at
            // speeds of 120 to 200 they fly along the line from the centre through their start
            // point.
            for (int loop = 0; loop < 32; loop++)
            {
                Vector2 pos = this.OffsetPosition(position, 48);
                float angle = Helpers.GetVectorAngle(position, pos);
                this.AddParticle(new SpriteData[] { 
                        Sprites.particles.bubbleChunk1,
                        Sprites.particles.bubbleChunk2,
                        Sprites.particles.bubbleChunk3,
                    },
                    pos,
                    Helpers.RandFloat(0.4f, 1),
                    Color.White,
                    Color.White,
                    Helpers.RandFloat(0.5f, 3f),
                    Helpers.RandFloat(0.2f, 0.2f),
                    Helpers.RandFloat(-6, 6),
                    Helpers.RandFloat(-16, 16),
                    angle,
                    Helpers.RandFloat(120, 200));
            }
        }

        public void AddCloud(Vector2 position)
        {
            // Uses moveAngle 2.355 radians and a base speed from Helpers.RandInt(96, 192); the
            // overload then adds heading jitter and extra speed.
            this.AddCloud(position, 2.355f, Helpers.RandInt(96, 192));
        }
        public void AddCloud(Vector2 position, float moveAngle, int moveSpeed)
        {
            // The end scale adds a RandFloat(0.2f, 1f) draw to the start scale. For example, a
            // start of 1.0 and a draw of 0.5 ends at scale 1.5 after the fixed 20-second lifetime.
            float startscale = Helpers.RandFloat(0.2f, 1.5f);
            float endscale = startscale + Helpers.RandFloat(0.2f, 1f);
            
            // Start and end tints are drawn independently between white and light grey, so a cloud
            // may lighten or darken as it ages.
            Color startcolor = Helpers.Lerp(new Color(255, 255, 255), new Color(192, 192, 192), Helpers.RandFloat(0f, 1f));
            Color endcolor = Helpers.Lerp(new Color(255, 255, 255), new Color(192, 192, 192), Helpers.RandFloat(0f, 1f));

            this.AddParticle(new SpriteData[] { 
                        Sprites.particles.cloud1,
                        Sprites.particles.cloud2,
                        Sprites.particles.cloud3,
                    },
                position,
                20,
                startcolor,
                endcolor,
                startscale,
                endscale,
                Helpers.RandFloat(-6f, 6f),
                Helpers.RandFloat(-0.6f, 0.6f),
                moveAngle + Helpers.RandFloat(-0.5f, 0.5f),
                moveSpeed + Helpers.RandInt(64));
        }

        /// <summary>
        /// Same donut as the bubble-pop flash, but fully opaque at the start, lasting 0.5 seconds,
        /// and with no chunks around it.
        /// </summary>
        public void AddBubbleStop(Vector2 position)
        {
            this.AddParticle(new SpriteData[] { 
                    Sprites.particles.lightDonut
                },
                position,
                0.5f,
                new Color(255, 255, 255, 255),
                new Color(255, 255, 255, 0),
                1f,
                4f,
                0,
                0,
                0,
                0);
        }

        //Add Explosion Particles
        public void AddExplosion(Vector2 position)
        {
            // 32 black smoke puffs are placed within 32 units and pushed outward along the
            // centre-to-point angle at 40 to 80. A smoke ring and an explosion sprite follow at
            // the centre, 34 particles in all.
            for (int loop = 0; loop < 32; loop++)
            {
                Vector2 pos = this.OffsetPosition(position, 32);
                float angle = Helpers.GetVectorAngle(position, pos);
                this.AddParticle(new SpriteData[] { 
                    Sprites.particles.smoke1,
                    Sprites.particles.smoke2,
                    Sprites.particles.smoke3,
                },
                        pos,
                        Helpers.RandFloat(0.2f, 0.9f),
                        Color.Black,
                        new Color(0, 0, 0, 0),
                        Helpers.RandFloat(0.5f, 2f),
                        Helpers.RandFloat(3f, 5f),
                        Helpers.RandFloat(-6f, 6f),
                        Helpers.RandFloat(-4f, 4f),
                        angle,
                        Helpers.RandFloat(40f, 80f));
            }
            // The ring does not move; it spins at a fixed -0.5 and grows from 1 to 4 while fading
            // to transparent black over 0.4 seconds.
            this.AddParticle(new SpriteData[] { 
                    Sprites.particles.smokeRing
                },
                position,
                0.4f,
                Color.Black,
                new Color(0, 0, 0, 0),
                1f,
                4f,
                Helpers.RandFloat(-6f, 6f),
                -0.5f,
                0f,
                0f);
            // The explosion sprite stays white and shrinks from 3.5 to 0.5 over 0.4 seconds, so it
            // reads as a flash collapsing inside the expanding ring.
            this.AddParticle(new SpriteData[] { 
                    Sprites.particles.explosion
                },
                position,
                0.4f,
                Color.White,
                Color.White,
                3.5f,
                0.5f,
                Helpers.RandFloat(-6f, 6f),
                Helpers.RandFloat(-2f, 2f),
                0f,
                0f);
        }

        public void AddMapHoverSparks(Vector2 position)
        {
            // OffsetRing puts all 7 sparks exactly 48 units out, so they start on a circle. The
            // negated heading as startAngle makes Draw show each spark pointed along its path, and
            // endSize 0 shrinks it away.
            for (int loop = 0; loop < 7; loop++)
            {
                Vector2 pos = this.OffsetRing(position, 48);
                float angle = Helpers.GetVectorAngle(position, pos);
                this.AddParticle(new SpriteData[] { 
                    Sprites.particles.spark,
                },
                        pos,
                        Helpers.RandFloat(0.4f, 0.8f),
                        new Color(255, 255, 255),
                        new Color(255, 255, 255),
                        Helpers.RandFloat(1f, 4f),
                        0f,
                        angle * -1,
                        Helpers.RandFloat(-2f, 2f),
                        angle,
                        Helpers.RandFloat(50f, 150f));
            }
        }

        public void AddGoodieGet(Vector2 position)
        {
            // Layers a wide glow, an expanding donut, a 16-puff cloud burst and a counter-spinning
            // spoke, then starts a one-second spray.
            Color goldenrod = new Color(255, 250, 190);
            this.AddParticle(new SpriteData[] { 
                Sprites.particles.glow32,
            },
                    position,
                    0.4f,
                    goldenrod,
                    Helpers.fadeColor(goldenrod, 0),
                    2,
                    12,
                    0,
                    0,
                    0,
                    0);
            this.AddParticle(new SpriteData[] { 
                Sprites.particles.lightDonut,
            },
                    position,
                    0.9f,
                    goldenrod,
                    Helpers.fadeColor(goldenrod, 0),
                    0.5f,
                    4f,
                    0,
                    0,
                    0,
                    0);
            this.AddCloudExplosion(position);
            
            this.AddParticle(new SpriteData[] { 
                Sprites.particles.lightSpoke,
            },
                    position,
                    0.7f,
                    goldenrod,
                    Helpers.fadeColor(goldenrod, 0),
                    0.3f,
                    1.5f,
                    Helpers.RandFloat(-6f, 6f),
                    -2.5f,
                    0,
                    0);
            // The spray fires on its first update and then every 0.3 seconds. With steady frames
            // of 1/60 second, firings land near 0, 0.3, 0.6 and 0.9 seconds before totalTime runs
            // out, and each firing adds two sparks through OnGoodieSparks.
            this.AddParticleSpray(position, 1, 0.3f, OnGoodieSparks);
        }

        //Add boss explosion
        public void AddBossExplosion(Vector2 position)
        {
            // A one-second spray firing every 0.2 seconds; with steady 1/60-second frames that
            // gives about five firings. Each goes through OnExplosion for a sound and a black
            // burst at a jittered point.
            this.AddParticleSpray(position, 1, 0.2f, OnExplosion);
        }

        private void OnExplosion(object sender, EventArgs e)
        {
            // This handler is only registered through AddParticleSpray, and ParticleSpray raises
            // its event with itself as sender, so the cast holds.
            ParticleSpray spray = (ParticleSpray)sender;
            Vector2 position = spray.Position;

            Helpers.PlaySound(Assets.sound.maraca, Helpers.RandFloat(0, 1));

            // Position is a copy of a Vector2 struct, so jittering it by up to 24 horizontally and
            // 32 vertically leaves the spray's own centre unchanged for later firings.
            position.X += Helpers.RandFloat(-24, 24);
            position.Y += Helpers.RandFloat(-32, 32);

            AddBlackBurst(position);
        }

        /// <summary>
        /// particles for boss explosions
        /// </summary>
        /// <param name="position"></param>
        public void AddBlackBurst(Vector2 position)
        {
            // A heavier version of AddExplosion's smoke: 16 puffs with larger start and end
            // scales, plus a ring lasting 0.9 seconds that grows to 6.
            for (int loop = 0; loop < 16; loop++)
            {
                Vector2 pos = this.OffsetPosition(position, 32);
                float angle = Helpers.GetVectorAngle(position, pos);
                this.AddParticle(new SpriteData[] { 
                    Sprites.particles.smoke1,
                    Sprites.particles.smoke2,
                    Sprites.particles.smoke3,
                },
                        pos,
                        Helpers.RandFloat(0.2f, 0.9f),
                        Color.Black,
                        new Color(0, 0, 0, 0),
                        Helpers.RandFloat(1.5f, 3f),
                        Helpers.RandFloat(4f, 7f),
                        Helpers.RandFloat(-6f, 6f),
                        Helpers.RandFloat(-4f, 4f),
                        angle,
                        Helpers.RandFloat(40f, 80f));
            }
            this.AddParticle(new SpriteData[] { 
                    Sprites.particles.smokeRing
                },
                position,
                0.9f,
                Color.Black,
                new Color(0, 0, 0, 0),
                1f,
                6f,
                Helpers.RandFloat(-6f, 6f),
                -0.5f,
                0f,
                0f);
        }

        public void AddWallSmoke(Vector2 position)
        {
            // 16 light-grey puffs on a 24-unit ring, pushed outward at 50 to 100 while ending as
            // transparent mid-grey.
            for (int loop = 0; loop < 16; loop++)
            {
                Vector2 pos = this.OffsetRing(position, 24);
                float angle = Helpers.GetVectorAngle(position, pos);
                this.AddParticle(new SpriteData[] { 
                    Sprites.particles.smoke1,
                    Sprites.particles.smoke2,
                    Sprites.particles.smoke3,
                },
                        pos,
                        Helpers.RandFloat(0.4f, 0.8f),
                        new Color(224, 224, 224),
                        new Color(128, 128, 128, 0),
                        Helpers.RandFloat(1f, 2.5f),
                        Helpers.RandFloat(3f, 5f),
                        Helpers.RandFloat(-6f, 6f),
                        Helpers.RandFloat(-2f, 2f),
                        angle,
                        Helpers.RandFloat(50f, 100f));
            }
        }

        //Add Cloud Explosion
        public void AddCloudExplosion(Vector2 position)
        {
            // Same pattern as the wall smoke, but white, longer-lived (0.7 to 1.5 seconds) and
            // faster (100 to 150); AddGoodieGet uses it inside its own burst.
            for (int loop = 0; loop < 16; loop++)
            {
                Vector2 pos = this.OffsetRing(position, 24);
                float angle = Helpers.GetVectorAngle(position, pos);
                this.AddParticle(new SpriteData[] { 
                    Sprites.particles.smoke1,
                    Sprites.particles.smoke2,
                    Sprites.particles.smoke3,
                },
                        pos,
                        Helpers.RandFloat(0.7f, 1.5f),
                        Color.White,
                        new Color(224, 224, 224, 0),
                        Helpers.RandFloat(1f, 2.5f),
                        Helpers.RandFloat(3f, 5f),
                        Helpers.RandFloat(-6f, 6f),
                        Helpers.RandFloat(-2f, 2f),
                        angle,
                        Helpers.RandFloat(100f, 150f));
            }
        }

        public void AddGoodieFinal(Vector2 position)
        {
            Color goldenrod = new Color(255, 240, 170);
            // Four spokes grow from a near-zero scale of 0.01. The gold pair spins at -1 and -0.2
            // and the maroon pair at 1 and 0.2, so they turn against each other at different
            // rates.
            this.AddParticle(new SpriteData[] { 
                    Sprites.particles.lightSpoke
                },
                    position,
                    2,
                    goldenrod,
                    Helpers.fadeColor(goldenrod, 0),
                    0.01f,
                    4,
                    Helpers.RandFloat(-6f, 6f),
                    -1,
                    0,
                    0);
            this.AddParticle(new SpriteData[] { 
                    Sprites.particles.lightSpoke
                },
                    position,
                    1.5f,
                    goldenrod,
                    Helpers.fadeColor(goldenrod, 0),
                    0.01f,
                    8,
                    Helpers.RandFloat(-6f, 6f),
                    -0.2f,
                    0,
                    0);

            Color maroon = new Color(170, 50, 80);
            this.AddParticle(new SpriteData[] { 
                    Sprites.particles.lightSpoke
                },
                    position,
                    2,
                    maroon,
                    Helpers.fadeColor(maroon, 0),
                    0.01f,
                    5,
                    Helpers.RandFloat(-6f, 6f),
                    1,
                    0,
                    0);
            this.AddParticle(new SpriteData[] { 
                    Sprites.particles.lightSpoke
                },
                    position,
                    1.5f,
                    maroon,
                    Helpers.fadeColor(maroon, 0),
                    0.01f,
                    9,
                    Helpers.RandFloat(-6f, 6f),
                    0.2f,
                    0,
                    0);
            Color transYellow = new Color(255, 250, 190);
            // The donut starts from the yellow passed through fadeColor with 0.8, ends with 0, and
            // grows from 1 to 7 over 2 seconds.
            this.AddParticle(new SpriteData[] { 
                    Sprites.particles.lightDonut
                },
                    position,
                    2,
                    Helpers.fadeColor(transYellow, 0.8f),
                    Helpers.fadeColor(transYellow, 0),
                    1,
                    7,
                    0,
                    0,
                    0,
                    0);

            // 64 stars start on a 32-unit ring and fly outward for 3 to 6 seconds; endSize 0
            // shrinks each to nothing as it goes.
            for (int loop = 0; loop < 64; loop++)
            {
                Vector2 pos = this.OffsetRing(position, 32);
                float angle = Helpers.GetVectorAngle(position, pos);
                Color color = Helpers.Lerp(new Color(240, 220, 110), new Color(255, 160, 0), Helpers.RandDouble());
                this.AddParticle(new SpriteData[] { 
                    Sprites.particles.star
                },
                        pos,
                        Helpers.RandFloat(3f, 6f),
                        color,
                        color,
                        Helpers.RandFloat(0.5f, 1f),
                        0,
                        Helpers.RandFloat(-6f, 6f),
                        Helpers.RandFloat(-4f, 4f),
                        angle,
                        Helpers.RandFloat(40f, 90f));
            }

            // 128 sparks start on a 16-unit ring. startAngle is the negated heading and angleSpeed
            // is 0, so each stays drawn along its path, and equal start and end scale keeps its
            // size fixed while only colour changes.
            for (int loop = 0; loop < 128; loop++)
            {
                Vector2 pos = this.OffsetRing(position, 16);
                float angle = Helpers.GetVectorAngle(position, pos);
                float scale = Helpers.RandFloat(1, 3f);

                Color color = GetBrightColor();
                this.AddParticle(new SpriteData[] { 
                    Sprites.particles.spark
                },
                        pos,
                        Helpers.RandFloat(4f, 9f),
                        Helpers.fadeColor(color, 0.5f),
                        Helpers.fadeColor(color, 0f),
                        scale,
                        scale,
                        angle * -1,
                        0,
                        angle,
                        Helpers.RandFloat(30f, 120f));
            }
        }

        private Color GetBrightColor()
        {
            // The array is rebuilt on each call, and Helpers.RandInt(goodiecolors.Length) supplies
            // the index, so the pick relies on it returning a value below 3.
            Color[] goodiecolors = {
                Color.Yellow,
                new Color(255, 170, 0),
                new Color(255, 110, 000),
            };
            int index = Helpers.RandInt(goodiecolors.Length);
            return goodiecolors[index];
        }

        //Position offset
        private Vector2 OffsetPosition(Vector2 basePosition, float distance)
        {
            // Picks a radius via Helpers.Lerp from 0.1 to distance and a random angle in -6 to 6,
            // so the point can land anywhere inside the disc. For example, distance 32 and a
            // fraction of 0.5 give a radius of about 16.
            distance = Helpers.Lerp(0.1f, distance, Helpers.RandDouble());
            Vector2 offset = Helpers.GetAngledVector(distance, Helpers.RandFloat(-6f, 6f));
            return basePosition + offset;
        }
        //Position offset (ring)
        private Vector2 OffsetRing(Vector2 basePosition, float distance)
        {
            // Unlike OffsetPosition, this keeps the full distance, so every point lands on a
            // circle of that radius around basePosition.
            Vector2 offset = Helpers.GetAngledVector(distance, Helpers.RandFloat(-6f, 6f));
            return basePosition + offset;
        }

        public void AddWaterSpark(Vector2 position, int radius)
        {
            // radius caps the offset from position; the spark then barely moves, at a speed of 1
            // to 10 along a heading within 0.2 radians of zero.
            Vector2 offset = this.OffsetPosition(position, radius);

            Color white = Helpers.Lerp(new Color(180,220,255,128), new Color(255, 255, 255, 128), Helpers.RandDouble());
            // When Helpers.RandInt(20) returns 0, the half-transparent blue-white blend is
            // replaced by opaque white, giving an occasional brighter spark.
            if (Helpers.RandInt(20) == 0)
            {
                white = Color.White;
            }

            this.AddParticle(new SpriteData[] { 
                    Sprites.particles.starTiny
                },
                offset,
                Helpers.RandFloat(1, 4f),
                white,
                white,
                Helpers.RandFloat(0.5f, 1),
                0,
                Helpers.RandFloat(-6f, 6f), Helpers.RandFloat(-6, 6),
                Helpers.RandFloat(-0.2f, 0.2f),
                Helpers.RandFloat(1f, 10f));
        }

        private void GoodieSpark(Vector2 position)
        {
            // Two tiny stars per firing, set within 40 units of the spray centre and moving
            // outward at 20 to 40.
            for (int loop = 0; loop < 2; loop++)
            {
                Vector2 pos = this.OffsetPosition(position, 40);
                float angle = Helpers.GetVectorAngle(position, pos);
                Color color = Helpers.Lerp(new Color(240, 220, 110), Color.White, Helpers.RandDouble());

                this.AddParticle(new SpriteData[] { 
                    Sprites.particles.starTiny
                },
                        pos,
                        Helpers.RandFloat(2, 3),
                        color,
                        color,
                        Helpers.RandFloat(1, 1.5f),
                        0,
                        Helpers.RandFloat(-6f, 6f), Helpers.RandFloat(-4, 4),
                        angle,
                        Helpers.RandFloat(20, 40));
            }
        }

        private void OnGoodieSparks(object sender, EventArgs e)
        {
            // Reads the centre from the spray that fired, so the sparks keep appearing around the
            // spot passed to AddGoodieGet.
            ParticleSpray spray = (ParticleSpray)sender;
            GoodieSpark(spray.Position);
        }


        public void AddParticleSpray(Vector2 position, float totaltime, float intervaltime, EventHandler ev)
        {
            int nextIndex = 0;
            // When all 32 spray slots are active, the request is dropped and ev is never called.
            bool result = GetAvailableParticleSpray(out nextIndex);
            if(result == false) return;

            // Initialize replaces any handler the slot held and restarts its interval count, so a
            // reused slot fires on its first update.
            particleSprays[nextIndex].Initialize(position, totaltime, intervaltime, ev);
        }


        //Add a Particle to the system
        public void AddParticle(SpriteData[] spriteArray, Vector2 position, float lifetime, Color startColor, Color endColor, float startSize, float endSize, float startAngle, float angleSpeed, float moveAngle, float moveSpeed)
        {
            int nextIndex = 0;
            // A full pool drops the particle before any sprite is chosen, so heavy effects lose
            // particles rather than failing.
            bool result = GetAvailableParticle(out nextIndex);
            if (result == false) return;

            int imageIndex;
            // spriteArray needs at least one entry, since a length of 0 also takes index 0. With
            // several sprites, one is chosen per particle, so a single effect mixes smoke shapes.
            if (spriteArray.Length <= 1)
            {
                imageIndex = 0;
            }
            else
            {
                imageIndex = Helpers.RandInt(spriteArray.Length);
            }

            this.particles[nextIndex].Initialize(spriteArray[imageIndex], position, lifetime, startColor, endColor, startSize, endSize, startAngle, angleSpeed, moveAngle, moveSpeed);
        }

        private bool GetAvailableParticle(out int index)
        {
            // Scans from index 0 and returns the first inactive slot, so slots near the start are
            // reused first; with a full pool the scan passes all 3072 entries before returning
            // false.
            for (int loop = 0; loop < this.particles.Length; loop++)
            {
                if (this.particles[loop].IsActive == false)
                {
                    index = loop;
                    return true;
                }
            }
            index = -1;
            return false;
        }

        private bool GetAvailableParticleSpray(out int index)
        {
            for (int loop = 0; loop < this.particleSprays.Length; loop++)
            {
                if (this.particleSprays[loop].IsActive == false)
                {
                    index = loop;
                    return true;
                }
            }
            index = -1;
            return false;
        }

        /// <summary>
        /// Reset the particle system, i.e., kill all particles
        /// </summary>
        public void Reset()
        {
            // Deactivating the sprays as well stops any pending OnExplosion or OnGoodieSparks
            // firings from adding particles after the reset.
            for (int loop = 0; loop < this.particles.Length; loop++)
            {
                this.particles[loop].Reset();
            }
            for (int loop = 0; loop < this.particleSprays.Length; loop++)
            {
                this.particleSprays[loop].Reset();
            }
        }

        /// <summary>
        /// This method updates all Particles currently in the system
        /// </summary>
        public void Update(float elapsedTime)
        {
            // Particles update before sprays, so particles a spray adds this frame keep their
            // start values until the next Update.
            for (int loop = 0; loop < this.particles.Length; loop++)
            {
                this.particles[loop].Update(elapsedTime);
            }
            for (int loop = 0; loop < this.particleSprays.Length; loop++)
            {
                this.particleSprays[loop].Update(elapsedTime);
            }
        }

        public void Draw(float elapsedTime)
        {
            // Calls Draw in pool order; inactive particles return at once.
            for (int loop = 0; loop < this.particles.Length; loop++)
            {
                this.particles[loop].Draw();
            }
        }
    }
}
