using UnityEngine;

public class SoundController : MonoBehaviour {

    public static SoundController Instance;

	// Use this for initialization
	void Awake () {
       

        if (Instance == null)
        {
            Instance = this;
            DontDestroyOnLoad(this.gameObject);
        }

        else if (Instance != this)
        {
            // Removes only this component; the duplicate object and its AudioSource stay.
            Destroy(this);
        }
    }

	void Start ()
    {
        if (GameState.IsMusicOn)
        {
            this.gameObject.GetComponent<AudioSource>().Play();  
        }

	}

    void Update()
    {

    }

    /// <summary>
    /// Reads the already changed setting; pausing keeps the playback position for resuming. If
    /// music was off at start, nothing is paused, so playback begins.
    /// </summary>
    public void ToggleMusicSettings()
    {
        if (GameState.IsMusicOn)
        {
            this.gameObject.GetComponent<AudioSource>().UnPause();
            if (!this.gameObject.GetComponent<AudioSource>().isPlaying)
            {
                this.gameObject.GetComponent<AudioSource>().Play();
            }
        }
        else
        {
            this.gameObject.GetComponent<AudioSource>().Pause();
        }
    }
	
}
