/*
 * Pools inactive copies of a template GameObject so they can be handed out and taken back instead
 * of created each time. m_items records every instance ever created and m_cache queues the idle
 * ones. Dequeue takes from the queue and creates a new instance when it is empty. The Release
 * methods deactivate an instance and queue it again, and ReleaseAll rebuilds the queue from the
 * full list. Reserve fills the pool ahead of use, and Destroy removes every instance and empties
 * both lists.
 */
using System;
using System.Collections.Generic;
using SharedBaseLib.Core;
using UnityEngine;

namespace Assets.Scripts.UI.Helpers
{
    /// <summary>
    /// Allows pre-creation of GameObjects for use when items are required
    /// Used to allow preloading of screens, or large lists to improve performance.
    /// </summary>
    public class GameObjectCache
    {
        #region internal

        /// <summary>
        /// Pairs a handed-out instance with the pool it came from.
        /// </summary>
        public class GameObjectCacheEntry
        {
            public GameObjectCacheEntry(GameObjectCache _queue, GameObject _item)
            {
                Queue = _queue;
                Item = _item;
            }

            public GameObjectCache Queue { get; private set; }

            public GameObject Item { get; private set; }
        }

        private readonly BBQueue<GameObject> m_cache = new BBQueue<GameObject>();
        private readonly BBList<GameObject> m_items = new BBList<GameObject>();
        private readonly GameObject m_template;
        private readonly Transform m_parent;

        public SimpleDelegate OnNewItemCreated;

        #endregion

        public GameObjectCache(GameObject _template, Transform _parent = null)
        {
            m_template = _template;
            // Without an explicit parent, new instances go under the template's own parent.
            m_parent = _parent ?? _template.transform.parent;

            OnNewItemCreated = new SimpleDelegate(m_parent, typeof(GameObject));
        }

        #region internal

        public GameObjectCacheEntry Dequeue()
        {
            // An empty queue grows the pool by one instance, so Dequeue hands out an instance even
            // when none is idle.
            if (m_cache.Count == 0)
            {
                CreateNewEntry();
            }

            GameObject item = m_cache.Dequeue();
            item.SetActive(true);

            GameObjectCacheEntry entry = new GameObjectCacheEntry(this, item);
            return entry;
        }

        public void Release(GameObject _entry)
        {
            // Only instances this pool created are queued again; any other GameObject is left as
            // it is.
            for (int i = 0; i < m_items.Count; i++)
            {
                if (m_items[i] == _entry)
                {
                    _entry.SetActive(false);
                    m_cache.Enqueue(_entry);
                    break;
                }
            }

        }

        public void Release(GameObjectCacheEntry _entry)
        {
            _entry.Item.SetActive(false);
            m_cache.Enqueue(_entry.Item);
        }

        public void ReleaseAll(Action<GameObject> _callback = null)
        {
            // Clearing first means instances that are already idle are not queued a second time
            // when the loop adds every live instance.
            m_cache.Clear();

            for (int i = 0; i < m_items.Count; i++)
            {
                // Instances destroyed elsewhere compare equal to null and are skipped.
                if(m_items[i] != null)
                {
                    if(_callback != null)
                    {
                        _callback(m_items[i].gameObject);
                    }
                    m_items[i].gameObject.SetActive(false);
                    m_cache.Enqueue(m_items[i]);
                }
            }
        }

        public void Reserve(int _size)
        {
            // Counts up from the current size: with 4 instances, Reserve(10) creates 6 more and
            // Reserve(3) creates none.
            for (int i = m_items.Count; i < _size; i++)
            {
                CreateNewEntry();
            }
        }

        public void Destroy()
        {
            for (int i = 0; i < m_items.Count; i++)
            {
                GameObject item = m_items[i];

                if (item != null)
                {
                    if (item.transform != null)
                    {
                        // Detaching first takes the instance out of its parent at once, since
                        // Unity carries out Destroy only at the end of the frame.
                        item.transform.parent = null;
                    }
                        
                    GameObject.Destroy(item);
                } 
            }

            m_cache.Clear();
            m_items.Clear();
        }

        #endregion

        #region non-public

        private void CreateNewEntry()
        {
            // New instances start inactive with a reset local transform, and each is both queued
            // and recorded so that ReleaseAll and Destroy can reach it.
            GameObject item = GameObject.Instantiate(m_template) as GameObject;
            item.SetActive(false);
            item.transform.parent = m_parent;
            item.transform.localPosition = Vector3.zero;
            item.transform.localScale = Vector3.one;
            item.transform.localRotation = Quaternion.identity;
            m_cache.Enqueue(item);
            m_items.Add(item);

            if (OnNewItemCreated != null)
            {
                OnNewItemCreated.Trigger(item);
            }
        }

        #endregion Methods
    }
}
