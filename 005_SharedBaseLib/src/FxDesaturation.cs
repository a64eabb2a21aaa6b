/*
 * Enables grayscale mixing in the combined pass from the scene's DesaturationSettings, packing the
 * three weights and the mix amount into one vector.
 */
using System;
using UnityEngine;

public class FxDesaturation : BasePostFx
{
	DesaturationSettings m_Settings;	

	int m_DesaturationWeightsAndMixId;

	public FxDesaturation()
		: base()
	{
		m_DesaturationWeightsAndMixId = Shader.PropertyToID("_DesaturationWeightsAndMix");
	}

	public override void Reset( bool _skipExpensive )
	{
		if( m_Settings == null || !_skipExpensive )
			m_Settings = UnityEngine.Object.FindObjectOfType( typeof(DesaturationSettings) ) as DesaturationSettings;

		// Recalculate activity
		IsActive = m_Settings != null;
	}

    public override void ExecuteOrSkip( Material _ComboPass )
	{
		// && stops m_Settings from being read unless IsActive, which Reset sets only when settings
		// were found.
		var active = IsActive && IsDesaturationThresholdReached( m_Settings.desaturation );

        if (!active)
        {
            _ComboPass.DisableKeyword("DESATURATE_ON");
            return;
        }

		_ComboPass.SetVector( m_DesaturationWeightsAndMixId, new Vector4( m_Settings.desaturationWeights.x, m_Settings.desaturationWeights.y, m_Settings.desaturationWeights.z, m_Settings.desaturation ) );

		_ComboPass.EnableKeyword( "DESATURATE_ON" );
	}

	/// <summary>
	/// The threshold is 1/15, about 0.067: the default 0.3 passes, while 0.05 leaves DESATURATE_ON
	/// off.
	/// </summary>
	public static bool IsDesaturationThresholdReached( float desaturation)
	{
		return desaturation > 1.0f / 15.0f;
	}
}
