/*
 * Builds the adventure picker: four entries (math, countries, grammar, cancel) are added to
 * MenuEntries in that order, and each one's Selected event is wired to its own handler. The
 * countries and grammar handlers build an array of LevelInfo from LevelFilter settings and push a
 * new Level screen in adventure mode onto the ScreenManager. Math goes through
 * Helpers.StartAdventure, and cancel closes this screen. Draw fills the background, places a title
 * relative to the screen center, then draws the entries.
 */
#region Using Statements
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
#endregion

namespace TalnoNo
{
    /// <summary>
    /// The adventure screen lets the player pick which adventure to start.
    /// </summary>
    class AdventureMenu : MenuScreen
    {
        #region Initialization
        /// <summary>
        /// Constructor.
        /// </summary>
        public AdventureMenu()
        {
            // "math"
            MenuEntry mathentry = new MenuEntry("math");
            mathentry.Selected += OnSelectMath;
            MenuEntries.Add(mathentry);

            // "countries"
            MenuEntry countryentry = new MenuEntry("countries");
            countryentry.Selected += OnSelectCountry;
            MenuEntries.Add(countryentry);

            // "grammar"
            MenuEntry grammarentry = new MenuEntry("grammar");
            grammarentry.Selected += OnSelectGrammar;
            MenuEntries.Add(grammarentry);

            // "cancel"
            MenuEntry cancelentry = new MenuEntry(Resource.MenuCancel);
            cancelentry.Selected += OnSelectCancel;
            MenuEntries.Add(cancelentry);

            // Runs only after all four entries are in MenuEntries, so this one layout call covers
            // every entry.
            PositionMenuItems(new Vector2(400f, 300f));
        }
        #endregion

        #region Handle Input
        void OnSelectMath(object sender, EventArgs e)
        {
            // Math does not build a level list here; the ScreenManager and 0 are handed to the
            // shared helper.
            Helpers.StartAdventure(ScreenManager, 0);
        }

        void OnSelectCountry(object sender, EventArgs e)
        {
            // One LevelInfo is built for each landmass, all in Countries mode, and they go into
            // the array in the order Africa, South America, North America.
            LevelFilter filter1 = new LevelFilter(LevelFilter.ModeType.Countries, Landmass.Africa);
            LevelInfo level1 = new LevelInfo(filter1);

            LevelFilter filter2 = new LevelFilter(LevelFilter.ModeType.Countries, Landmass.SouthAmerica);
            LevelInfo level2 = new LevelInfo(filter2);

            LevelFilter filter3 = new LevelFilter(LevelFilter.ModeType.Countries, Landmass.NorthAmerica);
            LevelInfo level3 = new LevelInfo(filter3);


            LevelInfo[] levelarray = new LevelInfo[]
            {
                level1, level2, level3
            };

            // The whole array goes to a single Level screen together with the adventure type and 0
            // as its third argument. The Level is pushed on top of this menu rather than replacing
            // it.
            ScreenManager.AddScreen(new Level(levelarray, Level.LevelType.adventure, 0 ));
        }

        void OnSelectGrammar(object sender, EventArgs e)
        {
            // Grammar uses a filter with only a mode and no landmass, giving a one-element level
            // array.
            LevelFilter filter1 = new LevelFilter(LevelFilter.ModeType.GrammarVerbs);
            LevelInfo level1 = new LevelInfo(filter1);

            LevelInfo[] levelarray = new LevelInfo[]
            {
                level1
            };

            // Same Level construction as countries, so both subjects share the adventure screen
            // and differ only in their level arrays.
            ScreenManager.AddScreen(new Level(levelarray, Level.LevelType.adventure, 0 ));
        }

        /// <summary>
        /// Event handler for when the Cancel menu entry is selected.
        /// </summary>
        void OnSelectCancel(object sender, EventArgs e)
        {
            ExitScreen();
        }
        #endregion

        #region Update and Draw
        public override void Update(float elapsedTime)
        {
            base.Update(elapsedTime);
        }

        public override void UpdateInput(float elapsedTime, InputManager inputManager)
        {
            // Mouse hover and selection are refreshed before the base class handles input for this
            // frame.
            UpdateMouseSelection(elapsedTime);
            base.UpdateInput(elapsedTime, inputManager);
        }

        public override void Draw(float elapsedTime)
        {
            Helpers.DrawFill(new Color( 0, 96, 0 ));


            // The title is anchored 400 left of and 260 above the screen center. For example, a
            // center of (640, 360) puts its top-left corner at (240, 100).
            Vector2 guiOffset = Helpers.GetScreenCenter();
            guiOffset.X -= 400f;
            guiOffset.Y -= 260f;
            Helpers.DrawString(Assets.serif, "Adventure menu", guiOffset, Color.White, 0.0f, TextAlign.leftTop, Constants.FONTSIZE);

            DrawMenuItems(elapsedTime);
        }

        #endregion
    }
}
