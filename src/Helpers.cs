/*
 * Shared static helpers for the game: random numbers and interpolation, easing and angle math,
 * sprite and text drawing, word-type tests, adventure level setup, high-score tables, time
 * formatting, text fitting and the trial purchase flow. The four convenience sprite Draw overloads
 * each work out an origin and pass it to one core Draw, which chooses between
 * destination-rectangle drawing and scale drawing. Drawing helpers write to the shared sprite
 * batch, so they must run between its Begin and End calls. The random helpers need the static
 * random field to be assigned first, and the two-argument Pulse reads the static worldTime field.
 * Timer values go through GetTimeDisplay, StripOutColons and ConvertTimeToScore to become integer
 * scores, and ConvertScoreToTime turns such scores back into text.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text.RegularExpressions;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Input;

namespace TalnoNo
{
    public static class Helpers
    {
        /// <summary>
        /// Shared generator behind every Rand helper below; it has to be assigned before the first
        /// call, or those calls throw a NullReferenceException.
        /// </summary>
        static public Random random;
        static public int spriteIndex;


        static public float Clamp(float baseValue, float min, float max)
        {
            // Applies the lower bound first and then the upper bound, so if min is larger than max
            // the result is always max. For example, Clamp(5, 0, 3) gives Max(5, 0) = 5 and then
            // Min(5, 3) = 3.
            baseValue = Math.Max(baseValue, min);
            baseValue = Math.Min(baseValue, max);
            return baseValue;
        }

        static public float RandFloat(float minValue, float maxValue)
        {
            // NextDouble lies in [0, 1), so the result runs from minValue up to, but not
            // including, maxValue. The same holds when the bounds are passed in reverse order,
            // because Lerp just walks from the first value toward the second.
            return Lerp(minValue, maxValue, (float)random.NextDouble());
        }

        static public float RandDouble()
        {
            // NextDouble already lies in [0, 1), so the clamp never changes the value.
            return Clamp((float)random.NextDouble(), 0, 1);
        }

        static public int RandInt(int maxValue)
        {
            // Raising the bound to at least 1 keeps Random.Next from throwing on zero or negative
            // input; in that case the only result is 0.
            maxValue = Math.Max(maxValue, 1);
            return random.Next(maxValue);
        }

        static public float GetDelta(float elapsedTime, float seconds)
        {
            // Gives the fraction of a span of `seconds` that elapsedTime covers. For example,
            // 0.016 elapsed over a 0.5 second span gives 0.032. A span of zero gives infinity.
            return (float)(elapsedTime / TimeSpan.FromSeconds(seconds).TotalSeconds);
        }

        static public float GetDelta(float elapsedTime, float seconds, float baseValue)
        {
            // Adds one frame's share to a 0..1 transition and keeps the result inside that range.
            // For example, a base of 0.98 plus 0.032 gives 1.012, which is clamped to 1. A zero
            // span produces infinity, which the clamp also turns into 1.
            float delta = (float)(elapsedTime / TimeSpan.FromSeconds(seconds).TotalSeconds);
            return Clamp(baseValue + delta, 0, 1);
        }

        static public int RandInt(int minValue, int maxValue)
        {
            // Random.Next excludes maxValue, so RandInt(1, 4) returns 1, 2 or 3. It throws when
            // minValue is greater than maxValue.
            return random.Next(minValue, maxValue);
        }

        static public float Lerp(float value1, float value2, float amount)
        {
            // Clamping the amount keeps the result between the two endpoints, so this Lerp never
            // extrapolates. For example, Lerp(10, 20, 1.5) gives 20.
            amount = Clamp(amount, 0, 1);
            float num = value2 - value1;
            return value1 + (amount * num);
        }

        static public Vector2 Lerp(Vector2 value1, Vector2 value2, float amount)
        {
            return new Vector2(Helpers.Lerp(value1.X, value2.X, amount), Helpers.Lerp(value1.Y, value2.Y, amount));
        }

        public static float PopLerp(float minSize, float maxSize, float normalSize, float transition)
        {

            // The two checks at the ends return exact values, so a transition that overshoots its
            // range settles on normalSize or minSize.
            if (transition >= 1)
            {
                return normalSize;
            }
            if (transition <= 0)
            {
                return minSize;
            }

            float normalBreakTime = .6f;
            float popBreakTime = .4f;

            // For the first 60% of the transition the size grows from minSize to maxSize, and for
            // the last 40% it settles from maxSize back to normalSize. For example, a transition
            // of 0.3 becomes 0.5 and gives the point halfway between minSize and maxSize; a
            // transition of 0.8 becomes (0.8 - 0.6) / 0.4 = 0.5 and gives the point halfway
            // between maxSize and normalSize.
            if (transition < normalBreakTime)
            {
                transition /= normalBreakTime;
                return Lerp(minSize, maxSize, transition);
            }
            else
            {
                transition -= normalBreakTime;
                transition /= popBreakTime;
                return Lerp(maxSize, normalSize, transition);
            }
        }

        static public Color Lerp(Color value1, Color value2, float amount)
        {
            // Each channel is interpolated as a float and then truncated to a byte. For example,
            // going from 0 to 255 at amount 0.5 gives 127.5, which becomes 127. The clamped amount
            // keeps every channel within 0..255.
            byte r = (byte)Lerp(value1.R, value2.R, amount);
            byte g = (byte)Lerp(value1.G, value2.G, amount);
            byte b = (byte)Lerp(value1.B, value2.B, amount);
            byte a = (byte)Lerp(value1.A, value2.A, amount);

            return new Color(r, g, b, a);
        }

        public static float Pulse(float amount, float pulseSpeed)
        {
            // Reads the shared worldTime field, so the pulse only moves while something advances
            // that field. The result swings between -amount and +amount.
            return (float)(amount * Math.Sin(worldTime * pulseSpeed));
        }

        public static float Pulse(float amount, float pulseSpeed, float worldTimer)
        {
            // A zero amount returns early without calling Math.Sin; the result would be 0 anyway.
            if (amount == 0)
                return 0;
            return (float)(amount * Math.Sin(worldTimer * pulseSpeed));
        }

        public static float smoothstep(float input)
        {
            // With the range 0..1, an input of 0.25 gives 0.0625 * 2.5 = 0.15625, and an input of
            // 0.5 gives exactly 0.5.
            return smoothstep(0, 1, input);
        }

        public static float smoothstep(float min, float max, float input)
        {
            // Lerp(0, 1, input) returns the input clamped to [0, 1]. The input is then rescaled by
            // min and max before the cubic 3v² - 2v³ is applied.
            input = Lerp(0, 1, input);
            float val = (input - min) / (max - min);
            return val * val * (3 - 2 * val);
        }

        public static float DegreeToRadian(float angle)
        {
            return (float)(Math.PI * angle / 180);
        }

        public static Vector2 GetScreenCenter()
        {
            // Integer division rounds odd viewport sizes down, so a 1280x720 viewport gives (640,
            // 360) and a width of 1281 also gives 640.
            Viewport vp = Assets.screenManager.Game1.GraphicsDevice.Viewport;
            return new Vector2(vp.Width / 2, Assets.screenManager.Game1.GraphicsDevice.Viewport.Height / 2);
        }

        static public Color fadeColor(Color baseColor, float amount)
        {
            // Keeps the colour's RGB and moves only the alpha from 0 toward the original. For
            // example, a base alpha of 128 at amount 0.5 gives an alpha of 64.
            Color clearColor = new Color(baseColor.R, baseColor.G, baseColor.B, (byte)(0));
            return Helpers.Lerp(clearColor, baseColor, amount);
        }

        static public void DrawFill(Color color)
        {
            Rectangle rectangle = new Rectangle(
                0,
                0,
                Assets.screenManager.Game1.GraphicsDevice.Viewport.Width,
                Assets.screenManager.Game1.GraphicsDevice.Viewport.Height);
            // Stretches the blank sprite across the whole viewport, tinted with the given colour.
            Assets.screenManager.spritebatch.Draw(Assets.sheet[(int)Sheet.Sprites], rectangle, Sprites.blank.rectangle, color);
        }

        static public void DrawDarkenScreen(float Transition)
        {
            // Black at half alpha, scaled by the transition: at 0 nothing shows and at 1 the
            // screen is dimmed at alpha 128.
            Color darkenColor = fadeColor(new Color(0, 0, 0, 128), Transition);
            DrawFill(darkenColor);
        }

        #region DRAWING

        public static void Draw(SpriteData spriteData, Vector2 position, Color color, float rotation, float size, TextAlign textAlign)
        {
            Vector2 adjustment = new Vector2(0, 0);
            // Top-left alignment leaves the origin at zero. Any other alignment takes the origin
            // from the sprite's source-rectangle size, so the sprite is anchored at that point of
            // itself.
            if (textAlign != TextAlign.leftTop)
            {
                Vector2 dimensions = new Vector2(spriteData.rectangle.Width, spriteData.rectangle.Height);

                adjustment = GetAlignment(textAlign, dimensions);
            }

            // A zero size vector makes the core Draw use the scale path with `size`.
            Helpers.Draw(spriteData, position, color, rotation, size, adjustment, new Vector2(0, 0));

        }

        static public void Draw(SpriteData spriteData, Vector2 position, Color color, float rotation, float size)
        {
            // Centres the origin on the sprite. The integer halves round down, so a 33-pixel-wide
            // sprite gets an origin X of 16.
            Vector2 adjustment = new Vector2(spriteData.rectangle.Width / 2, spriteData.rectangle.Height / 2);
            Helpers.Draw(spriteData, position, color, rotation, size, adjustment, new Vector2(0, 0));
        }

        public static void Draw(SpriteData spriteData, Rectangle destRectangle, Color color, float rotation)
        {
            Vector2 position = new Vector2(destRectangle.X, destRectangle.Y);
            // Width and height are passed as the size vector, so the destination-rectangle path is
            // taken and the scale argument of 0 plays no part. A rectangle with zero width or
            // height falls through to the scale path with scale 0.
            Helpers.Draw(spriteData, position, color, rotation, 0, new Vector2(0, 0), new Vector2(destRectangle.Width, destRectangle.Height));
        }

        public static void Draw(SpriteData spriteData, Rectangle destRectangle, Color color, float rotation, TextAlign textAlign)
        {
            // The position is the rectangle's centre. With a destination rectangle, SpriteBatch
            // reads the origin in source-texture pixels, so the alignment is worked out from the
            // source size and not from the destination size.
            Vector2 position = new Vector2(destRectangle.X + (destRectangle.Width / 2), destRectangle.Y + (destRectangle.Height / 2));
            Vector2 dimensions = new Vector2(spriteData.rectangle.Width, spriteData.rectangle.Height);
            Vector2 adjustment = GetAlignment(textAlign, dimensions);

            Helpers.Draw(spriteData, position, color, rotation, 0, adjustment, new Vector2(destRectangle.Width, destRectangle.Height));
        }

        static public void Draw(SpriteData spriteData, Vector2 position, Color color, float rotation, float size, Vector2 origin, Vector2 sizeVector)
        {
            // The stretched path is taken only when both dimensions are positive; otherwise the
            // sprite is drawn at `size` times its source size.
            if (sizeVector.X > 0 && sizeVector.Y > 0)
            {
                Rectangle dest = new Rectangle((int)position.X, (int)position.Y, (int)sizeVector.X, (int)sizeVector.Y);
                Assets.screenManager.spritebatch.Draw(
                    Assets.sheet[(int)spriteData.imageSheet],
                    dest,
                    spriteData.rectangle,
                    color,
                    rotation * -1,
                    origin,
                    SpriteEffects.None,
                   0);
            }
            else
            {

                Assets.screenManager.spritebatch.Draw(
                    Assets.sheet[(int)spriteData.imageSheet],
                    position,
                    spriteData.rectangle,
                    color,
                    rotation * -1,
                    origin,
                    size,
                    SpriteEffects.None,
                   0);
            }
        }

        static public void DrawDialogue(Vector2 position,
                int width, int height, int titleHeight, string titleText, float screenTransition)
        {
            DrawDialogue(position, width, height, titleHeight, titleText, screenTransition, Constants.DIALOGUETITLEFONTSIZE);
        }

        static public void DrawDialogue(Vector2 position,
            int width, int height, int titleHeight, string titleText, float screenTransition, float titleFontSize)
        {
            Color myColor = Helpers.fadeColor(Color.White, screenTransition);

            // Scales the title height into rows of a 1024-wide source so that the top slice keeps
            // the aspect of the destination. For example, width 512 and titleHeight 64 give 64 *
            // 1024 / 512 = 128 source rows; the slice is capped at 256 rows.
            int split = titleHeight * 1024 / width;	// y pixel coordinate in the source of the split 
            split = Math.Min(split, 256);

            // The box is centred on `position`, so its top edge lies half the height above it.
            Vector2 uiPosition = position + new Vector2(0, height / -2);

            // source rectangle for the piece at the top
            Rectangle sourceRectTop = new Rectangle(0, 0, 1024, split);

            // destination rectangle for the piece at the top
            Rectangle destRectTop = new Rectangle((int)(position.X - width / 2),
                                                  (int)uiPosition.Y,
                                                  width, titleHeight);

            // draw the piece
            Assets.screenManager.spritebatch.Draw(Assets.sheet[(int)Sheet.Teltavel],
                                                  destRectTop,
                                                  sourceRectTop,
                                                  myColor, 0, new Vector2(0, 0), SpriteEffects.None, 0);

            // remaining height after the split
            int remainingHeightPixels = (height - titleHeight) * 1024 / width;

            // maximum height to draw in the source
            int clampedHeight = Math.Min(remainingHeightPixels, 766);

            // lower position of the AlertBox
            Vector2 lowerPosition = uiPosition + new Vector2(0, titleHeight);

            // same reasoning as above, but for the lower part
            int remainingHeight = height - titleHeight;

            // destination and source rectangles for the lower part of the DialogueBox
            Rectangle sourceRectLower = new Rectangle(0, 1024 - clampedHeight, 1024,
                                                      clampedHeight);
            // The X coordinate is the box centre and not its left edge. The origin (512, 0) below
            // is half of the 1024-wide source, which centres this slice horizontally to match the
            // top slice.
            Rectangle destRectLower = new Rectangle((int)position.X,
                                                    (int)lowerPosition.Y,
                                                    width, remainingHeight);

            // origin for drawing
            Vector2 origin = new Vector2(512, 0);

            // draw it, already!
            Assets.screenManager.spritebatch.Draw(Assets.sheet[(int)Sheet.Teltavel],
                                                  destRectLower, sourceRectLower,
                                                  myColor, 0, origin, SpriteEffects.None, 0);

            // draw the title
            Vector2 titlePosition = uiPosition + new Vector2(0, titleHeight / 2);
            // The title is moved 8 pixels up and then placed 24 pixels in from the box's left
            // edge; it is left-aligned and vertically centred on that point.
            titlePosition.Y -= 8;
            titlePosition.X -= width / 2;
            titlePosition.X += 24;

            Color titleColor = Helpers.fadeColor(new Color((byte)0, (byte)0, (byte)0, (byte)64), screenTransition);
            // A black copy at alpha 64 is drawn 3 pixels down and right first, so the main title
            // drawn next sits on top of it as a drop shadow. Both copies use half of titleFontSize
            // as the scale.
            DrawString(Assets.dinBig, titleText, titlePosition + new Vector2(3, 3), titleColor, 0, TextAlign.leftCenter, titleFontSize * .5f);
            DrawString(Assets.dinBig, titleText, titlePosition, myColor, 0, TextAlign.leftCenter, titleFontSize * .5f);
        }

        public static float DrawString(SpriteFont font, string text, Vector2 position, Color color)
        {
            return DrawString(font, text, position, color, 0, TextAlign.leftTop, 1);
        }

        public static float DrawString(SpriteFont font, string text, Vector2 position, Color color, float rotation, TextAlign textAlign, float size)
        {
            // Null text draws nothing and reports a width of 0, before MeasureString is ever
            // reached.
            if (text == null)
                return 0;

            Vector2 textSize = font.MeasureString(text);
            // The origin is given in unscaled font units, which is what SpriteBatch expects,
            // because it applies the scale after the origin.
            Vector2 center = GetAlignment(textAlign, textSize);

            Assets.screenManager.spritebatch.DrawString(font, text, position, color, rotation * -1, center, size, SpriteEffects.None, 0);
            // Returns the unscaled measured width; callers that draw with a size other than 1 must
            // multiply it themselves.
            return textSize.X;
        }

        public static float DrawString(SpriteFont font, string text, Vector2 position, Color color, float rotation, Vector2 center, float size)
        {
            // The caller supplies the origin directly. The returned width is unscaled, as in the
            // overload above.
            Assets.screenManager.spritebatch.DrawString(font, text, position, color, rotation * -1, center, size, SpriteEffects.None, 0);
            Vector2 textSize = font.MeasureString(text);
            return textSize.X;
        }

        public static float DrawStringOutline(SpriteFont font, string text, Vector2 position, Color color, Color darkColor, float rotation, TextAlign textAlign, float size)
        {
            // A zero or negative size draws nothing and returns 0.
            if (size <= 0)
            {
                return 0;
            }
            // Four dark copies offset 1.5 pixels along each diagonal form the outline. The main
            // text is drawn last so that it covers their middle.
            float x = 1.5f;
            DrawString(font, text, position + new Vector2(x, x), darkColor, rotation, textAlign, size);
            DrawString(font, text, position + new Vector2(-x, x), darkColor, rotation, textAlign, size);
            DrawString(font, text, position + new Vector2(x, -x), darkColor, rotation, textAlign, size);
            DrawString(font, text, position + new Vector2(-x, -x), darkColor, rotation, textAlign, size);
            return DrawString(font, text, position, color, rotation, textAlign, size);
        }

        public static Vector2 GetAlignment(TextAlign textAlign, Vector2 textVec)
        {
            // Turns an alignment into an origin inside a box of size textVec. For example,
            // CenterCenter with (200, 40) gives (100, 20) and RightBottom gives (200, 40). Any
            // other enum value leaves the origin at zero.
            Vector2 center = new Vector2(0, 0);

            if (textAlign == TextAlign.leftTop)
            {
                center = new Vector2(0, 0);
            }
            else if (textAlign == TextAlign.leftCenter)
            {
                center = new Vector2(0, textVec.Y / 2);
            }
            else if (textAlign == TextAlign.leftBottom)
            {
                center = new Vector2(0, textVec.Y);
            }

            else if (textAlign == TextAlign.CenterTop)
            {
                center = new Vector2(textVec.X / 2, 0);
            }
            else if (textAlign == TextAlign.CenterCenter)
            {
                center = new Vector2(textVec.X / 2, textVec.Y / 2);
            }
            else if (textAlign == TextAlign.CenterBottom)
            {
                center = new Vector2(textVec.X / 2, textVec.Y);
            }

            else if (textAlign == TextAlign.RightTop)
            {
                center = new Vector2(textVec.X, 0);
            }
            else if (textAlign == TextAlign.RightCenter)
            {
                center = new Vector2(textVec.X, textVec.Y / 2);
            }
            else if (textAlign == TextAlign.RightBottom)
            {
                center = new Vector2(textVec.X, textVec.Y);
            }

            return center;
        }

        public static void PlayCheer()
        {
            PlaySound(Assets.sound.cheering);
        }

        public static void PlayCymbal()
        {
            PlaySound(Assets.sound.cymbal);
        }

        public static void PlayAww()
        {
            PlaySound(Assets.sound.aww);
        }

        public static void PlaySound(Assets.sound soundname)
        {
            // A pitch argument of 1 is the default passed by the sound shortcuts above.
            PlaySound(soundname, 1);
        }

        public static void PlaySound(Assets.sound soundname, float pitch)
        {
            Assets.audioManager.PlaySound(soundname, pitch);
        }

        public static float TurnToFace(float rotation, float target, float turnRate)
        {
            // The difference is wrapped into [-π, π] so the turn always goes the short way round.
            // For example, rotation 3 and target -3 give 6, which wraps to about -0.283.
            float num = rotation - target;
            while (num > Math.PI)
            {
                num -= (float)(2 * Math.PI);
            }
            while (num < -Math.PI)
            {
                num += (float)(2 * Math.PI);
            }
            // The step grows with the remaining angle, so turning eases in as it nears the target,
            // and the Math.Min calls stop it from overshooting. For example, rotation 0, target 1
            // and turnRate 0.1 give a step of 0.1, so 0.1 is returned; the next call steps by 0.1
            // * 0.9 = 0.09 to 0.19.
            turnRate *= Math.Abs(num);
            if (num < 0)
                return rotation + Math.Min(turnRate, -num);
            else
                return rotation - Math.Min(turnRate, num);
        }

        public static bool TurnToFace(float rotation, float target)
        {
            float num = rotation - target;
            while (num > Math.PI)
            {
                num -= (float)(2 * Math.PI);
            }
            while (num < -Math.PI)
            {
                num += (float)(2 * Math.PI);
            }
            // Returns true when the wrapped difference is zero or positive, that is, when rotation
            // is at the target or ahead of it in the positive direction.
            if (num < 0)
                return false;
            return true;
        }

        public static float GetAngleDifference(float rotation, float target)
        {
            // The same wrapping as in TurnToFace, returning the signed gap in [-π, π] without
            // moving anything.
            float num = rotation - target;
            while (num > Math.PI)
            {
                num -= (float)(2 * Math.PI);
            }
            while (num < -Math.PI)
            {
                num += (float)(2 * Math.PI);
            }
            return num;
        }

        public static float GetVectorAngle(Vector2 position, Vector2 targetPosition)
        {
            Vector2 direction = targetPosition - position;
            float xProjection = direction.X;
            float yProjection = direction.Y;

            // Atan2 gives an angle in (-π, π]. With screen coordinates, where Y points down,
            // positive angles point below the horizontal.
            return (float)Math.Atan2(yProjection, xProjection);
        }

        public static int GetBubbleSize(Bubble.BubbleSize bubbleSize)
        {
            // Every size other than Size64 maps to 96.
            if (bubbleSize == Bubble.BubbleSize.Size64)
                return 64;
            return 96;
        }

        public static bool GetQuickDistance(Vector2 basePos, int distance, Vector2 targetPos)
        {
            // A square test and not a circle: `distance` is the side of the box, so the target
            // must lie within distance / 2 on each axis. Rectangle.Contains includes the left and
            // top edges and excludes the right and bottom ones.
            Rectangle rect = new Rectangle((int)basePos.X - distance / 2, (int)basePos.Y - distance / 2, distance, distance);
            if (rect.Contains((int)targetPos.X, (int)targetPos.Y))
                return true;
            return false;
        }

        public static float GetDistance(Vector2 point1, Vector2 point2, int maxDistance)
        {
            Rectangle rect = new Rectangle((int)point1.X - maxDistance / 2, (int)point1.Y - maxDistance / 2, maxDistance, maxDistance);
            // Points outside the square of side maxDistance return maxDistance without a square
            // root. For example, with point1 at (0, 0) and maxDistance 100, the point (60, 0)
            // returns 100, while (30, 40) lies inside and returns 50.
            if (!rect.Contains((int)point2.X, (int)point2.Y))
                return maxDistance;

            float x = point2.X - point1.X;
            float y = point2.Y - point1.Y;

            return (float)Math.Sqrt(x * x + y * y);
        }

        public static Vector2 GetAngledVector(Vector2 baseVector, float angle)
        {
            Vector2 result = new Vector2(0, 0);

            // The Y component of baseVector is laid along `angle` and the X component along angle
            // - 1.57, a quarter turn back. For example, with angle 0, (0, 5) becomes (5, 0) and
            // (5, 0) becomes about (0, -5).
            result.Y += (float)Math.Sin(angle) * baseVector.Y;
            result.X += (float)Math.Cos(angle) * baseVector.Y;

            result.Y += (float)Math.Sin(angle - 1.57f) * baseVector.X;
            result.X += (float)Math.Cos(angle - 1.57f) * baseVector.X;


            return result;
        }

        public static Vector2 GetAngledVector(float distance, float angle)
        {
            Vector2 result = new Vector2(0, 0);

            // A plain polar-to-Cartesian conversion; distance 10 at angle 0 gives (10, 0).
            result.Y += (float)Math.Sin(angle) * distance;
            result.X += (float)Math.Cos(angle) * distance;

            return result;
        }

        #endregion

        #region Word Test

        static public bool IsVerb(Word word)
        {
            return CheckFlag(word.wordtype, Wordtype.Verb);
        }

        static public bool IsNoun(Word word)
        {
            return CheckFlag(word.wordtype, Wordtype.Noun);
        }

        static public bool IsAdjective(Word word)
        {
            return CheckFlag(word.wordtype, Wordtype.Adjective);
        }

        static private bool CheckFlag(Wordtype targetVal, Wordtype checkVal)
        {
            // True only when every bit of checkVal is set, so a word whose flags include several
            // types passes each matching test.
            return (targetVal & checkVal) == checkVal;
        }

        #endregion

        public static string GetContinentName(Landmass landmass)
        {
            // Any landmass other than the first five falls through to the South America string.
            if (landmass == Landmass.Africa)
                return Resource.ContinentAfrica;
            else if (landmass == Landmass.Asia)
                return Resource.ContinentAsia;
            else if (landmass == Landmass.Australia)
                return Resource.ContinentAustralia;
            else if (landmass == Landmass.Europe)
                return Resource.ContinentEurope;
            else if (landmass == Landmass.NorthAmerica)
                return Resource.ContinentNorthAmerica;
            else
                return Resource.ContinentSouthAmerica;
        }


        public static void StartAdventure(ScreenManager screenManager, int startingLevel)
        {
            LevelInfo[] levelArray = Helpers.GetAdventureArray();

            // Clamps the requested level into the array through the float Clamp. For example, 25
            // becomes 19 in the full game and 3 in the trial; negative values become 0.
            startingLevel = (int)Clamp(startingLevel, 0, levelArray.Length - 1);

            // Every existing screen is removed before the level is pushed, so the level becomes
            // the only screen.
            screenManager.KillAllScreens();
            screenManager.AddScreen(new Level(levelArray, Level.LevelType.adventure, startingLevel));

        }

        public static LevelInfo[] GetAdventureArray()
        {
            // These filters sit outside the branch because both the trial and the full list use
            // them; the MaxBubbles limit of 7 therefore applies to the first level in both.
            LevelFilter multiple2Filter = new LevelFilter(LevelFilter.ModeType.MathMultiple, 2);
            multiple2Filter.MaxBubbles = 7;
            LevelFilter multiple5Filter = new LevelFilter(LevelFilter.ModeType.MathMultiple, 5);
            LevelFilter multiple10Filter = new LevelFilter(LevelFilter.ModeType.MathMultiple, 10);

            LevelFilter countrySouthAmericaFilter = new LevelFilter(LevelFilter.ModeType.Countries, Landmass.SouthAmerica);


            LevelInfo[] adventureList;

            // IsDemo is read again here, so the list follows the current trial state each time it
            // is built. New filter and level objects are created on every call.
            if (!IsDemo)
            {
                LevelFilter multiple3Filter = new LevelFilter(LevelFilter.ModeType.MathMultiple, 3);
                LevelFilter multiple4Filter = new LevelFilter(LevelFilter.ModeType.MathMultiple, 4);
                LevelFilter multiple6Filter = new LevelFilter(LevelFilter.ModeType.MathMultiple, 6);
                LevelFilter multiple7Filter = new LevelFilter(LevelFilter.ModeType.MathMultiple, 7);
                LevelFilter multiple8Filter = new LevelFilter(LevelFilter.ModeType.MathMultiple, 8);
                LevelFilter multiple9Filter = new LevelFilter(LevelFilter.ModeType.MathMultiple, 9);
                LevelFilter multiple11Filter = new LevelFilter(LevelFilter.ModeType.MathMultiple, 11);
                LevelFilter multiple12Filter = new LevelFilter(LevelFilter.ModeType.MathMultiple, 12);

                LevelFilter grammarVerbFilter = new LevelFilter(LevelFilter.ModeType.GrammarVerbs);
                LevelFilter grammarNounFilter = new LevelFilter(LevelFilter.ModeType.GrammarNouns);
                LevelFilter grammarAdjectivesFilter = new LevelFilter(LevelFilter.ModeType.GrammarAdjectives);

                LevelFilter countryAfricaFilter = new LevelFilter(LevelFilter.ModeType.Countries, Landmass.Africa);
                LevelFilter countryEuropeFilter = new LevelFilter(LevelFilter.ModeType.Countries, Landmass.Europe);
                LevelFilter countryAsiaFilter = new LevelFilter(LevelFilter.ModeType.Countries, Landmass.Asia);
                LevelFilter countryAustraliaFilter = new LevelFilter(LevelFilter.ModeType.Countries, Landmass.Australia);
                LevelFilter countryNorthAmericaFilter = new LevelFilter(LevelFilter.ModeType.Countries, Landmass.NorthAmerica);


                // The array order at the end fixes the index of each level, which is the index
                // StartAdventure clamps against. Only the full game sets hints and boss lists, on
                // levels 0, 4 and 10.
                LevelInfo adventureLevel0 = new LevelInfo(multiple2Filter);
                adventureLevel0.SetHint("Fly into the ^multiples of 2", new Color(250, 220, 30));

                LevelInfo adventureLevel1 = new LevelInfo(multiple5Filter);
                LevelInfo adventureLevel2 = new LevelInfo(multiple10Filter);
                adventureLevel2.comicScreen = Constants.comic02;

                LevelInfo adventureLevel3 = new LevelInfo(multiple3Filter);
                LevelInfo adventureLevel4 = new LevelInfo(multiple4Filter);
                adventureLevel4.comicScreen = Constants.comic03;
                adventureLevel4.bossList = new Boss[] { new Boss() };
                adventureLevel4.afterComicScreen = Constants.comic04;
                adventureLevel4.SetHint("Avoid the ^octopus", new Color(200, 110, 255));

                LevelInfo adventureLevel5 = new LevelInfo(multiple6Filter);
                LevelInfo adventureLevel6 = new LevelInfo(multiple7Filter);
                adventureLevel6.comicScreen = Constants.comic05;
                LevelInfo adventureLevel7 = new LevelInfo(multiple8Filter);
                LevelInfo adventureLevel8 = new LevelInfo(multiple9Filter);
                adventureLevel8.comicScreen = Constants.comic06;
                LevelInfo adventureLevel9 = new LevelInfo(multiple11Filter);
                LevelInfo adventureLevel10 = new LevelInfo(multiple12Filter);
                adventureLevel10.comicScreen = Constants.comic07;
                adventureLevel10.bossList = new Boss[] { new Boss() };
                adventureLevel10.afterComicScreen = Constants.comic08;

                LevelInfo adventureLevel11 = new LevelInfo(grammarNounFilter);
                LevelInfo adventureLevel12 = new LevelInfo(grammarVerbFilter);
                LevelInfo adventureLevel13 = new LevelInfo(grammarAdjectivesFilter);

                LevelInfo adventureLevel14 = new LevelInfo(countryEuropeFilter);
                LevelInfo adventureLevel15 = new LevelInfo(countrySouthAmericaFilter);
                LevelInfo adventureLevel16 = new LevelInfo(countryNorthAmericaFilter);

                LevelInfo adventureLevel17 = new LevelInfo(countryAsiaFilter);
                LevelInfo adventureLevel18 = new LevelInfo(countryAfricaFilter);
                LevelInfo adventureLevel19 = new LevelInfo(countryAustraliaFilter);

                adventureList = new LevelInfo[] {adventureLevel0,adventureLevel1,adventureLevel2,adventureLevel3,
                    adventureLevel4,adventureLevel5,adventureLevel6,adventureLevel7,adventureLevel8,adventureLevel9,
                    adventureLevel10,adventureLevel11,adventureLevel12,adventureLevel13,adventureLevel14,adventureLevel15,
                    adventureLevel16, adventureLevel17, adventureLevel18, adventureLevel19};
            }
            else
            {
                // The trial list has four levels and reuses the same first three filters as the
                // full game.
                LevelInfo adventureLevel0 = new LevelInfo(multiple2Filter);
                LevelInfo adventureLevel1 = new LevelInfo(multiple5Filter);
                LevelInfo adventureLevel2 = new LevelInfo(multiple10Filter);
                LevelInfo adventureLevel3 = new LevelInfo(countrySouthAmericaFilter);
                adventureLevel3.comicScreen = Constants.comic02;

                adventureList = new LevelInfo[] { adventureLevel0, adventureLevel1, adventureLevel2, adventureLevel3 };
            }


            return adventureList;
        }

        public static Color GetPlayerColor(int playerIndex)
        {
            // Indexes 0 to 2 get their own colours; 3 and any other value, including negatives,
            // get the orange one.
            if (playerIndex == 0) // Red
                return new Color((byte)255, (byte)100, (byte)100);
            else if (playerIndex == 1) // Blue
                return new Color((byte)110, (byte)190, (byte)255);
            else if (playerIndex == 2) // Green
                return new Color((byte)16, (byte)224, (byte)000);
            else // Orange
                return new Color((byte)250, (byte)160, (byte)000);
        }

        public static string GetRandomName()
        {
            string[] names = { "Blinky", "Pinky", "Wicky", "Jinky", "Lucky", "Loafy", "Poppy", "Smithy",
								 "Boogley", "Snicky", "Snarky", "Doodley", "Jiffy", "Scrambly", "Noodley", 
								 "Poochy", "Spoony", "Worfy", "Bakey", "Wakey", "Beany", "Cheeky", "Jammy",
								 "Smucky", "Pokey", "Sweety", "Hippy", "Bippy", "Zippy" };

            // RandInt(Length) returns 0 to Length - 1, so every name can be picked and no index
            // falls out of range.
            return names[Helpers.RandInt(names.Length)];
        }

        public static bool IsDeadzoneValid(Vector2 coords)
        {
            // Returns false only when both axes lie strictly inside (-JOYDEADZONE, JOYDEADZONE);
            // one axis at or past the threshold is enough to count as input.
            if (coords.X < Constants.JOYDEADZONE && coords.X > -Constants.JOYDEADZONE
                && coords.Y < Constants.JOYDEADZONE && coords.Y > -Constants.JOYDEADZONE)
            {
                return false;
            }
            return true;
        }

        public static void DrawGamepadControl(Vector2 controlPos, int index, float Transition)
        {
            Vector2 xboxRingPos = controlPos;
            Color xboxRingColor = Helpers.fadeColor(Color.White, Transition);
            Draw(Sprites.keyboard.gamepad, xboxRingPos, xboxRingColor, 0, 1);

            Vector2 stickPosition;
            stickPosition = new Vector2();
            // The stick position comes from the input manager for this controller index.
            stickPosition = Assets.screenManager.inputmanager.JoyPosition(index);

            // STICK 
            float stickRot = -1.57f;
            if (IsDeadzoneValid(stickPosition))
            {
                stickRot = Helpers.GetVectorAngle(new Vector2(0, 0), stickPosition);
                // The angle is negated here and again when it is passed to Draw, which negates it
                // once more, so SpriteBatch receives stickRot.
                stickRot *= -1;
            }
            Vector2 stickPos = xboxRingPos + new Vector2(-31, -10);
            // Shifts the stick sprite 8 pixels from its base point (-31, -10), opposite to the
            // cosine and sine of stickRot.
            stickPos.Y += (float)Math.Sin(stickRot) * -8;
            stickPos.X += (float)Math.Cos(stickRot) * -8;

            Helpers.Draw(Sprites.keyboard.gamepadStick, stickPos, xboxRingColor, stickRot * -1, 1, TextAlign.leftCenter);

            // THRUST
            bool thrust = false;
            if (Assets.screenManager.inputmanager.JoyThrustHeld(index))
                thrust = true;

            if (thrust)
            {
                // The glow scale pulses between 0.6 and 0.8 while thrust is held.
                float myGlowScale = 0.7f + Pulse(0.1f, 24);
                Draw(Sprites.particles.glow32, xboxRingPos + new Vector2(31, -2), new Color(0, 255, 0), 0, myGlowScale);
            }

            // XBOX RING
            Vector2 xboxPosition = controlPos + new Vector2(0, 32);
            Draw(Sprites.particles.glow32, xboxPosition, fadeColor(new Color(255, 255, 255, 128), Transition), 0, 2);
            // The ring's rotation depends only on the controller index; see GetXboxRingRotation.
            Draw(Sprites.keyboard.xboxRing, xboxPosition, fadeColor(new Color(0, 255, 0), Transition), GetXboxRingRotation(index), 1);
        }

        public static float GetXboxRingRotation(int index)
        {
            // Quarter turns of 1.57 radians for indexes 1 and 2; index 3 and any other value get
            // 3.14.
            if (index == 0)
                return 0;
            else if (index == 1)
                return -1.57f;
            else if (index == 2)
                return 1.57f;
            else
                return 3.14f;
        }

        public static void InitialClouds()
        {
            // Places 64 clouds at random points in the viewport. RandInt's upper bound is
            // exclusive, so X runs from 0 to Width - 1.
            for (int i = 0; i < 64; i++)
            {
                Vector2 position;
                position = new Vector2();
                position.X = Helpers.RandInt(Assets.screenManager.Game1.GraphicsDevice.Viewport.Width);
                position.Y = Helpers.RandInt(Assets.screenManager.Game1.GraphicsDevice.Viewport.Height);

                Assets.particleManager.AddCloud(position);
            }
        }

        public static string StripOutBadCharacters(string baseName)
        {
            try
            {
                // Removes each listed punctuation character anywhere in the name; letters, digits
                // and spaces pass through.
                string pattern = @"[&!@#$%^&*()\-_+=|/?.,<>:;'{}""\\]";
                return Regex.Replace(baseName, pattern, "");
            }
            catch 
            {
                // If Regex.Replace throws, for example on a null name, the input is returned
                // unchanged.
                return baseName;
            }
        }

        public static bool IsOnlyLetters(string txt)
        {
            // Only single-character strings can pass; empty and longer strings are rejected before
            // the loop.
            if(txt.Length <= 0)
                return false;
            if(txt.Length > 1)
                return false;

            string[] myChars = { "a", "b", "c", "d", "e", "f", "g", "h", "i", "j", "k", "l", "m", "n", "o", "p", "q", 
                                 "r", "s", "t", "u", "v", "w", "x", "y", "z", "0", "1", "2", "3", "4", "5", "6", "7",
                                 "8", "9", " "};
            for (int i = 0; i < myChars.Length; i++)
            {
                // A case-insensitive comparison, so "A" matches "a". Digits and a single space are
                // accepted along with the letters.
                if (string.Compare(txt, myChars[i], true) == 0)
                    return true;
            }
            return false;
        }

        public static string StripOutColons(string baseName)
        {
            try
            {
                // Removes both ':' and '.', which turns a time such as "1:15.30" into "11530" for
                // ConvertTimeToScore.
                string pattern = @"[:.]";
                return Regex.Replace(baseName, pattern, "");
            }
            catch
            {
                return baseName;
            }
        }

        public static SpriteData GetPortrait(int index)
        {
            // Indexes 0 to 7 map to their portraits; any other value, including negatives, gets
            // the yak.
            if (index == 0)
                return Sprites.portraits.cat;
            else if (index == 1)
                return Sprites.portraits.croc;
            else if (index == 2)
                return Sprites.portraits.fish;
            else if (index == 3)
                return Sprites.portraits.hippo;
            else if (index == 4)
                return Sprites.portraits.jaguar;
            else if (index == 5)
                return Sprites.portraits.penguin;
            else if (index == 6)
                return Sprites.portraits.rhino;
            else if (index == 7)
                return Sprites.portraits.toucan;
            else
                return Sprites.portraits.yak;
        }

        public static SpriteData GetTinyPortrait(int index)
        {
            // Uses the same index mapping as GetPortrait, with the tiny sprites.
            if (index == 0)
                return Sprites.portraits.tiny.cat;
            else if (index == 1)
                return Sprites.portraits.tiny.croc;
            else if (index == 2)
                return Sprites.portraits.tiny.fish;
            else if (index == 3)
                return Sprites.portraits.tiny.hippo;
            else if (index == 4)
                return Sprites.portraits.tiny.jaguar;
            else if (index == 5)
                return Sprites.portraits.tiny.penguin;
            else if (index == 6)
                return Sprites.portraits.tiny.rhino;
            else if (index == 7)
                return Sprites.portraits.tiny.toucan;
            else
                return Sprites.portraits.tiny.yak;
        }

        public static bool IsDemo
        {
            get
            {
                try
                {
                    // Checked on every read, so the value follows the Guide's current trial state.
                    return Guide.IsTrialMode;

                }
                catch
                {
                    // If the Guide cannot be queried, the game is treated as the trial.
                    return true;
                }
            }
        }

        public static void DrawHourglass(float elapsedTime)
        {
            Vector2 center = GetScreenCenter();

            Vector2 eyePos = center;
            // The eyeball and the hourglass bob and rock with the shared worldTime through Pulse,
            // with bob amplitudes of 7 and 12 pixels.
            eyePos.Y += Pulse(7.0f, 5);
            float eyeRot = Pulse(.1f, 2.5f);
            // A white eyeball at scale 1.1 is drawn first and the orange one at scale 1 on top of
            // it, so a white rim shows around the orange one.
            Draw(Sprites.monster.Eyeball, eyePos, Color.White, eyeRot, 1.1f);
            Draw(Sprites.monster.Eyeball, eyePos, new Color(255, 160, 0), eyeRot, 1);

            Vector2 hourPos = center;
            hourPos.Y += Pulse(12.0f, 5);
            float hourRot = Pulse(.15f, 2.5f);
            Draw(Sprites.menu.hourglass, hourPos, Color.White, hourRot, 2);

        }

        public static void PlayWallHitParticles(Vector2 position, int hitAngle)
        {
            Vector2 hitPosition = position;
            // Only one coordinate is moved onto a wall: 0 gives the left edge, 1 the right edge, 2
            // the top margin and any other value the bottom edge. The other coordinate keeps the
            // value from `position`.
            if (hitAngle == 0)
                hitPosition.X = 0;
            else if (hitAngle == 1)
                hitPosition.X = Assets.screenManager.Game1.GraphicsDevice.Viewport.Width;
            else if (hitAngle == 2)
                hitPosition.Y = Constants.TOPMARGIN;
            else
                hitPosition.Y = Assets.screenManager.Game1.GraphicsDevice.Viewport.Height;

            Assets.particleManager.AddWallSmoke(hitPosition);
        }

        public static string GetSubString(string stream, string start, string end, out int index, out int firstIndex)
        {
            // Defaults for the failure paths: index 0 and firstIndex -1.
            index = 0;
            firstIndex = -1;
            try
            {
                // Both searches ignore case under the current culture. The end marker is searched
                // for only after the whole start marker.
                int firstOccurence = stream.IndexOf(start, StringComparison.CurrentCultureIgnoreCase);
                int secondOccurence = stream.IndexOf(end, firstOccurence + start.Length, StringComparison.CurrentCultureIgnoreCase);

                if (firstOccurence < 0)
                    return null;
                if (secondOccurence < 0)
                    return null;

                // Takes the text from the start marker up to the end marker, then strips the
                // marker and trims. For example, stream "<a> hi </a>" with markers "<a>" and
                // "</a>" gives first 0 and second 7, so "<a> hi " becomes " hi " and then "hi",
                // with index 7 and firstIndex 0.
                string temp = stream.Substring(firstOccurence, secondOccurence - firstOccurence);

                index = secondOccurence;
                firstIndex = firstOccurence;

                temp = temp.Remove(0, start.Length);
                temp = temp.Trim();


                return temp;
            }
            catch { return null; }
        }

        public static int AddChallengeScore(string curName, int curScore, int playercount)
        {
            return AddHighScore(curName, curScore, playercount, false, Constants.challengeScores, Level.LevelType.challenge);
        }

        public static int AddInfiniteScore(string curName, int curScore, int playercount)
        {
            return AddHighScore(curName, curScore, playercount, true, Constants.infiniteScores, Level.LevelType.infinite);
        }

        private static int AddHighScore(string curName, int curScore, int playercount, bool rankHighest, ScoreArray scoreArray, Level.LevelType mode)
        {
            // -1 tells the caller that the score did not make the table and that nothing was
            // saved.
            int newIndex = -1;

            for (int i = 0; i < scoreArray.scores.Length; i++)
            {
                // With rankHighest a bigger score wins a slot. Otherwise a smaller score wins, and
                // a zero entry counts as an empty slot that any score fills. The first matching
                // slot is taken.
                if ((rankHighest && curScore > scoreArray.scores[i].score) ||
                    (!rankHighest && (curScore < scoreArray.scores[i].score || scoreArray.scores[i].score == 0)))
                {
                    newIndex = i;
                    break;
                }
            }

            if (newIndex > -1)
            {
                // Shifts every entry from the new slot down by one, so the last entry drops off
                // the table. For example, [500, 300, 100] with 400 ranked highest gives newIndex
                // 1, the shift makes [500, 300, 300], and the write makes [500, 400, 300].
                for (int i = scoreArray.scores.Length - 1; i > newIndex; i--)
                {
                    scoreArray.scores[i].name = scoreArray.scores[i - 1].name;
                    scoreArray.scores[i].score = scoreArray.scores[i - 1].score;
                    scoreArray.scores[i].playerCount = scoreArray.scores[i - 1].playerCount;
                }
                scoreArray.scores[newIndex].name = curName;
                scoreArray.scores[newIndex].score = curScore;
                scoreArray.scores[newIndex].playerCount = playercount;

                // The table is saved straight away, but only when it has changed.
                if (mode == Level.LevelType.challenge)
                    StorageManager.SaveChallengeScores(scoreArray);
                else
                    StorageManager.SaveInfiniteScores(scoreArray);
            }
            return newIndex;
        }


        // BUSINESS TRANSLATION FUNCTIONS //
        public static string GetTimeDisplay(float levelTimer, bool showMilliseconds)
        {
            // Negative timers display as zero. A DateTime is built from the ticks so that custom
            // format strings can pick out minutes and seconds; only the minute field is shown, so
            // an hour or more does not appear.
            levelTimer = Math.Max(levelTimer, 0);
            TimeSpan t = TimeSpan.FromSeconds(levelTimer);
            DateTime date = new DateTime(t.Ticks);

            if (showMilliseconds)
            {
                int milli = date.Millisecond;
                // Scales milliseconds into 0..59 and pads them to two digits. For example, 75.5
                // seconds gives 500 ms, then 30, then "1:15.30". The digits are copied into the
                // format string, where digits are written out as they are.
                milli = (int)Clamp((milli * 60) / 1000, 0, 60);

                string milliStr = milli.ToString(CultureInfo.InvariantCulture);
                if (milli < 10)
                    milliStr = "0" + milliStr;

                return date.ToString("m:ss." + milliStr);
            }

            return date.ToString("m:ss");

        }

        public static string ConvertScoreToTime(int score)
        {
            string str = score.ToString(CultureInfo.InvariantCulture);

            // Pads to five digits so the indexing below stays in range. For example, 930 becomes
            // "00930" and then "0:09.30".
            while (str.Length < 5)
                str = "0" + str;

            int len = str.Length;

            string secondPart = "" + str[len - 2] + str[len - 1];
            string firstPart = "" + str[len - 4] + str[len - 3];


            // Whatever is left in front of the last four digits becomes the minutes. For example,
            // 11530 gives "1" + ":" + "15" + "." + "30".
            str = str.Remove(len - 4, 4);

            return str + ":" + firstPart + "." + secondPart;
        }

        public static int ConvertTimeToScore(float levelTimer)
        {
            // For example, 75.5 seconds gives "1:15.30", then "11530", then 11530;
            // ConvertScoreToTime turns that back into "1:15.30".
            string time = Helpers.GetTimeDisplay(levelTimer, true);
            time = Helpers.StripOutColons(time);

            return Convert.ToInt32(time, CultureInfo.InvariantCulture);
        }

        public static void KickToTitleScreen(bool showPopup)
        {
            // The flag lets the reset run once; it is cleared here and the reset does nothing
            // again until the flag is set to true.
            if (!Constants.shouldCheckSignIn)
                return;
            Constants.shouldCheckSignIn = false;

            if (Constants.players != null && Constants.players.Count > 0)
                Constants.players.Clear();

            // -1 marks that no controller is in control after the reset.
            Constants.controllingIndex = -1;

            Assets.screenManager.KillAllScreens();
            Assets.screenManager.AddScreen(new TitleScreen());
            if (showPopup)
            {
                // The popup is added after the title screen, so it sits above it.
                Popup newDialogue = new Popup("", "A sign-in change has occurred.\n\nYou are now being returned to the title screen.");
                Assets.screenManager.AddScreen(newDialogue);
            }

            Assets.audioManager.SetMusicVolume(100);
            Assets.audioManager.SetSoundVolume(100);
            Assets.audioManager.PlayMusic(Music.DancingWithSanta);

        }

        public static void KickToMainMenu(Screen screen)
        {
            // Every open screen is removed, leaving the main menu as the only screen, and the menu
            // music is started again.
            Assets.screenManager.KillAllScreens();
            Assets.screenManager.AddScreen(new MainMenu());
            Assets.audioManager.PlayMusic(Music.DancingWithSanta);
        }

        public static void ProfileChanged(int activatorIndex)
        {
            // Creates the player list on first use, so the Count check below always has a list to
            // read.
            if (Constants.players == null)
                Constants.players = new List<Player>();

            Player player = new Player(Helpers.GetPlayerColor(activatorIndex), activatorIndex);

            // The profile name goes through the punctuation filter before it is stored on the
            // player.
            player.name = Helpers.StripOutBadCharacters(Constants.profileData.name);
            player.portraitIndex = Constants.profileData.portraitIndex;

            // Only slot 0 is ever filled or replaced here, and controlIndex is set only when an
            // existing player is replaced.
            if (Constants.players.Count <= 0)
            {
                Constants.players.Add(player);
            }
            else
            {
                player.controlIndex = activatorIndex;
                Constants.players[0] = player;
            }

        }

        /// <summary>
        /// For example, min 0, max 100 and amount 25 give 0.25. Nothing clamps the result, so
        /// amounts outside the range give values below 0 or above 1.
        /// </summary>
        public static float SetSliderTransition(int min, int max, float amount)
        {
            // Where amount lies between min (0) and max (1); max equal to min gives infinity or NaN.
            return (amount - min) / (max - min);
        }

        public static string StringWrap(string _text, int _width)
        {
            // Explicit line breaks are kept by wrapping each paragraph on its own and joining the
            // paragraphs again with '\n'.
            string[] paragraphs = _text.Split('\n');
            string _textOut = "";
            for (int j = 0; j < paragraphs.Length; j++)
            {
                Vector2 stringWidth = new Vector2(0, 0);
                string[] words = paragraphs[j].Split(' ');
                for (int i = 0; i < words.Length; i++)
                {
                    // Greedy wrapping: each word's measured width, with its trailing space, is
                    // added until the running width reaches _width. Only the X component is
                    // compared.
                    stringWidth += Helpers.GetStringWidth(words[i] + " ");
                    if (stringWidth.X < _width)
                    {
                        _textOut += words[i] + " ";
                    }
                    else
                    {
                        // The overflowing word starts a new line and its width starts the new
                        // running total. A single word wider than _width still goes on a line of
                        // its own.
                        _textOut = _textOut.TrimEnd(' ') + "\n";

                        stringWidth = new Vector2(0, 0);
                        stringWidth += Helpers.GetStringWidth(words[i] + " ");
                        _textOut += words[i] + " ";
                    }
                }
                if (j < paragraphs.Length - 1)
                {
                    _textOut += "\n";
                }
            }
            return _textOut;
        }

        static private Vector2 GetStringWidth(string str)
        {
            // Measures with the text-box font scale and the serif font.
            return Helpers.GetStringWidth(str, Constants.TEXTBOXFONTSIZE, Assets.serif);
        }

        static public Vector2 GetStringWidth(string str, float size, SpriteFont font)
        {
            Vector2 textSize = font.MeasureString(str);
            // Both axes are scaled, so the result is the full drawn size and not just the width.
            textSize.X *= size;
            textSize.Y *= size;

            return textSize;
        }

        static public float TextResize(float textDelta, string text, SpriteFont font, float initialSize, int targetWidth)
        {
            // A target height of -1 disables the height checks.
            return TextResize(textDelta, text, font, initialSize, targetWidth, -1);
        }

        static public float TextResize(float textDelta, string text, SpriteFont font, float initialSize, int targetWidth, int targetHeight)
        {
            float textSize = initialSize;
            Vector2 vec = font.MeasureString(text);

            // Steps the size by textDelta for at most 32 passes. When growing, it stops once the
            // text is wider, or taller, than the target; when shrinking, it stops once the text is
            // narrower, or shorter. vec is not measured again, so each pass multiplies it by the
            // current size on top of the earlier products.
            for (int i = 0; i < 32; i++)
            {
                vec.X *= textSize;
                vec.Y *= textSize;
                if (textDelta > 0)
                {
                    if (vec.X > targetWidth)
                        break;
                    if (targetHeight > 0 && vec.Y > targetHeight)
                        break;
                }
                else
                {
                    if (vec.X < targetWidth)
                        break;
                    if (targetHeight > 0 && vec.Y < targetHeight)
                        break;
                }
                textSize += textDelta;
            }

            // The final step doubles the amount grown or halves the amount shrunk. For example,
            // initial size 1 and a loop that ends at 1.2 give 1.4; a loop that ends at 0.7 gives 1
            // - 0.15 = 0.85.
            if (textDelta >= 0)
            {
                textSize -= initialSize;
                textSize *= 2;
                return initialSize + textSize;
            }
            else
            {
                textSize = initialSize - textSize;
                textSize *= .5f;
                return initialSize - textSize;
            }
        }

        public static bool BuyGame(int activatorIndex)
        {
            // Only the trial offers a purchase; the full game returns false straight away.
            if (!Helpers.IsDemo)
                return false;

            SignedInGamer gamer = null;
            // A failed lookup leaves gamer null, so it is handled like a controller with no one
            // signed in.
            try { gamer = Gamer.SignedInGamers[(PlayerIndex)activatorIndex]; }
            catch { }

            if (gamer == null)
            {
                // Both errors open a popup whose OK button leads to the sign-in screen, and both
                // return false.
                BuyError(activatorIndex, "You must be signed in to unlock the full game.\n\nSign in now?", "");
                return false;
            }
            else if (!gamer.Privileges.AllowPurchaseContent)
            {
                BuyError(activatorIndex, "Gamer profile \"" + gamer.Gamertag +
                    "\" does not have purchase privileges." +
                    "\n\nDo you want to sign in with a different profile?", gamer.Gamertag);
                return false;
            }

            // try to display the marketplace, some countries do not allow it
            try
            {
                // The cheer is played before ShowMarketplace; true is returned only if that call
                // does not throw.
                Helpers.PlaySound(Assets.sound.cheering);
                Guide.ShowMarketplace((PlayerIndex)activatorIndex);
                return true;
            }
            catch { }
            return false;
        }

        private static void BuyError(int activatorIndex, string msg, string title)
        {
            Helpers.PlaySound(Assets.sound.clickerror);
            // The popup's OK event is wired to the sign-in handler before the popup is shown.
            Popup2 newPopup = new Popup2(title, msg);
            newPopup.onOK += new EventHandler(OnSelectChangeProfile);
            Assets.screenManager.AddScreen(newPopup);
        }

        static void OnSelectChangeProfile(object sender, EventArgs e)
        {
            try
            {
                // to select a new profile the guide has to be shown
                Guide.ShowSignIn(1, false); // we only allow single player
            }
            catch { }
        }

        /// <summary>
        /// The clock for the two-argument Pulse; nothing shown here changes it.
        /// </summary>
        static public float worldTime = 0;
    }
}
