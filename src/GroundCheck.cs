/*
 * Reports whether a ray from this object along its own forward axis, up to gdist long, hits
 * anything on the single layer named by collisionLayer. isGrounded and hitInfo are refreshed every
 * frame for other scripts to read.
 */
using UnityEngine;

public class GroundCheck : MonoBehaviour
{

    public RaycastHit hitInfo;
    public float gdist;
    public string collisionLayer;
    public bool isGrounded { get; set; }
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
        Debug.DrawRay(transform.position, transform.forward * gdist, Color.cyan);
        if (Physics.Raycast(transform.position, transform.forward, out hitInfo, gdist, 1 << LayerMask.NameToLayer(this.collisionLayer)))
        {
            Debug.DrawRay(transform.position, transform.forward * gdist, Color.green);
            isGrounded = true;
        }
        else
        {
            isGrounded = false;
        }
    }
}
