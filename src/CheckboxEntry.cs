/*
 * A menu entry holding a boolean toggle, drawn as a label on the left with a checkbox at the right
 * edge of its bounds. Selecting it plays a click, flips isSelected, then continues into the base
 * selection handling. Drawing fades everything by the screen transition and blends the box and
 * mark colours by the hover transition.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using TalnoNo;
using static TalnoNo.Sprites;

namespace TalnoNo
{
    public class CheckboxEntry : MenuEntry
    {
        /// <summary>
        /// Public toggle state; it changes only when the entry is selected.
        /// </summary>
        public bool isSelected;
        
        public CheckboxEntry(string text) : base(text)
        {
            // Wide enough for the label plus the 50×50 checkbox square at its right end.
            boundary = new Vector2(270, 50);
        }

        /// <summary>
        /// The menu raises this for A on the selected entry only, so each press flips the box and
        /// the handlers once.
        /// </summary>
        protected internal override void OnSelectEntry(int activator)
        {
            Helpers.PlaySound(Assets.sound.clickbeep);
            // The value is flipped before base.OnSelectEntry, so code reached through the base
            // call reads the new value.
            isSelected = !isSelected;
            base.OnSelectEntry(activator);
        }

        public override void DrawButton(float screenTransition, Color unselectedColor, Color hoverColor, Color textUnselectedColor, Color textHoverColor, Vector2 offset)
        {
            // Local copy with the draw offset applied; it shadows the boundary field set in the
            // constructor.
            Rectangle boundary = GetBoundary();
            boundary.X += (int)offset.X;
            boundary.Y += (int)offset.Y;
            
            Color textcolor = Helpers.fadeColor(Constants.UI_DESCRIPTIONTEXT, screenTransition);
            // The text outline is fully transparent, so only the fill colour shows.
            Color outlinecolor = Helpers.fadeColor(new Color(0, 0, 0, 0), screenTransition);
            Color buttoncolor = Helpers.fadeColor(Color.White, screenTransition);
            Vector2 textpos = new Vector2(boundary.X, boundary.Y + boundary.Height / 2);

            Helpers.DrawStringOutline(Assets.serif, this.Text, textpos, textcolor, outlinecolor, 0.0f, TextAlign.leftCenter, Constants.FONTSIZE);

            // The box fills the rightmost 50 px. For example, bounds at X=100 with width 270 put
            // it at X=320, centred at (345, Y+25).
            Rectangle cbBoundary = new Rectangle(boundary.X + boundary.Width - 50, boundary.Y, 50, 50);
            Vector2 cbPos = new Vector2(cbBoundary.X + cbBoundary.Width/2, cbBoundary.Y + cbBoundary.Height/2);
            Helpers.Draw(Sprites.menu.checkboxBorder, cbPos, buttoncolor, 0.0f, 1.0f);

            Color insideColor = Helpers.Lerp(Constants.UI_DARK, Constants.UI_DARKHOVER, this.selectionTransition);
            insideColor = Helpers.fadeColor(insideColor, screenTransition);
            Helpers.Draw(Sprites.menu.checkboxInside, cbPos, insideColor, 0.0f, 1.0f);

            if (isSelected)
            {
                Color markercolor = Helpers.Lerp(Constants.UI_MARKER, Constants.UI_MARKERHOVER, this.SelectionTransition);
                markercolor = Helpers.fadeColor(markercolor, screenTransition);
                // Drawn only when checked; the mark grows to 1.1× as the hover transition reaches
                // 1.
                float markerscale = Helpers.Lerp(1.0f, 1.1f, this.selectionTransition);

                Helpers.Draw(Sprites.menu.checkboxMark, cbPos, markercolor, 0.0f, markerscale);
            }


        }



    }
}
