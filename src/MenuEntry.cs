/*
 * Base menu item. It holds a label, an anchor position and a box size, and eases a selection value
 * toward 1 while selected and back to 0 otherwise. It raises Selected or RightClicked when
 * activated. GetBoundary turns the anchor into a rectangle according to the alignment. Both Draw
 * and DrawButton lay out from that rectangle and tint by the selection value and the screen
 * transition. Subclasses override the virtual update, bounds and draw methods.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace TalnoNo
{
	public class MenuEntry
	{
		public int parameter1 = 0;
		public int parameter2 = 0;
		public string parameterString1;
		
		public Vector2 position;
		public Vector2 boundary;		
		public TextAlign alignment;
		public bool mouseIsHovering;
		public string tooltip;
		public int activatorIndex = -1; //the last player that interacted with this entry
		public bool playSound = true;

		/// <summary>
		/// Scale for the button label in DrawButton. The label shrinks by 0.1 while unselected.
		/// </summary>
		public float textSize = Constants.FONTSIZE;		
		public float SelectionTransition
		{
			get { return selectionTransition; }
		}
		/// <summary>
		/// Highlight amount from 0 to 1, used to lerp between normal and hover colors when drawing.
		/// </summary>
		protected float selectionTransition = 0;
		
		//this handles left click
		public event EventHandler<EventArgs> Selected;
		//this handles right click
		public event EventHandler<EventArgs> RightClicked;
		
		private string text;
		public string Text
        {
            get { return text; }
            set { text = value; }
        }
		
		public MenuEntry(string text)
		{
			this.text = text;
			// Default box is 200 by 50. SliderEntry widens it.
			boundary = new Vector2(200,50);
		}

		public virtual void Update(Screen screen, bool isSelected, float elapsedTime)
		{
			if (isSelected)
			{
				// Stepped by Helpers.GetDelta and clamped, so it settles at exactly 0 or 1.
				// SliderEntry's input waits for exactly 1.
				selectionTransition = Helpers.Clamp(selectionTransition + Helpers.GetDelta(elapsedTime, 0.1f), 0.0f, 1.0f);
			}
            else
            {
				selectionTransition = Helpers.Clamp(selectionTransition - Helpers.GetDelta(elapsedTime, 0.1f), 0.0f, 1.0f);
            }
		}
		
		public virtual void UpdateInput(float elapsedTime, InputManager inputManager)
		{
		}
		
        public virtual Rectangle GetBoundary()
        {
			// position is the point named by alignment. For example, position (100,200), a 200×50
			// box and CenterCenter give a rectangle at (0,175). Alignments not listed below leave
			// the rectangle unshifted.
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
		
        public virtual Vector2 GetBoundaryCenter()
        {
			Rectangle bounds = GetBoundary();
			// Integer division, so the center rounds down for odd sizes.
			return new Vector2(bounds.X + bounds.Width / 2, bounds.Y + bounds.Height / 2);
        }

		public virtual void Draw(Screen screen, Vector2 position, bool isSelected, float elapsedTime)
		{
			// Draws the boundary as a half-transparent blue box, the label 30 pixels above its
			// center, and a green mark at the position argument.
			Helpers.Draw(Sprites.blank, GetBoundary(), new Color(0, 0, 255, 128), 0.0f);
			Color color = Helpers.Lerp(Color.White, new Color(255, 160, 0), selectionTransition);
            color = Helpers.fadeColor(color, screen.Transition);
            Color shadowColor = Helpers.fadeColor(new Color(0, 0, 0, 128), screen.Transition);

                Helpers.DrawStringOutline(Assets.serif, text, GetBoundaryCenter() + new Vector2(0,-30), color, shadowColor, 0.0f, TextAlign.CenterTop, Constants.FONTSIZE);

            Helpers.Draw(Sprites.blank, position, Color.Green, 0, 1.0f);
		}

        public virtual void DrawButton(float screenTransition, Vector2 offset)
        {
            // The short overloads supply the theme colors from Constants. The overload without an
            // offset uses zero.
            DrawButton(screenTransition, Constants.BUTTONBACKCOLOR, Constants.BUTTONBACKHOVERCOLOR, Constants.BUTTONTEXTCOLOR, Constants.BUTTONTEXTHOVERCOLOR, offset);
        }
		
		public virtual void DrawButton(float screenTransition)
        {
            DrawButton(screenTransition, Constants.BUTTONBACKCOLOR, Constants.BUTTONBACKHOVERCOLOR, Constants.BUTTONTEXTCOLOR, Constants.BUTTONTEXTHOVERCOLOR, new Vector2(0,0));
        }

        /// <summary>
        /// Selected event is raised when the user selects this menu item.
        /// </summary>
        protected internal virtual void OnSelectEntry(int activator)
        {
			// With no subscriber, nothing happens and activatorIndex stays -1.
			if (Selected == null)
			{
				return;
			}
			
			// activatorIndex is valid only while handlers run. It is clamped to a player index, so
			// -1 becomes 0, and reset to -1 afterwards.
			activatorIndex = (int)Helpers.Clamp(activator, 0, Constants.MAXPLAYERS-1);
			
            // Raise the Selected event, if it is not null.
            Selected(this, new EventArgs());
			
			activatorIndex = -1;
        }
		
		protected internal virtual void OnRightClicked()
        {
			if (RightClicked == null)
			{
				return;
			}
			
            // Raise the RightClicked event, if it is not null.
            RightClicked(this, new EventArgs());
        }
		
		public virtual int GetHeight(Screen screen)
        {
			// Height of one line of the serif font, measured on a capital letter.
			return (int)(Assets.serif.MeasureString("Z").Y);
		}

		public virtual void DrawButton(float screenTransition, Color unselectedColor, Color hoverColor, Color textUnselectedColor, Color textHoverColor, Vector2 offset)
		{
			Rectangle rect = GetBoundary();
			rect.X += (int)offset.X;
			rect.Y += (int)offset.Y;

			// Three-piece layout: caps are anchored at the left and right mid-edges, and a center
			// strip is stretched between them. For example, width 200 with 20-pixel caps leaves
			// 160 for the strip.
			Vector2 leftBorder = new Vector2(rect.X, rect.Y + rect.Height / 2);
			Vector2 rightBorder = new Vector2(rect.X + rect.Width, rect.Y + rect.Height / 2);
			Vector2 innerBorder = leftBorder + new Vector2(Sprites.menu.buttonLeft.rectangle.Width, 0);
			int innerBorderWidth = rect.Width - Sprites.menu.buttonLeft.rectangle.Width - Sprites.menu.buttonRight.rectangle.Width;

			Color color = Helpers.fadeColor(Color.White, screenTransition);

			// Layers are drawn in order: border, then the button over it in the same places, then
			// shine, then text, so each later layer sits on top.
			Helpers.Draw(Sprites.menu.borderCenter, innerBorder, color, 0.0f, 0.0f, new Vector2(0, (Sprites.menu.borderCenter.rectangle.Height/2)), new Vector2(innerBorderWidth, Sprites.menu.borderCenter.rectangle.Height));
	
			Helpers.Draw(Sprites.menu.borderLeft, leftBorder, color, 0.0f, 1.0f, TextAlign.leftCenter);
			Helpers.Draw(Sprites.menu.borderRight, rightBorder, color, 0.0f, 1.0f, TextAlign.RightCenter);

			Color buttonColor = Helpers.Lerp(unselectedColor, hoverColor, selectionTransition);
			buttonColor = Helpers.fadeColor(buttonColor, screenTransition);
			Helpers.Draw(Sprites.menu.buttonCenter, innerBorder, buttonColor, 0.0f, 1.0f, new Vector2(0, (Sprites.menu.buttonCenter.rectangle.Height/2)), new Vector2(innerBorderWidth, Sprites.menu.buttonCenter.rectangle.Height));
			
			Helpers.Draw(Sprites.menu.buttonLeft, leftBorder, buttonColor, 0.0f, 1.0f, TextAlign.leftCenter);
			Helpers.Draw(Sprites.menu.buttonRight, rightBorder, buttonColor, 0.0f, 1.0f, TextAlign.RightCenter);
			
			//shine is drawn here
			Color col = Helpers.fadeColor(Color.White, screenTransition);
			Color col2 = Helpers.fadeColor(new Color(0,0,0,96), screenTransition);

			Helpers.Draw(Sprites.menu.shineRight, rightBorder, col, 0, 1.0f, TextAlign.RightCenter);
			Helpers.Draw(Sprites.menu.shineLeft, leftBorder, col2, 0, 1.0f, TextAlign.leftCenter);


			Color textColor = Helpers.Lerp(textUnselectedColor, textHoverColor, selectionTransition);
			textColor = Helpers.fadeColor(textColor, screenTransition);
			// The shadow is the hover text color moved 70% of the way to black.
			Color shadowColor = Helpers.Lerp(textHoverColor, Color.Black, 0.7f);
			shadowColor = Helpers.fadeColor(shadowColor, screenTransition);
			
			float textsize = Helpers.Lerp(textSize-0.1f,textSize,selectionTransition);
			Vector2 textPosition = GetBoundaryCenter();
			textPosition+=offset;
			Helpers.DrawStringOutline(Assets.serif, text, textPosition, textColor, shadowColor, 0.0f, TextAlign.CenterCenter, textsize);
		}

    }
}
