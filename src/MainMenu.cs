/*
 * Main menu screen. It shows four mode comics across the centre, Options and Quit buttons at the
 * lower right, and a profile banner at the top, all placed relative to the screen centre. Each
 * entry's Selected handler opens a mode or popup after demo and profile-unlock checks. UpdateInput
 * replaces generic list navigation with a layout-aware scheme for every player index. Draw layers
 * the background, title, banner, comics, buttons, an optional demo prompt and the version text,
 * each faded by the screen Transition. Code throughout refers to entries by index, so the order in
 * which the constructor adds them is fixed.
 */
using System;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.GamerServices;

namespace TalnoNo
{
    class MainMenu : MenuScreen
    {
        private float pitch;

        public MainMenu()
        {
            UseScrollingBackground = true;

            // Indices 0 to 3 are Adventure, Challenge, Infinite and Practice, 4 is Options, 5 is
            // Quit and 6 is the profile banner. PositionMenuItems, UpdateInput, Draw and
            // DrawComics all depend on this order.
            MenuEntry entryAdventure = new MenuEntry(Resource.MenuAdventure);
            entryAdventure.Selected += new EventHandler<EventArgs>(OnSelectAdventure);
            entryAdventure.alignment = TextAlign.CenterCenter;
            entryAdventure.boundary = new Vector2(210, 360);
            MenuEntries.Add(entryAdventure);

            MenuEntry entryChallenge = new MenuEntry(Resource.MenuChallenge);
            entryChallenge.Selected += new EventHandler<EventArgs>(OnSelectChallenge);
            entryChallenge.alignment = TextAlign.CenterCenter;
            entryChallenge.boundary = new Vector2(210, 360);
            MenuEntries.Add(entryChallenge);

            MenuEntry entryInfinite = new MenuEntry(Resource.MenuInfinite);
            entryInfinite.Selected += new EventHandler<EventArgs>(OnSelectInfinite);
            entryInfinite.alignment = TextAlign.CenterCenter;
            entryInfinite.boundary = new Vector2(210, 360);
            MenuEntries.Add(entryInfinite);

            MenuEntry entryPractice = new MenuEntry(Resource.MenuPractice);
            entryPractice.Selected += new EventHandler<EventArgs>(OnSelectPractice);
            entryPractice.alignment = TextAlign.CenterCenter;
            entryPractice.boundary = new Vector2(210, 360);
            MenuEntries.Add(entryPractice);

            MenuEntry entryOptions = new MenuEntry(Resource.MenuOptions);
            entryOptions.Selected += new EventHandler<EventArgs>(OnSelectOptions);
            // Options and Quit keep MenuEntry's default alignment and boundary.
            MenuEntries.Add(entryOptions);

            MenuEntry entryQuit = new MenuEntry(Resource.MenuQuit);
            entryQuit.Selected += new EventHandler<EventArgs>(OnSelectQuit);
            MenuEntries.Add(entryQuit);

            // The banner has empty text because DrawChangeUser draws its own welcome lines.
            MenuEntry entryUserChange = new MenuEntry("");
            entryUserChange.Selected += new EventHandler<EventArgs>(OnSelectChangeUser);
            entryUserChange.boundary = new Vector2(390, 80);
            entryUserChange.alignment = TextAlign.CenterCenter;
            MenuEntries.Add(entryUserChange);

            // The argument is ignored by the override, which positions everything from the screen
            // centre.
            PositionMenuItems(Vector2.Zero);
        }

        public override void Initialize()
        {
            base.Initialize();
        }

