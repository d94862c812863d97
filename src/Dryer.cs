/*
 * Rotates the whole level's gravity like a tumbling dryer. Each press adds 90 degrees to the dial.
 * Three seconds after the first press the drum starts spinning, turning Physics.gravity around the
 * Z axis at 40 degrees per second until it has turned by the dial amount. It then resets the dial
 * for the next use.
 */
using UnityEngine;

public class Dryer : MonoBehaviour, Interactable
{
    float timer;
    float currentLevelRotation;
    float targetLevelRotation;
    bool interacted;
    float activationTimer = 3;
    float rotationSpeed = 40;
    bool isSpinning = false;
    float gravity = -9.81f;
    float currentDialAngle;
    float dialAngle;
    public GameObject dial;
    GameObject pivotPoint;

    public void Interact()
    {
        if (!isSpinning)
        {
            if (!interacted)
            {
                interacted = true;
            }
            dialAngle += 90;
            // Wrapping at 360 also shifts the animated angle by 360, so the dial keeps easing
            // forward instead of swinging back. A value of exactly 360 is kept, so four presses
            // give a full turn.
            if (dialAngle > 360)
            {
                currentDialAngle -= 360;
                dialAngle -= 360;
            }
            AkSoundEngine.PostEvent("Washer_Dial", this.gameObject);
        }
    }

    // Start is called before the first frame update
    void Start()
    {
        pivotPoint = new GameObject("SpinPivotPoint");
        pivotPoint.transform.position = this.transform.position;
    }

    public string ShowMessage()
    {
        if (!isSpinning)
        {
            return "Press E to turn dial on Dryer";
        }
        else
        {
            return " ";
        }
    }

    public void OnCollisionEnter(Collision collision)
    {
        AkSoundEngine.PostEvent("Hit_Loud", this.gameObject);
    }

    private void FixedUpdate()
    {
        if (isSpinning)
        {
            currentLevelRotation += Time.deltaTime * rotationSpeed;
            currentDialAngle -= Time.deltaTime * rotationSpeed;
            // At 0 degrees gravity is (0, -9.81, 0) and at 90 degrees it is (-9.81, 0, 0). The
            // angle keeps growing across uses, which sin and cos absorb.
            Physics.gravity = new Vector3(Mathf.Sin(currentLevelRotation * Mathf.Deg2Rad) * gravity, Mathf.Cos(currentLevelRotation * Mathf.Deg2Rad) * gravity, 0);

            dial.transform.localRotation = Quaternion.Euler(0, 0, currentDialAngle + 90);

            if (currentLevelRotation > targetLevelRotation)
            {
                currentLevelRotation = targetLevelRotation;
                isSpinning = false;
                interacted = false;
                timer = 0;
                currentDialAngle = 0;
                dialAngle = 0;
                Physics.gravity = new Vector3(Mathf.Sin(currentLevelRotation * Mathf.Deg2Rad) * gravity, Mathf.Cos(currentLevelRotation * Mathf.Deg2Rad) * gravity, 0);
                AkSoundEngine.PostEvent("Dryer_Stop", this.gameObject);
            }
        }
        else
        {
            if (interacted)
            {
                // The countdown starts at the first press and later presses do not reset it, so
                // every press within the three seconds adds up.
                timer += Time.deltaTime;
                currentDialAngle = Mathf.Lerp(currentDialAngle, dialAngle, 0.1f);
                dial.transform.localRotation = Quaternion.Euler(0, 0, currentDialAngle + 90);

                if (timer > activationTimer)
                {
                    AkSoundEngine.PostEvent("Dryer_Start", this.gameObject);
                    isSpinning = true;
                    // For example, a dial of 180 spins for 4.5 seconds.
                    targetLevelRotation = currentLevelRotation + dialAngle;
                }
            }
        }
    }
}
