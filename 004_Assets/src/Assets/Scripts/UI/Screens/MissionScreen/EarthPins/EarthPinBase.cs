/*
 * Shows one region marker on the earth globe. It holds a region and an appearance option, moves
 * itself to that city's globe position every frame, loads the marker texture and fades in through
 * an alpha tween. Selection shows or hides the name label and the text plate. Texture loading ends
 * by asking the alignment box to reposition, and the box's reposition event, subscribed only while
 * enabled, starts the fade-in. Disabling resets every field, so the same object can be handed out
 * again for another region.
 */
namespace Assets.Scripts.UI.Screens.MissionScreen.EarthPins
{
    using SolraDor.Utils;
    using Assets.Scripts.Database;
    using Assets.Scripts.UI.EnvironmentBridge;
    using Assets.Scripts.UI.Loading;
    using Assets.Scripts.UI.Localization;
    using Assets.Scripts.UI.NGUIExtensions;
    using Assets.Scripts.UI.NGUIExtensions.Tweens;
    using Assets.Scripts.UI.ScreenManager;
    using Assets.Scripts.UI.Utils;
    using Assets.Scripts.UI.Utils.Extensions;
    using global::Database;
    using System.Collections;
    using UnityEngine;

    public class EarthPinBase : MonoBehaviour
    {
        private const float c_tweenOutDuration = 0.1f;
        private const float c_tweenInDuration = 0.3f;

        public bool PlayTween = true;

        [SerializeField]
        private BBTweenAlpha m_alphaTween;

        [SerializeField]
        private UIExtendedLabel m_NameLabel;

        [SerializeField]
        private UITexture m_EarthPinImage;

        [SerializeField]
        private GameObject m_TextPlateContainer;

        [SerializeField]
        private UIAlignmentBox m_AlignmentBox;

        private RegionDefinition m_regionDefinition;
        private RegionDefinition.AppearanceOption m_appearanceOption;
        private bool m_isSelected;

        /// <summary>
        /// Changing the value fades in over 0.3 s when selecting and fades out over 0.1 s when
        /// deselecting; with PlayTween off it snaps to the end or the start instead. Setting the
        /// same value again skips the tween but still reapplies label visibility and position.
        /// </summary>
        public bool IsSelected
        {
            get { return m_isSelected; }
            set
            {
                if (m_isSelected != value)
                {
                    if (value)
                    {
                        if (!m_isSelected && PlayTween)
                        {
                            if (m_alphaTween != null)
                            {
                                m_alphaTween.duration = c_tweenInDuration;
                                m_alphaTween.StartTweenPlayForward();
                            }
                        }
                        else
                        {
                            if (m_alphaTween != null)
                            {
                                m_alphaTween.SetTweenToEnd();
                            }
                        }
                    }
                    else if (m_isSelected && PlayTween)
                    {
                        if (m_alphaTween != null)
                        {
                            m_alphaTween.duration = c_tweenOutDuration;
                            m_alphaTween.StartTweenPlayReverse();
                        }
                    }
                    else
                    {
                        if (m_alphaTween != null)
                        {
                            m_alphaTween.SetTweenToBeginning();
                        }
                    }
                }

                m_isSelected = value;
                m_NameLabel.gameObject.SetActive(m_isSelected);
                m_TextPlateContainer.SetActive(m_isSelected);
                // Moves the pin right away instead of waiting for the next frame's Update.
                Update();
            }
        }

        /// <summary>
        /// The pin starts hidden and fully faded out until a caller selects it.
        /// </summary>
        private void Awake()
        {
            m_isSelected = false;
            if (m_alphaTween != null)
            {
                m_alphaTween.SetTweenToBeginning();
            }

            m_NameLabel.gameObject.SetActive(false);
            m_TextPlateContainer.SetActive(false);
        }

        private void OnEnable()
        {
            // Paired with the removal in OnDisable, so a disabled pin does not react to
            // repositions.
            EventDelegate.Add(m_AlignmentBox.OnReposition, OnRepositioned);
        }

