/*
 * Runs a one-shot ride. When the tripod enters, it is parented under this trigger's parent, that
 * parent's animator gets destination under animName, and sound may play. After duration seconds
 * the tripod is unparented. Leaving the trigger starts a 20-second check that resets the animator
 * to -1 and rearms the ride if the tripod is still outside.
 */
using UnityEngine;
using System.Collections;

public class CollisionTrigger : MonoBehaviour {

    public float duration;
    public int destination;
    public string animName;
    public GameObject tripod;
    /// <summary>
    /// True while the ride can start; it is cleared when the ride starts and set again by
    /// OnJourneyComplete.
    /// </summary>
    bool once;
    bool playerOutside;
    
    void Start()
    {
       
        once = true;
        this.gameObject.transform.parent.gameObject.GetComponent<Animator>().SetInteger(animName, -1);
    }
    
    void Update()
    {
        
    }

    void OnTriggerEnter(Collider other)
    {
        // Marking the tripod as inside makes any pending reset check skip its reset.
        if (other.gameObject == tripod)
            playerOutside = false;
        if (other.gameObject == tripod && once)
        {
            tripod.transform.SetParent(this.gameObject.transform.parent);
            tripod.transform.SetAsFirstSibling();
            this.gameObject.transform.parent.gameObject.GetComponent<Animator>().SetInteger(animName, destination);
            once = false;
            
            if( this.gameObject.GetComponent<AudioSource>() != null && GameState.IsSoundOn)
            {
                this.gameObject.GetComponent<AudioSource>().Play();
            }

            StartCoroutine( OnJourneyStart() );  
        }
        
    }

    IEnumerator OnJourneyStart()
    {
        yield return new WaitForSeconds(duration);
        tripod.transform.SetParent(null);

        if (this.gameObject.GetComponent<AudioSource>() != null)
        {
            this.gameObject.GetComponent<AudioSource>().Stop();
        }
    }
    
    /// <summary>
    /// Resets the ride for reuse 20 seconds after the player leaves, but only if it has not come back since.
    /// </summary>
    IEnumerator OnJourneyComplete()
    {
        yield return new WaitForSeconds(20);
        if (playerOutside)
        {
            this.gameObject.transform.parent.gameObject.GetComponent<Animator>().SetInteger(animName, -1);
            once = true;
            
        }
    }
    
    void OnTriggerExit(Collider other)
    {
        if (other.gameObject == tripod)
            playerOutside = true;
        // This runs for any collider that leaves, not only the tripod, so several checks can be
        // pending at once. Each one reads playerOutside after its own 20 seconds.
        StartCoroutine(OnJourneyComplete());
    }
}
