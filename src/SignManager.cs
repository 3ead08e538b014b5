/*
 * Builds and animates the banner that announces a level's rules. SetInfo composes the sign text
 * from the level's filters, picks an optional spoken number and fits the font to the sign.
 * StartSign then places the sign below the screen. Each frame, Update moves it through entering,
 * centerWait, gotoTop and topWait, and SequenceUpdate advances a shared 0-to-1 timer for each
 * phase. KillSign sends the sign from wherever it is out through the top edge to hiding, while
 * Draw paints the top bar every frame and the sign in every state but hiding.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace TalnoNo
{
    public class SignManager
    {
        private const int SIGNWIDTH = 512;
        private const int SIGNHEIGHT = 52;

        /// <summary>
        /// Lengths of the animated phases, passed to SequenceUpdate as howLong; topWait has none
        /// because it lasts until KillSign is called.
        /// </summary>
        private const float ENTERTIME = 1.1f;
        private const float CENTERWAITTIME = 1.3f;
        private const float GOTOTOPTIME = .7f;
        private const float LEAVETIME = .3f;

        private float fontSize;
        private string text;
        /// <summary>
        /// -1 means the level has no spoken number; Update plays a sound only when this is 0 or
        /// more.
        /// </summary>
        private int soundBiteIndex = -1;

        private float angle;
        private Vector2 position;
        private Vector2 startPos;
        private Vector2 endPos;
        /// <summary>
        /// Progress of the current phase from 0 to 1; SequenceUpdate sets it back to 0 on every
        /// state change.
        /// </summary>
        private float sequenceTimer;

        public enum SignState { hiding, entering, centerWait, gotoTop, topWait, leaving };
        SignState signState;
        public SignState signstate { get { return signState; } }

        public SignManager()
        {
        }

        public void SetInfo( LevelInfo level)
        {
            // Reset settings for every new level
            soundBiteIndex = -1;
            fontSize = Constants.FONTSIZE;

            // Filters are joined with " and ", so two filters give "A and B"; a level with no
            // filters leaves the text empty.
            text = "";
            for (int i = 0; i < level.Filters.Length; i++)
            {
                if(text.Length > 0)
                    text += " and ";
                if( level.Filters[i].modetype == LevelFilter.ModeType.MathMultiple)
                {
                    text += Resource.ModeMultiplesOf + " " + level.Filters[i].MathValue;
                    // Only values 2 to 10 have a spoken number; any other value shows text with no
                    // sound. With several MathMultiple filters, the last one with a sound bite
                    // wins.
                    switch(level.Filters[i].MathValue)
                    {
                        case 2:
                            soundBiteIndex = (int)Assets.sound.numtwo;
                            break;
                        case 3:
                            soundBiteIndex = (int)Assets.sound.numthree;
                            break;
                        case 4:
                            soundBiteIndex = (int)Assets.sound.numfour;
                            break;
                        case 5:
                            soundBiteIndex = (int)Assets.sound.numfive;
                            break;
                        case 6:
                            soundBiteIndex = (int)Assets.sound.numsix;
                            break;
                        case 7:
                            soundBiteIndex = (int)Assets.sound.numseven;
                            break;
                        case 8:
                            soundBiteIndex = (int)Assets.sound.numeight;
                            break;
                        case 9:
                            soundBiteIndex = (int)Assets.sound.numnine;
                            break;
                        case 10:
                            soundBiteIndex = (int)Assets.sound.numten;
                            break;
                        default:
                            break;
                    }
                }
                else if(level.Filters[i].modetype == LevelFilter.ModeType.GrammarVerbs)
                {
                    text += Resource.ModeVerbs;
                }
                else if (level.Filters[i].modetype == LevelFilter.ModeType.GrammarAdjectives)
                {
                    text += Resource.ModeAdjectives;
                }
                else if (level.Filters[i].modetype == LevelFilter.ModeType.GrammarNouns)
                {
                    text += Resource.ModeNouns;
                }
                else if (level.Filters[i].modetype == LevelFilter.ModeType.Countries)
                {
                    text += Resource.ModeCountries + " " + Helpers.GetContinentName(level.Filters[i].Continent);
                }
            }

            // The text is fitted to the sign width less 32, so it gets 480 pixels, leaving 16 on
            // each side.
            fontSize = Helpers.TextResize( -.02f, text, Assets.serif, Constants.FONTSIZE, (SIGNWIDTH - 32));
        }

        public void StartSign()
        {
            // The sign starts centred horizontally, half its height below the bottom edge and so
            // just out of view, and endPos is the screen's vertical centre: a 720-high viewport
            // gives a start Y of 746 and an end Y of 360.
            position = new Vector2(Assets.screenManager.Game1.GraphicsDevice.Viewport.Width / 2, Assets.screenManager.Game1.GraphicsDevice.Viewport.Height + SIGNHEIGHT / 2);
            startPos = position;
            endPos = new Vector2(startPos.X, Assets.screenManager.Game1.GraphicsDevice.Viewport.Height / 2);
            signState = SignState.entering;
        }

        public void KillSign()
        {
            startPos = position;
            endPos = new Vector2(startPos.X, -SIGNHEIGHT / 2);
            sequenceTimer = 0;
            signState = SignState.leaving;
        }

        /// <summary>
        /// Only entering, centerWait, gotoTop and leaving move the sign; in topWait and hiding it
        /// holds still.
        /// </summary>
        public void Update ( float elapsedTime )
        {
            if (signState == SignState.entering)
            {
                angle = Helpers.Pulse(.05f, 2);
                // PopLerp gets a point 20 pixels above the target as its middle value, and the
                // same call shape is used for every move.
                position.Y = Helpers.PopLerp(startPos.Y, endPos.Y - 20, endPos.Y, sequenceTimer);
                // SequenceUpdate returns false only on the frame a phase completes, so the number
                // is spoken once, as the sign arrives at the centre.
                if (!SequenceUpdate(elapsedTime, ENTERTIME, SignState.centerWait))
                {
                    if (soundBiteIndex >= 0)
                        Helpers.PlaySound((Assets.sound)soundBiteIndex);
                }
            }
            else if (signState == SignState.centerWait)
            {
                angle = Helpers.Pulse(.05f, 2);
                if (!SequenceUpdate(elapsedTime, CENTERWAITTIME, SignState.gotoTop))
                {
                    // The next move starts from where the sign actually is and ends 35 pixels
                    // above the TOPMARGIN line.
                    startPos = position;
                    endPos = new Vector2(startPos.X, Constants.TOPMARGIN - 35);
                }
            }
            else if (signState == SignState.gotoTop)
            {
                // The tilt eases toward 0 as the timer runs, so the sign arrives level at the top.
                angle = Helpers.Lerp(angle, 0, sequenceTimer);
                position.Y = Helpers.PopLerp(startPos.Y, endPos.Y - 20, endPos.Y, sequenceTimer);
                SequenceUpdate(elapsedTime, GOTOTOPTIME, SignState.topWait);
            }
            else if (signState == SignState.leaving)
            {
                position.Y = Helpers.PopLerp(startPos.Y, endPos.Y - 20, endPos.Y, sequenceTimer);
                SequenceUpdate(elapsedTime, LEAVETIME, SignState.hiding);
            }
        }

        /// <summary>
        /// Clamping keeps the timer within 0 to 1 even on a long frame; the state changes on the
        /// frame it reaches 1.
        /// </summary>
        private bool SequenceUpdate(float elapsedTime, float howLong, SignState nextState)
        {
            sequenceTimer = Helpers.Clamp(sequenceTimer + Helpers.GetDelta(elapsedTime, howLong), 0, 1);
            if (sequenceTimer >= 1)
            {
                sequenceTimer = 0;
                signState = nextState;
                return false;
            }

            return true;
        }

        public void Draw(float elapsedTime)
        {
            DrawBlackBar(elapsedTime);

            // The top bar is drawn even while the sign is hidden.
            if (signState == SignState.hiding)
                return;

            // A grey rectangle with a white one inset 3 pixels per side on top of it gives the
            // sign a grey border, and both rotate by the same angle.
            Rectangle p = new Rectangle((int)position.X - (SIGNWIDTH/2), (int)position.Y - (SIGNHEIGHT / 2), SIGNWIDTH, SIGNHEIGHT);
            Helpers.Draw(Sprites.menu.signBar, p, new Color(128, 128, 128), angle, TextAlign.CenterCenter);
            Rectangle p2 = new Rectangle((int)position.X - ((SIGNWIDTH-6) / 2), (int)position.Y - ((SIGNHEIGHT-6) / 2), SIGNWIDTH-6, SIGNHEIGHT-6);
            Helpers.Draw(Sprites.menu.signBar, p2, new Color(255, 255, 255), angle, TextAlign.CenterCenter);

            Helpers.DrawString(Assets.serif, text, position, new Color(255, 255, 255), angle, TextAlign.CenterCenter, fontSize);
        }

        private void DrawBlackBar(float elapsedTime)
        {
            Rectangle p = new Rectangle( 0, 0, Assets.screenManager.Game1.GraphicsDevice.Viewport.Width, Constants.TOPMARGIN);
            Helpers.Draw(Sprites.menu.topBar, p, Color.White, 0);
        }


    }
}
