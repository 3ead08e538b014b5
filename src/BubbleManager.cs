/*
 * Builds, places, moves and retires the pool of bubbles for one level, and answers the game's
 * questions about which bubbles are left. Initialize fills the list once per level: normal levels
 * get goodie and baddie bubbles from each filter's data and then random non-overlapping positions,
 * while every other game type gets 128 popped bubbles for SpawnBubble to reuse during play.
 * Bubbles are never removed from the list; their bubblestate decides whether they count, draw or
 * can be reused. Update moves each visible bubble every frame but only runs border and
 * bubble-to-bubble collision about four times a second. The victory methods step through bubbles
 * by state, one bubble per call, and their Check counterparts report when no bubble in that state
 * is left.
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
    public class BubbleManager
    {
        /// <summary>
        /// Largest multiplier used for math bubbles, so goodie values run from 1 to 12 times the
        /// filter's MathValue.
        /// </summary>
        private int MathIntegerMax = 12;
        private LevelInfo currentLevel;

        /// <summary>
        /// Collision runs on the frame where this reaches 1, so starting at 1 makes the first
        /// Update run collision at once.
        /// </summary>
        private float collisionTimer = 1; // start with one, just to be nice :)
        private List<Bubble> bubbles;

        /// <summary>
        /// Pitch for the chime sound, raised by PlayChime and set back to 0 by ResetStage.
        /// </summary>
        private float chimePitch;

        #region fields
        public List<Bubble> Bubbles { get { return bubbles; } }
        #endregion

        /// <summary>
        /// The list is created once and reused across levels; Initialize clears it rather than
        /// replacing it.
        /// </summary>
        public BubbleManager()
        {
            bubbles = new List<Bubble>();
        }

        // /////////////////////////////////////////////////////
        // Initialization
        // /////////////////////////////////////////////////////
        public void Initialize(LevelInfo levelinfo, List<Player> players)
        {
            currentLevel = levelinfo;
            // Clearing first means bubbles from the previous level never carry over.
            bubbles.Clear();
            // Normal levels are filled from their filters. Every other game type gets an
            // empty pool to spawn into.
            if (levelinfo.gametype == LevelInfo.GameType.normal)
                InitializeNormalLevel(levelinfo, players);

            if (levelinfo.gametype != LevelInfo.GameType.normal)
                InitializeBossBattle(levelinfo, players);
        }

        private void InitializeNormalLevel(LevelInfo levelinfo, List<Player> players)
        {
            // Each filter adds its own MaxBubbles bubbles, so a level with two filters holds both
            // sets in one list.
            for (int j = 0; j < levelinfo.Filters.Length; j++)
            {
                if (levelinfo.Filters[j].modetype == LevelFilter.ModeType.MathMultiple)
                    PopulateMultiples(levelinfo.Filters[j]);

                if (levelinfo.Filters[j].modetype == LevelFilter.ModeType.Countries)
                    PopulateCountries(levelinfo.Filters[j]);

                if (levelinfo.Filters[j].modetype == LevelFilter.ModeType.GrammarVerbs ||
                    levelinfo.Filters[j].modetype == LevelFilter.ModeType.GrammarNouns ||
                    levelinfo.Filters[j].modetype == LevelFilter.ModeType.GrammarAdjectives)
                    PopulateWords(levelinfo.Filters[j]);
            }
            // Positions are chosen only after every filter has added its bubbles.
            PositionBubbles(players);

            // When min and max speed are equal the bubbles keep the speed they were created with;
            // otherwise each one gets its own random speed in that range.
            if (levelinfo.minBubbleSpeed != levelinfo.maxBubbleSpeed)
            {
                for (int i = 0; i < bubbles.Count; i++)
                    bubbles[i].Speed = Helpers.RandInt(levelinfo.minBubbleSpeed, levelinfo.maxBubbleSpeed);
            }
        }

        private void InitializeBossBattle(LevelInfo levelinfo, List<Player> players)
        {
            // These popped bubbles hold no text yet; GetAvailableBubble hands them out and
            // GenerateBubbleData fills them when they spawn.
            for (int i = 0; i < 128; i++)
            {
                Bubble newBubble = new Bubble();
                newBubble.bubblestate = Bubble.BubbleState.popped;
                bubbles.Add(newBubble);

            }
        }

        private void PopulateCountries(LevelFilter mode)
        {
            int maxbubbles = mode.MaxBubbles;
            // Indices 0 through halflimit become goodies and the rest baddies. With MaxBubbles 10
            // and no random extra, halflimit is 5, giving six goodies and four baddies.
            int halflimit = maxbubbles / 2;
            halflimit += Helpers.RandInt(0, 2);
            List<Country> goodieCountries = new List<Country>();
            List<Country> baddieCountries = new List<Country>();
            PopulateGoodieCountries(goodieCountries, mode);
            PopulateBaddieCountries(baddieCountries, mode);
            for (int i = 0; i < maxbubbles; i++)
            {
                if (i <= halflimit)
                {
                    // Refilling only when the list is empty means no country repeats until every
                    // matching country has been used once.
                    if (goodieCountries.Count <= 0)
                        PopulateGoodieCountries(goodieCountries, mode);

                    // When Databank holds no country for this side, the slot is skipped and the
                    // level ends up with fewer than MaxBubbles bubbles.
                    if (goodieCountries.Count > 0)
                    {
                        int goodieindex = Helpers.RandInt(goodieCountries.Count);
                        bubbles.Add(new CountryBubble(goodieCountries[goodieindex], true));
                        goodieCountries.RemoveAt(goodieindex);
                    }
                }
                else
                {
                    if (baddieCountries.Count <= 0)
                        PopulateBaddieCountries(baddieCountries, mode);

                    if (baddieCountries.Count > 0)
                    {
                        int baddieindex = Helpers.RandInt(baddieCountries.Count);
                        bubbles.Add(new CountryBubble(baddieCountries[baddieindex], false));
                        baddieCountries.RemoveAt(baddieindex);
                    }
                }
            }
        }

        /// <summary>
        /// Goodies are the countries whose Continent matches the filter's Continent.
        /// </summary>
        private void PopulateGoodieCountries(List<Country> goodieList, LevelFilter mode)
        {
            for (int i = 0; i < Databank.countries.Length; i++)
            {
                if (Databank.countries[i].Continent != mode.Continent)
                    continue;

                goodieList.Add(Databank.countries[i]);
            }
        }

        /// <summary>
        /// Baddies are every country on any other continent.
        /// </summary>
        private void PopulateBaddieCountries(List<Country> baddieList, LevelFilter mode)
        {
            for (int i = 0; i < Databank.countries.Length; i++)
            {
                if (Databank.countries[i].Continent == mode.Continent)
                    continue;

                baddieList.Add(Databank.countries[i]);
            }
        }

        /// <summary>
        /// Works like PopulateCountries, drawing words without repeats until a list is used up,
        /// then refilling it.
        /// </summary>
        private void PopulateWords(LevelFilter mode)
        {
            int maxbubbles = mode.MaxBubbles;
            int halflimit = maxbubbles / 2;
            halflimit += Helpers.RandInt(0, 2);
            List<string> goodieList = new List<string>();
            List<string> baddieList = new List<string>();
            PopulateGoodieWords(goodieList, mode);
            PopulateBaddieWords(baddieList, mode);
            for (int i = 0; i < maxbubbles; i++)
            {
                if (i <= halflimit)
                {
                    if (goodieList.Count <= 0)
                        PopulateGoodieWords(goodieList, mode);

                    // Unlike the country version, there is no count check here, so this assumes
                    // the Wordbank has at least one word for each side.
                    int goodieindex = Helpers.RandInt(goodieList.Count);
                    bubbles.Add(new WordBubble(goodieList[goodieindex], true));
                    goodieList.RemoveAt(goodieindex);
                }
                else
                {
                    if (baddieList.Count <= 0)
                        PopulateBaddieWords(baddieList, mode);

                    int baddieindex = Helpers.RandInt(baddieList.Count);
                    bubbles.Add(new WordBubble(baddieList[baddieindex], false));
                    baddieList.RemoveAt(baddieindex);
                }
            }
        }

        /// <summary>
        /// A word is a goodie when it is the part of speech the filter asks for: verbs, adjectives
        /// or nouns.
        /// </summary>
        private void PopulateGoodieWords(List<string> goodieList, LevelFilter mode)
        {
            for (int i = 0; i < Wordbank.words.Length; i++)
            {
                if (mode.modetype == LevelFilter.ModeType.GrammarVerbs && Helpers.IsVerb(Wordbank.words[i]) ||
                    mode.modetype == LevelFilter.ModeType.GrammarAdjectives && Helpers.IsAdjective(Wordbank.words[i]) ||
                    mode.modetype == LevelFilter.ModeType.GrammarNouns && Helpers.IsNoun(Wordbank.words[i]))
                {
                    goodieList.Add(Wordbank.words[i].Text);
                }
            }
        }

        /// <summary>
        /// Baddies are all words that are not the requested part of speech.
        /// </summary>
        private void PopulateBaddieWords(List<string> baddieList, LevelFilter mode)
        {
            for (int i = 0; i < Wordbank.words.Length; i++)
            {
                if (mode.modetype == LevelFilter.ModeType.GrammarVerbs && Helpers.IsVerb(Wordbank.words[i]))
                    continue;

                if (mode.modetype == LevelFilter.ModeType.GrammarNouns && Helpers.IsNoun(Wordbank.words[i]))
                    continue;

                if (mode.modetype == LevelFilter.ModeType.GrammarAdjectives && Helpers.IsAdjective(Wordbank.words[i]))
                    continue;

                baddieList.Add(Wordbank.words[i].Text);
            }
        }

        private void PopulateMultiples(LevelFilter mode)
        {
            int mathValue = mode.MathValue;
            int maxbubbles = mode.MaxBubbles;
            int halflimit = maxbubbles / 2;
            halflimit += Helpers.RandInt(0, 2);

            // Pool of the multipliers 1 to 12; drawing without replacement keeps goodie values
            // distinct until all twelve are used.
            List<int> mathPool = new List<int>(MathIntegerMax);
            for (int i = 1; i < MathIntegerMax + 1; i++)
                mathPool.Add(i);

            for (int i = 0; i < maxbubbles; i++)
            {
                bool isGoodie = false;
                int goodbadValue = mathValue + 1;
                if (i <= halflimit)
                {
                    if (mathPool.Count > 0)
                    {
                        int mathToUseIndex = Helpers.RandInt(mathPool.Count);
                        goodbadValue = mathValue * mathPool[mathToUseIndex];
                        mathPool.RemoveAt(mathToUseIndex);
                    }
                    else
                    {
                        // Once all twelve multipliers are used, further goodies take a random one
                        // and may repeat a value.
                        goodbadValue = mathValue * Helpers.RandInt(1, MathIntegerMax + 1);
                    }

                    isGoodie = true;
                }
                else
                {
                    goodbadValue = GetMultipleNonGoodie(mathValue, out isGoodie);
                }

                // Checks whether the value is a multiple beyond the 12 table (13 to 76 times
                // mathValue). If so, it is replaced by a random 1 to 12 multiple and marked as a
                // goodie. For example, with mathValue 1 a baddie can come back as 14, which
                // matches j = 14 and becomes a goodie.
                for (int j = MathIntegerMax + 1; j < MathIntegerMax + 64; j++)
                {
                    if (goodbadValue == mathValue * j)
                    {
                        goodbadValue = mathValue * Helpers.RandInt(1, MathIntegerMax + 1);
                        isGoodie = true;
                        break;
                    }
                }

                Bubble newBubble = new Bubble();
                newBubble.IsGoodie = isGoodie;
                newBubble.Text = goodbadValue.ToString();
                bubbles.Add(newBubble);
            }
        }

        /// <summary>
        /// Produces a near miss: a 1 to 12 multiple of mathValue moved up or down by a small random
        /// amount. With mathValue 5 and multiplier 4, it shifts 20 to a value such as 22 or 18.
        /// </summary>
        private int GetMultipleNonGoodie(int mathValue, out bool isGoodie)
        {
            isGoodie = false;
            bool valueFound = false;
            int safetyNet = 0;
            int goodbadValue = mathValue;
            while (!valueFound)
            {
                goodbadValue = mathValue * Helpers.RandInt(1, MathIntegerMax + 1);
                if (Helpers.RandInt(2) == 0)
                    goodbadValue += Helpers.RandInt(1, 4);
                else
                    goodbadValue -= Helpers.RandInt(1, 4);

                // Keeps the value at 1 or above, since subtracting from a small multiple could
                // reach 0 or go below it.
                goodbadValue = Math.Max(goodbadValue, 1);

                // The value is accepted only when it is not a multiple, which is what makes it a
                // baddie.
                if (goodbadValue % mathValue != 0)
                    valueFound = true;
                safetyNet++;

                // After 8193 tries the loop stops with whatever value it has. This is reached when
                // every candidate is a multiple, as with mathValue 1.
                if (safetyNet > 8192)
                    valueFound = true;
            }

            // If the safety net stopped the loop on a multiple, the bubble is marked as a goodie,
            // so its label and its flag still agree.
            if (goodbadValue % mathValue == 0)
                isGoodie = true;

            return goodbadValue;
        }

        
        public void ResetStage()
        {
            chimePitch = 0f;
        }

        public void PlayChime()
        {
            // Each call raises the pitch by 0.1 up to a cap of 1, so successive chimes climb. The
            // first chime after ResetStage plays at 0.1 and the tenth and later ones at 1.
            chimePitch = Helpers.Clamp(chimePitch + 0.1f, 0, 1);
            Helpers.PlaySound(Assets.sound.chime, chimePitch);
        }

        // /////////////////////////////////////////////////
        // helper
        // /////////////////////////////////////////////////
        private void PositionBubbles(List<Player> players)
        {
            for (int i = 0; i < bubbles.Count; i++)
            {
                // Half the bubble's size is used as the margin, so the whole bubble fits inside
                // the viewport and below Constants.TOPMARGIN.
                int bubsize = bubbles[i].Size / 2;
                bool valid = false;
                int safetyNet = 0;
                while (!valid)
                {
                    bubbles[i].Position = new Vector2(Helpers.RandInt(bubsize, Assets.screenManager.Game1.GraphicsDevice.Viewport.Width - bubsize),
                            Helpers.RandInt(bubsize + Constants.TOPMARGIN, Assets.screenManager.Game1.GraphicsDevice.Viewport.Height - bubsize));

                    // A position is kept only if it clears the other bubbles and is not in front
                    // of any player.
                    if (ValidBubblePosition(bubbles[i].Position, bubbles[i].Size, i) &&
                        !BubbleNearPlayer(bubbles[i].Position, players))
                    {
                        bubbles[i].Angle = Helpers.RandFloat(-6f, 6f);
                        valid = true;
                    }

                    // After 8193 failed tries the last random position is kept as it is, and Angle
                    // is left at whatever it was.
                    if (safetyNet > 8192)
                        valid = true;
                    safetyNet++;
                }
            }
        }

        /// <summary>
        /// Tests whether a point lies in a 300 by 300 square centred 100 units ahead of each player
        /// along that player's Angle, so bubbles are not placed right where a player is facing.
        /// </summary>
        private bool BubbleNearPlayer(Vector2 bubblePosition, List<Player> players)
        {
            int playersize = 300;
            int offset = 100;
            for (int i = 0; i < players.Count; i++)
            {
                Vector2 charPos = players[i].Position;
                charPos.Y += (float)Math.Sin(players[i].Angle) * offset;
                charPos.X += (float)Math.Cos(players[i].Angle) * offset;
                Rectangle test = new Rectangle((int)charPos.X - playersize / 2, (int)charPos.Y - playersize / 2, playersize, playersize);

                if (test.Contains((int)bubblePosition.X, (int)bubblePosition.Y))
                    return true;
            }

            return false;
        }

        /// <summary>
        /// Counts goodies still in the normal state, which are the ones the player has yet to deal
        /// with.
        /// </summary>
        public int GetRemainingGoodies()
        {
            int goodies = 0;
            for (int i = 0; i < bubbles.Count; i++)
            {
                if (!bubbles[i].IsGoodie)
                    continue;

                if (bubbles[i].bubblestate != Bubble.BubbleState.normal)
                    continue;

                goodies++;
            }

            return goodies;

        }

        /// <summary>
        /// Brings back one random destroyed goodie at spawnPosition with six times the base speed,
        /// adding it back to the goodies the player still has to clear. It does nothing when no
        /// goodie is destroyed.
        /// </summary>
        public void RegurgitateBubble(Vector2 spawnPosition)
        {
            List<Bubble> goodies = new List<Bubble>();
            for (int i = 0; i < bubbles.Count; i++)
            {
                if (bubbles[i].IsGoodie && bubbles[i].bubblestate == Bubble.BubbleState.destroyed)
                    goodies.Add(bubbles[i]);
            }

            if (goodies.Count <= 0)
                return;

            int randomGoodie = Helpers.RandInt(goodies.Count);
            goodies[randomGoodie].Speed = Constants.BUBBLESPEED * 6;
            goodies[randomGoodie].Position = spawnPosition;
            goodies[randomGoodie].bubblestate = Bubble.BubbleState.normal;

        }
        
        /// <summary>
        /// Counts the normal goodies, pops every normal baddie, then pops normal goodies found
        /// among the first goodies - 1 list entries.
        /// </summary>
        public void DebugBubbleKill()
        {
            int goodies = 0;
            for (int i = 0; i < bubbles.Count; i++)
            {
                if (!bubbles[i].IsGoodie)
                    continue;

                if (bubbles[i].bubblestate != Bubble.BubbleState.normal)
                    continue;

                goodies++;
            }

            for (int i = 0; i < bubbles.Count; i++)
            {
                if (bubbles[i].IsGoodie)
                    continue;

                if (bubbles[i].bubblestate != Bubble.BubbleState.normal)
                    continue;

                bubbles[i].bubblestate = Bubble.BubbleState.popped;
            }

            for (int i = 0; i < goodies - 1; i++)
            {
                if (!bubbles[i].IsGoodie)
                    continue;

                if (bubbles[i].bubblestate != Bubble.BubbleState.normal)
                    continue;

                bubbles[i].bubblestate = Bubble.BubbleState.popped;
            }
        }

        /// <summary>
        /// Reveals only the first normal bubble per call; calling it again reveals the next one.
        /// </summary>
        public void VictoryRevealSequence()
        {
            for (int i = 0; i < bubbles.Count; i++)
            {
                if (bubbles[i].bubblestate != Bubble.BubbleState.normal)
                    continue;

                bubbles[i].VictoryReveal();
                break;
            }
        }

        /// <summary>
        /// True once no bubble is left in the normal state, meaning the reveal sequence has reached
        /// the end.
        /// </summary>
        public bool VictoryRevealCheck()
        {
            for (int i = 0; i < bubbles.Count; i++)
            {
                if (bubbles[i].bubblestate != Bubble.BubbleState.normal)
                    continue;

                return false;
            }

            return true;
        }

        /// <summary>
        /// Pops only the first bubble marked evil per call, so repeated calls pop them one at a
        /// time.
        /// </summary>
        public void VictoryPopSequence()
        {
            for (int i = 0; i < bubbles.Count; i++)
            {
                if (bubbles[i].bubblestate != Bubble.BubbleState.markedEvil)
                    continue;

                bubbles[i].VictoryPop();
                break;
            }
        }

        public bool VictoryPopCheck()
        {
            for (int i = 0; i < bubbles.Count; i++)
            {
                if (bubbles[i].bubblestate != Bubble.BubbleState.markedEvil)
                    continue;

                return false;
            }

            return true;
        }


        /// <summary>
        /// Returns false when the bubble would stick out of the viewport or overlap any other
        /// bubble, treating two bubbles as overlapping when their centres are closer than the sum
        /// of their half sizes. Index bubbleToSkip is the bubble being placed, so it is not tested
        /// against itself.
        /// </summary>
        private bool ValidBubblePosition(Vector2 position, int bubbleSize, int bubbleToSkip)
        {
            for (int i = 0; i < bubbles.Count; i++)
            {
                if (i == bubbleToSkip)
                    continue;

                if (position.X - bubbleSize / 2 < 0)
                    return false;

                if (position.X + bubbleSize / 2 > Assets.screenManager.Game1.GraphicsDevice.Viewport.Width)
                    return false;

                if (position.Y - bubbleSize / 2 < 0)
                    return false;

                if (position.Y + bubbleSize / 2 > Assets.screenManager.Game1.GraphicsDevice.Viewport.Height)
                    return false;

                int halfSize = bubbleSize / 2 + bubbles[i].Size / 2;
                float distance = Helpers.GetDistance(position, bubbles[i].Position, 128);
                if (distance < halfSize)
                    return false;
            }

            return true;
        }

        // /////////////////////////////////////////////////
        // update
        // /////////////////////////////////////////////////
        public void Update(float elapsedTime, LevelInfo level)
        {
            if (bubbles == null)
                return;

            if (bubbles.Count <= 0)
                return;

            bool updateCollisionTimer = false;
            if (collisionTimer < 1)
            {
                // Adds the fraction of a quarter second that has passed, so the timer goes from 0
                // to 1 in about 0.25 seconds. For example, at 60 frames per second that takes
                // about 15 frames.
                float delta = (float)(elapsedTime / TimeSpan.FromSeconds(0.25f).TotalSeconds);
                collisionTimer = Helpers.Clamp(collisionTimer + delta, 0, 1);
            }
            else
            {
                // Reaching 1 turns on collision for this frame only and starts the next
                // quarter-second wait from 0.
                collisionTimer = 0;
                updateCollisionTimer = true;
            }

            for (int i = 0; i < bubbles.Count; i++)
            {
                // Hidden bubbles (as ShouldDrawBubble reports) neither move nor collide.
                if (!bubbles[i].ShouldDrawBubble())
                    continue;

                // When the bubble hit a border this tick, its bubble-to-bubble check is skipped.
                bubbles[i].Update(elapsedTime, level);
                // only update bubble collision 4x per second instead of per frame
                if (updateCollisionTimer && !bubbles[i].UpdateBorderCollision())
                    UpdateBubbleToBubbleCollision(elapsedTime, bubbles[i], i);
                
            }
        }

        /// <summary>
        /// Starting at startIndex checks each pair only once, from the bubble with the lower index.
        /// When the two collide, the other bubble is pushed away from this bubble's position.
        /// </summary>
        private void UpdateBubbleToBubbleCollision(float elapsedTime, Bubble bubble, int startIndex)
        {
            for (int i = startIndex; i < bubbles.Count; i++)
            {
                if (bubble == bubbles[i])
                    continue;

                if (!bubbles[i].ShouldDrawBubble())
                    continue;

                if (!bubble.UpdateBubbleCollision(bubbles[i]))
                    continue;

                bubbles[i].BounceAway(bubble.Position);
            }
        }

        // /////////////////////////////////////////////////
        // victory!
        // /////////////////////////////////////////////////
        public void StopAllBubbles()
        {
            for (int i = 0; i < bubbles.Count; i++)
                bubbles[i].StopBubble();
        }

        /// <summary>
        /// Runs the victory pop on every bubble that is still live, leaving popped and destroyed
        /// ones alone.
        /// </summary>
        public void KillAllBubbles()
        {
            for (int i = 0; i < bubbles.Count; i++)
            {
                if (bubbles[i].bubblestate == Bubble.BubbleState.popped ||
                    bubbles[i].bubblestate == Bubble.BubbleState.destroyed)
                    continue;

                bubbles[i].VictoryPop();
            }
        }

        public void BossBubblePop()
        {
            for (int i = 0; i < bubbles.Count; i++)
            {
                if (bubbles[i].bubblestate == Bubble.BubbleState.popped ||
                    bubbles[i].bubblestate == Bubble.BubbleState.destroyed)
                    continue;

                bubbles[i].BossPop();
                continue;
            }
        }

        /// <summary>
        /// True when no goodie is left in the normal state, the same condition as
        /// GetRemainingGoodies returning 0.
        /// </summary>
        public bool CheckVictory()
        {
            bool victory = true;
            for (int i = 0; i < bubbles.Count; i++)
            {
                if (!bubbles[i].IsGoodie)
                    continue;

                if (bubbles[i].bubblestate != Bubble.BubbleState.normal)
                    continue;

                victory = false;
                break;
            }

            return victory;
        }

        // /////////////////////////////////////////////////
        // bubble spawn (in course of the game)
        // /////////////////////////////////////////////////
        /// <summary>
        /// Get a free bubble if it exists and set it active at the given position. If we hit the maxbubble count, or the level's
        /// filters give no bubble data, will return false
        /// </summary>
        /// <param name="position"></param>
        /// <returns></returns>
        public bool SpawnBubble(Vector2 position, float angle, float speed)
        {
            // Reuses a popped or destroyed bubble from the pool; no new Bubble objects are created
            // here.
            Bubble tempBubble = GetAvailableBubble();

            // bail out
            if (tempBubble == null)
                return false;

            // init bubble
            tempBubble = GenerateBubbleData(tempBubble);
            // A null here means the level's filters gave no data. The reused bubble then stays in
            // its popped or destroyed state and is not shown.
            if (tempBubble == null)
                return false;
            tempBubble.Speed = speed;
            tempBubble.Angle = angle;
            tempBubble.Position = position;
            // Position, angle and speed are set before ResetState is called.
            tempBubble.ResetState();

            return true;
        }

        private Bubble GenerateBubbleData(Bubble newBubble)
        {
            if (currentLevel.Filters == null)
                return null;
            if (currentLevel.Filters.Length <= 0)
                return null;

            // A random filter is picked for each spawn. Only MathMultiple filters produce data, so
            // picking any other mode returns null and the spawn fails.
            int mode = Helpers.RandInt(currentLevel.Filters.Length);

            LevelFilter filter = currentLevel.Filters[mode];
            if (filter.modetype == LevelFilter.ModeType.MathMultiple)
            {
                bool isGoodie = false;
                int mathvalue = 0;
                float ratio = 0.6f; // 60% chance of a goodie
                if (Helpers.RandDouble() < ratio)
                {
                    // spawn a goodie
                    mathvalue = GetMultipleGoodie(filter.MathValue);
                    isGoodie = true;
                }
                else
                {
                    // spawn a baddie
                    mathvalue = GetMultipleNonGoodie(filter.MathValue, out isGoodie);
                }

                newBubble.IsGoodie = isGoodie;
                newBubble.Text = mathvalue.ToString();
                return newBubble;
            }

            return null;
        }

        /// <summary>
        /// Kept across spawns, unlike the local pool in PopulateMultiples, so spawned goodies cycle
        /// through all twelve multipliers before any value repeats.
        /// </summary>
        private List<int> mathPool;

        private int GetMultipleGoodie(int mathValue)
        {
            if (mathPool == null)
                mathPool = new List<int>(MathIntegerMax);
            
            if (mathPool.Count <= 0)
            {
                // The pool holds 0 to 11, and the +1 below turns it into the multipliers 1 to 12.
                // With mathValue 3, one full cycle gives each of 3, 6, up to 36 exactly once.
                for (int i = 0; i < MathIntegerMax; i++)
                    mathPool.Add(i);
            }

            int indexToUse = Helpers.RandInt(mathPool.Count);
            int goodbadValue = mathValue * (mathPool[indexToUse] + 1);
            mathPool.RemoveAt(indexToUse);

            return goodbadValue;
        }



        /// <summary>
        /// Returns the first free bubble in list order, or null when every bubble is in use, which
        /// is how the 128-bubble pool caps the number of spawned bubbles.
        /// </summary>
        private Bubble GetAvailableBubble()
        {
            for (int i = 0; i < bubbles.Count; i++)
            {
                if (bubbles[i].bubblestate == Bubble.BubbleState.popped)
                    return bubbles[i];

                if (bubbles[i].bubblestate == Bubble.BubbleState.destroyed)
                    return bubbles[i];
            }
            return null;
        }

        // /////////////////////////////////////////////////
        // draw
        // /////////////////////////////////////////////////
        public void Draw(float elapsedTime)
        {
            if (bubbles == null)
                return;

            if (bubbles.Count <= 0)
                return;

            for (int i = 0; i < bubbles.Count; i++)
                bubbles[i].Draw(elapsedTime);
            
        }

        public void DrawBubblePopulate(float elapsedTime, float transition)
        {
            if (bubbles == null)
                return;

            if (bubbles.Count <= 0)
                return;

            // One scale shared by all bubbles, worked out from the transition by Helpers.PopLerp,
            // so the bubbles grow in together while the level is filling.
            float size = Helpers.PopLerp(0, 1.6f, 1f, transition);
            for (int i = 0; i < bubbles.Count; i++)
                bubbles[i].DrawNormalBubble(elapsedTime, size);
        }

    }
}
