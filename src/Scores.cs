/*
 * Holds serializable high-score data: a fixed table of MAXHIGHSCORES entries, each with score,
 * name and player count.
 */
using Microsoft.Xna.Framework;
using System;

namespace TalnoNo
{
    [Serializable()]
    public class ScoreArray : DataFormat
    {
        public ScoreEntry[] scores;

        public ScoreArray()
        {
            // Every slot gets a default entry (score 0, one player), so no slot is null.
            scores = new ScoreEntry[Constants.MAXHIGHSCORES];
            for (int i = 0; i < scores.Length; i++) { scores[i] = new ScoreEntry(); }
        }
    }

    [Serializable()]
    public class ScoreEntry : DataFormat
    {
        public int score;
        public string name = "";
        public int playerCount = 1;

        public ScoreEntry()
        {
        }
    }



}
