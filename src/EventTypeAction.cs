/*
 * Each time the component is enabled, it waits for frame end, optionally sets an animator integer
 * and plays sound, then waits duration seconds. It then polls once a second until the tripod is at
 * least 1.5 times GameState.distance_10 away. Finally it resets the animator to -1, activates
 * thisMarker and disables itself, so the next enable replays the sequence.
 */
using UnityEngine;
using System.Collections;

public class EventTypeAction : MonoBehaviour {

    public int parameter;
    public string animName;
    public float duration;
    public GameObject thisMarker;
    public GameObject tripod;
    public bool isAnimPresent = true;

    void Start () {
     
    }

    void Update () {
       
    }

    void OnEnable()
    {
        StartCoroutine(OnEventStart());
    }

    IEnumerator OnEventStart()
    {
        yield return new WaitForEndOfFrame();

        if (isAnimPresent)
        {
            this.gameObject.transform.GetComponent<Animator>().SetInteger(animName, parameter);

            if (this.gameObject.GetComponent<AudioSource>() != null && GameState.IsSoundOn)
            {
                this.gameObject.GetComponent<AudioSource>().Play();
            }

        }

        yield return new WaitForSeconds(duration);

        WaitForSeconds newWait = new WaitForSeconds(1f);

        // Example: if distance_10 is 4, the loop waits until the tripod is 6 or more units away.
        while (Vector3.Distance(tripod.gameObject.transform.position, this.gameObject.transform.position) < 1.5 * GameState.distance_10)
        {
            yield return newWait;
        }

        if (isAnimPresent)
        {
            this.gameObject.transform.GetComponent<Animator>().SetInteger(animName, -1);
        }
        thisMarker.SetActive(true);

        yield return newWait;
        this.gameObject.GetComponent<EventTypeAction>().enabled = false;
    }

    void OnDisable()
    {
       
    }
}
