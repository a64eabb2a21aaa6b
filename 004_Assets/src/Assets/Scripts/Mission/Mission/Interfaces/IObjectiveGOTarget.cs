using System;
using System.Collections.Generic;
using UnityEngine;

namespace Assets.Scripts.Mission.Mission.Interfaces
{
    /// <summary>
    /// Interface to provide information about objective types that target gameobjects.
    /// 
    /// Target GO Objectives are any type of objective where any value result of the objective
    /// depends on the existence of (or a S_) Component type on a GameEntity.
    /// </summary>
    public interface IObjectiveGOTarget
    {
        /// <summary>
        /// TargetGameObjects is a List of GameObjects, that defines the candidate
        /// set for GameEntity instances.
        /// </summary>
        List<GameObject> TargetGameObjects { get; }

        /// <summary>
        /// TargetComponentType defines the interface of the component that targetted
        /// GameEntity instances must provide.
        /// </summary>
        Type TargetComponentType { get; }
    }
}
