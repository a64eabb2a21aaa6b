/*
 * Animation interfaces: each exposes its AnimationController, tasks add a task type, and parkour
 * animations add a destination and height.
 */
using UnityEngine;

namespace Assets.Scripts.Animation
{
    public interface IAnimation
    {        
        AnimationController AnimationController { get; }
    }

    public interface IAnimationTask : IAnimation
    {
        AnimationTaskType TaskType { get; }
    }

    public interface IParkourAnimation : IAnimation
    {
        Vector3 Destination { get; }

        float Height { get; }
    }
}
