/*
 * The pause menu lists add player, options, main menu and return-to-game, plus a buy entry only
 * when Helpers.IsDemo is set. The constructor sets the size and alignment of each entry, and the
 * PositionMenuItems override then stacks them around the screen center by index. UpdateInput lets
 * B or Start from any player close the screen before the usual mouse and base input handling runs.
 * Draw darkens the scene, slides the dialog in with Transition, and draws a cat sprite under the
 * return entry that wobbles as it gets selected. In demo builds it also draws a trial logo, and it
 * finishes by drawing the buttons shifted by the same slide.
 */
#region Using Statements
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Input.Touch;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
#endregion

namespace TalnoNo
{
    /// <summary>
    /// Screen that players can select to pause game
    /// </summary>
    class PauseScreen : MenuScreen
    {
        #region Initialization

        public PauseScreen()
        {
            // "Add Player"
            MenuEntry addOption = new MenuEntry(Resource.MenuAddPlayer);
            addOption.Selected += OnSelectAddPlayer;
            addOption.boundary = new Vector2(300f, 50f);
            addOption.alignment = TextAlign.CenterCenter;
            MenuEntries.Add(addOption);

            // "Options"
            MenuEntry options = new MenuEntry(Resource.MenuOptions);
            options.Selected += OnSelectOptions;
            options.alignment = TextAlign.CenterCenter;
            options.boundary = new Vector2(300f, 50f);
            MenuEntries.Add(options);

            // "Main Menu"
            MenuEntry mainMenu = new MenuEntry(Resource.MenuMainMenuExit);
            mainMenu.Selected += OnSelectMainMenu;
            mainMenu.boundary = new Vector2(300f, 50f);
            mainMenu.alignment = TextAlign.CenterCenter;
            MenuEntries.Add(mainMenu);

            // "Return to Game"
            MenuEntry returnToGame = new MenuEntry(Resource.MenuBackToGame);
            returnToGame.Selected += OnSelectBackToGame;
            returnToGame.alignment = TextAlign.CenterCenter;
            // Return-to-game gets a larger boundary (340x90) than the three entries above it
            // (300x50).
            returnToGame.boundary = new Vector2(340f, 90f);
            MenuEntries.Add(returnToGame);

            // "Buy Full Game"
            if (Helpers.IsDemo)
            {
                MenuEntry buyFullGame = new MenuEntry(Resource.MenuBuy);
                buyFullGame.Selected += OnSelectBuy;
                buyFullGame.alignment = TextAlign.CenterCenter;
                buyFullGame.boundary = new Vector2(340f, 90f);
                // The buy entry turns off its selection sound and carries a tooltip.
                buyFullGame.playSound = false;
                buyFullGame.tooltip = Resource.MenuTeltavelGamesSite;

                MenuEntries.Add(buyFullGame);
            }

            // The override below ignores this startPos and lays entries out from the screen center
            // instead.
            PositionMenuItems(new Vector2(400f, 300f));

            transitionOnTime = .2f;
            transitionOffTime = .2f;
        }

        #region Position Support
        /// <summary>
        /// Positions depend on index order matching the constructor. Offsets from the center are
        /// -140, -80, -20, +170 and, in demo, +230. With a center y of 360 that gives 220, 280,
        /// 340, 530 and 590. The same IsDemo check guards index 4, so it is only touched when the
        /// buy entry exists.
        /// </summary>
        public override void PositionMenuItems(Vector2 startPos)
        {
            Vector2 center = Helpers.GetScreenCenter();
            Vector2 pos = center + new Vector2(0, -140);
            MenuEntries[0].position = pos;

            pos.Y += 60;
            MenuEntries[1].position = pos;

            pos.Y += 60;
            MenuEntries[2].position = pos;

            pos.Y += 190;
            MenuEntries[3].position = pos;

            if (Helpers.IsDemo)
            {
                pos.Y += 60;
                MenuEntries[4].position = pos;
            }
        }
        #endregion

        #endregion

        #region Handle Input

        /// <summary>
        /// Event handler for when the Main Menu entry is selected.
        /// </summary>
        void OnSelectMainMenu(object sender, EventArgs e)
        {
            Helpers.KickToMainMenu(this);
        }

