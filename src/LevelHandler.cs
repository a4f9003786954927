/*
 * Spawns the player's vehicle prefab at PlayerPos and keeps references to its load objects, chosen
 * by the level-type flags.
 */
using UnityEngine;

public class LevelHandler : MonoBehaviour
{
    public GameObject[] Car;
    public int CarNumber;
    public Transform PlayerPos;
    public GameObject truckReff;

    public bool isTreeLogsLevel, isCargoLevel, isCarsTransportLevel;

    public GameObject treeLogs, cargo, cars;
    // Start is called before the first frame update
    void Start()
    {
        

        // Tree logs and cargo use Car[0], and car transport uses Car[1]. With no flag set,
        // CarNumber keeps its Inspector value.
        if (isTreeLogsLevel || isCargoLevel)
        {
            CarNumber = 0;
        }
        else if(isCarsTransportLevel)
        {
            CarNumber = 1;
        }
        truckReff = Instantiate(Car[CarNumber], PlayerPos.position, PlayerPos.rotation);
        if (isTreeLogsLevel || isCargoLevel)
        {
            // These fixed child paths assume the prefab hierarchy, and a reordered prefab picks up
            // the wrong objects or throws.
            treeLogs = truckReff.transform.GetChild(4).GetChild(1).gameObject;
            cargo = truckReff.transform.GetChild(4).GetChild(2).gameObject;
        }
        else if(isCarsTransportLevel)
        {
            cars = truckReff.transform.GetChild(1).GetChild(0).GetChild(0).gameObject;
        }
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
