/*
 * Plays the fly-to-target animations for rewards gained in the UI: coins, item icons, textures and
 * mystery-box contents travel from a start object to a wallet icon, a header button or an explicit
 * end object. Each public entry point takes a pooled widget of the right kind, sets its sprite or
 * texture, then hands it to one of three private StartReciveAnimation overloads. Those overloads
 * attach the particle widget, the sound and the completion callback. For currency rewards the
 * completion is chained through the wallet handler, so the wallet counter tweens only after the
 * icon arrives. Pools get one instance each in Awake, grow on demand and are emptied in OnDestroy.
 */
using UnityEngine;
using System.Collections.Generic;
using Assets.Scripts.UI.Behaviours.Buttons;
using Assets.Scripts.UI.ScreenManager;
using Assets.Scripts.UI.Screens;
using Assets.Scripts.UI.Utils.Extensions;
using Assets.Scripts.UI.Utils.Extensions.Shop;
using AcierProtocol;
using SolraDor.Utils;
using Assets.Scripts.Audio;

namespace Assets.Scripts.UI.Behaviours
{
  /// <summary>
  /// Needs a GameObject that can parent the pooled widgets, and all five prefab fields below must
  /// be assigned, because Awake instantiates one of each.
  /// </summary>
  public class UIRecivedItemManager : MonoBehaviour
  {
    /// <summary>
    /// Each prefab field feeds exactly one pool through its own CreateNew method.
    /// </summary>
    [SerializeField]
    private UIRecivedItem m_reciveItemPrefab;

    [SerializeField]
    private UIRecivedCoins m_reciveCoinPrefab;
        
    [SerializeField]
    private UIRecivedFromMysteryBox m_recivedFromMysteryBoxToSlot;

    [SerializeField]
    private UIRecivedFromMysteryBox m_recivedItemFromMysteryBoxToInventory;

    [SerializeField]
    private UIRecivedResourceFromMysteryBox m_recivedResourceFromMysteryBoxToInventory;

    /// <summary>
    /// True while any coin widget is active, or while any item widget is active and was flagged as
    /// a currency reward by CreateAnimationCallbackOrder. The three mystery-box pools are not
    /// checked.
    /// </summary>
    public bool IsCoinAnimationPlaying
    {
      get
      {
        for(int i = 0;i < m_coinPool.Count;i++)
        {
          if(m_coinPool[i].gameObject.activeSelf)
            return true;
        }
        for(int i = 0;i < m_itemPool.Count;i++)
        {
          if(m_itemPool[i].gameObject.activeSelf && m_itemPool[i].IsResourceReward)
            return true;
        }
        return false;
      }
    }

    /// <summary>
    /// Each pool keeps every instance ever created for its prefab. An entry's activeSelf is its
    /// only busy flag, and nothing in this class activates or deactivates it.
    /// </summary>
    private readonly List<UIRecivedItem> m_itemPool = new List<UIRecivedItem>();
    private readonly List<UIRecivedCoins> m_coinPool = new List<UIRecivedCoins>();
    private readonly List<UIRecivedFromMysteryBox> m_mysteryBoxToSlotPool = new List<UIRecivedFromMysteryBox>();
    private readonly List<UIRecivedFromMysteryBox> m_mysteryBoxItemToInventoryPool = new List<UIRecivedFromMysteryBox>();
    private readonly List<UIRecivedResourceFromMysteryBox> m_mysteryBoxResourceToInventoryPool = new List<UIRecivedResourceFromMysteryBox>();

    /// <summary>
    /// Lists only widgets started through the mystery-box-to-slot path. Each one is removed by its
    /// own completion callback.
    /// </summary>
    private List<UIRecivedBase> m_currentObjects = new List<UIRecivedBase>();

    /// <summary>
    /// _sendToInventory picks the MissionsContracts header when true and the Social header when
    /// false. For hard, soft or social currency the end target is still the matching wallet icon. A
    /// null resource plays nothing.
    /// </summary>
    public void StartReciveCoinAnimation(Resource _resource,GameObject _startTarget,UIWidget _effectWidget,bool _showLargeCoin,EventDelegate.Callback _animationFinished = null,EventDelegate.Callback _resourceMovedFinished = null,bool _sendToInventory = true)
    {
      if(_resource != null)
      {
        UIRecivedCoins baseObject = GetFreeRecivedCoinObject();
        baseObject.SetSpriteData(_resource.type,_showLargeCoin);
        StartReciveAnimation(baseObject,_startTarget,_resource,_effectWidget,_animationFinished,_resourceMovedFinished,true,_sendToInventory ? UIButtonHeader.EHeaderType.MissionsContracts : UIButtonHeader.EHeaderType.Social);
      }
    }

