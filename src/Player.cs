/*
 * Drives one player's plane through a state cycle: normal flight, dead (a short limbo),
 * bubbleEnter (a bubble glides in from a side edge to near the centre), bubbleWander (protected
 * flight ending in a pop back to normal), and a final gameOver. UpdateInput either runs a
 * wall-bounce turn or reads the gamepad into the heading and thrustTransition. Update then moves
 * the plane from those values, checks walls and drives sounds, trails and engine jigglers.
 * UpdateBubbleCollision scores bubble hits only in normal flight, KillPlayer starts the respawn
 * cycle, and Draw renders what the state allows.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework.Audio;

namespace TalnoNo
{
    public class Player
    {
        /// <summary>
        /// normal is the only state that collects bubbles and is clamped to the screen. dead and
        /// bubbleEnter hold off regular movement while their timers run. bubbleWander flies
        /// normally under a drawn safety bubble.
        /// </summary>
        public enum PlayerState
        {
            normal,
            dead,
            bubbleEnter,
            bubbleWander,
            gameOver,
        }

        const float GRACEPERIOD = 0.7f;

        /// <summary>
        /// Durations passed to Helpers.GetDelta by Thrust and Decelerate to ramp thrustTransition
        /// up and down.
        /// </summary>
        const float ACCELERATIONTIME = 0.2f;
        const float DECELERATIONTIME = 0.7f;
        /// <summary>
        /// Heading change per second in RotateLeft and RotateRight: FASTTURNSPEED at zero thrust,
        /// TURNSPEED at full thrust, so a slow plane turns harder (4 against 2.5 radians per
        /// second).
        /// </summary>
        const float TURNSPEED = 2.5f;
        const float FASTTURNSPEED = 4.0f;
        /// <summary>
        /// Never feeds into speed in this file; it serves as a 32-unit distance in the left clamp
        /// in Update, the wall tests in BorderCheck and the bob height in UpdateBubbleEnter.
        /// </summary>
        const float BONUSSPEED = 32;

        /// <summary>
        /// Speed range used by Update: thrustTransition 0 gives MINSPEED, 1 gives the result of
        /// GetMaxSpeed (MAXSPEED or 228).
        /// </summary>
        const float MAXSPEED = 196;
        const float MINSPEED = 24;

        const float BOUNCETURNSPEED = 8;

        /// <summary>
        /// Half of this (32) is the plane's collision radius and screen-edge margin; the whole is
        /// how far off-screen a respawn bubble starts.
        /// </summary>
        const int PLANESIZE = 64;

        /// <summary>
        /// ActivateSparkles starts a MAXSPARKLETIME countdown, during which UpdateSparkles emits
        /// hover sparks each time the MAXSPARKLESUBTIME sub-countdown runs out.
        /// </summary>
        const float MAXSPARKLETIME = 5f;
        const float MAXSPARKLESUBTIME = 0.02f;

        const int BUFFERSIZE = 5;

        public float GracePeriod
        {
            get { return gracePeriod; }
        }

        /// <summary>
        /// Starts at 1 and is set back to 1 by ResetGracePeriod; Update lowers it toward 0 using
        /// GRACEPERIOD, and while it is above 0 a non-immediate KillPlayer only rumbles.
        /// </summary>
        float gracePeriod = 1; 
        public float pointTransition = 1;
        /// <summary>
        /// Throttles UpdateBubbleCollision: starting at 1 lets the first call test at once, after
        /// which it drops to 0 and must climb back to 1 before the next test.
        /// </summary>
        float bubbleCollisionTimer = 1;
        /// <summary>
        /// Respawn limbo progress: KillPlayer(false) sets it to 0 and UpdateDeadState raises it to
        /// 1. KillPlayer(true) leaves it alone, so from its starting 1, or after any finished
        /// limbo, the dead state ends on the next update.
        /// </summary>
        float limboTimer = 1;

        public string name;

        /// <summary>
        /// Changed by Initialize, UpdateBubbleCollision and DeductPoints; GetMaxSpeed compares it
        /// across players.
        /// </summary>
        int points;
        public int Points
        {
            get { return points; }
        }

        public int lastPoints = 0;

        public int portraitIndex = 0;

        public PlayerState playerState;

        Vector2 position;
        public Vector2 Position
        {
            get { return position; }
            set { position = value; }
        }
        float angle;
        public float Angle
        {
            get { return angle; }
            set { angle = value; }
        }

        /// <summary>
        /// Thrust ramp from 0 to 1, shared by movement speed, turn rate, trail rate and engine glow
        /// size.
        /// </summary>
        float thrustTransition = 0;

        float particleTimer;

        /// <summary>
        /// Previous update's thrust, compared with isThrusting in UpdateSounds so the engine start
        /// and stop sounds fire once per edge.
        /// </summary>
        bool wasThrusting = false;

        /// <summary>
        /// Looping engine cue, fetched in the constructor and again in UpdateSounds if it is null;
        /// this class only pauses it, so a later thrust resumes it.
        /// </summary>
        Cue loopsound;

        /// <summary>
        /// turnTransition rises while the heading moves by at least 0.01 between updates and falls
        /// while it holds still; lastAngle keeps the previous heading for that test.
        /// </summary>
        float lastAngle;
        float turnTransition;

        float sparkleTimer = 0;
        float sparkleSubTimer = 0;

        Color color;
        public Color playerColor
        {
            get { return color; }
        }

        /// <summary>
        /// Wall-bounce turn state: BorderCheck and HitBorder fill it, and UpdateInput animates the
        /// heading with borderTimer while borderTransition is set. During that time Update skips
        /// movement and wall checks.
        /// </summary>
        bool borderTransition = false;
        float borderTargetAngle;
        float borderBaseAngle;
        float borderTimer = 0;
        bool borderRotateClockwise;

        /// <summary>
        /// bubbleTimer is shared by both bubble phases and restarts at 0 on entering each.
        /// KillPlayer chooses the enter and target positions.
        /// </summary>
        float bubbleTimer;
        Vector2 bubbleEnterPos;
        Vector2 bubbleTargetPos;

        /// <summary>
        /// Two engine attachments, updated each frame from the plane's position and heading; their
        /// positions anchor the trail particles and engine glows.
        /// </summary>
        Jiggler[] jigglers;

        /// <summary>
        /// Gamepad slot read by UpdateJoyControls and used for rumble and the control tip.
        /// </summary>
        public int controlIndex = 0;

        /// <summary>
        /// Seconds of rumble left; UpdateRumble stops the rumble when it runs out.
        /// </summary>
        float rumbleTimer = 0;

        public Player(Color color, int index)
        {
            controlIndex = index;

            this.color = color;

            // Offsets (9, -10) and (-9, -10) go to the two Jiggler instances, one per side.
            jigglers = new Jiggler[2] { new Jiggler(Sprites.plane.Engine, new Vector2(9, -10)), new Jiggler(Sprites.plane.Engine, new Vector2(-9, -10)) };

            loopsound = Assets.audioManager.GetSound(Assets.sound.engine);

        }

        /// <summary>
        /// Resets score and state for a new round; position, heading and timers keep their values.
        /// </summary>
        public void Initialize()
        {
            points = 0;
            playerState = PlayerState.normal;
        }

        /// <summary>
        /// Returns 228 instead of MAXSPEED when no other player holds fewer points, that is to the
        /// lowest or tied-lowest score. With scores 3 and 5, the player on 3 sees no lower score
        /// and gets 228, while the player on 5 sees 3 and gets 196. Equal scores give every player
        /// 228, and a single player gets MAXSPEED.
        /// </summary>
        private float GetMaxSpeed()
        {
            if(Constants.players.Count <= 1)
            {
                return MAXSPEED;
            }

            bool isFront = true;
            for (int i = 0; i < Constants.players.Count; i++)
            {
                if (Constants.players[i] != this && Constants.players[i].points < points)
                    isFront = false;
            }
            if(isFront)
            {
                return 228f;
            }
            return MAXSPEED;
        }

        /// <summary>
        /// Starts rumble on this pad and arms a 0.2 s countdown; calling again restarts the
        /// countdown.
        /// </summary>
        public void DoRumble()
        {
            rumbleTimer = 0.2f;
            Assets.screenManager.inputmanager.StartRumble(controlIndex);
        }

        /// <summary>
        /// KillRumble is issued once, on the update where the countdown reaches zero or below.
        /// </summary>
        public void UpdateRumble(float elapsedTime)
        {
            if (rumbleTimer > 0)
            {
                rumbleTimer -= elapsedTime;
                if (rumbleTimer <= 0)
                {
                    Assets.screenManager.inputmanager.KillRumble(controlIndex);
                }
            }
        }

        /// <summary>
        /// Grace decay and sounds run in every live state. dead and bubbleEnter return early while
        /// their timers run, so the plane does not move; bubbleWander's result is ignored, so it
        /// keeps flying. The update that finishes a phase falls through to the rest of the method.
        /// </summary>
        public void Update(float elapsedTime, List<Bubble> bubbles)
        {
            if (playerState == PlayerState.gameOver) { return; }

            if (gracePeriod > 0)
            {
                gracePeriod = Helpers.Clamp(gracePeriod - Helpers.GetDelta(elapsedTime, GRACEPERIOD), 0, 1);
            }

            UpdateSounds(elapsedTime);

            if (playerState == PlayerState.dead)
            {
                if (UpdateDeadState(elapsedTime)) return;
            }
            else if (playerState == PlayerState.bubbleEnter)
            {
                if (UpdateBubbleEnter(elapsedTime)) return;
            }
            else if (playerState == PlayerState.bubbleWander)
            {
                UpdateBubbleWander(elapsedTime);
            }

            UpdateSparkles(elapsedTime);
            UpdateTrail(elapsedTime);
           
            if (!borderTransition)
            {
                // Speed blends from MINSPEED (24) at no thrust up to GetMaxSpeed at full thrust.
                // Angle 0 moves toward +X and positive angles move toward +Y. Skipping this block
                // during a bounce turn also keeps BorderCheck from firing again mid-turn.
                float speed = Helpers.Lerp(MINSPEED, GetMaxSpeed(), thrustTransition);
                position.Y += (float)Math.Sin(angle) * speed * elapsedTime;
                position.X += (float)Math.Cos(angle) * speed * elapsedTime;

                BorderCheck(elapsedTime);
            }

            UpdateJigglers(elapsedTime);

            // Only normal flight is clamped to the playfield: X between 32 and width - 32, and Y
            // between TOPMARGIN + 32 and height - 32. Bubble states are not clamped, which lets
            // bubbleEnter start off-screen.
            if (playerState == PlayerState.normal)
            {
                position.X = Helpers.Clamp(position.X, BONUSSPEED, Assets.screenManager.Game1.GraphicsDevice.Viewport.Width - (PLANESIZE / 2));
                position.Y = Helpers.Clamp(position.Y, (PLANESIZE / 2) + Constants.TOPMARGIN, Assets.screenManager.Game1.GraphicsDevice.Viewport.Height - (PLANESIZE / 2));
            }
        }

        /// <summary>
        /// Pauses the engine loop rather than stopping it, so UpdateSounds can resume it later.
        /// </summary>
        public void KillAllSounds()
        {
            if (loopsound != null)
            {
                if (loopsound.IsPlaying)
                {
                    loopsound.Pause();
                }
            }
        }

        private void UpdateSounds(float elapsedTime)
        {
            if (Math.Abs(angle - lastAngle) < 0.01f)
            {
                turnTransition = Helpers.Clamp(turnTransition - Helpers.GetDelta(elapsedTime, 0.5f), 0, 1);
            }
            else
            {
                turnTransition = Helpers.Clamp(turnTransition + Helpers.GetDelta(elapsedTime, 0.3f), 0, 1);
            }
            lastAngle = angle;


            // While dead or entering in a bubble, the engine is silenced and wasThrusting is
            // cleared, so thrust held when flight resumes counts as a fresh start edge.
            if (playerState == PlayerState.bubbleEnter || playerState == PlayerState.dead)
            {
                if (loopsound != null)
                {
                    if (loopsound.IsPlaying)
                    {
                        loopsound.Pause();
                    }
                }

                wasThrusting = false;
            }
            else
            {
                // Rising edge of thrust: a cue that is not playing is started, a paused one is
                // resumed, and the start sound plays once.
                if (!wasThrusting && isThrusting)
                {
                    wasThrusting = true;
                    if(loopsound == null)
                    {
                        loopsound = Assets.audioManager.GetSound(Assets.sound.engine);
                    }
                    if (loopsound != null)
                    {
                        if (!loopsound.IsPlaying)
                        {
                            loopsound.Play();
                        }
                        else if (loopsound.IsPaused)
                        {
                            loopsound.Resume();
                        }
                    }
                    Helpers.PlaySound(Assets.sound.enginestart);
                }
                else if (wasThrusting && !isThrusting)
                {
                    // Falling edge of thrust: the loop is paused and the stop sound plays once.
                    wasThrusting = false;
                    if (loopsound != null)
                    {
                        loopsound.Pause();
                    }
                    Helpers.PlaySound(Assets.sound.enginestop);
                }
            }
        }

        /// <summary>
        /// Runs only while the ActivateSparkles countdown lasts; the sub-timer is refilled to
        /// MAXSPARKLESUBTIME after each burst.
        /// </summary>
        private void UpdateSparkles(float elapsedTime)
        {
            if (sparkleTimer > 0f)
            {
                sparkleTimer -= elapsedTime;
                sparkleSubTimer -= elapsedTime;
                if (sparkleSubTimer <= 0)
                {
                    sparkleSubTimer = MAXSPARKLESUBTIME;
                    Assets.particleManager.AddMapHoverSparks(position);
                }

            }
        }

        /// <summary>
        /// Emits engine trail particles in bursts. particleTimer climbs using a short duration
        /// (0.04) while any thrust remains, a long one (0.4) at rest and 0.1 in bubble states. Each
        /// time it reaches 1 it resets and every jiggler emits once.
        /// </summary>
        private void UpdateTrail(float elapsedTime)
        {
            if (!ShouldUpdateJigglers()) { return; }

            float targetTime = thrustTransition > 0 ? 0.04f : 0.4f;
            if (IsBubbleState()) { targetTime = 0.1f; }

            particleTimer = Helpers.Clamp(particleTimer + Helpers.GetDelta(elapsedTime, targetTime), 0, 1);

            if (particleTimer >= 1)
            {
                particleTimer = 0;

                for (int i = 0; i < jigglers.Length; i++)
                {
                    // The emission point is the jiggler position shifted by GetAngledVector(-10,
                    // angle). Normal flight leaves a plane trail, plus fire while thrust is held;
                    // bubble states leave bubble particles.
                    Vector2 pos = jigglers[i].Position;
                    pos += Helpers.GetAngledVector(-10, angle);
                    if (playerState != PlayerState.bubbleEnter && playerState != PlayerState.bubbleWander)
                    {
                        Assets.particleManager.AddPlaneTrail(pos, angle);
                        if (isThrusting)
                        {
                            Assets.particleManager.AddFireTrail(pos, angle);
                        }
                    }
                    else
                    {
                        Assets.particleManager.AddBubbleTrail(pos);
                    }
                }
            }

        }

        public void ActivateSparkles()
        {
            sparkleTimer = MAXSPARKLETIME;
        }

        /// <summary>
        /// Cancels any remaining sparkle countdown.
        /// </summary>
        public void KillSparks()
        {
            if (sparkleTimer > 0f)
            {
                sparkleTimer = 0f;
            }
        }

        /// <summary>
        /// Guards every jiggler loop against a null or empty array.
        /// </summary>
        private bool ShouldUpdateJigglers()
        {
            if (jigglers == null) { return false; }
            if (jigglers.Length <= 0) { return false; }
            return true;
        }

        private void UpdateJigglers(float elapsedTime)
        {
            if (!ShouldUpdateJigglers()) { return; }

            for (int i = 0; i < jigglers.Length; i++)
            {
                jigglers[i].Update(elapsedTime, position, angle);
            }
        }

        /// <summary>
        /// Returns true while the limbo wait runs, which makes Update skip the rest of the frame.
        /// When the wait completes, it plays the bubble sound, restarts bubbleTimer, switches to
        /// bubbleEnter and returns false.
        /// </summary>
        private bool UpdateDeadState(float elapsedTime)
        {
            limboTimer = Helpers.Clamp(limboTimer + Helpers.GetDelta(elapsedTime, 2f), 0, 1);
            if (limboTimer < 1) { return true; }
            Helpers.PlaySound(Assets.sound.bubblemake);
            bubbleTimer = 0;
            playerState = PlayerState.bubbleEnter;

            return false;
        }

        /// <summary>
        /// Respawn start is one PLANESIZE beyond the left or right screen edge, chosen by one
        /// random draw, at a height from Helpers.RandInt(0, height).
        /// </summary>
        Vector2 GetRandomEnterPos()
        {
            Vector2 pos = new Vector2(0, 0);
            //All players come from the sides, just to reduce "spawn camping"
            if (Helpers.RandInt(2) == 0)
            {
                pos.X = -PLANESIZE;
            }
            else
            {
                pos.X = Assets.screenManager.Game1.GraphicsDevice.Viewport.Width + PLANESIZE;
            }
            pos.Y = Helpers.RandInt(0, Assets.screenManager.Game1.GraphicsDevice.Viewport.Height);

            return pos;
        }

        /// <summary>
        /// Respawn target lies near the centre, offset by RandInt between minus and plus a fifth of
        /// each dimension. On a 1280x720 viewport that is X around 640 ± 256 and Y around 360 ±
        /// 144, with the fifths rounded down by integer division.
        /// </summary>
        Vector2 GetRandomTargetPos()
        {
            int w = Assets.screenManager.Game1.GraphicsDevice.Viewport.Width;
            int h = Assets.screenManager.Game1.GraphicsDevice.Viewport.Height;

            return new Vector2((w / 2 + Helpers.RandInt(-w / 5, w / 5)), (h / 2 + Helpers.RandInt(-h / 5, h / 5)));
        }

        /// <summary>
        /// Glides the plane from bubbleEnterPos to bubbleTargetPos, eased by smoothstep on
        /// bubbleTimer and bobbed vertically by Pulse(BONUSSPEED, 3). Returns true until the glide
        /// completes. It then emits stop particles and sound, restarts bubbleTimer for the wander
        /// phase and clears the stretch-sound flag.
        /// </summary>
        private bool UpdateBubbleEnter(float elapsedTime)
        {
            bubbleTimer = Helpers.Clamp(bubbleTimer + Helpers.GetDelta(elapsedTime, 4f), 0, 1);

            position = Helpers.Lerp(bubbleEnterPos, bubbleTargetPos, Helpers.smoothstep(bubbleTimer));

            position.Y += Helpers.Pulse(BONUSSPEED, 3);

            if (bubbleTimer < 1) { return true; }

            Assets.particleManager.AddBubbleStop(position);
            Helpers.PlaySound(Assets.sound.bubblestop);
            bubbleTimer = 0;
            playerState = PlayerState.bubbleWander;
            playedStretchSound = false;

            return false;
        }

        /// <summary>
        /// Makes the stretch sound play once per wander phase; UpdateBubbleEnter clears it.
        /// </summary>
        bool playedStretchSound = false;

        /// <summary>
        /// Runs a second bubbleTimer pass while the plane flies normally. Past 0.73 it plays the
        /// stretch sound once, matching the blinking in DrawSafetyBubble, and at 1 it pops the
        /// bubble and returns to normal.
        /// </summary>
        private bool UpdateBubbleWander(float elapsedTime)
        {
            bubbleTimer = Helpers.Clamp(bubbleTimer + Helpers.GetDelta(elapsedTime, 4f), 0, 1);
            if (bubbleTimer > 0.73f && !playedStretchSound)
            {
                playedStretchSound = true;
                Helpers.PlaySound(Assets.sound.stretch);
            }
            if (bubbleTimer < 1) { return true; }

            Helpers.PlaySound(Assets.sound.bubblepop);
            Assets.particleManager.AddBubblePop(position);
            playerState = PlayerState.normal;

            return false;
        }

        /// <summary>
        /// Tests bubble pickups in the normal state only, at most once per collision-timer cycle.
        /// The out values default to no hit, position (300, 300) and empty text. Returns true when
        /// any live bubble overlaps the plane, even if its Hit call refused the pickup.
        /// </summary>
        public bool UpdateBubbleCollision(float elapsedTime, BubbleManager bubbleMgr, out bool hitGoodie, out Vector2 hitPosition, out string hitText, out Bubble bubble)
        {
            bubble = null;
            hitPosition = new Vector2(300, 300);

            hitGoodie = false;
            hitText = "";

            if (playerState != PlayerState.normal)
            {
                return false;
            }

            // While the timer is below 1, the call only advances it and reports no hit; at 1 the
            // timer resets to 0 and this call performs the test.
            if (bubbleCollisionTimer < 1)
            {
                bubbleCollisionTimer = Helpers.Clamp(bubbleCollisionTimer + Helpers.GetDelta(elapsedTime, 0.05f), 0, 1);
                return false;
            }
            else
            {
                bubbleCollisionTimer = 0;
            }

            bool doHit = false;

            for (int i = 0; i < bubbleMgr.Bubbles.Count; i++)
            {
                // Destroyed and popped bubbles take no part in collision.
                if (bubbleMgr.Bubbles[i].bubblestate == Bubble.BubbleState.destroyed || bubbleMgr.Bubbles[i].bubblestate == Bubble.BubbleState.popped)
                {
                    continue;
                }

                int planeRad = PLANESIZE / 2;
                //Instead of all collisions checks, only look for the pop collision if the bubble is close
                int radTest = (bubbleMgr.Bubbles[i].Size / 2) + planeRad;
                // Touching means a center distance within radTest; for a bubble of Size 64 that is
                // 32 + 32 = 64.
                if (Helpers.GetDistance(bubbleMgr.Bubbles[i].Position, position, 128) <= radTest)
                {
                    // Only an accepted Hit scores, recording the bubble, chiming and adding
                    // POINTS_PER_BUBBLE. If several bubbles are accepted in one call, each adds
                    // points, and the out bubble is the last accepted one. hitPosition and hitText
                    // come from the last bubble touched.
                    if (bubbleMgr.Bubbles[i].Hit(this))
                    {
                        bubble = bubbleMgr.Bubbles[i];
                        bubbleMgr.PlayChime();
                        hitGoodie = true;
                        points += Constants.POINTS_PER_BUBBLE;
                    }

                    doHit = true;
                    hitPosition = bubbleMgr.Bubbles[i].Position;
                    hitText = bubbleMgr.Bubbles[i].Text;
                }
            }

            return doHit;
        }

        /// <summary>
        /// Subtracts one bubble's worth of points, floored at zero.
        /// </summary>
        public void DeductPoints()
        {
            points = Math.Max(0, points - Constants.POINTS_PER_BUBBLE);
        }

        public void ResetGracePeriod()
        {
            gracePeriod = 1;
        }

        /// <summary>
        /// Pauses the engine and shows an explosion unless the plane is already dead and hidden.
        /// The gameOver state is then skipped by Update, UpdateInput and Draw.
        /// </summary>
        public void GameOver()
        {
            KillAllSounds();
            if (playerState != PlayerState.dead)
            {
                Assets.particleManager.AddExplosion(position);
            }
            playerState = PlayerState.gameOver;
        }

        /// <summary>
        /// Starts the respawn cycle. Rumble always fires; a non-immediate kill is ignored during
        /// the grace period and otherwise waits out the limbo. Both kinds choose a new off-screen
        /// start and a central target, and point the heading from one to the other.
        /// </summary>
        public void KillPlayer(bool immediate)
        {
            DoRumble();
            if (!immediate)
            {
                if (gracePeriod > 0) { return; }
                limboTimer = 0;
            }
            bubbleTimer = 0;
            playerState = PlayerState.dead;
            bubbleEnterPos = GetRandomEnterPos();
            bubbleTargetPos = GetRandomTargetPos();
            angle = Helpers.GetVectorAngle(bubbleEnterPos, bubbleTargetPos);
            position = bubbleEnterPos;
        }

        /// <summary>
        /// Only normal and bubbleWander planes bounce. A wall is hit when X &lt; 52 or X &gt; width
        /// - 52, or Y &lt; TOPMARGIN + 32 or Y &gt; height - 52, and each hit nudges the plane 5
        /// units back inside.
        /// </summary>
        private void BorderCheck(float elapsedTime)
        {
            if (playerState != PlayerState.normal && playerState != PlayerState.bubbleWander)
            {
                return;
            }

            if (position.X - BONUSSPEED < 20)
            {
                position.X += 5;
                // π - angle flips the cos (X) part of the heading and keeps the sin (Y) part, so a
                // plane heading left at 2.84 rad gets a target of about 0.30, heading right.
                borderTargetAngle = (float)Math.PI - angle;
                Helpers.PlayWallHitParticles(position, 0);
                HitBorder(elapsedTime);
            }
            else if (position.X + BONUSSPEED > Assets.screenManager.Game1.GraphicsDevice.Viewport.Width - 20)
            {
                position.X -= 5;
                borderTargetAngle = (float)Math.PI - angle;
                Helpers.PlayWallHitParticles(position, 1);
                HitBorder(elapsedTime);
            }

            // Top and bottom use -angle, which flips only the sin (Y) part. A corner can trigger
            // an X and a Y hit in one call, and the second HitBorder then sets the turn.
            if (position.Y - BONUSSPEED < Constants.TOPMARGIN)
            {
                position.Y += 5;
                borderTargetAngle = angle * -1;
                Helpers.PlayWallHitParticles(position, 2);
                HitBorder(elapsedTime);
            }
            else if (position.Y + BONUSSPEED > Assets.screenManager.Game1.GraphicsDevice.Viewport.Height - 20)
            {
                position.Y -= 5;
                borderTargetAngle = angle * -1;
                Helpers.PlayWallHitParticles(position, 3);
                HitBorder(elapsedTime);
            }
        }

        /// <summary>
        /// Stores the current heading as the turn's base and asks Helpers.TurnToFace which way
        /// leads to the mirrored target. A true result means decreasing angle, the same mapping
        /// UpdateJoyControls uses for RotateLeft. The target is then shifted by π if it lies
        /// outside -π..π, and the turn starts from borderTimer 0.
        /// </summary>
        private void HitBorder(float elapsedTime)
        {
            Helpers.PlaySound(Assets.sound.boing);
            borderBaseAngle = angle;

            if (Helpers.TurnToFace(borderBaseAngle, borderTargetAngle))
            {
                borderRotateClockwise = false;
            }
            else
            {
                borderRotateClockwise = true;
            }

            if (borderTargetAngle > Math.PI)
            {
                borderTargetAngle -= (float)Math.PI;
            }
            if (borderTargetAngle < -Math.PI)
            {
                borderTargetAngle += (float)Math.PI;
            }

            borderTimer = 0;
            borderTransition = true;
        }

        /// <summary>
        /// During a bounce, the heading is driven from borderBaseAngle by a fixed 1.57 in the
        /// chosen direction as borderTimer goes from 0 to 1, and input is ignored. The update that
        /// finishes the turn goes on to normal controls in the same call.
        /// </summary>
        public void UpdateInput(float elapsedTime, InputManager inputManager)
        {
            if (playerState == PlayerState.gameOver) { return; }

            if (borderTransition)
            {
                if (borderRotateClockwise)
                {
                    angle = Helpers.Lerp(borderBaseAngle, borderBaseAngle + 1.57f, borderTimer);
                }
                else
                {
                    angle = Helpers.Lerp(borderBaseAngle, borderBaseAngle - 1.57f, borderTimer);
                }
                borderTimer = Helpers.Clamp(borderTimer + Helpers.GetDelta(elapsedTime, 0.3f), 0, 1);
                if (borderTimer < 1)
                {
                    return;
                }
                else
                {
                    borderTransition = false;
                }
            }

            UpdateJoyControls(elapsedTime, inputManager);
        }

        /// <summary>
        /// Thrust or deceleration is applied every update from the thrust button alone, before the
        /// stick deadzone test, so speed still changes with the stick released.
        /// </summary>
        private void UpdateJoyControls(float elapsedTime, InputManager inputManager)
        {
            bool isControlling = false;

            Vector2 stickPosition = new Vector2();
            stickPosition = inputManager.JoyPosition(controlIndex);
         
            isControlling = inputManager.JoyThrustHeld(controlIndex);

            if (isControlling)
            {
                Thrust(elapsedTime);
            }
            else
            {
                Decelerate(elapsedTime);
            }

            if (!Helpers.IsDeadzoneValid(stickPosition))
                return;

            // The stick direction becomes a target heading, negated. Farther than 0.05 rad away
            // the plane turns toward it at the thrust-dependent rate; closer, it snaps exactly
            // onto it.
            float newangle = Helpers.GetVectorAngle(this.position, this.position + stickPosition);
            newangle *= -1;
            float diff;
            diff = Helpers.GetAngleDifference(angle, newangle);

            if (Math.Abs(diff) > 0.05f)
            {
                if (Helpers.TurnToFace(angle, newangle))
                {
                    RotateLeft(elapsedTime);
                }
                else
                {
                    RotateRight(elapsedTime);
                }
            }
            else
            {
                angle = newangle;
            }
        }

        /// <summary>
        /// Set by Thrust and Decelerate from the latest input; read by sounds, trails and engine
        /// glow.
        /// </summary>
        bool isThrusting = false;

        /// <summary>
        /// The clamp keeps thrustTransition within 0..1 in both directions.
        /// </summary>
        private void Thrust(float elapsedTime)
        {
            isThrusting = true;
            thrustTransition = Helpers.Clamp(thrustTransition + Helpers.GetDelta(elapsedTime, ACCELERATIONTIME), 0, 1);
        }


        private void Decelerate(float elapsedTime)
        {
            isThrusting = false;
            thrustTransition = Helpers.Clamp(thrustTransition - Helpers.GetDelta(elapsedTime, DECELERATIONTIME), 0, 1);
        }

        /// <summary>
        /// Turn rate runs from FASTTURNSPEED (4) with no thrust down to TURNSPEED (2.5) at full
        /// thrust, scaled by elapsed time. Turning left lowers the angle and turning right raises
        /// it.
        /// </summary>
        private void RotateLeft(float elapsedTime)
        {
            float speed = Helpers.Lerp(FASTTURNSPEED, TURNSPEED, thrustTransition);
            angle -= speed * elapsedTime;
        }

        private void RotateRight(float elapsedTime)
        {
            float speed = Helpers.Lerp(FASTTURNSPEED, TURNSPEED, thrustTransition);
            angle += speed * elapsedTime;
        }

        /// <summary>
        /// Dead and gameOver planes are not drawn, and the sprite is rotated by -angle.
        /// </summary>
        public void Draw(float elapsedTime)
        {
            if (playerState == PlayerState.gameOver) { return; }
            if (playerState == PlayerState.dead) { return; }

            Helpers.Draw(Sprites.plane.Warthog, position, color, angle * -1, 1f);

            DrawJigglers(elapsedTime);

            if (IsBubbleState())
            {
                DrawSafetyBubble(elapsedTime);
            }
        }

        private bool IsBubbleState()
        {
            if (playerState == PlayerState.bubbleEnter || playerState == PlayerState.bubbleWander)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// In the late part of bubbleWander (bubbleTimer above 0.73), the bubble is hidden whenever
        /// Pulse(1, 24) is not positive, so it blinks before popping. The local color hides the
        /// player-color field, so the bubble is white, pulsing in translucency during bubbleEnter.
        /// </summary>
        private void DrawSafetyBubble(float elapsedTime)
        {
            if (playerState == PlayerState.bubbleWander && bubbleTimer > 0.73f)
            {
                float pulse = Helpers.Pulse(1f, 24);
                if (pulse <= 0)
                {
                    return;
                }
            }

            float spin = Helpers.Pulse(0.3f, 3);

            float pulseSize = 1.05f + Helpers.Pulse(0.05f, 5);

            Color color = Color.White;

            if (playerState == PlayerState.bubbleEnter)
            {
                color = Helpers.Lerp(new Color(255, 255, 255, 96), Color.White, (0.5f + Helpers.Pulse(0.49f, 20)));
            }

            Helpers.Draw(Sprites.particles.SafetyBubble, position, color, spin, pulseSize);
        }

        /// <summary>
        /// Engine glow grows from scale 0.4 to 1 and shifts from (255,120,0) to (255,180,0) as
        /// thrustTransition rises, with a stronger, faster pulse while thrusting. Each glow sits at
        /// its jiggler shifted by GetAngledVector(-8, angle), and the jiggler itself is drawn in
        /// the player color.
        /// </summary>
        private void DrawJigglers(float elapsedTime)
        {
            if (!ShouldUpdateJigglers()) { return; }

            float pulseSize = Helpers.Lerp(0.4f, 1, thrustTransition);

            Color planeFire = Helpers.Lerp(new Color(255, 120, 0), new Color(255, 180, 0), thrustTransition);

            if (isThrusting)
            {
                pulseSize += Helpers.Pulse(0.1f, 24);
            }
            else
            {
                pulseSize += Helpers.Pulse(0.04f, 8);
            }

            for (int i = 0; i < jigglers.Length; i++)
            {
                jigglers[i].Draw(elapsedTime, color);
                Vector2 pos = jigglers[i].Position;
                pos += Helpers.GetAngledVector(-8, angle);
                Helpers.Draw(Sprites.particles.glow32, pos, planeFire, 0f, pulseSize);
            }
        }

        /// <summary>
        /// Places the control hint 40 units below the plane; nothing is drawn when trans is 0 or
        /// less.
        /// </summary>
        public void DrawControlTip(float elapsedTime, float trans, float okButtonTransition)
        {
            if (trans <= 0) { return; }

            Vector2 controlPosition = position;
            controlPosition.Y += 40;
            DrawControlBox(elapsedTime, controlPosition, trans);
        }

        /// <summary>
        /// trans drives the reveal. The arrow scales from 0 to 1, and the flag plate slides from 0
        /// to 85 units further down while growing from half to full size and fading in with the
        /// player color. The gamepad control art is drawn on the plate.
        /// </summary>
        private void DrawControlBox(float elapsedTime, Vector2 position, float trans)
        {
            Vector2 arrowPos = position;
            arrowPos.Y += Helpers.Pulse(4, 12f);
            Helpers.Draw(Sprites.map.arrow, arrowPos, playerColor, 3.14f,  Helpers.Lerp(0.0f, 1f, trans), TextAlign.CenterBottom);

            float pulse = Helpers.Pulse(0.05f, 2f);
            Vector2 newpos = position + new Vector2(0, Helpers.Lerp(0, 85, trans));
            Helpers.Draw(Sprites.bubble.flagPlate, newpos, Helpers.fadeColor(playerColor, trans), pulse, Helpers.Lerp(0.5f, 1f, trans));

            Color textColor = Helpers.fadeColor(Color.White, trans);

            Helpers.DrawGamepadControl(newpos, controlIndex, trans);
        }

        /// <summary>
        /// Draws two outlined lines in the player color with a translucent black outline, 60 and 95
        /// units below pos, both faded by trans.
        /// </summary>
        private void DrawControlText(string string1, string string2, float trans, Vector2 pos)
        {
            Color textColor = Helpers.fadeColor(color, trans);
            Color shadowColor = Helpers.fadeColor(new Color(0, 0, 0, 128), trans);

            Vector2 newpos = pos + new Vector2(0, 60);
            Helpers.DrawStringOutline(Assets.serif, string1, newpos, textColor, shadowColor, 0f, TextAlign.CenterCenter, 1.3f);
            newpos.Y += 35;
            Helpers.DrawStringOutline(Assets.serif, string2, newpos, textColor, shadowColor, 0f, TextAlign.CenterCenter, 1.3f);
        }

    }
}
