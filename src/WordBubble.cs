/*
 * A rectangular bubble that carries a word on a 128×44 plate and reuses the base movement, wall
 * bounce and hit rules through its rectangle branches. `Draw` always draws the normal plate at
 * full transition. The evil state is shown by a body colour change, inverted text colours and a
 * ring of pulsing spikes, not by the base class's crossfade. A per-bubble `flagTimer` feeds the
 * wobble angle shared by the plate, the text and the spikes.
 */
using Microsoft.Xna.Framework;

namespace TalnoNo
{
    public class WordBubble : Bubble
    {
        /// <summary>
        /// Advanced by `elapsedTime` in `Update`; its random start value gives each word bubble its
        /// own wobble phase.
        /// </summary>
        float flagTimer;

        Spike[] spikeArray;

        public WordBubble(string txt, bool isGood)
        {
            text = txt;
            isGoodie = isGood;

            // `size` feeds `Size`; the rectangle collision code itself reads `boxSize`.
            size = BubbleSize.Size64;
            boxSize = new Point(128, 44);

            bubbleShape = BubbleShape.rectangle;

            // The text scale is computed once from the word at construction; changing `Text` later
            // does not resize it.
            textSize = Helpers.TextResize(0.02f, text, Assets.serif, 1.1f, 130, 70);

            flagTimer += Helpers.RandFloat(0, 16);

            // 20 spikes just outside the 64×22 half-extents: 3 on each side at x = ±72 and 7 along
            // the top and bottom at y = ±31, each rotated to about π, 0 or ±π/2 for its edge.
            spikeArray = new Spike[]
                         {
                           new Spike(new Vector2(-72,-18), 3.14f),
                           new Spike(new Vector2(-72,0), 3.14f),
                           new Spike(new Vector2(-72,18), 3.14f),

                           new Spike(new Vector2(72,-18), 0),
                           new Spike(new Vector2(72,0), 0),
                           new Spike(new Vector2(72,18), 0),

                           new Spike(new Vector2(-54,-31), 1.57f),
                           new Spike(new Vector2(-36,-31), 1.57f),
                           new Spike(new Vector2(-18,-31), 1.57f),
                           new Spike(new Vector2(0 ,-31), 1.57f),
                           new Spike(new Vector2(18,-31), 1.57f),
                           new Spike(new Vector2(36,-31), 1.57f),
                           new Spike(new Vector2(54,-31), 1.57f),

                           new Spike(new Vector2(-54,31), -1.57f),
                           new Spike(new Vector2(-36,31), -1.57f),
                           new Spike(new Vector2(-18,31), -1.57f),
                           new Spike(new Vector2(0 ,31), -1.57f),
                           new Spike(new Vector2(18,31), -1.57f),
                           new Spike(new Vector2(36,31), -1.57f),
                           new Spike(new Vector2(54,31), -1.57f)

                         };
        }

        public override void Update(float elapsedTime, LevelInfo level)
        {
            flagTimer += elapsedTime;
            base.Update(elapsedTime, level);
        }

        public override void Draw(float elapsedTime)
        {
            // Popped and destroyed word bubbles draw nothing, as in the base class.
            if (!ShouldDrawBubble())
                return;

            DrawNormalBubble(elapsedTime, 1);
        }

        public override void DrawNormalBubble(float elapsedTime, float transition)
        {
            float wordAngle = Helpers.Pulse(0.05f, 2f, flagTimer);
            float emptyScale = Helpers.PopLerp(0.5f, 1.3f, 1f, transition);

            Vector2 pos = position;

            Helpers.Draw(Sprites.bubble.wordPlate, pos, Color.White, wordAngle, emptyScale);
            
			// The plate's box turns from the bubble colour to the baddie colour as soon as
			// `evilTransition` rises above 0.
			Color bubbleColor = evilTransition <= 0 ? Constants.BUBBLECOLOR : Constants.BADDIECOLOR;
            Helpers.Draw(Sprites.bubble.wordBox, pos, bubbleColor, wordAngle, emptyScale);
        
			// The text scale comes from `Helpers.PopLerp` between 0 and `textSize` + 0.3, ending
			// at `textSize`.
			float ts = Helpers.PopLerp(0f, textSize + 0.3f, textSize, transition);
			
            Color textColor = Color.White;
            Color textOutlineColor = Color.Black;

            if (evilTransition > 0)
            {
                textColor = Color.Black;
                textOutlineColor = Color.White;
            }

            Vector2 textPos = position;

            // A shadow copy is drawn 3 px down and right in the outline colour, then the outlined
            // text is drawn over it, both tilted with the plate.
            Helpers.DrawString(Assets.serif, text, textPos + new Vector2(3f, 3f), textOutlineColor, wordAngle, TextAlign.CenterCenter, ts);
            Helpers.DrawStringOutline(Assets.serif, text, textPos, textColor, textOutlineColor, wordAngle, TextAlign.CenterCenter, ts);         

            if (evilTransition > 0)
            {
                // Spikes draw only once evil; their scale pulses around 1.2 and they share the
                // plate's wobble angle.
                float scale = 1.2f + Helpers.Pulse(0.2f, 12);

                for (int i = 0; i < spikeArray.Length; i++)
                {
                    spikeArray[i].Draw(position, wordAngle, scale);
                }
            }
        }

    }
}
