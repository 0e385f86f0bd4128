/*
 * Saves this object's index among its siblings to PlayerPrefs under CheckPointIndex each time it
 * is enabled.
 */
using UnityEngine;

public class CheckPoint : MonoBehaviour {

    void Start ()
    {
		
	}
	
	void Update ()
    {
		
	}

    void OnEnable()
    {
        PlayerPrefs.SetInt("CheckPointIndex", this.gameObject.transform.GetSiblingIndex());
    }
}