        /// <summary>
        /// The comics sit 220 pixels apart around the centre; on a 1280-wide screen they are at x
        /// 310, 530, 750 and 970.
        /// </summary>
        public override void PositionMenuItems(Vector2 startPos)
        {
            Vector2 center = Helpers.GetScreenCenter();
            MenuEntries[0].position = new Vector2(center.X - 330, center.Y); // Adventure
            MenuEntries[1].position = new Vector2(center.X - 110, center.Y); // Challenge
            MenuEntries[2].position = new Vector2(center.X + 110, center.Y); // Infinite
            MenuEntries[3].position = new Vector2(center.X + 330, center.Y); // Practice
            MenuEntries[4].position = new Vector2(center.X + 240, center.Y +200); // Options
            MenuEntries[5].position = new Vector2(center.X + 240, center.Y + 260); // Quit
            MenuEntries[6].position = new Vector2(center.X + 260, center.Y - 225); // UserChange
        }

        void OnSelectAdventure(object sender, EventArgs e)
        {
            // Holding Home and End together on any player sets adventure progress to 19 before the
            // range check below.
            for (int i = 0; i < Constants.MAXPLAYERS; i++)
            {
                if (ScreenManager.inputmanager.HoldHome(i) && ScreenManager.inputmanager.HoldEnd(i))
                {
                    Constants.profileData.adventureProgress = 19;
                }
            }

            // Progress from 0 to length-1 resumes that story; anything higher wraps to 0. With 20
            // stories, 19 resumes the last one and 20 restarts from the first.
            if (Constants.profileData.adventureProgress <= Helpers.GetAdventureArray().Length - 1)
            {
                // Story Mode in progress
                Helpers.StartAdventure(ScreenManager, Constants.profileData.adventureProgress);
            }
            else
            {
                // Completed all stories, so replay story mode starting from first story
                Constants.profileData.adventureProgress = 0;
                Helpers.StartAdventure(ScreenManager, Constants.profileData.adventureProgress);
            }
        }

        void OnSelectChangeUser(object sender, EventArgs e)
        {
            Helpers.PlaySound(Assets.sound.clickbeep);

            // Change profile popup screen
            Popup2 popup = new Popup2(Constants.profileData.name, "Do you want to sign in with a different profile?");
            // Only confirming the popup changes profile; dismissing it leaves the menu as it is.
            popup.onOK += new EventHandler(OnSelectChangeProfile);
            ScreenManager.AddScreen(popup);
        }

        void OnSelectChangeProfile(object sender, EventArgs e)
        {
            // The game returns to the title screen before the XNA sign-in guide opens for one
            // pane. Any exception from ShowSignIn is swallowed, which leaves the player at the
            // title screen.
            Helpers.KickToTitleScreen(false);
            try
            {
                Guide.ShowSignIn(1, false);
            }
            catch { }
        }

        void OnSelectPractice(object sender, EventArgs e)
        {
            // The demo check comes first, so a demo build never reaches PracticeMenu.
            if (Helpers.IsDemo)
            {
                Helpers.PlaySound(Assets.sound.clickerror);
                ScreenManager.AddScreen(new DemoLockPopup("", Resource.MenuPracticeMode));
                return;
            }

            ScreenManager.AddScreen(new PracticeMenu());
        }

        void OnSelectChallenge(object sender, EventArgs e)
        {
            // The demo lock takes precedence over the profile unlock flag, and Infinite follows
            // the same order.
            if (Helpers.IsDemo)
            {
                Helpers.PlaySound(Assets.sound.clickerror);
                ScreenManager.AddScreen(new DemoLockPopup("", Resource.MenuChallengeMode));
                return;
            }
            else if (!Constants.profileData.challengeUnlock)
            {
                Helpers.PlaySound(Assets.sound.clickerror);
                ScreenManager.AddScreen(new Popup(Resource.MenuLocked, Resource.MenuChallengeLocked));
                return;
            }

            ScreenManager.AddScreen(new ChallengeMenu(-1, false, Resource.MenuChallenge));
        }

