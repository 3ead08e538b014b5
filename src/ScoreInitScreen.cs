using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.GamerServices;


namespace TalnoNo
{
    ///Asks the player to pick a storage device for the high score tables
    class ScoreInitScreen : Screen
    {

        bool shouldCheckStorage = true;
        

        public ScoreInitScreen()
        {

        }





        public override void Initialize()
        {
            base.Initialize();

        }

        public override void Exited()
        {
            // Scores are loaded on exit, after a device has been set or declined, so they are read
            // from whichever device was chosen.
            Constants.challengeScores = StorageManager.LoadChallengeScores();
            Constants.infiniteScores = StorageManager.LoadInfiniteScores();
            base.Exited();
        }




        public override void Update(float elapsedTime)
        {
            base.Update(elapsedTime);

        }
        




        //When the high score storage device has been set up or declined
        void GoToNextScreen()
        {
            // Cleared first so that no selector is opened again between this exit and the screen's
            // removal.
            shouldCheckStorage = false;
            ExitScreen();
            ScreenManager.AddScreen(new LogoScreen());
        }

        void UpdateStorageSelect()
        {
            //Don't show it again we're already waiting for an answer.
            if (Guide.IsVisible) return;

            //We don't check again once it's already been picked or the player declines
            if (shouldCheckStorage == false) return;

            //The built in storage device selector may throw an exception.
            //We have to catch it to prevent a crash.
            try { Guide.BeginShowStorageDeviceSelector(StorageCallback, null); }
            catch { }
        }

        void StorageCallback(IAsyncResult result)
        {
            try
            {
                Microsoft.Xna.Framework.Storage.StorageDevice storageDevice;
                // Runs on the Guide's completion thread. The result is null when the player
                // cancels the selector.
                storageDevice = Guide.EndShowStorageDeviceSelector(result);

                if (storageDevice != null && storageDevice.IsConnected)
                {
                    //Initialize with the selected device.
                    StorageManager.SetHighScoreDevice(storageDevice);
                    GoToNextScreen();
                }
                else
                {
                    //Show warning
                    Popup2 warning = new Popup2("", "You have not selected a storage device for high score tables. No high scores will be saved.\n\nSelect a storage device now?");
                    warning.onOK += OnChooseStorage;
                    warning.onCancel += OnDeclineStorage;
                    // The warning has no B exit, so the player must answer yes or no.
                    warning.allowExit = false;
                    
                    ScreenManager.AddScreen(warning);
                }
            }
            catch { }
        }

        void OnDeclineStorage(object sender, EventArgs e)
        {
            GoToNextScreen();
        }

        void OnChooseStorage(object sender, EventArgs e)
        {
            //The storage device selector is shown again on the next input update.
        }




        public override void UpdateInput(float elapsedTime, InputManager inputManager)
        {
            UpdateStorageSelect();
        }





        public override void Draw(float elapsedTime)
        {
            Helpers.DrawFill(Color.White);
            

        }

    }
}
