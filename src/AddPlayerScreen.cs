/*
 * Lets up to four controllers join or leave the shared player roster, `Constants.players`, before
 * play, and lets each pick a portrait. `UpdateInput` polls each controller. An A press from an
 * unknown controller calls `OnAddPlayer`, and an A press from a known one activates the
 * highlighted menu entry. Both paths end in `GenerateButtons`, which rebuilds the remove buttons
 * and the Done button from the current roster. `delayTimer` is a cooldown shared by every
 * controller. Joining or removing resets it to 0, and `Update` raises it again, so one press can't
 * trigger several actions. `Draw` lays the players out in fixed columns and shows a join prompt in
 * each empty slot.
 */
using System;
using Microsoft.Xna.Framework;

namespace TalnoNo
{
    class AddPlayerScreen : MenuScreen
    {
        /// <summary>
        /// Horizontal pixel spacing between player columns. `Draw` and `GenerateButtons` both step
        /// by it from `GetPortraitStart`, so column i is centred at start X + 220 * i.
        /// </summary>
        const int PORTRAITGAP = 220;

        /// <summary>
        /// Input cooldown: A presses, bumpers, B and navigation are ignored while it is below 1. It
        /// starts at 1, so the first press after the screen opens is accepted.
        /// </summary>
        float delayTimer = 1f;

        public AddPlayerScreen()
        {
            transitionOnTime = 0.2f;
            transitionOffTime = 0.2f;

            GenerateButtons();
        }

        /// <summary>
        /// Runs on construction and again after every join or removal, so it clears the old entries
        /// first to avoid duplicates. The result is one remove button for each player except the
        /// first, then Done last. For example, three players give [remove 1, remove 2, Done].
        /// </summary>
        void GenerateButtons()
        {
            if (MenuEntries.Count > 0)
                MenuEntries.Clear();

            Vector2 startPos = GetPortraitStart();

            // Starting one gap to the right, with the loop skipping player 0, puts each remove
            // button under its own column. Player 1's button lands at X = centre - 330 + 220 =
            // centre - 110 and player 2's at centre + 110. Y is centre - 60 + 190 = centre + 130,
            // below the portrait drawn at centre - 60.
            startPos.X += PORTRAITGAP;
            startPos.Y += 190;

            for (int i = 0; i < Constants.players.Count; i++)
            {
                if (i > 0) // players after the first
                {
                    MenuEntry removePlayerButton = new MenuEntry(Resource.MenuAddPlayerRemove);
                    removePlayerButton.Selected += OnRemovePlayer;
                    removePlayerButton.alignment = TextAlign.CenterCenter;
                    removePlayerButton.boundary = new Vector2(160, 160);
                    // The player's list index is stored here and read back in OnRemovePlayer;
                    // removing a player shifts later indices, which is why the buttons are
                    // regenerated after removal.
                    removePlayerButton.parameter1 = i;
                    removePlayerButton.position = startPos;
                    removePlayerButton.playSound = false;
                    MenuEntries.Add(removePlayerButton);

                    startPos.X += PORTRAITGAP;
                }
            }

            MenuEntry doneButton = new MenuEntry(Resource.MenuDone);
            doneButton.Selected += OnDone;
            doneButton.alignment = TextAlign.CenterCenter;
            doneButton.boundary = new Vector2(160, 50);
            // Done sits 290 px below screen centre, beneath all columns.
            doneButton.position = Helpers.GetScreenCenter() + new Vector2(0, 290);
            doneButton.playSound = false;
            MenuEntries.Add(doneButton);
        }

        /// <summary>
        /// Centre of column 0's portrait, offset 330 px left of and 60 px above screen centre.
        /// </summary>
        Vector2 GetPortraitStart()
        {
            Vector2 screenCenter = Helpers.GetScreenCenter();
            return new Vector2(screenCenter.X - 330, screenCenter.Y - 60);
        }

        public override void PositionMenuItems(Vector2 startPos)
        {
            Vector2 pos = GetPortraitStart();

            for (int i = 0; i < Constants.MAXPLAYERS; i++)
            {
                pos.X += PORTRAITGAP;
            }
        }

        void onSelectNameRightClick(object sender, EventArgs e)
        {
            int index = ((MenuEntry)sender).parameter1;
            ChangePortrait(index, -1);
        }

