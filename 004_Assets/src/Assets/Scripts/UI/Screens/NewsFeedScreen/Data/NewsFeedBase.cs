/*
 * Base for one news feed source. A subclass fetches asynchronously and calls OnDateFetchCompleted
 * to set Finished. Later, in ProcessFetchedData, it passes its parsed entries to
 * CallUpdateFinished, which raises OnUpdateFinished when a handler is attached.
 */
using Assets.Scripts.Network;
using Assets.Scripts.UI.Network;
using SharedBaseLib.Core;

namespace Assets.Scripts.UI.Screens.NewsFeedScreen.Data
{
    public abstract class NewsFeedBase
    {
        public delegate void OnUpdateFinishedEvent(BBList<NewsFeedDataBase> _newsFeeds);

        public OnUpdateFinishedEvent OnUpdateFinished;

        public NewsFeedBase()
        {
            Finished = false;
        }

        /// <summary>
        /// Only the constructor and OnDateFetchCompleted set it, so once true it stays true for
        /// later fetches on the same instance.
        /// </summary>
        public bool Finished { get; private set; }

        public abstract void FetchNewDataFromServer(NetworkDataStore _dataStore = null);

        public abstract void ProcessFetchedData();

        public virtual void AbandonRequest()
        {
            // Do nothing here
        }

        protected void OnDateFetchCompleted()
        {
            Finished = true;
        }

        protected void CallUpdateFinished(BBList<NewsFeedDataBase> _items)
        {
            if (OnUpdateFinished != null)
            {
                OnUpdateFinished(_items);
            }
        }
    }
}
