/*
 * Joins two WorldMapNode objects with waypoints stored in order from node1 to node2, and adds
 * itself once to each node's paths at Start.
 */
using UnityEngine;
using System.Collections.Generic;

public class WorldMapPath : MonoBehaviour
{
    public WorldMapNode node1;
    public WorldMapNode node2;
    public List<Transform> wayPoints = new List<Transform>();

    void Start()
    {
        if (!node1.paths.Contains(this))
        {
            node1.paths.Add(this);
        }

        if (!node2.paths.Contains(this))
        {
            node2.paths.Add(this);
        }
    }

    public WorldMapNode GetOtherNode(WorldMapNode node)
    {
        if (node1 == node)
        {
            return node2;
        }

        // Any node other than node1, even one not on this path, gets node1 back.
        return node1;
    }

    public List<Transform> GetWayPointsFrom(WorldMapNode node)
    {
        // Trips from node2 get a reversed copy, so the stored order is never changed.
        List<Transform> wayPointsCopy = new List<Transform>(wayPoints);

        if (node == node2)
        {
            wayPointsCopy.Reverse();
        }

        return wayPointsCopy;
    }
}
