/*
 * One feature line that slides in sideways and fades in. Update moves trans from 0 toward 1, Draw
 * skips the line until trans is above 0, and the colors are then faded by both trans and the
 * screen's transition.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace TalnoNo
{
	class SellText
	{
		public string name;
		public float trans;
		public Vector2 finalPos;
		//
		public SellText(string Name, Vector2 pos)
		{
			name = Name;
			finalPos = pos;
		}
		//
		public void Update(float elapsedTime)
		{
			// Clamping keeps trans within 0 to 1, however long elapsedTime is.
			trans = Helpers.Clamp(trans + Helpers.GetDelta(elapsedTime, 0.3f), 0, 1);
		}
		//
		public void Draw(float screenTrans)
		{
			if (trans <= 0.0f)
				return;
			Vector2 drawPos = finalPos;
			// The horizontal offset comes from Helpers.PopLerp over trans.
			drawPos.X += Helpers.PopLerp(300, -30, 0, trans);
			//
			Color textColor = Helpers.fadeColor(Color.White, trans);
			Color shadowColor = Helpers.fadeColor(new Color(0, 0, 0, 128), trans);
			//
			textColor = Helpers.fadeColor(textColor, screenTrans);
			shadowColor = Helpers.fadeColor(shadowColor, screenTrans);
			Helpers.DrawStringOutline(Assets.serif, name, drawPos, textColor, shadowColor, 0.0f, TextAlign.leftTop, 1.25f);
		}
	}
}
