/*
 * An AppStateClient that stores a message when it is built and throws NotImplementedException with
 * that message from both LoadState and UpdateState, so neither call ever reaches its listener.
 */
namespace GooglePlayGames.Native
{
    using System;
    using GooglePlayGames.BasicApi;
    using GooglePlayGames.OurUtils;

    internal class UnsupportedAppStateClient : AppStateClient
    {
        private readonly string mMessage;

        internal UnsupportedAppStateClient(String message)
        {
            mMessage = Misc.CheckNotNull(message);
        }

        public void LoadState(int slot, OnStateLoadedListener listener)
        {
            throw new NotImplementedException(mMessage);
        }

        public void UpdateState(int slot, byte[] data, OnStateLoadedListener listener)
        {
            throw new NotImplementedException(mMessage);
        }
    }
}
