/*
 * Tracks registered animation tasks as plain records keyed by task ID. AddPending adds a task,
 * OnDispose and OnExit flag it, and RemovePending drops it. Every access locks the shared
 * dictionary.
 */
using Assets.Scripts.Mission.Logic;
using SharedBaseLib.Core;
using System;
using System.Collections.Generic;

internal class AnimationPendingTasks
{
    /// <summary>
    /// Initial capacity 50; keyed by AnimationTaskBase.ID.
    /// </summary>
    private static BBDictionary<int, PendingAnimation> s_pendingAnimations = new BBDictionary<int, PendingAnimation>(50);

    public class PendingAnimation
    {
        public int Id { get; set; }
        public string Type { get; set; }
        public uint Owner { get; set; }
        public string OwnerType { get; set; }

        public bool Disposed { get; set; }
        public bool Exited { get; set; }
    }

    /// <summary>
    /// Returns a new list copied under the lock, so callers can iterate without holding it. The
    /// records inside are the shared instances, and their flags can still change afterwards.
    /// </summary>
    public static BBList<PendingAnimation> Pending
    {
        get
        {
            BBList<PendingAnimation> list = null;
            lock(s_pendingAnimations)
            {
                list = new BBList<PendingAnimation>(s_pendingAnimations.Values);
            }
            return list;
        }
    }

    public static void AddPending(AnimationTaskBase _animationTask)
    {
        PendingAnimation task = new PendingAnimation();
        task.Id = _animationTask.ID;
        task.Type = _animationTask.TaskType.ToString();
        task.Owner = (uint)_animationTask.Owner;
        // OwnerType stays null for tasks without a valid owner.
        if(task.Owner != (uint)EntityId.InvalidId)
        {
            task.OwnerType = _animationTask.Owner.Type.ToString();
        }

        lock (s_pendingAnimations)
        {
            s_pendingAnimations.Add(task.Id, task);
        }
    }

    public static void OnDispose(AnimationTaskBase _animationTask)
    {
        lock (s_pendingAnimations)
        {
            PendingAnimation task = null;
            // Flags are set only on registered tasks; unknown IDs are ignored.
            if (s_pendingAnimations.TryGetValue(_animationTask.ID, out task))
            {
                task.Disposed = true;
            }
        }
    }

    public static void OnExit(AnimationTaskBase _animationTask)
    {
        lock (s_pendingAnimations)
        {
            PendingAnimation task = null;
            if (s_pendingAnimations.TryGetValue(_animationTask.ID, out task))
            {
                task.Exited = true;
            }
        }
    }

    public static void RemovePending(AnimationTaskBase _animationTask)
    {
        lock(s_pendingAnimations)
        {
            s_pendingAnimations.Remove(_animationTask.ID);
        }
    }
}
