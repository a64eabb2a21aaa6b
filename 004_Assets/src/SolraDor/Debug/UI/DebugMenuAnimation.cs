/*
 * Shows an animation debug page. OnOpen creates one GameObject carrying an AnimationDebugOutput
 * component and keeps a reference to it. OnMenu then draws a vertical list of toggles, and each
 * toggle reads one flag from that component and writes the edited value back. Until OnOpen has
 * run, those toggles draw nothing. The settings block instead edits static fields of other classes
 * directly.
 */
using Assets.Scripts.Mission.Logic;
using UnityEngine;
using SolraDor.Debug.UI;

namespace SolraDor.Debug.UI
{
  public class DebugMenuAnimation : DebugMenuItem
  {
    public override string GetName()
    {
      return "Animation";
    }
    
    /// <summary>
    /// Left empty: every change is written during OnMenu as the controls are drawn.
    /// </summary>
    public override void OnApply()
    {
    }

    /// <summary>
    /// Null until OnOpen creates it; every toggle and GetShowBoneLocation check for null first.
    /// </summary>
    private AnimationDebugOutput m_DebugOutput;

    public override void OnMenu()
    {
      GUILayout.BeginVertical();

      // The call order sets the on-screen order of the controls, with the settings block placed
      // just before the pending-tasks toggle.
      OnMenuToggleShowActiveTasks();
      OnMenuToggleShowStateMachineInfo();
      OnMenuToggleShowGeneralStateInfo();
      OnMenuToggleShowCurrentParameterInfo();
      OnMenuToggleShowBoneLocation();
      OnMenuToggleShowGameObjectAndAgentPositions();
      OnMenuToggleUseLogicSelection();
      OnMenuAnimationSettings();
      OnMenuToggleShowPendingAnimationTasks();

      GUILayout.EndVertical();
    }

    private void OnMenuAnimationSettings()
    {
      // GUI.enabled is global IMGUI state, so it is reset here in case earlier drawing left it
      // false.
      GUI.enabled = true;

      GUILayout.BeginVertical("Box");
      GUILayout.Label("Settings");
      Toggle( ref global::AnimationStateJumpDown.CompleteOnTaskEndEvent, "Exit JumpDown on TaskEndEvent" );

      GUILayout.BeginHorizontal();
      GUILayout.Label( "Ground height offset:", GUILayout.Width(300) );
      // The text field shows the offset with two decimals and accepts up to 10 characters.
      // TryParse writes straight into the static field, and text that fails to parse sets it to 0.
      float.TryParse(GUILayout.TextField(global::AnimationController.GroundHeightOffset.ToString("F2"), 10, GUILayout.Width(50)),
                     out global::AnimationController.GroundHeightOffset);
      // The slider starts from the value the text field just wrote and writes its own result back.
      global::AnimationController.GroundHeightOffset = GUILayout.HorizontalSlider( global::AnimationController.GroundHeightOffset, -0.5f, 0.5f );
      GUILayout.EndHorizontal();

      GUILayout.EndVertical();

      GUILayout.BeginHorizontal();
      GUILayout.Label( "Last used OffMeshLink: " );
      // The text field's return value is discarded, so the ID is display-only and edits are not
      // kept.
      GUILayout.TextField(AssassinExtensions.LastUsedLinkID.ToString());
      GUILayout.EndHorizontal();
    }

    public override void OnOpen()
    {
      // Create animation debug output object
      if (m_DebugOutput == null)
      {
        // Unity's null check also treats a destroyed component as null, so a destroyed output
        // object is recreated on the next open.
        GameObject newGo = new GameObject("AnimationDebugOutput");
        m_DebugOutput = newGo.AddComponent<AnimationDebugOutput>();
      }
    }

    private void OnMenuToggleShowActiveTasks()
    {
      GUI.enabled = true;
      if (m_DebugOutput != null)
      {
        // Properties cannot be passed by ref, so the flag is copied to a local, edited by Toggle,
        // then written back.
        bool showDebugOutput = m_DebugOutput.ShowActiveTasks;
        Toggle(ref showDebugOutput, "Show Active Tasks");
        m_DebugOutput.ShowActiveTasks = showDebugOutput;
      }
    }

    private void OnMenuToggleShowPendingAnimationTasks()
    {
      GUI.enabled = true;
      if (m_DebugOutput != null)
      {
        bool showDebugOutput = m_DebugOutput.ShowPendingAnimationTasks;
        Toggle( ref showDebugOutput, "Show Pending Animation Tasks" );
        m_DebugOutput.ShowPendingAnimationTasks = showDebugOutput;
      }
    }

    private void OnMenuToggleShowStateMachineInfo()
    {
      GUI.enabled = true;
      if (m_DebugOutput != null)
      {
        bool showDebugOutput = m_DebugOutput.ShowStateMachineInfo;
        Toggle(ref showDebugOutput, "Show State Machine Info");
        m_DebugOutput.ShowStateMachineInfo = showDebugOutput;
      }
    }

    private void OnMenuToggleShowGeneralStateInfo()
    {
      GUI.enabled = true;
      if (m_DebugOutput != null)
      {
        bool showDebugOutput = m_DebugOutput.ShowGeneralStateInfo;
        Toggle(ref showDebugOutput, "Show General State Info");
        m_DebugOutput.ShowGeneralStateInfo = showDebugOutput;
      }
    }

    private void OnMenuToggleShowCurrentParameterInfo()
    {
      GUI.enabled = true;
      if (m_DebugOutput != null)
      {
        bool showDebugOutput = m_DebugOutput.ShowCurrentParameters;
        Toggle(ref showDebugOutput, "Show Current parameters");
        m_DebugOutput.ShowCurrentParameters = showDebugOutput;
      }
    }

    private void OnMenuToggleShowBoneLocation()
    {
      GUI.enabled = true;
      if (m_DebugOutput != null)
      {
        bool showDebugOutput = m_DebugOutput.ShowBoneLocation;
        Toggle(ref showDebugOutput, "Show Bone Location");
        m_DebugOutput.ShowBoneLocation = showDebugOutput;
      }
    }

    private void OnMenuToggleShowGameObjectAndAgentPositions()
    {
      GUI.enabled = true;
      if (m_DebugOutput != null)
      {
        bool showDebugOutput = m_DebugOutput.ShowGameObjectAndAgentPositions;
        Toggle(ref showDebugOutput, "Show GameObject and NavMeshAgent Positions");
        m_DebugOutput.ShowGameObjectAndAgentPositions = showDebugOutput;
      }
    }

    private void OnMenuToggleUseLogicSelection()
    {
      GUI.enabled = true;
      if (m_DebugOutput != null)
      {
        bool showDebugOutput = m_DebugOutput.UseLogicSelection;
        Toggle(ref showDebugOutput, "Use Logic Selection");
        m_DebugOutput.UseLogicSelection = showDebugOutput;
      }
    }

    public bool GetShowBoneLocation()
    {
      // Stays false when no output object exists yet.
      bool result = false;
      if (m_DebugOutput != null)
      {
        result = m_DebugOutput.ShowBoneLocation;
      }
      return result;
    }
  }
}
