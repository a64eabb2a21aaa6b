/*
 * Checks registered moving objects against nearby proximity triggers, spreading the work over
 * several calls. Registering or removing a trigger marks the grid dirty, and the next StartTick
 * rebuilds a grid of cells over the scene's trigger shapes. Each cell lists the triggers whose
 * shapes overlap it. Tick checks a budgeted number of transforms per call, finds the cell under
 * each one and lets only that cell's triggers test it. After each full pass over the transforms,
 * every trigger evaluates what it saw. Tick does nothing until the cells exist.
 */
using System.Collections.Generic;
using SharedBaseLib.Core;
using UnityEngine;

[ExecuteInEditMode]
internal sealed class ProximityTriggerTick : MonoBehaviour
{
    /// <summary>
    /// One column of the grid on the XZ plane, spanning the full scene height, with the triggers
    /// that overlapped it when the grid was built.
    /// </summary>
    private sealed class Cell
    {
        public Bounds bounds;

        public ProximityTrigger[] triggers;
    }

    #region Singleton

    /// <summary>
    /// Set in Awake and null before that, so any OnEnable that calls Register depends on this
    /// component having awoken first.
    /// </summary>
    private static ProximityTriggerTick ms_instance;

    public static ProximityTriggerTick Instance
    {
        get
        {
            return ms_instance;
        }
    }

    #endregion Singleton

    /// <summary>
    /// Number of times per second each registered transform is checked; zero or less stops the
    /// checks.
    /// </summary>
    [SerializeField]
    private float m_tickRatePerSecond = 4f;

    /// <summary>
    /// Target edge length of a cell; the actual width and depth are adjusted so a whole number of
    /// cells fills the bounds.
    /// </summary>
    [SerializeField]
    private float m_unitsPerCell = 10f;

    #region Private Variables

    /// <summary>
    /// Union of the scene's trigger shape bounds at the last rebuild; positions outside it belong
    /// to no cell.
    /// </summary>
    private Bounds m_bounds;

    /// <summary>
    /// Indexed as [x][z]; null until the first rebuild, and null again when the scene has no
    /// trigger shapes.
    /// </summary>
    private Cell[][] m_cells;

    private BBList<ProximityTrigger> m_triggers;

    private BBList<TriggerTransform> m_transforms;

    private float m_accumTime;

    private float m_cellWidthInUnits;

    private float m_cellDepthInUnits;

    /// <summary>
    /// Index of the next transform to check, so a pass resumes where the previous call stopped.
    /// </summary>
    private int m_iterator;
    private bool m_dirty;

    #endregion Private Variables

    private void Awake()
    {
        // The instance and the lists must exist before AddTaggedTransforms, because adding a
        // TriggerTransform to an active object runs its OnEnable, which registers with Instance at
        // once.
        ms_instance = this;

        m_triggers = new BBList<ProximityTrigger>();
        m_transforms = new BBList<TriggerTransform>();

        AddTaggedTransforms("Player");
        AddTaggedTransforms("Enemy");
    }

    private void AddTaggedTransforms(string tag)
    {
        GameObject[] objs = GameObject.FindGameObjectsWithTag(tag);
        foreach (GameObject obj in objs)
        {
            obj.AddComponent<TriggerTransform>();
        }
    }

    private void OnPlayerSpawned(GameObject _player)
    {
        _player.AddComponent<TriggerTransform>();
    }

    private void OnNPCSpawned(GameObject _npc)
    {
        _npc.AddComponent<TriggerTransform>();
    }

    /// <summary>
    /// Unions the bounds of every TriggerShape in the scene, whether or not its trigger is
    /// registered. Returns false with empty bounds when there are none.
    /// </summary>
    private bool TryEncapsulateSceneBounds(out Bounds bounds)
    {
        TriggerShape[] shapes = (TriggerShape[])FindObjectsOfType(typeof(TriggerShape));
        int shapeCount = shapes.Length;
        if (shapes.Length >= 1)
        {
            bounds = shapes[0].bounds;
            for (int i = 1; i < shapeCount; ++i)
            {
                bounds.Encapsulate(shapes[i].bounds);
            }
            return true;
        }

        bounds = new Bounds();
        return false;
    }

    private void CreateCells(out Cell[][] _cells)
    {
        if (TryEncapsulateSceneBounds(out m_bounds))
        {
            // For bounds 25 units wide at 10 units per cell, this gives ceil(2.5) = 3 columns of
            // about 8.33 units each; a zero size still yields one cell.
            int xCells = Mathf.Max(Mathf.CeilToInt(m_bounds.size.x / m_unitsPerCell), 1);
            int zCells = Mathf.Max(Mathf.CeilToInt(m_bounds.size.z / m_unitsPerCell), 1);

            m_cellWidthInUnits = m_bounds.size.x / xCells;
            m_cellDepthInUnits = m_bounds.size.z / zCells;

            float cellOffsetX = m_cellWidthInUnits * 0.5f;
            float cellOffsetZ = m_cellDepthInUnits * 0.5f;

            Vector3 cellSize = new Vector3(m_cellWidthInUnits, m_bounds.size.y, m_cellDepthInUnits);

            _cells = new Cell[xCells][];
            for (int x = 0; x < xCells; ++x)
            {
                _cells[x] = new Cell[zCells];
                for (int z = 0; z < zCells; ++z)
                {
                    Cell cell = _cells[x][z] = new Cell();

                    // Cells start at the bounds' minimum corner, are centred half a cell in, and
                    // share the bounds' height and vertical centre. A trigger that spans several
                    // cells is listed in each of them.
                    cell.bounds = new Bounds(new Vector3(m_bounds.min.x + cellOffsetX + x * m_cellWidthInUnits, m_bounds.center.y, m_bounds.min.z + cellOffsetZ + z * m_cellDepthInUnits), cellSize);
                    BBList<ProximityTrigger> cellTriggers = new BBList<ProximityTrigger>();
                    for (int t = 0; t < m_triggers.Count; ++t)
                    {
                        TriggerShape shape = m_triggers[t].GetComponent<TriggerShape>();
                        if (cell.bounds.Intersects(shape.bounds))
                        {
                            cellTriggers.Add(m_triggers[t]);
                        }
                    }
                    cell.triggers = cellTriggers.ToArray();
                }
            }
        }
        else
        {
            _cells = null;
        }
    }

