/*
 * Represents one selectable class card. It fills the card's name, three description lines and
 * image from the class description of its class type, and shows a locked look when
 * ClassLockedStateHelper reports the class locked. A navigation component calls GetActivated and
 * GetDeActivated to highlight and scale the card. SetBlocked and SetStaticViewing turn interaction
 * off. Active records whether the card is highlighted, and that decides whether deactivation plays
 * the shrink tween. The lock state is recomputed at Start and on each Init, and it decides whether
 * the choose button and dark tint appear.
 */
using static AcierProtocol.Assassin;
using UnityEngine;
using Assets.Scripts.UI.Helpers;
using Assets.Scripts.UI.Localization;
using Assets.Scripts.UI.Utils;
using SolraDor.Utils;

public class ClassChooseContainer : MonoBehaviour
{
    [SerializeField]
    private TweenScale      m_tweenScale;

    [SerializeField]
    private UISprite        m_highLight;

    [SerializeField]
    private BoxCollider     m_activateBoxCollider;

    [SerializeField]
    private GameObject      m_chooseButton;

    [SerializeField]
    private GameObject      m_bigChooseButton;

    [SerializeField]
    private EClassTypeId    m_classType;

    [SerializeField]
    private UISprite        m_darkTint;

    [SerializeField]
    private UISprite        m_lockGraphic;

    [SerializeField]
    private UIExtendedLabel m_className;

    [SerializeField]
    private UIExtendedLabel m_description1;

    [SerializeField]
    private UIExtendedLabel m_description2;

    [SerializeField]
    private UIExtendedLabel m_description3;
 
    [SerializeField]
    private UIExtendedLabel m_comingSoonLabel;

    [SerializeField]
    private UISprite        m_classImage;

    /// <summary>
    /// Written only by UpdateLockedStat. It decides the choose button and, when unblocked, the dark
    /// tint.
    /// </summary>
    private bool m_isLocked = false;

    public UIEventTrigger ActivateTabTrigger;

    /// <summary>
    /// Right anchor offset applied to the lock graphic while locked. The offset is reset to 0 when
    /// unlocked.
    /// </summary>
    private const int k_lockAnchorValue = 41;

    public bool Active
    {
        get;
        private set;
    }

    /// <summary>
    /// Both choose buttons are hidden either way. Blocking forces the tint on and disables clicks.
    /// Unblocking restores the tint only for locked cards and re-enables clicks.
    /// </summary>
    public void SetBlocked(bool _value)
    {
        m_chooseButton.SetActive(false);
        m_bigChooseButton.SetActive(false);

        if(!_value)
        {
            m_darkTint.gameObject.SetActive(m_isLocked);
            m_activateBoxCollider.enabled = true;
        }
        else
        {
            m_darkTint.gameObject.SetActive(true);
            m_activateBoxCollider.enabled = false;
        }

    }

    /// <summary>
    /// Display-only mode: no tint, no click collider and no choose buttons, whatever the lock
    /// state.
    /// </summary>
    public void SetStaticViewing()
    {
        m_darkTint.gameObject.SetActive(false);
        m_activateBoxCollider.enabled = false;
        m_chooseButton.SetActive(false);
        m_bigChooseButton.SetActive(false);
    }

    private void Awake()
    {
    }

    private void Start()
    {
        this.UpdateLockedStat();
    }

    public void Init()
    {
        // Rebuilds the card for the class type already set in the serialized field.
        this.Init(this.m_classType);
    }

    public void Init( EClassTypeId _classType )
    {
        m_classType = _classType;
        
        // Indexed by the type's integer value. DescriptionId must hold at least three entries for
        // the three lines below.
        ClassDescription classDesc = Singleton<UIDataMapper>.Instance.AssassinClassDescriptions[(int)m_classType];

        m_className.text = LocalizationManager.Instance.Get(classDesc.NameId);
        m_description1.text = LocalizationManager.Instance.Get((StringId)classDesc.DescriptionId[0]);
        m_description2.text = LocalizationManager.Instance.Get((StringId)classDesc.DescriptionId[1]);
        m_description3.text = LocalizationManager.Instance.Get((StringId)classDesc.DescriptionId[2]);
        m_classImage.spriteName = classDesc.AvatarCreation;

        // The lock state depends on the type, so it is recomputed after the type changes.
        this.UpdateLockedStat();
    }

    public void GetActivated()
    {
        // Locked cards still get the highlight and scale-up but no choose button.
        m_chooseButton.SetActive(!m_isLocked);
        
        m_highLight.alpha = 1f;

        m_tweenScale.from = Vector3.one;
        m_tweenScale.to = new Vector3(1.1f, 1.1f, 0f);
        m_tweenScale.ResetToBeginning();
        m_tweenScale.PlayForward();
        
        // The active card cannot be clicked again until GetDeActivated re-enables its collider.
        m_activateBoxCollider.enabled = false;

        Active = true;
    }

    public void GetDeActivated( bool _playAnimation = true)
    {
        m_chooseButton.SetActive(false);

        m_highLight.alpha = 0f;

        if(_playAnimation)
        {
            // The shrink tween plays only for a card that was active. Start deactivates every card
            // while none is active, so no tween plays then.
            if (this.Active)
            {
                m_tweenScale.from = new Vector3(1.1f, 1.1f, 1f);
                m_tweenScale.to = Vector3.one;
                m_tweenScale.ResetToBeginning();
                m_tweenScale.PlayForward();
            }
        }
        else
        {
            // Without animation, an inactive card snaps its scale value to one instead of
            // tweening.
            m_tweenScale.from = Vector3.one;
            if (!Active)
            {
                m_tweenScale.value = Vector3.one;
            }
        }

        Active = false;
        m_activateBoxCollider.enabled = true;
    }

    public void UpdateLockedStat()
    {
        // Filled by the helper; used only when the card is locked.
        Assets.Scripts.UI.Utils.ClassEntitlementDescription desc;

        m_isLocked = Assets.Scripts.UI.Helpers.ClassLockedStateHelper.GetClassTypeLocked(this.m_classType, out desc);

        if( m_isLocked )
        {
            // A locked card shows the description's localized text in the coming-soon label in
            // place of the three description lines.
            string lockedDescription = LocalizationManager.Instance.Get(desc.DescriptionUnlocked);
            this.m_lockGraphic.rightAnchor.absolute = ClassChooseContainer.k_lockAnchorValue;
            this.m_lockGraphic.gameObject.SetActive(true);
            this.m_darkTint.gameObject.SetActive(true);
            this.m_chooseButton.SetActive(false);
            this.m_comingSoonLabel.gameObject.SetActive(true);
            this.m_comingSoonLabel.text = lockedDescription;
            this.m_description1.gameObject.SetActive(false);
            this.m_description2.gameObject.SetActive(false);
            this.m_description3.gameObject.SetActive(false);
        }
        else
        {
            this.m_lockGraphic.rightAnchor.absolute = 0;
            this.m_lockGraphic.gameObject.SetActive(false);
            this.m_darkTint.gameObject.SetActive(false);
            this.m_comingSoonLabel.gameObject.SetActive(false);
            this.m_description1.gameObject.SetActive(true);
            this.m_description2.gameObject.SetActive(true);
            this.m_description3.gameObject.SetActive(true);
        }
        
    }
}
