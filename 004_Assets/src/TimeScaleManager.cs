using System.Collections.Generic;
using SolraDor.Utils;
using UnityEngine;

/// <summary>
/// Global manager of time scale.
/// </summary>
public static class TimeScaleManager
{
	/// <summary>
	/// Registers the given (constant) multiplier.
	/// </summary>
	/// <param name="_handler">The handler.</param>
	public static void RegisterMultiplier( ITimeScaleProvider _handler )
	{
		ms_multipliers.Add( _handler );
	}

	/// <summary>
	/// Unregisters the given multiplier.
	/// </summary>
	/// <param name="_handler">The handler.</param>
	public static void UnregisterMultiplier( ITimeScaleProvider _handler )
	{
		ms_multipliers.Remove( _handler );
	}

	/// <summary>
	/// Registers the given slow motion effect.
	/// </summary>
	/// <param name="_handler">The handler.</param>
	public static void RegisterSlowMotion( ITimeScaleProvider _handler )
	{
		ms_slowMotions.Add( _handler );
	}

	/// <summary>
	/// Unregisters the given slow motion effect.
	/// </summary>
	/// <param name="_handler">The handler.</param>
	public static void UnregisterSlowMotion( ITimeScaleProvider _handler )
	{
		ms_slowMotions.Remove( _handler );
	}

	/// <summary>
	/// Applies time scale to global timer.
	/// </summary>
	public static void Step()
	{
		Refresh();
	}

	/// <summary>
	/// Evaluates the final time scale from all multipliers and slow motion effects.
	/// </summary>
	private static float Evaluate()
	{
		// Multipliers combine by product and slow motions by minimum. For example, multipliers 0.5
		// and 2 with slow motions 0.3 and 0.8 give 1 * 0.3 = 0.3.
		float result = 1f;

		for ( int i = 0; i < ms_multipliers.Count; ++i )
		{
			var provider = ms_multipliers[i];
			result *= provider.Evaluate();
		}

		float slowMotions;
		if (ms_slowMotions.Count > 0)
		{
			// Every slow motion is evaluated each step, even when another is lower, because
			// evaluating advances their real-time clocks.
			slowMotions = ms_slowMotions[0].Evaluate();

			for (int i = 1; i < ms_slowMotions.Count; ++i)
			{
				slowMotions = Mathf.Min(slowMotions, ms_slowMotions[i].Evaluate());
			}
		}
		else
		{
			slowMotions = 1f;
		}

		return result * slowMotions;
	}

	/// <summary>
	/// Applies computed time scale to global timer
	/// </summary>
	private static void Refresh()
	{
		var timer = Timer.Instance;
		
		// While paused, the timer's scale is left as it is and no provider is evaluated.
		if ( !timer.IsPaused() )
		{
			var scale = Evaluate();
			timer.timeScale = scale;
		}
	}
	
	private static List<ITimeScaleProvider> ms_multipliers = new List<ITimeScaleProvider>();
	private static List<ITimeScaleProvider> ms_slowMotions = new List<ITimeScaleProvider>();
}
