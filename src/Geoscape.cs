/*
 * Shows a continent backdrop with animated country sprites for levels that have a countries
 * filter. Initialize takes the continent from the first such filter, clears the 64 country slots,
 * picks the backdrop and starts the intro fade. AddCountry then fills slots in call order, scaling
 * each target position by the same height-fit factor that Draw uses for the backdrop. Update moves
 * the shared fade through intro, active, outro and dormant and ticks every slot. Draw places each
 * slot relative to the backdrop's top-left corner. AddCountry does nothing until Initialize has
 * set a backdrop.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace TalnoNo
{
    public class Geoscape
    {
        private const float TRANSITIONONTIME = 3f;
        private const float TRANSITIONOFFTIME = 1f;

        // State
        enum GeoscapeState
        {
            dormant,
            intro,
            active,
            outro,
        }

        /// <summary>
        /// Dormant skips Update and Draw entirely. Intro becomes active once transition reaches 1,
        /// and outro becomes dormant once it falls to 0. Active and outro are entered only by the
        /// intro step and by Fadeout.
        /// </summary>
        private GeoscapeState geoscapeState;
        /// <summary>
        /// Index of the next free slot in displayCountries; it only grows until ResetCountries sets
        /// it back to 0.
        /// </summary>
        private int curIndex;
        private DisplayCountry[] displayCountries;
        private SpriteData curBackdrop;
        /// <summary>
        /// Shared fade factor, clamped to 0..1 during outro, that tints the backdrop and is passed
        /// to every slot's Draw.
        /// </summary>
        private float transition;

        public Geoscape()
        {
            ResetCountries();
        }

        public void ResetCountries()
        {
            curIndex = 0;
            // Fixed capacity of 64; AddCountry silently drops countries once curIndex reaches it.
            displayCountries = new DisplayCountry[64];
            for (int i = 0; i < displayCountries.Length; i++)
            {
                displayCountries[i] = new DisplayCountry();
            }
        }

        public void Initialize(LevelInfo levelinfo)
        {
            Landmass area;
            // Without a countries filter the old slots are not reset, but they stay hidden because
            // Draw returns while dormant.
            if (!GetActiveCountry(levelinfo, out area))
            {
                geoscapeState = GeoscapeState.dormant;
                curBackdrop = null;
                return;
            }

            ResetCountries();
            geoscapeState = GeoscapeState.intro;
            transition = 0f;

            //What backdrop?
            if (area == Landmass.SouthAmerica)
            {
                curBackdrop = Sprites.geography.SouthAmerica.continent;
                return;
            }
            else if (area == Landmass.Europe)
            {
                curBackdrop = Sprites.geography.Europe.continent;
                return;
            }
            else if (area == Landmass.Africa)
            {
                curBackdrop = Sprites.geography.Africa.continent;
                return;
            }
            else if (area == Landmass.NorthAmerica)
            {
                curBackdrop = Sprites.geography.America.continent;
                return;
            }
            else if (area == Landmass.Australia)
            {
                curBackdrop = Sprites.geography.Oceania.continent;
                return;
            }
            else if (area == Landmass.Asia)
            {
                curBackdrop = Sprites.geography.Asia.continent;
                return;
            }
            // Any other landmass leaves the backdrop null, so AddCountry and Draw do nothing even
            // though the state is intro.
            curBackdrop = null;
        }

        public void Fadeout()
        {
            if (geoscapeState == GeoscapeState.dormant)
            {
                return;
            }

            // Called during intro, the outro counts down from the current partial transition
            // rather than from 1.
            geoscapeState = GeoscapeState.outro;
        }

        /// <summary>
        /// returns false if this level doesn't have any countries!
        /// </summary>
        private bool GetActiveCountry(LevelInfo levelinfo, out Landmass landmass)
        {
            // The out parameter must be assigned even when false is returned; Initialize ignores
            // it in that case.
            landmass = Landmass.Africa;
            // The first filter in Countries mode decides the continent; any later ones are
            // ignored.
            for (int i = 0; i < levelinfo.Filters.Length; i++)
            {
                LevelFilter levelfilter = levelinfo.Filters[i];
                if (levelfilter.modetype == LevelFilter.ModeType.Countries)
                {
                    landmass = levelfilter.Continent;
                    return true;
                }
            }

            return false;
        }

        public void AddCountry(Country country, Vector2 startPos)
        {
            if (country == null)
            {
                return;
            }
            if (country.CountryImage == null)
            {
                return;
            }
            if (curIndex >= displayCountries.Length)
            {
                return;
            }
            if (curBackdrop == null)
            {
                return;
            }

            // For example, a 600-pixel tall area and a 1200-pixel backdrop give scaleY 0.5, so a
            // CountryPos of (400,300) ends at (200,150) from the backdrop corner.
            int height = Assets.screenManager.Game1.GraphicsDevice.Viewport.Height - Constants.TOPMARGIN;
            float scaleY = (float)height / curBackdrop.rectangle.Height;
            displayCountries[curIndex].Activate(country.CountryImage, startPos, country.CountryPos, scaleY, country.Name);
            curIndex++;

            // The usa sprite takes a second slot for alaska, at fixed backdrop coordinates
            // (122,236) with the same scale and an empty name. This happens only if a slot is
            // still free.
            if (country.CountryImage == Sprites.geography.America.usa && curIndex < displayCountries.Length)
            {
                displayCountries[curIndex].Activate(Sprites.geography.America.alaska, startPos, new Vector2(122, 236), scaleY, "");
                curIndex++;
            }
        }

        public void Update(float elapsedTime)
        {
            if (geoscapeState == GeoscapeState.dormant)
            {
                return;
            }

            if (geoscapeState == GeoscapeState.intro)
            {
                transition = Helpers.GetDelta(elapsedTime, TRANSITIONONTIME, transition);
                if (transition >= 1)
                {
                    geoscapeState = GeoscapeState.active;
                }
            }
            if (geoscapeState == GeoscapeState.outro)
            {
                // Outro subtracts a step and clamps, so transition cannot drop below 0 before the
                // dormant check.
                transition = Helpers.Clamp(transition - Helpers.GetDelta(elapsedTime, TRANSITIONOFFTIME), 0f, 1f);  
                if (transition <= 0)
                {
                    geoscapeState = GeoscapeState.dormant;
                }
            }

            // Slots keep animating during outro. Unused slots return at once from their own
            // Update.
            for (int i = 0; i < displayCountries.Length; i++)
            {
                displayCountries[i].Update(elapsedTime);
            }
        }

        public void Draw()
        {
            if (geoscapeState == GeoscapeState.dormant) //Officially dormant
            {
                return;
            }

            if (curBackdrop == null)
            {
                return;
            }

            int height = Assets.screenManager.Game1.GraphicsDevice.Viewport.Height - Constants.TOPMARGIN;
            Vector2 pos = Helpers.GetScreenCenter();
            pos.Y += Constants.TOPMARGIN / 2;
            float scaleY = (float)height / curBackdrop.rectangle.Height;
            float backdropWidth = curBackdrop.rectangle.Width * scaleY;
            // The backdrop height fills the viewport below TOPMARGIN and the width keeps the
            // aspect ratio. It is centred horizontally and shifted down by half the margin. With
            // height 600 and a 1200x800 sprite, the width is 400.
            Rectangle backdropPos = new Rectangle((int)pos.X - (int)backdropWidth / 2, (int)pos.Y - height / 2, (int)backdropWidth, height);

            Color backColor = Helpers.fadeColor(Constants.CONTINENTCOLOR, transition);
            Helpers.Draw(curBackdrop, backdropPos, backColor, 0f);

            //Now draw all the countries!
            for (int i = 0; i < displayCountries.Length; i++)
            {
                // The backdrop's top-left corner is the offset that turns each slot's scaled
                // endPos into screen coordinates.
                displayCountries[i].Draw(new Vector2(backdropPos.X, backdropPos.Y), transition);
            }
        }
    }

    /// <summary>
    /// One country sprite that moves from an absolute screen start to a backdrop-relative end,
    /// shrinking from scale 2 to the map scale, then flashes.
    /// </summary>
    class DisplayCountry
    {
        private const float MOVETIME = 0.6f;
        private const float FLASHTIME = 1f;
        private readonly Color DEFAULTCOLOR = new Color(0x00, 0xc0, 0x00);
        private readonly Color FLASHCOLOR = new Color(0xff, 0xff, 0xff);

        /// <summary>
        /// Movement progress. All three progress fields start at 0 only because ResetCountries
        /// builds fresh objects, since Activate does not clear them.
        /// </summary>
        private float transition;
        private SpriteData image;
        private Vector2 startPos;
        private Vector2 endPos;
        private bool isActive;
        private float colorTransition;
        private float scalar;
        private float flashTransition;
        private string name;

        public void Activate(SpriteData sprite, Vector2 startpos, Vector2 endpos, float scale, string Name)
        {
            isActive = true;
            image = sprite;
            startPos = startpos;
            endPos = endpos;
            scalar = scale;
            // Only endPos is scaled to screen units; startPos is used as an absolute screen
            // position.
            endPos.X *= scalar;
            endPos.Y *= scalar;
            name = Name;
        }

        public void Update(float elapsedTime)
        {
            if (!isActive)
            {
                return;
            }

            // The colour fades in over 0.2 seconds, independently of the move.
            colorTransition = Helpers.GetDelta(elapsedTime, 0.2f, colorTransition);

            // This is checked before transition advances, so the flash starts on the Update after
            // the one in which arrival happens.
            if (transition >= 1f)
            {
                flashTransition = Helpers.GetDelta(elapsedTime, FLASHTIME, flashTransition);
            }

            transition = Helpers.GetDelta(elapsedTime, MOVETIME, transition);
        }

        public void Draw(Vector2 mapOffset, float screenTransition)
        {
            if (!isActive)
            {
                return;
            }

            Vector2 finalEndPos = endPos + mapOffset;

            // Add location where .. 'dot' appears
            if (transition >= 1f && flashTransition <= 0f)
            {
                Assets.messageManager.AddCountryLocation(finalEndPos, name);
            }

            Vector2 pos = Helpers.Lerp(startPos, finalEndPos, transition);
            // The scale goes from 2 down to the map scale, e.g. 2 to 0.5 when scalar is 0.5.
            float scale = Helpers.Lerp(2f, 1f * scalar, transition);

            Color color = Helpers.fadeColor(DEFAULTCOLOR, colorTransition);

            if (transition >= 1f && flashTransition < 1f)
            {
                // The amount is centred on 0.5, so the colour swings between white and green while
                // the flash runs.
                color = Helpers.Lerp(FLASHCOLOR, DEFAULTCOLOR, 0.5f + Helpers.Pulse(0.49f, 24));
            }

            // The screen-level fade is applied last, so the whole Geoscape dims together during
            // intro and outro.
            color = Helpers.fadeColor(color, screenTransition);
            Helpers.Draw(image, pos, color, 0f, scale);
        }
    }
}
