/*
 * Shows the end-of-run score report for infinite mode. The constructor turns the level reached and
 * the bonus count into three score rows and a Done button. Update animates the rows one after
 * another, but only once the screen has fully transitioned in. Choosing Done records the total
 * with the profile name and player count, then opens the infinite menu with the returned position.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;

namespace TalnoNo {
    class InfiniteReport:MenuScreen {
        /// <summary>
        /// Index of the one report row being advanced. Earlier rows have finished and later rows
        /// are drawn but wait their turn.
        /// </summary>
        private int curReportIndex;
        private ReportEntry[] reports;
        private int finalScore;
        private int totalPlayers;

        public InfiniteReport(int curLevel, int curBonus,int players) {
            totalPlayers = players;
            Vector2 center = Helpers.GetScreenCenter();
            Vector2 rowPos = center;
            rowPos.X -= 200;
            rowPos.Y -= 100;
            // Each level is worth 1000 and each bonus 100. For example, level 5 with 3 bonuses
            // gives rows of 5000 and 300 and a total of 5300, and that total is kept for saving.
            int levelScore = curLevel * 1000;
            int bonusScore = curBonus * 100;
            int ttlScore = levelScore + bonusScore;
            finalScore = ttlScore;
            reports = new ReportEntry[3] {
                new ReportEntry(Resource.MenuInfiniteLevelReached +" "+curLevel, rowPos, levelScore, 200),
                new ReportEntry(Resource.MenuInfiniteBonus, rowPos + new Vector2(0, 50), bonusScore, 10),
                new ReportEntry(Resource.MenuInfiniteTotalScore, rowPos + new Vector2(0, 130), ttlScore, 100),
            };
            MenuEntry done = new MenuEntry(Resource.MenuDone);
            done.Selected += OnSelectDone;
            done.boundary = new Vector2(260, 50);
            done.alignment = TextAlign.CenterCenter;
            MenuEntries.Add(done);
            // The override below ignores the start position and places the single Done button 150
            // pixels below screen centre.
            PositionMenuItems(Vector2.Zero);
        }

        void OnSelectDone(object sender, EventArgs e) {
            ExitScreen();
            // ExitScreen runs first, then the score is stored and the position it returns is
            // handed to the new menu screen.
            int pos = Helpers.AddInfiniteScore(Constants.profileData.name,finalScore,totalPlayers);
            ScreenManager.AddScreen(new InfiniteMenu(pos,true,Resource.MenuInfinite));
        }

        public override void PositionMenuItems(Vector2 startPos) {
            Vector2 center = Helpers.GetScreenCenter();
            MenuEntries[0].position = new Vector2(center.X, center.Y + 150);
        }

        private void UpdateEntries(float elapsedTime) {
            if(Transition < 1)
                return;
            // A row whose Update returns false is finished, so the next row starts. On the last
            // row the index stays where it is.
            if(!reports[curReportIndex].Update(elapsedTime)) {
                if(curReportIndex < reports.Length - 1) {
                    curReportIndex++;
                }
            }
        }

        public override void Update(float elapsedTime) {
            UpdateEntries(elapsedTime);
            base.Update(elapsedTime);
        }

        public override void UpdateInput(float elapsedTime, InputManager inputManager) {
            base.UpdateMouseSelection(elapsedTime);
            base.UpdateInput(elapsedTime,inputManager);
        }

        public override void Draw(float elapsedTime) {
            Vector2 popPos = Vector2.Zero;
            popPos.X = 0;
            popPos.Y += Helpers.PopLerp(-300, 50, 0, Transition);
            Helpers.DrawDialogue(Helpers.GetScreenCenter() + popPos, 500, 400, 60, Resource.MenuInfiniteReport, Transition,1.1f);
            for(int i = 0; i < MenuEntries.Count; i++) {
                MenuEntries[i].DrawButton(Transition, popPos);
            }
            for(int r=0;r<reports.Length;r++) {
                reports[r].Draw(Transition, popPos);
            }
        }
    }
}
