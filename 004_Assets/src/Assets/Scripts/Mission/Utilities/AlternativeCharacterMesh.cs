/*
 * Switches a character between its original body meshes and an alternative skin that
 * HumanoidFactory adds, either at once or through a glow transition. Start collects the Body_LOD
 * children, creates the skin from HumanoidGameID and m_Appearance, then applies the current
 * UseAlternativeMesh value. Changing that value calls OnChangeMesh, which either swaps right away
 * or arms a transition that Update advances each frame. ToggleObjects does every visibility switch
 * and then has the character's Highlight rescan and reapply its color.
 */
using Assets.Scripts.Database;
using Assets.Scripts.Engine;
using Assets.Scripts.Engine.ExtensionMethods;
using Assets.Scripts.Mission.Logic;
using Assets.Scripts.Mission.Logic.Entities;
using Database;
using Humanoids;
using System.Collections.Generic;
using SolraDor;
using SolraDor.Utils;
using UnityEngine;

namespace Assets.Scripts.Mission.Utilities
{
    public class AlternativeCharacterMesh : MonoBehaviour
    {
        #region Variables

        /// <summary>
        /// Read only by AddHumanoidSkin in Start, so it must be set before Start to shape the
        /// alternative skin.
        /// </summary>
        public ICharacterAppearance m_Appearance = null;

        /// <summary>
        /// Read by OnChangeMesh at the moment of a change: true animates the swap over about two
        /// seconds of Timer time, false swaps in the same call.
        /// </summary>
        public bool PlayTransition = true;

        bool m_useAlternativeMesh;
        LODGroup m_lodGroup;
        /// <summary>
        /// Filled in step with m_OriginalBodyRenderers, so entry i of both lists comes from the
        /// same Body_LOD child. A renderer entry is null when that child has no
        /// SkinnedMeshRenderer, which Update checks.
        /// </summary>
        List<GameObject> m_OriginalBodies = new List<GameObject>();
        List<SkinnedMeshRenderer> m_OriginalBodyRenderers = new List<SkinnedMeshRenderer>();

        GameObject m_DisguiseBody;
        SkinnedMeshRenderer m_DisguiseBodyRenderer;

        /// <summary>
        /// Transition progress, from 0 when armed until it passes 1. m_changing keeps Update
        /// animating, and m_changed records that this transition already swapped the objects.
        /// </summary>
        float m_state;
        bool m_changing, m_changed;

        #endregion

        #region Setters
        public AlternativeCharacterMesh()
        {
            // Start reads this id, so assigning HumanoidGameID before Start replaces the default
            // from GlobalGameIDs.
            HumanoidGameID = SolraDor.Utils.Singleton<GlobalGameIDs>.Instance.m_alternativeCharacterMesh;
        }

        public GameID HumanoidGameID
        {
            get;
            set;
        }

        public bool UseAlternativeMesh
        {
            get { return m_useAlternativeMesh; }
            set
            {
                // Only a real change calls OnChangeMesh, so assigning the current value does not
                // restart a running transition.
                if (m_useAlternativeMesh != value)
                {
                    m_useAlternativeMesh = value;
                    OnChangeMesh();
                }
            }
        }
        #endregion

        #region Unity
        void Start()
        {
            m_lodGroup = GetComponent<LODGroup>();
            if (m_lodGroup != null)
            {
                // Expects one child per LOD level, Body_LOD0 up to Body_LOD(lodCount-1). Missing
                // names are skipped, so the lists can hold fewer than lodCount bodies.
                for (int iLOD = 0; iLOD < m_lodGroup.lodCount; iLOD++)
                {
                    Transform originalBody = transform.FindChild("Body_LOD" + iLOD);
                    if (originalBody != null)
                    {
                        m_OriginalBodies.Add(originalBody.gameObject);
                        m_OriginalBodyRenderers.Add(originalBody.gameObject.GetComponent<SkinnedMeshRenderer>());
                    }
                }
            }
            else
            {
                Transform originalBody = transform.FindChild("Body_LOD0");
                if (originalBody != null)
                {
                    m_OriginalBodies.Add(originalBody.gameObject);
                    m_OriginalBodyRenderers.Add(originalBody.gameObject.GetComponent<SkinnedMeshRenderer>());
                }
            }


            m_DisguiseBody = HumanoidFactory.Instance.AddHumanoidSkin(HumanoidGameID, gameObject, m_Appearance);

            if (m_DisguiseBody != null)
            {
                m_DisguiseBodyRenderer = m_DisguiseBody.GetComponent<SkinnedMeshRenderer>();
            }

            // If the flag was set before Start, OnChangeMesh ran before any body was collected, so
            // it runs again here. Otherwise ToggleObjects shows the originals and hides the skin.
            if (UseAlternativeMesh)
            {
                OnChangeMesh(); //just triggers all the necessary actions
            }
            else
            {
                ToggleObjects();
            }
        }

