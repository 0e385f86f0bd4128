/*
 * Holds game-wide settings in static fields. On Awake it measures distance_10 as the gap between
 * the object's first two children, keeps the first instance across scene loads, and loads the
 * sound and music flags from PlayerPrefs, defaulting both to on. The IsSoundOn and IsMusicOn
 * setters write their flag back to PlayerPrefs as 1 or 0.
 */
using UnityEngine;

public class GameState : MonoBehaviour {
    public static GameState Instance = null;
    public static int indexReloaded;
    static bool isSoundOn, isMusicOn;
    public static float distance_10;

    void Awake()
    {
        Screen.sleepTimeout = SleepTimeout.NeverSleep;
        // Every GameState Awake overwrites distance_10, including a duplicate's, and other scripts
        // scale their distance checks by it.
        distance_10 = Vector3.Distance(this.gameObject.transform.GetChild(0).position, this.gameObject.transform.GetChild(1).position);
        if (Instance == null)
        {
            Instance = this;
            DontDestroyOnLoad(this.gameObject);
        }

        else if (Instance != this)
        {
            // Only this component is destroyed, not its object, and the PlayerPrefs reads below
            // still run.
            Destroy(this);
        }

        
        if (PlayerPrefs.HasKey("isSoundOn"))
        {
            isSoundOn = (PlayerPrefs.GetInt("isSoundOn") == 1);
        }
        else
            isSoundOn = true;

        if (PlayerPrefs.HasKey("isMusicOn"))
        {
            isMusicOn = (PlayerPrefs.GetInt("isMusicOn") == 1);
        }
        else
            isMusicOn = true;
    }
    

    public static bool IsSoundOn
    {
        get
        {
            return isSoundOn;
        }
        set
        {
            isSoundOn = value;

            if (isSoundOn)
            {
                PlayerPrefs.SetInt("isSoundOn", 1);
            }
            else
            {
                PlayerPrefs.SetInt("isSoundOn", 0);
            }
        }
    }

    public static bool IsMusicOn
    {
        get
        {
            return isMusicOn;
        }
        set
        {
            isMusicOn = value;

            if (isMusicOn)
            {
                PlayerPrefs.SetInt("isMusicOn", 1);
            }
            else
            {
                PlayerPrefs.SetInt("isMusicOn", 0);
            }
        }
    }
}
