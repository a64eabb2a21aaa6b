/*
 * Spawns world effects described by EffectPackage entries and passes their EffectParameter assets
 * to the effect scripts on the spawned object. The shorter overloads fill in a zero position and
 * an identity rotation, and all of them end in the four-argument version. That version calls
 * ForwardEffectParameter after instantiating. The static constructor also builds two shared
 * animation curves.
 */
using UnityEngine;

namespace Database
{
    public static class EffectHelper
    {
        #region AnimationCurve
        public static AnimationCurve m_easeCurve;

        public static AnimationCurve m_fadeCurve;

        static EffectHelper()
        {
            // Both curves reuse this array of four keys; the tangents stay at Keyframe's default
            // of zero.
            Keyframe[] keys = new Keyframe[4];

            keys[0].time = 0.0f;
            keys[1].time = 0.1f;
            keys[2].time = 0.9f;
            keys[3].time = 1.0f;

            keys[0].value = 0.0f;
            keys[1].value = 1.0f;
            keys[2].value = 1.0f;
            keys[3].value = 0.0f;

            // Rises from 0 to 1 over the first tenth, holds 1 until 0.9, then falls back to 0 at
            // 1.
            m_easeCurve = new AnimationCurve(keys);

            keys[0].time = 0.0f;
            keys[1].time = 0.01f;
            keys[2].time = 0.99f;
            keys[3].time = 1.0f;

            keys[0].value = 0.0f;
            keys[1].value = 0.0f;
            keys[2].value = 1.0f;
            keys[3].value = 1.0f;

            // Holds 0 until 0.01, climbs to 1 by 0.99, and ends at 1.
            m_fadeCurve = new AnimationCurve(keys);
        }
        #endregion

        #region InWorldMethods
        public static GameObject SpawnEffectInWorld(GameID _gameID)
        {
            return SpawnEffectInWorld(_gameID, Vector3.zero);
        }

        public static GameObject SpawnEffectInWorld(GameID _gameID, Quaternion _orientation)
        {
            return SpawnEffectInWorld(_gameID, Vector3.zero, _orientation);
        }

        public static GameObject SpawnEffectInWorld(GameID _gameID, Vector3 _position)
        {
            return SpawnEffectInWorld(_gameID, _position, Quaternion.identity);
        }

        public static GameObject SpawnEffectInWorld(GameID _gameID, Vector3 _position, Quaternion _orientation)
        {
            GameDB db = Main.Instance.GameDB;
            EffectPackage effect = db.GetItem<EffectPackage>(_gameID);

            // Only the first element that targets World and passes its conditions is spawned. The
            // method returns right after it, or returns null if no element qualifies.
            for (int i = 0, icount = effect.Elements.Count; i < icount; i++)
            {
                EffectPackageElement epe = effect.Elements[i];

                if (epe.TargetCharType == EffectPackageElement.ETargetCharType.World)
                {
                    // Elements with UseCondition off spawn without any condition check.
                    if (epe.UseCondition == false || EffectManager.Instance.AreConditionsMet(epe.ConditionMode, epe.Conditions ,null))
                    {
                        var prefabObject = epe.PreFab.GetObject<GameObject>();
                        GameObject prefab = (GameObject)Object.Instantiate(prefabObject);

                        // Unity's bool check skips the setup when instantiation produced no
                        // object. That null is still returned, and later elements are not tried.
                        if (prefab)
                        {
                            prefab.name = effect.Name;

                            Transform transform = prefab.transform;
                            // The new object has no parent, so its local position and rotation are
                            // also its world ones.
                            transform.localPosition = _position;
                            transform.localRotation = _orientation;

                            ForwardEffectParameter(epe, prefab);
                        }

                        return prefab;
                    }
                }
            }

            return null;
        }
        #endregion

        public static void ForwardEffectParameter(EffectPackageElement _epe, GameObject _prefab)
        {
            // Does nothing when the element has no EffectParameter asset. Otherwise every active
            // EffectBase on the prefab and its children receives the same parameter object.
            EffectParameter ep = _epe.Parameter.GetObject<EffectParameter>();
            if (ep != null)
            {
                EffectBase[] effectScripts = _prefab.GetComponentsInChildren<EffectBase>();
                if (effectScripts != null)
                {
                    for (int i = 0, icount = effectScripts.Length; i < icount; i++)
                    {
                        EffectBase effectScript = effectScripts[i];
                        effectScript.Parameters(ep);
                    }
                }
            }
        }
    }
}
