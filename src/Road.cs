// The game's scene road whose points become an enemy route (MarshrutMaster, editor tool).
using System.Collections.Generic;
using UnityEngine;

public class Road : MonoBehaviour
{
    /// <summary>
    /// Centre-line points of the road in world space.
    /// </summary>
    public List<Vector3> points = new List<Vector3>();
}
