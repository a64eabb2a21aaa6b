/*
 * Fetches the Twitter timeline for the current language, either through a tracked network request
 * or through a supplied data store, and keeps the response until ProcessFetchedData delivers it
 * once. Each status becomes a NewsFeedDataTwitter whose message gets NGUI colour and url markup
 * for links, @names and #hashtags. Its icon comes from the first hashtag that matches a localized
 * hashtag from the data mapper's news feed descriptions.
 */
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;

using Assets.Scripts.Network;
using Assets.Scripts.UI.Localization;
using Assets.Scripts.UI.Network;
using Assets.Scripts.UI.State;
using Assets.Scripts.UI.Utils;

using AcierProtocol;

using SharedBaseLib.Core;

using SolraDor.Utils;

namespace Assets.Scripts.UI.Screens.NewsFeedScreen.Data
{
    public class NewsFeedTwitter : NewsFeedBase
    {
        /// <summary>
        /// Matches http and https links so each can be replaced by display and expanded forms from
        /// the status's url entities.
        /// </summary>
        private readonly Regex m_regLink =
            new Regex(@"http(s)?://([\w+?\.\w+])+([a-zA-Z0-9\~\!\@\#\$\%\^\&amp;\*\(\)_\-\=\+\\\/\?\.\:\;\'\,]*)?");

        /// <summary>
        /// Word characters after the sign only, so punctuation ends the name or tag.
        /// </summary>
        private readonly Regex m_regScreenName = new Regex(@"@\w+");

        private readonly Regex m_regHashTag = new Regex(@"#\w+");

        /// <summary>
        /// Lowercased localized hashtag mapped to the description key used as icon type; lookups
        /// prepend "#", so only texts that begin with # can match.
        /// </summary>
        private Dictionary<string, int> m_newsFeedHashTagToType;

        /// <summary>
        /// Set only for requests made through UINetworkAdaptor; the data store path keeps no token.
        /// </summary>
        private UIRequestToken m_currentRequest;

        /// <summary>
        /// Last received feed, held until ProcessFetchedData consumes it and clears it so each
        /// response is delivered once.
        /// </summary>
        private TwitterFeed FeedsToBeProcessed;

        public NewsFeedTwitter()
        {
        }

        /// <summary>
        /// Profile link built from the localized user id and used as every entry's GoToUrl.
        /// </summary>
        public static string GetTwitterAccountUrl
        {
            get
            {
                return "https://twitter.com/intent/user?user_id=" + LocalizationManager.Instance.Get(StringId.TwitterUserId);
            }
        }

        public override void AbandonRequest()
        {
            if (m_currentRequest != null)
            {
                m_currentRequest.Abandoned = true;
                m_currentRequest = null;
            }
        }

        public override void FetchNewDataFromServer(NetworkDataStore _dataStore = null)
        {
            // Without a data store the request goes through UINetworkAdaptor and can be abandoned;
            // with one, the store's dispatcher handles the callback.
            if (_dataStore == null)
            {
                m_currentRequest = UINetworkAdaptor.NetworkRequest(
                    _result => Singleton<StateManager>.Instance.ProfileManager.GetTwitterTimeline(
                        LocalizationManager.Instance.CurrentLanguage,
                        _result),
                    null,
                    OnGetTwitterTimeline);
            }
            else
            {
                _dataStore.GetTwitterTimeline(LocalizationManager.Instance.CurrentLanguage, OnGetTwitterTimeline, _dataStore.Dispatcher);
            }
        }

        public override void ProcessFetchedData()
        {
            if (FeedsToBeProcessed != null)
            {
                BBList<NewsFeedDataBase> items = new BBList<NewsFeedDataBase>();

                for (int i = 0; i < FeedsToBeProcessed.statusMessages.Length; i++)
                {
                    TwitterStatus status = FeedsToBeProcessed.statusMessages[i];

                    NewsFeedDataTwitter newsFeedData = new NewsFeedDataTwitter
                                                           {
                                                               CreatedAt = status.createdAt,
                                                               Message = FormatedTwitterFeed(status),
                                                               Status = status,
                                                               IconType = GetIconTypeFromHashTag(status.hashTagEntity),
                                                               GoToUrl = GetTwitterAccountUrl
                                                           };
                    items.Add(newsFeedData);
                }

                // Delivered even when the timeline has no statuses, so the manager still counts
                // this source down.
                CallUpdateFinished(items);

                FeedsToBeProcessed = null;
            }
        }

