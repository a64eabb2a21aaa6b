/*
 * Defines a polygonal mission area from the AreaNode components under its game object and tests
 * containment on the X/Z plane. UpdateAreaData rebuilds the node list and the cached corner array
 * together, and it runs when a node is created and at pre-activation. IsInside reads only the
 * cached corners, so it does not see node changes made after the last rebuild. Pre-activation also
 * recenters the area's transform on its nodes before the base registers the area.
 */
using System.Collections.Generic;
using System.Collections;

using SolraDor;
using SharedBaseLib.Core;
using Assets.Scripts.Mission.Mission;
using Assets.Scripts.Network.Missions.Mission;
using Assets.Scripts.Network.Missions.Mission.Data;
using Assets.Scripts.Mission.Mission.Interfaces;
using Assets.Scripts.Mission.Utilities;
using UnityEngine;
using Assets.Scripts.Network.Missions.Helpers;

public class MissionArea : MissionAreaBase<MissionAreaData> 
{
    [SerializeField]
    private BBList<AreaNode> m_areaNodes = new BBList<AreaNode>();
    
    /// <summary>
    /// World X/Z positions of the nodes, captured at the last rebuild; the array is empty after
    /// DeactivateNodes until the next rebuild.
    /// </summary>
    private Vector2[] m_corners; // =null;
    private int m_lastChildCount; // =0
    private Vector3 m_center;
    
    //debug
    public Color[] FillColor = {
        new Color(1, 0, 0, 0.4f), new Color(0, 1, 0, 0.4f), new Color(0, 0, 1, 0.4f), new Color(1, 0.75f, 0.34f, 0.4f), 
        new Color(1, 1, 1, 0.4f), new Color(1, 0, 1, 0.4f), new Color(0, 0.8f, 0), new Color(0, 1, 1)
    };

	public int LineShift = -1;

    public int LineWidth = 2;

    
	public Color OtherFillColor = new Color(0.7f, 0.7f, 0.7f, 0.7f);

    public MissionArea()
    {
    }
	
	public IList<AreaNode> AreaNodes
    {
        get { return m_areaNodes; }
    }

    public Vector3[] ComputeAreaNodePositions()
    {
        Vector3[] positions = new Vector3[AreaNodes.Count];
        
        for (int i = 0; i < AreaNodes.Count; i++)
        {
            positions[i] = AreaNodes[i].transform.position;
        }

        return positions;
    }

    /// <summary>
    /// Moves the node at _index to the midpoint of its two ring neighbours in local space, wrapping
    /// at both ends. For example, with 4 nodes, index 0 is placed halfway between nodes 1 and 3.
    /// </summary>
    public void CenterNode(int _index)
    {
        AreaNode node = AreaNodes[_index];
        int nodeCount = AreaNodes.Count;
        AreaNode afterNode = AreaNodes[(_index + 1) % nodeCount];
        AreaNode beforeNode = AreaNodes[(_index + nodeCount - 1) % nodeCount];
        Vector3 afterPos = afterNode.transform.localPosition;
        Vector3 beforePos = beforeNode.transform.localPosition;
        Vector3 newPos = (afterPos + beforePos) / 2;
        node.transform.localPosition = newPos;
    }

    public AreaNode CreateNode()
    {
        GameObject gameObject = new GameObject("AreaNode");

        AreaNode areaNode = gameObject.AddComponent<AreaNode>();

        // Parenting here makes the new object the last child, so the rebuild below lists it last.
        // CenterNode can then address it as Count - 1 and place it between the previous last node
        // and the first node.
        gameObject.transform.parent = transform;

        //Then update for OnDrawGizmoSelected()
        UpdateAreaData();

        CenterNode(AreaNodes.Count - 1);

        return areaNode;
    }

    public override bool IsInside(Vector3 _checkPosition)
    {
        return MissionMathHelper.IsInside(m_corners, _checkPosition);
    }

    public override void OnDrawGizmosSelected()
    {
        if (AreaNodes == null)
        {
            return;
        }

        Gizmos.color = Color.red;
        for (int i=0; i<AreaNodes.Count; i++)
        {
            AreaNode current = AreaNodes[i];
            AreaNode next = AreaNodes[(i + 1) % AreaNodes.Count];

            Gizmos.DrawLine(current.transform.position, next.transform.position);
            Gizmos.DrawSphere(current.transform.position, 0.2f);
        }
    }

    public override void OnPreActivate()
    {
        UpdateAreaData();

        m_center = ComputeCenter();

        // change center of all nodes 
        if (m_areaNodes.Count > 0)
        {
            // Moving the parent drags every node by the centering offset, and adding deltaPos
            // cancels that, so node world positions and the cached corners stay valid. For
            // example, nodes at (2,0,0) and (4,0,2) give a center of (3,0,1); a parent at the
            // origin moves there, the nodes shift by (3,0,1) and then back by (-3,0,-1).
            Vector3 deltaPos = transform.position - m_center;
            transform.position = m_center;
            for (int i = 0; i < m_areaNodes.Count; ++i)
            {
                AreaNode node = m_areaNodes[i];
                node.transform.position += deltaPos;
            }
        }

        base.OnPreActivate();
    }

    private Vector3 ComputeCenter()
    {
        Vector3 totalPos = Vector3.zero;
        for (int i = 0; i < m_areaNodes.Count; ++i)
        {
            totalPos += m_areaNodes[i].transform.position;
        }
        totalPos /= (m_areaNodes.Count);
        
        return totalPos;
    }

    /// <summary>
    /// Destroys the node's game object and drops it from the list, but leaves the cached corners
    /// unchanged until the next rebuild.
    /// </summary>
    public void RemoveAt(int _index)
    {
        Destroy(m_areaNodes[_index].gameObject);
        m_areaNodes.RemoveAt(_index);
    }
    
    private Vector2[] ComputeWorldPosCorners()
    {
        Vector2[] corners = new Vector2[AreaNodes.Count];
        
        for(int i=0;i<AreaNodes.Count;i++)
        {
            Vector3 pos = AreaNodes[i].transform.position;
            corners[i] = new Vector2(pos.x, pos.z);
        }
        
        return corners;
    }
    
    private void UpdateAreaData()
    {
        // With default arguments, GetComponentsInChildren searches this object and all its
        // descendants but skips inactive ones, so disabled nodes drop out of the polygon.
        AreaNode[] areaNodes = gameObject.GetComponentsInChildren<AreaNode>();
        // Deactivate array
        DeactivateNodes();
        // Fills it
        foreach (AreaNode areaNode in areaNodes)
        {
            if (areaNode == null || areaNode.gameObject == null)
            {
                continue;
            }

            AreaNodes.Add(areaNode);
        }

        m_lastChildCount = transform.childCount;
        m_corners = ComputeWorldPosCorners();
    }
    
    private void DeactivateNodes()
    {
        AreaNodes.Clear();
        m_lastChildCount = 0;
        m_corners = new Vector2[0];
    }
}