        void OnSelectInfinite(object sender, EventArgs e)
        {
            if (Helpers.IsDemo)
            {
                Helpers.PlaySound(Assets.sound.clickerror);
                ScreenManager.AddScreen(new DemoLockPopup("", Resource.MenuInfiniteMode));
                return;
            }
            else if (!Constants.profileData.infiniteUnlock)
            {
                Helpers.PlaySound(Assets.sound.clickerror);
                ScreenManager.AddScreen(new Popup(Resource.MenuLocked, Resource.MenuInfiniteLocked));
                return;
            }

            ScreenManager.AddScreen(new InfiniteMenu(-1, false, Resource.MenuInfinite));
        }

        void OnSelectOptions(object sender, EventArgs e)
        {
            ScreenManager.AddScreen(new OptionsMenu());
        }

        void OnSelectQuit(object sender, EventArgs e)
        {
            // In a demo build Quit opens the sell screen instead of exiting.
            if (Helpers.IsDemo)
            {
                ScreenManager.AddScreen(new SellScreen(false));
                return;
            }

            ScreenManager.Game1.Exit();
        }

        void OnSelectBuy(object sender, EventArgs e)
        {
            // The buying player is the activatorIndex of the MenuEntry that raised the event.
            int player = ((MenuEntry)sender).activatorIndex;
            Helpers.BuyGame(player);
        }

        public override void Update(float elapsedTime)
        {
            base.Update(elapsedTime);
        }

        /// <summary>
        /// Base navigation is not called here, and each player index is processed in turn within
        /// one frame. Left/right and up/down are separate checks in the top row, so both can change
        /// the selection in the same frame, with up/down applied last.
        /// </summary>
        public override void UpdateInput(float elapsedTime, InputManager inputManager)
        {
            // Mouse hover menu entry is selected

            UpdateRolloverSound();

            for (int i = 0; i < Constants.MAXPLAYERS; i++)
            {
                // Main menu specific controls
                if (selectedEntry <= 3) // 4 starting menu entries
                {
                    if (inputManager.PressSysLeft(i))
                    {
                        if (selectedEntry <= 0)
                        {
                            selectedEntry = 3;
                        }
                        else
                        {
                            selectedEntry = (int)Helpers.Clamp(selectedEntry - 1, 0, 3);
                        }
                    }
                    else if (inputManager.PressSysRight(i))
                    {
                        if (selectedEntry >= 3)
                        {
                            selectedEntry = 0;
                        }
                        else
                        {
                            selectedEntry = (int)Helpers.Clamp(selectedEntry + 1, 0, 3);
                        }
                    }
                    if (inputManager.PressSysUp(i))
                    {
                        selectedEntry = 6; // Change User
                    }
                    else if (inputManager.PressSysDown(i))
                    {
                        selectedEntry = 4; // Options
                    }
                }

                // Options/Quit specific controls
                else
                {
                    // For 4, 5 and 6, up steps back: 6 to 5, 5 to 4, and 4 to Adventure. Down
                    // steps forward: 4 to 5, 5 to 6, and 6 wraps to Adventure, since Count-1 is 6.
                    // Left goes to Adventure and right goes to Practice.
                    if (inputManager.PressSysUp(i))
                    {
                        if (selectedEntry > 4)
                        {
                            selectedEntry--;
                        }
                        else
                        {
                            selectedEntry = 0;
                        }
                    }
                    else if (inputManager.PressSysDown(i))
                    {
                        if (selectedEntry < MenuEntries.Count - 1)
                        {
                            selectedEntry++;
                        }
                        else
                        {
                            selectedEntry = 0;
                        }
                    }
                    else if (inputManager.PressSysLeft(i))
                    {
                        selectedEntry = 0;
                    }
                    else if (inputManager.PressSysRight(i))
                    {
                        selectedEntry = 3;
                    }
                }

                // X buys the game for that player, but only in a demo build.
                if (Helpers.IsDemo && inputManager.PressX(i))
                {
                    // Purchase the game when demo!
                    Helpers.BuyGame(i);
                }

                if (inputManager.PressA(i))
                {
                    // A activates whichever entry is selected and passes the pressing player's
                    // index.
                    OnSelectEntry(selectedEntry, i);
                }
            }
        }

