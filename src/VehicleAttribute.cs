using UnityEngine;

public class VehicleAttribute : MonoBehaviour
{

    [Range(0, 1)]
    public float handling;
    [Range(0, 1)]
    public float acceleration;
    [Range(0, 1)]
    public float speed;
    /// <summary>
    /// caution has a range of 0.6..2, unlike the 0..1 range of the other attributes.
    /// </summary>
    [Range(0.6f, 2)]
    public float caution;

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }
}
