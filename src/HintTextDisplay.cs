/*
 * Shows a random hint from hinttext, keeps it up for a random 30 to 200 seconds, then calls
 * TextPopup again, so one call starts an endless cycle.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class HintTextDisplay : MonoBehaviour
{
    public TextMesh textBox;
    public string[] hinttext;

    // Use this for initialization
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    public void TextPopup()
    {
        // The int overload of Random.Range excludes its maximum, so the index stays within the
        // array.
        int index = Random.Range(0, hinttext.Length);
        float duration = Random.Range(30.0f, 200.0f);
        StartCoroutine( HintTextShow(index, duration) );
    }
    IEnumerator HintTextShow(int index, float duration)
    {
        textBox.text = hinttext[index];
        yield return new WaitForSeconds(duration);
        TextPopup();
    }
}
