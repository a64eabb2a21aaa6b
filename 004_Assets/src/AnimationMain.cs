/*
 * Keeps one shared AnimatorStateMachineStatic per animator controller name, created on the first
 * request and reused afterwards.
 */
using SharedBaseLib.Core;
using SolraDor.Utils;
using UnityEngine;

public class AnimationMain : Singleton<AnimationMain>
{
    public AnimationMain()
    {
        m_AnimatorStateMachineStatic = new BBDictionary<int, AnimatorStateMachineStatic>();
    }

    protected override void OnDestroy()
    {
        base.OnDestroy();
        // Drops the cache together with the singleton.
        m_AnimatorStateMachineStatic = null;
    }

    private BBDictionary<int, AnimatorStateMachineStatic> m_AnimatorStateMachineStatic;

    /// <summary>
    /// Override controllers are unwrapped to their base controller first, so every override of one
    /// base shares its entry. The key is the hash of the controller name, so distinct controllers
    /// with the same name also share one entry.
    /// </summary>
    public AnimatorStateMachineStatic GetAnimatorStateMachineStatic(Animator _animator)
    {
        var controller = _animator.runtimeAnimatorController; 
        if(controller is AnimatorOverrideController)
        {
            controller = (controller as AnimatorOverrideController).runtimeAnimatorController;
        }
        var name = controller.name;
        var hash = Animator.StringToHash(name);
        AnimatorStateMachineStatic animatorStatic = null;
        if(!m_AnimatorStateMachineStatic.TryGetValue(hash, out animatorStatic))
        {
            animatorStatic = new AnimatorStateMachineStatic(name);
            m_AnimatorStateMachineStatic.Add(hash, animatorStatic);
        }
        return animatorStatic;
    }
}
