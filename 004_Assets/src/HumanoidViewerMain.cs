/*
 * Sets up the viewer in order. It initializes the shared system on demand and the layer presets,
 * then forces quality level 5 with expensive changes applied. Finally it adds a Rendering
 * component and runs its pre- and post-initialize steps.
 */
using AcierProtocol;
using FensaZa;
using Assets.Scripts.Engine;
using Assets.Scripts.UI;
using Database;
using SolraDor;
using UnityEngine;
using SharedBaseLib.System;
using QualitySettings = UnityEngine.QualitySettings;

public class HumanoidViewerMain : MonoBehaviour
{
    void
    Start()
    {
        SharedBaseLib.System.Main.InitOnDemand();

        LayerPresets.Init();

        QualitySettings.SetQualityLevel(5, true);
        Rendering renderingMgr = this.gameObject.AddComponent<Rendering>();

        renderingMgr.OnPreInitialize();
        renderingMgr.OnPostInitialize();
    }

    void
    Update()
    {

    }
}
