/*
 * Carries the tripod through one animated ride each time the component is enabled. The tripod is
 * placed at startPoint under this object and the animator gets destination under animName. After
 * duration[destination] seconds the tripod is set to endPoint, unparented and its rotation zeroed.
 * Walking is stopped at both ends, and when canMove is false raycasting and the tripod's second
 * child are off during the ride. The component then waits for the tripod to move away, resets the
 * animator, shows targrtMarker and disables itself.
 */
using UnityEngine;
using System.Collections;

public class MotionBetPoints : MonoBehaviour
{

    public Vector3 startPoint;
    public Vector3 initRot;
    public Vector3 endPoint;
    /// <summary>
    /// Indexed by destination, so it needs an entry for every destination value used.
    /// </summary>
    public float[] duration;
    public bool canMove;
    public int destination;
    public string animName;
    public GameObject targrtMarker;

    Vector3 initPos;
    public GameObject tripod;
    public float delayDistance = 10;
    
    // Use this for initialization
    void Start()
    {
        

    }

    // Update is called once per frame
    void Update()
    {
        

    }

    void ExecuteStringNameFunction()
    {

       

    }

    void OnEnable()
    {
        // Without an assigned tripod, the first child is used; SetDestination places the tripod
        // there before enabling this.
        if(tripod == null)
            tripod = this.gameObject.transform.GetChild(0).gameObject;
        StartCoroutine(OnJourneyStart());
    }

    IEnumerator OnJourneyStart()
    {
        yield return new WaitForEndOfFrame();

        tripod.GetComponent<VRRaycastWalk>().MoveForward = false;
        tripod.GetComponent<VRRaycastWalk>().ChangeIcon();
        

        if (this.gameObject.GetComponent<AudioSource>() != null && GameState.IsSoundOn)
        {
            this.gameObject.GetComponent<AudioSource>().Play();
        }

        if(!canMove)
        {
            tripod.GetComponent<RaycastingForTarget>().canRaycast = false;
            tripod.transform.GetChild(1).gameObject.SetActive(false);
        }

        // localPosition is relative to the current parent, so startPoint and endPoint assume the
        // tripod is still a child of this object.
        tripod.transform.localPosition = startPoint;
        this.gameObject.transform.GetComponent<Animator>().SetInteger(animName, destination);

             
        yield return new WaitForSeconds(duration[destination]);
        tripod.transform.localPosition = endPoint;
        if (!canMove)
        {
            tripod.GetComponent<RaycastingForTarget>().canRaycast = true;
            tripod.transform.GetChild(1).gameObject.SetActive(true);
        }

        if (this.gameObject.GetComponent<AudioSource>() != null)
        {
            this.gameObject.GetComponent<AudioSource>().Stop();
        }

        tripod.GetComponent<VRRaycastWalk>().MoveForward = false;
        tripod.GetComponent<VRRaycastWalk>().ChangeIcon();

        tripod.transform.SetParent(null);
        tripod.transform.eulerAngles = Vector3.zero;
        

        WaitForSeconds newWait = new WaitForSeconds(1f);
        // Example: with delayDistance 10 and distance_10 of 2, the reset waits until the tripod is
        // 20 units away.
        while (Vector3.Distance(tripod.gameObject.transform.position, this.gameObject.transform.position) < delayDistance * GameState.distance_10)
        {
            yield return newWait;
        }

        this.gameObject.transform.GetComponent<Animator>().SetInteger(animName, -1);

        targrtMarker.gameObject.SetActive(true);

        this.gameObject.GetComponent<MotionBetPoints>().enabled = false;
    }
}
