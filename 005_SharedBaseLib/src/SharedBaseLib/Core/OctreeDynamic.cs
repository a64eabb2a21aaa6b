using System.Collections.Generic;
using UnityEngine;

namespace SharedBaseLib.Core
{
    /// <summary>
    /// A cell of an octree of moving spheres; the tree is its root cell. Each entity sits in the
    /// smallest cell that holds its sphere whole and knows it as CurrentCell; Update moves an
    /// entity that has moved.
    /// </summary>
    public class OctreeDynamic
    {
        private readonly Bounds m_bounds;
        private readonly float m_minNodeSize;
        private readonly int m_depthLeft;
        private OctreeDynamic[] m_children;
        private readonly List<IOctreeDynamicEntity> m_entities = new List<IOctreeDynamicEntity>();

        public OctreeDynamic(float _size, float _minNodeSize, int _maxDepth, Vector3 _center)
        {
            m_bounds = new Bounds(_center, Vector3.one * _size);
            m_minNodeSize = _minNodeSize;
            m_depthLeft = _maxDepth;
        }

        private bool Holds(IOctreeDynamicEntity _entity)
        {
            return Holds(m_bounds, _entity);
        }

        private static bool Holds(Bounds _bounds, IOctreeDynamicEntity _entity)
        {
            Vector3 extent = Vector3.one * _entity.Radius;
            return _bounds.Contains(_entity.Center - extent) && _bounds.Contains(_entity.Center + extent);
        }

        public void Add(IOctreeDynamicEntity _entity)
        {
            if (m_depthLeft > 0 && m_bounds.size.x * 0.5f >= m_minNodeSize)
            {
                Vector3 c = m_bounds.center;
                int index = (_entity.Center.x >= c.x ? 1 : 0) | (_entity.Center.y >= c.y ? 2 : 0) | (_entity.Center.z >= c.z ? 4 : 0);
                if (m_children == null)
                    m_children = new OctreeDynamic[8];
                OctreeDynamic child = m_children[index];
                if (child == null)
                {
                    // The child's cell is made only once an entity fits it whole.
                    Vector3 quarter = m_bounds.size * 0.25f;
                    Vector3 center = new Vector3(c.x + ((index & 1) != 0 ? quarter.x : -quarter.x), c.y + ((index & 2) != 0 ? quarter.y : -quarter.y), c.z + ((index & 4) != 0 ? quarter.z : -quarter.z));
                    if (Holds(new Bounds(center, Vector3.one * (m_bounds.size.x * 0.5f)), _entity))
                        child = m_children[index] = new OctreeDynamic(m_bounds.size.x * 0.5f, m_minNodeSize, m_depthLeft - 1, center);
                }
                if (child != null && child.Holds(_entity))
                {
                    child.Add(_entity);
                    return;
                }
            }
            m_entities.Add(_entity);
            _entity.CurrentCell = this;
        }

        public void Remove(IOctreeDynamicEntity _entity)
        {
            if (_entity.CurrentCell != null)
                _entity.CurrentCell.m_entities.Remove(_entity);
            _entity.CurrentCell = null;
        }

        /// <summary>
        /// Places the entity again from this (root) cell if it no longer fits its cell.
        /// </summary>
        public void Update(IOctreeDynamicEntity _entity)
        {
            if (_entity.CurrentCell != null && _entity.CurrentCell != this && _entity.CurrentCell.Holds(_entity))
                return;
            Remove(_entity);
            Add(_entity);
        }

        /// <summary>
        /// Called once the first entities are in: trims the cells' storage.
        /// </summary>
        public void Fixate()
        {
            m_entities.TrimExcess();
            if (m_children != null)
                foreach (OctreeDynamic child in m_children)
                    if (child != null)
                        child.Fixate();
        }

        /// <summary>
        /// Adds every entity of this cell and the cells below it.
        /// </summary>
        public void GetObjects(List<IOctreeDynamicEntity> _result)
        {
            _result.AddRange(m_entities);
            if (m_children == null)
                return;
            foreach (OctreeDynamic child in m_children)
                if (child != null)
                    child.GetObjects(_result);
        }

        /// <summary>
        /// Adds the entities whose spheres touch the given sphere.
        /// </summary>
        public void GetObjects(List<IOctreeDynamicEntity> _result, Vector3 _center, float _radius)
        {
            foreach (IOctreeDynamicEntity entity in m_entities)
            {
                float reach = _radius + entity.Radius;
                if ((entity.Center - _center).sqrMagnitude <= reach * reach)
                    _result.Add(entity);
            }
            if (m_children == null)
                return;
            foreach (OctreeDynamic child in m_children)
                if (child != null && child.m_bounds.SqrDistance(_center) <= _radius * _radius)
                    child.GetObjects(_result, _center, _radius);
        }
    }
}
