/*
 * A HUD button for the movement profile: it shows an icon for the current walk, run or flee state
 * and swaps its background between up and down sprites while pressed. On release over itself it
 * raises OnTapChangeMoveProfile. Init hands the flee skill to the embedded flee button and resets
 * the state to None. HandleStateChange then filters and stores new states and redraws the icon,
 * which also decides whether the flee button is visible. Handedness changes mirror the anchors and
 * the background only when the alignment actually flips.
 */
using LogicInterface = Assets.Scripts.Mission.UI.LogicInterface;
using Assets.Scripts.Mission.UI;
using Assets.Scripts.Mission.Utilities;
using Assets.Scripts.UI.Ingame.Behaviours.Skills;
using UnityEngine;

namespace Assets.Scripts.UI.Ingame.Behaviours
{
    public class UIMovementBehaviour : UIBaseBehaviour
    {
        /// <summary>
        /// Listeners get no profile argument; they must read CurrentState themselves.
        /// </summary>
        public delegate void ChangeMoveProfile();

        [SerializeField]
        private UIWidget                    m_movementWidget        = null;
        [SerializeField]
        private UISkillFleeButtonBehaviour  m_fleeButton            = null;
        [SerializeField]
        private UISprite                    m_movementButtonBackground;
        [SerializeField]
        private UISprite                    m_movementIcon;
        [SerializeField]
        private UISprite                    m_movementBackground;
        /// <summary>
        /// Raised only on release, and only while the button shows intended movement and the
        /// pointer is still over it (unless the hover check is skipped); with no subscriber the
        /// call is skipped.
        /// </summary>
        public ChangeMoveProfile            OnTapChangeMoveProfile;

        /// <summary>
        /// The "up" or "down" suffix is appended, giving for example "hud_btn_toggle_down" while
        /// pressed.
        /// </summary>
        private const string c_spriteButtonNamePrefix   = "hud_btn_toggle_";
        /// <summary>
        /// The lower-cased profile name is appended, so Run gives "hud_icon_walk_toggle_run" and
        /// None gives "hud_icon_walk_toggle_none".
        /// </summary>
        private const string c_spriteIconNamePrefix     = "hud_icon_walk_toggle_";
        /// <summary>
        /// Replaces the flee icon when the flee skill is not enabled.
        /// </summary>
        private const string c_fleeSpriteIconName       = "hud_icon_walk_toggle_flee_grey";

        /// <summary>
        /// Chased is drawn as Run and is accepted only while the current state is Flee.
        /// </summary>
        public enum EProfile
        {
            None,
            Walk,
            Run,
            Flee,
            Chased
        }

        public override UIScreenWidgetManager.EUiScreenWidget ScreenWidgetType { get { return UIScreenWidgetManager.EUiScreenWidget.Movement; } }
        public EProfile CurrentState                    { get; private set; }
        public UIWidget MovementWidget                  { get { return m_movementWidget; } }

        public override void OnUIAlignmentChanged(bool _isRightHanded)
        {
            // Mirroring is its own inverse, so it must run once per actual flip; repeating it for
            // the same handedness would undo the previous mirror.
            if (_isRightHanded != IsLastRightHandedAlignment)
            {
                Utils.UIUtil.ToggleLeftAndRightAnchorPoints(m_movementWidget);

                var backgroundTransform     = m_movementBackground.transform;
                var backgroundLocalPosition = backgroundTransform.localPosition;
                // Negating x mirrors the background across its parent's origin; negating only the
                // quaternion's z turns a pure z rotation of 30 degrees into -30 degrees.
                backgroundLocalPosition.x   = backgroundLocalPosition.x * -1;
                backgroundTransform.localPosition = backgroundLocalPosition;
                var backgroundLocalRotation = backgroundTransform.localRotation;
                backgroundLocalRotation.z   = backgroundLocalRotation.z * -1;
                backgroundTransform.localRotation = backgroundLocalRotation;

                // The collider follows the moved anchors so the touch area matches the new layout.
                m_movementWidget.ResizeCollider();
            }
            base.OnUIAlignmentChanged(_isRightHanded);
        }

