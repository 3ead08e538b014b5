/*
 * Draws the level timer and runs a small state machine that animates it as feedback. Shake slides
 * the shown time from its old value to a new one with random jitter and red text, then a cooldown
 * eases the jitter and colour back to rest. ActivateGlow fades the text from gold to white.
 * ActivateFanfare moves the timer to screen centre and then waits for any player to press A. Every
 * state shares one stateTransition progress value, which is reset to 0 on each change of state and
 * ends that state once it reaches 1. Initialize must run before the fanfare or drawing, because it
 * sets the position they start from.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace TalnoNo
{
    // Manages the timer display in game
    // shaking when time is lost, glowing when time is gained, the challenge fanfare, etc
    // Generally provides "feedback"
    public class TimerDisplay
    {
        /// <summary>
        /// Seconds left at or below which the klaxon sounds and the warning donut is drawn.
        /// </summary>
        const int BUZZERTOLERANCE = 4;

        enum TimerState
        {
            normal,
            shake,
            cooldown,
	        challengeFanfare,
	        challengeFanfareWait,
            glowGold
        }

        /// <summary>
        /// Each entry point (Shake, ActivateGlow, ActivateFanfare) resets stateTransition so the
        /// new state starts from its beginning.
        /// </summary>
        TimerState curState = TimerState.normal;
        Color textColor = Color.White;
        readonly Color redColor = new Color(255, 90, 90);
        readonly Color goldColor = new Color(255, 220, 0);

        public Vector2 Position
        {
            get { return position; }
        }

        /// <summary>
        /// The value shown on screen. It follows the caller's timer only in the normal, cooldown
        /// and glow states; during a shake it is interpolated, and during the fanfare it stays
        /// frozen.
        /// </summary>
        float levelTimer = 0f;    


        /// <summary>
        /// Start and end of the shake slide, captured by Shake.
        /// </summary>
        float lastLevelTimer = 0f;
        float newLevelTimer = 0f;

        /// <summary>
        /// Shared 0-to-1 progress of the current state, advanced through Helpers.GetDelta with a
        /// rate argument that differs per state.
        /// </summary>
        float stateTransition = 0f;

        /// <summary>
        /// Jitter applied to the text and hourglass while shaking.
        /// </summary>
        Vector2 offset = Vector2.Zero;
        float angle = 0f;
        Vector2 position;
        /// <summary>
        /// Starting point the fanfare moves away from toward screen centre.
        /// </summary>
        Vector2 lastPosition = Vector2.Zero;
        /// <summary>
        /// Offset and angle at the end of the shake, kept so the cooldown can ease them to zero.
        /// </summary>
        Vector2 lastOffset = Vector2.Zero;
        float lastAngle = 0f;
        /// <summary>
        /// Separate progress value that sets how often the jitter is re-rolled; shakeAlternator
        /// flips the vertical direction on each roll so the text bounces.
        /// </summary>
        float shakeTimer = 0f;
        bool shakeAlternator = false;

        /// <summary>
        /// Starts at 0, so the first klaxon plays as soon as the timer enters the buzzer window.
        /// </summary>
        float buzzerTimer = 0f;

        public TimerDisplay()
        {}

        /// <summary>
        /// The currently shown value becomes the start of the slide, even if an earlier shake had
        /// not finished.
        /// </summary>
        public void Shake(float newTime)
        {
            stateTransition = 0f;
            curState = TimerState.shake;
            textColor = redColor;
            lastLevelTimer = levelTimer;
            newLevelTimer = newTime;
        }

        public void Initialize()
        {  
            // Centres horizontally, shifted 318 pixels left, and sits 45 pixels above the top
            // margin; the screen manager's graphics device must already exist.
            position = new Vector2(Assets.screenManager.Game1.GraphicsDevice.Viewport.Width / 2 - 318, Constants.TOPMARGIN-45);
            lastPosition = position;
        }

        /// <summary>
        /// Resets the text to white in case a shake or cooldown left it red.
        /// </summary>
        public void ActivateFanfare()
        {
	        stateTransition = 0f;
            curState = TimerState.challengeFanfare;
            textColor = Color.White;
        }

        public void ActivateGlow()
        {
            stateTransition = 0f;
            curState = TimerState.glowGold;
        }

        // returns true if it has not been dismissed
        public bool UpdateFanfare(float elapsedTime)
        {
	        // First phase: eases toward screen centre with smoothstep, then switches to the wait
	        // phase. Both phases return true until A is pressed.
	        if(curState == TimerState.challengeFanfare)
	        {
		        position = Helpers.Lerp(lastPosition, Helpers.GetScreenCenter(), Helpers.smoothstep(stateTransition));
		        stateTransition = Helpers.GetDelta(elapsedTime, 4f, stateTransition);
                if (stateTransition < 1f)
                    return true;
                // otherwise
                stateTransition = 0f;
                curState = TimerState.challengeFanfareWait;
                return true;
	        }

	        // else we are showing the "press A to continue"
	        stateTransition = Helpers.GetDelta(elapsedTime, 1f, stateTransition);

	        // if any player has pressed A, we dismiss it
	        for(int i=0; i<Constants.MAXPLAYERS; i++)
		        if(Assets.screenManager.inputmanager.PressA(i))
			        return false;
	        // Returns false only when some player index from 0 to MAXPLAYERS-1 pressed A; the
	        // state itself stays challengeFanfareWait here.
	        return true;
        }


        public void UpdateBuzzer(float elapsedTime)
        {
            // The buzzer runs only while more than 0 and at most 4 seconds remain.
            if (levelTimer > BUZZERTOLERANCE || levelTimer <= 0f)
                return;

            buzzerTimer -= elapsedTime;
            if (buzzerTimer > 0f)
                return;

            // Volume is the fraction of the window left, so 2 seconds left gives 2/4 = 0.5 volume,
            // and the sound grows quieter as time runs out. It repeats every 0.5 seconds.
            float fractionLeft = levelTimer / (float)BUZZERTOLERANCE;
            float vol = Helpers.Lerp(0f, 1f, fractionLeft);

            buzzerTimer = 0.5f;

            Helpers.PlaySound(Assets.sound.klaxon1, vol);
        }

        public void Update(float elapsedTime, float timer)
        {
            if (curState == TimerState.normal || curState == TimerState.cooldown || curState == TimerState.glowGold)
            {
                levelTimer = timer;
            }

            // When the glow finishes it falls through to normal; the shake and cooldown checks
            // below do not match, so nothing else runs this frame.
            if (curState == TimerState.glowGold)
            {
                textColor = Helpers.Lerp(goldColor, Color.White, stateTransition);
                stateTransition = Helpers.GetDelta(elapsedTime, 1.5f, stateTransition);
                if (stateTransition < 1f)
                    return;

                // otherwise
                stateTransition = 0f;
                curState = TimerState.normal;
            }

            if (curState == TimerState.shake)
            {
                // The shown time slides linearly from the captured old value to the new one as
                // stateTransition goes from 0 to 1.
                levelTimer = Helpers.Lerp(lastLevelTimer, newLevelTimer, stateTransition);
                
                // shake it
                shakeTimer = Helpers.GetDelta(elapsedTime, .06f, shakeTimer);
                // On each re-roll, X jitters within plus or minus 2, Y alternates between 2 to 4
                // and -4 to -2, and the angle stays within plus or minus 0.05.
                if (shakeTimer >= 1f)
                {
                    shakeTimer = 0f;
                    offset.X = Helpers.RandFloat(-2f, 2f);

                    if (shakeAlternator)
                        offset.Y = Helpers.RandFloat(2f, 4f);
                    else
                        offset.Y = Helpers.RandFloat(-4f, -2f);

                    angle = Helpers.RandFloat(-.05f, .05f);
                    shakeAlternator = !shakeAlternator;
                }

                // transition stuff
                stateTransition = Helpers.GetDelta(elapsedTime, .9f, stateTransition);
                if (stateTransition < 1f)
                    return;

                // otherwise
                stateTransition = 0f;
                // At the end of the shake the last jitter is captured so the cooldown can start
                // from it without a jump.
                curState = TimerState.cooldown;

                // capture for the next sample
                lastOffset = offset;
                lastAngle = angle;

                return;
            }

            if (curState == TimerState.cooldown)
            {
                // Offset, angle and colour all ease from their captured end-of-shake values toward
                // rest on the same progress value.
                offset.X = Helpers.Lerp(lastOffset.X, 0f, stateTransition);
                offset.Y = Helpers.Lerp(lastOffset.Y, 0f, stateTransition);

                angle = Helpers.Lerp(lastAngle, 0f, stateTransition);

                textColor = Helpers.Lerp(redColor, Color.White, stateTransition);

                stateTransition = Helpers.GetDelta(elapsedTime, .5f, stateTransition);
                if (stateTransition < 1f)
                    return;

                // otherwise
                stateTransition = 0f;
                curState = TimerState.normal;
                return;
            }
        }

        public bool ShouldDrawFanfare()
        {
	        if(curState == TimerState.challengeFanfare || curState == TimerState.challengeFanfareWait)
		        return true;
	        return false;
        }

        public void DrawWarningArrows()
        {
            if (levelTimer > 9000)
                return;

            float opacity = 1f;
            if (opacity <= 0f)
                return;

            Vector2 pos = position + new Vector2(6, 9);

            Color arrowColor = Helpers.fadeColor(new Color(255, 64, 64), opacity);

            // Opacity is fixed at 1, so the scale is always 6 and the two glows spin in opposite
            // directions at rates of -1 and 0.2 times world time.
            float scale = Helpers.Lerp(2f, 6f, opacity);
            float ang = Helpers.worldTime * -1f;
            Helpers.Draw(Sprites.particles.glow128, pos, arrowColor, ang, scale);

            ang = Helpers.worldTime * .2f;
            Helpers.Draw(Sprites.particles.glow128, pos, arrowColor, ang, scale);
        }

        public void DrawWarningDonut()
        {
            // Shown only within the same window as the buzzer, with a pulsing scale around 3.
            if (levelTimer > BUZZERTOLERANCE)
                return;

            Vector2 pos = position + new Vector2(6, 9);
            float opacity = 1f;
            Color c = Helpers.fadeColor(new Color(255, 64, 64, 128), opacity);
            float scale = 3f + Helpers.Pulse(1, 12);
            Helpers.Draw(Sprites.particles.lightDonut, pos, c, 0f, scale);
        }

        public void Draw()
        {
            string timeText = Helpers.GetTimeDisplay(levelTimer, false);

            if (ShouldDrawFanfare())
            {
                // do the glow glow
                Vector2 glowPos = position + new Vector2(6, 6);
                // The two counter-rotating glows pulse in opposite directions, so one grows while
                // the other shrinks.
                float scale = 3f + Helpers.Pulse(0.4f, 12);
                Helpers.Draw(Sprites.particles.glow128, glowPos,
                    new Color(255,250,170), Helpers.worldTime * .5f, scale);

                scale = 3f - Helpers.Pulse(0.4f, 12);
                Helpers.Draw(Sprites.particles.glow128, glowPos,
                    new Color(255, 250, 170), Helpers.worldTime * -.5f, scale);
            }

            // draw the backdrop
            Helpers.Draw(Sprites.keyboard.longButton, position + new Vector2(5, 9),
                new Color(0, 0, 0, 64), 0f, 1.2f);

            // draw the shadow on the text
            Helpers.DrawString(Assets.serif, timeText, position + new Vector2(-14, 10) + new Vector2(1, 1) + offset, Color.Black, angle, TextAlign.leftCenter, Constants.FONTSIZE);
            
            // draw the text
            Helpers.DrawStringOutline(Assets.serif, timeText, position + new Vector2(-14, 10) + offset, textColor, new Color(0,0,0,64), angle, TextAlign.leftCenter, Constants.FONTSIZE);
            
            // The hourglass shares the text's offset, angle and colour, so it shakes and tints
            // together with the time.
            Helpers.Draw(Sprites.menu.hourglass, position + offset + new Vector2(-15, 8) + new Vector2(-14, 0), textColor, angle, 1f);

            if (ShouldDrawFanfare())
            {
                // draw challenge complete text with bigger font
                float fsize = Constants.FONTSIZE + .5f + Helpers.Pulse(0.03f, 8);
                Vector2 pos = position + new Vector2(0, -60);
                pos.Y += Helpers.Pulse(4, 4);
                Helpers.DrawStringOutline(Assets.serif,
                        Resource.MenuChallengeComplete, pos,
                        new Color(255, 192, 0), new Color(0, 0, 0, 128),
                        angle, TextAlign.CenterBottom, fsize);
            }
            if (curState == TimerState.challengeFanfareWait)
            {
                // The "Press" prompt stays hidden until the wait phase's progress passes 0.1, then
                // pops in through PopLerp.
                if (stateTransition <= 0.1f)
                    return;

                float fsize = Helpers.PopLerp(0, Constants.FONTSIZE + .5f, Constants.FONTSIZE + .1f, stateTransition);
                Vector2 pos = position + new Vector2(0, 140);
                pos.Y += Helpers.Pulse(16, 4);
                float ang = Helpers.Pulse(0.05f, 2);

                // shadow
                Helpers.DrawString(Assets.serif, "Press", pos + new Vector2(3, 3),
                    Color.Black, ang, TextAlign.CenterCenter, fsize);

                // text
                Helpers.DrawStringOutline(Assets.serif, "Press", pos,
                    textColor, new Color(0, 0, 0, 128),
                    ang, TextAlign.CenterCenter, fsize);

                // button prompt
                Helpers.Draw(Sprites.keyboard.buttonA, pos + new Vector2(0, 40), textColor, 0f, 1f + Helpers.Pulse(0.05f, 4));
            }
        }
    }
}
