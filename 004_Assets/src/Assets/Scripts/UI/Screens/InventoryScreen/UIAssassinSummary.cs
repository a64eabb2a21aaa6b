namespace Assets.Scripts.UI.Screens.InventoryScreen
{
    using AcierProtocol;
    using Assets.Scripts.UI.Localization;
    using Assets.Scripts.UI.State;
    using Assets.Scripts.UI.Utils.Extensions;
    using SharedBaseLib.Core;
    using UnityEngine;

    /// <summary>
    /// Script responsible for setting up summary about player.
    /// </summary>
    public class UIAssassinSummary : MonoBehaviour
    {
        #region Variable exposed in editor

        /// <summary>
        /// Label to show assasin health value.
        /// </summary>
        [SerializeField]
        private UIExtendedLabel m_healtLabel;

        /// <summary>
        /// Label to show assasin's weapons value.
        /// </summary>
        [SerializeField]
        private UIExtendedLabel m_weaponLabel;

        /// <summary>
        /// Label to show assasins's armour value.
        /// </summary>
        [SerializeField]
        private UIExtendedLabel m_armourLabel;

        /// <summary>
        /// Label to show assasin's power value.
        /// </summary>
        [SerializeField]
        private UIExtendedLabel m_powerLabel;

        #endregion

        #region Private fields

        /// <summary>
        /// Assassin to show summary for.
        /// </summary>
        private Assassin m_assassin;

        /// <summary>
        /// Have to update summary in Update.
        /// </summary>
        private bool m_updateSummeryOnUpdate;

        #endregion

        #region Properties

        /// <summary>
        /// Gets current assassin.
        /// </summary>
        private Assassin Assassin
        {
            get
            {
                // An explicitly set assassin wins; otherwise the profile's current assassin is
                // used.
                if (m_assassin != null)
                {
                    return m_assassin;
                }

                return StateManager.Instance.ProfileManager.CurrentAssassin;
            }
        }

        #endregion

        #region Public methods

        /// <summary>
        /// Sets assassin to show summary for.
        /// </summary>
        /// <param name="_assassin">Assassin to show summary for, null if current assassin should be used.</param>
        public void SetAssassin(Assassin _assassin)
        {
            // Passing null falls back to the current assassin. The labels refresh immediately.
            m_assassin = _assassin;
            UpdateSummary();
        }

        #endregion

        #region MonoBehaviour

        /// <summary>
        /// Called when class has been initialized.
        /// </summary>
        private void Awake()
        {
        }

        /// <summary>
        /// Called when object is enabled.
        /// </summary>
        private void OnEnable()
        {
            // Subscribed only while enabled, so changes made while disabled are missed.
            StateManager.Instance.ProfileManager.OnAssassinChange.Add(OnAssassinChange);
            StateManager.Instance.ProfileManager.OnInventoryUpdate += OnInventoryUpdated;

            // Changes missed while disabled are covered by queueing one refresh for the next
            // Update.
            m_updateSummeryOnUpdate = true;
        }

        /// <summary>
        /// Called when object is disabled.
        /// </summary>
        private void OnDisable()
        {
            StateManager.Instance.ProfileManager.OnAssassinChange.Remove(OnAssassinChange);
            StateManager.Instance.ProfileManager.OnInventoryUpdate -= OnInventoryUpdated;
        }

        /// <summary>
        /// Called each frame.
        /// </summary>
        private void Update()
        {
            if (m_updateSummeryOnUpdate)
            {
                m_updateSummeryOnUpdate = false;
                UpdateSummary();
            }
        }

        #endregion

        /// <summary>
        /// Called when assassin has been changed.
        /// </summary>
        /// <param name="_params">Additional params.</param>
        private void OnAssassinChange(params object[] _params)
        {
            UpdateSummary();
        }

        /// <summary>
        /// Called when inventory has been updated.
        /// </summary>
        /// <param name="_new">New elements.</param>
        /// <param name="_old">Old elements.</param>
        /// <param name="_newSize">New size.</param>
        /// <param name="_oldSize">Old size.</param>
        private void OnInventoryUpdated(InventoryElement[] _new, InventoryElement[] _old, int _newSize, int _oldSize)
        {
            UpdateSummary();
        }

        /// <summary>
        /// Updates summary.
        /// </summary>
        private void UpdateSummary()
        {
            // With no assassin the labels keep their previous text.
            if (Assassin != null)
            {
                AssassinSummary summary = Assassin.GetSummary();

                m_healtLabel.text = LocalizationManager.Instance.GetDecimal(summary.Health);
                m_weaponLabel.text = LocalizationManager.Instance.GetDecimal(summary.Damage);
                m_armourLabel.text = LocalizationManager.Instance.GetDecimal(summary.Armour);
                // Power is shown as an integer; the other three values are shown as decimals.
                m_powerLabel.text = LocalizationManager.Instance.GetInteger(summary.Power);
            }
        }
    }
}
