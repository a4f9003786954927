using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class LetterTyping : MonoBehaviour
{

    public Text MyText;
    /// <summary>
    /// coins is the final coin count shown; the label counts up in steps of 10, so 500 gives 51
    /// updates from 0 to 500, and ends at coins when it is not a multiple of 10.
    /// </summary>
    public void startPrinting(int coins)
    {
        StartCoroutine(StartTextAnimation(coins));
    }
    
IEnumerator StartTextAnimation(int coins)
    {
        yield return new WaitForSeconds(0.005f);
        this.MyText.gameObject.transform.localScale = new Vector3(1.4f, 1.4f, 1.4f);
        for (int i = 0; i <= coins; i+=10)
        {
            this.MyText.text = "+" + i.ToString() + " Coins added";
            SoundManager_Script._instance.CoinsAddedSound();
            // Waits below one frame still yield a full frame, so the count-up runs for at least
            // one frame per step.
            yield return new WaitForSeconds(0.0008f);
        }
        this.MyText.text = "+" + coins.ToString() + " Coins added";
        this.MyText.gameObject.transform.localScale = new Vector3(1f,1f,1f);
        // Freezes play again once counting ends, matching the paused state of the complete dialog.
        Time.timeScale = 0.0000001f;

    }
}
