/*
 * Decides which screen a screen-change request should really open. A request for AssassinSelection
 * is redirected to MysteryBox while the profile has a mystery box open and no tutorial is active.
 * Any other request, or a closed mystery box, returns the id unchanged.
 */
using SolraDor.Utils;
using AcierProtocol;
using Assets.Scripts.Mission.UI;
using Assets.Scripts.Network;
using Assets.Scripts.UI.Network;
using Assets.Scripts.UI.State;
using Assets.Scripts.UI.Utils.Extensions;
using System;
using UnityEngine;

namespace Assets.Scripts.UI.ScreenManager
{
    public class UIScreenChangerHelper : MonoBehaviour
    {
        public static EScreenID IsScreenChangeValid(EScreenID _ScreenID)
        {
            EScreenID screenIDToUse = _ScreenID;
            // Mystery box logic
            if (Singleton<StateManager>.Instance.ProfileManager.Profile.IsMysteryBoxOpen() && screenIDToUse == EScreenID.AssassinSelection)
            {
                // With no mystery box chain loaded yet, the original id is returned and a blocking
                // network request fetches the chain. If that request succeeds, the callback stores
                // the chain. When the box type is not Mystery and no tutorial is active, the
                // callback then opens MysteryBox itself.
                if (Singleton<StateManager>.Instance.CurrentChain == null)
                {
                    UINetworkAdaptor.BlockedNetworkRequest(
                    (AsyncCallback _asyncRequest) =>
                    {
                        Singleton<StateManager>.Instance.ProfileManager.GetMysteryBoxInfo(_asyncRequest, null);
                    },
                    null,
                    (IAsyncResult _result) => 
                    {
                        if (!_result.IsError())
                        {
                            Singleton<StateManager>.Instance.CurrentChain = ((AsyncDataResult<GetMysteryBoxInfoResponse>)_result).Result().mysteryBoxChain;
                            
                            if (Singleton<StateManager>.Instance.CurrentChain.mysteryBoxType != EMysteryBoxType.Mystery && !SolraDor.Utils.Singleton<UiMain>.Instance.TutorialManager.IsTutorialActive)
                            {
                                UIScreenManager.Instance.ChangeScreen(EScreenID.MysteryBox, new UITweenHandle(null, null));
                            }
                        }
                    }
                    );
                }
                else if (!SolraDor.Utils.Singleton<UiMain>.Instance.TutorialManager.IsTutorialActive)
                {
                    screenIDToUse = EScreenID.MysteryBox;
                }
            }
            return screenIDToUse;
        } 
    }
}
