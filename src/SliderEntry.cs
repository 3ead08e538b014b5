/*
 * Menu entry with a horizontal slider instead of a plain button. While it is fully selected, held
 * left or right input moves sliderTransition within 0 to 1. A tick sounds whenever the value
 * crosses one of eleven steps, and Selected is raised on every change so handlers can read the new
 * value. Drawing places the label at the left and a track with a marker in the area from
 * GetSliderBoundary.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace TalnoNo {
	public class SliderEntry : MenuEntry {
		//sliders
        private int scalesAmount = 0;
        /// <summary>
        /// Step number of the last tick played. The sound fires only when the step changes.
        /// </summary>
        private int lastScalesAmount = 0;
        public bool playScales = true;
        /// <summary>
        /// Value from the previous UpdateInput, so Selected is raised only on an actual change.
        /// </summary>
        private float lastSliderTransition = 0.0f;
        /// <summary>
        /// Slider value from 0 to 1. It places the marker and is public, so handlers can read or
        /// preset it.
        /// </summary>
        public float sliderTransition = 0;
		public int sliderLength = 200;
		/// <summary>
		/// Inset in pixels at each end of the track, inside sliderLength.
		/// </summary>
		private int sliderBuffer = 16;
		private String extraSliderText;
        
		public SliderEntry(String text) :
			base(text)
		{
			// Wider default box, so the label and the 200-pixel slider both fit.
			boundary = new Vector2(420, 50);
			extraSliderText = "";
		}
		
		public override void Update(Screen screen, bool isSelected, float elapsedTime)
		{
			bool isTop = Assets.screenManager.IsTopScreen(screen);
			Rectangle sliderBoundary = GetSliderBoundary();
			
            // Unlike the base class, selection grows only while the owning screen is on top, so
            // entries under another screen fade out.
            if (isTop && isSelected)
            {
                selectionTransition = Helpers.Clamp(selectionTransition + Helpers.GetDelta(elapsedTime, 0.1f), 0.0f, 1.0f);
            }
            else
            {
				selectionTransition = Helpers.Clamp(selectionTransition - Helpers.GetDelta(elapsedTime, 0.1f), 0.0f, 1.0f);
            }
		}
		
		public override void UpdateInput(float elapsedTime, InputManager inputManager)
		{			
			// Selection is clamped, so input waits until it has fully reached 1.
			if (selectionTransition < 1.0f)
			{
				//not useful
				return;
			}
			
			Rectangle sliderBoundary = GetSliderBoundary();
			
			Rectangle sliderboundaryplus = sliderBoundary;
			sliderboundaryplus.X -= sliderBuffer;
			sliderboundaryplus.Width += sliderBuffer*2;
			float sliderModify = 0;
			// Every player is checked, and a later player's held direction overrides an earlier
			// one. For a single player, left beats right. The change is elapsedTime per update, so
			// a full sweep takes a total elapsed time of 1.
			for (int k=0; k < Constants.MAXPLAYERS; k++)
			{
				if (inputManager.HoldSysLeft(k))
				{
					sliderModify = -1*elapsedTime;
				}
				else if (inputManager.HoldSysRight(k))
				{
					sliderModify = 1*elapsedTime;
				}
			}
			
			sliderTransition = Helpers.Clamp(sliderTransition + sliderModify, 0.0f, 1.0f);
			
			if (lastSliderTransition != sliderTransition)
			{
				if (playScales)
					{
					// Maps the value to steps 0 to 10. For example, 0.35 gives 3, so a tick sounds
					// about every tenth of travel.
					scalesAmount = (int)Helpers.Lerp(0, 10, sliderTransition);
					if (lastScalesAmount != scalesAmount)
					{
						lastScalesAmount = scalesAmount;
						Helpers.PlaySound(Assets.sound.tickbeep, sliderTransition);
					}
				}
				lastSliderTransition = sliderTransition;
				// -1 becomes activator 0 after clamping in OnSelectEntry.
				OnSelectEntry(-1);
			}
			
			return;
		}
		
        public void SetSliderText(String str)
        {
			extraSliderText = str;
        }
		
        public override Rectangle GetBoundary()
        {
			Rectangle bounds = new Rectangle((int)position.X,(int)position.Y, (int)boundary.X, (int)boundary.Y);
			if ( (alignment == TextAlign.CenterTop) || (alignment == TextAlign.CenterCenter) || (alignment == TextAlign.CenterBottom) )
			{
				bounds.X = bounds.X - (bounds.Width / 2);
			}
			else if ( (alignment == TextAlign.RightTop) || (alignment == TextAlign.RightCenter) || (alignment == TextAlign.RightBottom) )
			{
				bounds.X = bounds.X - bounds.Width;
			}
			
			if ( (alignment == TextAlign.leftCenter) ||  (alignment == TextAlign.CenterCenter) || (alignment == TextAlign.RightCenter) )
			{
				bounds.Y = bounds.Y - (bounds.Height / 2);
			}
			else if ( (alignment == TextAlign.leftBottom) || (alignment == TextAlign.CenterBottom) || (alignment == TextAlign.RightBottom) )
			{
				bounds.Y = bounds.Y - bounds.Height;
			}
			return bounds;
        }
		
        public override Vector2 GetBoundaryCenter()
        {
			Rectangle bounds = GetBoundary();
			return new Vector2(bounds.X + bounds.Width / 2, bounds.Y + bounds.Height / 2);
        }
		
		public Rectangle GetSliderBoundary()
		{
			Rectangle boundary = GetBoundary();
			// The track takes the right sliderLength pixels of the box, inset by sliderBuffer on
			// both sides. For example, width 420, length 200 and buffer 16 give an X offset of 236
			// and a width of 168.
			int space = (boundary.Width - sliderLength) + sliderBuffer;
			boundary.X += space;
			boundary.Width = sliderLength - (sliderBuffer * 2);
			return boundary;
		}

		
		public override void DrawButton(float screenTransition, Color unselectedColor, Color hoverColor, Color textUnselectedColor, Color textHoverColor, Vector2 offset)
		{
			Rectangle rect = GetBoundary();
			Rectangle sliderRect = GetSliderBoundary();
			
			rect.X += (int)offset.X;
			rect.Y += (int)offset.Y;
			sliderRect.X += (int)offset.X;
			sliderRect.Y += (int)offset.Y;

			Color color = Helpers.fadeColor(Color.White, screenTransition);
            
			Color highlightColor = Helpers.Lerp(Constants.UI_DARK, Constants.UI_DARKHOVER, selectionTransition);
			highlightColor = Helpers.fadeColor(highlightColor, screenTransition);
			
            Vector2 sliderLeftBorder = new Vector2(sliderRect.X-sliderBuffer, sliderRect.Y + sliderRect.Height / 2);
            Vector2 sliderRightBorder = new Vector2(sliderRect.X + sliderRect.Width+sliderBuffer, sliderRect.Y + sliderRect.Height / 2);
            Vector2 sliderInnerBorder = sliderLeftBorder + new Vector2(Sprites.menu.sliderLeft.rectangle.Width, 0);
            int sliderInnerBorderWidth = sliderRect.Width - Sprites.menu.sliderLeft.rectangle.Width - Sprites.menu.sliderRight.rectangle.Width;
            // The frame is widened by both buffers so it spans the full sliderLength, while the
            // marker stays within the inset track.
            sliderInnerBorderWidth+=sliderBuffer*2;
			Helpers.Draw(Sprites.menu.sliderCenter, sliderInnerBorder, color, 0.0f, 1.0f, new Vector2(0, (Sprites.menu.sliderCenter.rectangle.Height/2)), new Vector2(sliderInnerBorderWidth, Sprites.menu.sliderCenter.rectangle.Height));
			Helpers.Draw(Sprites.menu.sliderInsideCenter, sliderInnerBorder, highlightColor, 0.0f, 1.0f, new Vector2(0, (Sprites.menu.sliderCenter.rectangle.Height/2)), new Vector2(sliderInnerBorderWidth, Sprites.menu.sliderCenter.rectangle.Height));
			Helpers.Draw(Sprites.menu.sliderLeft, sliderLeftBorder, color, 0.0f, 1.0f, TextAlign.leftCenter);
			Helpers.Draw(Sprites.menu.sliderInsideLeft, sliderLeftBorder, highlightColor, 0.0f, 1.0f, TextAlign.leftCenter);
			Helpers.Draw(Sprites.menu.sliderRight, sliderRightBorder, color, 0.0f, 1.0f, TextAlign.RightCenter);
			Helpers.Draw(Sprites.menu.sliderInsideRight, sliderRightBorder, highlightColor, 0.0f, 1.0f, TextAlign.RightCenter);
			
			Vector2 loc;
			// The marker slides across the inset track, vertically centered on the whole row.
			loc.X = Helpers.Lerp(sliderRect.X, sliderRect.X + sliderRect.Width, sliderTransition);
			loc.Y = rect.Y + rect.Height / 2;
			
			Color sliderColor = Helpers.Lerp(Constants.UI_MARKER, Constants.UI_MARKERHOVER, SelectionTransition);
			sliderColor = Helpers.fadeColor(sliderColor, screenTransition);
            Color shineColor = Helpers.fadeColor(Color.White , screenTransition);
			// The marker grows from 0.8 to full scale as the entry becomes selected.
			float modScale = Helpers.Lerp(0.8f, 1f, selectionTransition);
			
            Helpers.Draw(Sprites.menu.sliderMarker, loc, sliderColor, 0.0f, modScale);
            Helpers.Draw(Sprites.menu.sliderMarkerShine, loc, shineColor, 0.0f, modScale);
			
			Color textColor = Helpers.fadeColor(Constants.UI_DESCRIPTIONTEXT, screenTransition);
			Color shadowColor = Helpers.fadeColor(new Color(0,0,0,0), screenTransition);
			
			Vector2 textPosition = new Vector2(rect.X, (rect.Y + rect.Height / 2));
			String fullStr = Text;
			fullStr+=extraSliderText;
			// Label followed by the text from SetSliderText, left-aligned at the box's left edge.
			Helpers.DrawStringOutline(Assets.serif, fullStr, textPosition, textColor, shadowColor, 0.0f, TextAlign.leftCenter, Constants.FONTSIZE);
		}
		

	}
}
