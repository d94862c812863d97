using UnityEngine;

public class ColliderSound : MonoBehaviour
{
    public string hitType;
    // Start is called before the first frame update
    void Start()
    {
        
    }

    public void OnCollisionEnter(Collision collision)
    {
        // Only impulses above 2 N·s play a sound, so light taps and resting contact stay silent.
        if (collision.impulse.magnitude > 2) 
        {      
            AkSoundEngine.PostEvent(hitType, this.gameObject);
        }
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