    /// <summary>
    /// Uses the same routing and null check as the coin method, but shows a portrait texture in an
    /// item widget instead of a currency sprite.
    /// </summary>
    public void StartReciveItemCoinAnimation(Resource _resource,GameObject _startTarget,UIWidget _effectWidget,UIPortraitTexture _texture,EventDelegate.Callback _animationFinished = null,EventDelegate.Callback _resourceMovedFinished = null,bool _sendToInventory = true)
    {
      if(_resource != null)
      {
        UIRecivedItem baseObject = GetFreeRecivedItemObject();
        baseObject.SetTextureData(_texture);
        StartReciveAnimation(baseObject,_startTarget,_resource,_effectWidget,_animationFinished,_resourceMovedFinished, true,_sendToInventory? UIButtonHeader.EHeaderType.MissionsContracts : UIButtonHeader.EHeaderType.Social);
      }
    }

    /// <summary>
    /// The sound is played here because the to-slot StartReciveAnimation overload plays none
    /// itself.
    /// </summary>
    public void StartReciveMysteryBoxToSlotAnimation(UIPortraitTexture _texture,GameObject _startTarget,GameObject _endTarget,Quality.EQuality _quality,EventDelegate.Callback _animationFinished = null)
    {
      AudioManager.Instance.Play(Singleton<AudioGameIds>.Instance.ac_sfx_ui_generic_animmovement);

      UIRecivedFromMysteryBox baseObject = GetFreeMysteryBoxToSlot();
      baseObject.SetTextureData(_texture);
      StartReciveAnimation(baseObject,_startTarget,_endTarget,_quality,_animationFinished);
    }

    /// <summary>
    /// Passes a null resource, so the end target is always the chosen header's placeholder. It also
    /// passes meetInCenter as true, which makes CreateAnimationCallbackOrder return
    /// _animationFinished unchanged, so _resourceMovedFinished is never invoked.
    /// </summary>
    public void StartMysteryBoxItemToInventoryAnimation(UIPortraitTexture _texture, GameObject _startTarget, UIWidget _effectWidget, EventDelegate.Callback _animationFinished = null,EventDelegate.Callback _resourceMovedFinished = null, bool _sendToInventory = true)
    {
      UIRecivedFromMysteryBox baseObject = GetFreeMysteryBoxItemToInventory();
      baseObject.SetTextureData(_texture);
      StartReciveAnimation(baseObject,_startTarget,null,_effectWidget,_animationFinished,_resourceMovedFinished,true,_sendToInventory ? UIButtonHeader.EHeaderType.MissionsContracts : UIButtonHeader.EHeaderType.Social,true);
    }

    /// <summary>
    /// Always requests the large icon. Because meetInCenter is true, no wallet wait is registered,
    /// yet a currency still targets its wallet icon. For example, 50 SoftCurrency flies to SoftIcon
    /// and only _animationFinished runs.
    /// </summary>
    public void StartMysteryBoxResourceToInventoryAnimation(Resource _resource,GameObject _startTarget,UIWidget _effectWidget,bool _showLargeCoin,EventDelegate.Callback _animationFinished = null,EventDelegate.Callback _resourceMovedFinished = null,bool _sendToInventory = true)
    {
      if(_resource != null)
      {
        UIRecivedResourceFromMysteryBox baseObject = GetFreeMysteryBoxResourceToInventory();
        baseObject.SetSpriteData(_resource.type,true);
        StartReciveAnimation(baseObject,_startTarget,_resource,_effectWidget,_animationFinished,_resourceMovedFinished,true,_sendToInventory ? UIButtonHeader.EHeaderType.MissionsContracts : UIButtonHeader.EHeaderType.Social,true);
      }
    }

    /// <summary>
    /// The caller chooses the header directly. With no resource, the widget always ends on that
    /// header's CenterPlaceHolder.
    /// </summary>
    public void StartReciveTextureAnimation(UITexture _texture, GameObject _startTarget, UIWidget _effectWidget, UIButtonHeader.EHeaderType _target, EventDelegate.Callback _animationFinished = null, EventDelegate.Callback _resourceMovedFinished = null)
    {
      UIRecivedItem baseObject = GetFreeRecivedItemObject();
      baseObject.SetTextureData(_texture);
      StartReciveAnimation(baseObject,_startTarget,null,_effectWidget,_animationFinished,_resourceMovedFinished, true,_target,false);
    }

