/*
 * Shows short animated text pop-ups such as scores, penalties, remaining counts and place names.
 * MessageManager keeps a fixed pool of 32 Message objects and reuses inactive ones, and its Add
 * methods only choose style, size and timing. Each Message goes through three stages driven by
 * Update: it pops in while rotating to its angle, climbs upward for its wait time, then fades and
 * shrinks away. Once it is inactive, its pool slot can be used again.
 */
using System;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;

namespace TalnoNo
{
    public class MessageManager
    {

        #region variables
        private Message[] messages;
        #endregion
        public MessageManager()
        {
            // All 32 slots are created up front; when every slot is active, new messages are
            // dropped.
            messages = new Message[32];
            for (int i = 0; i < messages.Length; i++)
                messages[i] = new Message();
        }

        /// <summary>
        /// Final goodie messages stay longer and climb more slowly than normal ones (1.8 s at 10
        /// against 0.4 s at 24).
        /// </summary>
        public void AddFinalGoodieMessage(Vector2 position, string text)
        {
            GenericGoodieMessage(position, text, 1.8f, 10f);
        }

        public void AddGoodieMessage(Vector2 position, string text)
        {
            GenericGoodieMessage(position, text, 0.4f, 24f);
        }

        private void GenericGoodieMessage(Vector2 position, string text, float waitTime, float climbSpeed)
        {
            float msgsize = Constants.FONTSIZE + 0.2f;
            // Measures the text at the size it will be drawn, plus 10 units of padding, so the
            // message can be kept fully on screen.
            Vector2 textsize = Helpers.GetStringWidth(text, msgsize, Assets.bitstream);
            textsize.X += 10; // buffer
            // Moves the centre inward so half the text width fits on each side. For example, text
            // 210 wide placed at x 40 moves to x 105.
            if (position.X - textsize.X / 2 < 0)
                position.X = Math.Max(position.X, textsize.X / 2);
            else if (position.X + textsize.X / 2 > Assets.screenManager.Game1.GraphicsDevice.Viewport.Width)
                position.X = Math.Min(position.X, Assets.screenManager.Game1.GraphicsDevice.Viewport.Width - textsize.X / 2);
            // The message is added to the shared Assets.messageManager, which is not necessarily
            // this instance.
            Assets.messageManager.AddMessage(position, text, Constants.BUBBLECOLOR, new Color(0, 0, 0, 64),
                Constants.FONTSIZE + 0.2f, -0.1f, waitTime, climbSpeed);

        }


        public void AddPenaltyMessage(Vector2 position, string text)
        {
            Assets.messageManager.AddMessage(position, text, new Color(255,60,60),
                new Color(0, 0, 0, 64),
                Constants.FONTSIZE, -0.1f, 3f, 16f);
        }

        public void AddTimeExpiredMessage()
        {
            Vector2 center = Helpers.GetScreenCenter();
            Assets.messageManager.AddMessage(center, Resource.GameTimeExpired, new Color(255,60,60),
                new Color(0, 0, 0, 64),
                2.5f, -0.08f, 2f, 16f);
        }

        public void AddBubblesRemainingMessage(int numLeft)
        {
            // Removes any earlier remaining-count message first, so only one count is on screen at
            // a time.
            ClearRemainingMessages();
            AddMessage(Helpers.GetScreenCenter(), numLeft + " " + Resource.GameRemainingLeft, new Color(255,255,255,224),
                new Color(0, 0, 0, 128), 1.2f, -0.05f, 2.1f, 16f);
        }

        public void AddCountryLocation(Vector2 pos, string txt)
        {
            AddMessage(pos, txt, Constants.DARKSKYCOLOR, new Color(255, 255, 255, 128),
                1.5f, -0.03f, 2.1f, 16f, new Color(0, 0, 0, 0), Assets.serif);
        }

        /// <summary>
        /// Finds remaining-count messages by looking for the Resource.GameRemainingLeft text inside
        /// each message.
        /// </summary>
        public void ClearRemainingMessages()
        {
            for (int i = 0; i < messages.Length; i++)
            {
                if (!messages[i].IsActive)
                    continue;
                if (messages[i].Text == null)
                    continue;
                if (messages[i].Text.IndexOf(Resource.GameRemainingLeft, StringComparison.InvariantCulture) < 0)
                    continue;
                messages[i].Kill();
            }
        }

        public void AddMessage(Vector2 position, string text, Color color,
            Color outlineColor, float maxSize, float desiredAngle, float waitTime, float climbSpeed)
        {
            AddMessage(position, text, color,
            outlineColor, maxSize, desiredAngle, waitTime, climbSpeed, Color.Black, Assets.bitstream);
        }

        public void AddMessage(Vector2 position, string text, Color color,
            Color outlineColor, float maxSize, float desiredAngle, float waitTime, float climbSpeed,
            Color baseshadow, SpriteFont fontname)
        {
            int messageIndex;
            // When no slot is free the request is quietly ignored.
            if (!GetAvailableMessage(out messageIndex))
                return;
            messages[messageIndex].Initialize(position, fontname, text, color, outlineColor,
                maxSize, desiredAngle, waitTime, climbSpeed, baseshadow);
        }