        /// <summary>
        /// Event handler for when the Add Player entry is selected.
        /// </summary>
        void OnSelectAddPlayer(object sender, EventArgs e)
        {
            ScreenManager.AddScreen(new AddPlayerScreen());
        }

        /// <summary>
        /// Event handler for when the Options entry is selected.
        /// </summary>
        void OnSelectOptions(object sender, EventArgs e)
        {
            ScreenManager.AddScreen(new OptionsMenu());
        }

        /// <summary>
        /// Event handler for when the Back menu entry is selected.
        /// </summary>
        void OnSelectBackToGame(object sender, EventArgs e)
        {
            ExitScreen();
        }


        void OnSelectBuy(object sender, EventArgs e)
        {
            // The sender must be the MenuEntry that fired, and its activatorIndex tells which
            // controller to buy with.
            int controllerIndex = ((MenuEntry)sender).activatorIndex;

            Helpers.BuyGame(controllerIndex);
        }

        #endregion

        #region Update and Draw
        public override void Update(float elapsedTime)
        {
            base.Update(elapsedTime);
        }

        /// <summary>
        /// Respond to user input
        /// </summary>
        public override void UpdateInput(float elapsedTime, InputManager inputManager)
        {
            // get out with B or Start
            for (int player = 0; player < Constants.MAXPLAYERS; player++)
            {
                // Checks every player slot up to MAXPLAYERS, so any connected controller can
                // dismiss the pause screen.
                if (inputManager.PressB(player) || inputManager.PressStart(player))
                {
                    ExitScreen();
                }
            }

            UpdateMouseSelection(elapsedTime);
            base.UpdateInput(elapsedTime, inputManager);
        }

        /// <summary>
        /// Draw the screen
        /// </summary>
        public override void Draw(float elapsedTime)
        {
            Helpers.DrawDarkenScreen(Transition);

            Vector2 center = Helpers.GetScreenCenter();

            Vector2 slideDistance = new Vector2(0, 0);
            // The vertical slide comes from PopLerp over Transition with arguments -300, 50 and 0.
            // It is applied to the dialog center, the cat and the buttons so they move as one.
            slideDistance.Y += Helpers.PopLerp(-300f, 50f, 0f, Transition);

            center += slideDistance;

            Helpers.DrawDialogue(center, 400, 550, 90, Resource.MenuTitle, Transition);

            // Make the fuzz zoom on selected items
            float catAngle = Helpers.Pulse(.03f, 6f);

            // The cat hangs 30 below entry 3 (return to game). Entry positions do not include the
            // slide, so it is added separately.
            Vector2 catOrigin = MenuEntries[3].position + new Vector2(0, 30);
            catOrigin += slideDistance;

            // Scale grows with selection. For example, a SelectionTransition of 0.5 gives 0.925.
            float catScale = Helpers.Lerp(0.9f, 0.95f, MenuEntries[3].SelectionTransition);

            // The wobble amplitude scales with selection: up to 8 horizontally and 4 vertically,
            // at different pulse rates.
            if (MenuEntries[3].SelectionTransition > 0)
            {
                catOrigin.X += Helpers.Pulse(Helpers.Lerp(0, 8, MenuEntries[3].SelectionTransition), 6);
                catOrigin.Y += Helpers.Pulse(Helpers.Lerp(0, 4, MenuEntries[3].SelectionTransition), 3);
            }

            Helpers.Draw(Sprites.menu.cat, catOrigin, Helpers.fadeColor(new Color(190, 180, 150), Transition), catAngle, 
                catScale, TextAlign.CenterBottom);

            if (Helpers.IsDemo)
            {
                // The trial badge sits 220 right of and 230 above the slid dialog center, bobbing
                // and rocking around -0.2 radians.
                Vector2 trialLogoPos = center + new Vector2(220, -230);
                trialLogoPos.Y += Helpers.Pulse(2f, 5f);

                float rotateLogo = -0.2f + Helpers.Pulse(0.1f, 2.5f);
                Helpers.Draw(Sprites.menu.trialversion, trialLogoPos, Helpers.fadeColor(Constants.TRIALCOLOR, Transition), rotateLogo, 0.7f);
            }

            // The slide offset is passed in so the entries track the dialog during the transition.
            DrawButtons(slideDistance);
        }
        #endregion
    }
}
