/*
 * A spike is placed at its offset, rotated by 1.57 minus the host's draw angle, and its sprite
 * turns by its own angle plus drawAngle.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace TalnoNo
{
	public class Spike
	{
		Vector2 offset;
		float angle = 0.0f;
		//
		public Spike(Vector2 Offset, float Angle)
		{
			offset = Offset;
			angle = Angle;
		}
		//
		public void Draw(Vector2 basePosition, float drawAngle, float size)
		{
			Vector2 drawPosition = basePosition + Helpers.GetAngledVector(offset, 1.57f - drawAngle);
			Helpers.Draw(Sprites.bubble.spikeSingle, drawPosition, Color.White, angle + drawAngle, size);
		}
	}
}
