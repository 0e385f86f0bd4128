/*
 * Plays a timed tutorial spot on each enable: optionally starts an animation and sound, then shows
 * tutorial text and waits duration seconds. It then polls once a second until the tripod is twice
 * GameState.distance_10 away. Finally it resets the animation, shows thisMarker and disables
 * itself, so a later enable runs it again.
 */
using UnityEngine;
using System.Collections;

public class EventTypeTutorial : MonoBehaviour
{

    public int parameter;
    public string animName;
    public GameObject targrtMarker;
    public float duration;
    public TextMesh textChange;
    public string[] newText;
    public GameObject thisMarker;
    public GameObject tripod;
    /// <summary>
    /// Set in Start and cleared after the first run, so the full tutorial text appears only once.
    /// </summary>
    bool once; 
    public bool isAnimPresent = true;
    
    void Start()
    {
        once = true;
    }
    
    void Update()
    {
       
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

        // Only the first run activates targrtMarker and builds the tutorial text; later runs show
        // a fixed line instead.
        if (once)
        {

            targrtMarker.SetActive(true);
            
            // Concatenating onto null yields plain text, so the loop starts from an empty string.
            textChange.text = null;
            for (int i = 0; i < newText.Length; i++)
            {
                // Each entry becomes its own line; for entries "A" and "B" the text is "A\nB\n".
                textChange.text = textChange.text + newText[i] + "\n";
            }
            
            once = false;
        }
        else
        {
            textChange.text = "Enjoy The Arctic !\n";
        }
        yield return new WaitForSeconds(duration);
        
        WaitForSeconds newWait = new WaitForSeconds(1f);
        
        while (Vector3.Distance(tripod.gameObject.transform.position, this.gameObject.transform.position) < 2 * GameState.distance_10)
        {
            yield return newWait;
        }
        
        if (isAnimPresent)
        {
            this.gameObject.transform.GetComponent<Animator>().SetInteger(animName, -1);
        }
        thisMarker.SetActive(true);
        
        yield return newWait;
        this.gameObject.GetComponent<EventTypeTutorial>().enabled = false;
    }
    
    void OnDisable()
    {

    }
}
