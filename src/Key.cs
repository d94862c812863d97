using UnityEngine;

public class Key : MonoBehaviour, Interactable
{
    public DoorSimple mainDoor;
    public GameObject mainDoorTrigger;
    Rigidbody rb;
    bool endingSequence = false;
    float endingTimer;
    float turnTimer = 0;

    // Start is called before the first frame update
    void Start()
    {
        rb = GetComponent<Rigidbody>();
        rb.isKinematic = true;
        rb.useGravity = false;
    }

    public void Interact()
    {
    }

    /// <summary>
    /// The camera calls this every frame the key is under the crosshair, so just looking at it
    /// detaches it and hands it to physics. The useGravity check keeps this to one time.
    /// </summary>
    public string ShowMessage()
    {
        if(!endingSequence && rb.useGravity != true)
        {
            transform.parent = null;
            rb.isKinematic = false;
            rb.useGravity = true;
            AkSoundEngine.PostEvent("Key_Pickup", this.gameObject);
        }
        return "This is the main door key!";
    }

 
    public void OnCollisionEnter(Collision collision)
    {
        AkSoundEngine.PostEvent("Key_Drop", this.gameObject);
    }

    private void Update()
    {
        //This is the animation for when the key turns in the lock!!!
        if(endingSequence)
        {
            // endingTimer starts at 2, so the aim point begins 0.5 units along X from the trigger
            // and slides onto it over 2 seconds.
            if (endingTimer > 0)
            {
                endingTimer -= Time.deltaTime;
                Vector3 inPos = mainDoorTrigger.transform.position - new Vector3(endingTimer / 4, 0f, 0f);
                // A factor of 0.1 per frame eases toward the aim point instead of snapping to it.
                transform.position = Vector3.Lerp(transform.position, inPos, 0.1f);
                transform.rotation = Quaternion.Lerp(transform.rotation, Quaternion.Euler(-20f, -90f, -90f), 0.1f);
            }

            else
            {
                turnTimer += Time.deltaTime;
                transform.rotation = Quaternion.Lerp(transform.rotation, Quaternion.Euler(0f, -120f, 0f), 0.1f);
                // After one second of turning, the door unlocks and the key is removed.
                if(turnTimer >= 1)
                {
                    mainDoor.locked = false;
                    FindObjectOfType<PlayerInfo>().keyUsed = true;
                    AkSoundEngine.PostEvent("Door_Unlock_Open", this.gameObject);
                    Destroy(gameObject); //Destroys the key when done.
                }
            }
        }
    }
    void OnTriggerEnter(Collider other)
    {
        //Did it enter the main trigger box of the main door?
        if (other.gameObject == mainDoorTrigger)
        {
            //then end the animation as the key is triggering the box
            FindObjectOfType<FPCameraController>().UngrabObject();
            rb.useGravity = false;
            // Kinematic, so physics does not fight the scripted motion in Update.
            rb.isKinematic = true;
            endingSequence = true;
            endingTimer = 2;
        }
    }

}
