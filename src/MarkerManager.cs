/*
 * Every two seconds, enables the BoxCollider on each child within 30 units of the tripod and
 * disables the rest.
 */
using UnityEngine;

public class MarkerManager : MonoBehaviour
{

    public GameObject tripod;
    float interval = 2.0f;
    
    
    void Start()
    {

    }

    void Update()
    {
        // interval counts down by frame time, so the first pass runs about 2 seconds after the
        // object starts updating.
        if (interval < 0)
        {
            int length = this.transform.childCount;
            for (int i = 0; i < length; i++)
            {
                if (Vector3.Distance(tripod.transform.position,  this.transform.GetChild(i).position) < 30f )
                {
                    this.transform.GetChild(i).gameObject.GetComponent<BoxCollider>().enabled = true;
                }
                else
                {
                    this.transform.GetChild(i).gameObject.GetComponent<BoxCollider>().enabled = false;
                }
            }

            interval = 2f;
        }
        interval = interval - Time.deltaTime;


    }
}
