/*
 * Shows a license card on which the player picks a portrait, after a sign-in and storage-device
 * check that may load an existing profile. The screen starts in the loading state, where
 * UpdateSignin, called each frame from UpdateInput, asks through the Guide for a signed-in gamer
 * and then a storage device. The asynchronous StorageCallback either loads a profile or falls back
 * to play without saving. In the normal state the player changes the portrait and confirms. The
 * timed fanfare and done phases then run before NameConfirmed saves or commits the profile and
 * replaces every screen.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Storage;
using Microsoft.Xna.Framework.GamerServices;

namespace TalnoNo
{
    class NewProfileMenu:MenuScreen
    {
        /// <summary>
        /// loading is the enum's default value, so a new screen starts there. Only loading and
        /// normal let UpdateSignin run, and only normal accepts portrait input.
        /// </summary>
        enum ProfileState { loading, normal, fanfare, done }
        /// <summary>
        /// Passed to GetDelta to set how fast sequenceTimer fills during the fanfare phase; the
        /// done phase uses .4 instead.
        /// </summary>
        const float CONFIRMFANFARETIME = 1.7f;
        /// <summary>
        /// The chosen portrait, kept in the range 0 to 8 by the wrap-around in UpdateInput. A
        /// loaded profile's portraitIndex overwrites it.
        /// </summary>
        int portraitIndex;

        /// <summary>
        /// Shared by the fanfare and done phases. It counts up to 1 in each, is reset to 0 between
        /// them, and also drives the white fade in Draw.
        /// </summary>
        float sequenceTimer;

        Vector2 picPos;

        ProfileState profileState;

        /// <summary>
        /// Cleared once the player declines sign-in or storage, which stops UpdateSignin for the
        /// rest of this screen's life.
        /// </summary>
        bool shouldCheckProfile = true;
        /// <summary>
        /// Gates ChooseStorageDevice. It is cleared when a device is chosen or refused, and set
        /// again by OnChooseStorage or by a missing sign-in.
        /// </summary>
        bool shouldCheckUserDevice = true;

        string pilotNumber;
        string dateString;

        bool hasConfirmed;
        float portraitTransition;

        /// <summary>
        /// Fade value for the buttons and arrows; it rises only while the state is normal.
        /// </summary>
        float normalTransition;

        /// <summary>
        /// True when the fanfare started from a loaded profile. In that case NameConfirmed opens
        /// the main menu instead of starting the adventure.
        /// </summary>
        bool gotoMainMenu;
        /// <summary>
        /// Set by the first storage callback with a usable device, after which later callbacks
        /// return early. NameConfirmed saves only when this is set.
        /// </summary>
        bool hasLoadedProfile;

        public NewProfileMenu(bool showCancel)
        {
            // A new ProfileData replaces any earlier one, so declining sign-in or storage later
            // goes on with this new object.
            Constants.profileData = new ProfileData();

            this.UseScrollingBackground = true;

            MenuEntry create = new MenuEntry(Resource.MenuOK);
            create.Selected += OnSelectOK;
            create.alignment = TextAlign.CenterCenter;
            create.boundary = new Vector2(180, 50);
            MenuEntries.Add(create);
            // Without Cancel, OK is the only entry; PositionMenuItems checks for this case by
            // counting the entries.
            if (showCancel)
            {
                MenuEntry cancel = new MenuEntry(Resource.MenuCancel);
                cancel.Selected += OnSelectCancel;
                cancel.alignment = TextAlign.CenterCenter;
                cancel.boundary = new Vector2(180, 50);
                MenuEntries.Add(cancel);
            }

            PositionMenuItems(new Vector2());

            // A random seven-digit number and today's date, written as month-day-year with no zero
            // padding. DrawExtraData prints both on the card; nothing else uses them.
            pilotNumber = Helpers.RandInt(1000000, 9999999).ToString();
            DateTime date = DateTime.Today.Date;
            dateString = date.Month + "-" + date.Day + "-" + date.Year;

            portraitIndex = Helpers.RandInt(9);
        }

        public override void PositionMenuItems(Vector2 startPos)
        {
            Vector2 center = Helpers.GetScreenCenter();
            picPos = center + new Vector2(163, 8);;
            Vector2 name = center + new Vector2(-267, 8);
            
            // A single entry sits centered 130 below the screen center. With two entries, OK goes
            // 95 to the right and Cancel 95 to the left.
            if (MenuEntries.Count <= 1)
            {
                MenuEntries[0].position = new Vector2(center.X, center.Y + 130);
            }
            else
            {
                MenuEntries[0].position = new Vector2(center.X + 95, center.Y + 130);
                MenuEntries[1].position = new Vector2(center.X - 95, center.Y + 130);
            }
        }

        public override void Initialize()
        {
            base.Initialize();
        }

        private void OnSelectOK(object sender, EventArgs e)
        {
            GotoFanfare(false);
        }

        private void GotoNormal()
        {
            profileState = ProfileState.normal;
        }
        private void GotoFanfare(bool mainMenu)
        {
            gotoMainMenu = mainMenu;
            profileState = ProfileState.fanfare;
            Helpers.PlayCymbal();
        }


        private void OnSelectCancel(object sender, EventArgs e)
        {
            this.ExitScreen();
        }

        public override void Update(float elapsedTime)
        {
            if (profileState == ProfileState.fanfare)
            {
                // Advances the shared timer, and once it reaches 1, restarts it for the done
                // phase.
                sequenceTimer = Helpers.GetDelta(elapsedTime, CONFIRMFANFARETIME, sequenceTimer);
                if (sequenceTimer >= 1)
                {
                    sequenceTimer = 0;
                    profileState = ProfileState.done;
                }
            }
            else if (profileState == ProfileState.done)
            {
                // The timer is not reset here, so once it reaches 1, NameConfirmed is called on
                // every later frame and relies on hasConfirmed to act only once.
                sequenceTimer = Helpers.GetDelta(elapsedTime, .4f, sequenceTimer);
                if (sequenceTimer >= 1)
                {
                    NameConfirmed();
                }
            }

            if (profileState == ProfileState.normal)
                normalTransition = Helpers.Clamp(normalTransition + Helpers.GetDelta(elapsedTime, .4f), 0, 1);

            base.Update(elapsedTime);
        }

        #region Choose Profile

        /// <summary>
        /// Keeps running from UpdateInput until shouldCheckProfile is cleared or the state leaves
        /// loading and normal. If no gamer is signed in on the controlling pad, it offers sign-in.
        /// If one is, it takes the gamertag as the profile name and moves on to the storage
        /// selector.
        /// </summary>
        private void UpdateSignin()
        {
            if (Guide.IsVisible)
                return;

            if (profileState != ProfileState.normal && profileState != ProfileState.loading)
                return;

            if (!shouldCheckProfile)
                return;

            SignedInGamer gamer = Gamer.SignedInGamers[(PlayerIndex)Constants.controllingIndex];

            if (gamer == null)
            {                
                // allowExit is false, so the player must answer: OK opens the sign-in Guide and
                // Cancel picks a random name.
                Popup2 profilePopup = new Popup2("", "You are not signed in. To save progress, you must be signed in.\n\nSign in now?");
                profilePopup.onOK += OnChooseProfile;
                profilePopup.onCancel += OnDeclineProfile;
                profilePopup.allowExit = false;
                ScreenManager.AddScreen(profilePopup);
                // Re-arms the storage check so that a later sign-in still reaches the device
                // selector.
                shouldCheckUserDevice = true;
            }
            else
            {
                if (gamer.Gamertag != null)
                    Constants.profileData.name = gamer.Gamertag;
                
                Constants.shouldCheckSignIn = true;
                ChooseStorageDevice();
            }
        }

        private void OnDeclineProfile(object sender, EventArgs e)
        {
            Constants.profileData.name = Helpers.GetRandomName();
            shouldCheckProfile = false;
            Constants.shouldCheckSignIn = true;
            GotoNormal();
        }

        private void OnChooseProfile(object sender, EventArgs e)
        {
            if (Guide.IsVisible)
                return;
            try
            {
                // Opens the Guide sign-in with one pane and online-only set to false, and swallows
                // any exception. If sign-in succeeds, the next UpdateSignin call finds the gamer.
                Guide.ShowSignIn(1, false);
            }
            catch { }
        }

        #region Get Storage

        private void ChooseStorageDevice()
        {
            if (Guide.IsVisible)
                return;

            if (!shouldCheckUserDevice)
                return;
            try
            {
                // The selector runs asynchronously, and StorageCallback runs when it closes. While
                // it is open, Guide.IsVisible keeps UpdateSignin and this method from opening it
                // again.
                Guide.BeginShowStorageDeviceSelector((PlayerIndex)Constants.controllingIndex, StorageCallback, null);
            }
            catch { }
        }

        /// <summary>
        /// Runs when the device selector closes. A connected device loads the profile and applies
        /// its portrait and volumes. The screen then goes to normal if LoadProfile reported a
        /// change through hasModified, and otherwise goes straight to the fanfare toward the main
        /// menu. Any other result asks whether to try again, and all exceptions are swallowed.
        /// </summary>
        private void StorageCallback(IAsyncResult result)
        {
            
            try
            {
                StorageDevice device = Guide.EndShowStorageDeviceSelector(result);
                if (device != null && device.IsConnected && result != null && result.IsCompleted)
                {
                    if (hasLoadedProfile)
                        return;
                    hasLoadedProfile = true;
                    shouldCheckUserDevice = false;
                    StorageManager.SetUserDevice(device);
                                            
                    bool hasModified;
                    Constants.profileData = StorageManager.LoadProfile(out hasModified);
                    portraitIndex = Constants.profileData.portraitIndex;
                    TalnoNo.Assets.audioManager.SetMusicVolume(Constants.profileData.musicVolume);
                    TalnoNo.Assets.audioManager.SetSoundVolume(Constants.profileData.soundVolume);

                    if (hasModified)
                        GotoNormal();
                    else
                        GotoFanfare(true);
                }
                else
                {
                    // Cleared before the popup so the selector stays closed until OnChooseStorage
                    // re-arms it. UpdateSignin, still in loading, then reopens the selector on a
                    // following frame.
                    shouldCheckUserDevice = false;
                    Popup2 popup = new Popup2("", "You have not selected a storage device. No progress or game settings will be saved.\n\nSelect a storage device now?");
                    popup.onOK += OnChooseStorage;
                    popup.onCancel += OnDeclineStorage;
                    popup.allowExit = false;
                    ScreenManager.AddScreen(popup);
                }
            }
            catch {}
        }


        /// <summary>
        /// Play continues without saving. The gamertag stays as the name, and hasLoadedProfile
        /// stays false, so NameConfirmed skips the save.
        /// </summary>
        private void OnDeclineStorage(object sender, EventArgs e)
        {
            Constants.shouldCheckSignIn = true;
            shouldCheckProfile = false;
            GotoNormal();
        }

        private void OnChooseStorage(object sender, EventArgs e)
        {
            shouldCheckUserDevice = true;
        }


        #endregion

        #endregion
        #region Input

        public override void UpdateInput(float elapsedTime, InputManager inputManager)
        {
            if (Guide.IsVisible)
                return;

            UpdateSignin();

            // Outside the normal state, A and the bumpers are ignored, though the sign-in check
            // above still runs during loading.
            if (profileState != ProfileState.normal)
                return;

            // A does the same as selecting OK: it starts a fanfare that ends in a new adventure.
            if (inputManager.PressA(Constants.controllingIndex))
            {
                GotoFanfare(false);
            }

            // Left moves forward and right moves back through the nine portraits, wrapping from 8
            // to 0 and from 0 to 8.
            if (inputManager.PressSysLeft(Constants.controllingIndex) || inputManager.PressLeftBumper(Constants.controllingIndex))
            {
                Helpers.PlaySound(Assets.sound.clickbeep);
                portraitIndex++;
                if (portraitIndex >= 9)
                    portraitIndex = 0;
            }
            else if (inputManager.PressSysRight(Constants.controllingIndex) || inputManager.PressRightBumper(Constants.controllingIndex))
            {
                Helpers.PlaySound(Assets.sound.clickbeep);
                portraitIndex--;
                if (portraitIndex < 0)
                    portraitIndex = 8;
            }
        }
        #endregion


        #region Transition
        /// <summary>
        /// Commits the profile and replaces the whole screen stack. If gotoMainMenu was set on the
        /// storage path, the main menu opens. Otherwise the adventure starts from the profile's
        /// adventureProgress.
        /// </summary>
        private void NameConfirmed()
        {
            if (hasConfirmed)
                return;
            hasConfirmed = true;
            // The chosen portrait goes into the profile before player 0 is made from it, and a
            // profile from the chosen storage device is saved so the next start loads it.
            Constants.profileData.portraitIndex = portraitIndex;
            if (hasLoadedProfile)
                StorageManager.SaveProfile(Constants.profileData);
            Helpers.ProfileChanged(Constants.controllingIndex);
            // Every screen, this one included, is removed before the next one is added.
            ScreenManager.KillAllScreens();
            if (gotoMainMenu)
                ScreenManager.AddScreen(new MainMenu());
            else
                Helpers.StartAdventure(this.ScreenManager, Constants.profileData.adventureProgress);
        }

        #endregion

        #region Draw

        /// <summary>
        /// Draws three typed fields in one row, 62 above the card center, at x offsets -267, -145
        /// and -18. They share the card's slide offset and fade.
        /// </summary>
        private void DrawExtraData(Vector2 offset)
        {
            Color darkTyping = Helpers.fadeColor(new Color(140, 130, 90), Transition);
            Vector2 center = Helpers.GetScreenCenter();
            center += offset;
            Vector2 num = center + new Vector2(-267, -62);
            Helpers.DrawString(Assets.din, pilotNumber, num, darkTyping, 0, TextAlign.leftTop, .6f);

            Vector2 date = center + new Vector2(-145, -62);
            Helpers.DrawString(Assets.din, dateString, date, darkTyping, 0, TextAlign.leftTop, .6f);

            Vector2 experience = center + new Vector2(-18, -62);
            Helpers.DrawString(Assets.din, "ANIMAL", experience, darkTyping, 0, TextAlign.leftTop, .6f);
        }

        public override void Draw(float elapsedTime)
        {
            DrawScrollingBackground(new Color(0, 30, 10));
            Vector2 center = Helpers.GetScreenCenter();

            Vector2 offset = new Vector2(0, 0);
            // The card's vertical offset follows Transition through PopLerp. Every other element
            // adds the same offset, so the card moves as one piece.
            offset.Y += Helpers.PopLerp(-300, 50, 0, Transition);

            center += offset;

            Color c = Helpers.fadeColor(Color.White, Transition);
            Helpers.Draw(Sprites.license.card, center, c, 0, 1);

            DrawExtraData(offset);


            // The name is drawn only once one exists, in solid black rather than faded.
            if (Constants.profileData != null && Constants.profileData.name != null)
            {
                Vector2 name = center + new Vector2(-267, 8);
                Helpers.DrawString(TalnoNo.Assets.serif, Constants.profileData.name, name, Color.Black, 0, TextAlign.leftTop, Constants.TEXTBOXFONTSIZE);
            }

            // The portrait wobble angle grows with portraitTransition, up to 0.04 at 1.
            float portraitRotation = Helpers.Pulse(Helpers.Lerp(0, .04f, portraitTransition), 3);

            Color col = Helpers.GetPlayerColor((Constants.controllingIndex));
            col = Helpers.fadeColor(col, Transition);
            
            Vector2 picPosition = this.picPos;
            picPosition += offset;
            // The portrait stays hidden during loading, because a loaded profile can still replace
            // portraitIndex.
            if (profileState != ProfileState.loading)
            {
                Helpers.Draw(Sprites.portraits.background, picPosition, col, portraitRotation, 1);
                Helpers.Draw(Helpers.GetPortrait(portraitIndex), picPosition, c, portraitRotation, 1);
            }

            if (profileState == ProfileState.normal)
            {
                // The arrows show only when this screen is on top and the Guide is closed. They
                // sit 110 to either side of the portrait and pulse in both position and scale.
                if (ScreenManager.IsTopScreen(this) && !Guide.IsVisible)
                {
                    Color arrowColor = Helpers.fadeColor(new Color(255, 220, 0), normalTransition);
                    float arrowScale = 1 - Helpers.Pulse(.15f, 8f);
                    Vector2 arrowPos = picPosition + new Vector2(-110, 0);
                    arrowPos.X += Helpers.Pulse(8, 8);
                    Helpers.Draw(Sprites.map.arrow, arrowPos, arrowColor, -1.57f, arrowScale);

                    Vector2 arrowPos2 = picPosition + new Vector2(110, 0);
                    arrowPos2.X -= Helpers.Pulse(8, 8);
                    Helpers.Draw(Sprites.map.arrow, arrowPos2, arrowColor, 1.57f, arrowScale);
                }

                for (int i = 0; i < MenuEntries.Count; i++)
                    MenuEntries[i].DrawButton(normalTransition, offset);
            }

            if (profileState == ProfileState.done)
            {
                // A white fill fades in with sequenceTimer during the done phase, until
                // NameConfirmed replaces the screens.
                Helpers.DrawFill(Helpers.fadeColor(Color.White, sequenceTimer));
            }
        }


        #endregion
    }
}
