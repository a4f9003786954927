/*
 * Turns a trigger zone into a timed parking spot for the player's vehicle. Staying inside below
 * speed 10 for five seconds completes it, and progress goes to the gameplay handler on each
 * physics step. A PickUp zone then freezes the truck behind a fade, enables the load chosen by the
 * parent LevelHandler's flags, reveals DropTarget and shows the next instruction. A Drop zone
 * freezes the truck briefly and opens the level-complete dialog.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class PickDropTrigger : MonoBehaviour
{
    [TextArea(1,3)]
    public string NextInstruction;
    public GameObject RCCCamera;
    public Type type;
    /// <summary>
    /// Object switched on when a PickUp zone completes.
    /// </summary>
    public GameObject DropTarget;
    private bool reached;
    private GameObject Player;
    public LevelHandler lh;
    public GameObject objectToTransport;
    /// <summary>
    /// Seconds of stay still needed; it is reset to 5 whenever the vehicle is too fast or leaves.
    /// </summary>
    private float StayTime = 5;
    public enum Type
    {
        PickUp,
        Drop
    }
    private void Start()
    {
         // The zone must be a direct child of the object that holds the LevelHandler.
         lh = transform.parent.GetComponent<LevelHandler>();

    }
    private void OnTriggerStay(Collider other)
    {
        if (other.gameObject.CompareTag("Player") && !reached)
        {
            Debug.Log(other.gameObject.transform.parent.parent.name);
            // The Player-tagged collider sits two levels below the Rigidbody whose speed is
            // checked.
            if (other.gameObject.transform.parent.parent.GetComponent<Rigidbody>().velocity.magnitude < 10)
            {
                StayTime -= Time.fixedDeltaTime;
                // This is the progress fraction: after 2 s of stay StayTime is 3, so 1 - 3/5 =
                // 0.4.
                Gameplay_Script_Handler._instance.UpdateParking(true, 1-(StayTime/5));
                if (StayTime <= 0)
                {
                    Reached();
               }
            }
            else
            {
                StayTime = 5;
                Gameplay_Script_Handler._instance.UpdateParking(true, 0);
            }
            
        }
    }
    private void OnTriggerExit(Collider other)
    {
        if (other.gameObject.CompareTag("Player"))
        {
            StayTime = 5;
            Gameplay_Script_Handler._instance.UpdateParking(false, 0);
        }
    }
    void Reached()
    {
        Gameplay_Script_Handler._instance.UpdateParking(false, 0);
        // This is set before the coroutine starts, so later OnTriggerStay calls do nothing while
        // it waits.
        reached = true;
        switch (type)
        {
            case Type.PickUp:
                StartCoroutine(pickUpTriggerReached());
                break;
            case Type.Drop:
                StartCoroutine(DropTriggerReached());
                break;
        }
    }
   
    IEnumerator pickUpTriggerReached()
    {
        Debug.Log("PickUpTriggerEntered;");
        Gameplay_Script_Handler._instance.hide_all_game_play_buttons();
        Gameplay_Script_Handler._instance.fade.SetActive(true);
        // Making the truck kinematic holds it still while the load is switched on.
        transform.parent.GetComponent<LevelHandler> ().truckReff.GetComponent<Rigidbody>().isKinematic =true;
        yield return new WaitForSeconds(2f);
        // Only the first flag that is true, in this order, gets its load enabled.
        if (lh.isCarsTransportLevel)
        {
            lh.cars.SetActive(true);
        }
        else if (lh.isCargoLevel)
        {
            lh.cargo.SetActive(true);
        }
        else if (lh.isTreeLogsLevel)
        {
            lh.treeLogs.SetActive(true);
        }

        yield return new WaitForSeconds(0.3f);
        transform.parent.GetComponent<LevelHandler>().truckReff.GetComponent<Rigidbody>().isKinematic = false;
        Gameplay_Script_Handler._instance.fade.SetActive(false);
        Gameplay_Script_Handler._instance.show_all_game_play_buttons();
        DropTarget.SetActive(true);
        Gameplay_Script_Handler._instance.showSecondaryObjective (NextInstruction);
        // The zone is destroyed last, so it can never fire again.
        Destroy(gameObject);
    }    
    IEnumerator DropTriggerReached()
    {
        Debug.Log("DropTriggerEntered;");
        Gameplay_Script_Handler._instance.hide_all_game_play_buttons();
        transform.parent.GetComponent<LevelHandler>().truckReff.GetComponent<Rigidbody>().isKinematic = true;
        yield return new WaitForSeconds(2f);
        transform.parent.GetComponent<LevelHandler>().truckReff.GetComponent<Rigidbody>().isKinematic = false;
        Gameplay_Script_Handler._instance.show_all_game_play_buttons();
        Gameplay_Script_Handler._instance.level_complete_dailoug ();
        Destroy(gameObject);
    }    
}