        public override void Draw(float elapsedTime)
        {
            DrawScrollingBackground(new Color(0, 30, 80));

            Vector2 titlePos = Helpers.GetScreenCenter();
            titlePos.X -= 247.0f;
            titlePos.Y -= 228.0f;
            // The title bobs vertically with a pulse.
            titlePos.Y -= Helpers.Pulse(4f, 2);
            Helpers.Draw(Sprites.menus.MenuTitle, titlePos, Helpers.fadeColor(new Color(255, 250, 160), Transition), 0f, 1f);

            if (Helpers.IsDemo)
            {
                Vector2 trialPos = titlePos + new Vector2(180f, 0f);
                trialPos.Y += Helpers.Pulse(2f, 2f);
                // The trial badge sits 180 pixels right of the title and rocks around a base tilt
                // of -0.10 radians.
                float trialRotation = -0.10f + Helpers.Pulse(0.05f, 1f);
                Helpers.Draw(Sprites.menu.trialversion, trialPos, Helpers.fadeColor(Constants.TRIALCOLOR, Transition), trialRotation, 0.6f);
            }

            // The banner and comics are drawn after the background and title, so they appear on
            // top. Options and Quit are drawn after the comics.
            DrawChangeUser(elapsedTime);
            DrawComics();

            // Options, Quit
            MenuEntries[4].DrawButton(Transition);
            MenuEntries[5].DrawButton(Transition);

            if (Helpers.IsDemo)
            {
                Vector2 center = Helpers.GetScreenCenter();
                // The X icon is the anchor. "Press" is right-aligned 28 pixels left of it, and the
                // rest of the sentence is left-aligned 28 pixels right of it.
                Vector2 pos = new Vector2(center.X - 70 - 27, center.Y + 224);
                pos.Y += Helpers.Pulse(3f, 6f);
                Color playerColor = Helpers.fadeColor(Color.White, Transition);
                Color buttonsColor = Helpers.fadeColor(Constants.UI_ACTIVEHOVER, Transition);
                Color shadowColor = Helpers.fadeColor(new Color(0, 0, 0, 64), Transition);

                float buttonScale = 1f + Helpers.Pulse(0.07f, 6f);

                Helpers.Draw(Sprites.keyboard.buttonX, pos, playerColor, 0, buttonScale);
                Helpers.DrawStringOutline(Assets.serif, "Press", pos + new Vector2(-28, 0), buttonsColor, shadowColor, 0f, TextAlign.RightCenter, Constants.FONTSIZE);
                Helpers.DrawStringOutline(Assets.serif, "to unlock full game!", pos + new Vector2(28, 0), buttonsColor, shadowColor, 0f, TextAlign.leftCenter, Constants.FONTSIZE);
            }

            Vector2 screenPos = new Vector2(80f, (float)ScreenManager.Game1.GraphicsDevice.Viewport.Height - 70f);
            // The text sits 80 pixels from the left and 70 above the bottom, with a vertical
            // PopLerp offset that follows Transition.
            screenPos.Y += Helpers.PopLerp(60f, -40f, 0f, Transition);
            // A black copy offset by (2,2) is drawn first so it acts as a shadow under the grey
            // text.
            Helpers.DrawString(Assets.serif, Resource.MenuMainVersion + Resource.Version, screenPos + new Vector2(2, 2), Helpers.fadeColor(Color.Black, Transition), 0f, TextAlign.leftCenter, 0.8f);
            Helpers.DrawString(Assets.serif, Resource.MenuMainVersion + Resource.Version, screenPos, Helpers.fadeColor(new Color(180, 180, 180), Transition), 0f, TextAlign.leftCenter, 0.8f);

            DrawTooltips();
        }

