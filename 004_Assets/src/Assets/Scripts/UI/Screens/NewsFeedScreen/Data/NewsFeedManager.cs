/*
 * Gathers the news feed sources, with only a Twitter source added in the constructor, into one
 * list sorted newest first. FetchNewDataFromServer clears the list, sets a countdown to the number
 * of sources and starts each fetch. HasFinishedLoading reports when every source's fetch has
 * returned. ProcessFetchedData makes each source deliver its entries to OnUpdateFinished, which
 * sorts the list and raises OnFeedUpdated once the countdown reaches zero.
 */
using System;
using System.Collections.Generic;
using Assets.Scripts.Network;
using Assets.Scripts.UI.Localization;
using Assets.Scripts.UI.Network;
using SharedBaseLib.Core;

namespace Assets.Scripts.UI.Screens.NewsFeedScreen.Data
{
    public class NewsFeedManager
    {
        public delegate void OnFeedUpdatedEvent();

        public OnFeedUpdatedEvent OnFeedUpdated;

        private readonly BBSimpleList<NewsFeedBase> m_newsFeeds = new BBSimpleList<NewsFeedBase>(0);

        private readonly BBList<NewsFeedDataBase> m_sortedNewsFeedEntries = new BBList<NewsFeedDataBase>();

        /// <summary>
        /// Sources still to deliver; it starts at zero, so FetchCachedData fires at once before any
        /// fetch.
        /// </summary>
        private int m_waitCounterForFeedUpdate;

        public NewsFeedManager()
        {
            m_newsFeeds.Add(new NewsFeedTwitter());

            for (int i = 0; i < m_newsFeeds.Count; i++)
            {
                m_newsFeeds[i].OnUpdateFinished += OnUpdateFinished;
            }
        }

        public BBList<NewsFeedDataBase> NewsFeedEntries
        {
            get
            {
                return m_sortedNewsFeedEntries;
            }
        }

        public bool IsInitialized { get; private set; }

        public void Abandon()
        {
            for (int i = 0; i < m_newsFeeds.Count; i++)
            {
                m_newsFeeds[i].AbandonRequest();
            }
        }

        public bool HasFinishedLoading()
        {
            for (int i = 0; i < m_newsFeeds.Count; i++)
            {
                if (!m_newsFeeds[i].Finished)
                {
                    return false;
                }
            }

            return true;
        }

        public void ProcessFetchedData()
        {
            for (int i = 0; i < m_newsFeeds.Count; i++)
            {
                m_newsFeeds[i].ProcessFetchedData();
            }
        }

        public void FetchNewDataFromServer(NetworkDataStore _dataStore = null)
        {
            m_sortedNewsFeedEntries.Clear();
            m_waitCounterForFeedUpdate = m_newsFeeds.Count;

            for (int i = 0; i < m_newsFeeds.Count; i++)
            {
                m_newsFeeds[i].FetchNewDataFromServer(_dataStore);
            }
        }

        /// <summary>
        /// Raises OnFeedUpdated again for the existing list, but only when no delivery is pending.
        /// </summary>
        public void FetchCachedData()
        {
            if (m_waitCounterForFeedUpdate <= 0 && OnFeedUpdated != null)
            {
                OnFeedUpdated();
            }
        }

        private void OnUpdateFinished(BBList<NewsFeedDataBase> _newsFeeds)
        {
            m_sortedNewsFeedEntries.AddRange(_newsFeeds);
            m_waitCounterForFeedUpdate -= 1;

            // Only sources that actually deliver count down, so with one source the sort and event
            // wait until it has delivered.
            if (m_waitCounterForFeedUpdate <= 0)
            {
                m_sortedNewsFeedEntries.Sort(SortNewsFeedEntries);

                if (OnFeedUpdated != null)
                {
                    OnFeedUpdated();
                }
            }
        }

        /// <summary>
        /// Newest first: entries at 200 and 100 compare as -1, putting 200 ahead; equal times
        /// compare as 0.
        /// </summary>
        private static int SortNewsFeedEntries(NewsFeedDataBase _a, NewsFeedDataBase _b)
        {
            return _a.CreatedAt == _b.CreatedAt ? 0 : _a.CreatedAt > _b.CreatedAt ? -1 : 1;
        }
    }
}
