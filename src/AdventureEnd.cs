/*
 * Plays an epilogue as a slide show of portrait cards with captions, then leaves for the main menu
 * and the credits. AdventureEnd holds the ordered EndStory cards and an index to the current one.
 * Selecting its single Next entry sends the current card out and the next one in, so for a moment
 * two cards move at once. Every card is updated and drawn each frame whatever its state.
 * EndStory.Update moves each card's transition toward 1 or 0, and DrawStory turns that value into
 * both a slide offset and a fade. Pressing B on any controller skips straight to the exit.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

namespace TalnoNo
{
    class AdventureEnd : MenuScreen
    {
        /// <summary>
        /// Cards in play order. Initialize activates the first one, and moving the index past the
        /// last one ends the epilogue.
        /// </summary>
        EndStory[] stories;
        /// <summary>
        /// Index of the card now on screen. It starts at 0 and only rises, in OnSelectDone.
        /// </summary>
        int curStoryIndex;

        public AdventureEnd()
        {
            UseScrollingBackground = true;

            // This is the only menu entry, so Initialize and Draw reach it as MenuEntries[0].
            MenuEntry done = new MenuEntry(Resource.GameNext);
            done.Selected += OnSelectDone;
            done.alignment = TextAlign.CenterBottom;
            MenuEntries.Add(done);
        }

        public override void Initialize()
        {
            Assets.audioManager.PlayMusic(Music.Tsunami);

            Vector2 center = Helpers.GetScreenCenter();

            // Placed 320 right of and 270 below the screen center, toward the bottom-right corner.
            MenuEntries[0].position = new Vector2(center.X + 320, center.Y + 270);
           
            // The first and last cards are title cards ("Epilogue" and "The End"), and each card
            // between them belongs to one character. The caption line breaks are drawn exactly as
            // written, so line lengths are set here by hand.
            stories = new EndStory[] { 
                new EndStory(Sprites.portraits.familySepia, "Epilogue"),
                new EndStory(Sprites.portraits.cat, "After a protracted legal battle, Fun Factory\nis reunited with her son."),
                new EndStory(Sprites.portraits.puppy, "Lindsay went to night school\nand finally got her degree."),
                new EndStory(Sprites.portraits.hippo, "Pig-eye Jackson found a donor\nand regained his eyesight."),
                new EndStory(Sprites.portraits.mouse, "Wanda lost her hearing. She became\na world-famous musician."),
                new EndStory(Sprites.portraits.croc, "Faced with a narrow window of opportunity to enter the\ntime portal, Dorsi realized she wasn't ready to leave."),
                new EndStory(Sprites.portraits.oldmouse, "Rufus became a businessman\nand lost sight of the art."),
                new EndStory(Sprites.portraits.fish, "Horners never expressed regret for anything\nhe had done. He broke his mother's heart."),
                new EndStory(Sprites.portraits.boy, "One day, Ronaldo thought about how infinitely\nlarge the universe is. It changed his life forever."),
                new EndStory(Sprites.portraits.jaguar, "Chaz knew his luck would run out one day. He didn't\nthink it would happen during his birthday party."),
                new EndStory(Sprites.portraits.birdboy, "Ferdinand put his life back together\nwith help from family and friends."),
                new EndStory(Sprites.portraits.penguin, "No one expected the daredevil of the family to\nsettle down and have nine children."),
                new EndStory(Sprites.portraits.rhino, "Triphammer Jackson wanted to sing, but\nwas afraid no one would listen."),
                new EndStory(Sprites.portraits.toucan, "Thurston talked to his dad for the first time in\nfive years. He made it just in time."),
                new EndStory(Sprites.portraits.yak, "After the accident, Fortinbras\ndiscovered the joy of cooking."),
                new EndStory(Sprites.portraits.octopus, "Jazz Hans wrote a book. No one read it.\n\nHe kept writing. Seven years later, he wrote\nhis seventh book. Everyone loved it."),
                new EndStory(Sprites.portraits.catSepia, "The End")
            };

            // Only the first card starts fading in. The rest stay hidden with transition 0 until
            // OnSelectDone reaches them.
            stories[0].Activate();

            base.Initialize();
        }

        /// <summary>
        /// Sends the current card out before advancing, so the outgoing card slides left while the
        /// incoming one slides in from the right. With 17 cards, selecting Next on the last card
        /// (index 16) raises the index to 17. That equals stories.Length, so the screen exits
        /// instead of indexing past the array.
        /// </summary>
        private void OnSelectDone(object sender, EventArgs e)
        {
            stories[curStoryIndex].Kill();
            curStoryIndex++;
            if (curStoryIndex >= stories.Length)
                ExitEpilogue();
            else
                stories[curStoryIndex].Activate();
        }

        /// <summary>
        /// Closes this screen, returns to the main menu through Helpers.KickToMainMenu, then adds
        /// the credits on top. Both the last Next and the B button end up here.
        /// </summary>
        private void ExitEpilogue()
        {
            ExitScreen();
            Helpers.KickToMainMenu(this);
            ScreenManager.AddScreen(new CreditsScreen());
        }

        public override void Update(float elapsedTime)
        {
            // Every card is updated, not just the current one, because a killed card still needs
            // its transition lowered to finish sliding out.
            for(int i = 0; i < stories.Length; i++)
                stories[i].Update(elapsedTime);

            base.Update(elapsedTime);
        }

        #region Input

        public override void UpdateInput(float elapsedTime, InputManager inputManager)
        {
            for (int index = 0; index < Constants.MAXPLAYERS; index++)
            {
                if (inputManager.PressB(index))
                {
                    // Returns at once, so B on several controllers in one frame exits only once.
                    ExitEpilogue();
                    return;
                }
            }
            // Mouse hover and clicks on the Next entry are handled before the base menu input.
            base.UpdateMouseSelection(elapsedTime);

            base.UpdateInput(elapsedTime, inputManager);
        }


        #endregion


        #region Draw

        /// <summary>
        /// Positions and fades one card from its state and transition. While fading in, the
        /// smoothstepped transition rises from 0 to 1 and the X offset goes from 800 to 0, so the
        /// card slides in from the right. While fading out, the transition falls from 1 to 0 and
        /// the offset goes from 0 to -800, so the card leaves to the left. In any other state the
        /// card sits at the screen center.
        /// </summary>
        private void DrawStory(EndStory story)
        {
            Vector2 center = Helpers.GetScreenCenter();

            if (story.storyState == EndStory.StoryState.transitionOn)
            {
                float transition = Helpers.smoothstep(story.transition);
                center.X += Helpers.Lerp(800, 0, transition);
            }
            else if (story.storyState == EndStory.StoryState.transitionOff)
            {
                float transition = Helpers.smoothstep(story.transition);
                center.X += Helpers.Lerp(-800, 0, transition);
            }

            // The backdrop and the portrait share one rotation so they sway together. The picture
            // also bobs vertically, 120 above the center.
            float backgroundRotation = Helpers.Pulse(.02f, 2);
            Vector2 picPosition = center + new Vector2(0, -120);
            picPosition.Y += Helpers.Pulse(7, 1);

            // Two copies of the backdrop are drawn: a white one at scale 1.45 under a blue one at
            // 1.3, so the white shows as a border around the blue.
            if (story.drawBackground)
            {
                Helpers.Draw(Sprites.portraits.background, picPosition, Helpers.fadeColor(Color.White, story.transition), backgroundRotation, 1.45f);
                Helpers.Draw(Sprites.portraits.background, picPosition, Helpers.fadeColor(new Color(70, 120, 170), story.transition), backgroundRotation, 1.3f);
            }

            Helpers.Draw(story.sprite, picPosition + story.offset, Helpers.fadeColor(story.color, story.transition), backgroundRotation, 1.3f);

            Vector2 textPos = center + new Vector2(0, 20);
            // The yellow caption and its black outline both fade with the card's transition. The
            // caption starts 20 below the center.
            Helpers.DrawStringOutline(TalnoNo.Assets.serif, story.description, textPos, Helpers.fadeColor(new Color(255, 224, 0), story.transition), Helpers.fadeColor(Color.Black, story.transition), 0, TextAlign.CenterTop, 1.3f);
        }

        public override void Draw(float elapsedTime)
        {
            // Draw order is the background first, then the cards in array order, then the button
            // on top.
            DrawScrollingBackground(new Color(90, 10, 10));

            for (int i = 0; i < stories.Length; i++)
                DrawStory(stories[i]);

            MenuEntries[0].DrawButton(Transition);
        }

        #endregion
    }

    /// <summary>
    /// One epilogue card: a picture, a caption and its own fade state. Activate and Kill only set
    /// the state, and Update moves transition and clamps it to the range 0 to 1.
    /// </summary>
    class EndStory
    {
        /// <summary>
        /// Update never sets active or hidden. A card therefore stays in transitionOn once fully
        /// shown, and in transitionOff after fading to 0.
        /// </summary>
        public enum StoryState { hidden, transitionOn, active, transitionOff }

        public SpriteData sprite;
        public string description;
        /// <summary>
        /// Added to the picture position in DrawStory. The two-argument constructor leaves it at
        /// zero, keeps the background on and keeps the tint white.
        /// </summary>
        public Vector2 offset = new Vector2(0, 0);
        public float transition;
        public bool drawBackground = true;
        public StoryState storyState;
        public Color color = Color.White;

        public EndStory(SpriteData spr, string desc)
        {
            sprite = spr;
            description = desc;
        }

        public EndStory(SpriteData spr, string desc, Vector2 Offset, bool DrawBG, Color col)
        {
            sprite = spr;
            description = desc;
            offset = Offset;
            drawBackground = DrawBG;
            color = col;
        }

        public void Activate()
        {
            storyState = StoryState.transitionOn;
        }

        public void Kill()
        {
            storyState = StoryState.transitionOff;
        }

        public void Update(float elapsedTime)
        {
            if (storyState == StoryState.hidden)
                return;

            if (storyState == StoryState.transitionOn)
            {
                // Raised at a rate set by the .6 passed to GetDelta, then clamped, so a card left
                // in this state rests at 1.
                transition = Helpers.Clamp(transition + Helpers.GetDelta(elapsedTime, .6f), 0, 1);
            }
            else if (storyState == StoryState.transitionOff)
            {
                transition = Helpers.Clamp(transition - Helpers.GetDelta(elapsedTime, .6f), 0, 1);
            }
        }
    }
}