        /// <summary>
        /// Drives one frame of the glow through the character's Highlight, in FX mode or in scanner
        /// mode while eagle eye is on. Once m_state has passed 1, it switches the material to its
        /// end mode and sets w to 0, which turns the glow off. Without a wrapper, Character or
        /// Highlight, the material is left untouched.
        /// </summary>
        void SetupNoiseGlow(Material _mat, Vector4 _data)
        {
            EntityWrapperComponent wrapper = gameObject.GetComponent<EntityWrapperComponent>();
            if (wrapper != null)
            {
                Character character = wrapper.TryGetEntity<Character>();
                if (character != null && character.Highlight != null)
                {
                    character.Highlight.ConfigureMaterial(_mat, PlayerHelper.IsUsingEagleEye ? Logic.Components.Highlight.FX_MODE.SCANNER_MODE : Logic.Components.Highlight.FX_MODE.FX);
                    _mat.SetVector("_NoiseGlow", _data);
                    if (m_state > 1.0f)
                    {    
                        character.Highlight.ConfigureMaterial(_mat, PlayerHelper.IsUsingEagleEye ? Logic.Components.Highlight.FX_MODE.SCANNER : Logic.Components.Highlight.FX_MODE.NONE);
                        _mat.SetVector("_NoiseGlow", new Vector4(1f, 1f, 1f, 0f));   //override to none
                    }
                }
            }
        }

        public void Update()
        {
            if (m_changing)
            {
                // The curves are sampled before m_state advances. With easeValue 0.5, x and y come
                // out as 1 - 0.1 = 0.9, and at easeValue 1 they reach 0.8.
                float easeValue = EffectHelper.m_easeCurve.Evaluate(m_state);
                float fadeValue = EffectHelper.m_fadeCurve.Evaluate(m_state);

                Vector4 data = new Vector4(1.0f - easeValue * 0.2f, 1.0f - easeValue * 0.2f, 1.0f, m_state * fadeValue);
                // Progress advances 0.5 per second, so the transition lasts about two seconds. On
                // the frame it passes 1, the SetupNoiseGlow calls below already see the end state
                // and clear the glow.
                m_state += (float)SolraDor.Utils.Singleton<Timer>.Instance.deltaTime * 0.5f;
                if (m_state > 1.0f)
                {
                    m_changing = false;
                }

                foreach (SkinnedMeshRenderer originalBodyR in m_OriginalBodyRenderers)
                {
                    if (originalBodyR != null)
                    {
                        SetupNoiseGlow(originalBodyR.material, data);
                    }
                }

                // The swap happens only in this branch, once, on the first frame with m_state
                // above 0.4. Until then, for about 0.8 s, the old body glows.
                if (m_DisguiseBodyRenderer)
                {
                    SetupNoiseGlow(m_DisguiseBodyRenderer.material, data);
                    /*hold the original bodies*/
                    if (m_state > 0.4f && !m_changed)
                    {

                        ToggleObjects();
                        m_changed = true;

                    }
                }
            }
        }


        #endregion

        #region Custom functions
        private void OnChangeMesh()
        {
            if (PlayTransition)
            {
                m_changing = true;
                m_changed = false;
                m_state = 0.0f;
            }
            else
            {
                ToggleObjects();
                m_changed = true; // no need to toggle anymore
                m_changing = false; // no need of blending
                m_state = 1.0f; //0 = OriginalPose / 1 = Done 
            }
        }

        /// <summary>
        /// Enables the LOD group and original bodies only for the original look, and the
        /// alternative skin object and its renderer only for the alternative look.
        /// </summary>
        void ToggleObjects()
        {
            if (m_lodGroup != null)
            {
                m_lodGroup.enabled = !UseAlternativeMesh;
            }

            foreach (GameObject originalBody in m_OriginalBodies)
            {
                originalBody.SetActive(!UseAlternativeMesh);
            }

            if (m_DisguiseBody != null)
            {
                m_DisguiseBody.SetActive(UseAlternativeMesh);
            }

            if (m_DisguiseBodyRenderer != null)
            {
                m_DisguiseBodyRenderer.enabled = UseAlternativeMesh;
            }

            EntityWrapperComponent wrapper = gameObject.GetComponent<EntityWrapperComponent>();
            if (wrapper != null)
            {
                Character character = wrapper.TryGetEntity<Character>();
                if (character != null && character.Highlight != null)
                {
                    character.Highlight.RescanGameObjects();
                    character.Highlight.ApplyCurrentColor();
                }
            }

            // make head visible/invisible in fp mode
            Transform head = HumanoidFactoryHelpers.FindNodeRecursive(gameObject.transform, "Head");
            foreach (GameObject bodyPart in head.GetChildren())
            {
                bodyPart.SetActive(!UseAlternativeMesh);
            }
        }
        #endregion
    }
}
