/*
 * Sets up the endless-mode high score screen and starts an endless run. StartGame builds one level
 * per subject filter: eleven times tables from 2 to 12, three grammar word types and six
 * continents. It shuffles them by drawing at random without replacement and gives each the same
 * bubble speed range. It then calls KillAllScreens and adds a Level in infinite mode. Draw adds
 * three tilting photo frames on top of the base screen, faded with its Transition.
 */
using System;
using System.Collections.Generic;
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
    class InfiniteMenu : HighScoreScreen
    {
        public InfiniteMenu(int newIndex, bool inGame, string menuName)
            : base(newIndex, inGame, menuName)
        {
            // Set in the constructor, before Initialize runs.
            showTime = false;
        }

        public override void Initialize()
        {
            // The first entry's text and the infinite score table are both assigned before
            // base.Initialize is called.
            MenuEntries[0].Text = Resource.MenuInfiniteStart;

            this.localScoreArray = Constants.infiniteScores;

            base.Initialize();
        }

        public override void StartGame()
        {
            List<LevelFilter> levelFilterList = new List<LevelFilter>
            {
                new LevelFilter(LevelFilter.ModeType.MathMultiple, 2),
                new LevelFilter(LevelFilter.ModeType.MathMultiple, 3),
                new LevelFilter(LevelFilter.ModeType.MathMultiple, 4),
                new LevelFilter(LevelFilter.ModeType.MathMultiple, 5),
                new LevelFilter(LevelFilter.ModeType.MathMultiple, 6),
                new LevelFilter(LevelFilter.ModeType.MathMultiple, 7),
                new LevelFilter(LevelFilter.ModeType.MathMultiple, 8),
                new LevelFilter(LevelFilter.ModeType.MathMultiple, 9),
                new LevelFilter(LevelFilter.ModeType.MathMultiple, 10),
                new LevelFilter(LevelFilter.ModeType.MathMultiple, 11),
                new LevelFilter(LevelFilter.ModeType.MathMultiple, 12),

                new LevelFilter(LevelFilter.ModeType.GrammarVerbs),
                new LevelFilter(LevelFilter.ModeType.GrammarNouns),
                new LevelFilter(LevelFilter.ModeType.GrammarAdjectives),

                new LevelFilter(LevelFilter.ModeType.Countries, Landmass.Africa),
                new LevelFilter(LevelFilter.ModeType.Countries, Landmass.Asia),
                new LevelFilter(LevelFilter.ModeType.Countries, Landmass.Australia),
                new LevelFilter(LevelFilter.ModeType.Countries, Landmass.Europe),
                new LevelFilter(LevelFilter.ModeType.Countries, Landmass.NorthAmerica),
                new LevelFilter(LevelFilter.ModeType.Countries, Landmass.SouthAmerica)
            };

            int levelFilterCount = levelFilterList.Count;

            // Sized from the count taken before the loop, because removal shrinks levelFilterList
            // on every pass.
            LevelInfo[] levelInfos = new LevelInfo[levelFilterCount];

            //i is index of where we want to put our level info
            for (int i = 0; i < levelFilterCount; i++)
            {
                if (levelFilterList.Count > 0)
                {
                    // Each pass takes a random remaining filter and removes it, so the array ends
                    // as a random ordering of all 20 with no repeats: pass 0 picks from 20
                    // entries, the last pass from 1.
                    int randomIndex = Helpers.RandInt(levelFilterList.Count);
                    levelInfos[i] = new LevelInfo(levelFilterList[randomIndex]);
                    // Every level gets the same range, from BUBBLESPEED up to INFINITEBUBBLESPEED.
                    levelInfos[i].minBubbleSpeed = Constants.BUBBLESPEED;
                    levelInfos[i].maxBubbleSpeed = Constants.INFINITEBUBBLESPEED;

                    levelFilterList.RemoveAt(randomIndex);
                }
            }

            ScreenManager.KillAllScreens();
            ScreenManager.AddScreen(new Level(levelInfos, Level.LevelType.infinite, 0));
        }

        public override void Draw(float elapsedTime)
        {
            base.Draw(elapsedTime);

            Vector2 center = Helpers.GetScreenCenter();

            // Offsets are from screen centre: two photos on the left, one on the right.
            DrawPhoto(Sprites.photos.catHelmet, center + new Vector2(-430, -80), -0.1f, Transition);
            DrawPhoto(Sprites.photos.hitchhiker, center + new Vector2(-450, 130), 0.2f, Transition);

            DrawPhoto(Sprites.photos.family, center + new Vector2(430, -100), -0.2f, Transition);
        }

        private void DrawPhoto(SpriteData sprite, Vector2 pos, float initialAngle, float trans)
        {
            // Helpers.Pulse is added to the base tilt, and both layers use this one angle so the
            // frame and photo stay lined up.
            float REFANGLE = initialAngle + Helpers.Pulse(0.03f, 1);

            // The portrait background is drawn first at 1.4 scale and the photo after it at 1,
            // both faded with the screen's transition.
            Helpers.Draw(Sprites.portraits.background, pos, Helpers.fadeColor(Color.White, trans), REFANGLE, 1.4f);

            Helpers.Draw(sprite, pos, Helpers.fadeColor(Color.White, trans), REFANGLE, 1f);
        }
    }
}
