/*
 * Slides a recording banner in from below the screen when EveryplayManager raises RecordingStarted
 * and back out when it raises RecordingStopped, using a position tween on the same object. The
 * tween endpoints are computed once in Start from the object's laid-out position. The static event
 * handlers are attached in Awake and detached in OnDestroy.
 */
using Assets.Scripts.UI.NGUIExtensions.Tweens;
using UnityEngine;
using Assets.Scripts.UI.State;
using Assets.Scripts.UI.Utils;
using Assets.Scripts.UI.Utils.Extensions;
using Assets.Scripts.UI;
using Assets.Scripts.UI.Localization;

public class EveryplayRecordIndicator : MonoBehaviour
{


    [SerializeField] private UIButtonProxy          m_recordButton;
    [SerializeField] private GameObject             m_recordIcon;
    [SerializeField] private UIExtendedLabel        m_recordLabel;


	public UIButton RecordButton { get { return m_recordButton.Button; } }

	UIWidget m_widget;
    BBTweenPosition m_tweenPosition;

    void Awake()
    {
        m_widget = GetComponent<UIWidget>();
        m_tweenPosition = GetComponent<BBTweenPosition>();

        Assets.Scripts.EveryplayManager.RecordingStarted += OnRecordingStarted;
        Assets.Scripts.EveryplayManager.RecordingStopped += OnRecordingStopped;
    }

    void Start()
    {
        UpdateTweenPosition();
    }

    /// <summary>
    /// Detaching matters because the events are static: without it they would keep calling into a
    /// destroyed component.
    /// </summary>
    void OnDestroy()
    {
        Assets.Scripts.EveryplayManager.RecordingStarted -= OnRecordingStarted;
        Assets.Scripts.EveryplayManager.RecordingStopped -= OnRecordingStopped;
    }

    void OnRecordingStarted()
    {
        m_recordLabel.LocalizationKey = StringId.EVERY_PLAY_RECORDING;
        MoveIn();
    }

    void OnRecordingStopped()
    {
        MoveOut();
    }

    void MoveIn()
    {
        m_tweenPosition.PlayForward();
    }

    void MoveOut()
    {
        m_tweenPosition.PlayReverse();
    }

    /// <summary>
    /// The in position is the current local position, and the out position keeps its x and z but
    /// moves y offscreen below by the widget height. The tween plays forward to slide in and in
    /// reverse to slide out.
    /// </summary>
    void UpdateTweenPosition()
    {
#pragma warning disable 0618
        float yPos = UIUtil.GetOffscreenPositionY(m_widget, m_widget.height, UIUtil.ESide.Bottom);
        Vector3 posIn = gameObject.transform.localPosition;
        Vector3 posOut = posIn;
        posOut.y = yPos;
        m_tweenPosition.from = posOut;
        m_tweenPosition.to = posIn;
        m_tweenPosition.ResetToBeginning();
#pragma warning restore 0618
    }
}
