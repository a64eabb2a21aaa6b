/*
 * Adds a "Disabler" page to the debug menu for switching scene content and rendering features on
 * and off, mostly for taking clean screenshots. OnMenu redraws immediate-mode GUI controls on each
 * call, reads the current state of each scene object or effect, and writes back only what the user
 * changed. The UI-layer toggle uses the myCameras list as its state: an empty list means the UI is
 * drawn, and a non-empty list holds the camera masks to restore. Update lets F11 apply a fixed set
 * of screenshot settings without opening the menu, and the last group of buttons makes changes
 * that the page cannot undo.
 */
using SolraDor.Utils;
using System;
using System.Linq;
using System.Collections.Generic;
using UnityEngine;
using SolraDor.Debug.UI;

using Assets.Scripts.Mission.Logic;
using Assets.Scripts.Mission.Logic.Components;
using Assets.Scripts.Mission.Logic.Combat;


public class DebugMenuDisabler : DebugMenuItem
{
    /// <summary>
    /// Index of the active shader debug view, pushed to the global shader int "g_Debug"; 0 is the
    /// full shaded view.
    /// </summary>
    private int m_ShaderDebug = 0;
    /// <summary>
    /// Holds the culling masks saved when UI rendering was switched off; it is non-empty only while
    /// the UI is hidden.
    /// </summary>
    private List<CamCull> myCameras = new List<CamCull>();

    public DebugMenuDisabler() {}

    /// <summary>
    /// Pairs a camera with the culling mask it had before the UI layers were removed from it.
    /// </summary>
    private class CamCull
    {
        public Camera TheCamera;
        public int CullingMask;
        public CamCull(Camera _camera, int _mask)
        {
            TheCamera = _camera;
            CullingMask = _mask;
        }
    }

	/// < Debug Menu virtual overrides
    public override String GetName() { return "Disabler"; }
	public override void OnApply() {}
	public override void OnOpen () {}

    /// <summary>
    /// Checks for F11 each time it is called and applies the screenshot settings on the frame the
    /// key goes down.
    /// </summary>
    public void Update()
    {
        if (Input.GetKeyDown(KeyCode.F11))
        {
            ScreenshotHacks();
        }
    }

    /// <summary>
    /// Build-in shortcut
    /// </summary>
    private static void ScreenshotHacks()
    {
        // Makes the player immortal, hides character outlines and hides the barrier walls if the
        // scene has a BarrierManager; it leaves UI rendering as it is.
        SetPlayerImmortal(true);
        SetOutlineVisibility(false);
        BarrierManager wallManager = UnityEngine.Object.FindObjectOfType<BarrierManager>();
        if (wallManager != null)
        {
            SetBarrierVisibility(wallManager, false);
        }
    }

    private static void SetPlayerImmortal(bool _state)
    {
        CombatController am = CombatController.Instance;
        am.DebugPlayerImmortal = _state;
    }

    private static void SetOutlineVisibility(bool enable_outline)
    {
        bool has_outline = AssassinRendering.HasOutline();
        // Calls into AssassinRendering only when the requested state differs from the current one,
        // so redrawing the menu each frame does not re-enable or re-disable the outline.
        if (enable_outline != has_outline)
        {
            if (enable_outline)
            {
                AssassinRendering.EnableOutline();
            }
            else
            {
                AssassinRendering.DisableOutline();
            }
        }
    }

    private static void SetBarrierVisibility(BarrierManager bm, bool barrier_state)
    {
        bool has_wall = bm.IsVisible;
        // SetVisible is called only on a real change, for the same reason as the outline toggle.
        if (barrier_state != has_wall)
        {
            bm.SetVisible(barrier_state);
        }
    }

    private void SetUICameraVisibility(bool cam_toggle)
    {
        int ui_mask = LayerMask.GetMask(new string[] { "UI", "UI3D", "UIShared", "UI_NonInteractable", "UI_Interactable" });
        // Hiding saves each camera's current mask before clearing the UI layer bits, so showing
        // the UI again puts back each camera's own mask.
        if (!cam_toggle)
        {
            // Only cameras that exist at this moment are changed; cameras created later keep their
            // UI layers.
            Camera[] cameras = UnityEngine.Object.FindObjectsOfType<Camera>();
            foreach (Camera cam in cameras)
            {
                myCameras.Add(new CamCull(cam, cam.cullingMask));
                cam.cullingMask &= ~ui_mask;
            }
        }
        else
        {
            foreach (CamCull cc in myCameras)
            {
                // Cameras destroyed while the UI was hidden compare equal to null in Unity and are
                // skipped.
                if (cc.TheCamera != null)
                    cc.TheCamera.cullingMask = cc.CullingMask;
            }
            // Emptying the list marks the UI as visible again for the toggle in OnMenu.
            myCameras.Clear();
        }
    }

