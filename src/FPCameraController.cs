using UnityEngine;
using UnityEngine.UI;

public class FPCameraController : MonoBehaviour
{
    [Header("Mouse Settings")]
    public float sensitivity = 1f;
    public float smoothing = 2f;

    [Header("Interaction")]
    public float interactDistance = 3f;
    public float movePower = 6;

    public float carryDistance = 1.5f;

    public float lerpSpeed = 9.8f;

    public GameObject interactionPanel;

    Vector2 mouseLook;
    Vector2 smoothDirection;
    RaycastHit rayHit;
    private GameObject grabbedObject;
    private Rigidbody rb;

    private Interactable interacted;
    private LayerMask layerMask;

    [HideInInspector]
    public bool grabbedTouched;

    public GameObject cursor;

    public GameObject grabIndicator;

    private GrabbableObject grabbableObjectGrabbed;

    [HideInInspector]
    private GameObject target;

    private GameObject grabbedAvatar;

    private float grabbedAngularDrag;

    public GameObject player;

    public bool activated;

    // Start is called before the first frame update
    void Start()
    {
        target = transform.parent.gameObject;

        //Lets us check if the raycast went through the player (it shouldn't)
        layerMask = ~( ( 1 << LayerMask.NameToLayer("Player") ) | ( 1 << LayerMask.NameToLayer("GrabbedObject") ) | ( 1 << LayerMask.NameToLayer("FloorSoundCollider")));

        AkSoundEngine.PostEvent("Music_House_Start", this.gameObject);
    } 

    // Update is called once per frame
    void Update()
    {
        if (activated)
        {
            // Look runs once a frame, as the mouse delta is per frame, before the interaction ray.
            mouseRotation(); //The player's camera
            shootInteractionRaycast(); //used for object interaction

            if (Input.GetKeyDown(KeyCode.E) && interacted != null)
                interacted.Interact();

            HoldObject(); //used for object interaction
        }
    }

    private void mouseRotation()
    {
        //MOUSE LOOK ON X AND Y AXIS (The fancy ones...)
        Vector2 mouseDirection = new Vector2(Input.GetAxis("Mouse X"), Input.GetAxis("Mouse Y"));
        // With sensitivity 1 and smoothing 2, a raw delta of 1 targets 2. Each step closes half
        // the gap (0, 1, 1.5, 1.75, and so on).
        mouseDirection = Vector2.Scale(mouseDirection, new Vector2(sensitivity * smoothing, sensitivity * smoothing));
        smoothDirection.x = Mathf.Lerp(smoothDirection.x, mouseDirection.x, 1f / smoothing);
        smoothDirection.y = Mathf.Lerp(smoothDirection.y, mouseDirection.y, 1f / smoothing);
        mouseLook += smoothDirection;
        // Only pitch is clamped; yaw accumulates freely.
        mouseLook.y = Mathf.Clamp(mouseLook.y, -80f, 80f);
        //Lets us look left and right but look up and down locking it to 80 and -80, so we stop looking at our feet..
        transform.localRotation = Quaternion.AngleAxis(-mouseLook.y, Vector3.right);

        // Yaw turns the parent body; pitch turns only the camera.
        target.transform.localRotation = Quaternion.AngleAxis(mouseLook.x, target.transform.up);
    }

    private void shootInteractionRaycast()
    {  
        //While the 'Main' camera is activated
        //Raycast to interact withe the object (This is the interactable, not the grabbable object)
        //That is what it triggers it's functions

        Debug.DrawRay(transform.position, transform.forward * interactDistance, Color.blue);

        //This is so I can see where my ray is currently is looking at
        if (Input.GetKeyDown(KeyCode.P))
        {
            if (Physics.Raycast(transform.position, transform.forward, out rayHit, interactDistance, layerMask))
                Debug.Log("Found something!");
            else
                Debug.Log("Found nothing!");

        }
        //The ray for interactables. (I did both on the same ray because that way
        //the indicators come up right where the player is looking at the object instead of the center of the camera
        //Very good for players with bad/small interactables since you can interact from the 1 part of the object
        if (Physics.Raycast(transform.position, transform.forward, out rayHit, interactDistance, layerMask))
        {
            if (rayHit.collider.gameObject.GetComponent<Interactable>() != null) //If the object has an component that goes by 'interactable'
            {
                interacted = rayHit.collider.gameObject.GetComponent<Interactable>();
                //Show that you can interact with the object
                interactionPanel.GetComponentInChildren<Text>().text = interacted.ShowMessage();
                interactionPanel.SetActive(true);
            }
            else
            {
                //Setting this false makes the interaction message, otherwise it would be on all the time no matter what.
                interactionPanel.SetActive(false);
                interacted = null;
            }

            //Now see if the item you are looking at is grabbable
            if (rayHit.collider.gameObject.tag == "Grabbable")
            {
                grabIndicator.SetActive(true);

                //When the left on for grabbing an object is clicked then grab it
                if (Input.GetMouseButtonDown(0) && rb == null)
                {
                    GrabObject();
                }
            }
            else
                grabIndicator.SetActive(false); 
        }
        else
        {
            interactionPanel.SetActive(false);
            grabIndicator.SetActive(false);
            interacted = null;
        }

        //but if they let go then let it go!
        if (rb != null && Input.GetMouseButtonUp(0))
        {
            UngrabObject();
        }
    }

    //This keeps the object in place, so the camera doesn't move when the player looks up and down
    public void HoldObject()
    {
        
        if (!rb)
            return;

        //Difference between raycast with an object near or nothing near
        if (Physics.Raycast(transform.position, transform.forward, out rayHit, carryDistance, layerMask))
        {
            //Lock the object in place with movement shenanigans
            //Moves to our raycast hit
            Vector3 direction = (rayHit.point - rb.position).normalized;

            float distance;
            distance = Vector3.Distance(rb.position, rayHit.point);

            // Velocity is the offset times movePower/mass. With movePower 6, mass 2 and 0.5 units
            // away, it moves at 1.5 units per second, slowing as it arrives.
            Vector3 speed = direction * movePower / rb.mass * distance;

            rb.velocity = speed;
        }
        else
        {
            //Lock the object in place with movement shenanigans
            Vector3 point = transform.position + transform.forward * carryDistance;
            Vector3 direction = (point - rb.position).normalized;

            float distance;
            distance = Vector3.Distance(point, rb.position);

            Vector3 speed = direction * movePower / rb.mass * distance;

            rb.velocity = speed;
        }
    }

    //For when you let go of the interacted object
    public void UngrabObject()
    {
        if (rb == null)
            return;

        //We give it back it's regular layer and give it a gentle nudge
        rb.gameObject.layer = LayerMask.NameToLayer("Default");
        rb.AddForce(transform.forward * 0.1f);
        rb.useGravity = true;
        // Clearing rb ends HoldObject and allows the next grab.
        rb = null;
    }
    private void GrabObject()
    {
        //We've grabbed the object
        grabbedObject = rayHit.collider.gameObject;
        // Moving it to GrabbedObject hides it from the raycasts, so the carry ray doesn't hit the
        // object itself.
        grabbedObject.layer = LayerMask.NameToLayer("GrabbedObject");
        rb = grabbedObject.GetComponent<Rigidbody>();
        rb.useGravity = false;
    }
}
