/*
 * Builds a practice menu of 25 entries: a times-table grid, a grammar column and a continent
 * column, plus a bubble-count slider and a cancel entry. Choosing an entry starts a practice
 * Level. Entry indices are fixed by the order in which the constructor adds them, and
 * PositionMenuItems and the hand-written navigation in UpdateInput both depend on that order. Each
 * selection handler turns its entry's parameter1 into one or more LevelFilter values.
 * StartPractice stamps the current maxBubbles into those filters, wraps each one in a LevelInfo,
 * clears the screens and adds the new Level.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace TalnoNo
{
    class PracticeMenu : MenuScreen
    {
        /// <summary>
        /// Bounds of the bubble slider: the slider's position is interpolated between these two
        /// values to give maxBubbles.
        /// </summary>
        const int MINBUB = 5;
        const int MAXBUB = 25;

        /// <summary>
        /// Last bubble count that played the tick sound; it starts at 0, below any count in the 5
        /// to 25 range, so the first slider change beeps.
        /// </summary>
        int lastMaxBubbles;
        int maxBubbles = 14;

        /// <summary>
        /// Column anchors relative to the screen center, shared by PositionMenuItems for the
        /// entries and by Draw for the column headings.
        /// </summary>
        readonly Vector2 MULTIPLESOFFSET = new Vector2(-320, -200);
        readonly Vector2 GRAMMAROFFSET = new Vector2(0, -200);
        readonly Vector2 GEOGRAPHYOFFSET = new Vector2(316, -200);

        public PracticeMenu()
        : base()
        {
            playRolloverSounds = false;

            // Multiples
            for (int i = 2; i < 13; i++)
            {
                MenuEntry mi = new MenuEntry(i.ToString());
                mi.parameter1 = i;
                mi.Selected += OnMultiples;
                mi.boundary = new Vector2(120, 50);
                mi.alignment = TextAlign.CenterCenter;
                MenuEntries.Add(mi);
            }

            // Index 11, placed centered under the two-column grid.
            MenuEntry me_AllMults = new MenuEntry(Resource.ModeAllMultiples);
            me_AllMults.Selected += OnAllMultiples;
            me_AllMults.alignment = TextAlign.CenterCenter;
            me_AllMults.boundary = new Vector2(246, 50);
            MenuEntries.Add(me_AllMults);

            // Grammar
            MenuEntry me_verbs = new MenuEntry(Resource.ModeVerbs);
            me_verbs.Selected += OnGrammar;
            me_verbs.alignment = TextAlign.CenterCenter;
            me_verbs.boundary = new Vector2(200, 50);
            me_verbs.parameter1 = (int) LevelFilter.ModeType.GrammarVerbs;
            MenuEntries.Add(me_verbs);

            MenuEntry me_nouns = new MenuEntry(Resource.ModeNouns);
            me_nouns.Selected += OnGrammar;
            me_nouns.alignment = TextAlign.CenterCenter;
            me_nouns.boundary = new Vector2(200, 50);
            me_nouns.parameter1 = (int)LevelFilter.ModeType.GrammarNouns;
            MenuEntries.Add(me_nouns);

            MenuEntry me_adj = new MenuEntry(Resource.ModeAdjectives);
            me_adj.Selected += OnGrammar;
            me_adj.alignment = TextAlign.CenterCenter;
            me_adj.boundary = new Vector2(200, 50);
            me_adj.parameter1 = (int)LevelFilter.ModeType.GrammarAdjectives;
            MenuEntries.Add(me_adj);

            MenuEntry me_gr = new MenuEntry(Resource.ModeAllGrammar);
            me_gr.Selected += OnAllGrammar;
            me_gr.alignment = TextAlign.CenterCenter;
            me_gr.boundary = new Vector2(200, 50);
            MenuEntries.Add(me_gr);

            // Geo
            MenuEntry me_afr = new MenuEntry(Resource.ContinentAfrica);
            me_afr.Selected += OnCountry;
            me_afr.alignment = TextAlign.CenterCenter;
            me_afr.boundary = new Vector2(250, 50);
            me_afr.parameter1 = (int)Landmass.Africa;
            MenuEntries.Add(me_afr);

            MenuEntry me_asia = new MenuEntry(Resource.ContinentAsia);
            me_asia.Selected += OnCountry;
            me_asia.alignment = TextAlign.CenterCenter;
            me_asia.boundary = new Vector2(250, 50);
            me_asia.parameter1 = (int)Landmass.Asia;
            MenuEntries.Add(me_asia);

            MenuEntry me_aus = new MenuEntry(Resource.ContinentAustralia);
            me_aus.Selected += OnCountry;
            me_aus.alignment = TextAlign.CenterCenter;
            me_aus.boundary = new Vector2(250, 50);
            me_aus.parameter1 = (int)Landmass.Australia;
            MenuEntries.Add(me_aus);

            MenuEntry me_eur = new MenuEntry(Resource.ContinentEurope);
            me_eur.Selected += OnCountry;
            me_eur.alignment = TextAlign.CenterCenter;
            me_eur.boundary = new Vector2(250, 50);
            me_eur.parameter1 = (int)Landmass.Europe;
            MenuEntries.Add(me_eur);

            MenuEntry me_na = new MenuEntry(Resource.ContinentNorthAmerica);
            me_na.Selected += OnCountry;
            me_na.alignment = TextAlign.CenterCenter;
            me_na.boundary = new Vector2(250, 50);
            me_na.parameter1 = (int)Landmass.NorthAmerica;
            MenuEntries.Add(me_na);

            MenuEntry me_sa = new MenuEntry(Resource.ContinentSouthAmerica);
            me_sa.Selected += OnCountry;
            me_sa.alignment = TextAlign.CenterCenter;
            me_sa.boundary = new Vector2(250, 50);
            me_sa.parameter1 = (int)Landmass.SouthAmerica;
            MenuEntries.Add(me_sa);

            MenuEntry me_all = new MenuEntry(Resource.ModeAllCountries);
            me_all.Selected += OnAllCountries;
            me_all.alignment = TextAlign.CenterCenter;
            me_all.boundary = new Vector2(250, 50);
            MenuEntries.Add(me_all);

            // Bubbles
            SliderEntry mi_bubbles = new SliderEntry(Resource.MenuPracticeBubbles);
            mi_bubbles.playScales = false;
            mi_bubbles.Selected += OnBubblesChanged;
            mi_bubbles.alignment = TextAlign.CenterCenter;
            mi_bubbles.sliderTransition = Helpers.SetSliderTransition(MINBUB, MAXBUB, maxBubbles);
            mi_bubbles.sliderLength = 200;
            mi_bubbles.boundary = new Vector2(390, 50);
            mi_bubbles.SetSliderText(maxBubbles.ToString());
            MenuEntries.Add(mi_bubbles);

            // Back
            MenuEntry mi_Cancel = new MenuEntry(Resource.MenuCancel);
            mi_Cancel.Selected += OnSelectCancel;
            mi_Cancel.alignment = TextAlign.CenterCenter;
            mi_Cancel.boundary = new Vector2(150, 50);
            MenuEntries.Add(mi_Cancel);

            // This class's override ignores the start position and lays the entries out by fixed
            // index instead.
            PositionMenuItems(new Vector2(900, 50));
        }





        /// <summary>
        /// Places each entry by its fixed index, so adding, removing or reordering entries in the
        /// constructor needs matching changes here and in UpdateInput. The multiples form a grid
        /// 124 pixels wide: index 0 on top, then rows with odd indices on the left and even indices
        /// on the right, 60 pixels apart, and index 11 centered in row six.
        /// </summary>
        public override void PositionMenuItems(Vector2 startPos)
        {
            Vector2 center = Helpers.GetScreenCenter();
            int offsetX = 62;
            int offsetY = 60;

            Vector2 mults_start = center + MULTIPLESOFFSET;
            // For example, index 5 (the table of 7) sits at the anchor plus (-62, 180).
            MenuEntries[0].position = mults_start;
            MenuEntries[1].position = mults_start + new Vector2(-offsetX, offsetY);
            MenuEntries[2].position = mults_start + new Vector2(offsetX, offsetY);

            MenuEntries[3].position = mults_start + new Vector2(-offsetX, offsetY * 2);
            MenuEntries[4].position = mults_start + new Vector2(offsetX, offsetY * 2);

            MenuEntries[5].position = mults_start + new Vector2(-offsetX, offsetY * 3);
            MenuEntries[6].position = mults_start + new Vector2(offsetX, offsetY * 3);

            MenuEntries[7].position = mults_start + new Vector2(-offsetX, offsetY * 4);
            MenuEntries[8].position = mults_start + new Vector2(offsetX, offsetY * 4);

            MenuEntries[9].position = mults_start + new Vector2(-offsetX, offsetY * 5);
            MenuEntries[10].position = mults_start + new Vector2(offsetX, offsetY * 5);

            MenuEntries[11].position = mults_start + new Vector2(0, offsetY * 6);


            // Grammar and geography are single columns, each stepping down 60 pixels from its
            // anchor.
            Vector2 gram_start = center + GRAMMAROFFSET;
            MenuEntries[12].position = gram_start;
            MenuEntries[13].position = gram_start + new Vector2(0, offsetY);
            MenuEntries[14].position = gram_start + new Vector2(0, offsetY * 2);
            MenuEntries[15].position = gram_start + new Vector2(0, offsetY * 3);

            Vector2 geo_start = center + GEOGRAPHYOFFSET;
            MenuEntries[16].position = geo_start;
            MenuEntries[17].position = geo_start + new Vector2(0, offsetY);
            MenuEntries[18].position = geo_start + new Vector2(0, offsetY * 2);
            MenuEntries[19].position = geo_start + new Vector2(0, offsetY * 3);
            MenuEntries[20].position = geo_start + new Vector2(0, offsetY * 4);
            MenuEntries[21].position = geo_start + new Vector2(0, offsetY * 5);
            MenuEntries[22].position = geo_start + new Vector2(0, offsetY * 6);

            // The slider and cancel sit below all three columns, on the center line.
            MenuEntries[23].position = center + new Vector2(0, 225);
            MenuEntries[24].position = center + new Vector2(0, 290);
        }



        /// <summary>
        /// Recomputes maxBubbles from the slider position and truncates it. With a linear Lerp, a
        /// slider at 0.5 gives 15, and a slider at 0.52 gives 15.4, which also becomes 15.
        /// </summary>
        void OnBubblesChanged(object sender, EventArgs e)
        {
            float slider = ((SliderEntry)sender).sliderTransition;

            this.maxBubbles = (int)Helpers.Lerp(MINBUB, MAXBUB, slider);

            // Beeps only when the whole-number count changes, not on every slider step.
            if (lastMaxBubbles != maxBubbles)
            {
                Helpers.PlaySound(Assets.sound.tickbeep, slider);
                lastMaxBubbles = maxBubbles;
            }

            ((SliderEntry)sender).SetSliderText(maxBubbles.ToString());
        }





        void OnGrammar(object sender, EventArgs e)
        {
            // Casts back the int stored by the constructor; entries 12 to 14 are the only ones
            // wired to this handler.
            LevelFilter.ModeType type = (LevelFilter.ModeType)((MenuEntry)sender).parameter1;
            StartPractice(new LevelFilter(type));
        }


        void OnAllGrammar(object sender, EventArgs e)
        {
            // All three word types in one session, with one filter each.
            LevelFilter[] filters = new LevelFilter[]
            {
                new LevelFilter(LevelFilter.ModeType.GrammarVerbs),
                new LevelFilter(LevelFilter.ModeType.GrammarNouns),
                new LevelFilter(LevelFilter.ModeType.GrammarAdjectives)
            };
            StartPractice(filters);
        }






        void OnCountry(object sender, EventArgs e)
        {
            Landmass continent = (Landmass)((MenuEntry)sender).parameter1;
            StartPractice(new LevelFilter(LevelFilter.ModeType.Countries, continent));
        }

        void OnAllCountries(object sender, EventArgs e)
        {
            // One filter per continent, in the same order as entries 16 to 21.
            LevelFilter[] filters = new LevelFilter[]
            {
                new LevelFilter(LevelFilter.ModeType.Countries, Landmass.Africa),
                new LevelFilter(LevelFilter.ModeType.Countries, Landmass.Asia),
                new LevelFilter(LevelFilter.ModeType.Countries, Landmass.Australia),
                new LevelFilter(LevelFilter.ModeType.Countries, Landmass.Europe),
                new LevelFilter(LevelFilter.ModeType.Countries, Landmass.NorthAmerica),
                new LevelFilter(LevelFilter.ModeType.Countries, Landmass.SouthAmerica)
            };
            StartPractice(filters);
        }






        void OnMultiples(object sender, EventArgs e)
        {
            int mult = ((MenuEntry)sender).parameter1;
            StartPractice(new LevelFilter(LevelFilter.ModeType.MathMultiple, mult));
        }

        void OnAllMultiples(object sender, EventArgs e)
        {
            // Eleven slots for the tables 2 through 12; n always equals i minus 2.
            LevelFilter[] filters = new LevelFilter[11];

            int n = 0;
            for (int i = 2; i < 13; i++)
            {
                filters[n] = new LevelFilter(LevelFilter.ModeType.MathMultiple, i);
                n++;
            }
            StartPractice(filters);
        }






        void StartPractice(LevelFilter filter)
        {
            // Wraps a single filter so that both paths go through the array overload.
            StartPractice(new LevelFilter[] {filter} );
        }




        /// <summary>
        /// Modifies the filters passed in: each one gets the current maxBubbles before its
        /// LevelInfo is built, and info keeps the filters' order. KillAllScreens is called before
        /// AddScreen, so the new Level is not among the screens cleared.
        /// </summary>
        void StartPractice(LevelFilter[] filters)
        {
            LevelInfo[] info = new LevelInfo[filters.Length];

            for(int i = 0; i < filters.Length; ++i)
            {
                filters[i].MaxBubbles = maxBubbles;
                info[i] = new LevelInfo(filters[i]);
            }

            this.ScreenManager.KillAllScreens();
            this.ScreenManager.AddScreen(new Level(info, Level.LevelType.practice, 0));
        }





        void OnSelectCancel(object sender, EventArgs e)
        {
            ExitScreen();
        }




        public override void Update(float elapsedTime)
        {
            base.Update(elapsedTime);
        }




        /// <summary>
        /// Navigation is coded per column by index, mixing fixed jumps with SelectButton's
        /// nearest-entry search. Each player's presses are checked in turn. The branch is chosen
        /// once per player, but the left, right, up and down checks inside it all run, and each one
        /// sees any index an earlier check has just set.
        /// </summary>
        public override void UpdateInput(float elapsedTime, InputManager inputManager)
        {
            for (int player = 0; player < Constants.MAXPLAYERS; player++)
            {
                if (inputManager.PressB(player))
                {
                    ExitScreen();
                }

                #region navigation code
                if (selectedEntry >= 12 && selectedEntry <= 15) //Grammar
                {
                    if (inputManager.PressSysLeft(player))
                    {
                        // From Verbs, left jumps straight to the table of 2 at index 0.
                        if (selectedEntry == 12)
                            selectedEntry = 0;
                        else
                            SelectButton(new Vector2(-1, 0));
                    }

                    if (inputManager.PressSysRight(player))
                        SelectButton(new Vector2(1, 0));

                    if (inputManager.PressSysUp(player))
                    {
                        // Up from the top of the column wraps to cancel, and down from All grammar
                        // goes to the slider.
                        if (selectedEntry <= 12)
                            selectedEntry = 24;
                        else
                            selectedEntry -= 1;
                    }

                    if (inputManager.PressSysDown(player))
                    {
                        if (selectedEntry >= 15)
                            selectedEntry = 23;
                        else
                            selectedEntry += 1;
                    }
                }
                else if (selectedEntry >= 16 && selectedEntry <= 22) //Geography
                {
                    if (inputManager.PressSysLeft(player))
                    {
                        SelectButton(new Vector2(-1, 0));
                    }

                    if (inputManager.PressSysRight(player))
                    {
                        // Searching rightward from X 0 on the current row makes every entry right
                        // of the screen edge a candidate, so right from geography wraps to
                        // whichever entry is nearest that point by Helpers.GetDistance.
                        SelectButton(new Vector2(0, MenuEntries[selectedEntry].position.Y), new Vector2(1, 0));
                    }

                    if (inputManager.PressSysUp(player))
                    {
                        // The same wrap as in grammar: up from the top goes to cancel, and down
                        // from All countries goes to the slider.
                        if (selectedEntry <= 16)
                            selectedEntry = 24;
                        else
                            selectedEntry -= 1;
                    }

                    if (inputManager.PressSysDown(player))
                    {
                        if (selectedEntry >= 22)
                            selectedEntry = 23;
                        else
                            selectedEntry += 1;
                    }
                }
                else if (selectedEntry >= 0 && selectedEntry <= 11) //Multiples
                {
                    if (inputManager.PressSysLeft(player))
                    {
                        // Index 0 and the odd indices form the left side of the grid. The other
                        // left presses step across a row, and 2 and 10 are sent to their row
                        // partners directly.
                        if (selectedEntry == 0 || 
                            selectedEntry % 2 != 0)
                        {
                            // adjust so the nav engine won't always pick the Multiples item directly above.
                            Vector2 adjust = new Vector2(MenuEntries[selectedEntry].position.X + 1024, MenuEntries[selectedEntry].position.Y);
                            SelectButton(adjust, new Vector2(-1, 0));
                        }
                        else if (selectedEntry == 2)
                        {
                            selectedEntry = 1;
                        }
                        else if (selectedEntry == 10)
                        {
                            selectedEntry = 9;
                        }
                        else
                        {
                            SelectButton(new Vector2(-1, 0));
                        }
                    }

                    if (inputManager.PressSysRight(player))
                    {
                        // Right from the top entry (0) goes to Verbs, and right from All multiples
                        // (11) goes to All grammar. Entries 1 and 9 move to their row partners
                        // directly; the others take the nearest entry to the right.
                        if (selectedEntry == 0)
                        {
                            selectedEntry = 12;
                        }
                        else if (selectedEntry == 11)
                        {
                            selectedEntry = 15;
                        }
                        else if (selectedEntry == 1)
                        {
                            selectedEntry = 2;
                        }
                        else if (selectedEntry == 9)
                        {
                            selectedEntry = 10;
                        }
                        else
                        {
                            SelectButton(new Vector2(1, 0));
                        }
                    }

                    if (inputManager.PressSysUp(player))
                    {
                        // Up wraps from index 0 to cancel, and both entries of the first row go up
                        // to index 0.
                        if (selectedEntry <= 0)
                            selectedEntry = 24;
                        else if (selectedEntry == 1 || selectedEntry == 2)
                            selectedEntry = 0;
                        else
                            SelectButton(new Vector2(0, -1));
                    }

                    if (inputManager.PressSysDown(player))
                    {
                        // Down from All multiples goes to the slider; the other entries take the
                        // nearest one below.
                        if (selectedEntry >= 11)
                            selectedEntry = 23;
                        else
                            SelectButton(new Vector2(0, 1));
                    }
                }
                else if (selectedEntry == 23) //Bubbles
                {
                    // The slider row handles only up and down here: up goes to All grammar and
                    // down goes to cancel.
                    if (inputManager.PressSysUp(player))
                    {
                        selectedEntry = 15;
                    }
                    else if (inputManager.PressSysDown(player))
                    {
                        selectedEntry = 24;
                    }
                }
                else if (selectedEntry == 24)
                {
                    // Down from cancel wraps to Verbs at the top of the grammar column.
                    if (inputManager.PressSysUp(player))
                    {
                        selectedEntry = 23;
                    }

                    if (inputManager.PressSysDown(player))
                    {
                        selectedEntry = 12;
                    }
                }

                // A acts on the selected entry after this player's navigation, so a move and a
                // press in the same frame act on the new entry.
                if (inputManager.PressA(player))
                    OnSelectEntry(selectedEntry, player);
                #endregion
            }

            // Every entry gets its own input pass each frame after navigation, whether it is
            // selected or not.
            for (int i = 0; i < MenuEntries.Count; i++)
            {
                MenuEntries[i].UpdateInput(elapsedTime, inputManager);
            }
        }




        /// <summary>
        /// Searches from the selected entry's own position.
        /// </summary>
        void SelectButton(Vector2 direction)
        {
            SelectButton(MenuEntries[selectedEntry].position, direction);
        }
        /// <summary>
        /// Picks the entry nearest to startPosition by Helpers.GetDistance, among entries strictly
        /// beyond it along direction. When both components of direction are set, an entry counts if
        /// either test passes. Entries level with the start on the searched axis never count. If
        /// nothing lies that way, or every candidate is 9999 or more away, the selection stays as
        /// it is.
        /// </summary>
        void SelectButton(Vector2 startPosition, Vector2 direction)
        {
            Vector2 currentPosition = startPosition;
            float closestDistance = 9999;
            int closest = -1;

            for (int i = 0; i < MenuEntries.Count; i++)
            {
                bool counts = false;

                // only count entries that are in the right direction
                if (direction.X < 0 && MenuEntries[i].position.X < currentPosition.X) counts = true;
                if (direction.X > 0 && MenuEntries[i].position.X > currentPosition.X) counts = true;
                if (direction.Y < 0 && MenuEntries[i].position.Y < currentPosition.Y) counts = true;
                if (direction.Y > 0 && MenuEntries[i].position.Y > currentPosition.Y) counts = true;

                if (counts == true)
                {
                    float distance = Helpers.GetDistance(currentPosition, MenuEntries[i].position, 1024);
                    if (distance < closestDistance)
                    {
                        closestDistance = distance;
                        closest = i;
                    }
                }
            }

            if (closest != -1)
                selectedEntry = (int)Helpers.Clamp(closest, 0, (MenuEntries.Count - 1));
        }




        public override void Draw(float elapsedTime)
        {
            //BG
            Helpers.DrawDialogue(Helpers.GetScreenCenter() + new Vector2(0, 30), 950, 690, 45, Resource.MenuPractice, Transition, 1.2f);

            // Headings use the column anchors raised 40 pixels with bottom alignment, so each
            // heading sits above the first entry of its column.
            Vector2 center = Helpers.GetScreenCenter()+ new Vector2(0, -40);

            //Categories
            Helpers.DrawString(Assets.din, Resource.MenuPracticeMultiples, center + MULTIPLESOFFSET, Helpers.fadeColor(Constants.UI_DESCRIPTIONTEXT, Transition), 0, TextAlign.CenterBottom, 0.8f);
            Helpers.DrawString(Assets.din, Resource.MenuPracticeVocab, center + GRAMMAROFFSET, Helpers.fadeColor(Constants.UI_DESCRIPTIONTEXT, Transition), 0, TextAlign.CenterBottom, 0.8f);
            Helpers.DrawString(Assets.din, Resource.MenuPracticeGeography, center + GEOGRAPHYOFFSET, Helpers.fadeColor(Constants.UI_DESCRIPTIONTEXT, Transition), 0, TextAlign.CenterBottom, 0.8f);

            // The net offset from the screen center is (0, 205), so the sprite's bottom lands 20
            // pixels above the slider row at 225.
            Vector2 catPos = center + new Vector2(0, 245);
            Helpers.Draw(Sprites.menu.cat, catPos, Helpers.fadeColor(new Color(170, 160, 130), Transition) , Helpers.Pulse(0.05f, 4), 0.9f, TextAlign.CenterBottom);

            for (int i = 0; i < MenuEntries.Count; i++)
                MenuEntries[i].DrawButton(Transition);
        }
    }
}
