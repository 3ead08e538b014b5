/*
 * Draws a score panel for every player, sorted highest first, and animates score changes. Update
 * restarts a player's pointTransition when Points no longer matches lastPoints after a finished
 * animation, advances it over SCORETICKTIME, then copies Points into lastPoints. Draw reads those
 * fields to count the shown number up and shrink the enlarged font and portrait back to normal
 * size.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using static TalnoNo.Sprites;

namespace TalnoNo
{
    public class ScoreDisplay
    {
        const float SCORETICKTIME = 0.4f;

        /// <summary>
        /// A player's list index plus a snapshot of their points, so sorting can reorder rows
        /// without touching the players list.
        /// </summary>
        private class scoreItem 
        {
            public int index;
            public int score;

            public scoreItem(int idx, int scr)
            {
                this.index = idx;
                this.score = scr;
            }
        }

        public ScoreDisplay()
        {
        }

        public void Update(float elapsedTime)
        {
            for(int i = 0; i < Constants.players.Count; i++)
            {
                // if we are not ticking up, and one of our scores changed, then do that action.
                if (Constants.players[i].pointTransition >= 1.0f && Constants.players[i].Points != Constants.players[i].lastPoints)
                    Constants.players[i].pointTransition = 0;

                // Advances only while the animation is unfinished, so a finished score is not
                // restarted every frame.
                if (Constants.players[i].pointTransition < 1.0f)
                    Constants.players[i].pointTransition = Helpers.GetDelta(elapsedTime, SCORETICKTIME, Constants.players[i].pointTransition);

                // incase we didn't update lastpoints last frame, incase someone gets a tiny fraction of a point
                if (Constants.players[i].pointTransition >= 1.0f)
                    Constants.players[i].lastPoints = Constants.players[i].Points;
            }

        }

        public void Draw()
        {
            Vector2 scorePos;

            // Rebuilt each frame, so rows reorder as soon as points change.
            List<scoreItem> players = new List<scoreItem>(Constants.players.Count);

            for(int i = 0; i < Constants.players.Count; i++)
            {
                players.Add(new scoreItem(i, Constants.players[i].Points));
            }

            // Sort players by score
            players.Sort((scoreItem p1, scoreItem p2) => {

                // Comparing p2 to p1 sorts in descending order, putting the highest score in the
                // top row.
                return p2.score.CompareTo(p1.score);
            });

            // The first row sits 50 px below the top margin, and each later row is 52 px lower.
            scorePos = new Vector2(130, Constants.TOPMARGIN + 50);

            players.ForEach((scoreItem item) => {
                Player p = Constants.players[item.index];

                // The shown score counts up: with lastPoints 10, Points 20 and transition 0.5 it
                // shows 15, and the cast truncates fractions.
                int score = (int)Helpers.Lerp(p.lastPoints, p.Points, p.pointTransition);
                // At the start of a change the text is 0.7 larger and the portrait 0.2 larger,
                // both easing back to normal as transition reaches 1.
                float scale = Helpers.Lerp(Constants.FONTSIZE + 0.7f, Constants.FONTSIZE, p.pointTransition);
                float portraitScale = Helpers.Lerp(0.2f, 0.0f, p.pointTransition);

                // A slightly larger black disc under the player-coloured disc gives the portrait a
                // dark rim.
                Helpers.Draw(Sprites.portraits.tiny.blank, scorePos + new Vector2(-30, 7), Color.Black, 0.0f, 1.15f + portraitScale);
                Helpers.Draw(Sprites.portraits.tiny.blank, scorePos + new Vector2(-30, 7), p.playerColor, 0.0f, 1.1f + portraitScale);

                float angle = Helpers.Pulse(0.1f, 3.0f);
                Helpers.Draw(Helpers.GetTinyPortrait(p.portraitIndex), scorePos + new Vector2(-30, 7), Color.White, angle, 1.0f + portraitScale);

                // A black copy offset by 3 px is drawn first as a drop shadow behind the coloured
                // score.
                Helpers.DrawString(Assets.serif, score + "", scorePos + new Vector2(3, 3), Color.Black, 0.1f, TextAlign.leftCenter, scale);
                Helpers.DrawStringOutline(Assets.serif, score + "", scorePos, p.playerColor, new Color(0, 0, 0, 64), 0.1f, TextAlign.leftCenter, scale);

                scorePos.Y += 52;
            });
        }
    }
}
