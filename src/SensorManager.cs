/*
 * Gathers the RayCast sensors in this object's children at Start and looks them up by their id
 * string.
 */
using System.Collections.Generic;
using UnityEngine;

public class SensorManager : MonoBehaviour
{

    [HideInInspector]
    public List<RayCast> sensorList;
    // Use this for initialization
    void Start()
    {
        sensorList = new List<RayCast>();
        GetComponentsInChildren<RayCast>(sensorList);
    }

    // Update is called once per frame
    void Update()
    {

    }

    /// <summary>
    /// A linear search that returns the first sensor whose id matches, or null. Callers that read
    /// HitInfo straight off the result need that id to exist.
    /// </summary>
    public RayCast GetRayCast(string id)
    {
        foreach (RayCast raycast in sensorList)
        {
            if (raycast.id == id)
            {
                return raycast;
            }
        }

        return null;
    }
}
