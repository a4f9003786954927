/*
 * Opens the second door of the grandparent object when a Player-tagged collider enters, and closes
 * it when one leaves.
 */
using UnityEngine;

public class WHDoor2 : MonoBehaviour
{
    void OnTriggerEnter(Collider other)
    {
        if (other.gameObject.tag == "Player")
        {
            // Door 2 is child 1 of this trigger's grandparent.
            gameObject.transform.parent.parent.GetChild(1).gameObject.GetComponent<Animation>().Play("WHDoor2Open");
        }
    }

    void OnTriggerExit(Collider other)
    {
        if (other.gameObject.tag == "Player")
        {
            gameObject.transform.parent.parent.GetChild(1).gameObject.GetComponent<Animation>().Play("WHDoor2Close");
        }
    }
}