        /// <summary>
        /// An exception from the cast or Result() is swallowed; Finished is set either way, and
        /// FeedsToBeProcessed keeps its previous value, so a failure after processing delivers
        /// nothing.
        /// </summary>
        private void OnGetTwitterTimeline(IAsyncResult _asyncResult)
        {
            try
            {
                FeedsToBeProcessed = ((AsyncDataResult<GetTwitterTimelineResponse>)_asyncResult).Result().twitterFeed;
            }
            catch (Exception)
            {
            }

            OnDateFetchCompleted();
        }

        /// <summary>
        /// Builds the map lazily, and again on each call while it is empty, skipping keys that are
        /// not valid string ids and keeping the first key for duplicate hashtags. Both sides are
        /// lowercased, so tag "News" is looked up as "#news".
        /// </summary>
        private NewsFeedDataBase.EFeedIconType GetIconFromHashTag(string _tag)
        {
            if (m_newsFeedHashTagToType == null || m_newsFeedHashTagToType.Count == 0)
            {
                m_newsFeedHashTagToType = new Dictionary<string, int>();
                foreach (var entry in Singleton<UIDataMapper>.Instance.NewsFeedDescription)
                {
                    if (!StringId.ValidStringId(entry.Key))
                    {
                        continue;
                    }

                    string hashTag = LocalizationManager.Instance.Get(entry.Value.HashTagId).ToLower();

                    int iconType;
                    if (m_newsFeedHashTagToType.TryGetValue(hashTag, out iconType))
                    {
                        continue;
                    }

                    m_newsFeedHashTagToType.Add(hashTag, entry.Key);
                }
            }

            int iconId;
            if (m_newsFeedHashTagToType.TryGetValue("#" + _tag.ToLower(), out iconId))
            {
                return (NewsFeedDataBase.EFeedIconType)iconId;
            }

            return NewsFeedDataBase.EFeedIconType.None;
        }

        /// <summary>
        /// The first hashtag with a mapping wins; a tweet without any recognised hashtag gets
        /// General, not None.
        /// </summary>
        private NewsFeedDataBase.EFeedIconType GetIconTypeFromHashTag(TwitterHashTagEntity[] _hashTagEntity)
        {
            for (int i = 0; i < _hashTagEntity.Length; i++)
            {
                string text = _hashTagEntity[i].text;

                NewsFeedDataBase.EFeedIconType iconType = GetIconFromHashTag(text);
                if (iconType != NewsFeedDataBase.EFeedIconType.None)
                {
                    return iconType;
                }
            }

            return NewsFeedDataBase.EFeedIconType.General;
        }

        private string FormatedTwitterFeed(TwitterStatus _status)
        {
            string newStr = m_regLink.Replace(
                _status.text,
                m =>
                    {
                        string display = m.Value;
                        string expanded = string.Empty;

                        for (int i = 0; i < _status.urlEntity.Length; ++i)
                        {
                            TwitterUrlEntity entity = _status.urlEntity[i];
                            if (_status.urlEntity[i].text == display)
                            {
                                display = entity.displayUrl;
                                expanded = entity.expandedUrl;
                                break;
                            }
                        }

                        // Otherwise only display text is returned: the raw match when no entity
                        // matched, or the entity's display url when its expanded url is empty.
                        if (!string.IsNullOrEmpty(expanded))
                        {
                            return string.Format("[08A1EF][url={0}]{1}[/url][-]", expanded, display);
                        }

                        return display;
                    });

            // Replace ScreenName bodies
            newStr = m_regScreenName.Replace(
                newStr,
                m =>
                    {
                        // The @ is trimmed for the profile path while the visible text keeps it,
                        // e.g. @name links to twitter.com/name.
                        string display = m.Value;
                        return string.Format(
                            "[08A1EF][url=https://twitter.com/{0}]{1}[/url][-]",
                            display.TrimStart(new[] { '@' }),
                            display);
                    });

            newStr = m_regHashTag.Replace(
                newStr,
                m =>
                    {
                        // Same treatment for hashtags, linking to the hashtag page with the #
                        // removed.
                        string display = m.Value;
                        return string.Format(
                            "[08A1EF][url=https://twitter.com/hashtag/{0}]{1}[/url][-]",
                            display.TrimStart(new[] { '#' }),
                            display);
                    });

            return newStr;
        }
    }
}
