/*
 * Defines an effect package database entry. It holds a list of elements, each naming a prefab and
 * a parameter asset, a target bone, a target character type and optional conditions, plus a list
 * of layer and state-name pairs. Serialize reads or writes both lists after the base fields. It
 * passes the entry's AssetBundleInfo into each element so that element's two resources are
 * serialized with it. EffectHelper uses the elements when spawning world effects.
 */
using AssetBundleData;
using Database;
using UnityEngine;
using System.Collections.Generic;
using System;
using AcierProtocol;
using Assets.Scripts.Mission.Utilities;
using SharedBaseLib.Serialization;

namespace Database
{
    [Database("EffectPackage")]
    public class EffectPackage : DBEntry
    {
        public EffectPackage(AssetBundleInfo _assetBundleInfo) : base(_assetBundleInfo)
        {
        }

        /// <summary>
        /// The constructor leaves both lists unset; Serialize assigns them.
        /// </summary>
        public List<EffectPackageElement> Elements { get; set; }

        public List<EffectState> States { get; set; }

        public override void Serialize(DataSerializerBase _s)
        {
            base.Serialize(_s);
            
            Elements = _s.SerializeList("Elements", Elements, AssetBundleInfo);
            States = _s.SerializeList("States", States);
        }

        /// <summary>
        /// Releases only each element's prefab resource; the Parameter resources are not cleared
        /// here.
        /// </summary>
        public override void ClearCache()
        {
            foreach (var element in Elements)
            {
                element.PreFab.ClearCache();
            }
        }
    }

    public class EffectPackageElement : DataSerializableBase
    {
        /// <summary>
        /// Members take implicit values 0 to 10 in order. Those are the values SerializeEnum stores
        /// and the indexes of the name table below.
        /// </summary>
        public enum ETargetBone : int
        {
            Reference,

            LeftHand,

            RightHand,

            Head,

            Spine1,

            Spine2,

            RightHand_Weapon_Ref_Jnt,

            Root,

			LeftFoot,
			
			LeftForeArm,

            RightForeArm
        }

        public enum ETargetCharType : int
        {
            Player,

            Enemy,

            Male,

            Female,

            Courtesan,

            Doctor,

            SpecialNPC,

            /// <summary>
            /// World, value 7, is the only type that EffectHelper.SpawnEffectInWorld spawns.
            /// </summary>
            World
        }

        public EffectPackageElement()
        {
            PreFab = new UnityResource();
            Parameter = new UnityResource();
            Conditions = new List<EffectManager.Condition>();
        }

        public string Marker { get; set; }

        public ETargetBone TargetBone { get; set; }

        public UnityResource PreFab { get; set; }

        public UnityResource Parameter { get; set; }

        public ETargetCharType TargetCharType { get; set; }

        public bool ShowCondition { get; set; }

        public bool UseCondition { get; set; }

        public EffectManager.EConditionMode ConditionMode { get; set; }

        public List<EffectManager.Condition> Conditions { get; set; }

        public static readonly string[] s_TargetBonesNames;

        /// <summary>
        /// Enum.GetValues returns members sorted by value, and the values run 0 to 10 with no gaps,
        /// so each index equals the bone's int value. For example, s_TargetBonesNames[3] is Head.
        /// </summary>
        static EffectPackageElement()
        {
            Array arr = Enum.GetValues(typeof(ETargetBone));
            s_TargetBonesNames = new string[arr.Length];

            for (int i = 0; i < arr.Length; i++)
            {
                ETargetBone targetBone = (ETargetBone)arr.GetValue(i);
                s_TargetBonesNames[i] = Enum.GetName(typeof(ETargetBone), targetBone);
            }
        }

        protected override void SerializeInternal(DataSerializerBase _s, object _customData = null)
        {
            Marker = _s.SerializeString("Marker", Marker);
            TargetBone = (ETargetBone)_s.SerializeEnum("TargetBone", TargetBone.GetType(), (int)TargetBone);
            // _customData is the owning package's AssetBundleInfo, forwarded so both resources are
            // serialized with the same bundle info.
            PreFab.Serialize("PreFab", _s, _customData);
            Parameter.Serialize("Parameter", _s, _customData);
            TargetCharType = (ETargetCharType)_s.SerializeEnum("TargetCharType", TargetCharType.GetType(), (int)TargetCharType);
            ShowCondition = _s.SerializeBool("ShowCondition", ShowCondition);
            UseCondition = _s.SerializeBool("UseCondition", UseCondition);
            ConditionMode = (EffectManager.EConditionMode)_s.SerializeEnum("ConditionMode", ConditionMode.GetType(), (int)ConditionMode);
            Conditions = _s.SerializeList("Conditions", Conditions);
        }
    }

    /// <summary>
    /// One pair of a layer index and a state name, stored in the package's States list.
    /// </summary>
    public class EffectState : DataSerializableBase
    {
        public int Layer;
        public string State;

        protected override void SerializeInternal(DataSerializerBase _s, object _customData = null)
        {
            Layer = _s.SerializeInt("Layer", Layer);
            State = _s.SerializeString("State", State);
        }
    }
}
