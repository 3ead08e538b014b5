/*
 * Keeps a sprite fixed to a moving parent and gives it a shake. Update places it at the parent
 * position plus its offset rotated by the parent angle. Now and then it picks a new random tilt
 * and pixel offset, which Draw adds on. Update must run before Draw, since position is only set
 * there.
 */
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
    /// <summary>
    /// Jigglers keep a sprite at an offset from the object it's attached to,
    /// and give it a small random shake.
    /// </summary>
    public class Jiggler
    {
        SpriteData sprite;
        Vector2 offset;
        Vector2 position;
        float angle;

        float shakeTimer;
        float shakeAngle;
        Vector2 shakeOffset;

        public Vector2 Position
        {
            get { return position; }
        }

        public Jiggler(SpriteData image, Vector2 Offset)
        {
            sprite = image;
            offset = Offset;
        }

        public void Update(float elapsedTime, Vector2 basePosition, float baseAngle)
        {
            //work out Jiggles own values
            position = basePosition + Helpers.GetAngledVector(offset, baseAngle);
            angle = baseAngle;

            // shakeTimer climbs and is capped at 1, and the shake is re-rolled only when it gets
            // there. In between, the last tilt (±0.2) and offset (±1 on each axis) stay applied.
            shakeTimer = Helpers.Clamp(shakeTimer + Helpers.GetDelta(elapsedTime, 0.05f), 0, 1);
            if (shakeTimer < 1) { return; }
            shakeTimer = 0;
            shakeAngle = Helpers.RandFloat(-0.2f, 0.2f);
            shakeOffset = new Vector2(Helpers.RandFloat(-1f, 1f), Helpers.RandFloat(-1f, 1f));
        }

        public void Draw(float elapsedTime, Color color)
        {
            // The parent angle is negated before the shake tilt is added.
            Helpers.Draw(sprite, position + shakeOffset, color, -angle + shakeAngle, 1);
        }
    }
}
