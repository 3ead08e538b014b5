using System;
using System.IO;
using System.Xml.Serialization;
using Microsoft.Xna.Framework.Storage;

namespace TalnoNo
{
    /// <summary>
    /// Keeps the profile and the two high score tables as XML files on the storage devices the
    /// player chose (NewProfileMenu for the profile, ScoreInitScreen for the scores). With no
    /// device nothing is written, and a file that is missing or unreadable counts as none.
    /// </summary>
    static class StorageManager
    {
        const string PROFILEFILE = "profile.xml";
        const string CHALLENGEFILE = "challengescores.xml";
        const string INFINITEFILE = "infinitescores.xml";

        static readonly XmlSerializer profileSerializer = new XmlSerializer(typeof(ProfileData));
        static readonly XmlSerializer scoreSerializer = new XmlSerializer(typeof(ScoreArray));

        static StorageDevice userDevice;
        static StorageDevice highScoreDevice;

        public static void SetUserDevice(StorageDevice device)
        {
            userDevice = device;
        }

        public static void SetHighScoreDevice(StorageDevice device)
        {
            highScoreDevice = device;
        }

        /// <summary>
        /// Returns the saved profile with isNew false. With no saved profile it returns a fresh
        /// one under the current profile's name (NewProfileMenu has put the gamertag there) with
        /// isNew true, and NewProfileMenu then lets the player choose a portrait. Never null.
        /// </summary>
        public static ProfileData LoadProfile(out bool isNew)
        {
            ProfileData profile = (ProfileData)Load(userDevice, PROFILEFILE, profileSerializer);
            isNew = profile == null;
            if (profile == null)
            {
                profile = new ProfileData();
                if (Constants.profileData != null && Constants.profileData.name != null)
                    profile.name = Constants.profileData.name;
            }
            return profile;
        }

        public static void SaveProfile(ProfileData profile)
        {
            Save(userDevice, PROFILEFILE, profileSerializer, profile);
        }

        public static ScoreArray LoadChallengeScores()
        {
            return LoadScores(CHALLENGEFILE);
        }

        public static ScoreArray LoadInfiniteScores()
        {
            return LoadScores(INFINITEFILE);
        }

        public static void SaveChallengeScores(ScoreArray scores)
        {
            Save(highScoreDevice, CHALLENGEFILE, scoreSerializer, scores);
        }

        public static void SaveInfiniteScores(ScoreArray scores)
        {
            Save(highScoreDevice, INFINITEFILE, scoreSerializer, scores);
        }

#if XBOX
        /// <summary>
        /// The names of the profiles on the user device: there is one profile file, so at most one.
        /// </summary>
        public static string[] ProfileList()
        {
            ProfileData profile = (ProfileData)Load(userDevice, PROFILEFILE, profileSerializer);
            return profile == null ? new string[0] : new string[] { profile.name };
        }
#endif

        /// <summary>
        /// With no saved table, an empty one (Constants.MAXHIGHSCORES entries that score 0).
        /// </summary>
        static ScoreArray LoadScores(string file)
        {
            ScoreArray saved = (ScoreArray)Load(highScoreDevice, file, scoreSerializer);
            return saved != null ? saved : new ScoreArray();
        }

        static object Load(StorageDevice device, string file, XmlSerializer serializer)
        {
            if (device == null || !device.IsConnected)
                return null;
            try
            {
                using (FileStream stream = File.OpenRead(Path.Combine(device.Folder, file)))
                    return serializer.Deserialize(stream);
            }
            // Missing, unreadable or not our XML (Deserialize wraps that in InvalidOperationException).
            catch (Exception e) when (e is IOException || e is UnauthorizedAccessException || e is InvalidOperationException)
            {
                return null;
            }
        }

        static void Save(StorageDevice device, string file, XmlSerializer serializer, object data)
        {
            if (device == null || !device.IsConnected)
                return;
            Directory.CreateDirectory(device.Folder);
            using (FileStream stream = File.Create(Path.Combine(device.Folder, file)))
                serializer.Serialize(stream, data);
        }
    }
}