    /// <summary>
    /// A resource is attached only when sending to inventory and the bundle's loot has a resource
    /// template; its minResource is what the wallet tweens by. Otherwise the resource is null and
    /// the widget flies to the header chosen by GetButtonTargetFromShopBundle.
    /// </summary>
    public void StartReciveItemAnimation(ShopBundle _shopBundle,GameObject _startTarget,UIWidget _effectWidget,EventDelegate.Callback _animationFinished = null,bool _showReceiveEffect = true,EventDelegate.Callback _resourceMovedFinished = null,bool _sendToInventory = true)
    {
      UIRecivedItem baseObject = GetFreeRecivedItemObject();
      baseObject.SetTextureData(_shopBundle);
      
      LootTemplate.ResourceTemplate resourceTemplate = _shopBundle.payout.lootTemplates.GetFirstResourceTemplate();

      Resource resource = null;
      if(resourceTemplate != null && _sendToInventory)
      {
        resource = resourceTemplate.minResource;
      }

      UIButtonHeader.EHeaderType target = GetButtonTargetFromShopBundle(_sendToInventory,_shopBundle);

      StartReciveAnimation(baseObject,_startTarget, resource, _effectWidget,_animationFinished, _resourceMovedFinished, _showReceiveEffect,target);
    }

    /// <summary>
    /// Works like the bundle overload, but the texture and resource come from _lootTemplate. The
    /// bundle is used only to pick the header.
    /// </summary>
    public void StartReciveItemAnimation(ShopBundle _shopBundle, LootTemplate _lootTemplate, GameObject _startTarget, UIWidget _effectWidget, EventDelegate.Callback _animationFinished = null, bool _showReceiveEffect = true, EventDelegate.Callback _resourceMovedFinished = null, bool _sendToInventory = true)
    {
      UIRecivedItem baseObject = GetFreeRecivedItemObject();
      baseObject.SetTextureData(_lootTemplate);

      Resource resource = null;
      if (_lootTemplate.resourceTemplate != null && _sendToInventory)
      {
        resource = _lootTemplate.resourceTemplate.minResource;
      }

      UIButtonHeader.EHeaderType target = GetButtonTargetFromShopBundle(_sendToInventory, _shopBundle);

      StartReciveAnimation(baseObject,_startTarget,resource,_effectWidget,_animationFinished,_resourceMovedFinished,_showReceiveEffect,target);
    }
    
    /// <summary>
    /// Defaults to the Assassin header. There is no resource, so no wallet chaining happens.
    /// </summary>
    public void StartReciveItemAnimation(UIPortraitTexture _texture,GameObject _startTarget,UIWidget _effectWidget,EventDelegate.Callback _animationFinished = null,EventDelegate.Callback _resourceMovedFinished = null,UIButtonHeader.EHeaderType _headerTarget = UIButtonHeader.EHeaderType.Assassin)
    {
      UIRecivedItem baseObject = GetFreeRecivedItemObject();
      baseObject.SetTextureData(_texture);
      StartReciveAnimation(baseObject,_startTarget,null,_effectWidget,_animationFinished,_resourceMovedFinished, true,_headerTarget);
    }

    /// <summary>
    /// Flies to an explicit end object. The sound is played here because the overload it calls
    /// plays none.
    /// </summary>
    public void StartReciveItemAnimation(UIPortraitTexture _texture, GameObject _startTarget, GameObject _endTarget, UIWidget _effectWidget, EventDelegate.Callback _animationFinished = null)
    {
      AudioManager.Instance.Play(Singleton<AudioGameIds>.Instance.ac_sfx_ui_generic_animmovement);

      UIRecivedItem baseObject = GetFreeRecivedItemObject();
      baseObject.SetTextureData(_texture);
      StartReciveAnimation(baseObject, _startTarget, _endTarget, _effectWidget, _animationFinished, true);
    }

    /// <summary>
    /// Only widgets started through StartReciveMysteryBoxToSlotAnimation are in m_currentObjects,
    /// so only those are stopped.
    /// </summary>
    public void ForceStopAnimation()
    {
      for (int i = 0; i < m_currentObjects.Count; ++i)
      {
        m_currentObjects[i].ForceStopAnimation();
      }
    }

