/*
 * Codex step on the tab unlock screen. It waits for the codex tab unlock change to finish under
 * the codex tab condition, using TutorialTabUnlockBase.
 */
using AcierProtocol;
using Assets.Scripts.UI.Behaviours.Buttons;
using Assets.Scripts.UI.ScreenManager;
using Assets.Scripts.UI.Tutorial.Flow.Bases;
using Assets.Scripts.UI.Tutorial.Flow;
using Assets.Scripts.UI.Tutorial;

public class TutorialCodexTabUnlock : TutorialTabUnlockBase
{
    #region Fields

    /// <summary>
    /// Flow id built once per instance from the enum value and exposed through Index.
    /// </summary>
    private readonly STutorialFlowId m_index = FlowIdHelper.ToTutorialFlowId(EFlowId.IntroMission);

    #endregion

    public override string Name { get { return "TutorialCodexTabUnlock"; } }

    public override bool ConditionAllowShow()
    {
        return TutorialHelper.ConditionAllowShowGuideCodexTab(this);
    }

    public override ETutorialCategory Category
    {
        get { return ETutorialCategory.TutCatMs26Codex; }
    }

    public override STutorialFlowId Index { get { return m_index; } }

    public override EScreenID GetScreenId()
    {
        return EScreenID.TabUnlockScreen;
    }
}
