/*
 * Manages a fixed, serialized set of portrait controllers and keeps at most one selected. It
 * listens to each portrait's click event from Start until destroy. When a different portrait is
 * chosen, the previous one is deselected with animation, and the new model is passed on through
 * OnSelectionChanged. Each frame the children's local positions are rounded to whole units.
 */
namespace Assets.Scripts.UI.MVC.Controllers.Assassin
{
    using System;
    using Assets.Scripts.UI.MVC.Models.Assassin;
    using Assets.Scripts.UI.Utils.Development;
    using UnityEngine;

    /// <summary>
    /// The controller for a collection of selectable assassin portrait controllers
    /// </summary>
    public class UIAssassinPortraitSelectableListController : UIControllerBase
    {
        /// <summary>
        /// The Selected assassin has changed
        /// </summary>
        public Action<UIAssassinBaseModel> OnSelectionChanged;

        /// <summary>
        /// The assassin portrait controllers
        /// </summary>
        [CheckAssigned]
        [SerializeField]
        private UIAssassinPortraitSelectableController[] m_assassinPortraitController;

        /// <summary>
        /// The current selected portrait 
        /// </summary>
        private UIAssassinPortraitSelectableController m_currentSelectedPortrait;

        /// <summary>
        /// Null when no portrait has been selected yet.
        /// </summary>
        public UIAssassinBaseModel CurrentSelectedModel
        {
            get
            {
                return m_currentSelectedPortrait != null ? m_currentSelectedPortrait.Model : null;
            }
        }
        /// <summary>
        /// Update portraits
        /// </summary>
        /// <param name="_assassinModels"></param>
        public void UpdatePortraitList(UIAssassinBaseModel[] _assassinModels)
        {
            // Models are matched to controllers by index, so _assassinModels must have at least as
            // many entries as there are controllers; extra models are ignored. A portrait keeps
            // its selected state across updates because it is compared by reference.
            for (int i = 0; i < m_assassinPortraitController.Length; ++i)
            {
                var controller = m_assassinPortraitController[i];
                bool isSelected = m_currentSelectedPortrait == controller;
                controller.UpdatePortrait(_assassinModels[i], isSelected);
            }
        }

        /// <summary>
        /// Instantly selects the portrait at the given index.
        /// </summary>
        /// <param name="_index">The portrait's index.</param>
        public void SelectPortraitInstantlyByIndex(int _index)
        {
            // An index past the end is ignored silently. Unlike a click, this goes straight to
            // OnPortraitSelectionChanged, so the previous portrait is deselected and
            // OnSelectionChanged fires with no sound or animation on the new one.
            if(m_assassinPortraitController.Length > _index)
            {
                var controller = m_assassinPortraitController[_index];
                controller.SetSelectedIntantly(true);
                OnPortraitSelectionChanged(controller);
            }
        }

        /// <summary>
        /// Subscription happens in Start, so clicks that arrive before Start are not reported.
        /// </summary>
        protected override void OnStartUnity()
        {
            base.OnStartUnity();

            for (int i = 0; i < m_assassinPortraitController.Length; ++i)
            {
                m_assassinPortraitController[i].OnPortraitClicked += OnPortraitSelectionChanged;
            }
        }

        /// <summary>
        /// Null checks allow for the array or its portraits already being gone during teardown.
        /// </summary>
        protected override void OnDestroyUnity()
        {
            base.OnDestroyUnity();

            if (m_assassinPortraitController != null)
            {
                for (int i = 0; i < m_assassinPortraitController.Length; ++i)
                {
                    if (m_assassinPortraitController[i] != null)
                    {
                        m_assassinPortraitController[i].OnPortraitClicked -= OnPortraitSelectionChanged;
                    }
                }
            }
        }

        protected override void OnUpdateUnity()
        {
            base.OnUpdateUnity();

            AlignElements();
        }

        /// <summary>
        /// OnSelectionChanged fires even when _selected is already current, for example when
        /// SelectPortraitInstantlyByIndex targets the portrait that is already selected. _selected
        /// must not be null, because its Model is read.
        /// </summary>
        private void OnPortraitSelectionChanged(UIAssassinPortraitSelectableController _selected)
        {
            if (m_currentSelectedPortrait != _selected)
            {
                if (m_currentSelectedPortrait != null)
                {
                    m_currentSelectedPortrait.IsSelected = false;
                }

                m_currentSelectedPortrait = _selected;
            }

            var handler = OnSelectionChanged;
            if (handler != null)
            {
                handler(_selected.Model);
            }
        }

        /// <summary>
        /// Aligns the elements visual.
        /// </summary>
        private void AlignElements()
        {
            // Each axis is rounded separately; for example, (12.6, -3.2, 0) becomes (13, -3, 0).
            // Mathf.Round sends exact halves to the even neighbour, so 2.5 becomes 2.
            for (int i = 0; i < transform.childCount; i++)
            {
                var child = transform.GetChild(i);
                child.localPosition = new Vector3(Mathf.Round(child.localPosition.x), Mathf.Round(child.localPosition.y), Mathf.Round(child.localPosition.z));
            }
        }
    }
}