	public override void OnMenu ()
	{
		GUILayout.BeginVertical();

        GUILayout.BeginHorizontal();

        CombinedPostEffect cpe = UnityEngine.Object.FindObjectOfType<CombinedPostEffect>();

        // The post-effect toggle is shown only when the scene has a CombinedPostEffect.
        if (cpe)
        {
            cpe.enabled = GUILayout.Toggle(cpe.enabled, "Post Fx", "Button", GUILayout.Height(40));
        }
        if (AcierInputHandler.Instance != null)
        {
            AcierInputHandler.Instance.ShowParcourFeedback = 
                GUILayout.Toggle(AcierInputHandler.Instance.ShowParcourFeedback, "Parcour Feedback", "Button", GUILayout.Height(40f));
        }

        GUILayout.EndHorizontal();

        GUILayout.BeginHorizontal();
        // Each call adds a button only when the named object exists; names with a slash are looked
        // up as a path below a root object.
        FindAndDisplayGameObject("BakeStatic");
        FindAndDisplayGameObject("Colliders");
        FindAndDisplayGameObject("MoodScenario/Wind_Animated");
        FindAndDisplayGameObject("ImportStatic/Wind_Animated");
        FindAndDisplayGameObject("Haystacks");
        FindAndDisplayGameObject("Birds");
        FindAndDisplayGameObject("Roof Gardens");
        GUILayout.EndHorizontal();

        GUILayout.Space(30);
        {
            GUILayout.BeginHorizontal();
            GUILayout.Label("Screenshot Mode Toggles");
            GUILayout.EndHorizontal();

            GUILayout.BeginHorizontal();


            // The toggle's starting state comes from the saved-mask list, and
            // SetUICameraVisibility runs only when the user flips it.
            bool ui_visible = myCameras.Count == 0;
            ui_visible = GUILayout.Toggle(ui_visible, "UI Rendering", "Button", GUILayout.Height(40));
            if (ui_visible != (myCameras.Count == 0))
            {
                SetUICameraVisibility(ui_visible);
            }



            BarrierManager wallManager = UnityEngine.Object.FindObjectOfType<BarrierManager>();
            if (wallManager != null)
            {
                bool wall_state = wallManager.IsVisible;
                bool new_wall_state = GUILayout.Toggle(wall_state, "Animus Walls", "Button", GUILayout.Height(40));
                SetBarrierVisibility(wallManager, new_wall_state);
            }

            bool outline_active = AssassinRendering.HasOutline();
            bool new_outline_state = GUILayout.Toggle(outline_active, "Character outline", "Button", GUILayout.Height(40));
            SetOutlineVisibility(new_outline_state);

            Highlight.ms_HighlightingActive = GUILayout.Toggle(Highlight.ms_HighlightingActive, "Highlighting", "Button", GUILayout.Height(40));

            // The reduced-gore condition is added or removed only when the toggle's value differs
            // from what the EffectManager reports.
            bool reduced_gore = Singleton<EffectManager>.Instance.HasCondition(EffectManager.ECondition.ReducedGore);
            bool new_reduced_gore = GUILayout.Toggle(reduced_gore, "Reduced Gore", "Button", GUILayout.Height(40));
            if (reduced_gore != new_reduced_gore)
            {
                if (new_reduced_gore)
                {
                    Singleton<EffectManager>.Instance.ActivateCondition(EffectManager.ECondition.ReducedGore);
                }
                else
                {
                    Singleton<EffectManager>.Instance.RemoveCondition(EffectManager.ECondition.ReducedGore);
                }
            }

            GUILayout.EndHorizontal();
        }

        {
            GUILayout.Space(30);
        }

        {
            GUILayout.BeginHorizontal();
            GUILayout.Label("Destructive changes (unable to revert)");
            GUILayout.EndHorizontal();

            if (GUILayout.Button("Terminate Lights (WTF!?)", GUILayout.Height(40)))
            {
                // Destroys every non-directional light and disables directional ones; nothing in
                // this page rebuilds them.
                KillTheLights();
            }

            GUILayout.BeginHorizontal();
            // The toggles act as one radio group: a click on another entry sets sd to its index,
            // and later entries then test false. For example, with sd at 0 a click on "rim" gives
            // 3, and the toggles after "rim" return false.
            int sd = m_ShaderDebug;
            if (GUILayout.Toggle(sd == 0, "Full")) sd = 0;
            if (GUILayout.Toggle(sd == 1, "main")) sd = 1;
            if (GUILayout.Toggle(sd == 2, "lit")) sd = 2;
            if (GUILayout.Toggle(sd == 3, "rim")) sd = 3;
            if (GUILayout.Toggle(sd == 4, "spec")) sd = 4;
            if (GUILayout.Toggle(sd == 5, "smask")) sd = 5;
            if (GUILayout.Toggle(sd == 6, "nrm")) sd = 6;
            if (GUILayout.Toggle(sd == 7, "alb")) sd = 7;
            if (GUILayout.Toggle(sd == 8, "ao")) sd = 8;
            if (GUILayout.Toggle(sd == 9, "gloss")) sd = 9;
            // The global shader value is set only when the selection changes.
            if (sd != m_ShaderDebug)
            {
                Shader.SetGlobalInt("g_Debug", sd);
                m_ShaderDebug = sd;
            }
            GUILayout.EndHorizontal();

            if (GUILayout.Button("Boost Ambient!!!!", GUILayout.Height(40)))
            {
                // Sets the ambient light to white doubled, and nothing on this page restores the
                // earlier colour.
                RenderSettings.ambientLight = Color.white * 2f;
            }
            if (GUILayout.Button("DumpLightProbes", GUILayout.Height(40)))
            {
                LightProbes lightProbes = LightmapSettings.lightProbes;
                int length = lightProbes.bakedProbes.Length;
                // Walks the baked probe array in blocks of 27 entries, building one text line per
                // block from up to nine groups of three consecutive entries.
                for (int i = 0; length > i * 27; i++)
                {
                    string text = "LP(" + i + "):";
                    int probeIndex = i * 27;
                    int group = 0;
                    // The bounds check stops a group that would read beyond the array, so the last
                    // block can be shorter.
                    while (group < 9 && probeIndex + 2 < lightProbes.bakedProbes.Length)
                    {
                        text = string.Concat(new string[]
						{
							text,
							"{",
							lightProbes.bakedProbes[probeIndex].ToString(),
							", ",
							lightProbes.bakedProbes[probeIndex + 1].ToString(),
							", ",
							lightProbes.bakedProbes[probeIndex + 2].ToString(),
							"},\u00A0"
						});
                        probeIndex += 3;
                        group++;
                    }
                }
            }
        }

        GUILayout.EndVertical();
	}

    private static void KillTheLights()
    {
        Light[] lights = UnityEngine.Object.FindObjectsOfType<Light>();
        foreach (Light light in lights)
        {
            // Directional lights are only disabled, while all other lights lose their Light
            // component.
            if (light.type != LightType.Directional)
            {
                UnityEngine.Component.Destroy(light);
            }
            else
            {
                light.enabled = false;
            }
        }
    }

    public void FindAndDisplayGameObject(string _name)
    {
        GameObject go = GameObject.Find(_name);
        if (go)
        {
            int childcount = go.transform.childCount;
            // The button state comes from the first child's activeSelf; an object with no children
            // shows as off and has nothing to toggle.
            bool isactive = childcount > 0 ? go.transform.GetChild(0).gameObject.activeSelf : false;

            bool old_active = isactive;
            isactive = GUILayout.Toggle(isactive, _name, "Button", GUILayout.Height(40));
            if (old_active != isactive)
            {
                // A click sets every direct child to the new state, whether or not the children
                // matched the first child before.
                for (int i = 0; i < childcount; ++i)
                {
                    GameObject child = go.transform.GetChild(i).gameObject;
                    child.SetActive(isactive);
                }
            }
        }
    }
}
