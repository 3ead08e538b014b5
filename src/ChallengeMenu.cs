/*
 * Challenge-mode menu on top of the high-score screen, showing challenge scores with times and
 * four sepia photos that fade with the screen transition. Starting a game builds a random
 * three-mission run. It draws two different multiplication tables, two different grammar
 * categories and two different continents without repeats. It pairs them so each category appears
 * in two missions, caps every filter at 8 bubbles, then replaces all screens with a challenge
 * Level starting at mission 0.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Content;
using static TalnoNo.Sprites;

namespace TalnoNo
{
    class ChallengeMenu : HighScoreScreen
    {
        public ChallengeMenu(int newIndex, bool inGame, string menuName) : base(newIndex, inGame, menuName)
        {
            // Set in the constructor so the base high-score screen is configured to show times for
            // this menu.
            this.showTime = true;
        }

        public override void Initialize()
        {
            // Both the start label and the challenge score table are assigned before
            // base.Initialize, so anything the base does during initialization sees them.
            MenuEntries[0].Text = Resource.MenuChallengeStart;
            localScoreArray = Constants.challengeScores;

            base.Initialize();
            
        }

        public override void StartGame()
        {
            // A single bubble cap shared by all six filters built below.
            int handicap = 8;
            
            // Both initial values are placeholders that the random draws below always overwrite.
            int mathHandicap = 3;
            int mathHandicapB = 3;
            LevelFilter.ModeType grammarType;
            LevelFilter.ModeType grammarTypeB;
            Landmass continentHandicap;
            Landmass continentHandicapB;

            List<int> mathChoices = new List<int>();
            mathChoices.Add(3);
            mathChoices.Add(4);
            mathChoices.Add(6);
            mathChoices.Add(7);
            mathChoices.Add(8);
            mathChoices.Add(9);
            mathChoices.Add(12);

            // The index from RandInt is used directly into the list, and the pick is removed
            // before the second draw so the two tables differ. For example, drawing index 2 from
            // the seven choices gives 6, leaving six choices for the second table.
            int mathR = Helpers.RandInt(mathChoices.Count);
            mathHandicap = mathChoices[mathR];
            mathChoices.RemoveAt(mathR);

            mathR = Helpers.RandInt(mathChoices.Count);
            mathHandicapB = mathChoices[mathR];

            List<LevelFilter.ModeType> grammarChoices = new List<LevelFilter.ModeType>();
            grammarChoices.Add(LevelFilter.ModeType.GrammarAdjectives);
            grammarChoices.Add(LevelFilter.ModeType.GrammarVerbs);
            grammarChoices.Add(LevelFilter.ModeType.GrammarNouns);

            // Same draw-without-replacement, reusing mathR, so the two grammar missions get
            // different word categories.
            mathR = Helpers.RandInt(grammarChoices.Count);
            grammarType = grammarChoices[mathR];
            grammarChoices.RemoveAt(mathR);

            mathR = Helpers.RandInt(grammarChoices.Count);
            grammarTypeB = grammarChoices[mathR];

            List<Landmass> challengeCont = new List<Landmass>();
            challengeCont.Add(Landmass.Africa);
            challengeCont.Add(Landmass.Asia);
            challengeCont.Add(Landmass.Australia);
            challengeCont.Add(Landmass.Europe);
            challengeCont.Add(Landmass.NorthAmerica);
            challengeCont.Add(Landmass.SouthAmerica);

            // Continents are drawn the same way, so the two country missions cover different
            // landmasses.
            mathR = Helpers.RandInt(challengeCont.Count);
            continentHandicap = challengeCont[mathR];
            challengeCont.RemoveAt(mathR);
            mathR = Helpers.RandInt(challengeCont.Count);
            continentHandicapB = challengeCont[mathR];

            // Multiplication filters take the chosen table as an int, while country filters take a
            // Landmass.
            LevelFilter math1 = new LevelFilter(LevelFilter.ModeType.MathMultiple, mathHandicap);
            math1.MaxBubbles = handicap;
            LevelFilter math2 = new LevelFilter(LevelFilter.ModeType.MathMultiple, mathHandicapB);
            math2.MaxBubbles = handicap;
            LevelFilter grammar1 = new LevelFilter(grammarType);
            grammar1.MaxBubbles = handicap;
            LevelFilter grammar2 = new LevelFilter(grammarTypeB);
            grammar2.MaxBubbles = handicap;
            LevelFilter conti1 = new LevelFilter(LevelFilter.ModeType.Countries, continentHandicap);
            conti1.MaxBubbles = handicap;
            LevelFilter conti2 = new LevelFilter(LevelFilter.ModeType.Countries, continentHandicapB);
            conti2.MaxBubbles = handicap;

            // Mission one mixes math and grammar, mission two countries and math, mission three
            // countries and grammar.
            LevelInfo mission1 = new LevelInfo(
                new LevelFilter[]
                        { math1, grammar1 }
                );
            LevelInfo mission2 = new LevelInfo(
                new LevelFilter[]
                        { conti1, math2 }
                );
            LevelInfo mission3 = new LevelInfo(
                new LevelFilter[]
                        { conti2, grammar2 }
                );

            LevelInfo[] levels = { mission1, mission2, mission3};

            // Every existing screen is removed first, so the new Level becomes the only screen.
            this.ScreenManager.KillAllScreens();
            this.ScreenManager.AddScreen(new Level(levels, Level.LevelType.challenge, 0));
            
        }

        public override void Draw(float elapsedTime)
        {
            base.Draw(elapsedTime);

            Vector2 center = Helpers.GetScreenCenter();

            // Photos sit to the left and right of centre at fixed tilts, with the screen
            // Transition passed in as their fade amount.
            DrawPhoto(Sprites.photos.deerSepia, center + new Vector2(-390, 130),  0.1f, Transition);
            DrawPhoto(Sprites.photos.dogSepia,  center + new Vector2(-420, -10), -0.1f, Transition);
            DrawPhoto(Sprites.photos.owlSepia,  center + new Vector2(370,  -90), -0.1f, Transition);
            DrawPhoto(Sprites.photos.chickenSepia, center + new Vector2(400, 50), -0.2f, Transition);
        }


        void DrawPhoto(SpriteData sprite, Vector2 pos, float initialAngle, float trans)
        {
            // A small pulse is added to each photo's fixed tilt so they sway gently.
            float angle = initialAngle + Helpers.Pulse(0.03f, 1.0f);

            // The portrait background is drawn first so the photo appears on top of it as a frame.
            Helpers.Draw(Sprites.portraits.background, pos, Helpers.fadeColor(Color.White, trans), angle, 1.0f);
            Helpers.Draw(sprite, pos, Helpers.fadeColor(Color.White, trans), angle, 1.0f);
        }




    }
}
