/*
 * Runs one play session as a chain of levels, each moving through a state machine: control tips
 * (adventure and practice only, until a player touches the tip bubble), intro sign, bubble
 * population, normal play, a timed victory sequence, then the next level or a post-mortem screen.
 * Update advances the state, the clocks and the player-bubble collisions, UpdateInput moves the
 * scenery and bosses, restarts music and reads pads, and Draw layers the scene back to front. The
 * player list, the profile data and the particle, message and audio managers live in shared
 * statics, so this class both reads and changes game-wide state. The constructor stores the level
 * list and start index, and Initialize must run before the first Update to place players and build
 * the first stage.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;


namespace TalnoNo
{
    /// <summary>
    /// A screen that owns the whole level loop; its own levelState decides which of Update's
    /// branches run, while ScreenManager decides whether it is the top screen, which in turn gates
    /// pausing, buzzer, control tips and warning drawing.
    /// </summary>
    public class Level : Screen  
    {
        /// <summary>
        /// Selects the rules: adventure saves progress and shows a map between levels, challenge
        /// counts time up with penalties, practice wraps to level 0 after the last level, and
        /// infinite counts time down and ends on the first bad hit.
        /// </summary>
        public enum LevelType
        {
            adventure,
            challenge,
            practice,
            infinite
        }
        /// <summary>
        /// controlTips is the first member, so it is the default value of levelState; adventure and
        /// practice levels stay there after Initialize until a player touches the control bubble,
        /// while challenge and infinite are moved to intro straight away.
        /// </summary>
        public enum LevelState
        {
            controlTips,
            intro,
            populateBubbles,
            normal,
            victory,
            victoryReveal,
            victoryPop,
            victoryDone,
            postMortemFanfare,
            postMortem,
            infinitePostmortem
        }

        /// <summary>
        /// Seconds between bubble-collision checks; see the worked frame example in Update.
        /// </summary>
        const float PLAYERCOLLISIONTIMER = 0.02f;
        /// <summary>
        /// Adventure level index from which a KeyPowerup is offered while challenge mode is still
        /// locked in the profile.
        /// </summary>
        const int CHALLENGEUNLOCKLEVEL = 7;
        /// <summary>
        /// Adventure level index from which an InfinitePowerup is offered while infinite mode is
        /// still locked.
        /// </summary>
        const int INFINITEUNLOCKLEVEL = 19;
        const float VICTORYTIME = 0.7f;
        /// <summary>
        /// Seconds of silence after a bad hit before UpdateInput restarts the level music.
        /// </summary>
        const float MUSICPENALTYTIME = 6.0f;
        /// <summary>
        /// Infinite start time per stage is INFINITEMAXTIME minus the level index, clamped to this
        /// range: level 0 gives 10.9 s, level 3 gives 7.9 s, and level 8 or later gives 2.9 s.
        /// </summary>
        const float INFINITEMAXTIME = 10.9f;
        const float INFINITEMINTIME = 2.9f;
        /// <summary>
        /// Seconds added to the infinite clock for each good bubble; also the duration argument of
        /// the post-mortem delay.
        /// </summary>
        const float INFINITEBONUSTIME = 2.0f;
        /// <summary>
        /// Infinite levels from index 4 get one boss, and from index 8 two bosses.
        /// </summary>
        const float INFINITEOCTOPUSLEVEL1 = 4;
        const float INFINITEOCTOPUSLEVEL2 = 8;
        Color levelHintColor;
        /// <summary>
        /// Hint text split on '^'; null when the current level has no hint, which turns off
        /// DrawLevelHint.
        /// </summary>
        string[] hintLines;
        /// <summary>
        /// Width of the first hint piece only, at scale 1.3; it is used as the horizontal step for
        /// every piece.
        /// </summary>
        int hintChunkWidth;
        int hintTotalWidth;
        /// <summary>
        /// Bosses live in this stage; null before SpawnBosses, after InitializeStage and after
        /// victory, and each null check in Update, UpdateInput and Draw relies on that.
        /// </summary>
        Boss[] levelBoss;
        float collisionTimer;
        List<Powerup> powerups;
        Geoscape geoscape;
        ScoreDisplay scoreDisplay;
        BirdManager birdManager;
        /// <summary>
        /// White flash strength from 0 to 1; FlashWhite sets it to 1 and Update fades it only while
        /// this screen is on top.
        /// </summary>
        float flashTransition;
        TimerDisplay timerDisplay;
        /// <summary>
        /// Highest player count seen this session; it never decreases, so a player who leaves still
        /// counts in the challenge score and infinite report.
        /// </summary>
        int totalPlayers;
        /// <summary>
        /// Challenge: seconds spent plus penalties, counting up. Infinite: seconds left, counting
        /// down and never below 0.
        /// </summary>
        float levelTimer;
        float victoryTimer;
        ParticleManager particleManager;
        MessageManager messageManager;
        SignManager signManager;
        /// <summary>
        /// Current step of the state machine; Update, UpdateInput and Draw all branch on it.
        /// </summary>
        Level.LevelState levelState;
        BubbleManager bubbleManager;
        List<LevelInfo> levelList;
        /// <summary>
        /// Index into levelList that may run past the end after the last win; GetCurrentLevel
        /// clamps reads to the last entry.
        /// </summary>
        int currentLevel;
        float musicDelay;
        bool isPlayingMusic;
        /// <summary>
        /// Shared 0-to-1 progress value, reused by the bubble-population animation and by the
        /// infinite post-mortem delay; InitializeStage and UpdatePopulateBubbles reset it.
        /// </summary>
        float sequenceTimer;
        Level.LevelType levelType;
        /// <summary>
        /// Good bubbles hit in the current stage; InitializeStage resets it, and the infinite
        /// report receives the value of the stage that ended the run.
        /// </summary>
        int curBubblesGained;
        bool hasplayedAdventureIntro;
        bool controlTipsDone;
        /// <summary>
        /// Scale factor of the control bubble, starting at 1; it shrinks toward 0 only after
        /// controlTipsDone is set.
        /// </summary>
        float controlBubbleTransition = 1f;
        /// <summary>
        /// Set by OnLevelDone when adventure progress changed, and consumed by HandleMap, which
        /// saves the profile once and clears it.
        /// </summary>
        bool savegameFlag;
        float cloudTimer;
        /// <summary>
        /// Single countdown shared by all bosses; see UpdateInput.
        /// </summary>
        float bossCollisionTimer;
        Vector2 controlBubblePosition;
        float controlSparkTimer;

        
        //constructor
        public Level(LevelInfo[] levelArray, Level.LevelType leveltype, int startLevel)
        {
            // The session starts silent: HitBadBubble stops music and arms the 6-second delay, so
            // adventure and practice music starts later from UpdateInput, while challenge and
            // infinite start it at once in InitializeIntroState.
            birdManager = new BirdManager();
            scoreDisplay = new ScoreDisplay();
            geoscape = new Geoscape();
            HitBadBubble();
            transitionOnTime = 0.4f;
            transitionOffTime = 0.4f;
            timerDisplay = new TimerDisplay();
            this.levelType = leveltype;
            // The particle manager is the shared global one, but a new message manager is created
            // and published in Assets, so every Assets.messageManager call below reaches this
            // instance.
            this.particleManager = TalnoNo.Assets.particleManager;
            this.messageManager = new MessageManager();
            TalnoNo.Assets.messageManager = this.messageManager;
            this.signManager = new SignManager();
            bubbleManager = new BubbleManager();
            levelList = new List<LevelInfo>();
            for (int i = 0; i < levelArray.Length; i++) 
                this.levelList.Add(levelArray[i]);
            // startLevel is not checked against the list; GetCurrentLevel falls back to the last
            // level if it is too high.
            this.currentLevel = startLevel;
        }
        private void PlayLevelMusic()
        {
            isPlayingMusic = true;
            TalnoNo.Assets.audioManager.PlayLevelMusic();
        }
        /// <summary>
        /// Besides penalising a bad hit, this is how the level silences music when it is killed or
        /// exits.
        /// </summary>
        private void HitBadBubble()
        {
            isPlayingMusic = false;
            musicDelay = Level.MUSICPENALTYTIME;
            TalnoNo.Assets.audioManager.StopMusic();
        }


        /// <summary>
        /// Clamps the index to the last entry: with 5 levels and currentLevel 7, index 4 is
        /// returned. At least one level must be in the list, otherwise the index -1 is read.
        /// </summary>
        public LevelInfo GetCurrentLevel()
        {
            if (this.currentLevel > levelList.Count - 1)
            {
                return levelList[levelList.Count - 1];
            }
            else
            {
                return levelList[this.currentLevel];
            }
        }
        
        //initialize
        public override void Initialize()
        {
            // Clears particles left over from an earlier screen before the first stage adds its
            // own.
            Assets.particleManager.Reset();
            this.powerups = new List<Powerup>();
            timerDisplay.Initialize();
            int playerW = 128;

            // Players are lined up 128 px apart, starting 1.5 widths left of centre at 80% of the
            // height; on a 1280x720 viewport four players sit at x 448, 576, 704 and 832, y 576.
            Vector2 playerPos = new Vector2(ScreenManager.Game1.GraphicsDevice.Viewport.Width / 2, 
                ScreenManager.Game1.GraphicsDevice.Viewport.Height * 0.8f);
            playerPos.X -= playerW*1.5f;

            for (int i = 0; i < Constants.players.Count; i++)
            {
                Constants.players[i].lastPoints = 0;
                Constants.players[i].pointTransition = 1;
                Constants.players[i].Position = playerPos;
                // Each player starts at about -π/2 radians, jittered by up to 0.3 either way.
                Constants.players[i].Angle = -1.57f;
                Constants.players[i].Angle += Helpers.RandFloat(-0.3f, 0.3f);
                playerPos.X += playerW;
                Constants.players[i].Initialize();
            }

            this.InitializeStage();
            // Competitive modes skip the control tips and go straight to music and the intro sign;
            // adventure and practice remain in the default controlTips state.
            if (levelType == LevelType.challenge || levelType == LevelType.infinite)
            {
                this.InitializeIntroState();
            }

            Helpers.InitialClouds();
            // Puts the control bubble 100 px above the screen centre.
            PositionMenuItems(new Vector2(0, 0));
            base.Initialize();
        }

        public override void PositionMenuItems(Vector2 startPos)
        {
            Vector2 screenCenter = Helpers.GetScreenCenter();
            controlBubblePosition = screenCenter + new Vector2(0, -100);
        }

        void OnSelectControlOK(object sender, EventArgs e)
        {
        }

        void OnSelectAddPlayer(Object sender, EventArgs e)
        {
            Helpers.PlaySound(Assets.sound.clickbeep);
            this.ScreenManager.AddScreen(new AddPlayerScreen());
        }
        void OnSelectMenu(object sender, EventArgs e)
        {
            Helpers.PlaySound(Assets.sound.clickbeep);
            this.OpenPauseScreen();
        }

        /// <summary>
        /// Player sounds are stopped first so they do not keep playing under the pause screen.
        /// </summary>
        void OpenPauseScreen()
        {
            KillSounds();
            Helpers.PlaySound(Assets.sound.clickbeep);
            this.ScreenManager.AddScreen(new PauseScreen());
        }

        /// <summary>
        /// Called after OnLevelDone has already advanced currentLevel, so a value below the list
        /// count means another level follows, and currentLevel - 1 is the level just won.
        /// </summary>
        void HandleMap()
        {
            if (levelType != LevelType.adventure)
                return;

            // Save if something changed
            if (savegameFlag)
            {
                savegameFlag = false;
                StorageManager.SaveProfile(Constants.profileData);
            }
            
            this.KillSounds();
            if (this.currentLevel < levelList.Count)
            {
                // The map is added first and the finished level's comic after it, when that level
                // has one.
                this.ScreenManager.AddScreen(new MapScreen(this.currentLevel, this));
                if (levelList[Math.Max(this.currentLevel - 1, 0)].afterComicScreen != null)
                {
                    this.ScreenManager.AddScreen(levelList[Math.Max(this.currentLevel - 1, 0)].afterComicScreen);
                }
            }
            else
            {
                // Check Unlocked Challenge and Unlocked Infinite
                if (!Constants.profileData.infiniteUnlock || !Constants.profileData.challengeUnlock)
                {
                    Constants.profileData.infiniteUnlock = true;
                    Constants.profileData.challengeUnlock = true;
                    StorageManager.SaveProfile(Constants.profileData);
                }

                // In the demo, progress is advanced without resetting it and the sell screen is
                // added on top, skipping the end sequence below.
                if (Helpers.IsDemo)
                {
                    // In demo, don't reset adventure progress.
                    // This is so the same game has started if the player joins the game.
                    // Only when the game is over, reset adventure progress.
                    Constants.profileData.adventureProgress += 1;
                    this.ScreenManager.AddScreen(new SellScreen(true));
                    return;
                }
                // Full run complete: the whole screen stack is cleared, the ending and the final
                // comic are added, and progress goes back to 0 before saving.
                this.ScreenManager.KillAllScreens();
                this.ScreenManager.AddScreen(new AdventureEnd());
                this.ScreenManager.AddScreen(Constants.comic09);
                Constants.profileData.adventureProgress = 0;

                StorageManager.SaveProfile(Constants.profileData);
            }
        }
        /// <summary>
        /// Example: "Collect^red" gives pieces "Collect" and "red"; the chunk width is that of
        /// "Collect", and the total width is measured on the whole string, '^' included, to centre
        /// the hint.
        /// </summary>
        void InitializeHint(string text, Color textColor)
        {
            this.hintLines = text.Split('^');
            this.levelHintColor = textColor;
            this.hintChunkWidth = (int)Helpers.GetStringWidth(this.hintLines[0], 1.3f, Assets.serif).X;
            this.hintTotalWidth = (int)Helpers.GetStringWidth(text, 1.3f, Assets.serif).X;
        }

        // Initialized when level start
        void InitializeStage()
        {
            // Practice wraps back to level 0 before anything is set up from GetCurrentLevel.
            if (this.levelType == LevelType.practice && this.levelList.Count <= this.currentLevel)
                this.currentLevel = 0;
            // Cleared first so that a level without a hint does not keep showing the previous one.
            this.hintLines = null;
            if (GetCurrentLevel().LevelHint != null)
                this.InitializeHint(GetCurrentLevel().LevelHint, GetCurrentLevel().LevelHintColor);

            this.levelBoss = null;
            if (levelType == LevelType.infinite)
            {
                // Infinite levels get new Boss objects written into the current LevelInfo entry on
                // each stage; below level 4 the entry's own bossList is left unchanged.
                if (currentLevel >= INFINITEOCTOPUSLEVEL2)
                    GetCurrentLevel().bossList = new Boss[] { new Boss(), new Boss() };
                else if (currentLevel >= INFINITEOCTOPUSLEVEL1)
                    GetCurrentLevel().bossList = new Boss[] { new Boss() };
            }
            geoscape.Initialize(GetCurrentLevel());

			curBubblesGained = 0;
            bubbleManager.ResetStage();

            // This check runs after the hint, bosses, geoscape and bubbles have been set up from
            // GetCurrentLevel, which falls back to the last entry once currentLevel is past the
            // end. Challenge returns early so the sequence timer and infinite timer are left
            // alone while the fanfare ends the run.
            if (this.levelList.Count <= this.currentLevel)  // no more levels
            {
                if (this.levelType == LevelType.challenge)
                {
                    return; //wait for the level to be over.
                }
                    
            }
            // Restarted so the population animation of the next stage begins from 0.
            this.sequenceTimer = 0;
            if (this.levelType == LevelType.infinite)
            {
                // Example: currentLevel 5 gives 10.9 - 5 = 5.9 seconds for the stage.
                levelTimer = Helpers.Clamp(INFINITEMAXTIME - currentLevel, INFINITEMINTIME, INFINITEMAXTIME);
            }
            for (int i = 0; i < Constants.players.Count; i++)
                Constants.players[i].KillSparks();


        }

        /// <summary>
        /// Adventure only; a key is added at most once while an active one of the same type is
        /// still in the powerups list.
        /// </summary>
        void PopulateKeys()
        {
            if (this.levelType != LevelType.adventure)
                return;

            if (this.currentLevel >= CHALLENGEUNLOCKLEVEL && Constants.profileData.challengeUnlock == false)
            {
                if (ChallengePowerupExists() == true)
                    return; //already exists
                Powerup power = new KeyPowerup();
                powerups.Add(power);
            }
            if (this.currentLevel >= INFINITEUNLOCKLEVEL && Constants.profileData.infiniteUnlock == false)
            {
                if (InfinitePowerupExists() == true)
                    return; //already exists
                Powerup power = new InfinitePowerup();
                powerups.Add(power);
            }
        }

        /// <summary>
        /// Matches the exact KeyPowerup type and skips inactive entries, so an inactive key allows
        /// a new one to be added.
        /// </summary>
        bool ChallengePowerupExists()
        {
            if (powerups == null)
                return false;
            for (int i = 0; i < powerups.Count; i++)
            {
                if (powerups[i].IsActive && powerups[i].GetType() == typeof(KeyPowerup))
                    return true;
            }
            return false;
        }

        /// <summary>
        /// Same test as ChallengePowerupExists, for InfinitePowerup.
        /// </summary>
        bool InfinitePowerupExists()
        {
            if (powerups == null)
                return false;
            for (int i = 0; i < powerups.Count; i++)
            {
                if (powerups[i].IsActive && powerups[i].GetType() == typeof(InfinitePowerup))
                    return true;
            }
            return false;
        }

        /// <summary>
        /// The order matters: HandleMap needs the already advanced currentLevel to choose between
        /// map and ending, InitializeStage then builds the next level, and GotoIntroState shows its
        /// sign.
        /// </summary>
        void LevelVictory()
        {
            HandleMap();
            InitializeStage();
            GotoIntroState();
        }
   
        /// <summary>
        /// Entry point into play from Initialize for competitive modes and from ControlTipsDone for
        /// the others; music starts here without the penalty delay.
        /// </summary>
        void InitializeIntroState()
        {
            PlayLevelMusic();
            GotoIntroState();
        }

        /// <summary>
        /// UpdateIntro waits for this sign to reach topWait before filling the level with bubbles.
        /// </summary>
        void GotoIntroState()
        {
            this.levelState = LevelState.intro;
            this.signManager.SetInfo(GetCurrentLevel());
            this.signManager.StartSign();
        }

        bool isCompetetive()
        {
            if (levelType == LevelType.challenge || levelType == LevelType.infinite)
                return true;
            return false;
        }

        /// <summary>
        /// Cases: on top, never pause; covered in challenge or infinite, keep running only during
        /// normal play, so the clock keeps ticking under an overlay; covered in adventure or
        /// practice, always pause.
        /// </summary>
        bool ShouldPause()
        {
            bool isActive = ScreenManager.IsTopScreen(this);
            if (isActive)
                return false;
            
            if(!isActive && isCompetetive() && levelState != LevelState.normal)
                return true;

            if(!isActive && !isCompetetive())
                return true;

            return false;
        }
        
        /// <summary>
        /// Only a non-competitive level that is on top opens the pause screen; competitive play
        /// keeps going.
        /// </summary>
        public override void LostFocus()
        {
            if (!ScreenManager.IsTopScreen(this))
                return;
            if (isCompetetive())
                return;

            OpenPauseScreen();

            base.LostFocus();
        }

        /// <summary>
        /// Challenge turns the elapsed time into a score, records it under the profile name with
        /// the session's highest player count, and passes the returned rank to the menu. Infinite
        /// passes a score of -1. Both set postMortem, which stops most of Update and all of
        /// UpdateInput.
        /// </summary>
        void OpenCompetitiveMenu()
        {
            if (this.levelType == LevelType.challenge)
            {
                int levelScore = Helpers.ConvertTimeToScore(levelTimer);
                int playerRank = Helpers.AddChallengeScore(Constants.profileData.name, levelScore, totalPlayers);
                levelState = LevelState.postMortem;
                this.ScreenManager.AddScreen(new ChallengeMenu(playerRank, true, Resource.MenuChallenge));
            }
            else
            {
                int levelScore = -1;
                levelState = LevelState.postMortem;
                this.ScreenManager.AddScreen(new InfiniteMenu(levelScore, false,Resource.MenuInfinite));
            }
        }
        
        bool InfiniteTimeExpired()
        {
            if (levelTimer <= 0)
                return true;
            return false;
        }
        
        /// <summary>
        /// Ends an infinite run; UpdateInfinitePostmortem then waits before showing the report.
        /// </summary>
        void InfiniteGameOver()
        {
            this.KillPlayers();
            levelState = LevelState.infinitePostmortem;
        }

        /// <summary>
        /// Once sequenceTimer reaches 1 the report is added and the state becomes postMortem, so
        /// the report is added a single time.
        /// </summary>
        void UpdateInfinitePostmortem(float elapsedTime)
        {
            sequenceTimer = Helpers.GetDelta(elapsedTime, INFINITEBONUSTIME, sequenceTimer);
            if (sequenceTimer < 1)
                return;
            this.ScreenManager.AddScreen(new InfiniteReport(currentLevel, curBubblesGained, totalPlayers));
            levelState = LevelState.postMortem;
        }

        /// <summary>
        /// The low-time buzzer sounds only in infinite normal play while this screen is on top.
        /// </summary>
        bool ShouldUpdateBuzzer()
        {
            if (levelState != LevelState.normal)
                return false;
            if (levelType != LevelType.infinite)
                return false;
            if (ScreenManager.IsTopScreen(this) == false)
                return false;

            return true;
        }



        /// <summary>
        /// Public hook that starts a full-screen white flash, which Update then fades.
        /// </summary>
        public void FlashWhite()
        {
            this.flashTransition = 1;
        }

        //update
        public override void Update(float elapsedTime)
        {
            // The flash fades only while this screen is on top, so it does not fade behind an
            // overlay.
            if (flashTransition > 0 && ScreenManager.IsTopScreen(this))
            {
                flashTransition = Helpers.Clamp(flashTransition - Helpers.GetDelta(elapsedTime, 0.2f), 0, 1);
            }
            if (levelType == LevelType.adventure)
            {
                // Shown once per Level, when adventure starts at level 0: the intro music and a
                // three-panel comic screen are pushed, which covers this screen and makes
                // ShouldPause stop adventure play until it closes.
                if (currentLevel <= 0 && !hasplayedAdventureIntro)
                {
                    hasplayedAdventureIntro = true;
					Assets.audioManager.PlayMusic(Music.Tsunami);

                    ComicInfo[] comicCollection = new ComicInfo[3];
                    comicCollection[0] = new ComicInfo(Sprites.comic.comic01,
                        new Vector2(178, 158), 0.05f, 2.3f, new ComicText[] { new ComicText(Resource.Comic01_A, new Vector2(62, 35)) });
                    comicCollection[1] = new ComicInfo(Sprites.comic.comic01,
                        new Vector2(562, 158), -0.05f, 1.8f,
                        new ComicText[] { new ComicText(String.Format(Resource.Comic01_B,  Constants.profileData.name), new Vector2(340, 35)),  new ComicText(Resource.Comic01_B2, new Vector2(600, 70))});
                    comicCollection[2] = new ComicInfo(Sprites.comic.comic01,
                        new Vector2(900, 158), 0.05f, 2.3f, new ComicText[] { new ComicText(Resource.Comic01_C,  new Vector2(825, 200)) });
                    this.ScreenManager.AddScreen(new ComicScreen(comicCollection, new Vector2(820, 33)));
                }
            }


            totalPlayers = Math.Max(totalPlayers, Constants.players.Count);

            // Timer animation runs before the pause check, so it keeps moving while the level is
            // covered.
            if (isCompetetive())
            {
                timerDisplay.Update(elapsedTime, levelTimer);
            }
            if (ShouldUpdateBuzzer())
                timerDisplay.UpdateBuzzer(elapsedTime);
            if (this.ShouldPause())
                return;

            this.particleManager.Update(elapsedTime);
            this.messageManager.Update(elapsedTime);

            // The sign waits until the screen has fully transitioned in.
            if (this.Transition >= 1.0f)
            {
                this.signManager.Update(elapsedTime);
            }


            
            if (levelState == LevelState.postMortem)
                return;

            // The control bubble shrinks once the tips are done.
            if (controlTipsDone)
                controlBubbleTransition = Helpers.Clamp(controlBubbleTransition - Helpers.GetDelta(elapsedTime, 0.2f), 0f, 1f);
            if(this.levelState == LevelState.controlTips)
                this.UpdateControlTips(elapsedTime);
            else if (this.levelState == LevelState.intro)
                this.UpdateIntro(elapsedTime);
            else if(this.levelState == LevelState.populateBubbles)
                this.UpdatePopulateBubbles(elapsedTime);
            else if (this.levelState == LevelState.postMortemFanfare)
            {
                // UpdateFanfare returns false when the challenge fanfare ends; the results menu
                // then opens and this frame stops here.
                if (!this.timerDisplay.UpdateFanfare(elapsedTime))
                {
                    this.OpenCompetitiveMenu();
                    return;
                }

            }

            if (levelState == LevelState.infinitePostmortem)
                this.UpdateInfinitePostmortem(elapsedTime);

            // The clocks run only in normal play, not during intro, population or victory.
            if(this.levelState == LevelState.normal)
            {
                if (levelType == LevelType.challenge)
                {
                    levelTimer += elapsedTime;
                }
                if (levelType == LevelType.infinite)
                {
                    // The clock stops at 0, and the state change in InfiniteGameOver keeps the
                    // expiry from firing twice.
                    levelTimer = Math.Max(0, levelTimer - elapsedTime);
                    if (this.InfiniteTimeExpired())
                    {
                        Assets.messageManager.AddTimeExpiredMessage();
                        this.InfiniteGameOver();
                    }
                }
                    
            }

            // Collisions are gathered over all players first and acted on once below. For messages
            // and scoring, the last player in list order with a good hit supplies the impact
            // point, text, bubble and index.
            Vector2 centerOfImpact = Constants.players[0].Position;
            bool isGoodieCalled = false;
            bool anyCollision = false;
            string messageString = "";
            Bubble collideBubble = null;
            int lastPlayer = 0;
            // Example at 60 fps (0.0167 s a frame): the timer starts at 0, so frame 1 checks and
            // resets to 0.02; frame 2 leaves 0.0033 and skips; frame 3 reaches -0.0133 and checks
            // again, so checks run every second frame.
            this.collisionTimer -= elapsedTime;
            for (int i = 0; i < Constants.players.Count; i++)
            {
                if (this.levelState == LevelState.normal && collisionTimer <= 0)
                {
                    Vector2 COI;
                    bool isGood;
                    string message;
                    Bubble bubble;
                    bool result = Constants.players[i].UpdateBubbleCollision(elapsedTime, this.bubbleManager, out isGood, out COI, out message, out bubble);
                    if (result == true)
                    {
                        anyCollision = true;
                        if (isGood == true)
                        {
                            isGoodieCalled = true;
                            centerOfImpact = COI;
                            messageString = message;
                            collideBubble = bubble;
                            lastPlayer = i;
                        }
                    }
                }
                // Every player moves each frame, even when the collision check is skipped.
                Constants.players[i].Update(elapsedTime, bubbleManager.Bubbles);

            }
            if (collisionTimer <= 0)
                collisionTimer = PLAYERCOLLISIONTIMER;

            // Update powerup bubbles
            bubbleManager.Update(elapsedTime, GetCurrentLevel());
            if (this.powerups != null)
            {
                for (int i = 0; i < powerups.Count; i++)
                {
                    powerups[i].Update(elapsedTime);
                }
            }



            if (anyCollision == true)
            {
                if (isGoodieCalled)
                {
                    // In infinite mode a good hit adds 2 seconds and makes the timer glow, but
                    // only if time is still left.
                    curBubblesGained++;
                    if (levelType == LevelType.infinite)
                        if (levelTimer > 0)
                        {
                            levelTimer += INFINITEBONUSTIME;
                            timerDisplay.ActivateGlow();
                        }
                    // Country bubbles are added to the map at the impact point.
                    if (collideBubble != null && collideBubble.GetType() == typeof(CountryBubble))
                        geoscape.AddCountry(((CountryBubble)collideBubble).countryData, centerOfImpact);
                    this.BubblesRemainingMessage();

                }
                else
                {
                    // A bad hit always plays the crowd sound and triggers the music penalty.
                    Helpers.PlayAww();
                    this.HitBadBubble();
                    if (levelType == LevelType.challenge)
                    {
                        // Penalty text uses '+' for a positive penalty and '-' otherwise, with the
                        // value shown as a positive time; a 3-second penalty shows "+" followed by
                        // the display of 3 seconds.
                        float timerPenalty = 0;
                        if (levelType == LevelType.challenge)
                            timerPenalty = Constants.CHALLENGE_PENALTY;
                        else
                            timerPenalty = Constants.INFINITE_PENALTY;

                        levelTimer += timerPenalty;

                        char sign = '-';
                        if (timerPenalty > 0)
                            sign = '+';
                        if (timerPenalty < 0)
                            timerPenalty *= -1;
                        string penaltyText = Helpers.GetTimeDisplay(timerPenalty, false);
                        Assets.messageManager.AddPenaltyMessage(centerOfImpact, sign + penaltyText);
                        Helpers.PlaySound(Assets.sound.timer);
                        timerDisplay.Shake(levelTimer);
                    }
                    // In infinite mode any bad hit ends the run at once.
                    if (levelType == LevelType.infinite)
                    {
                        this.InfiniteFailCondition(centerOfImpact);
                    }
                }
                // Victory is checked after both good and bad hits.
                if (this.CheckVictory())
                {
                    // Bosses are removed as the level is won, so they stop updating, colliding and
                    // drawing.
                    if (levelBoss != null)
                    {
                        for (int i = 0; i < levelBoss.Length; i++)
                        {
                            levelBoss[i].PlayDeathEffect();
                        }
                        levelBoss = null;
                    }
                    this.messageManager.ClearRemainingMessages();
                    Helpers.PlayCymbal();
                    Helpers.PlaySound(Assets.sound.cheering);
                    // OnLevelDone runs after this and may replace victory with postMortemFanfare
                    // when the last challenge level is won, which skips the victory sequence.
                    this.levelState = LevelState.victory;
                    this.bubbleManager.StopAllBubbles();
                    this.OnLevelDone();
                  
                    Assets.particleManager.AddGoodieFinal(centerOfImpact);
                    signManager.KillSign();
                    Assets.messageManager.AddFinalGoodieMessage(centerOfImpact, messageString);

                    // Any exception from the sparkle effect is caught so the victory steps go on.
                    try
                    {
                        Constants.players[lastPlayer].ActivateSparkles();
                    }
                    catch
                    {
                    }
                }
                else
                {
                    Assets.messageManager.AddGoodieMessage(centerOfImpact, messageString);
                }
                
            }
            // Runs every frame that is not paused or post-mortem; it does nothing outside the
            // victory states.
            this.UpdateVictorySequence(elapsedTime);
            base.Update(elapsedTime);
        }

        /// <summary>
        /// Any fail condition in infinite mode ends the run the same way.
        /// </summary>
        void InfiniteFailCondition(Vector2 hitPosition)
        {
            this.InfiniteGameOver();
        }

        void BubblesRemainingMessage()
        {

            // A message is shown only when 1, 2 or 3 good bubbles remain.
            int bubblesRemaining = this.bubbleManager.GetRemainingGoodies();
            if (bubblesRemaining <= 0)
                return;
            if(bubblesRemaining <4)
                Assets.messageManager.AddBubblesRemainingMessage(bubblesRemaining);
        }
        void UpdateControlTips(float elapsedTime)
        {
            return;
        }
        /// <summary>
        /// Music is stopped before the screen leaves, whichever way it leaves.
        /// </summary>
        public override void KillScreen()
        {
            this.HitBadBubble();
            base.KillScreen();
        }
        public override void ExitScreen()
        {
            this.HitBadBubble();
            base.ExitScreen();
        }
        /// <summary>
        /// Advances the level index for every mode. In adventure, progress becomes the higher of
        /// the new index and the saved value, clamped to the last adventure index: with progress 5,
        /// winning level 5 stores 6. Nothing is flagged for saving once saved progress is already
        /// at the last index.
        /// </summary>
        void OnLevelDone()
        {
            this.currentLevel += 1;
            if (this.levelType == LevelType.adventure)
            {
                if (Constants.profileData.adventureProgress >= Helpers.GetAdventureArray().Length - 1)
                    return;
                Constants.profileData.adventureProgress = Math.Max(this.currentLevel, Constants.profileData.adventureProgress);

                Constants.profileData.adventureProgress = (int)Helpers.Clamp(Constants.profileData.adventureProgress, 0, Helpers.GetAdventureArray().Length - 1);
                savegameFlag = true;
            }
            else
            {
                // Winning the last challenge level starts the fanfare instead of another stage.
                if (levelType == LevelType.challenge)
                {
                    if (currentLevel > levelList.Count - 1)
                        this.ActivateFanfare();
                }
            }
        }
        void ActivateFanfare()
        {
            this.levelState = LevelState.postMortemFanfare;
            this.timerDisplay.ActivateFanfare();
        }
        bool CheckVictory()
        {
            // Only normal levels can be won by collecting bubbles. Any other game type never ends
            // through this check.
            if(GetCurrentLevel().gametype == LevelInfo.GameType.normal)
                return this.bubbleManager.CheckVictory();
            return false;
        }

        /// <summary>
        /// Runs once per stage: the state change to populateBubbles stops it from running again.
        /// </summary>
        void UpdateIntro(float elapsedTime)
        {
            if (this.signManager.signstate != SignManager.SignState.topWait)
                return;
            this.bubbleManager.Initialize(GetCurrentLevel(), Constants.players);
            this.sequenceTimer = 0;
            this.levelState = LevelState.populateBubbles;
            this.PopulateKeys();
            this.SpawnBosses();
        }

        /// <summary>
        /// Uses the level's own Boss objects, so the bosses placed here are the same ones stored on
        /// the LevelInfo.
        /// </summary>
        void SpawnBosses()
        {
            if (GetCurrentLevel().bossList == null)
                return;
            this.levelBoss = GetCurrentLevel().bossList;
            for (int i = 0; i < levelBoss.Length; i++)
            {
                levelBoss[i].FindValidPosition();
                levelBoss[i].PlaySpawnEffect();
            }

        }

        void KillSounds()
        {
            for (int i = 0; i < Constants.players.Count; i++)
                Constants.players[i].KillAllSounds();
        }

        void KillPlayers()
        {
            for (int i = 0; i < Constants.players.Count; i++)
                Constants.players[i].GameOver();
        }

        /// <summary>
        /// sequenceTimer drives DrawBubblePopulate; at 1, play starts and each player's grace
        /// period is reset.
        /// </summary>
        void UpdatePopulateBubbles(float elapsedTime)
        {
            sequenceTimer += Helpers.GetDelta(elapsedTime, 0.4f);
            sequenceTimer = Helpers.Clamp(sequenceTimer, 0, 1.0f);
            if(this.sequenceTimer >= 1)
            {
                this.sequenceTimer = 0;
                this.levelState = LevelState.normal;
                for (int i = 0; i < Constants.players.Count; i++)
                    Constants.players[i].ResetGracePeriod();
            }

        }
        /// <summary>
        /// Victory runs in steps: wait 0.7 seconds, reveal a step every 0.1 seconds, pop a step
        /// every 0.3 seconds, then wait 1 second before the next level. victoryTimer is reset between
        /// steps and before LevelVictory, so the next win starts its wait from 0.
        /// </summary>
        void UpdateVictorySequence(float elapsedTime)
        {
            // The chain below handles only the four victory states; every other state falls
            // through it unchanged.
            if (levelState == LevelState.normal)
                return;

            if (levelState == LevelState.victory)
            {
                victoryTimer += elapsedTime;
                if (victoryTimer > VICTORYTIME)
                {
                    this.levelState = LevelState.victoryReveal;
                    victoryTimer = 0;
                }
            }
            else if (levelState == LevelState.victoryReveal)
            {
                victoryTimer += elapsedTime;
                if (victoryTimer > 0.1f)
                {
                    this.bubbleManager.VictoryRevealSequence();
                    victoryTimer = 0;
                    if (bubbleManager.VictoryRevealCheck())
                    {
                        this.levelState = LevelState.victoryPop;
                        // The map starts fading when the reveal is complete, before the popping
                        // steps.
                        this.geoscape.Fadeout();
                    }
                }
            }
            else if (levelState == LevelState.victoryPop)
            {
                victoryTimer += elapsedTime;
                if (victoryTimer > 0.3f)
                {
                    this.bubbleManager.VictoryPopSequence();
                    victoryTimer = 0;
                    if (bubbleManager.VictoryPopCheck())
                    {
                        this.levelState = LevelState.victoryDone;
                    }
                }
            }
            else if (levelState == LevelState.victoryDone)
            {
                victoryTimer += elapsedTime;
                if (victoryTimer >= 1)
                {
                    victoryTimer = 0;
                    // The timer is cleared before LevelVictory so the next level's victory wait
                    // starts from 0.
                    this.LevelVictory();
                }
            }

        }

        /// <summary>
        /// A new cloud comes after a random 0.001 to 0.2 seconds, spawned 256 px off screen: either
        /// above the top edge at a random x, or beyond the right edge at a random y.
        /// </summary>
        void UpdateClouds(float elapsedTime)
        {
            this.cloudTimer -= elapsedTime;
            if (this.cloudTimer > 0)
                return;
            this.cloudTimer = Helpers.RandFloat(0.001f, 0.2f);
            Vector2 cloudPosition = new Vector2();
            if (Helpers.RandInt(2) <= 0)
            {
                cloudPosition.X = Helpers.RandInt(256, ScreenManager.Game1.GraphicsDevice.Viewport.Width + 256);
                cloudPosition.Y = -256;
            }
            else
            {
                cloudPosition.X = ScreenManager.Game1.GraphicsDevice.Viewport.Width + 256;
                cloudPosition.Y = Helpers.RandInt(-256, ScreenManager.Game1.GraphicsDevice.Viewport.Height - 256);
            }
            particleManager.AddCloud(cloudPosition);

        }

        //input
        public override void UpdateInput(float elapsedTime, InputManager inputManager)
        {
            // After the results screen opens, the scenery, bosses, music and pads stop updating
            // here.
            if (this.levelState == LevelState.postMortem)
                return;
            geoscape.Update(elapsedTime);
            scoreDisplay.Update(elapsedTime);
            birdManager.Update(elapsedTime);
            UpdateClouds(elapsedTime);
            if (levelBoss != null)
            {
                for (int i = 0; i < levelBoss.Length; i++)
                {
                    levelBoss[i].Update(elapsedTime);
                    // A single timer shared by all bosses, lowered once a frame. On each 0.1-second
                    // tick every boss checks collisions, and the last one restarts the timer.
                    if (i == 0)
                        bossCollisionTimer -= elapsedTime;
                    if (bossCollisionTimer <= 0)
                    {
                        if (i == levelBoss.Length - 1)
                            bossCollisionTimer = 0.1f;
                        for (int p = 0; p < Constants.players.Count; p++)
                        {
                            // A boss hit explodes the player, applies the music penalty, kills the
                            // player and takes points, puts a bubble back at that spot, and in
                            // infinite mode ends the run.
                            if (levelBoss[i].CheckPlayerCollision(Constants.players[p]))
                            {
                                levelBoss[i].HitPlayer();

                                Vector2 explodeLocation = Constants.players[p].Position;
                                Assets.particleManager.AddExplosion(explodeLocation);
                                Helpers.PlaySound(Assets.sound.explode);
                                Helpers.PlayAww();
                                this.HitBadBubble();
                                Constants.players[p].KillPlayer(false);
                                Constants.players[p].DeductPoints();

                                this.bubbleManager.RegurgitateBubble(explodeLocation);
                                if (levelType == LevelType.infinite)
                                {
                                    this.InfiniteFailCondition(explodeLocation);
                                }
                            }
                        }
                    }
                }
            }
			// After control tips, the music delay counts down each frame and music restarts once 6
			// seconds pass with no further bad hit.
			if(levelState != LevelState.controlTips)
			{
				this.musicDelay -= elapsedTime;
				if(this.musicDelay <= 0 && isPlayingMusic == false)
				{
					isPlayingMusic = true;
					this.PlayLevelMusic();
				}
			}

            // While the platform Guide overlay is open, the level opens its pause screen.
            if (Guide.IsVisible)
            {
                this.OpenPauseScreen();
            }

            // The popup shows the pad number from 1: controllingIndex 0 reads as controller 1.
            if (!inputManager.IsConnected(Constants.controllingIndex))
            {
                int controllerIndex = Constants.controllingIndex + 1;
                Popup popup = new Popup("", "Controller " + controllerIndex + " has been disconnected.\n\n" +
                    "Please reconnect controller " + controllerIndex + ".");
                this.ScreenManager.AddScreen(popup);
            }
            
            // All four controller slots are polled, so any pad can pause the game or add players,
            // even one that has not joined; the first press in a frame opens one screen.
            for (int i = 0; i < Constants.MAXPLAYERS; i++)
            {
                if (inputManager.PressStart(i))
                {
                    this.OpenPauseScreen();
                    break;
                }
                // Adding players uses the same state test as the on-screen join prompt, so the
                // prompt and the action match.
                if (this.ShouldDrawJoin() && inputManager.PressX(i))
                {
                    this.ScreenManager.AddScreen(new AddPlayerScreen());
                    break;
                }
            }
            for (int i = 0; i < Constants.players.Count; i++)
            {
                Constants.players[i].UpdateInput(elapsedTime, inputManager);
            }

            UpdateControlTipsInput(elapsedTime, inputManager);

            base.UpdateInput(elapsedTime, inputManager);
        }


        /// <summary>
        /// While the tips show, sparks are added every 0.1 s, and a player whose 50x50 box around
        /// its centre overlaps the 50x50 box around the bubble ends the tips; with the bubble at
        /// (640, 260) its box spans x 615 to 665.
        /// </summary>
        private void UpdateControlTipsInput(float elapsedTime, InputManager inputManager)
        {
            if (this.levelState != LevelState.controlTips)
                return;
            if (controlTipsDone)
                return;

            controlSparkTimer -= elapsedTime;
            if(controlSparkTimer <= 0)
            {
                controlSparkTimer = 0.1f;
                Assets.particleManager.AddMapHoverSparks(controlBubblePosition);
            }
            int bubbleWidth = 50;
            Rectangle ctrlBubbleRect = new Rectangle((int)controlBubblePosition.X - bubbleWidth / 2,
                    (int)controlBubblePosition.Y - bubbleWidth / 2, bubbleWidth, bubbleWidth);

            int playerWidth = 50;

            for (int i = 0; i < Constants.players.Count; i++)
            {
                Rectangle playerRect = new Rectangle((int)Constants.players[i].Position.X - playerWidth / 2,
                    (int)Constants.players[i].Position.Y - playerWidth / 2, playerWidth, playerWidth);

                if (ctrlBubbleRect.Intersects(playerRect))
                {
                    this.controlTipsDone = true;
                    ControlTipsDone();
                    return;
                }
            }
        }

        /// <summary>
        /// Ending the tips plays a chime, bursts particles, and starts music and the first intro.
        /// </summary>
        private void ControlTipsDone()
        {
            Helpers.PlaySound(Assets.sound.chime);
            Assets.particleManager.AddGoodieFinal(controlBubblePosition);
            this.controlTipsDone = true;
            InitializeIntroState();
        }

        /// <summary>
        /// The bubble bobs and turns using Pulse offsets, and PopLerp turns controlBubbleTransition
        /// into its drawn scale.
        /// </summary>
        private void DrawControlTips(float elapsedTime)
        {
            if (this.levelState != LevelState.controlTips)
                return;
            for (int i = 0; i < Constants.players.Count; i++)
            {
                Constants.players[i].DrawControlTip(elapsedTime, controlBubbleTransition, controlBubbleTransition);
            }

            Vector2 bubblePosition = this.controlBubblePosition;
            bubblePosition.Y += Helpers.Pulse(8, 4);
            bubblePosition.X += Helpers.Pulse(4, 2);
            float transition = Helpers.PopLerp(0, 1.5f, 1, controlBubbleTransition);
            float outlineAngle = Helpers.Pulse(0.8f, 3);
            Helpers.Draw(Sprites.bubble.Ring64, bubblePosition, new Color(192, 192, 192), outlineAngle, transition);
            float bubbleAngle = Helpers.Pulse(0.2f, 3);
            Helpers.Draw(Sprites.bubble.Bubble64, bubblePosition, Constants.BUBBLECOLOR, bubbleAngle, transition);
            Helpers.Draw(Sprites.monster.HeartFull, bubblePosition, new Color(240, 80, 80), bubbleAngle, transition);
        }

        //draw
        public override void Draw(float elapsedTime)
        {
            // Layers are drawn back to front, so the sky comes first and the transition and flash
            // overlays come last to cover everything.
            Helpers.DrawFill(Constants.SKYCOLOR);
            this.geoscape.Draw();

            this.birdManager.Draw(elapsedTime);
            this.particleManager.Draw(elapsedTime);
            this.DrawScores(elapsedTime);
            // During population, bubbles are drawn by the animated variant using the shared
            // sequenceTimer.
            if (this.levelState != LevelState.populateBubbles)
            {
                this.bubbleManager.Draw(elapsedTime);
            }
            else
			{
                this.bubbleManager.DrawBubblePopulate(elapsedTime, this.sequenceTimer);
            }
            if (this.powerups != null)
            {
                for (int i = 0; i < powerups.Count; i++)
                {
                    powerups[i].Draw();
                }
            }
            for (int i = 0; i < Constants.players.Count; i++)
            {
                Constants.players[i].Draw(elapsedTime);
            }
            if (levelBoss != null)
            {
                for (int i = 0; i < levelBoss.Length; i++)
                {
                    levelBoss[i].Draw(elapsedTime);
                }
            }

            if (this.ScreenManager.IsTopScreen(this))
            {
                // Control tips are drawn only when this screen is on top.
                DrawControlTips(elapsedTime);
            }

            this.messageManager.Draw(elapsedTime);
            this.DrawLevelHint();
            signManager.Draw(elapsedTime);
            this.DrawJoin();
            this.DrawTimer();

            if (levelType == LevelType.infinite && ScreenManager.IsTopScreen(this))
            {
                timerDisplay.DrawWarningDonut();
            }

            if (this.Transition < 1.0f)
            {
                // Fades in from white: at Transition 0 the screen is fully white, and at 1 the
                // fill is transparent.
                Helpers.DrawFill(Helpers.Lerp(Color.White, new Color(255, 255, 255, 0), this.Transition));
            }
            if(flashTransition > 0)
            {
                Helpers.DrawFill(Helpers.fadeColor(Color.White, flashTransition));
            }

        }

        /// <summary>
        /// Also gates the X press that adds players in UpdateInput, not just the prompt.
        /// </summary>
        bool ShouldDrawJoin()
        {
            if (this.levelState == LevelState.postMortem || 
                levelState == LevelState.postMortemFanfare ||
                levelState == LevelState.controlTips || 
                levelState == LevelState.infinitePostmortem)
                return false;

            return true;
        }
        void DrawJoin()
        {
            if (this.ShouldDrawJoin() == false)
                return;

            // The prompt fades with the screen transition and sits 320 px right of centre, 70 px
            // from the top.
            Color multiplyColor = Helpers.fadeColor(Color.White, this.Transition);
            Color textColor = Helpers.fadeColor(Constants.UI_DESCRIPTIONTEXT, this.Transition);
            Vector2 centerPosition = Helpers.GetScreenCenter();
            Vector2 buttonPosition = new Vector2(centerPosition.X + 320, 70);
            Helpers.Draw(Sprites.keyboard.buttonX, buttonPosition, multiplyColor, 0f, 1f);
            Helpers.DrawString(Assets.serif, "Add/Remove Players",
                buttonPosition + new Vector2(30, 0), textColor, 0, TextAlign.leftCenter, 1f);
        }


        /// <summary>
        /// Shown only in normal play, starting where the full text would be centred, at TOPMARGIN +
        /// 27 with a small bob.
        /// </summary>
        void DrawLevelHint()
        {
            if (levelState != LevelState.normal)
                return;
            if (hintLines == null)
                return;
            if (hintLines.Length <= 0)
                return;

            Vector2 hintPosition = Vector2.Zero;
            hintPosition.X = (this.ScreenManager.Game1.GraphicsDevice.Viewport.Width / 2) - (this.hintTotalWidth / 2);
            hintPosition.Y = Constants.TOPMARGIN + 27;
            hintPosition.Y += Helpers.Pulse(4f, 2f);
            Color sentenceColor = new Color(0, 0, 0, 128);
            for (int i = 0; i < hintLines.Length; i++)
            {
                // The first piece is white and every later piece uses the level's hint colour,
                // over a half-transparent black outline.
                Color cur = (i > 0 ? levelHintColor : Color.White);
                Helpers.DrawStringOutline(Assets.serif, hintLines[i], hintPosition, cur, sentenceColor, 0, TextAlign.leftCenter, 1.3f);
                // Every piece moves on by the first piece's width plus 3 px, whatever its own
                // width.
                hintPosition.X += hintChunkWidth;
                hintPosition.X += 3;
            }
        }

        void DrawTimer()
        {
            if (!isCompetetive())
                return;
            timerDisplay.Draw();

        }


        /// <summary>
        /// Scores are hidden during control tips and in a competitive game with a single player.
        /// </summary>
        void DrawScores(float elapsedTime)
        {
            if (this.levelState == LevelState.controlTips)
                return;
            if (isCompetetive() && Constants.players.Count <= 1)
                return;
            scoreDisplay.Draw();

        }


    }
}