        public void Update(float elapsedTime)
        {
            for (int i = 0; i < messages.Length; i++)
                messages[i].Update(elapsedTime);
        }

        /// <summary>
        /// Returns the first inactive slot, so slots are always reused in order from index 0.
        /// </summary>
        private bool GetAvailableMessage(out int index)
        {
            for (int i = 0; i < messages.Length; i++)
            {
                if (!messages[i].IsActive)
                {
                    index = i;
                    return true;
                }
            }
            index = -1;
            return false;

        }

        public void Draw(float elapsedTime)
        {
            for (int i = 0; i < messages.Length; i++)
                messages[i].Draw(elapsedTime);
        }
    }

    public class Message
    {
        #region variables

        /// <summary>
        /// Stages a message goes through in order; after leaving, the message becomes inactive
        /// instead of starting over.
        /// </summary>
        enum MessageState { entering, waiting, leaving }

        private MessageState messageState;

        /// <summary>
        /// Progress from 0 to 1 through the current stage; it is reset to 0 each time a stage ends.
        /// </summary>
        private float transitionTime;

        private SpriteFont font;
        private string text;
        private Vector2 position;

        /// <summary>
        /// The base* fields keep the starting colours so the leaving stage can fade them without
        /// losing the originals.
        /// </summary>
        private Color baseColor;
        private Color color;

        private Color baseOutlineColor;
        private Color outlineColor;

        private float maxSize;
        private float minSize;
        private float size;

        private float angle;
        private float minAngle;

        private float desiredAngle;

        private Color baseShadowColor = Color.Black;
        private Color shadowColor = Color.Black;

        private float waitTime;

        private float climbSpeed;

        private bool isActive;

        public string Text { get { return text; } }
        public bool IsActive { get { return isActive; } }

        #endregion

        public void Initialize(Vector2 pos, SpriteFont font, string txt, Color color,
            Color outlinecolor, float maxsize, float desiredangle, float waittime, float climbspeed,
            Color baseshadow)
        {
            isActive = true;
            position = pos;
            this.font = font;
            text = txt;

            this.color = color;
            baseColor = this.color;
            outlineColor = outlinecolor;
            baseOutlineColor = outlineColor;

            maxSize = maxsize;
            desiredAngle = desiredangle;

            // The message starts 0.1 radians off its final angle and turns to it while it enters.
            minAngle = desiredAngle + 0.1f;
            angle = minAngle;

            // Starts at 0.5 or at maxSize if that is smaller. For example, maxSize 1.2 starts at
            // 0.5, while maxSize 0.3 starts at 0.3 and does not grow.
            minSize = Math.Min(maxSize, 0.5f);
            size = minSize;

            shadowColor = baseshadow;
            baseShadowColor = baseshadow;

            waitTime = waittime;
            climbSpeed = climbspeed;

            messageState = MessageState.entering;
            transitionTime = 0;
        }

        public void Kill()
        {
            isActive = false;
        }

        public void Update(float elapsedTime)
        {
            if (!isActive)
                return;

            if (messageState == MessageState.entering)
            {
                // Helpers.PopLerp is given maxSize + 1.5 along with the start and end sizes as the
                // message enters.
                size = Helpers.PopLerp(minSize, maxSize + 1.5f, maxSize, transitionTime);
                angle = Helpers.Lerp(minAngle, desiredAngle, transitionTime);
                if (!UpdateState(elapsedTime, 0.2f))
                    messageState = MessageState.waiting;
            }
            else if (messageState == MessageState.waiting)
            {
                // Climbs upward (smaller Y) at climbSpeed per unit of elapsed time, and only while
                // waiting.
                position.Y -= climbSpeed * elapsedTime;
                if (!UpdateState(elapsedTime, waitTime))
                    messageState = MessageState.leaving;
            }
            else // leaving
            {
                // Colour, outline and shadow all fade together as transitionTime goes from 0 to 1.
                color = Helpers.fadeColor(baseColor, 1.0f - transitionTime);
                outlineColor = Helpers.fadeColor(baseOutlineColor, 1.0f - transitionTime);
                shadowColor = Helpers.fadeColor(baseShadowColor, 1.0f - transitionTime);

                size = Helpers.Lerp(maxSize, minSize, transitionTime);

                if (!UpdateState(elapsedTime, 0.2f))
                    isActive = false;
            }

        }

        /// <summary>
        /// Advances the stage by the step Helpers.GetDelta gives for a stage lasting howLong.
        /// Returns true while the stage is still running, and false once it finishes, resetting
        /// transitionTime for the next stage.
        /// </summary>
        private bool UpdateState(float elapsedTime, float howLong)
        {
            transitionTime = Helpers.Clamp(transitionTime + Helpers.GetDelta(elapsedTime, howLong), 0, 1);

            if (transitionTime < 1)
                return true;

            transitionTime = 0;
            return false;
        }

        public void Draw(float elapsedTime)
        {
            if (!isActive)
                return;
            // The shadow is drawn first, 3 units right and down, so the outlined text covers it.
            Helpers.DrawString(font, text, position + new Vector2(3, 3),
                shadowColor, angle, TextAlign.CenterCenter, size);
            Helpers.DrawStringOutline(font, text, position,
                color, outlineColor, angle, TextAlign.CenterCenter, size);
        }
    }
}
