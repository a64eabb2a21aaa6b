using Assets.Scripts.Mission.UI.LogicInterface;

namespace Assets.Scripts.UI.Ingame.Behaviours
{
    /// <summary>
    /// Contains the player unit frame behaviour.
    /// </summary>
    public class UIPlayerUnitFrameBehaviour : UIUnitFrameBehaviour
    {
        /// <summary>
        /// A part of the Unit frame is used for the notoriety.
        /// </summary>
        public UINotorietyBarBehaviour NotorietyBar;

        public override UIScreenWidgetManager.EUiScreenWidget ScreenWidgetType
        {
            get { return UIScreenWidgetManager.EUiScreenWidget.PlayerUnitFrame; }
        }

        /// <summary>
        /// Init does nothing until NotorietyBar is assigned. IsInitialized then stays false, and
        /// SetNotoriety is ignored.
        /// </summary>
        public override void Init()
        {
            if (IsInitialized)
                return;
            
            if(NotorietyBar == null)
                return;

            base.Init();
        }

        public override void SetVisibility(bool _visible)
        {
            base.SetVisibility(_visible);
            // NotorietyBar is not null-checked here or in Exclude, so it must be assigned before
            // these are called.
            NotorietyBar.SetVisibility(_visible);
        }

        public override void Exclude()
        {
            base.Exclude();
            NotorietyBar.Exclude();
        }

        /// <summary>
        /// Sets the shown notoriety.
        /// </summary>
        /// <param name="_notoriety100">The notoriety of the player, expressed in %.</param>
        /// <param name="_currentAlertLevel">Used to determine a new shown notoriety level.</param>
        public void SetNotoriety(int _notoriety100, global::AcierProtocol.EAlertLevel _currentAlertLevel)
        {
            // Notoriety updates before Init are dropped, not stored.
            if (!IsInitialized)
                return;
            
            NotorietyBar.SetNotoriety(_notoriety100, _currentAlertLevel);
        }

        /// <summary>
        /// Shows the specified _name, _healthNormalized, _notoriety100 and _currentAlertLevel.
        /// </summary>
        /// <param name="_name">The name shown.</param>
        /// <param name="_healthNormalized">The health shown, as normalized float.</param>
        /// <param name="_currentBuffs">current buffs a player might have.</param>
        /// <param name="_notoriety100">The notoriety shown, expressed in %.</param>
        /// <param name="_currentAlertLevel">Used to determine a new shown notoriety level.</param>
        public void Show(string _name, float _healthNormalized, IActiveBuff[] _currentBuffs, int _notoriety100,
            global::AcierProtocol.EAlertLevel _currentAlertLevel)
        {
            // Notoriety is applied first, then the base Show sets name, health and buffs. Before
            // Init the notoriety part has no effect.
            SetNotoriety(_notoriety100, _currentAlertLevel);
            Show(_name, _healthNormalized, _currentBuffs);
        }
    }
}
