using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Holds the route's waypoints in order; CharacterMove walks them as a loop.
/// </summary>
public class WaypointsManager : MonoBehaviour
{
    public List<Transform> Waypoints;
}
