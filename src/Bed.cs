/*
 * Turns the object into a trampoline. Anything entering its trigger plays a bounce sound and
 * restarts a one-second squash animation. Grabbable objects are also pushed along the bed's up
 * axis, and the player gets a vertical speed.
 */
using UnityEngine;

public class Bed : MonoBehaviour
{
    public float force;
    public float jumpForce;
    public float bounceAnimationTimer;
    public GameObject objectrender;
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        if (bounceAnimationTimer > 0)
        {
            bounceAnimationTimer -= Time.deltaTime;
            if (bounceAnimationTimer <= 0)
            {
                objectrender.transform.localScale = new Vector3(1, 1, 1);
            }
            else
            {
                // The scale goes from (1.2, 0.67, 1.2) at timer 1 back toward (1, 1, 1); at 0.5 it
                // is (1.1, 0.83, 1.1).
                objectrender.transform.localScale = new Vector3(1 + bounceAnimationTimer / 5, 1 - bounceAnimationTimer / 3, 1 + bounceAnimationTimer / 5);
            }
        }
    }

    private void OnTriggerEnter(Collider other)
    {
        // Other beds get no push but still set off the sound and animation below.
        if (other.gameObject.tag == "Grabbable" && !other.gameObject.GetComponent<Bed>())
        {
            other.gameObject.GetComponent<Rigidbody>().AddForce(this.transform.up * force);
        }
        else if (other.gameObject.tag == "Player")
        {
            other.gameObject.GetComponent<PlayerController>().applyVerticalSpeed(jumpForce);
        }
        AkSoundEngine.PostEvent("Bed_Bounce", this.gameObject);
        bounceAnimationTimer = 1;
    }

    private void OnTriggerExit(Collider other)
    {

    }

    public void OnCollisionEnter(Collision collision)
    {
        AkSoundEngine.PostEvent("Hit_Loud", this.gameObject);
    }
}