        /// <summary>
        /// Resets the background to the up sprite without touching state or firing the tap
        /// callback.
        /// </summary>
        public void ClearPressedState()
        {
            UpdateButtonBackground(false);
        }

        /// <summary>
        /// Repeating the same state returns early. Chased is dropped unless already fleeing, so
        /// Walk then Chased stays Walk, while Flee then Chased switches and shows the Run icon.
        /// </summary>
        public void HandleStateChange(EProfile _newState)
        {
            if (CurrentState == _newState)
            {
                return;
            }

            if (CurrentState != EProfile.Flee && _newState == EProfile.Chased)
            {
                return;
            }

            CurrentState = _newState;
            UpdateMovementIcon();
        }

        /// <summary>
        /// The icon is not redrawn here; it keeps its old sprite until HandleStateChange receives a
        /// state other than None.
        /// </summary>
        public void Init(Enum<LogicInterface.SkillTypes> _skillFleeFromCombat)
        {
            m_fleeButton.Init(_skillFleeFromCombat);
            CurrentState = EProfile.None;

            UpdateButtonBackground(false);
        }

        public UISkillButtonBaseBehaviour GetFleeSkillButton()
        {
            return m_fleeButton;
        }

        public void Show()
        {
            gameObject.SetActive(true);
        }
        public void Exclude()
        {
            gameObject.SetActive(false);
        }

        public void UpdateMovementIcon()
        {
            // Chased maps to Run for both the sprite and flee button visibility.
            var movementType = CurrentState == EProfile.Chased ? EProfile.Run : CurrentState;

            m_fleeButton.gameObject.SetActive(movementType == EProfile.Flee);

            var spriteName = c_spriteIconNamePrefix + movementType.ToString().ToLower();
            // A disabled flee skill shows the grey flee icon instead of
            // "hud_icon_walk_toggle_flee".
            if (movementType == EProfile.Flee && false == m_fleeButton.IsSkillEnabled)
            {
                spriteName = c_fleeSpriteIconName;
            }
            m_movementIcon.spriteName = spriteName;
        }

        /// <summary>
        /// Unity calls this in the editor when inspector values change; the alignment guard keeps
        /// it from mirroring again unless handedness differs.
        /// </summary>
        private void OnValidate()
        {
            OnUIAlignmentChanged(IsRightHandedAlignment);
        }

        /// <summary>
        /// The single-argument form matches NGUI's press message and always requires the release to
        /// happen over this button.
        /// </summary>
        public void OnPress(bool _isPressed)
        {
            OnPress(_isPressed, true);
        }

        public void OnPress(bool _isPressed, bool _checkHover)
        {
            // In Flee with the skill disabled the button is inert: presses never show the down
            // sprite and taps never fire, but a release still forces the up sprite.
            var showingIntendedMovement = CurrentState != EProfile.Flee || m_fleeButton.IsSkillEnabled;
            if (showingIntendedMovement)
            {
                if (_isPressed == false)
                {
                    // Passing false for _checkHover lets a caller fire the tap wherever the
                    // pointer is released.
                    if (UICamera.hoveredObject == gameObject || !_checkHover)
                    {
                        if (OnTapChangeMoveProfile != null)
                        {
                            OnTapChangeMoveProfile();
                        }
                    }
                }
                UpdateButtonBackground(_isPressed);
            }
            else if (_isPressed == false)
            {
                UpdateButtonBackground(false);
            }
        }

        /// <summary>
        /// While dragging, the down sprite shows only as long as the pointer stays over this
        /// button, so sliding off looks released.
        /// </summary>
        private void OnDrag()
        {
            UpdateButtonBackground(UICamera.hoveredObject == gameObject);
        }

        private void UpdateButtonBackground(bool _pressed)
        {
            m_movementButtonBackground.spriteName = c_spriteButtonNamePrefix + (_pressed ? "down" : "up");
        }
    }
}
