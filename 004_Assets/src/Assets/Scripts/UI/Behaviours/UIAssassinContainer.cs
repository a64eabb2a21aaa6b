/*
 * Container for the assassin rank display that stays hidden whenever the profile has no current
 * assassin. It checks this on Awake and again each time Show is called.
 */
using Assets.Scripts.UI.State;
using UnityEngine;

namespace Assets.Scripts.UI.Behaviours
{
    public class UIAssassinContainer : MonoBehaviour
    {
        [SerializeField]
        private UIAssassinRankDisplay m_display;

        public UIAssassinRankDisplay Display
        {
            get { return m_display; }
        }

        private void Awake()
        {
            // Checked once on Awake, so a container created before an assassin exists starts
            // hidden.
            var assassin = StateManager.Instance.ProfileManager.CurrentAssassin;
            if (assassin == null)
                gameObject.SetActive(false);
        }

        public bool IsVisible
        {
            get
            {
                return this.gameObject.activeSelf;
            }
        }

        public void SetVisibility(bool _visible)
        {
            if (gameObject != null)
                gameObject.SetActive(_visible);
        }

        public void Show()
        {
            if (gameObject != null)
            {
                var assassin = StateManager.Instance.ProfileManager.CurrentAssassin;
                // Show cannot reveal the container without an assassin. SetVisibility ignores this
                // check.
                gameObject.SetActive(assassin != null);
            }
        }

        public void Hide()
        {
            if (gameObject != null)
                gameObject.SetActive(false);
        }
    }
}
