/*
 * Shows touch feedback for up to the first two touches tracked by the input handler. On mission
 * load it builds the control from a Resources prefab and registers its sprite. Each frame,
 * UpdateFrame hides the control and then passes every handled touch, with the handler's stick and
 * tap limits, to UpdateControl.
 */
using System;
using Assets.Scripts.Mission.UI;
using Assets.Scripts.UI.Ingame;
using SolraDor.Acier;
using SolraDor.Utils;
using UnityEngine;

public class TouchFeedbackUI : BaseUI
{
    protected TouchFeedbackBehavior TouchFeedbackBehavior;
    private SpriteControlDefinition m_touchFeedbackDefinition;
    private AcierInputHandler m_inputHandler;
    private float m_stickMaxDistance;

    public override void OnMissionLoaded()
    {
        base.OnMissionLoaded();

        if (IsActive == false)
        {
            return;
        }

        GameObject uiPrefab = Resources.Load<GameObject>("UI/TouchFeedback/TouchFeedback");
        float uiScale = UiMain.Instance.GetScale();
        m_touchFeedbackDefinition = SpriteUtils.ConstructControl<SpriteControlDefinition, TouchFeedbackBehavior>(uiPrefab, uiScale, UICamera);

        TouchFeedbackBehavior = m_touchFeedbackDefinition.SpriteBehaviour as TouchFeedbackBehavior;
        TouchFeedbackBehavior.Init();

        AddSprite(m_touchFeedbackDefinition);
    }

    public override void UpdateFrame(float _deltaTime)
    {
        UpdateTransformations();
        // Calls the public Update below; base.UpdateFrame is not called, and FixLayout is empty,
        // so a layout change does nothing here.
        Update();
    }

    public override void OnMissionUnloaded()
    {
        base.OnMissionUnloaded();
        m_touchFeedbackDefinition = null;
    }

    protected override void FixLayout()
    {

    }

    public override bool Tap(SolraDor.Messenger.TapEvent _gesture)
    {
        return false;
    }

    public void Update()
    {
        // Fetched again every frame rather than kept from an earlier one.
        m_inputHandler = AcierInputHandler.Instance;

        // Disable when no inputhandler is present or not enabled or no active interpreter is set
        if (m_inputHandler == null || !m_inputHandler.EnableTouchFeedback || m_inputHandler.ActiveInterpreter == null)
        {
            TouchFeedbackBehavior.SetVisible(false);
            return;
        }
        // Hidden every frame before the per-touch updates below.
        TouchFeedbackBehavior.SetVisible(false);

        //Enable and update touch feedback controls for touches
        for (int i = 0; i < Math.Min(m_inputHandler.TouchDataCount, 2); i++ )
        {
            // The loop stops at two touches: with five active, only indices 0 and 1 reach
            // UpdateControl.
            TouchData touch = m_inputHandler.GetTouchData(i);
            m_stickMaxDistance = m_inputHandler.StickMaxDistance;
            TouchFeedbackBehavior.UpdateControl(touch, i, m_inputHandler.StickMinDistance, m_stickMaxDistance, m_inputHandler.TapMaxDuration);
        }
    }
}
