using UnityEngine;

public class camMove : MonoBehaviour
{
    float tick;
    int dir = 1;
    // Start is called before the first frame update
    void Start()
    {
        tick = Time.time;
    }

    // Update is called once per frame
    void Update()
    {
        // Each leg lasts just over five seconds; dir alternates between 1 and -1.
        if ((Time.time - tick) > 5f)
        {
            dir *= -1;
            tick = Time.time;
        }
        
        transform.Translate(Vector3.forward * dir * Time.deltaTime * 2f);
        transform.Rotate(transform.up, 10f * Time.deltaTime);
    }
}
