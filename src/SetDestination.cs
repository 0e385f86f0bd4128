/*
 * When enabled, hands the tripod to the MotionBetPoints on its grandparent: it sets destination,
 * parents the tripod there as first child and enables that component. At frame end it disables
 * itself and hides its parent.
 */
using UnityEngine;
using System.Collections;

public class SetDestination : MonoBehaviour
{

    public int destinationIndex;
    public GameObject tripod;

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }


    void OnEnable()
    {

        // Setting destination before enabling makes the ride started by that component's OnEnable
        // use it.
        this.gameObject.transform.parent.parent.GetComponent<MotionBetPoints>().destination = destinationIndex;
        tripod.transform.SetParent(this.gameObject.transform.parent.parent.transform);
        // MotionBetPoints falls back to its first child when tripod is unset, so this placement
        // matches that lookup.
        tripod.transform.SetAsFirstSibling();
        this.gameObject.transform.parent.parent.GetComponent<MotionBetPoints>().enabled = true;
       
        StartCoroutine(OnNextFrame());
    }

    IEnumerator OnNextFrame()
    {
        yield return new WaitForEndOfFrame();
        this.gameObject.GetComponent<SetDestination>().enabled = false;
        this.gameObject.transform.parent.gameObject.SetActive(false);
    }

}
