/*
 * Collects each RayCast component on this object and its children, once at Start, into the untyped
 * sensors list.
 */
using System.Collections;
using UnityEngine;

public class Sensor : MonoBehaviour
{
    public ArrayList sensors = new ArrayList();

    void Start()
    {
        RayCast[] rayArray = GetComponentsInChildren<RayCast>();
        for (int i = 0; i < rayArray.Length; i++)
        {
            sensors.Add(rayArray[i]);
        }
    }


    // Update is called once per frame
    void Update()
    {

    }
}
