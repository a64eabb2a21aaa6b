using UnityEngine;

/// <summary>
/// Extended UI button that keep the collider enable even in disabled state.
/// Thus, OnClick event are still fired even if the button is in a disabled state.
/// </summary>
[AddComponentMenu("NGUI/BB/UI/Collider Always Enabled Button")]
public class UIColliderAlwaysEnabledButton : UIButton 
{
    private bool m_isEnabled = false;

    public override bool isEnabled
    {
        set
        {
            m_isEnabled = value;

            Collider col = GetComponent<Collider>();

            if (col != null)
            {
                // The collider stays on in both states, so clicks still arrive when disabled. Only
                // the visual state follows the value.
                col.enabled = true;
                SetState(value ? State.Normal : State.Disabled, false);
            }
        }
        get
        {
            // Also false while the component itself is disabled.
            return enabled && m_isEnabled;
        }
    }

    protected override void OnClick()
    {
        UIButton.current = this;
        // onClick runs without checking isEnabled. Handlers must check the state themselves.
        EventDelegate.Execute(onClick);
        UIButton.current = null;
    }
}
