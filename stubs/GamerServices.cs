// Stands in for XNA 4.0's Microsoft.Xna.Framework.GamerServices (Guide, Gamer, SignedInGamer,
// GamerPrivileges), which MonoGame lacks. Only the members the game calls are here. There is no
// overlay, no Xbox LIVE and no marketplace: the game stays a trial unless a test's own code sets
// Guide.IsTrialMode to false.
using System;
using System.Threading;
using Microsoft.Xna.Framework.Storage;

namespace Microsoft.Xna.Framework.GamerServices
{
    public static class Guide
    {
        /// <summary>
        /// True: nothing here can buy or unlock the full game. Only a test may set it false.
        /// </summary>
        public static bool IsTrialMode { get; set; } = true;

        /// <summary>No guide overlay is ever shown.</summary>
        public static bool IsVisible
        {
            get { return false; }
        }

        /// <summary>
        /// Signs in the one local player at once. This machine has one person at it, so that
        /// gamer answers for every PlayerIndex (the game asks with whichever controller pressed
        /// Start, Constants.controllingIndex, or the buying player's index).
        /// </summary>
        public static void ShowSignIn(int paneCount, bool onlineOnly)
        {
            Gamer.SignIn();
        }

        /// <summary>There is no marketplace: no purchase is made and IsTrialMode stays as it is.</summary>
        public static void ShowMarketplace(PlayerIndex player)
        {
        }

        public static IAsyncResult BeginShowStorageDeviceSelector(PlayerIndex player, AsyncCallback callback, object state)
        {
            return BeginShowStorageDeviceSelector(callback, state);
        }

        /// <summary>
        /// Chooses the save folder at once (see StorageDevice) and calls the callback before
        /// returning, with a completed result.
        /// </summary>
        public static IAsyncResult BeginShowStorageDeviceSelector(AsyncCallback callback, object state)
        {
            SelectorResult result = new SelectorResult(new StorageDevice(StorageDevice.ChosenFolder()), state);
            if (callback != null)
                callback(result);
            return result;
        }

        public static StorageDevice EndShowStorageDeviceSelector(IAsyncResult result)
        {
            SelectorResult selector = result as SelectorResult;
            if (selector == null)
                throw new ArgumentException("Not a storage device selector result.", "result");
            return selector.Device;
        }

        private sealed class SelectorResult : IAsyncResult
        {
            private ManualResetEvent waitHandle;

            public SelectorResult(StorageDevice device, object state)
            {
                Device = device;
                AsyncState = state;
            }

            public StorageDevice Device { get; private set; }
            public object AsyncState { get; private set; }
            public bool CompletedSynchronously { get { return true; } }
            public bool IsCompleted { get { return true; } }

            public WaitHandle AsyncWaitHandle
            {
                get
                {
                    if (waitHandle == null)
                        waitHandle = new ManualResetEvent(true);
                    return waitHandle;
                }
            }
        }
    }

    public abstract class Gamer
    {
        private static readonly SignedInGamerCollection signedInGamers = new SignedInGamerCollection();

        /// <summary>Empty until Guide.ShowSignIn.</summary>
        public static SignedInGamerCollection SignedInGamers
        {
            get { return signedInGamers; }
        }

        public string Gamertag { get; protected set; }

        /// <summary>
        /// The gamertag is the TALNONO_GAMERTAG environment setting, or else the user's login name.
        /// </summary>
        internal static void SignIn()
        {
            string tag = Environment.GetEnvironmentVariable("TALNONO_GAMERTAG");
            if (string.IsNullOrEmpty(tag))
                tag = Environment.UserName;
            signedInGamers.Gamer = new SignedInGamer(tag);
        }
    }

    public sealed class SignedInGamer : Gamer
    {
        internal SignedInGamer(string gamertag)
        {
            Gamertag = gamertag;
            Privileges = new GamerPrivileges();
        }

        public GamerPrivileges Privileges { get; private set; }
    }

    public sealed class GamerPrivileges
    {
        /// <summary>
        /// True, so the game goes on to ShowMarketplace, which buys nothing.
        /// </summary>
        public bool AllowPurchaseContent
        {
            get { return true; }
        }
    }

    public sealed class SignedInGamerCollection
    {
        internal SignedInGamer Gamer;

        /// <summary>
        /// The signed-in gamer for any of the four indexes, or null before sign-in. An index
        /// outside One..Four throws, as the game expects (Helpers.BuyGame).
        /// </summary>
        public SignedInGamer this[PlayerIndex index]
        {
            get
            {
                if (index < PlayerIndex.One || index > PlayerIndex.Four)
                    throw new ArgumentOutOfRangeException("index");
                return Gamer;
            }
        }
    }
}