        void DrawChangeUser(float elapsedTime)
        {
            // Bobbing, rotation and the fill colour all scale with the banner's selection
            // transition, so an unselected banner is still and level.
            float entryTransition = MenuEntries[6].SelectionTransition;
            Vector2 pos = MenuEntries[6].position;
            pos.Y += Helpers.Lerp(0f, Helpers.Pulse(8f, 10f), entryTransition);
            float textRotation = Helpers.Lerp(0f, Helpers.Pulse(0.04f, 5f), entryTransition);
            Color barFillColor = Helpers.Lerp(new Color(240, 230, 180), new Color(255, 240, 130), entryTransition);
            Vector2 fillSize = MenuEntries[6].boundary;
            // The fill rectangle is centred on pos using the 390x80 boundary.
            Rectangle fillPos = new Rectangle((int)(pos.X - fillSize.X / 2), (int)(pos.Y - fillSize.Y / 2), (int)fillSize.X, (int)fillSize.Y);

            Helpers.Draw(Sprites.menu.longBox, fillPos, barFillColor, textRotation, TextAlign.CenterCenter);

            Vector2 playerNamePos = pos;
            // At rotation 0, -1.57 gives sin -1 and cos about 0, so the name sits 18 pixels above
            // the centre. The line below places the hint 20 pixels beneath it.
            playerNamePos.Y += (float)Math.Sin(-1.57f + textRotation) * 18;
            playerNamePos.X += (float)Math.Cos(-1.57f - textRotation) * 18;
            Helpers.DrawString(Assets.serif, Resource.MenuWelcome + " " + Constants.profileData.name + "!", playerNamePos, new Color(40, 150, 255), textRotation, TextAlign.CenterCenter, 1.2f);

            Vector2 changeUserPos = pos;
            changeUserPos.Y += (float)Math.Sin(1.57f + textRotation) * 20;
            changeUserPos.X += (float)Math.Cos(1.57f - textRotation) * 20;
            Helpers.DrawString(Assets.din, Resource.MenuWelcomeClick, changeUserPos, new Color(110, 100, 20), textRotation, TextAlign.CenterCenter, 0.5f);

            // Corners
            Vector2 northwest = pos;
            // At rotation 0 this point ends up 47 pixels up and 202 pixels right of centre for the
            // 390x80 box, which is half the size plus 7 on each axis.
            northwest.Y += (float)Math.Sin(-1.57f + textRotation) * (fillSize.Y / 2 + 7);
            northwest.X += (float)Math.Cos(-1.57f - textRotation) * (fillSize.Y / 2 + 7);
            northwest.Y += (float)Math.Sin(     0           - textRotation) * (fillSize.X / 2 + 7);
            northwest.X += (float)Math.Cos(     0           + textRotation) * (fillSize.X / 2 + 7);
            Helpers.Draw(Sprites.menu.shineRight, northwest, Color.White, textRotation, 1.5f, TextAlign.RightTop);

            Vector2 southeast = pos;
            // At rotation 0 this point ends up 47 pixels down and 202 pixels left of centre,
            // mirroring the first corner.
            southeast.Y += (float)Math.Sin(1.57f + textRotation) * (fillSize.Y / 2 + 7);
            southeast.X += (float)Math.Cos(1.57f - textRotation) * (fillSize.Y / 2 + 7);
            southeast.Y += (float)Math.Sin(3.14f - textRotation) * (fillSize.X / 2 + 7);
            southeast.X += (float)Math.Cos(3.14f + textRotation) * (fillSize.X / 2 + 7);
            Helpers.Draw(Sprites.menu.shineLeft, southeast, new Color(0, 0, 0, 64), textRotation, 1.3f, TextAlign.leftBottom);
        }

