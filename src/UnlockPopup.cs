/*
 * Shows a popup that, after the base drawing, adds a bobbing key sprite 70 pixels below screen
 * center, scaled and faded by Transition, and plays a hooray sound before exiting.
 */
using Microsoft.Xna.Framework;


namespace TalnoNo
{
    public class UnlockPopup : Popup
    {
        public UnlockPopup(string Title, string txt)
            : base(Title, txt)
        {

        }

        public override void Draw(float elapsedTime)
        {
            base.Draw(elapsedTime);

            Vector2 loc = Helpers.GetScreenCenter() + new Vector2(0, 70);
            loc.Y += Helpers.Pulse(8, 4);

            // For example, the scale is 0 when Transition is 0 and grows to 1.3 when Transition is
            // 1.
            float scale = Helpers.Lerp(0, 1.3f, Transition);
            Helpers.Draw(Sprites.bubble.key, loc, Helpers.fadeColor(Color.White, Transition), 1.57f + Helpers.Pulse(0.2f, 2), scale);

        }

        public override void ExitScreen()
        {
            Helpers.PlaySound(Assets.sound.hooray);
            base.ExitScreen();
        }
    }
}
