/*
 * Makes a cushion hover, spin and then fly at the player. Calling ShowMessage starts the spin
 * phase. For three seconds Update pulls the body toward a point above where it started and adds
 * spin, then fires it at the player with gravity back on. It waits for the body to sleep before it
 * can start again.
 */
using UnityEngine;

public class SofaCushion : MonoBehaviour, Interactable
{
    private float timerSpin;
    private float timerMove;

    private bool activate;

    private bool movePhase;

    private Vector3 spinPosition;
    private Rigidbody rb;

    private RaycastHit rayHit;
    float movePower = 2.0f;
    float shootForce = 50.0f;

    float spinningTime = 3.0f;

    // Start is called before the first frame update
    void Start()
    {
        rb = GetComponent<Rigidbody>();
        transform.SetParent(null);
    }

    public void Interact()
    {

    }

    public string ShowMessage()
    {
        if(!activate)
        {
            activate = true;
            movePhase = false;
            rb.useGravity = false;
            timerSpin = spinningTime;
            // A point opposite gravity; with gravity (0, -9.81, 0) that is about 0.98 units up.
            spinPosition = transform.position - 0.1f * Physics.gravity;
            AkSoundEngine.PostEvent("Pillow_Spin_Start", this.gameObject);
        }

        return string.Empty;
    }

    public void OnCollisionEnter(Collision collision)
    {
        if (collision.impulse.magnitude > 1f)
        {
            SofaCushion cushion = collision.gameObject.GetComponent<SofaCushion>();

            // The impact sound needs an impulse above 1 and plays only when the other object is
            // not a cushion.
            if (!cushion)
                AkSoundEngine.PostEvent("Pillow_Impact", this.gameObject);
        }
    }

    // Update is called once per frame
    void Update()
    {
        if(activate)
        {
            if (movePhase)
            {
                if (rb.IsSleeping()) { activate = false; movePhase = false; }
            }
            else
            {
                timerSpin -= Time.deltaTime;
                if (timerSpin <= 0.0f)
                {
                    movePhase = true;
                    rb.angularVelocity = Vector3.zero;
                    GameObject player = FindObjectOfType<PlayerController>().gameObject;
                    // The force grows with distance: a player four units away gets a force of 4 *
                    // 50 = 200.
                    rb.AddForce((player.transform.position - rb.transform.position) * shootForce);
                    rb.useGravity = true;
                    AkSoundEngine.PostEvent("Pillow_Spin_Stop", this.gameObject);
                    AkSoundEngine.PostEvent("Pillow_Whoosh", this.gameObject);
                }

                Vector3 direction = (spinPosition - transform.position).normalized;
                // Speed is twice the remaining distance, e.g. 0.5 units away gives 1 unit per
                // second, so the cushion eases in as it nears the point.
                Vector3 newVelocity = direction * movePower * Vector3.Distance(transform.position, spinPosition);
                rb.velocity = newVelocity;

                Vector3 rotationVector = new Vector3(0.0f, Mathf.PI * timerSpin, 0.0f);
                // Torque about local y, scaled by the inertia tensor, shrinks as timerSpin counts
                // down.
                Vector3 torque = rb.inertiaTensorRotation * Vector3.Scale(rb.inertiaTensor, rotationVector);
                rb.AddRelativeTorque(torque, ForceMode.Impulse);
            }
        }
    }
}
