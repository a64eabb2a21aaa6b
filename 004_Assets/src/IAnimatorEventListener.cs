/*
 * Takes an AnimatorEvent and returns a bool from OnAnimatorEvent.
 */
using UnityEngine;

public interface IAnimatorEventListener
{
	bool OnAnimatorEvent ( AnimatorEvent _event );
}
