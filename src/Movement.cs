/*
 * Casts a ray from the tripod along world forward in Start and in every Update, storing the time
 * of each hit in prevTime. CheckingRayCastHit, when run as a coroutine, counts how many seconds in
 * a row the ray keeps hitting the same object.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class Movement : MonoBehaviour {

    public GameObject tripod;

    float prevTime;
    Vector3 prevPos;
    GameObject prevObject;

    // Use this for initialization
    void Awake () {
       
        // Starting with this object as prevObject means the first hit on any other object resets
        // the count.
        prevObject = this.gameObject;
        prevTime = Time.time;
        prevPos = this.gameObject.transform.position;
    }

    // Use this for initialization
    void Start () {

        RaycastHit hit;

        // Vector3.forward is world +Z, not the tripod's facing.
        if (Physics.Raycast(tripod.transform.position, Vector3.forward, out hit))
        {
            
        }
    }

    // Update is called once per frame
    void Update () {

        RaycastHit hit;

        if (Physics.Raycast(tripod.transform.position, Vector3.forward, out hit))
        {
            prevTime = Time.time;
        }
    }

    IEnumerator CheckingRayCastHit() {

        
        WaitForSeconds wait = new WaitForSeconds(1);
        // A different object resets triggerTime to 4, and a miss leaves it unchanged.
        int triggerTime = 4;
        RaycastHit hit;

        // Checks once a second, whether the ray misses, keeps its target or switches to another.
        while (triggerTime >= 0)
        {
            if (Physics.Raycast(tripod.transform.position, Vector3.forward, out hit))
            {
                if (this.prevObject == hit.transform.gameObject)
                {
                    // Example: hitting the same object five seconds in a row takes triggerTime
                    // from 4 to -1 and ends the loop.
                    triggerTime--;
                }
                else
                {

                    this.prevObject = hit.transform.gameObject;
                    triggerTime = 4;

                }

            }
            yield return wait;
        }

        if (triggerTime <= 0)
        {
        }
            

    }
}
