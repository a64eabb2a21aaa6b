/*
 * Data for one news feed entry: creation time used for sorting, icon category, link target, and
 * overridable header and message that start as empty strings.
 */
using Assets.Scripts.UI.Localization;
using AcierProtocol;

namespace Assets.Scripts.UI.Screens.NewsFeedScreen.Data
{
    public class NewsFeedDataBase
    {
        public long CreatedAt;

        public EFeedIconType IconType;

        public string GoToUrl = string.Empty;

        public NewsFeedDataBase()
        {
            Header = string.Empty;
            Message = string.Empty;
        }

        public virtual string Header { get; set; }

        public virtual string Message { get; set; }

        public enum EFeedIconType
        {
            /// <summary>
            /// None marks a hashtag with no mapping; NewsFeedTwitter casts mapper keys to these
            /// values, so the integers must line up with those keys.
            /// </summary>
            None = -1,
            General = 0,
            News = 1,
            Maintenance = 2,
            Shop = 3,
            Contest = 4,
            FAQ = 5,
            Poll = 6,
            Quote = 7,
            Tip = 8
        }
    }
}