        void DrawComics()
        {
            // Comic index i matches menu entry i, so sprites, positions and lock checks line up.
            for (int i = 0; i < 4; i++) // Only the four mode entries are drawn as comics
            {
                Color comicColor = Helpers.fadeColor(Color.White, Transition);

                SpriteData mainMenuSprite;

                if (i == 0)
                    mainMenuSprite = Sprites.mainmenu.adventure;
                else if (i == 1)
                    mainMenuSprite = Sprites.mainmenu.challenge;
                else if (i == 2)
                    mainMenuSprite = Sprites.mainmenu.infinite;
                else
                    mainMenuSprite = Sprites.mainmenu.practice;

                float entryTransition = MenuEntries[i].SelectionTransition;
                float comicRotation = Helpers.Pulse(0.03f, 2);
                // The idle wobble fades to 0 as the comic becomes selected, while its scale grows
                // from 1 to 1.05.
                comicRotation = Helpers.Lerp(comicRotation, 0.0f, entryTransition);
                float scale = Helpers.Lerp(1.0f, 1.05f, entryTransition);
                // PopLerp gets 0.1x, 1.1x and 1x of the selection scale together with the screen
                // Transition; at scale 1.05 that is 0.105, 1.155 and 1.05.
                scale = Helpers.PopLerp(scale * 0.1f, scale * 1.1f, scale, Transition);
                Vector2 pos = MenuEntries[i].position;

                pos.Y += Helpers.Lerp(0, Helpers.Pulse(16f, 6f), entryTransition);

                // The yellow border is drawn only while the entry has some selection, with alpha
                // rising from 0 to 192. It is drawn before the comic, so it shows as a frame
                // behind it.
                if (entryTransition > 0)
                {
                    Color selectedColor = new Color(255, 230, 000, 192);
                    selectedColor = Helpers.Lerp(Helpers.fadeColor(selectedColor, 0f), selectedColor, entryTransition);

                    int borderScaleX = 230 + (int)Helpers.Pulse(5f, 12);
                    int borderScaleY = 345 + (int)Helpers.Pulse(5f, 12);
                    int borderPosX = (int)pos.X - borderScaleX / 2;
                    int borderPosY = (int)pos.Y - borderScaleY / 2;

                    Rectangle selectedBorder = new Rectangle(borderPosX, borderPosY, borderScaleX, borderScaleY);
                    Helpers.Draw(Sprites.blank, selectedBorder, selectedColor, comicRotation, TextAlign.CenterCenter);
                }

                Helpers.Draw(mainMenuSprite, pos, comicColor, comicRotation, scale);

                // The padlock depends on the unlock flags and, for Practice only, on the demo
                // flag. In a demo with Challenge unlocked, no padlock shows but selecting it still
                // opens the demo lock popup.
                if ((i == 1 && !Constants.profileData.challengeUnlock) // Locked Challenge Mode
                    || (i == 2 && !Constants.profileData.infiniteUnlock) // Locked Infinite Mode
                    || (i == 3 && Helpers.IsDemo)) // Demo Practice Mode
                { // this comic is locked, so draw a padlock in the center
                    // Padlock and shadow alpha follow the comic's selection transition, so the
                    // lock appears only on the highlighted comic.
                    Color padlockColor = Helpers.fadeColor(Color.White, MenuEntries[i].SelectionTransition);
                    Vector2 padlockPos = MenuEntries[i].position + new Vector2(0, -60);
                    padlockPos.Y += Helpers.Pulse(24f, 6);
                    padlockPos.X += Helpers.Pulse(12f, 3);
                    Color shadowColor = Helpers.fadeColor(new Color(0, 0, 0, 128), MenuEntries[i].SelectionTransition);
                    Vector2 shadowPos = padlockPos + new Vector2(9, 16);
                    Helpers.Draw(Sprites.menu.padlock, shadowPos, shadowColor, 0f, 0.9f + Helpers.Pulse(0.03f, 12));
                    Helpers.Draw(Sprites.menu.padlock, padlockPos, padlockColor, 0f, 1f + Helpers.Pulse(0.03f, 12));
                }
            }
        }
    }
}
