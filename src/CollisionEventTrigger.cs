/*
 * When the tripod enters this trigger while santa is inactive, it shows santa, stops the tripod's
 * walking and moves it to the first child's position. It also sets that child's animator value
 * "open" to 0 and activates the second child. After duration seconds santa hides again and "open"
 * becomes -1.
 */
using UnityEngine;
using System.Collections;

public class CollisionEventTrigger : MonoBehaviour {

    public float duration;
    public GameObject tripod;
    public GameObject santa;
    
    void Start()
    {

    }

    void Update()
    {

    }

    void OnTriggerEnter(Collider other)
    {
        // Because santa stays active for the duration, a re-entry during that time does not
        // restart the sequence.
        if (!santa.activeInHierarchy && other.gameObject == tripod)
        {
            santa.SetActive(true);
            tripod.GetComponent<VRRaycastWalk>().MoveForward = false;
            tripod.GetComponent<VRRaycastWalk>().ChangeIcon();
            tripod.transform.position = this.gameObject.transform.GetChild(0).transform.position;
            this.gameObject.transform.GetChild(0).GetChild(0).GetComponent<Animator>().SetInteger("open", 0);
            this.gameObject.transform.GetChild(1).gameObject.SetActive(true);
            StartCoroutine( OnJourneyStart() );
        }

    }

    IEnumerator OnJourneyStart()
    {
        yield return new WaitForSeconds(duration);
        
        santa.SetActive(false);
        this.gameObject.transform.GetChild(0).GetChild(0).GetComponent<Animator>().SetInteger("open", -1);
    }

    void OnTriggerExit(Collider other)
    {
       
    }
}