    /// <summary>
    /// Creates one instance per pool so that the first request of every kind reuses an existing
    /// widget instead of instantiating one.
    /// </summary>
    private void Awake()
    {
      CreateNewRecivedItemObject();
      CreateNewRecivedCoinObject();
      CreateNewMysteryBoxToSlotObject();
      CreateNewMysteryBoxItemToInventoryObject();
      CreateNewMysteryBoxResourceToInventoryObject();
    }

    /// <summary>
    /// Clears the pooled children with the ClearChildren transform extension, then empties every
    /// pool list.
    /// </summary>
    private void OnDestroy()
    {
      gameObject.transform.ClearChildren();
      m_itemPool.Clear();
      m_coinPool.Clear();
      m_mysteryBoxToSlotPool.Clear();
      m_mysteryBoxItemToInventoryPool.Clear();
      m_mysteryBoxResourceToInventoryPool.Clear();
    }

    /// <summary>
    /// Shared path for resource and header targets. If the widget has a particle tool, the tool is
    /// pointed at _effectWidget for the flight and reset to null on arrival. _meetInCenter is
    /// passed to the widget and also turns off wallet chaining.
    /// </summary>
    private void StartReciveAnimation(UIRecivedBase _baseObject,GameObject _startTarget,Resource _resource,UIWidget _effectWidget,EventDelegate.Callback _animationFinished,EventDelegate.Callback _resourceMovedFinished,bool _showReceiveEffect,UIButtonHeader.EHeaderType _headerTarget = UIButtonHeader.EHeaderType.Assassin,bool _meetInCenter = false)
    {
      AudioManager.Instance.Play(Singleton<AudioGameIds>.Instance.ac_sfx_ui_generic_animmovement);

      ParticleEffectsToolDynamic effectTool = null;
      if(_effectWidget != null)
      {
        effectTool = _baseObject.GetComponent<ParticleEffectsToolDynamic>();
        if(effectTool != null)
        {
          effectTool.SetWidget(_effectWidget, _showReceiveEffect);
        }
      }

      // Must run before StartAnimation. For currencies it registers the wallet wait and sets
      // IsResourceReward, which IsCoinAnimationPlaying reads.
      EventDelegate.Callback onFinished = CreateAnimationCallbackOrder(_baseObject,_resource,_animationFinished,_resourceMovedFinished, !_meetInCenter);
      // The end target is resolved now, at the start of the flight, from the resource type or else
      // the header.
      _baseObject.StartAnimation(_startTarget,GetEndTargetFromShopBundle(_resource,_headerTarget),() =>
      {
        if(effectTool != null)
        {
          effectTool.SetWidget(null,true);
        }
        if(onFinished != null)
        {
          onFinished();
        }
      } ,_meetInCenter);
    }

    /// <summary>
    /// Variant with an explicit end object. There is no resource, so the completion is
    /// _animationFinished directly, and no sound is played here.
    /// </summary>
    private void StartReciveAnimation(UIRecivedBase _baseObject, GameObject _startTarget, GameObject _endTarget, UIWidget _effectWidget, EventDelegate.Callback _animationFinished, bool _showReceiveEffect)
    {
      ParticleEffectsToolDynamic effectTool = null;
      if (_effectWidget != null)
      {
        effectTool = _baseObject.GetComponent<ParticleEffectsToolDynamic>();
        if (effectTool != null)
        {
          effectTool.SetWidget(_effectWidget,_showReceiveEffect);
        }
      }

      _baseObject.StartAnimation(_startTarget, _endTarget, () =>
      {
        if (effectTool != null)
        {
          effectTool.SetWidget(null, true);
        }
        if (_animationFinished != null)
        {
          _animationFinished();
        }
      },false);
    }

    /// <summary>
    /// Plays the quality effect on the first free to-slot widget, then animates _baseObject and
    /// tracks it in m_currentObjects until its completion callback removes it.
    /// </summary>
    private void StartReciveAnimation(UIRecivedBase _baseObject,GameObject _startTarget,GameObject _endTarget, Quality.EQuality _quality,EventDelegate.Callback _animationFinished)
    {
      GetFreeMysteryBoxToSlot().PlayMysteryBoxEffects(_quality);

      _baseObject.StartAnimation(_startTarget,_endTarget,() =>
        {
          if(_animationFinished != null)
            _animationFinished();
          m_currentObjects.Remove(_baseObject);
        },false);

      m_currentObjects.Add(_baseObject);
    }

