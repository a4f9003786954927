/*
 * Pauses a spline-driven traffic car while a player or another traffic car is inside its trigger,
 * and resumes it half a second after the area has stayed clear. While it is paused, its four wheel
 * objects stop spinning.
 */
using SWS;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class TrafficAI : MonoBehaviour
{
    public GameObject[] wheels;
    public bool isInTrigger;
    // Tagged colliders now inside the trigger; the car waits until the last one leaves.
    private int inTriggerCount;
    private void OnTriggerEnter(Collider other)
    {
        if(other.gameObject.CompareTag("Player")||other.gameObject.CompareTag("Traffic"))
        {
            // Counting, rather than using the bool alone, keeps the car stopped until every tagged
            // collider has left. For example, two enter, giving 2; one leaves, giving 1 and still
            // blocked; the other leaves, giving 0 and free.
            inTriggerCount++;
            isInTrigger = true;
            gameObject.GetComponent<splineMove>().Pause(0);
            // Each entry starts its own waiter, so several may call Resume once the area clears.
            StartCoroutine(WaitForTraffic());
        }
    }

    private void OnTriggerExit(Collider other)
    {
        if (other.gameObject.CompareTag("Player")||other.gameObject.CompareTag("Traffic"))
        {
            isInTrigger = --inTriggerCount > 0;
        
        }
    }

    private void FixedUpdate()
    {
        if (!isInTrigger)
        {
            // Each physics step turns every wheel 25 degrees about its local X axis.
            wheels[0].transform.Rotate(25, 0, 0);
            wheels[1].transform.Rotate(25, 0, 0);
            wheels[2].transform.Rotate(25, 0, 0);
            wheels[3].transform.Rotate(25, 0, 0);
        }
    }
    IEnumerator WaitForTraffic()
    {
        yield return new WaitUntil(() => !isInTrigger);
        yield return new WaitForSeconds(0.5f);
        // A second check after the delay stops the car from resuming if something entered during
        // the half second.
        yield return new WaitUntil(() => !isInTrigger);
        gameObject.GetComponent<splineMove>().Resume();
    }
}
