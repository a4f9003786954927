using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class Hint_Populate_Data : MonoBehaviour
{
    public string[] hint_data;
    public int display_hintNumber;
    public int previousHint;
    /// <summary>
    /// Static, so the setting stays across scenes; hints start only if it is true when Start runs.
    /// </summary>
    public static bool enableHints;
    // Start is called before the first frame update
    void Start()
    {
        if (enableHints)
        {
           
            previousHint = -1;
            StartCoroutine(showHint());
        }
    }
    IEnumerator showHint()
    {
        
        // Picks a random hint every two seconds; a repeat of the last index is dropped and redrawn
        // in the next frame.
        display_hintNumber = Random.Range(0, hint_data.Length);
              
        if(display_hintNumber != previousHint)
        {
            this.GetComponent<Text>().text = "Hint: " + hint_data[display_hintNumber];
            previousHint = display_hintNumber;
            yield return new WaitForSeconds(2f);
            StartCoroutine(showHint()); 
        }
        else
        {
            // With a single hint every later draw repeats, so this redraws once a frame; an empty
            // array throws on the index.
            yield return null;
            StartCoroutine(showHint());
        }
    }
}