    /// <summary>
    /// Returns the callback to run when the flight ends. For hard, soft or social currency with
    /// _animate true, it flags the widget, tells the wallet to wait for an external animation, and
    /// returns a wrapper. The wrapper runs _resourceMovedFinished, lifts the wait and asks the
    /// wallet to tween the currency. Every other case returns _animationFinished as it is, so
    /// _resourceMovedFinished is dropped.
    /// </summary>
    private static EventDelegate.Callback CreateAnimationCallbackOrder(UIRecivedBase _baseObject,Resource _resource,EventDelegate.Callback _animationFinished,EventDelegate.Callback _resourceMovedFinished,bool _animate)
    {
      EventDelegate.Callback callback = _animationFinished;
      if(_resource != null && _animate)
      {
        switch(_resource.type)
        {
          case EResourceType.HardCurrency:
          case EResourceType.SoftCurrency:
          case EResourceType.SocialCurrency:
            _baseObject.IsResourceReward = true;
            Singleton<UIScreenManager>.Instance.SceneData.UIMenuBars.WalletHandler.RegisterWaitForExternalAnimation();
            callback = () =>
            {
              if (_resourceMovedFinished != null)
              {
                _resourceMovedFinished();
              }

              UIWalletHandler wallet = Singleton<UIScreenManager>.Instance.SceneData.UIMenuBars.WalletHandler;
              wallet.UnregisterWaitForExternalAnimation();
              // For example, a 100 HardCurrency reward sets up a tween of the hard counter by 100,
              // and _animationFinished is handed to the wallet as its callback rather than called
              // here.
              wallet.SetupTweenCurrencyCallback(_resource.type, _resource.amount, _animationFinished); 
            };
            break;
        }
      }
      return callback;
    }

    /// <summary>
    /// Currency resources target the matching wallet icon. A null resource or any other type
    /// targets the header button's CenterPlaceHolder. Returns null if the header manager or the
    /// header is missing.
    /// </summary>
    private static GameObject GetEndTargetFromShopBundle(Resource _resource,UIButtonHeader.EHeaderType _headerType = UIButtonHeader.EHeaderType.Assassin)
    {
      if(_resource != null)
      {
        switch(_resource.type)
        {
          case EResourceType.HardCurrency:
            return Singleton<UIScreenManager>.Instance.SceneData.UIMenuBars.WalletHandler.HardIcon.gameObject;
          case EResourceType.SoftCurrency:
            return Singleton<UIScreenManager>.Instance.SceneData.UIMenuBars.WalletHandler.SoftIcon.gameObject;
          case EResourceType.SocialCurrency:
            return Singleton<UIScreenManager>.Instance.SceneData.UIMenuBars.WalletHandler.SocialIcon.gameObject;
        }
      }

      UIButtonHeaderManager headerManager = Singleton<UIScreenManager>.Instance.SceneData.UIMenuBars.ButtonHeaderManager;
      if(headerManager != null)
      {
        UIButtonHeader header = headerManager.GetButtonByHeaderType(_headerType);
        if(header != null)
        {
          return header.CenterPlaceHolder.gameObject;
        }
      }

      return null;
    }

    /// <summary>
    /// When sending to inventory, location or mission-type entitlement bundles and bundles with a
    /// heroic rank payout go to MissionsContracts, and all other bundles go to Assassin. When not
    /// sending to inventory, the result is Social.
    /// </summary>
    private UIButtonHeader.EHeaderType GetButtonTargetFromShopBundle(bool _sendToInventory ,ShopBundle _bundle)
    {
      if(_sendToInventory)
      {
        if (_bundle.IsLocationEntitlementBundle() ||
              _bundle.IsMissionTypeEntitlementBundle() ||
              _bundle.HasHeroicRankPayout())
        {
          return UIButtonHeader.EHeaderType.MissionsContracts;
        }
        return UIButtonHeader.EHeaderType.Assassin;
      }
      return UIButtonHeader.EHeaderType.Social;
    }

