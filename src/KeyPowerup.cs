/*
 * A key-sprite powerup that unlocks challenge mode. Collecting it sets the profile's unlock flag
 * and saves the profile before the base handling runs. Its popup step adds an unlock popup after
 * the base work.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;
using static TalnoNo.Sprites;

namespace TalnoNo
{
    public class KeyPowerup : Powerup
    {
        public KeyPowerup()
        {
            this.sprite = Sprites.bubble.key;
        }

        public override void GotPowerup()
        {
            // Saved immediately on pickup, so the unlock is written to storage right away.
            Constants.profileData.challengeUnlock = true;
            StorageManager.SaveProfile(Constants.profileData);

            base.GotPowerup();
        }

        public override void PopupDelay()
        {
            base.PopupDelay();
            Assets.screenManager.AddScreen(new UnlockPopup(Resource.MenuChallengeunlockTitle, Resource.MenuChallengeunlockDesc));
        }


    }
}
