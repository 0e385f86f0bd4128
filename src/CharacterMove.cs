/*
 * Moves this object around a looped list of waypoints by chasing a separate leader object.
 * Initialise puts the body on the StartIndex waypoint and the leader a little ahead of it. One
 * coroutine runs per leg: it moves the leader toward the next waypoint while the body follows and
 * faces it, then starts the coroutine for the following leg, wrapping after the last waypoint.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class CharacterMove : MonoBehaviour
{
    public WaypointsManager WaypointsManager;
    public int StartIndex;
    float angle;
    float lastAngle;
    public GameObject follow;
    public float Speed = 2;
    public float minDist = 0.5f;
    public bool clockWise = true;

    void Start()
    {
        Initialise();
    }

    void Initialise()
    {
        transform.position = WaypointsManager.Waypoints[StartIndex].position;

        // Puts the leader 10% of the way toward the next waypoint, wrapping to 0 after the last.
        follow.transform.position = Vector3.Lerp(WaypointsManager.Waypoints[StartIndex].position,
                                                 WaypointsManager.Waypoints[(StartIndex+1) % WaypointsManager.Waypoints.Count].position, 0.1f);

        StartCoroutine(MoveRoutine(StartIndex));
    }

    IEnumerator MoveRoutine(int currentIndex)
    {
        int endIndex = currentIndex + 1;

        // Example: with 5 waypoints, index 4 targets waypoint 0, so the route loops.
        if (currentIndex == (WaypointsManager.Waypoints.Count - 1))
        {
            endIndex = 0;
        }

        Vector3 endPos = WaypointsManager.Waypoints[endIndex].position;

        // The leg ends when the leader, not the body, is within minDist of the target.
        while (Vector3.Distance(follow.transform.position, endPos) > minDist)
        {
            float step = Speed * Time.deltaTime; 

            // When the body has caught up to within minDist, the leader moves a fixed 0.1 units
            // that frame, independent of Speed and frame time, so it pulls ahead again.
            if(Vector3.Distance(follow.transform.position, this.transform.position) < minDist)
            {
                follow.transform.position = Vector3.MoveTowards(follow.transform.position, endPos, 0.1f);
            }
            else
                follow.transform.position = Vector3.MoveTowards(follow.transform.position, endPos, step);

            transform.position = Vector3.MoveTowards(transform.position, follow.transform.position, step);
            transform.LookAt(follow.transform.position);
            yield return null;
        }

        int nextIndex = currentIndex + 1;

        if (currentIndex == (WaypointsManager.Waypoints.Count - 1))
        {
            nextIndex = 0;
        }

        // Each leg starts a fresh coroutine, and the current one finishes right after this call.
        StartCoroutine(MoveRoutine(nextIndex));
    }

}
