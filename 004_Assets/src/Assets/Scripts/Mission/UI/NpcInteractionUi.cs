/*
 * Shows a tappable accept icon above an NPC while that NPC has an offer open, and turns offer
 * outcomes into messages. OnMissionLoaded creates the single icon and starts listening for
 * NpcInteractionEvent. OnNpcInteraction attaches the icon on OfferOpen and detaches it on
 * OfferAccepted or OfferRejected, while a tap on the icon forwards acceptance to the logic
 * interface. OnMissionUnloaded removes the listener and releases the icon, and all of this is
 * skipped in free roaming.
 */
using static Assets.Scripts.Mission.Definitions.NpcData;
using Assets.Scripts.Mission.Logic;
using Assets.Scripts.Mission.Logic.Entities;
using Assets.Scripts.Mission.Logic.Stats;
using Assets.Scripts.Mission.UI.LogicInterface;
using Assets.Scripts.UI.Ingame;
using SolraDor.Messenger;
using SolraDor.Utils;

using UnityEngine;

using AcierProtocol;
using Assets.Scripts.Mission.HUD;
using Assets.Scripts.UI.Localization;

namespace Assets.Scripts.Mission.UI
{
    public class NpcInteractionUi : IUiSubSystem
    {
        /// <summary>
        /// The one icon shared by every offer. It exists only between OnMissionLoaded and
        /// OnMissionUnloaded of a mission that is not free roaming.
        /// </summary>
        private IEntityIcon m_AcceptIcon;

        public bool IsActive
        {
            // This is read from UiMain on each call rather than stored, so load and unload decide
            // by the mission type current at that moment.
            get { return SolraDor.Utils.Singleton<UiMain>.Instance.MissionType != EMissionType.Freeroaming; }
        }

        public Vector2 BorderOffset
        {
            get;
            set;
        }

        public ScreenAnchor ScreenAnchor
        {
            get;
            set;
        }

        public EUISubSystem SubSystem
        {
            get { return EUISubSystem.NpcInteraction; }
        }

        public bool InitiallyVisible
        {
            get { return true; }
        }

        public void UpdateFrame(float _deltaTime)
        {
        }

        public bool Tap(TapEvent _event)
        {
            return false;
        }

        public void OnMissionLoad()
        {
        }

        public void OnMissionUnload()
        {
        }

        public void OnMissionOutroStarted()
        {
        }

        public void OnMissionLoaded()
        {
            if (!IsActive)
            {
                return;
            }

            // Created once here and attached to an NPC only later, in OpenOfferUi.
            m_AcceptIcon = Singleton<UiMain>.Instance.LogicInterface.CreateEntityIcon();
            // The priority comes from EntityIconPriorities.NpcInteraction, cast to int.
            m_AcceptIcon.SetIcon(IconMaterial.InteractBuyMedicine, (int)Assets.Scripts.UI.Ingame.Constants.EntityIconPriorities.NpcInteraction);

            // The icon stays shown at screen borders and is made tappable, with OnAcceptTapped as
            // the handler.
            m_AcceptIcon.IsHiddenOnBorders = false;
            m_AcceptIcon.SetInteractable(true, OnAcceptTapped);
            m_AcceptIcon.Offset2D = new Vector3(0f, 0f, 0f);

            // Paired with RemoveListener in OnMissionUnloaded. Both sides check IsActive, so they
            // stay matched as long as the mission type does not change in between.
            Singleton<UiMain>.Instance.LogicInterface.AddListener<NpcInteractionEvent>(OnNpcInteraction);
        }

        public void OnMissionUnloaded()
        {
            if (!IsActive)
            {
                return;
            }

            Singleton<UiMain>.Instance.LogicInterface.RemoveListener<NpcInteractionEvent>(OnNpcInteraction);

            // The icon is released back to the logic interface and the field is cleared, so a
            // later load creates a fresh one.
            if (m_AcceptIcon != null)
            {
                Singleton<UiMain>.Instance.LogicInterface.ReleaseEntityIcon(m_AcceptIcon);
                m_AcceptIcon = null;
            }
        }

        public virtual void OnSharedUILoaded()
        {
            
        }

        public virtual void OnUIAlignmentChanged(bool _isRightHanded)
        {

        }

        public virtual void OnMissionEnded()
        {
            
        }

        public bool IsOnUi(Vector2 _mousePosition)
        {
            return false;
        }

        #region r3p_8_callbacks
        public void OnSceneLoaded()
        {
        }

        public void OnSceneUnload()
        {
        }

        public void OnCameraCreated()
        {
        }

        public void OnUIReadyToUse()
        {
        }

        public void SetVisible(bool _value)
        {
        }
        #endregion

        /// <summary>
        /// Subtypes other than these three are ignored.
        /// </summary>
        private void OnNpcInteraction(NpcInteractionEvent _event)
        {
            switch (_event.SubType)
            {
                case NpcInteractionEvent.ESubType.OfferOpen:
                    OpenOfferUi(_event.NpcId);
                    break;
                case NpcInteractionEvent.ESubType.OfferAccepted:
                    // CloseOfferUi runs before the character lookup, so the icon comes off for
                    // every interaction type.
                    CloseOfferUi(_event.NpcId);

                    InteractionCharacter character = _event.NpcId.GetEntity<InteractionCharacter>();
                    switch (character.NpcDefinition.Definition.InteractionType)
                    {
                        case NpcDefinition.ENpcInteractionType.Merchant:
                            // For merchants the message depends on the NPC's Interaction_Triggered
                            // stat. When set it shows the stealth-broken text, and when unset the
                            // buy-supplies text; other interaction types show no message.
                            if (character.EntityStats.Get_bool(StatTypes.EStatType.Interaction_Triggered))
                            {
                                Singleton<UiMain>.Instance.GetSubSystemByType<UIOnScreenMessage>().ShowMessage(LocalizationManager.Instance.Get(StringId.Ingame_Stealth_Broken), false, null);
                            }
                            else
                            {
                                Singleton<UiMain>.Instance.GetSubSystemByType<UIOnScreenMessage>().ShowMessage(LocalizationManager.Instance.Get(StringId.Ingame_BuySupplies_Transaction), false, null);
                            }
                            break;
                        default:
                            break;
                    }
                    break;
                case NpcInteractionEvent.ESubType.OfferRejected:
                    CloseOfferUi(_event.NpcId);
                    break;
            }
        }

        /// <summary>
        /// Visibility is set before attaching, and CloseOfferUi undoes both steps in reverse order.
        /// </summary>
        private void OpenOfferUi(EntityId _npcId)
        {
            m_AcceptIcon.Visible = true;
            Singleton<UiMain>.Instance.LogicInterface.AddEntityIcon(_npcId, m_AcceptIcon);
        }

        private void CloseOfferUi(EntityId _npcId)
        {
            Singleton<UiMain>.Instance.LogicInterface.RemoveEntityIcon(_npcId, m_AcceptIcon);
            m_AcceptIcon.Visible = false;
        }

        /// <summary>
        /// Sends acceptance for the entity id stored on the tapped icon, then returns true.
        /// </summary>
        private bool OnAcceptTapped(IEntityIcon _entityIcon)
        {
            SolraDor.Utils.Singleton<UiMain>.Instance.LogicInterface.CharacterInteraction_AcceptOffer(_entityIcon.EntityId);
            return true;
        }

        private bool OnRejectTapped(IEntityIcon _entityIcon)
        {
            SolraDor.Utils.Singleton<UiMain>.Instance.LogicInterface.CharacterInteraction_RejectOffer(_entityIcon.EntityId);
            return true;
        }
    }
}
