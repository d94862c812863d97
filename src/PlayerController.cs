/*
 * First-person movement on a CharacterController. Each frame move() applies gravity or a jump and
 * moves the controller. Then walk() and crouch() set the speed that the next move() uses, and
 * crouch() also changes the collider height. speedSave and colliderHeightSave keep the Start
 * values so the modifiers can be undone. Footsteps are posted while the player is grounded and
 * moving.
 */
using UnityEngine;

public class PlayerController : MonoBehaviour
{
    [Header("Movement")]
    public float speed = 8.0f;
    public float walkSpeed = 4.0f;
    public float crouchHeight = 1.0f;

    public float gravityForce = 10.0f;
    public float jumpingSpeed = 5.0f;

    [HideInInspector]
    public float moveFB;
    [HideInInspector]
    public float moveLR;
    [HideInInspector]
    public float speedSave;

    Vector3 movement;

    float colliderHeightSave;
    float verticalSpeed;
    CharacterController controller;

    public float footstepLoopTimer;

    private bool mouseLocked = true;

    // Start is called before the first frame update
    void Start()
    {
        controller = GetComponent<CharacterController>();
        speedSave = speed;
        colliderHeightSave = controller.height;

        //Here we make sure the player controller for the player can be enabled.
        GetComponent<PlayerController>().enabled = true;
    }

    // Update is called once per frame
    void Update()
    {

        move();
        walk();
        crouch();
    }

    //searching for apply   vertical velocity
    public void applyVerticalSpeed(float vs)
    {
        verticalSpeed = vs;
    }

    private void move()
    {
        moveFB = Input.GetAxis("Vertical") * speed;
        moveLR = Input.GetAxis("Horizontal") * speed;

        Vector3 oldPos = transform.position;

        if(controller.isGrounded)
        {
            // Pushes the player down by stepOffset every frame so isGrounded stays true. For
            // example, stepOffset 0.3 at deltaTime 0.02 gives -15, so movement.y is -0.3.
            verticalSpeed = -controller.stepOffset / Time.deltaTime;

            if(Input.GetKeyDown(KeyCode.Space))
            {
                verticalSpeed = jumpingSpeed * transform.localScale.x;
            }
        }

        else
        {
            verticalSpeed -= gravityForce * Time.deltaTime * transform.localScale.x;
        }

        // Input is in local space and is scaled by localScale.x, as jump and gravity are. The
        // rotation then turns it into world space.
        movement = new Vector3(moveLR * Time.deltaTime * transform.localScale.x, 0, moveFB * Time.deltaTime * transform.localScale.x);
        movement = transform.rotation * movement;
        movement.y = verticalSpeed * Time.deltaTime;

        float oldYPos = transform.position.y;

        controller.Move(movement);

        // If the player is rising but barely moved up, something above blocked the jump, so the
        // upward speed is dropped.
        if(transform.position.y - oldYPos <=0.001f && verticalSpeed > 0)
        {
            verticalSpeed = 0;
        }

        if (footstepLoopTimer > 0)
        {
            footstepLoopTimer -= Time.deltaTime;
        }

        if((transform.position - oldPos).magnitude > 0.01f && footstepLoopTimer <= 0 && controller.isGrounded) {

            AkSoundEngine.PostEvent("Player_Footstep", this.gameObject);
            // Adding instead of setting keeps any overshoot, so steps come about 0.3 s apart.
            footstepLoopTimer += 0.3f;
        }

    }

    private void walk()
    {
        if(Input.GetKey(KeyCode.LeftShift) && !Input.GetKey(KeyCode.LeftControl))
        {
            speed = walkSpeed;
        }

        else if (!Input.GetKey(KeyCode.LeftControl))
        {
            speed = speedSave;
        }
    }

    private void crouch()
    {
        // With both shift and ctrl held, neither this method nor walk() changes anything, so speed
        // and height stay as they were last set.
        if (Input.GetKey(KeyCode.LeftControl) && !Input.GetKey(KeyCode.LeftShift))
        {
            speed = walkSpeed;
            controller.height = crouchHeight;
        }

        else if(!Input.GetKey(KeyCode.LeftShift))
        {
            speed = speedSave;
            controller.height = colliderHeightSave;
        }
    }
}
