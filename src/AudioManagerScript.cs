using UnityEngine;
using UnityStandardAssets.CrossPlatformInput;

public class AudioManagerScript : MonoBehaviour
{

    AudioSource[] audiosources;
    static AudioManagerScript instance;
    // Use this for initialization
    void Awake()
    {
        // Kept across scene loads so the click sound survives menu changes; a second copy in a
        // later scene destroys itself so only the first survives.
        if (instance)
        {
            Destroy(gameObject);
            return;
        }
        instance = this;
        DontDestroyOnLoad(this.transform.gameObject);
        audiosources = GetComponents<AudioSource>();
    }
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    public void PlayClick()
    {
        // Plays the first AudioSource on this object, which must exist.
        audiosources[0].Play();
    }
}
