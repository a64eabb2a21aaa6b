/*
 * Public-field data for a ranking header: name, score icon and label, and next update timestamp.
 */
namespace Assets.Scripts.UI.MVC.Models.Rankings
{
    public class UIRankHeaderBaseModel : UIModelBase
    {
        public string Name;
        public string ScoreIcon;
        public string ScoreName;
        public long NextUpdateTimeStamp;
    }
}
