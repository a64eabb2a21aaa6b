/*
 * Shows delayed loading spinners over widgets while they load, choosing a spinner prefab by the
 * widget's size. Prefab definitions are sorted by descending size threshold. A widget of size s
 * uses the largest threshold strictly below s. Spinner instances are kept in pools keyed by that
 * threshold and reused. They are marked free instead of destroyed. One static pool set is shared
 * by all managers that are not overridden. A manager with m_isOverridden set uses its own pools.
 * AddLoadAnim takes or creates an instance, attaches it to the widget and arms the delay. Update
 * counts the delay down and then fades the spinner in. RemoveLoadAnim returns the instance to the
 * pool and fades it out.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using SharedBaseLib.Core;
using UnityEngine;

namespace Assets.Scripts.UI.Loading
{
    [Serializable]
    public class LoadAnimationDefinition
    {
        /// <summary>
        /// Sorts definitions so that the largest ObjectMaxSize comes first; the pool lookups rely
        /// on this order.
        /// </summary>
        public class DescendingOrder : IComparer<LoadAnimationDefinition>
        {
            public int Compare(LoadAnimationDefinition _a, LoadAnimationDefinition _b)
            {
                if (_a.ObjectMaxSize < _b.ObjectMaxSize)
                {
                    return 1;
                }
                else if (_a.ObjectMaxSize > _b.ObjectMaxSize)
                {
                    return -1;
                }
                else
                {
                    return 0;
                }
            }
        }


        public UIWidget LoadAnimPrefab;
        public float ObjectMaxSize;


        public LoadAnimationDefinition()
        {
        }

        public LoadAnimationDefinition(UIWidget _object, float _size)
        {
            LoadAnimPrefab = _object;
            ObjectMaxSize = _size;
        }


        /// <summary>
        /// Removing the one-shot hide callback first means that finishing this forward tween will
        /// not deactivate the widget.
        /// </summary>
        public void Show()
        {
            NGUIExtensions.Tweens.BBTweenAlpha bbTweenAlpha = LoadAnimPrefab.GetComponent<NGUIExtensions.Tweens.BBTweenAlpha>();
            EventDelegate.Remove(bbTweenAlpha.onFinished, OnHideFinish);
            bbTweenAlpha.StartTweenPlayForward();
        }

        public void Hide()
        {
            // Does nothing if the widget is missing or already inactive.
            if(LoadAnimPrefab == null || LoadAnimPrefab.gameObject == null || LoadAnimPrefab.gameObject.activeSelf == false)
            {
                return;
            }
            NGUIExtensions.Tweens.BBTweenAlpha bbTweenAlpha = LoadAnimPrefab.GetComponent<NGUIExtensions.Tweens.BBTweenAlpha>();
            // The callback is added as one-shot, so the widget is deactivated once, when the
            // reverse fade completes.
            EventDelegate.Add(bbTweenAlpha.onFinished, OnHideFinish, true);
            bbTweenAlpha.StartTweenPlayReverse();
        }

        private void OnHideFinish()
        {
            if(LoadAnimPrefab != null)
            {
                LoadAnimPrefab.gameObject.SetActive(false);
            }
        }
    }

    public class LoadAnimationManager : MonoBehaviour
    {
        const string LoadAnimationManagerPrefab = "UI/Animus/Widgets/LoadAnimationManager";
        /// <summary>
        /// All live managers. OnDestroy uses this list to clear the shared static pools when the
        /// last manager goes away.
        /// </summary>
        private static BBList<LoadAnimationManager> m_managers = new BBList<LoadAnimationManager>();

        [HideInInspector]
        [SerializeField]
        bool m_isOverridden = false;
        [SerializeField] private List<LoadAnimationDefinition> m_prefabDefs = new List<LoadAnimationDefinition>();
        private readonly List<LoadAnimWrapper> m_loadAnims = new List<LoadAnimWrapper>();

        /// <summary>
        /// Shared by every non-overridden manager and kept across instances.
        /// </summary>
        private static SortedDictionary<float, List<PoolObject>> m_pools;
        private SortedDictionary<float, List<PoolObject>> m_overriddenPools;


        public static LoadAnimationManager CreateNewInstance(Transform _parent)
        {
            LoadAnimationManager loadAnimationManager = Instantiate(Resources.Load(LoadAnimationManagerPrefab, typeof(LoadAnimationManager))) as LoadAnimationManager;
            if (loadAnimationManager != null && _parent != null)
            {
                loadAnimationManager.transform.parent = _parent;
            }

            return loadAnimationManager;
        }

        /// <summary>
        /// The comparer makes iteration run from the largest threshold down, which GetPoolFromSize
        /// depends on.
        /// </summary>
        private SortedDictionary<float, List<PoolObject>> Pools
        {
            get 
            {
                if (m_isOverridden)
                {
                    return m_overriddenPools ?? (m_overriddenPools = new SortedDictionary<float, List<PoolObject>>(new DescendingFloatComparer()));
                }

                return m_pools ?? (m_pools = new SortedDictionary<float, List<PoolObject>>(new DescendingFloatComparer()));
            }
        }

        /// <summary>
        /// Also true for spinners still waiting out their show delay.
        /// </summary>
        public bool IsLoading
        {
            get
            {
                return m_loadAnims.Count > 0;
            }
        }


        /// <summary>
        /// Returns false for a null widget or a widget that is already tracked. It also returns
        /// false when no threshold lies below the widget's size. The default delay of 1 is in
        /// seconds, since Update subtracts real frame time.
        /// </summary>
        public bool AddLoadAnim(SLoadObjectInfo _info, int _delay = 1)
        {
            if(_info.LoadObject != null && Find(_info) == null)
            {
                LoadAnimWrapper loadAnim = new LoadAnimWrapper(_info);
                LoadAnimationDefinition def = Unpool(loadAnim.Size);
                if (def == null)
                {
                    return false;
                }
                loadAnim.Set(def);
                loadAnim.Show(_delay);

                m_loadAnims.Add(loadAnim);
                
                return true;
            }

            return false;
        }

        public void RemoveLoadAnim(SLoadObjectInfo _info)
        {
            LoadAnimWrapper loadAnim = Find(_info);
            if(loadAnim != null)
            {
                // The instance is freed before its fade-out ends, so a later AddLoadAnim can reuse
                // it at once; Show then cancels the pending deactivation.
                Pool(loadAnim);
                loadAnim.Hide();
                m_loadAnims.Remove(loadAnim);
            }
        }

        public IEnumerator BeginLoadUnityResource(global::Database.UnityResource _resource, SLoadObjectInfo _info)
        {
            // If adding fails, the later RemoveLoadAnim finds nothing and does nothing.
            AddLoadAnim(_info);

            // Runs the resource's PrepareAsync on Main.Instance and waits for it to finish.
            yield return Main.Instance.StartCoroutine(_resource.PrepareAsync());

            RemoveLoadAnim(_info);
        }

        void Awake()
        {
            m_managers.Add(this);

            // This sort has to come first, because CreatePoolObj takes the first definition below
            // the size and expects the largest one.
            m_prefabDefs.Sort(new LoadAnimationDefinition.DescendingOrder());
            for (int i = 0; i < m_prefabDefs.Count; ++i )
            {
                LoadAnimationDefinition def = m_prefabDefs[i];
                // Definitions with the same threshold share one pool list.
                if (!Pools.ContainsKey(def.ObjectMaxSize))
                {
                    Pools.Add(def.ObjectMaxSize, new List<PoolObject>());
                }
            }
        }

        void OnDestroy()
        {
            m_managers.Remove(this);

            // Goes backwards because RemoveLoadAnim removes entries from m_loadAnims.
            for (int i = m_loadAnims.Count - 1; i >= 0; --i)
            {
                RemoveLoadAnim(m_loadAnims[i].Info);
            }

            m_loadAnims.Clear();

            // The shared static pools are cleared only when no manager remains.
            if(m_pools != null && m_managers.Count <= 0)
            {
                m_pools.Clear();
            }
        }

        void Update()
        {
            float delta = RealTime.deltaTime;
            for (int i = 0; i < m_loadAnims.Count; ++i)
            {
                m_loadAnims[i].Update(delta);
            }
        }

        LoadAnimWrapper Find(SLoadObjectInfo _info)
        {
            for(int i = 0; i < m_loadAnims.Count; ++i)
            {
                LoadAnimWrapper w = m_loadAnims[i];
                // Matches by widget reference through SLoadObjectInfo's == operator.
                if(w.Info == _info)
                {
                    return w;
                }
            }

            return null;
        }

        void Pool(LoadAnimWrapper _wrapper)
        {
            // Looks up the pool by the spinner's threshold and marks the matching in-use entry
            // free. A miss changes nothing.
            List<PoolObject> pool;
            if (!Pools.TryGetValue(_wrapper.LoadAnimDefinition.ObjectMaxSize, out pool))
            {
                return;
            }
            for(int i = 0; i < pool.Count; ++i)
            {
                PoolObject obj = pool[i];
                if(obj.IsPooled == false && obj.Def == _wrapper.LoadAnimDefinition)
                {
                    obj.IsPooled = true;
                    return;
                }
            }
        }

        /// <summary>
        /// First reuses a free instance from the matching pool, and creates a new one only if none
        /// is free. Returns null when the size is at or below every threshold.
        /// </summary>
        LoadAnimationDefinition Unpool(float _size)
        {
            List<PoolObject> pool = GetPoolFromSize(_size);
            if (pool != null)
            {
                for (int i = 0; i < pool.Count; ++i)
                {
                    PoolObject obj = pool[i];
                    if (obj.IsPooled == true)
                    {
                        obj.IsPooled = false;
                        return obj.Def;
                    }
                }
                return CreatePoolObj(_size);
            }

            return null;
        }

        List<PoolObject> GetPoolFromSize(float _size)
        {
            // Because iteration is descending, the first key below _size is the largest such key.
            // Example: thresholds 100, 50 and 20 with size 64 give the 50 pool. Size 20 gives
            // null, because the test is strict.
            foreach(KeyValuePair<float, List<PoolObject>> kvp in Pools)
            {
                if (kvp.Key < _size)
                {
                    return kvp.Value;
                }
            }

            return null;
        }

        LoadAnimationDefinition CreatePoolObj(float _size)
        {
            for (int i = 0; i < m_prefabDefs.Count; ++i)
            {
                LoadAnimationDefinition def = m_prefabDefs[i];
                // Uses the same strict rule as GetPoolFromSize over the sorted definitions, so the
                // new instance lands in the pool that was just searched.
                if(def.ObjectMaxSize < _size)
                {
                    UIWidget w = Instantiate(def.LoadAnimPrefab);
                    // The serialized definitions act only as templates; each spinner in use is a
                    // fresh copy with its own definition object.
                    LoadAnimationDefinition newDef = new LoadAnimationDefinition(w, def.ObjectMaxSize);

                    if(!Pools.ContainsKey(newDef.ObjectMaxSize))
                    {
                        Pools.Add(newDef.ObjectMaxSize, new List<PoolObject>());
                    }

                    Pools[newDef.ObjectMaxSize].Add(new PoolObject(newDef));

                    return newDef;
                }
            }

            return null;
        }

        /// <summary>
        /// Identifies a loading widget. Equality and hashing use only the widget reference.
        /// </summary>
        public struct SLoadObjectInfo
        {
            private readonly UIWidget m_loadObject;

            public SLoadObjectInfo(UIWidget _object)
            {
                m_loadObject = _object;
            }

            public UIWidget LoadObject
            {
                get
                {
                    return m_loadObject;
                }
            }

            public float Size
            {
                get
                {
                    // The smaller side decides the spinner size. Example: a 200x80 widget has size
                    // 80.
                    return Mathf.Min(LoadObject.width, LoadObject.height);
                }
            }

            public bool Equals(SLoadObjectInfo _other)
            {
                return LoadObject == _other.LoadObject;
            }

            public override bool Equals(object _obj)
            {
                if (object.ReferenceEquals(null, _obj))
                {
                    return false;
                }

                return _obj is SLoadObjectInfo && Equals((SLoadObjectInfo)_obj);
            }

            public override int GetHashCode()
            {
                return LoadObject.GetHashCode();
            }

            public static bool operator ==(SLoadObjectInfo _lhs, SLoadObjectInfo _rhs)
            {
                return _lhs.LoadObject == _rhs.LoadObject;
            }

            public static bool operator !=(SLoadObjectInfo _lhs, SLoadObjectInfo _rhs)
            {
                return !(_lhs == _rhs);
            }
        }

        private class PoolObject
        {
            public PoolObject(LoadAnimationDefinition _def)
            {
                Def = _def;
            }

            public LoadAnimationDefinition Def
            {
                get;
                private set;
            }

            public bool IsPooled
            {
                get;
                set;
            }
        }

        private class LoadAnimWrapper
        {
            /// <summary>
            /// Seconds left before the spinner fades in.
            /// </summary>
            private float m_showTimeDelay;
            /// <summary>
            /// True while a fade-in is still due; Hide clears it so that a delayed show cannot fire
            /// after removal.
            /// </summary>
            private bool m_shownWithTimeDelay;

            public LoadAnimWrapper(SLoadObjectInfo _info)
            {
                Info = _info;
            }

            public SLoadObjectInfo Info
            {
                get;
                private set;
            }

            public LoadAnimationDefinition LoadAnimDefinition
            {
                get;
                private set;
            }

            public float Size
            {
                get
                {
                    return Info.Size;
                }
            }

            public void Set(LoadAnimationDefinition _def)
            {
                LoadAnimDefinition = _def;
                // The transform is reset after reparenting so that the spinner keeps no scale or
                // rotation from earlier use.
                LoadAnimDefinition.LoadAnimPrefab.transform.parent = Info.LoadObject.transform;
                LoadAnimDefinition.LoadAnimPrefab.transform.localPosition = Vector3.zero;
                LoadAnimDefinition.LoadAnimPrefab.transform.localRotation = Quaternion.identity;
                LoadAnimDefinition.LoadAnimPrefab.transform.localScale = Vector3.one;
                // Moves the spinner from the widget's pivot to its centre. Example: a bottom-left
                // pivot (0,0) on a 100x40 widget gives x = -0.5, so the local position is (50,
                // 20).
                float x = Info.LoadObject.pivotOffset.x - 0.5f;
                float y = Info.LoadObject.pivotOffset.y - 0.5f;
                LoadAnimDefinition.LoadAnimPrefab.transform.localPosition = new Vector3(Info.LoadObject.width * -x, Info.LoadObject.height * -y, 0);
                // Ten above the widget so the spinner draws over it.
                LoadAnimDefinition.LoadAnimPrefab.depth = Info.LoadObject.depth + 10;
            }

            public void Show(int _delay)
            {
                m_showTimeDelay = _delay;
                m_shownWithTimeDelay = true;
            }

            public void Update(float _delta)
            {
                m_showTimeDelay -= _delta;
                if(m_showTimeDelay <= 0 && m_shownWithTimeDelay)
                {
                    m_shownWithTimeDelay = false;
                    LoadAnimDefinition.Show();
                }
            }

            public void Hide()
            {
                m_shownWithTimeDelay = false;
                LoadAnimDefinition.Hide();
            }
        }

        private class DescendingFloatComparer : IComparer<float>
        {
            public int Compare(float _a, float _b)
            {
                if (_a < _b)
                {
                    return 1;
                }
                else if (_a > _b)
                {
                    return -1;
                }
                else
                {
                    return 0;
                }
            }
        }
    }
}
