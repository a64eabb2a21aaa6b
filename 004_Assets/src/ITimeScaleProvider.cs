/*
 * Supplies a time scale as a float from Evaluate.
 */
using UnityEngine;

public interface ITimeScaleProvider
{
	float Evaluate ();
}
