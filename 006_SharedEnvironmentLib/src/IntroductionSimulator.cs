using UnityEngine;
using SharedBaseLib.System;
using SharedBaseLib.Core;

/// <summary>
/// Plays all animation clips of the attached Animation component
/// one after another.
/// </summary>
public class IntroductionSimulator : PipelineBehaviour {

	void Start () {
        BBList<string> l = new BBList<string>();
        Animation thisIsAnim = GetComponent<Animation>();
        // Clips play in the component's state order: the first starts now, and each later one is
        // queued to follow the previous.
        foreach (AnimationState state in thisIsAnim)
        {
            l.Add(state.name);
        }

        if(l.Count>0)
            thisIsAnim.Play(l[0]);

        for (int i = 1; i < l.Count; i++)
        {
            thisIsAnim.PlayQueued(l[i]);
        }
	}
	
	
}
