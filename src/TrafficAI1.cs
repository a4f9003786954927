/*
 * Pauses the parent's spline movement while a Player-tagged collider is inside this trigger. It
 * resumes the movement half a second after that collider leaves. The wheels are the first four
 * children of the parent's child 1 and spin only while the car is not stopped.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class TrafficAI1 : MonoBehaviour
{
    public bool isInTrigger;
    private void OnTriggerEnter(Collider other)
    {
        if (other.gameObject.CompareTag("Player"))
        {
            // A single bool is used here, so any Player exit clears the block even if another
            // Player collider is still inside.
            isInTrigger = true;
            // The splineMove lives on the parent, so this trigger must be a child of the moving
            // car.
            gameObject.transform.parent.GetComponent<SWS.splineMove>().Pause(0);
            StartCoroutine(WaitForTraffic());

        }
    }

    private void OnTriggerExit(Collider other)
    {
        if (other.gameObject.CompareTag("Player"))
        {
            isInTrigger = false;
        }
    }

    private void FixedUpdate()
    {
        if (!isInTrigger)
        {
            // Each physics step spins a wheel 25 degrees about its local X axis.
            gameObject.transform.parent.GetChild(1).GetChild(0).Rotate(25, 0, 0);
            gameObject.transform.parent.GetChild(1).GetChild(1).Rotate(25, 0, 0);
            gameObject.transform.parent.GetChild(1).GetChild(2).Rotate(25, 0, 0);
            gameObject.transform.parent.GetChild(1).GetChild(3).Rotate(25, 0, 0);
          
        }
    }

    IEnumerator WaitForTraffic()
    {
        yield return new WaitUntil(() => !isInTrigger);
        yield return new WaitForSeconds(0.5f);
        // Rechecking after the wait prevents a resume if the player came back during the half
        // second.
        yield return new WaitUntil(() => !isInTrigger);
        gameObject.transform.parent.GetComponent<SWS.splineMove>().Resume();
    }
}