        /// <summary>
        /// Clears text, region and selection so a reused pin carries nothing over from its previous
        /// region; Update then does nothing until SetTargetRegion runs again.
        /// </summary>
        private void OnDisable()
        {
            if (m_NameLabel != null && m_NameLabel.gameObject != null)
            {
                m_NameLabel.text = string.Empty;
                m_NameLabel.gameObject.SetActive(false);
            }

            if (m_TextPlateContainer != null)
            {
                m_TextPlateContainer.SetActive(false);
            }

            m_regionDefinition = null;
            m_appearanceOption = null;
            m_isSelected = false;
            if (m_alphaTween != null)
            {
                m_alphaTween.SetTweenToBeginning();
            }

            if (m_AlignmentBox != null)
            {
                EventDelegate.Remove(m_AlignmentBox.OnReposition, OnRepositioned);
            }
        }

        /// <summary>
        /// The GameObject must be active, because the texture load runs as a coroutine on this
        /// component. Label text, texture and position all follow from the region and the option
        /// resolved here.
        /// </summary>
        public void SetTargetRegion(RegionDefinition _region, string _optionalAppearanceName = "")
        {
            m_regionDefinition = _region;
            m_appearanceOption = _region.GetRegionAppearanceOption(_optionalAppearanceName);
            transform.localScale = Vector3.one;
            LocaKey locaKey = _region.GetRegionEarthPinLoca(m_appearanceOption);
            m_NameLabel.text = LocalizationManager.Instance.Get((StringId)locaKey.Key, null);
            StartCoroutine(UpdateTexture());
            Update();
        }

        /// <summary>
        /// Runs every frame as a Unity message and is also called directly. It looks up the city
        /// pin position from the region's era and city identifier, so the pin follows the globe.
        /// </summary>
        public void Update()
        {
            if (m_regionDefinition == null)
            {
                return;
            }

            transform.position = BehaviourSingleton<EnvironmentBridgeMain>.Instance.EarthGlobeData.GetCityPinPosition(m_regionDefinition.Age.GetEarthPinByEra(), m_regionDefinition.CityIdentifier);
        }

        private IEnumerator UpdateTexture()
        {
            UnityResource resource = m_regionDefinition.GetRegionEarthPinImg(m_appearanceOption);

            // If the current texture's name appears in the new resource path, the image counts as
            // already loaded and only a reposition is requested.
            if (m_EarthPinImage.mainTexture != null && resource.GetResourcePath().Contains(m_EarthPinImage.mainTexture.name))
            {
                m_AlignmentBox.RepositionNow = true;
                yield break;
            }

            // Waits for the end of the frame before clearing the old texture and starting the
            // load.
            yield return new WaitForEndOfFrame();

            if (m_EarthPinImage != null)
            {
                m_EarthPinImage.mainTexture = null;
            }

            LoadAnimationManager loadManager = Singleton<UIScreenManager>.Instance.SceneData.LoadAnimationManager;
            yield return StartCoroutine(loadManager.BeginLoadUnityResource(resource, new LoadAnimationManager.SLoadObjectInfo(m_EarthPinImage)));

            // Resolved again after the load. If SetTargetRegion changed the region or option in
            // the meantime, the result differs and the stale texture is not assigned.
            UnityResource image = m_regionDefinition.GetRegionEarthPinImg(m_appearanceOption);
            if (resource == image)
            {
                m_EarthPinImage.mainTexture = image.AccessObject<Texture>();
            }

            m_AlignmentBox.RepositionNow = true;
        }

        /// <summary>
        /// Fires once the alignment box has laid out the pin. PlayTween is set back to true
        /// afterwards, so turning it off skips the fade only for the next reposition.
        /// </summary>
        private void OnRepositioned()
        {
            if (PlayTween)
            {
                m_alphaTween.StartTweenPlayForward();
            }
            else
            {
                m_alphaTween.SetTweenToEnd();
            }

            PlayTween = true;
        }
    }
}