        void onSelectName(object sender, EventArgs e)
        {
            int index = ((MenuEntry)sender).parameter1;
            ChangePortrait(index, 1);
        }

        /// <summary>
        /// Handles the remove buttons: index 0 is refused, and any other
        /// index removes that player.
        /// </summary>
        void OnRemovePlayer(object sender, EventArgs e)
        {
            if (delayTimer < 1)
                return;

            int index = ((MenuEntry)sender).parameter1;

            if (index > 0)
            {
                // `RemoveAt` shifts every later player down one index.
                Constants.players.RemoveAt(index);
                // As in OnAddPlayer, the cooldown keeps other A presses this frame from removing the
                // player that moves into this slot.
                delayTimer = 0.0f;

                Helpers.PlaySound(Assets.sound.clickerror);

                GenerateButtons();
            }
            
        }

        void OnControls(object sender, EventArgs e)
        {
            int index = ((MenuEntry)sender).parameter1;
            int activatorIndex = ((MenuEntry)sender).activatorIndex;
            // Hands the player stored in `parameter1` over to whichever controller activated this
            // entry.
            Constants.players[index].controlIndex = activatorIndex;
        }

        void OnDone(object sender, EventArgs e)
        {
            ExitScreen();
        }

        public override void ExitScreen()
        {
            base.ExitScreen();
        }

