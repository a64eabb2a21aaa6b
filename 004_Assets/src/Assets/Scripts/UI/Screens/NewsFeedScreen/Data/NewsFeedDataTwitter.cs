/*
 * Twitter entry whose header is computed from the tweet's creation time, converted to local time
 * and formatted as date and time; assigned headers are ignored.
 */
using AcierProtocol;
using Assets.Scripts.UI.State;
using Assets.Scripts.UI.Types;

namespace Assets.Scripts.UI.Screens.NewsFeedScreen.Data
{
    public class NewsFeedDataTwitter : NewsFeedDataBase
    {
        public TwitterStatus Status;

        public override string Header
        {
            get
            {
                return new UIDate(ServerTimeManager.ToLocalTimeMilliseconds(Status.createdAt), UIDate.EDisplayType.DateTime,
                                  UIDate.ETimeFormat.Normal).ToString();
            }
        }
    }
}
