/*
 * Draws a country's flag on a swaying plate with the country name above it, and turns the bubble
 * into a spiked "baddie" once evilTransition rises above zero. The constructor fills in the base
 * Bubble fields and builds a fixed ring of spikes. Update advances a per-bubble flag timer before
 * deferring to the base update. Draw renders at full transition only when ShouldDrawBubble allows
 * it. DrawNormalBubble picks colors, text offset and spikes from the sign of evilTransition.
 */
using Microsoft.Xna.Framework;
using TalnoNo;
using Microsoft.Xna.Framework.Graphics;

namespace TalnoNo
{
    public class CountryBubble : Bubble
    {
        SpriteData flagImage;
        /// <summary>
        /// Drives the sway angle and starts at a random offset of 0 to 16, so bubbles on screen
        /// sway out of phase.
        /// </summary>
        float flagTimer = 0;
        Spike[] spikeArray;
        Country countrydata;
        public Country countryData { get { return countrydata; } }
        

        public CountryBubble(Country countryData, bool isGood)
        {
            flagImage = countryData.Flag;
            text = countryData.Name;
            isGoodie = isGood;
            size = BubbleSize.Size96;
            boxSize = new Point(128, 85);
            bubbleShape = BubbleShape.rectangle;
            countrydata = countryData;

            textSize = Helpers.TextResize(0.05f, text, Assets.serif, 1.0f, 119); //119=box width

            flagTimer += Helpers.RandFloat(0, 16);



            // Twenty-four spikes spaced 18 apart: seven along the top at y -51, five on each side
            // at x ±72, and seven along the bottom at y 51. Each one points outward at angle π/2,
            // π, 0 or -π/2. These offsets sit just outside the 128x85 box, whose half-extents are
            // 64 and 42.5.
            spikeArray = new Spike[]{
				new Spike(new Vector2(-54, -51), 1.57f),
				new Spike(new Vector2(-36, -51), 1.57f),
				new Spike(new Vector2(-18, -51), 1.57f),
				new Spike(new Vector2(0, -51), 1.57f),
				new Spike(new Vector2(18, -51), 1.57f),
				new Spike(new Vector2(36, -51), 1.57f),
				new Spike(new Vector2(54, -51), 1.57f),				
				new Spike(new Vector2(-72, -36), 3.14f),
				new Spike(new Vector2(-72, -18), 3.14f),
				new Spike(new Vector2(-72, 0), 3.14f),
				new Spike(new Vector2(-72, 18), 3.14f),
				new Spike(new Vector2(-72, 36), 3.14f),
				new Spike(new Vector2(72, -36), 0),
				new Spike(new Vector2(72, -18), 0),
				new Spike(new Vector2(72, 0), 0),
				new Spike(new Vector2(72, 18), 0),
				new Spike(new Vector2(72, 36), 0),
				new Spike(new Vector2(-54, 51), -1.57f),
				new Spike(new Vector2(-36, 51), -1.57f),
				new Spike(new Vector2(-18, 51), -1.57f),
				new Spike(new Vector2(0, 51), -1.57f),
				new Spike(new Vector2(18, 51), -1.57f),
				new Spike(new Vector2(36, 51), -1.57f),
				new Spike(new Vector2(54, 51), -1.57f),
			};
        }





        public override void Update(float elapsedTime, LevelInfo level)
        {
            // The timer must advance before the base update so the next draw uses this frame's
            // sway.
            flagTimer += elapsedTime;
            base.Update(elapsedTime, level);
        }



        public override void Draw(float elapsedTime)
        {        
            if (ShouldDrawBubble() == false) return;
            DrawNormalBubble(elapsedTime, 1);
        }


        public override void DrawNormalBubble(float elapsedTime, float transition)
        {
            // The same angle rotates the plate, the flag, the text offset and the spikes, so they
            // all sway together.
            float angle = Helpers.Pulse(0.05f, 2, flagTimer);
            float scale = Helpers.PopLerp(0.5f, 1.3f, 1, transition);

            Vector2 position = this.position;
            Color bgColor = (evilTransition <= 0) ? Color.White : Constants.BADDIECOLOR;
            Helpers.Draw(Sprites.bubble.flagPlate, position, bgColor, angle, scale);
            Helpers.Draw(flagImage, position, Color.White, angle, scale);

            // Normal state: white plate, white text with a black outline, placed 48 from the
            // center.
            if (evilTransition <= 0)
            {

                float emergingTextSize = Helpers.PopLerp(0, textSize + 0.3f, textSize, transition);
                // In this branch evilTransition is at most 0, so with 0 the lerp factor leaves the
                // size unchanged.
                emergingTextSize = Helpers.Lerp(emergingTextSize, 0, evilTransition);

                // Rotating the up vector by the negated sway keeps the name above the plate as it
                // tilts.
                Vector2 textPos = this.position + Helpers.GetAngledVector(48, (1.57f - angle));
                Helpers.DrawStringOutline(Assets.serif, text, textPos, Color.White, Color.Black, angle, TextAlign.CenterBottom, emergingTextSize );
            }
            else
            {
                float emergingTextSize = Helpers.PopLerp(0, textSize + 0.3f, textSize, transition);
                emergingTextSize = Helpers.PopLerp(0.5f, emergingTextSize + 0.5f, emergingTextSize, evilTransition);

                // Evil state uses inverted text colors and a smaller 36 offset.
                Vector2 textPos = this.position + Helpers.GetAngledVector(36, (1.57f - angle));
                Helpers.DrawStringOutline(Assets.serif, text, textPos, Color.Black, Color.White, angle, TextAlign.CenterBottom, emergingTextSize);

                // This pulse is not tied to flagTimer, so the spikes throb independently of the
                // sway.
                float spikeScale = 1.2f + Helpers.Pulse(0.2f, 12);
                for(int i=0; i<spikeArray.Length; i++){
					spikeArray[i].Draw(this.position, angle, spikeScale);
				}

            }
        }
    }
}
