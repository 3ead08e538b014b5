using System;
using Microsoft.Xna.Framework;


namespace TalnoNo
{
    /// <summary>
    /// Timer that calls a handler repeatedly at a fixed interval until its total time runs out; the
    /// instance is reused from a pool.
    /// </summary>
    public class ParticleSpray
    {
        private bool isActive;
        public bool IsActive { get { return isActive; } }

        private float currentInterval;
        
        Vector2 position;
        public Vector2 Position { get { return position; } }
        
        private float totalTime;

        private float intervalTime;

        private event EventHandler<EventArgs> OnFire;

        public void Initialize(Vector2 pos, float totaltime, float intervaltime, EventHandler ev)
        {
            this.isActive = true;

            // Clears the previous owner's handler so a reused slot does not fire the old effect as
            // well.
            OnFire = null;


            this.position = pos;
            this.totalTime = totaltime;
            this.intervalTime = intervaltime;
            // A reused slot starts its own count, so it fires on its first update as a new one does.
            this.currentInterval = 0;
            this.OnFire += new EventHandler<EventArgs>(ev.Invoke);

        }

        public void Reset()
        {
            this.isActive = false;
        }

        public void Update(float elapsedTime)
        {
            if (isActive == false) { return; }

            // Initialize zeroes currentInterval, so a spray fires on its first update.
            currentInterval -= elapsedTime;
            if (currentInterval <= 0)
            {
                this.currentInterval = intervalTime;
                OnFire(this, new EventArgs());
            }

            // The fire check runs before expiry, so the last tick can still fire in the same frame
            // the spray ends.
            totalTime -= elapsedTime;
            if (totalTime <= 0)
            {
                this.isActive = false;
            }
        }
    }
}
