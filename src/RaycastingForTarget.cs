using UnityEngine;

/// <summary>
/// The player's look-select; MotionBetPoints turns it off during a ride.
/// </summary>
public class RaycastingForTarget : MonoBehaviour
{
    public bool canRaycast = true;
}