        bool IsPlayerJoined(int activatorIndex)
        {
            for (int i = 0; i < Constants.players.Count; i++)
            {
                if (Constants.players[i].controlIndex == activatorIndex)
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Appends a new player driven by this controller. The `IsPlayerJoined` guard keeps at most
        /// one player per controller index.
        /// </summary>
        void OnAddPlayer(int activatorIndex)
        {
            if (IsPlayerJoined(activatorIndex))
                return;

            // Resetting the cooldown here also makes the rest of this `UpdateInput` pass skip this
            // controller's other input and every later controller's A press.
            delayTimer = 0.0f;

            // The colour comes from the controller index, not the list position, so a player keeps
            // their colour when others leave.
            Color playerColor = Helpers.GetPlayerColor(activatorIndex);

            Constants.players.Add( new Player(playerColor, activatorIndex) );

            int index = Constants.players.Count - 1;

            Constants.players[index].controlIndex = activatorIndex;
            Constants.players[index].KillPlayer(true);
            Constants.players[index].name = Helpers.GetRandomName();
            Constants.players[index].portraitIndex = Helpers.RandInt(9);

            Helpers.PlaySound(Assets.sound.bubblepop);

            // Rebuild so a remove button appears under the new player's column.
            GenerateButtons();
        }

        public override void Update(float elapsedTime)
        {
            // Raises the cooldown back toward 1 through `Helpers.GetDelta` at rate 0.1, before the
            // base update runs.
            delayTimer = Helpers.GetDelta(elapsedTime, 0.1f, delayTimer);
            base.Update(elapsedTime);
        }

        public override void UpdateInput(float elapsedTime, InputManager inputManager)
        {
            // Each controller index 0–3 is handled independently in the same pass; a controller's
            // index is what ends up in `Player.controlIndex`.
            const int MAXCONTROLLERS = 4;

            for (int controller = 0; controller < MAXCONTROLLERS; controller++)
            {
                if (inputManager.PressA(controller))
                {
                    // While cooling down, `continue` skips everything else for this controller
                    // this frame, bumpers and navigation included.
                    if (delayTimer < 1)
                        continue;

                    // `Constants.controllingIndex` can activate entries even if that controller
                    // has not joined; every other unknown controller joins instead.
                    if (IsPlayerJoined(controller) || controller == Constants.controllingIndex)
                    {
                        if (delayTimer < 1)
                            continue;

                        OnSelectEntry(selectedEntry, controller);
                    }
                    else
                    {
                        OnAddPlayer(controller);
                    }
                }
                
               
                // Checked again because the join or removal just above may have reset the cooldown
                // in this same pass.
                if (delayTimer < 1)
                    continue;
                
                // Only joined controllers can change portrait, exit with B or move the highlight.
                if (IsPlayerJoined(controller))
                {
                    if (inputManager.PressLeftBumper(controller))
                        ChangePortrait(controller, -1);
                    else if (inputManager.PressRightBumper(controller))
                        ChangePortrait(controller, 1);
                    
                    if (inputManager.PressB(controller))
                        ExitScreen();

                    // The highlight wraps. With entries [remove 1, Done], a count of 2, moving
                    // down from 1 goes to 0 and moving up from 0 goes to 1.
                    if (inputManager.PressSysDown(controller) || inputManager.PressSysRight(controller))
                    {
                        if (selectedEntry < MenuEntries.Count-1)
                            selectedEntry++;
                        else
                            selectedEntry = 0;
                    }

                    if (inputManager.PressSysUp(controller) || inputManager.PressSysLeft(controller))
                    {
                        if (selectedEntry > 0)
                            selectedEntry--;
                        else
                            selectedEntry = MenuEntries.Count - 1;
                    }
                }
            }
            if (playRolloverSounds)
                UpdateRolloverSound();
        }

        /// <summary>
        /// Finds the player by controller index, not list index, and steps the portrait within
        /// 0..8: 8 + 1 wraps to 0 and 0 - 1 wraps to 8. If no player uses that controller, nothing
        /// happens and no sound plays.
        /// </summary>
        void ChangePortrait(int activatorIndex, int direction)
        {
            for (int i = 0; i < Constants.players.Count; i++)
            {
                if (Constants.players[i].controlIndex == activatorIndex)
                {
                    int index = Constants.players[i].portraitIndex;
                    index += direction;
                    if (index > 8)
                        index = 0;
                    else if (index < 0)
                        index = 8;
                    Constants.players[i].portraitIndex = index;
                    Helpers.PlaySound(Assets.sound.clickbeep);
                    return;
                }
            }
        }

        public override void Exited()
        {
            Helpers.PlaySound(Assets.sound.clickbeep);
            base.Exited();
        }

        /// <summary>
        /// Draws MAXPLAYERS columns from left to right. Joined players get a name card, portrait
        /// and ring, and empty slots get the `DrawGamepad` join prompt. `startPos` advances by one
        /// gap in both branches, so slot i always keeps the same X.
        /// </summary>
        public override void Draw(float elapsedTime)
        {
            // ===============================================================================

            Helpers.DrawDarkenScreen(Transition);

            // ===============================================================================

            Vector2 startPos = GetPortraitStart();
            for (int i = 0; i < Constants.MAXPLAYERS; i++)
            {
                if (i < Constants.players.Count)
                {
                    Vector2 pos = new Vector2(startPos.X, ScreenManager.Game1.GraphicsDevice.Viewport.Height / 2);

                    // draw background white box
                    Color color = Helpers.fadeColor(Color.White, Transition);
                    int width = 200;
                    // White card 200 px wide and 250 px tall, centred on the column, starting 160
                    // px above `pos.Y`.
                    Microsoft.Xna.Framework.Rectangle rect = new Microsoft.Xna.Framework.Rectangle((int)pos.X - (width/2), (int)pos.Y-160, width, 250);
                    Helpers.Draw(Sprites.menu.largeDialogue, rect, color, 0);

                    // draw background color box for name

                    int activatorIndex = Constants.players[i].controlIndex;
                    Color playerColor = Helpers.GetPlayerColor(activatorIndex);
                    playerColor = Helpers.fadeColor(playerColor, Transition);
                    // Name strip 50 px tall spanning `pos.Y` - 210 to - 160, so it sits directly
                    // on top of the card, tinted with the controller's colour.
                    Microsoft.Xna.Framework.Rectangle rect2 = new Microsoft.Xna.Framework.Rectangle((int)pos.X - (width/2), (int)pos.Y-210, width, 50); 
                    Helpers.Draw(Sprites.portraits.background, rect2, playerColor, 0);
			
                    // draw white color for name text
                    Color white = Helpers.fadeColor(Color.White, Transition);

                    // draw player name
                    Vector2 pos2 = startPos + new Vector2(0, -125);
			
			        Color shadowColor = Helpers.fadeColor(new Color(0, 0, 0, 64), Transition);
			        // The shadow is drawn 2 px down and right first, so the white name is drawn
			        // over it.
			        Helpers.DrawString(Assets.serif, Constants.players[i].name, pos2 + new Vector2(2,2), shadowColor, 0, TextAlign.CenterCenter, 1.2f);
			        Helpers.DrawString(Assets.serif, Constants.players[i].name, pos2, white,  0, TextAlign.CenterCenter, 1.2f);

                    // draw portrait
                    float portraitAngle = Helpers.Pulse(0.02f, 4f);
                    Helpers.Draw(Sprites.portraits.background, startPos, playerColor, portraitAngle, 1);
                    Helpers.Draw(Helpers.GetPortrait(Constants.players[i].portraitIndex), startPos, white, portraitAngle, 1);
			
			        // draw ready button
			        Vector2 joinPos = startPos + new Vector2(0, 112);
                    float readyScale = 3f + Helpers.Pulse(0.03f, 8);
                    Color bgColorJoin = Helpers.fadeColor(Constants.UI_DESCRIPTIONTEXT, Transition);
			        Helpers.Draw(Sprites.particles.glow32, joinPos, bgColorJoin, 0, readyScale);
			
			        Color colorJoin = Helpers.fadeColor(new Color(0, 255, 0), Transition);
			        float glowScale = 1.5f + Helpers.Pulse(0.08f, 8);
			        // The ring's angle comes from the controller index through
			        // `GetXboxRingRotation`.
			        float glowAngle = Helpers.GetXboxRingRotation(Constants.players[i].controlIndex);
			        Helpers.Draw(Sprites.keyboard.xboxRing, joinPos, colorJoin, glowAngle, glowScale);
			
			        startPos.X += PORTRAITGAP;
                }
                else
                {
                    DrawGamepad(startPos, i);

                    startPos.X += PORTRAITGAP;
                }
            }


            
            // ===============================================================================

            for (int i = 0; i < MenuEntries.Count; i++)
            {
                // The Done button is recognised by its text; only it is drawn with a bobbing
                // offset.
                if (MenuEntries[i].Text == Resource.MenuDone)
                {
                    Vector2 bobOffset = new Vector2(0, Helpers.Pulse(4,4));
                    MenuEntries[i].DrawButton(Transition, bobOffset);
                }
                else
                {
                    MenuEntries[i].DrawButton(Transition);
                }
            }

            // ===============================================================================
        }

        void DrawGamepad(Vector2 position, int index)
        {
            // `index` arrives zero-based, and the label is one-based: slot 2 shows "Player 3".
            index++;
            Color shadowColor = Helpers.fadeColor(new Color(0, 0, 0, 128), Transition);

            // draw player number
            Vector2 pos2 = position;
            // Each part of the prompt takes its own `Helpers.Pulse` offset, so the label, pad,
            // "Press" and A icon move separately.
            pos2.Y += Helpers.Pulse(3, 4);
            pos2.X += Helpers.Pulse(3, 2);
            float angle = Helpers.Pulse(-0.05f, 2);
            Color cGreen = Helpers.fadeColor(new Color(0, 255, 0), Transition);
            Helpers.DrawStringOutline(Assets.serif, "Player "+index, pos2 + new Vector2(0, -60), cGreen, shadowColor, angle, TextAlign.CenterCenter, Constants.FONTSIZE);

            // draw pad icon
            Vector2 pos1 = position;
            pos1.Y += Helpers.Pulse(5, 4);
            Color white = Helpers.fadeColor(Color.White, Transition);
            Helpers.Draw(Sprites.keyboard.gamepad, pos1, white, 0, 1);

            float stickAngle = -1.57f + Helpers.Pulse(0.4f, 2);
            Vector2 stickPos = pos1 + new Vector2(-31, -10);
            // At the base angle of -1.57, sin is about -1 and cos about 0, so the stick is moved
            // about 8 px down and barely sideways. It is drawn left-centre aligned, with the
            // negated angle.
            stickPos.Y += (float)Math.Sin(stickAngle) * -8;
            stickPos.X += (float)Math.Cos(stickAngle) * -8;
            Helpers.Draw(Sprites.keyboard.gamepadStick, stickPos, white, stickAngle * -1, 1, TextAlign.leftCenter);

            // draw PLAY text
            Vector2 pos4 = position;
            pos4.Y += Helpers.Pulse(8, 4);
            Helpers.DrawStringOutline(Assets.serif, "Press", pos4 + new Vector2(0, 45), cGreen, shadowColor, 0, TextAlign.CenterCenter, 1);

            // draw A button to play
            Vector2 pos3 = position;
            pos3.Y += Helpers.Pulse(10, 4);
            Helpers.Draw(Sprites.keyboard.buttonA, pos3 + new Vector2(0, 80), white, 0, 1);
        }



    }
}