    /// <summary>
    /// Returns the first inactive pooled widget. If every widget is active, it instantiates a new
    /// one and appends it, so the pool only grows.
    /// </summary>
    private UIRecivedItem GetFreeRecivedItemObject()
    {
      for(int i = 0;i < m_itemPool.Count;i++)
      {
        if(!m_itemPool[i].gameObject.activeSelf)
        {
          return m_itemPool[i];
        }
      }
      return CreateNewRecivedItemObject();
    }

    /// <summary>
    /// Same first-inactive-or-create lookup, for coin widgets.
    /// </summary>
    private UIRecivedCoins GetFreeRecivedCoinObject()
    {
      for(int i = 0;i < m_coinPool.Count;i++)
      {
        if(!m_coinPool[i].gameObject.activeSelf)
        {
          return m_coinPool[i];
        }
      }
      return CreateNewRecivedCoinObject();
    }

    /// <summary>
    /// Same lookup, for mystery-box-to-slot widgets. Also used to pick the widget that plays the
    /// quality effect.
    /// </summary>
    private UIRecivedFromMysteryBox GetFreeMysteryBoxToSlot()
    {
      for(int i = 0;i < m_mysteryBoxToSlotPool.Count;i++)
      {
        if(!m_mysteryBoxToSlotPool[i].gameObject.activeSelf)
        {
          return m_mysteryBoxToSlotPool[i];
        }
      }
      return CreateNewMysteryBoxToSlotObject();
    }

    /// <summary>
    /// Same lookup, for mystery-box item-to-inventory widgets.
    /// </summary>
    private UIRecivedFromMysteryBox GetFreeMysteryBoxItemToInventory()
    {
      for(int i = 0;i < m_mysteryBoxItemToInventoryPool.Count;i++)
      {
        if(!m_mysteryBoxItemToInventoryPool[i].gameObject.activeSelf)
        {
          return m_mysteryBoxItemToInventoryPool[i];
        }
      }
      return CreateNewMysteryBoxItemToInventoryObject();
    }

    /// <summary>
    /// Same lookup, for mystery-box resource-to-inventory widgets.
    /// </summary>
    private UIRecivedResourceFromMysteryBox GetFreeMysteryBoxResourceToInventory()
    {
      for(int i = 0;i < m_mysteryBoxResourceToInventoryPool.Count;i++)
      {
        if(!m_mysteryBoxResourceToInventoryPool[i].gameObject.activeSelf)
        {
          return m_mysteryBoxResourceToInventoryPool[i];
        }
      }
      return CreateNewMysteryBoxResourceToInventoryObject();
    }

    /// <summary>
    /// NGUITools.AddChild instantiates the prefab under this GameObject. The new widget joins the
    /// pool at once and counts as free whenever it is inactive.
    /// </summary>
    private UIRecivedItem CreateNewRecivedItemObject()
    {
      UIRecivedItem reward = NGUITools.AddChild(gameObject, m_reciveItemPrefab.gameObject).GetComponent<UIRecivedItem>();
      m_itemPool.Add(reward);
      return reward;
    }

    private UIRecivedCoins CreateNewRecivedCoinObject()
    {
      UIRecivedCoins reward = NGUITools.AddChild(gameObject, m_reciveCoinPrefab.gameObject).GetComponent<UIRecivedCoins>();
      m_coinPool.Add(reward);
      return reward;
    }

    private UIRecivedFromMysteryBox CreateNewMysteryBoxToSlotObject()
    {
      UIRecivedFromMysteryBox reward = NGUITools.AddChild(gameObject,m_recivedFromMysteryBoxToSlot.gameObject).GetComponent<UIRecivedFromMysteryBox>();
      m_mysteryBoxToSlotPool.Add(reward);
      return reward;
    }

    private UIRecivedFromMysteryBox CreateNewMysteryBoxItemToInventoryObject()
    {
      UIRecivedFromMysteryBox reward = NGUITools.AddChild(gameObject,m_recivedItemFromMysteryBoxToInventory.gameObject).GetComponent<UIRecivedFromMysteryBox>();
      m_mysteryBoxItemToInventoryPool.Add(reward);
      return reward;
    }

    private UIRecivedResourceFromMysteryBox CreateNewMysteryBoxResourceToInventoryObject()
    {
      UIRecivedResourceFromMysteryBox reward = NGUITools.AddChild(gameObject,m_recivedResourceFromMysteryBoxToInventory.gameObject).GetComponent<UIRecivedResourceFromMysteryBox>();
      m_mysteryBoxResourceToInventoryPool.Add(reward);
      return reward;
    }
  }
}
