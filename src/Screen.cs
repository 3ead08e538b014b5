/*
 * Base for screens: keeps the screen's state and a Transition value from 0 to 1 that derived
 * screens use to fade. Update moves Transition up during TransitionOn and down during
 * TransitionOff, so overrides of Update must call base for fades to finish. ExitScreen starts the
 * fade-out, and KillScreen ends the screen at once.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Media;
using Microsoft.Xna.Framework.Input;
using TalnoNo;

namespace TalnoNo
{
    public abstract class Screen
    {
        /// <summary>
        /// Fade durations in seconds.
        /// </summary>
        public float transitionOnTime = 0.3f;
        public float transitionOffTime = 0.3f;

        private ScreenState state;
        public ScreenState State
        {
            get { return state; }
            protected set { state = value; }
        }

        private float transition = 0.0f;
        public float Transition
        {
            get { return transition; }
            protected set { transition = value; }
        }

        private ScreenManager screenManager;
        public ScreenManager ScreenManager
        {
            get { return screenManager; }
            internal set { screenManager = value; }
        }

        public virtual void Initialize()
        {
        }

        public virtual void ExitScreen()
        {
            state = ScreenState.TransitionOff;
        }

        public virtual void Exited()
        {
        }

        public virtual void PositionMenuItems(Vector2 startPos)
        {
        }

        public virtual void InitializeBackground()
        {

        }

        public virtual void LostFocus()
        {
        }

        public virtual void KillScreen()
        {
            // Skips the fade-out and goes straight to Deactivated.
            state = ScreenState.Deactivated;
        }

        public virtual void Update(float elapsedTime)
        {
            UpdateTransition(elapsedTime);
        }

        public virtual void UpdateInput(float elapsedTime, InputManager inputManager)
        {
        }

        private void UpdateTransition(float elapsedTime)
        {
            if (state == ScreenState.TransitionOn)
            {
                // Each update adds elapsed time divided by the duration. With 0.3 seconds and
                // 1/60-second frames that is about 0.056 per frame, reaching 1 and Active after
                // about 18 frames.
                float delta = (float)(elapsedTime / TimeSpan.FromSeconds(transitionOnTime).TotalSeconds);
                transition = Helpers.Clamp(transition + delta, 0.0f, 1.0f);
                if (transition >= 1.0f)
                {
                    state = ScreenState.Active;
                }
            }
            else if (state == ScreenState.TransitionOff)
            {
                float delta = (float)(elapsedTime / TimeSpan.FromSeconds(transitionOffTime).TotalSeconds);
                transition = Helpers.Clamp(transition - delta, 0.0f, 1.0f);
                // Reaching 0 moves the screen to Deactivated.
                if (transition <= 0.0f)
                {
                    state = ScreenState.Deactivated;
                }
            }
        }

        public virtual void Draw(float elapsedTime)
        {
        }
    }
}
