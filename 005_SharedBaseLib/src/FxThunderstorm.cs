/*
 * Drives a thunder flash tint from ThunderstormSettings. Prepare pushes two global shader colors,
 * an additive tint and white plus a scaled tint, and ExecuteOrSkip enables THUNDER_ON only when
 * the tint's RGB sum exceeds 10/255.
 */
using System;
using UnityEngine;

public class FxThunderstorm : BasePostFx
{
	ThunderstormSettings m_Settings;

	int m_ThunderstormPreAddId;
	int m_ThunderstormExpId;

	public FxThunderstorm()
		: base()
	{
		m_ThunderstormPreAddId = Shader.PropertyToID("_ThunderstormPreAdd");
		m_ThunderstormExpId = Shader.PropertyToID("_ThunderstormExp");
	}

	public override void Reset( bool _skipExpensive )
	{
		if( m_Settings == null || !_skipExpensive )
			m_Settings = UnityEngine.Object.FindObjectOfType( typeof(ThunderstormSettings) ) as ThunderstormSettings;

		// Recalculate activity
		IsActive = m_Settings != null;
	}

	public override void Prepare( RenderTexture _src )
	{
		if( m_Settings != null )
		{
			// Set as globals, so any shader reading these names sees them. With thunderColor RGB
			// 0.2 and the defaults, pre-add is 0.15 and the exp color is 1.3 per channel.
			Shader.SetGlobalColor( m_ThunderstormPreAddId, m_Settings.thunderColor * m_Settings.thunderAdd );
			Shader.SetGlobalColor( m_ThunderstormExpId, Color.white + m_Settings.thunderColor * m_Settings.thunderExp );
		}
	}

    public override void ExecuteOrSkip( Material _ComboPass )
	{
        if (IsActive && m_Settings != null && IsThunderThresholdReached(m_Settings.thunderColor))
        {
            _ComboPass.EnableKeyword("THUNDER_ON");
        }
        else
		{
            _ComboPass.DisableKeyword("THUNDER_ON");
		}
	}

	public static bool IsThunderThresholdReached( Color thunder )
	{
		// Black gives 0 and keeps the keyword off; RGB (0.02, 0.01, 0.01) sums to 0.04, just above
		// 10/255, and enables it.
		return thunder.r + thunder.g + thunder.b > 10/255.0f;
	}
}
