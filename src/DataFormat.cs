/*
 * Holds a player profile's name, progress, sound and music volumes, portrait choice, rumble
 * setting and unlock flags as serializable fields with defaults.
 */
using System;

namespace TalnoNo
{
    [Serializable]
    public class DataFormat
    {
        public DataFormat()
        {
        }

    }

    [Serializable]
    public class ProfileData : DataFormat
    {
        public string name = "";

        public int adventureProgress = 0;
        public int soundVolume = 100;
        public int musicVolume = 100;
        public int portraitIndex = 0;
        public bool rumble = true;
        public bool challengeUnlock = false;
        public bool infiniteUnlock = false;

        public ProfileData()
        {
        }
    }

}
