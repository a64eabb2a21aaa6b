using UnityEngine;

public enum EStartIdleAnimAfterTaskPolicy
{
	/// <summary>
	/// As the zero value, DontCare is what an unset field holds.
	/// </summary>
	DontCare = 0,
	No,
	Yes,

	// Names the approach state uses: idle once the task finished / no scheduled idle.
	TaskFinished = Yes,
	CancelScheduled = No,
};
