/*
 * Assassin preview view whose properties pass text straight to its labels and set the background
 * color. StartAnimation runs a coroutine that snaps the named clip to its first frame and plays
 * it. The coroutine then polls at each end of frame until the Animation component stops, and
 * finally calls the optional callback. If the GameObject is deactivated mid-play, Unity stops the
 * coroutine and the callback never runs.
 */
using System.Collections;
using Assets.Scripts.UI.Utils.Development;
using Assets.Scripts.UI.Utils.Extensions;
using UnityEngine;

namespace Assets.Scripts.UI.MVC.UIView.Assassin
{
    using Animation = UnityEngine.Animation;
    public class UIAssassinAndEquipmentPreviewView : UIViewPresenterBase
    {
        [CheckAssigned] [SerializeField] protected Animation     m_mainAnimation;
        [CheckAssigned] [SerializeField] protected UIExtendedLabel        m_playerName;
        [CheckAssigned] [SerializeField] protected UIExtendedLabel        m_assassinName;
        [CheckAssigned] [SerializeField] protected UIExtendedLabel        m_heroicRank;
        [CheckAssigned] [SerializeField] protected UIExtendedLabel        m_assassinClass;
        [CheckAssigned] [SerializeField] protected UIExtendedLabel        m_leaderboardRank;
        [CheckAssigned] [SerializeField] protected UISprite       m_background;

        public string PlayerName
        {
            get { return m_playerName.text; }
            set { m_playerName.text = value; }
        }

        public string AssassinName
        {
            get { return m_assassinName.text; }
            set { m_assassinName.text = value; }
        }

        public string AssassinClass
        {
            get { return m_assassinClass.text; }
            set { m_assassinClass.text = value; }
        }

        public string HeroicRank
        {
            get { return m_heroicRank.text; }
            set { m_heroicRank.text = value; }
        }

        public string LeaderboardRank
        {
            get { return m_leaderboardRank.text; }
            set { m_leaderboardRank.text = value; }
        }

        public Color BackgroundColor
        {
            get { return m_background.color; }
            set { m_background.color = value; }
        }

        public void StartAnimation(string _name, System.Action _callback = null)
        {
            // The coroutine runs on this MonoBehaviour, so it is tied to this object's active
            // state.
            StartCoroutine(OnStartAnimation(_name, _callback));
        }

        private IEnumerator OnStartAnimation(string _name, System.Action _callback = null)
        {
            // Sampling at time 0 makes the first rendered frame the clip's start pose, not a pose
            // left over from an earlier animation.
            m_mainAnimation.SampleAnimation(0f, _name);
            m_mainAnimation.Play(_name);

            var wait = new WaitForEndOfFrame();
            // isPlaying is true while any clip on the component plays, so the wait lasts until
            // every clip has stopped.
            while (m_mainAnimation.isPlaying)
            {
                yield return wait;
            }

            _callback?.Invoke();
        }
    }
}
