/*
 * Plays the garage door open and close animations when an object tagged Player enters or leaves
 * this trigger collider.
 */
using UnityEngine;

public class GarageDoorOpen : MonoBehaviour
{
    private void OnTriggerEnter(Collider other)
    {
        if(other.gameObject.tag == "Player")
        {
            Debug.Log("PlayerName: " + other.gameObject.name);
            Debug.Log("AnimationComponent: " + gameObject.transform.parent.parent.GetChild(0).gameObject.name);
            // The Animation sits on the first child of this object's grandparent. CrossFade blends
            // from the clip already playing, so a quick exit reverses smoothly.
            gameObject.transform.parent.parent.GetChild(0).gameObject.GetComponent<Animation>().CrossFade("GarageDoorOpen");
        }
        
    }
    
    private void OnTriggerExit(Collider other)
    {
        if(other.gameObject.tag == "Player")
        {
            gameObject.transform.parent.parent.GetChild(0).gameObject.GetComponent<Animation>().CrossFade("GarageDoorClose");
        }
        
    }
}
