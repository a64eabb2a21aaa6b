/*
 * One hireling tab: UpdateData wraps a hireling in HirelingAssassinsData, fills the labels,
 * relation symbol and heroic portrait, and makes sure a UIButton exists for click handlers to
 * attach to. StartSelections and StartDeselects move the scale tween between 1 and 1.1 and the
 * highlight alpha tween, either animated or snapped to their end state.
 */
using UnityEngine;
using Assets.Scripts.UI.Localization;
using Assets.Scripts.UI.State;
using Assets.Scripts.UI.Types;
using Assets.Scripts.UI.Utils;
using AcierProtocol;
using Assets.Scripts.Mission.Definitions;
using Assets.Scripts.UI.Utils.Extensions;
using SolraDor.Utils.Extensions;

namespace Assets.Scripts.UI.HirelingScreen
{
    public class HirelingTab : MonoBehaviour
    {
        public UIExtendedLabel ItemPOW;
        public UIExtendedLabel AssassinsName;
        public UIExtendedLabel Classname;
	    public TweenAlpha Highlight;
        public TweenScale Scale;
        public UISprite RelationSymbol;

        [SerializeField] private UIHeroicPortraitTexture m_heroicPortrait;
        
        private UIButton m_uiEventTrigger;

        /// <summary>
        /// Index into HirelingData's sorted hireling array, set when the tab is created.
        /// </summary>
        public int HirelingIndex { get; set; }

        /// <summary>
        /// Null until UpdateData has run.
        /// </summary>
        public UIButton UIEventTrigger
        {
            get
            {
                return m_uiEventTrigger;
            }
        }
        /// <summary>
        /// Reads through HirelingData, so UpdateData must have run first.
        /// </summary>
        public string HirelingID
        {
            get
            {
                return HirelingData.HirelingID;
            }
        }
        public HirelingAssassinsData HirelingData { get; private set; }
        /// <summary>
        /// True restarts and plays both tweens; the default false disables them and samples them at
        /// factor 1, so the tab appears at once at scale 1.1 with full highlight.
        /// </summary>
        public void StartSelections(bool _instance = false)
        {
            Scale.from = Vector3.one;
            Scale.to = new Vector3(1.1f, 1.1f, 1.1f);
            if (_instance)
            {
                Scale.ResetToBeginning();
                Scale.PlayForward();
                Highlight.PlayForward();
            } else
            {
                Scale.enabled = false;
                Scale.tweenFactor = 1f;
                Scale.Sample(1f, false);
                Highlight.enabled = false;
                Highlight.tweenFactor = 1f;
                Highlight.Sample(1f, false);
            }
        }
        /// <summary>
        /// Mirror of StartSelections: the snapped path samples scale at factor 1, giving scale 1,
        /// and the highlight at factor 0.
        /// </summary>
        public void StartDeselects(bool _instance = false)
        {
            Scale.to = Vector3.one;
            Scale.from = new Vector3(1.1f, 1.1f, 1.1f);
            if (_instance)
            {
                Scale.ResetToBeginning();
                Scale.PlayForward();
                Highlight.PlayReverse();
            } else
            {
                Scale.enabled = false;
                Scale.tweenFactor = 1f;
                Scale.Sample(1f, false);
                Highlight.enabled = false;
                Highlight.tweenFactor = 0f;
                Highlight.Sample(0f, false);
            }
        }
        public void UpdateData(HirelingAssassin _hirelingAssassinData)
        {
            HirelingData = new HirelingAssassinsData(_hirelingAssassinData);
            // Adds a UIButton only if missing, so repeated calls reuse the same one.
            m_uiEventTrigger = gameObject.AddComponentIfNotExist<UIButton>();
            ItemPOW.text = LocalizationManager.Instance.GetInteger(HirelingData.ItemPow);
            AssassinsName.text = HirelingData.AssassinsName;
            Classname.text = HirelingData.ClassName;
            RelationSymbol.enabled = HirelingData.ShowRelationSymbol;

            UIPortraitUtil.UpdateHeroicPortraitByHirelingAssassin(_hirelingAssassinData, _hirelingAssassinData.rankIdx, m_heroicPortrait, false);
        }
    }
}
