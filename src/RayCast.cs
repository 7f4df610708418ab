using UnityEngine;

/// <summary>
/// One named sensor ray; HitInfo holds the latest result and has a null collider after a miss.
/// </summary>
public class RayCast : MonoBehaviour
{

    public string id;
    public float angle; // Angle of ray between -180 to 180 with respect to forward of the agent
    [HideInInspector]
    public Vector3 direction;
    public float length;
    public RaycastHit HitInfo;
    // Use this for initialization
    void Start()
    {
        ResetDir();
    }

    // Update is called once per frame
    void Update()
    {
        ResetDir();
        Color debugColor = Color.green;
        if (Physics.Raycast(transform.position, direction, out HitInfo, length))
        {
            debugColor = Color.red;
        }
        Debug.DrawRay(transform.position, direction * length, debugColor);

    }

    public void ResetDir()
    {
        // Recomputed every frame so the ray turns with the kart; angle rotates forward about the
        // local up axis.
        direction = Quaternion.AngleAxis(angle, transform.up) * transform.forward;
    }
}
