/*
 * One report row pairs a label with a number that counts up from 0 to maxNumber in increments of
 * step. Update drives a state machine (waiting, intro, tickUp, outro, done) and returns true while
 * it is running. Draw reads the current state and timers to size the label and number, and it
 * draws nothing before the first Update.
 */
#region Using directives

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

#endregion

namespace TalnoNo
{
    /// <summary>
    /// A report line that counts its number up to a final value
    /// </summary>
    class ReportEntry
    {
        string text;
        Vector2 position;
        /// <summary>
        /// Horizontal gap between the label's position and the number drawn to its right.
        /// </summary>
        int margin = 320;

        enum ReportState
        {
            waiting,
            intro,
            tickUp,
            outro,
            done
        }

        int maxNumber;
        int displayNumber;
        float tickTimer;
        int step;
        ReportState reportState;
        float sequenceTimer;
        float chimePitch;

        public ReportEntry(string txt, Vector2 pos, int maxnumber, int stepValue)
        {
            text = txt;
            position = pos;
            maxNumber = maxnumber;
            step = stepValue;
        }

        /// <summary>
        /// Returns true for every call until the outro finishes. On that call, and on every call
        /// after it in done, it returns false.
        /// </summary>
        public bool Update(float elapsedTime)
        {
            switch (reportState)
            {
                // Waiting lasts exactly one call: it plays the pop sound and moves on.
                case ReportState.waiting:
                    Helpers.PlaySound(Assets.sound.pop);
                    reportState = ReportState.intro;
                    return true;

                case ReportState.intro:
                    // The intro ends once sequenceTimer reaches 1.0, and the timer is reset so the
                    // outro can reuse it.
                    sequenceTimer = Helpers.GetDelta(elapsedTime, .30f, sequenceTimer);

                    if (sequenceTimer < 1.0f) return true;

                    sequenceTimer = 0.0f;
                    reportState = ReportState.tickUp;
                    return true;

                case ReportState.tickUp:
                    tickTimer = Helpers.GetDelta(elapsedTime, .02f, tickTimer);

                    if (tickTimer < 1.0f) return true;

                    tickTimer = 0.0f;
                    // The count is clamped to maxNumber. For example, maxNumber 25 with step 10
                    // shows 10, 20, then 25, and tickUp ends after three ticks. With a step of 0
                    // and a positive maxNumber, displayNumber never reaches maxNumber.
                    displayNumber = (int)Helpers.Clamp(displayNumber + step, 0.0f, maxNumber);

                    Helpers.PlaySound(Assets.sound.tickbeep, chimePitch);
                    // Each tick raises the beep pitch by 0.02, capped at 1.0 after 50 ticks.
                    chimePitch = Helpers.Clamp(chimePitch + 0.02f, 0.0f, 1.0f);

                    if (displayNumber < maxNumber) return true;

                    sequenceTimer = 0.0f;
                    reportState = ReportState.outro;
                    return true;

                case ReportState.outro:
                    sequenceTimer = Helpers.GetDelta(elapsedTime, .20f, sequenceTimer);

                    if (sequenceTimer < 1.0f) return true;

                    sequenceTimer = 0.0f;
                    reportState = ReportState.done;
                    // Only the end of the outro breaks out of the switch to return false.
                    break;
            }

            return false;
        }

        public void Draw(float screenTransition, Vector2 offset)
        {
            // Nothing is drawn until Update has moved past waiting.
            if (reportState == ReportState.waiting) return;

            Vector2 finalPos = position + offset;

            float finalsize = Constants.FONTSIZE;

            if (reportState == ReportState.intro)
            {
                // During the intro the label grows from a tiny size and settles at FONTSIZE as
                // sequenceTimer runs from 0 to 1.
                finalsize = Helpers.PopLerp(0.1f, Constants.FONTSIZE + 0.7f,  Constants.FONTSIZE ,sequenceTimer );
            }

            finalsize += Helpers.Pulse(0.01f, 3f);

            Helpers.DrawStringOutline(Assets.serif, text, finalPos, Helpers.fadeColor(Color.White, screenTransition), Helpers.fadeColor(new Color(0, 0, 0, 128), screenTransition),
                0f,TextAlign.leftCenter, finalsize);


            float finalNumsize = Constants.FONTSIZE;

            if (reportState == ReportState.intro)
            {
                finalNumsize = Helpers.PopLerp(0f, Constants.FONTSIZE + 0.9f,  Constants.FONTSIZE + 0.3f, sequenceTimer);
            }
            else if (reportState == ReportState.tickUp)
            {
                // While ticking, the number is held 0.5 larger than normal, and the outro eases it
                // back down to FONTSIZE.
                finalNumsize = Constants.FONTSIZE + 0.5f;
            }

            if (reportState == ReportState.outro)
            {
                finalNumsize = Helpers.Lerp( Constants.FONTSIZE + 0.5f, Constants.FONTSIZE ,sequenceTimer );
            }

            // The number is drawn margin to the right of the label, with a slight rotating pulse.
            Helpers.DrawStringOutline(Assets.serif, displayNumber.ToString(), finalPos + new Vector2(margin, 0), Helpers.fadeColor(Constants.BUTTONTEXTCOLOR, screenTransition), Helpers.fadeColor(new Color(0, 0, 0, 128), screenTransition),
    Helpers.Pulse(0.05f, 3f), TextAlign.leftCenter, finalNumsize);

        }
    }
}