    private Cell FindCellForPosition(Vector3 position)
    {
        if (position.x < m_bounds.min.x || position.y < m_bounds.min.y || position.z < m_bounds.min.z)
        {
            return null;
        }
        if (position.x > m_bounds.max.x || position.y > m_bounds.max.y || position.z > m_bounds.max.z)
        {
            return null;
        }
        // Shifting to the bounds' corner and flooring by cell size gives the indices: an offset of
        // 17 with cells 8.33 units wide falls in column 2.
        position -= m_bounds.min;

        int x = Mathf.FloorToInt(position.x / m_cellWidthInUnits);
        int z = Mathf.FloorToInt(position.z / m_cellDepthInUnits);

        return m_cells[x][z];
    }

    public void StartTick()
    {
        // Because the rebuild happens only here, trigger changes take effect at the next
        // StartTick, not during the current Tick.
        if (m_dirty)
        {
            SolraDor.Debug.Profiling.Start("ProximityTriggerTick::CreateCells()", float.MaxValue);
            CreateCells(out m_cells);
            SolraDor.Debug.Profiling.Stop();

            m_dirty = false;
        }
    }

    public void EndTick()
    {
    }

    public void Tick(float accumTime)
    {
        int triggerTicks = m_transforms.Count;
        if (triggerTicks != 0 && m_tickRatePerSecond > 0f && m_cells != null)
        {
            m_accumTime += accumTime;

            // Each check costs 1 / (transforms × rate) seconds. With 2 transforms at 4 checks per
            // second, a check costs 0.125 s, so 0.3 s of accumulated time buys 2 checks and keeps
            // 0.05 s for later.
            float unitSpendTime = 1f / (triggerTicks * m_tickRatePerSecond);
            int iterations = Mathf.FloorToInt(m_accumTime / unitSpendTime);
            for (int i = m_iterator; i < m_iterator + iterations; ++i)
            {
                TriggerTransform transform = m_transforms[i % triggerTicks];

                Cell cell = FindCellForPosition(transform.transform.position);
                if (cell != null)
                {
                    foreach (ProximityTrigger trigger in cell.triggers)
                    {
                        trigger.Tick(transform);
                    }
                }
            }

            m_iterator += iterations;
            // Triggers evaluate once per call when the pass reaches the end of the list, even if
            // the call covered several passes.
            if (m_iterator >= triggerTicks)
            {
                foreach (ProximityTrigger trigger in m_triggers)
                {
                    trigger.Evalulate();
                }
            }
            m_iterator %= triggerTicks;

            // Only the time actually spent is removed, so fractions of a check carry over to the
            // next call.
            m_accumTime -= iterations * unitSpendTime;
        }
        else
        {
            // Clearing idle time prevents a burst of catch-up checks once transforms and cells
            // appear.
            m_accumTime = 0f;
        }
    }

    #region TriggerManagement

    public void Register(ProximityTrigger _trigger)
    {
        m_triggers.Add(_trigger);
        m_dirty = true;
    }

    public void Unregister(ProximityTrigger _trigger)
    {
        m_triggers.Remove(_trigger);
        m_dirty = true;
    }

    public void Register(TriggerTransform _transform)
    {
        m_transforms.Add(_transform);
    }

    public void Unregister(TriggerTransform _transform)
    {
        // Keeps the iterator on the same next transform. With [A, B, C] and the iterator at 2,
        // removing A moves C to index 1 and the iterator follows it. If the iterator then equals
        // the new count, it restarts at 0.
        int index = m_transforms.FindIndex(o => o == _transform);
        if (index >= 0 && index < m_iterator)
        {
            --m_iterator;
        }
        m_transforms.Remove(_transform);
        if (m_iterator == m_transforms.Count)
        {
            m_iterator = 0;
        }
    }

    #endregion TriggerManagement

    private void OnDrawGizmosSelected()
    {
        // Cells are not drawn while a rebuild is pending, because they may list stale triggers.
        if (m_cells != null && m_dirty == false)
        {
            for (int x = 0; x < m_cells.Length; ++x)
            {
                for (int z = 0; z < m_cells[x].Length; ++z)
                {
                    Cell cell = m_cells[x][z];

                    Gizmos.color = Color.cyan;
                    Gizmos.DrawWireCube(cell.bounds.center, cell.bounds.size);
                    foreach (ProximityTrigger trigger in cell.triggers)
                    {
                        Gizmos.color = Color.magenta;
                        Gizmos.DrawLine(new Vector3(cell.bounds.center.x, cell.bounds.max.y, cell.bounds.center.z), trigger.transform.position);
                    }
                }
            }

            foreach (TriggerTransform transform in m_transforms)
            {
                Cell cell = FindCellForPosition(transform.transform.position);
                if (cell != null)
                {
                    Gizmos.color = Color.blue;
                    Gizmos.DrawLine(transform.transform.position, new Vector3(cell.bounds.center.x, cell.bounds.max.y, cell.bounds.center.z));
                }
            }
        }
    }
}
