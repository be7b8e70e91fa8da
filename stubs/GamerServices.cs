// Stand-in for the XNA Game Studio 2.0 framework (not the real library): gamer services with one
// signed-in profile (pad One, not a guest, signed in to Live), and the Guide. The store stand-in
// always answers unpaid: IsTrialMode is true, and nothing in the program turns it off. Showing the
// store opens the Guide, which closes by itself 120 frames (about two seconds) later. There is one
// storage device, so the storage selector chooses it at once.
using System;
using System.Collections.Generic;
using System.Threading;
using Microsoft.Xna.Framework.Storage;

namespace Microsoft.Xna.Framework.GamerServices
{
    public class GamerServicesComponent : GameComponent
    {
        public GamerServicesComponent(Game game) : base(game) { }
    }

    public abstract class Gamer
    {
        static readonly SignedInGamerCollection signedInGamers =
            new SignedInGamerCollection(new List<SignedInGamer> { new SignedInGamer(PlayerIndex.One) });

        public static SignedInGamerCollection SignedInGamers => signedInGamers;
    }

    public class SignedInGamer : Gamer
    {
        internal SignedInGamer(PlayerIndex playerIndex)
        {
            PlayerIndex = playerIndex;
        }

        public PlayerIndex PlayerIndex { get; }
        public bool IsGuest => false;
        public bool IsSignedInToLive => true;
    }

    public class SignedInGamerCollection : IEnumerable<SignedInGamer>
    {
        readonly List<SignedInGamer> gamers;

        internal SignedInGamerCollection(List<SignedInGamer> gamers)
        {
            this.gamers = gamers;
        }

        public int Count => gamers.Count;

        public IEnumerator<SignedInGamer> GetEnumerator() => gamers.GetEnumerator();

        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator() => gamers.GetEnumerator();
    }

    public static class Guide
    {
        const int FramesOpen = 120;

        static bool isTrialMode = true;
        static int framesLeftOpen;

        public static bool IsTrialMode => isTrialMode;

        public static bool IsVisible => framesLeftOpen > 0;

        /// <summary>Shows the store to a pad; nothing is bought. The Guide stays open for a while.</summary>
        public static void ShowMarketplace(PlayerIndex player)
        {
            Console.WriteLine("store: shown to pad " + player + "; nothing was bought");
            framesLeftOpen = FramesOpen;
        }

        /// <summary>Counts down the open Guide, once a frame.</summary>
        internal static void Advance()
        {
            if (framesLeftOpen > 0) framesLeftOpen--;
        }

        public static IAsyncResult BeginShowStorageDeviceSelector(PlayerIndex player, AsyncCallback callback, object state)
        {
            SelectorResult result = new SelectorResult(state);
            callback?.Invoke(result);
            return result;
        }

        public static StorageDevice EndShowStorageDeviceSelector(IAsyncResult result) => new StorageDevice();

        class SelectorResult : IAsyncResult
        {
            internal SelectorResult(object state)
            {
                AsyncState = state;
            }

            public object AsyncState { get; }
            public WaitHandle AsyncWaitHandle { get; } = new ManualResetEvent(true);
            public bool CompletedSynchronously => true;
            public bool IsCompleted => true;
        }
    }
}
