/*
 * Opens the first door of the grandparent object when a Player-tagged collider enters, and closes
 * it when one leaves.
 */
using UnityEngine;

public class WHDoor1 : MonoBehaviour
{
    void OnTriggerEnter(Collider other)
    {
        if (other.gameObject.tag == "Player")
        {
            // Door 1 is child 0 of this trigger's grandparent.
            gameObject.transform.parent.parent.GetChild(0).gameObject.GetComponent<Animation>().Play("WHDoor1Open");
        }
    }

    void OnTriggerExit(Collider other)
    {
        if (other.gameObject.tag == "Player")
        {
            gameObject.transform.parent.parent.GetChild(0).gameObject.GetComponent<Animation>().Play("WHDoor1Close");
        }
    }
}
